/// <summary>
/// Maps a web result code to user-facing handling and returns the code unchanged. Each call first
/// clears WaitForServer on the adventure-start dialog when one exists. A code found in
/// _lookupTable, which the static constructor fills once, runs its action; only
/// ERROR_NICK_REDIS_REGIST is there, and it opens a message box. Any other non-OK code closes the
/// no-touch popup and sends a localized message ending in the numeric code, such as "…\r\n(42)", to
/// the session's error notifier.
/// </summary>
public static class WebResultCodeHandler
{
    public static System.Collections.Generic.Dictionary<WebResultCode, System.Action> _lookupTable;

    static WebResultCodeHandler()
    {
        _lookupTable = new System.Collections.Generic.Dictionary<WebResultCode, System.Action>();

        _lookupTable[WebResultCode.ERROR_NICK_REDIS_REGIST] = () =>
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Main_IDChkErr_Name"), NUtil.Localize("ERROR_NICK_REDIS_REGIST"));
        };
    }

    public static WebResultCode Execute( WebResultCode resultCode )
    {
        if ( NStartAdventureGameDlg.sm_Instance ) NStartAdventureGameDlg.sm_Instance.WaitForServer = false;

        if ( _lookupTable.ContainsKey( resultCode ) )
        {
            _lookupTable[resultCode]();
        }
        else if ( resultCode != WebResultCode.OK )
        {
            NPopupNoTouchBox.ClosePopupNoTouchBox();

            string errorMessage = string.Format("{0}\r\n({1})", NUtil.Localize(resultCode.ToString()), (int)resultCode);

            if (string.IsNullOrEmpty(errorMessage))
            {
                NSession.sm_Session.OnNotify_SendPacketError(resultCode, errorMessage);
            }
            else
            {
                NSession.sm_Session.OnNotify_SendPacketError(resultCode, errorMessage);
            }
        }

        return resultCode;
    }
}
