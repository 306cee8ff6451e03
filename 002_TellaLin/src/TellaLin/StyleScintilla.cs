/*
 * Connects the SQL formatter form to Notepad++ and its current Scintilla view. initDockableDialog
 * registers the form as a docked panel, selectSQLFromScint reads a range of the document, and
 * showFormattedSQL writes the formatter's output back over it. codeFolding and
 * styleAndColorVelvoTecStyle then walk the formatter's lines and tokens from the start position to
 * set fold levels, markers, styles and indicators. Methods that touch the editor reload
 * currentScint first, so they act on the view active at call time. Markers 25 to 31 from
 * define_Folding_Markers appear in the margin set up by define_Margins.
 */
using Mitatix.NppPluginNET.PluginInfrastructure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace TellaLin
{
    public static class StyleScintilla
    {
        private static readonly int idMyDlg = -1;

        private static readonly System.Drawing.Bitmap tbBmp_tbTab = global::TellaLin.Properties.Resources.VelvoTecTaskbar16;
        private static Icon tbIcon = null;

        public static ScintillaGateway currentScint = null;
        private static frmMyDlg frmMyDlg;

        private static NppTbData _nppTbData;

        public static void AddModelessDialog(frmMyDlg f)
        {
            Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_MODELESSDIALOG, IntPtr.Zero, f.Handle);
        }

        public static void initDockableDialog(string PluginName, string PluginRelease, frmMyDlg f)
        {
            frmMyDlg = f;
            // Builds the 16x16 tab icon by redrawing the resource bitmap with Fuchsia remapped to
            // the system ButtonFace colour, so fuchsia pixels take the colour of the panel
            // background.
            using (Bitmap newBmp = new Bitmap(16, 16))
            {
                Graphics graphics = Graphics.FromImage(newBmp);
                ColorMap[] colorMap = new ColorMap[1];
                colorMap[0] = new ColorMap();
                colorMap[0].OldColor = Color.Fuchsia;
                colorMap[0].NewColor = Color.FromKnownColor(KnownColor.ButtonFace);
                ImageAttributes attr = new ImageAttributes();
                attr.SetRemapTable(colorMap);
                graphics.DrawImage(tbBmp_tbTab, new Rectangle(0, 0, 16, 16), 0, 0, 16, 16, GraphicsUnit.Pixel, attr);
                graphics.Dispose();
                attr.Dispose();
                tbIcon = Icon.FromHandle(newBmp.GetHicon());
            }

            _nppTbData = new NppTbData();
            _nppTbData.hClient = f.Handle;
            _nppTbData.pszName = PluginRelease + " (Please do not use in Floating Mode)";
            _nppTbData.dlgID = idMyDlg;
            // DWS_DF_CONT_RIGHT asks Notepad++ to dock the panel on the right by default.
            _nppTbData.uMask = NppTbMsg.DWS_DF_CONT_RIGHT;
            _nppTbData.hIconTab = (uint)tbIcon.Handle;
            _nppTbData.pszModuleName = PluginName;
            // Copied into unmanaged memory because NPPM_DMMREGASDCKDLG takes a pointer to the
            // structure, not a managed object.
            IntPtr _ptrNppTbData = Marshal.AllocHGlobal(Marshal.SizeOf(_nppTbData));
            Marshal.StructureToPtr(_nppTbData, _ptrNppTbData, false);

            Win32.SendMessage(PluginBase.nppData._nppHandle, (uint)NppMsg.NPPM_DMMREGASDCKDLG, 0, _ptrNppTbData);
        }

        public static ScintillaGateway getCurrentScint()
        {
            currentScint = new ScintillaGateway(PluginBase.GetCurrentScintilla());
            return currentScint;
        }

        /// <summary>
        /// Selects the range, reads it with the call that fits the buffer encoding (the Default
        /// variant when getEncoding returns 0) and clears the selection again, so the caller gets
        /// the text and the editor is left with nothing selected.
        /// </summary>
        public static string selectSQLFromScint(int posSelStart, int posSelEnd)
        {
            currentScint = getCurrentScint();

            currentScint.SetSel(posSelStart, posSelEnd);

            string TXT;
            if (getEncoding() == 0)
            {
                TXT = currentScint.GetSelTextDefault();
            }
            else
            {
                TXT = currentScint.GetSelText();
            }
            currentScint.ClearSelections();

            return TXT;
        }


        /// <summary>
        /// Sets fold levels and VLINE markers from the line containing posSelStart, one editor line
        /// per formatter line; it does nothing unless the form is known and the VelvoTec colour
        /// menu item is checked.
        /// </summary>
        internal static void codeFolding(SQLFormatterNpp formatter, int posSelStart)
        {
            currentScint = getCurrentScint();
            if (frmMyDlg == null)
                return;
            if (!frmMyDlg.colorVelvoTecToolStripMenuItem.Checked)
                return;

            // code folding
            int currentLine = currentScint.LineFromPosition(posSelStart);
            int previousLine = currentLine;
            // -1 means no line has been handled yet, so the first line never turns its predecessor
            // into a header.
            int lastLevel = -1;
            int level = -1;


            com.velvotec.api.tokens.LineList ll = formatter.getTokenlist().getLinelist();
            ll.resetLoopIndex();
            while (ll.hasMoreLines())
            {
                com.velvotec.api.tokens.Line l = ll.getNextLineInLoop();
                // Past the last line the loop hands that line out again.
                if (!ll.hasMoreLines())
                    break;

                level = l.getPrimaryIndentTotal();
                // When indentation grows, the previous line becomes a fold header at its own level
                // (plus 28 like every line) and loses its VLINE marker (29).
                if (level > lastLevel && lastLevel > -1)
                {
                    currentScint.MarkerDelete(previousLine, 29);
                    currentScint.SetFoldLevel(previousLine, lastLevel + 28 | (int)FoldLevels.SC_FOLDLEVELHEADERFLAG);
                }
                // Every line first gets its level plus 28 and a VLINE marker, so deeper lines have
                // higher fold levels; the next iteration may turn it into a header.
                currentScint.SetFoldLevel(currentLine, level + 28);
                currentScint.MarkerAdd(currentLine, 29);

                // Example with levels 0, 4, 4, 0 from line L: L gets 28 and a marker; at L+1 level
                // 4 beats 0, so L becomes a 28 header and loses its marker while L+1 gets 32; L+2
                // stays at 32 and L+3 gets 28.
                previousLine = currentLine;
                lastLevel = level;
                currentLine++;
            }




        }

        /// <summary>
        /// Marker 29 is the VLINE that codeFolding adds to each line; all seven numbers fall in the
        /// range that define_Margins shows in margin 3.
        /// </summary>
        public static void define_Folding_Markers()
        {
            currentScint = getCurrentScint();
            currentScint.MarkerDefine(30, MarkerSymbol.BOXPLUS);
            currentScint.MarkerDefine(31, MarkerSymbol.BOXMINUS);
            currentScint.MarkerDefine(25, MarkerSymbol.BOXPLUSCONNECTED);
            currentScint.MarkerDefine(27, MarkerSymbol.TCORNER);
            currentScint.MarkerDefine(26, MarkerSymbol.BOXMINUSCONNECTED);
            currentScint.MarkerDefine(29, MarkerSymbol.VLINE);
            currentScint.MarkerDefine(28, MarkerSymbol.LCORNER);

            // Combines the SC_AUTOMATICFOLD flags SHOW, CLICK and CHANGE.
            currentScint.SetAutomaticFold(AutomaticFold.SHOW | AutomaticFold.CLICK | AutomaticFold.CHANGE);
        }

        public static int getEncoding()
        {
            NotepadPPGateway npp = new NotepadPPGateway();
            return npp.GetBufferEncoding(npp.GetCurrentBufferId());
        }

        /// <summary>
        /// An empty formatter result leaves the text unchanged and only clears the selection.
        /// </summary>
        public static void showFormattedSQL(SQLFormatterNpp formatter, int posSelStart, int posSelEnd)
        {
            currentScint = getCurrentScint();

            String TXT = formatter.getFormattedSQLinString();
            currentScint.SetSel(posSelStart, posSelEnd);

            if (!TXT.Equals(""))
            {
                if (getEncoding() == 0)
                {
                    currentScint.ReplaceSelDefault(TXT);
                }
                else
                {
                    currentScint.ReplaceSel(TXT);
                }
            }
            else
            {
                currentScint.ClearSelections();
            }



            int firstVisibleLine = currentScint.GetFirstVisibleLine();
            int caretLine = currentScint.LineFromPosition(currentScint.GetCurrentPos());
            int off = caretLine - firstVisibleLine;
            currentScint.SetFirstVisibleLine(caretLine - off);
        }

        public static void showFormattedSQL_SAVE(SQLFormatterNpp formatter, int posSelStart, int posSelEnd)
        {
            currentScint = getCurrentScint();

            String TXT = formatter.getFormattedSQLinString();
            currentScint.SetTargetRange(posSelStart, posSelEnd);
            if (!TXT.Equals(""))
            {
                // Total length of the formatter's tokens, each measured in the current buffer's
                // encoding.
                int selLen = 0;

                List<NppToken> lis = formatter.getNppTokenList().getTokenList();
                foreach (NppToken s in lis)
                {
                    selLen += s.getLength(getEncoding());
                }
                currentScint.ReplaceTargetMinimal(selLen, TXT);

                if (getEncoding() == 0)
                {
                    currentScint.ReplaceSelDefault(TXT);
                }
                else
                {
                    currentScint.ReplaceSel(TXT);
                }
            }
            else
            {
                currentScint.ClearSelections();
            }



            int firstVisibleLine = currentScint.GetFirstVisibleLine();
            int caretLine = currentScint.LineFromPosition(currentScint.GetCurrentPos());
            int off = caretLine - firstVisibleLine;
            currentScint.SetFirstVisibleLine(caretLine - off);
        }

        /// <summary>
        /// SetStyling advances the end-styled position by each token's length, so GetEndStyled
        /// gives the start of the current token; the indicators are filled before SetStyling moves
        /// that position on.
        /// </summary>
        internal static void styleAndColorVelvoTecStyle(SQLFormatterNpp formatter, int posSelectionStart)
        {
            currentScint = getCurrentScint();
            // In plugin mode, colouring is skipped unless the VelvoTec colour option is chosen.
            if (IniFile.NppPlugin == true && IniFile.ColorVelvoTec == 0)
                return;

            if (frmMyDlg != null)
            {
                define_Stylings(frmMyDlg);
            }
            currentScint.StartStyling(posSelectionStart, 0);

            List<NppToken> lis = formatter.getNppTokenList().getTokenList();
            foreach (NppToken s in lis)
            {
                int tokenLength = s.getLength(getEncoding());

                if (s.isAddedAlignmnetSpaces() || s.isAddedIndentSpaces())
                {
                    currentScint.SetIndicatorCurrent(5);
                    currentScint.IndicatorFillRange(currentScint.GetEndStyled(), tokenLength);
                }

                if (s.isAddedLinebreak())
                {
                    currentScint.SetIndicatorCurrent(6);
                    // Marks only the last character of a token with an added line break. Example:
                    // styling starts at 100 and the first token is 6 long, so position 105 is
                    // marked, 100 to 105 are styled and the next token starts at 106.
                    currentScint.IndicatorFillRange(currentScint.GetEndStyled()+tokenLength-1, 1);
                }
                // The token's colour is used as a style number, so it has to be one of the styles
                // set up in define_Stylings.
                currentScint.SetStyling(tokenLength, s.getColor());
            }
        }

        /// <summary>
        /// Margin 3 is made click-sensitive so clicks reach Scintilla, which folds on them because
        /// define_Folding_Markers turns on automatic click handling.
        /// </summary>
        public static void define_Margins()
        {
            currentScint = getCurrentScint();

            currentScint.SetMarginWidthN(1, 20);
            currentScint.SetMarginTypeN(1, MarginType.TEXT);

            //Setting up margin 3 for folding symbols

            currentScint.SetMarginWidthN(3, 25);
            currentScint.SetMarginTypeN(3, MarginType.SYMBOL);
            // -33554432 is 0xFE000000, bits 25 to 31, the marker numbers defined in
            // define_Folding_Markers.
            currentScint.SetMarginMaskN(3, -33554432);
            currentScint.SetMarginSensitiveN(3, true);
        }

        /// <summary>
        /// Reads the option's hex colour string from the profile and splits it into red, green and
        /// blue.
        /// </summary>
        private static Colour colorForScint(Profile p, com.velvotec.api.options.Option optionColor)
        {
            String c = p.get(optionColor);
            int r = Util.getRFromHexString(c);
            int g = Util.getGFromHexString(c);
            int b = Util.getBFromHexString(c);
            return new Colour(r, g, b);
        }

        /// <summary>
        /// Also stores the form for later styling passes. Styles 2 to 8 and 11 take their colours
        /// from the current profile, while 1, 9, 10 and 12 use fixed colours; styles 1, 6, 8 and 11
        /// are bold.
        /// </summary>
        public static void define_Stylings(frmMyDlg f)
        {
            frmMyDlg = f;
            currentScint = getCurrentScint();

            currentScint.StyleSetFore(1, new Colour(255, 153, 0));
            currentScint.StyleSetBold(1, true);

            currentScint.StyleSetFore(2, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_RESERVEDWORD_RGB));
            currentScint.StyleSetBold(2, false);
            currentScint.StyleSetFore(3, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_LINECOMMENT_RGB));
            currentScint.StyleSetBold(3, false);
            currentScint.StyleSetFore(4, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_STANDARD_RGB));
            currentScint.StyleSetBold(4, false);
            currentScint.StyleSetFore(5, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_BLOCKCOMMENT_RGB));
            currentScint.StyleSetBold(5, false);
            currentScint.StyleSetFore(6, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_MASTERKEYWORD_RGB));
            currentScint.StyleSetBold(6, true);
            currentScint.StyleSetFore(7, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_LITERAL_RGB));
            currentScint.StyleSetBold(7, false);
            currentScint.StyleSetFore(8, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_STRUCTUREKEYWORD_RGB));
            currentScint.StyleSetBold(8, true);
            currentScint.StyleSetFore(9, new Colour(96, 96, 96));
            currentScint.StyleSetBold(9, false);
            currentScint.StyleSetFore(10, new Colour(0,102,0));
            currentScint.StyleSetBold(10, false);
            currentScint.StyleSetFore(11, colorForScint(f.getCurrentProfile(), com.velvotec.api.options.Option.COLOR_CASE_RGB));
            currentScint.StyleSetBold(11, true);

            currentScint.StyleSetFore(12, new Colour(0, 0, 0));
            currentScint.StyleSetBold(12, false);

            currentScint.StyleSetBack(111, new Colour(230, 230, 230));



            // Indicator 6 marks added line breaks as an opaque full box in the same orange as
            // style 1.
            currentScint.IndicSetStyle(6, IndicatorStyle.FULLBOX);
            currentScint.IndicSetFore(6, new Colour(255, 153, 0));
            currentScint.IndicSetAlpha(6, Alpha.OPAQUE);
        }
    }
}
