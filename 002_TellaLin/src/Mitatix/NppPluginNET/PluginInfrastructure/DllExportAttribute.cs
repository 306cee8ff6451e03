using System;
using System.Runtime.InteropServices;

namespace NppPlugin.DllExport
{
    /// <summary>
    /// Marks a static method that the plugin exports to Notepad++ under its own name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    class DllExportAttribute : Attribute
    {
        public CallingConvention CallingConvention { get; set; }
    }
}
