/*
 * Declares the sequential, Unicode-marshalled layouts used to register a dockable dialog with the
 * host. NppTbData holds the client window handle, three wide-string pointers, a float rectangle
 * and a mask. RECT holds four edge coordinates, and NppTbMsg supplies the flag for docking on the
 * right.
 */
using System;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// Registration data of a dockable dialog (Docking.h tTbData).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct NppTbData
    {
        /// <summary>
        /// LayoutKind.Sequential lays fields out in declaration order, so the order and sizes here
        /// must match the native structure exactly; reordering or retyping a field shifts every
        /// later one.
        /// </summary>
        public IntPtr hClient;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszName;
        public int dlgID;
        public NppTbMsg uMask;
        public uint hIconTab;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszAddInfo;
        public RECT rcFloat;
        public int iPrevCont;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszModuleName;
    }

    [StructLayout(LayoutKind.Sequential)]
    struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    enum NppTbMsg : uint
    {
        /// <summary>
        /// CONT_RIGHT (1) shifted into the container bits.
        /// </summary>
        DWS_DF_CONT_RIGHT = 1u << 28
    }
}
