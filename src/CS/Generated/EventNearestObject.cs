/*
 * Callback taking a Transform and its integer index, for the nearest object.
 */
using UnityEngine;

public delegate void EventNearestObject (Transform trans, int index);
