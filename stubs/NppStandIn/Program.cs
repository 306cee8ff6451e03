// Stands in for Notepad++ and its Scintilla editor windows: loads the plug-in DLL as Notepad++ loads a plug-in
// and does the host's part (window handles, exported functions, menu commands, NPPM_ messages, notifications,
// the docked panel), then prints each document. Message numbers and struct layouts are Notepad++'s.
// Usage: NppStandIn [--plugin DLL] [--config DIR] [--styles] [--close-after-ms N] [FILE | --ansi FILE]...
//                   then, in their order: [--select START:END] [--run "MENU COMMAND"] [--activate N (1 = first)]
//                   [--click FIELD (a control or menu item of the docked panel)]...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace NppStandIn
{
    public class Program
    {
        public const uint NPPMSG = 0x400 + 1000, NPPN_FIRST = 1000, NPPM_GETFILENAME = 0x400 + 3000 + 3, SCN_UPDATEUI = 2007, SCN_PAINTED = 2013;
        public static readonly IntPtr NppHandle = (IntPtr)0x1000, MainHandle = (IntPtr)0x1001, SecondHandle = (IntPtr)0x1002;

        public readonly List<Scintilla> Documents = new List<Scintilla>();
        public readonly Scintilla Second = new Scintilla(null, (IntPtr)0x2000, false);
        public int Active;
        public string ConfigDir;
        public readonly List<(string name, IntPtr func, int cmdID)> Commands = new List<(string, IntPtr, int)>();
        public Form Panel;
        public readonly Stream Out = Console.OpenStandardOutput();
        private Dictionary<string, MethodInfo> exports;

        [StructLayout(LayoutKind.Sequential)]
        struct NppData { public IntPtr _nppHandle, _scintillaMainHandle, _scintillaSecondHandle; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct FuncItem
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string _itemName;
            public IntPtr _pFunc;
            public int _cmdID;
            [MarshalAs(UnmanagedType.I1)] public bool _init2Check;
            public IntPtr _pShKey;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct NppTbData
        {
            public IntPtr hClient;
            public string pszName;
            public int dlgID;
            public uint uMask, hIconTab;
            public string pszAddInfo;
            public int left, top, right, bottom, iPrevCont;
            public string pszModuleName;
        }

        /// <summary>The start of Scintilla's SCNotification, up to the fields the plug-in reads.</summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SCNotification
        {
            public IntPtr hwndFrom, idFrom;
            public uint code;
        }

        delegate void Command();

        [STAThread]
        public static void Main(string[] args)
        {
            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            var host = new Program { ConfigDir = Path.Combine(exeDir, "plugins", "config") };
            string plugin = Path.Combine(exeDir, "../../../../../002_TellaLin/bin/Debug/net48/VelvoTec.dll");
            bool styles = false;
            var actions = new List<(string option, string value)>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--plugin": plugin = args[++i]; break;
                    case "--config": host.ConfigDir = Path.GetFullPath(args[++i]); break;
                    case "--styles": styles = true; break;
                    case "--close-after-ms": host.CloseFormsAfter(int.Parse(args[++i])); break;
                    case "--ansi": host.Open(args[++i], true); break;
                    case "--select": case "--run": case "--activate": case "--click": actions.Add((args[i], args[++i])); break;
                    default: host.Open(args[i], false); break;
                }
            }
            if (host.Documents.Count == 0)
                host.Open(null, false);
            host.Load(plugin);
            foreach (var (option, value) in actions)
            {
                if (option == "--run")
                    host.Run(value);
                else if (option == "--activate")
                    host.Activate(int.Parse(value) - 1);
                else if (option == "--click")
                    host.Click(value);
                else
                    host.Select(int.Parse(value.Split(':')[0]), int.Parse(value.Split(':')[1]));
            }
            host.Loop();
            host.Notify(NppHandle, IntPtr.Zero, NPPN_FIRST + 9); // NPPN_SHUTDOWN
            host.Print(styles);
        }

        public void Open(string path, bool ansi) =>
            Documents.Add(new Scintilla(path == null ? null : Path.GetFullPath(path), (IntPtr)(0x2001 + Documents.Count), ansi));

        /// <summary>
        /// Loads the plug-in as Notepad++ does: registers the windows, then isUnicode, setInfo, getName,
        /// getFuncsArray (giving each command its ID in the plug-in's array) and NPPN_TBMODIFICATION.
        /// </summary>
        public void Load(string path)
        {
            Directory.CreateDirectory(ConfigDir);
            Assembly plugin = Assembly.LoadFrom(Path.GetFullPath(path));
            // The plug-in's own dependencies come from its folder in whatever version lies there: the binding
            // redirects in its .dll.config do not reach the host (e.g. the resources ask for System.Resources.Extensions 4.0.0.0).
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string file = Path.Combine(Path.GetDirectoryName(plugin.Location), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            exports = plugin.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.CustomAttributes.Any(a => a.AttributeType.FullName == "NppPlugin.DllExport.DllExportAttribute"))
                .ToDictionary(m => m.Name);
            MethodInfo register = plugin.GetType("Mitatix.NppPluginNET.PluginInfrastructure.Win32").GetMethod("RegisterWindowProcedure");
            Type procedure = register.GetParameters()[1].ParameterType;
            register.Invoke(null, new object[] { NppHandle, Delegate.CreateDelegate(procedure, this, nameof(NppProc)) });
            register.Invoke(null, new object[] { MainHandle, Delegate.CreateDelegate(procedure, this, nameof(MainProc)) });
            register.Invoke(null, new object[] { SecondHandle, Delegate.CreateDelegate(procedure, this, nameof(SecondProc)) });

            bool unicode = (bool)exports["isUnicode"].Invoke(null, null);
            var nppData = new NppData { _nppHandle = NppHandle, _scintillaMainHandle = MainHandle, _scintillaSecondHandle = SecondHandle };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(nppData));
            Marshal.StructureToPtr(nppData, p, false);
            exports["setInfo"].Invoke(null, new[] { Marshal.PtrToStructure(p, exports["setInfo"].GetParameters()[0].ParameterType) });
            Marshal.FreeHGlobal(p);
            Print($"plugin: {Marshal.PtrToStringUni((IntPtr)exports["getName"].Invoke(null, null))}, unicode {unicode}");

            object[] count = { 0 };
            IntPtr items = (IntPtr)exports["getFuncsArray"].Invoke(null, count);
            for (int i = 0; i < (int)count[0]; i++)
            {
                IntPtr item = items + i * Marshal.SizeOf(typeof(FuncItem));
                var funcItem = (FuncItem)Marshal.PtrToStructure(item, typeof(FuncItem));
                Marshal.WriteInt32(item, (int)Marshal.OffsetOf(typeof(FuncItem), nameof(FuncItem._cmdID)), 22000 + i);
                Commands.Add((funcItem._itemName, funcItem._pFunc, 22000 + i));
                string key = "";
                if (funcItem._pShKey != IntPtr.Zero)
                {
                    byte[] k = new byte[4];
                    Marshal.Copy(funcItem._pShKey, k, 0, 4);
                    key = "  " + (k[0] != 0 ? "Ctrl+" : "") + (k[1] != 0 ? "Alt+" : "") + (k[2] != 0 ? "Shift+" : "") + (Keys)k[3];
                }
                Print($"command {22000 + i}: {funcItem._itemName}{key}");
            }
            Notify(NppHandle, IntPtr.Zero, NPPN_FIRST + 2); // NPPN_TBMODIFICATION
        }

        /// <summary>Runs a menu command through its function pointer, then lets the view notify its changes.</summary>
        public void Run(string name)
        {
            // Mono hands back the plug-in's own delegate for a pointer it made, so it is called without a cast.
            Marshal.GetDelegateForFunctionPointer(Commands.First(c => c.name == name).func, typeof(Command)).DynamicInvoke();
            UpdateUI();
        }

        /// <summary>
        /// The user's click on the docked panel's control or menu item held in that field (a check box toggles);
        /// the view then repaints: SCN_UPDATEUI for its changes, then SCN_PAINTED, as Scintilla sends them.
        /// </summary>
        public void Click(string field)
        {
            object item = Panel.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Panel);
            if (item is CheckBox box)
                box.Checked = !box.Checked;
            else
                item.GetType().GetMethod("PerformClick").Invoke(item, null);
            UpdateUI();
            Notify(MainHandle, IntPtr.Zero, SCN_PAINTED);
        }

        public void Select(int start, int end)
        {
            Documents[Active].Message(2160, (IntPtr)start, (IntPtr)end); // SCI_SETSEL
            UpdateUI();
        }

        /// <summary>Shows document n in the main view, as a click on its tab does.</summary>
        public void Activate(int n)
        {
            Active = n;
            Documents[n].Updated |= 1;
            Notify(NppHandle, Documents[n].BufferId, NPPN_FIRST + 10); // NPPN_BUFFERACTIVATED
            UpdateUI();
        }

        public void Notify(IntPtr from, IntPtr id, uint code)
        {
            var notification = new SCNotification { hwndFrom = from, idFrom = id, code = code };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(notification));
            Marshal.StructureToPtr(notification, p, false);
            exports["beNotified"].Invoke(null, new object[] { p });
            Marshal.FreeHGlobal(p);
        }

        /// <summary>SCN_UPDATEUI for the changes of text and selection since the last one, as Scintilla sends it when it repaints.</summary>
        public void UpdateUI()
        {
            while (Documents[Active].Updated != 0)
            {
                Documents[Active].Updated = 0;
                Notify(MainHandle, IntPtr.Zero, SCN_UPDATEUI);
            }
        }

        /// <summary>The message loop, kept running while a window is shown.</summary>
        public void Loop()
        {
            while (Application.OpenForms.Cast<Form>().Any(f => f.Visible))
            {
                Application.DoEvents();
                UpdateUI();
                Thread.Sleep(10);
            }
        }

        /// <summary>For scripted runs: closes each window (the docked panel is hidden) ms milliseconds after it appears.</summary>
        public void CloseFormsAfter(int ms)
        {
            var seen = new Dictionary<Form, DateTime>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    if (!seen.ContainsKey(f))
                        seen[f] = DateTime.Now;
                    else if ((DateTime.Now - seen[f]).TotalMilliseconds >= ms)
                    {
                        seen.Remove(f);
                        Print("closed: " + f.Text + " " + f.GetType().Name);
                        if (f != Panel) // what it showed: a message box's text (Mono's field), or its text boxes
                            Print((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f)
                                ?? string.Join("\n", f.Controls.OfType<TextBoxBase>().Select(t => t.Text)));
                        if (f == Panel)
                            f.Hide();
                        else
                            f.Close();
                    }
                }
            };
            timer.Start();
        }

        public IntPtr MainProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) => Documents[Active].Message(msg, wParam, lParam);

        public IntPtr SecondProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) => Second.Message(msg, wParam, lParam);

        public IntPtr NppProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            Scintilla doc = Documents[Active];
            switch (msg)
            {
                case NPPMSG + 4: Marshal.WriteInt32(lParam, 0); return (IntPtr)1;              // NPPM_GETCURRENTSCINTILLA: the main view
                case NPPMSG + 5: Marshal.WriteInt32(lParam, doc.Language); return (IntPtr)1;   // NPPM_GETCURRENTLANGTYPE
                case NPPMSG + 6: doc.Language = (int)lParam; return (IntPtr)1;                 // NPPM_SETCURRENTLANGTYPE
                case NPPMSG + 12: return lParam;                                               // NPPM_MODELESSDIALOG
                case NPPMSG + 33: Dock((NppTbData)Marshal.PtrToStructure(lParam, typeof(NppTbData))); break; // NPPM_DMMREGASDCKDLG
                case NPPMSG + 41:                                                              // NPPM_ADDTOOLBARICON
                    Print($"toolbar icon: {Commands.Find(c => c.cmdID == (int)wParam).name}{(Marshal.ReadIntPtr(lParam) == IntPtr.Zero ? " (no bitmap)" : "")}");
                    break;
                case NPPMSG + 46: return WriteString(lParam, (int)wParam, ConfigDir);          // NPPM_GETPLUGINSCONFIGDIR
                case NPPMSG + 60: return doc.BufferId;                                         // NPPM_GETCURRENTBUFFERID
                case NPPMSG + 66:                                                              // NPPM_GETBUFFERENCODING
                    Scintilla buffer = Documents.Concat(new[] { Second }).FirstOrDefault(d => d.BufferId == wParam);
                    return (IntPtr)(buffer == null ? -1 : buffer.Encoding);
                case NPPM_GETFILENAME: return WriteString(lParam, (int)wParam, doc.Path == null ? "new 1" : Path.GetFileName(doc.Path));
            }
            return IntPtr.Zero;
        }

        private static IntPtr WriteString(IntPtr buffer, int size, string s)
        {
            char[] chars = (s + "\0").ToCharArray(0, Math.Min(s.Length + 1, size));
            chars[chars.Length - 1] = '\0';
            Marshal.Copy(chars, 0, buffer, chars.Length);
            return (IntPtr)1;
        }

        /// <summary>Shows the registered dialog as the docked panel; closing the panel hides it, as in Notepad++.</summary>
        private void Dock(NppTbData data)
        {
            Print($"dock: {data.pszName} [{data.pszModuleName}]");
            var form = (Form)Control.FromHandle(data.hClient);
            if (form != Panel)
                form.FormClosing += (s, e) => { e.Cancel = true; form.Hide(); };
            Panel = form;
            Panel.Show();
        }

        public void Print(string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            Out.Write(bytes, 0, bytes.Length);
            Out.Flush();
        }

        /// <summary>Each document's bytes as they would be saved; with styles also settings, fold levels, markers, styles and indicators.</summary>
        public void Print(bool styles)
        {
            for (int n = 0; n < Documents.Count; n++)
            {
                Scintilla doc = Documents[n];
                Print($"=== {n + 1}: {(doc.Path == null ? "new 1" : Path.GetFileName(doc.Path))} (encoding {doc.Encoding}, language {doc.Language}, selection {Math.Min(doc.Anchor, doc.Caret)}-{Math.Max(doc.Anchor, doc.Caret)})");
                Out.Write(doc.Text.ToArray(), 0, doc.Text.Count);
                if (doc.Text.Count > 0 && doc.Text.Last() != '\n')
                    Print("");
                if (!styles)
                    continue;
                Print("--- settings: " + string.Join(" ", doc.Settings.OrderBy(s => s.Key).Select(s => $"{s.Key.Item1}{(s.Key.Item2 < 0 ? "" : $"[{s.Key.Item2}]")}={s.Value}")));
                List<int> starts = doc.LineStarts();
                starts.Add(doc.Text.Count);
                for (int line = 0; line + 1 < starts.Count; line++)
                    Print($"line {line}: fold 0x{doc.FoldLevels[line]:X} markers 0x{doc.Markers[line]:X} styles {Runs(starts[line], starts[line + 1], i => doc.Styles[i])}");
                for (int indicator = 0; indicator < 32; indicator++)
                    if (doc.Indicators.Any(bits => (bits & (1u << indicator)) != 0))
                        Print($"indicator {indicator}: {Runs(0, doc.Text.Count, i => (doc.Indicators[i] >> indicator) & 1, true)}");
            }
        }

        /// <summary>Ranges start-end=value of equal values in [from, to); with onlySet only the ranges of value 1, as start-end.</summary>
        private static string Runs(int from, int to, Func<int, long> value, bool onlySet = false)
        {
            var runs = new List<string>();
            for (int start = from, end; start < to; start = end)
            {
                for (end = start + 1; end < to && value(end) == value(start); end++) { }
                if (!onlySet)
                    runs.Add($"{start}-{end}={value(start)}");
                else if (value(start) == 1)
                    runs.Add($"{start}-{end}");
            }
            return string.Join(" ", runs);
        }
    }
}
