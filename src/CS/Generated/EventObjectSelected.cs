/*
 * Callback taking a selected Transform together with its integer index.
 */
using UnityEngine;

public delegate void EventObjectSelected (Transform trans, int index);
