// Stand-in for the Android Native plug-in: AndroidDialogResult, the button of a native popup that was pressed.
public enum AndroidDialogResult
{
	YES,
	NO,
}
