/*
 * Maps the Notepad++ message and notification codes this plugin uses to names, as unsigned values.
 * NPPM_ messages are offsets from NPPMSG or from WM_USER, while NPPN_ notification codes count up
 * from NPPN_FIRST.
 */
namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// Notepad++ messages and notifications (Notepad_plus_msgs.h).
    /// </summary>
    enum NppMsg : uint
    {
        NPPMSG = Constants.NPPMSG,
        NPPM_GETCURRENTSCINTILLA = NPPMSG + 4,
        NPPM_GETCURRENTLANGTYPE = NPPMSG + 5,
        NPPM_SETCURRENTLANGTYPE = NPPMSG + 6,
        NPPM_MODELESSDIALOG = NPPMSG + 12,
        NPPM_DMMREGASDCKDLG = NPPMSG + 33,
        NPPM_ADDTOOLBARICON = NPPMSG + 41,
        NPPM_GETPLUGINSCONFIGDIR = NPPMSG + 46,
        NPPM_GETCURRENTBUFFERID = NPPMSG + 60,
        NPPM_GETBUFFERENCODING = NPPMSG + 66,

        /// <summary>
        /// RUNCOMMAND_USER (WM_USER + 3000) + FILE_NAME (3).
        /// </summary>
        NPPM_GETFILENAME = Constants.WM_USER + 3000 + 3,

        /// <summary>
        /// Notification codes start at 1000 rather than at NPPMSG, so for example NPPN_SHUTDOWN =
        /// 1000 + 9 = 1009.
        /// </summary>
        NPPN_FIRST = 1000,
        NPPN_TBMODIFICATION = NPPN_FIRST + 2,
        NPPN_SHUTDOWN = NPPN_FIRST + 9,
        NPPN_BUFFERACTIVATED = NPPN_FIRST + 10
    }
}
