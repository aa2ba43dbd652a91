/*
 * Callback for a double tap, given the sender and the Touch.
 */
using UnityEngine;

public delegate void TouchDoubleTapEventHandler(object sender, Touch t);
