/*
 * Wraps one Scintilla window handle and turns typed calls into SendMessage calls with two integer
 * arguments. Numeric getters cast the returned pointer to int, and setters ignore it. Outgoing
 * text passes through SendText, which copies a NUL-terminated encoded string into unmanaged memory
 * for the length of the synchronous send. Incoming selection text passes through GetSelText, which
 * queries the size first and then reads into an unmanaged buffer. Each UTF-8 and Default pair
 * differs only in the encoding handed to these helpers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    /// <summary>
    /// Sends Scintilla messages to one editor view. Positions and lengths are byte counts in the
    /// document; text goes as UTF-8, or in the ANSI code page for the *Default forms.
    /// </summary>
    public class ScintillaGateway
    {
        /// <summary>
        /// Handle every message goes to; it is fixed for the gateway's lifetime, so another view
        /// needs another gateway.
        /// </summary>
        private readonly IntPtr scintilla;

        public ScintillaGateway(IntPtr scintilla)
        {
            this.scintilla = scintilla;
        }

        /// <summary>
        /// Both arguments are widened from int to IntPtr, and the raw return is handed back for
        /// callers to cast to int.
        /// </summary>
        private IntPtr Send(SciMsg msg, int wParam = 0, int lParam = 0)
        {
            return Win32.SendMessage(scintilla, (uint)msg, (IntPtr)wParam, (IntPtr)lParam);
        }

        private void SendText(SciMsg msg, int wParam, string text, Encoding encoding)
        {
            // Appending "\0" before encoding gives Scintilla the terminator it reads up to; "ab"
            // in UTF-8 becomes a 3-byte buffer.
            byte[] bytes = encoding.GetBytes(text + "\0");
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            // SendMessage returns only after the message is handled, so the buffer can be freed
            // straight afterwards.
            Win32.SendMessage(scintilla, (uint)msg, (IntPtr)wParam, buffer);
            Marshal.FreeHGlobal(buffer);
        }

        /// <summary>
        /// Asks for the length first, so the whole selection is read.
        /// </summary>
        private string GetSelText(Encoding encoding)
        {
            // Sent with a zero lParam, the message only returns the byte count of the selection;
            // one extra byte is allocated below for the terminator Scintilla writes.
            int length = (int)Send(SciMsg.SCI_GETSELTEXT);
            IntPtr buffer = Marshal.AllocHGlobal(length + 1);
            Win32.SendMessage(scintilla, (uint)SciMsg.SCI_GETSELTEXT, IntPtr.Zero, buffer);
            byte[] bytes = new byte[length];
            // Only length bytes are copied, so the trailing terminator stays out of the decoded
            // string.
            Marshal.Copy(buffer, bytes, 0, length);
            Marshal.FreeHGlobal(buffer);
            return encoding.GetString(bytes);
        }

        public string GetSelText() => GetSelText(Encoding.UTF8);
        public string GetSelTextDefault() => GetSelText(Encoding.Default);
        public void ReplaceSel(string text) => SendText(SciMsg.SCI_REPLACESEL, 0, text, Encoding.UTF8);
        public void ReplaceSelDefault(string text) => SendText(SciMsg.SCI_REPLACESEL, 0, text, Encoding.Default);
        /// <summary>
        /// Replaces the range set by SetTargetRange; the length goes in wParam, and -1 lets
        /// Scintilla read up to the terminator SendText appends.
        /// </summary>
        public void ReplaceTargetMinimal(int length, string text) => SendText(SciMsg.SCI_REPLACETARGETMINIMAL, length, text, Encoding.UTF8);

        public int GetLength() => (int)Send(SciMsg.SCI_GETLENGTH);
        public int GetCurrentPos() => (int)Send(SciMsg.SCI_GETCURRENTPOS);
        public int GetEndStyled() => (int)Send(SciMsg.SCI_GETENDSTYLED);
        public int GetTabWidth() => (int)Send(SciMsg.SCI_GETTABWIDTH);
        public int GetSelectionStart() => (int)Send(SciMsg.SCI_GETSELECTIONSTART);
        public int GetSelectionEnd() => (int)Send(SciMsg.SCI_GETSELECTIONEND);
        public int GetFirstVisibleLine() => (int)Send(SciMsg.SCI_GETFIRSTVISIBLELINE);
        /// <summary>
        /// Takes a byte position and returns a zero-based line number.
        /// </summary>
        public int LineFromPosition(int pos) => (int)Send(SciMsg.SCI_LINEFROMPOSITION, pos);

        public void SetFirstVisibleLine(int displayLine) => Send(SciMsg.SCI_SETFIRSTVISIBLELINE, displayLine);
        public void SetXOffset(int xOffset) => Send(SciMsg.SCI_SETXOFFSET, xOffset);
        public void SetLexer(int lexer) => Send(SciMsg.SCI_SETLEXER, lexer);
        public void SetMouseDwellTime(int periodMilliseconds) => Send(SciMsg.SCI_SETMOUSEDWELLTIME, periodMilliseconds);
        public void SetWrapIndentMode(WrapIndentMode wrapIndentMode) => Send(SciMsg.SCI_SETWRAPINDENTMODE, (int)wrapIndentMode);
        public void SetWrapStartIndent(int indent) => Send(SciMsg.SCI_SETWRAPSTARTINDENT, indent);
        /// <summary>
        /// anchor goes in wParam and caret in lParam; a caret before the anchor gives a backward
        /// selection.
        /// </summary>
        public void SetSel(int anchor, int caret) => Send(SciMsg.SCI_SETSEL, anchor, caret);
        public void ClearSelections() => Send(SciMsg.SCI_CLEARSELECTIONS);
        public void SelectAll() => Send(SciMsg.SCI_SELECTALL);
        public void SetMultipleSelection(bool multipleSelection) => Send(SciMsg.SCI_SETMULTIPLESELECTION, multipleSelection ? 1 : 0);
        public void Undo() => Send(SciMsg.SCI_UNDO);
        public void SetTargetRange(int start, int end) => Send(SciMsg.SCI_SETTARGETRANGE, start, end);

        public void MarkerDefine(int markerNumber, MarkerSymbol markerSymbol) => Send(SciMsg.SCI_MARKERDEFINE, markerNumber, (int)markerSymbol);
        public void MarkerAdd(int line, int markerNumber) => Send(SciMsg.SCI_MARKERADD, line, markerNumber);
        public void MarkerDelete(int line, int markerNumber) => Send(SciMsg.SCI_MARKERDELETE, line, markerNumber);
        public void MarkerDeleteAll(int markerNumber) => Send(SciMsg.SCI_MARKERDELETEALL, markerNumber);
        public void SetFoldLevel(int line, int level) => Send(SciMsg.SCI_SETFOLDLEVEL, line, level);
        public void SetAutomaticFold(AutomaticFold automaticFold) => Send(SciMsg.SCI_SETAUTOMATICFOLD, (int)automaticFold);

        /// <summary>
        /// SetStyling styles from the position given here and advances, so StartStyling must come
        /// first. The second argument is sent unchanged as lParam.
        /// </summary>
        public void StartStyling(int start, int unused) => Send(SciMsg.SCI_STARTSTYLING, start, unused);
        public void SetStyling(int length, int style) => Send(SciMsg.SCI_SETSTYLING, length, style);
        /// <summary>
        /// The colour is sent as Colour.Value in lParam.
        /// </summary>
        public void StyleSetFore(int style, Colour fore) => Send(SciMsg.SCI_STYLESETFORE, style, fore.Value);
        public void StyleSetBack(int style, Colour back) => Send(SciMsg.SCI_STYLESETBACK, style, back.Value);
        public void StyleSetBold(int style, bool bold) => Send(SciMsg.SCI_STYLESETBOLD, style, bold ? 1 : 0);
        public void SetIndicatorCurrent(int indicator) => Send(SciMsg.SCI_SETINDICATORCURRENT, indicator);
        /// <summary>
        /// Fills using the indicator chosen by SetIndicatorCurrent, so that call must come first.
        /// </summary>
        public void IndicatorFillRange(int start, int lengthFill) => Send(SciMsg.SCI_INDICATORFILLRANGE, start, lengthFill);
        public void IndicSetStyle(int indicator, IndicatorStyle indicatorStyle) => Send(SciMsg.SCI_INDICSETSTYLE, indicator, (int)indicatorStyle);
        public void IndicSetFore(int indicator, Colour fore) => Send(SciMsg.SCI_INDICSETFORE, indicator, fore.Value);
        public void IndicSetAlpha(int indicator, Alpha alpha) => Send(SciMsg.SCI_INDICSETALPHA, indicator, (int)alpha);

        public void SetMarginTypeN(int margin, MarginType marginType) => Send(SciMsg.SCI_SETMARGINTYPEN, margin, (int)marginType);
        public void SetMarginWidthN(int margin, int pixelWidth) => Send(SciMsg.SCI_SETMARGINWIDTHN, margin, pixelWidth);
        /// <summary>
        /// The mask is a bit set of marker numbers shown in that margin; marker n is bit 1 &lt;&lt;
        /// n.
        /// </summary>
        public void SetMarginMaskN(int margin, int mask) => Send(SciMsg.SCI_SETMARGINMASKN, margin, mask);
        public void SetMarginSensitiveN(int margin, bool sensitive) => Send(SciMsg.SCI_SETMARGINSENSITIVEN, margin, sensitive ? 1 : 0);
    }
}
