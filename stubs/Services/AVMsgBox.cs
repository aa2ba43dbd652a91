// Stand-in for the native dialog box (AVMsgBox): dialogs queue, the first is shown until the host answers it.
using System.Collections.Generic;
using UnityEngine;

public static class AVMsgBox
{
    internal sealed class Dialog
    {
        internal readonly string Title, Message;
        internal readonly AVMsgBoxType Type;
        internal readonly AVMsgBoxHandler Handler;
        internal Dialog(string title, string message, AVMsgBoxType type, AVMsgBoxHandler handler) { Title = title; Message = message; Type = type; Handler = handler; }
    }

    static readonly List<Dialog> s_Queue = new List<Dialog>();

    internal static Dialog Current { get { return s_Queue.Count > 0 ? s_Queue[0] : null; } }

    public static bool IsShowingDialog() { return s_Queue.Count > 0; }
    public static void Show(string title, string msg) { Show(title, msg, AVMsgBoxType.OK, null); }
    public static void Show(string title, string msg, AVMsgBoxType type, AVMsgBoxHandler handler)
    {
        s_Queue.Add(new Dialog(title, msg, type, handler));
        Debug.Log("MsgBox " + type + ": " + title + " / " + msg);
    }

    // The host's answer to the shown dialog: it goes away, then its handler hears the response.
    internal static void Answer(AVMsgBoxResponse response)
    {
        Dialog shown = Current;
        if (shown == null) { Debug.LogWarning("MsgBox: answer " + response + " with no dialog shown"); return; }
        s_Queue.RemoveAt(0);
        Debug.Log("MsgBox answered " + response + ": " + shown.Title);
        shown.Handler?.Invoke(response);
    }

    internal static void Clear() { s_Queue.Clear(); }
}
