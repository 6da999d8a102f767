/*
 * Two dialog modes: 0 for a web-view dialog, 1 for a fast app-switch share.
 */
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE = 0,
		FAST_APP_SWITCH_SHARE_DIALOG = 1,
	}
}
