/*
 * Pairs a Unity log severity with its message text, as a single log entry.
 */
using UnityEngine;

public class RELog
{
	public LogType LType;
	public string Message;
}
