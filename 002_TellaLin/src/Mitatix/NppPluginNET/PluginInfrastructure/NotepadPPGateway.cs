using System;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// Asks Notepad++ about the current document.
    /// </summary>
    class NotepadPPGateway
    {
        public IntPtr GetCurrentBufferId()
        {
            return Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETCURRENTBUFFERID, 0, IntPtr.Zero);
        }

        /// <summary>
        /// 0 is ANSI (uni8Bit); the other values are the Unicode encodings.
        /// </summary>
        public int GetBufferEncoding(IntPtr bufferId)
        {
            return (int)Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_GETBUFFERENCODING, bufferId, IntPtr.Zero);
        }
    }
}
