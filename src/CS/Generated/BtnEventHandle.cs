/*
 * Button event callback in the standard sender plus EventArgs shape.
 */
using System;

public delegate void BtnEventHandle(object sender, EventArgs e);
