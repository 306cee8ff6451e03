/*
 * Exports the Cdecl entry points that Notepad++ calls on the plugin DLL. setInfo stores the editor
 * handles and runs CommandMenuInit, and getFuncsArray reports whatever items exist, so the
 * commands must be registered by setInfo first. getName allocates a Unicode copy of the name once
 * and reuses it until shutdown frees it. messageProc returns 1 without handling anything.
 */
using Mitatix.NppPluginNET.PluginInfrastructure;
using NppPlugin.DllExport;
using System;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET
{
    class UnmanagedExports
    {
        [DllExport(CallingConvention = CallingConvention.Cdecl)]
        static bool isUnicode()
        {
            return true;
        }

        [DllExport(CallingConvention = CallingConvention.Cdecl)]
        static void setInfo(NppData notepadPlusData) {
            PluginBase.nppData = notepadPlusData;
            Main.CommandMenuInit();
        }


        [DllExport(CallingConvention = CallingConvention.Cdecl)]
        static IntPtr getFuncsArray(ref int nbF)
        {
            nbF = PluginBase._funcItems.Items.Count;
            return PluginBase._funcItems.NativePointer;
        }

        [DllExport(CallingConvention = CallingConvention.Cdecl)]
        static uint messageProc(uint Message, IntPtr wParam, IntPtr lParam)
        {
            return 1;
        }

        private static IntPtr _ptrPluginName = IntPtr.Zero;
        [DllExport(CallingConvention = CallingConvention.Cdecl)]
        static IntPtr getName()
        {

            if (_ptrPluginName == IntPtr.Zero)
                _ptrPluginName = Marshal.StringToHGlobalUni(Main.PluginName);
            return _ptrPluginName;
        }

        [DllExport(CallingConvention = CallingConvention.Cdecl)]
        static void beNotified(IntPtr notifyCode) {
            // Each notification is unmarshalled once. A toolbar modification rebuilds the items
            // and adds the icon, shutdown cleans up, and every other code goes to
            // Main.OnNotification.
            ScNotification notification = (ScNotification)Marshal.PtrToStructure(notifyCode, typeof(ScNotification));
            if (notification.Header.Code == (uint)NppMsg.NPPN_TBMODIFICATION) {
                PluginBase._funcItems.RefreshItems();
                Main.SetToolBarIcon();
            }
            else if (notification.Header.Code == (uint)NppMsg.NPPN_SHUTDOWN) {
                Main.PluginCleanUp();
                Marshal.FreeHGlobal(_ptrPluginName);
            }
            else {
                Main.OnNotification(notification);
            }
        }
    }
}
