/*
 * Callback for a touch that ends, given the sender and the Touch.
 */
using UnityEngine;

public delegate void TouchEndedEventHandler(object sender, Touch t);
