/*
 * Callback for a single tap, given the sender and the Touch.
 */
using UnityEngine;

public delegate void TouchTapEventHandler(object sender, Touch t);
