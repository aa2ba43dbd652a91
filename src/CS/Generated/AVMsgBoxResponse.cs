/// <summary>
/// Button that answered a message box: yes, no or OK.
/// </summary>
public enum AVMsgBoxResponse
{
	YES,
	NO,
	OK
}
