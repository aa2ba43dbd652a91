/// <summary>
/// Callback receiving the button a message box was closed with.
/// </summary>
public delegate void AVMsgBoxHandler(AVMsgBoxResponse response);
