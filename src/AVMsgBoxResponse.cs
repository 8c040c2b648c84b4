/// <summary>
/// Button the player pressed on an AVMsgBox.
/// </summary>
public enum AVMsgBoxResponse
{
	YES,
	NO,
	OK,
	AVMsgBoxResponse_Yes = YES
}
