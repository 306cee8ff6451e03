using System;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// The window handles Notepad++ passes to setInfo (PluginInterface.h).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct NppData
    {
        public IntPtr _nppHandle;
        public IntPtr _scintillaMainHandle;
        public IntPtr _scintillaSecondHandle;
    }
}
