/// <summary>
/// Buttons an AVMsgBox offers.
/// </summary>
public enum AVMsgBoxType
{
	OK,
	YES_NO
}
