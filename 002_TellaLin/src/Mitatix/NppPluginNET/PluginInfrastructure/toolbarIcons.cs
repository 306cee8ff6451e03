/*
 * Two native image handles in declaration order, matching the unmanaged layout the toolbar message
 * reads.
 */
using System;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// The icons of NPPM_ADDTOOLBARICON.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct toolbarIcons
    {
        public IntPtr hToolbarBmp;
        public IntPtr hToolbarIcon;
    }
}
