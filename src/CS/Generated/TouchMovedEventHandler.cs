/*
 * Callback for a moving touch, given the sender and the Touch.
 */
using UnityEngine;

public delegate void TouchMovedEventHandler(object sender, Touch t);
