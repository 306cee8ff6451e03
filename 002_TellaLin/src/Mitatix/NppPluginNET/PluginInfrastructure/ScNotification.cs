using System;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    [StructLayout(LayoutKind.Sequential)]
    struct ScNotificationHeader
    {
        public IntPtr hwndFrom;
        public IntPtr IdFrom;
        public uint Code;
    }

    /// <summary>
    /// The start of Scintilla's SCNotification; only its header is read, so the fields after it
    /// are left out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct ScNotification
    {
        public ScNotificationHeader Header;
    }
}
