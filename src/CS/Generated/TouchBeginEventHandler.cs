/*
 * Callback for a touch that begins, given the sender and the Touch.
 */
using UnityEngine;

public delegate void TouchBeginEventHandler(object sender, Touch t);
