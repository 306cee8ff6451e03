using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    delegate void NppFuncItemDelegate();

    /// <summary>
    /// One menu command as Notepad++ reads it (PluginInterface.h).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct FuncItem
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string _itemName;
        public IntPtr _pFunc;
        public int _cmdID;
        [MarshalAs(UnmanagedType.I1)]
        public bool _init2Check;
        public IntPtr _pShKey;
    }

    /// <summary>
    /// The menu commands, kept both as a list and as the unmanaged array that Notepad++ reads and
    /// writes (it sets each _cmdID).
    /// </summary>
    class FuncItems
    {
        private readonly int sizeFuncItem = Marshal.SizeOf(typeof(FuncItem));
        // The delegates must stay alive as long as Notepad++ may call their pointers.
        private readonly List<NppFuncItemDelegate> delegates = new List<NppFuncItemDelegate>();

        public List<FuncItem> Items { get; } = new List<FuncItem>();
        public IntPtr NativePointer { get; private set; } = IntPtr.Zero;

        internal IntPtr Keep(NppFuncItemDelegate function)
        {
            delegates.Add(function);
            return Marshal.GetFunctionPointerForDelegate(function);
        }

        public void Add(FuncItem funcItem)
        {
            Items.Add(funcItem);
            IntPtr newPointer = Marshal.AllocHGlobal(Items.Count * sizeFuncItem);
            for (int i = 0; i < Items.Count; i++)
                Marshal.StructureToPtr(Items[i], newPointer + i * sizeFuncItem, false);
            if (NativePointer != IntPtr.Zero)
                Marshal.FreeHGlobal(NativePointer);
            NativePointer = newPointer;
        }

        /// <summary>
        /// Reads the array back, so Items hold the command ids Notepad++ assigned.
        /// </summary>
        public void RefreshItems()
        {
            for (int i = 0; i < Items.Count; i++)
                Items[i] = (FuncItem)Marshal.PtrToStructure(NativePointer + i * sizeFuncItem, typeof(FuncItem));
        }
    }
}
