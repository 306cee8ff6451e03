using System;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// The plugin's link to Notepad++: its window handles and the menu commands it offers.
    /// </summary>
    class PluginBase
    {
        internal static NppData nppData;
        internal static FuncItems _funcItems = new FuncItems();

        internal static void SetCommand(int index, string commandName, NppFuncItemDelegate functionPointer)
        {
            SetCommand(index, commandName, functionPointer, new ShortcutKey());
        }

        internal static void SetCommand(int index, string commandName, NppFuncItemDelegate functionPointer, ShortcutKey shortcut)
        {
            FuncItem funcItem = new FuncItem();
            funcItem._cmdID = index;
            funcItem._itemName = commandName;
            funcItem._pFunc = _funcItems.Keep(functionPointer);
            // An all-zero key means no shortcut.
            if (shortcut._key != 0)
            {
                funcItem._pShKey = Marshal.AllocHGlobal(Marshal.SizeOf(shortcut));
                Marshal.StructureToPtr(shortcut, funcItem._pShKey, false);
            }
            _funcItems.Add(funcItem);
        }

        /// <summary>
        /// Asks Notepad++ which view is active (it writes 0 or 1 into lParam).
        /// </summary>
        internal static IntPtr GetCurrentScintilla()
        {
            IntPtr which = Marshal.AllocHGlobal(sizeof(int));
            Marshal.WriteInt32(which, 0);
            Win32.SendMessage(nppData._nppHandle, (uint)NppMsg.NPPM_GETCURRENTSCINTILLA, 0, which);
            int view = Marshal.ReadInt32(which);
            Marshal.FreeHGlobal(which);
            return view == 0 ? nppData._scintillaMainHandle : nppData._scintillaSecondHandle;
        }
    }
}
