/// <summary>
/// Button set of a message box: yes and no, or OK alone.
/// </summary>
public enum AVMsgBoxType
{
	YES_NO,
	OK
}
