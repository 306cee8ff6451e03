/*
 * Lists only the Scintilla constants this plugin sends through ScintillaGateway, as enums whose
 * integer values are cast straight into message arguments, so each value must equal the editor's
 * own constant.
 */
using System;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    // Scintilla's constants (Scintilla.h, SciLexer.h) for the arguments the plugin passes.

    public enum Lexer
    {
        CONTAINER = 0,
        SQL = 7
    }

    public enum WrapIndentMode
    {
        FIXED = 0
    }

    public enum FoldLevels
    {
        SC_FOLDLEVELHEADERFLAG = 0x2000
    }

    public enum MarkerSymbol
    {
        VLINE = 9,
        LCORNER = 10,
        TCORNER = 11,
        BOXPLUS = 12,
        BOXPLUSCONNECTED = 13,
        BOXMINUS = 14,
        BOXMINUSCONNECTED = 15
    }

    /// <summary>
    /// A bit set: members combine with |, e.g. SHOW | CLICK sends 3.
    /// </summary>
    [Flags]
    public enum AutomaticFold
    {
        SHOW = 1,
        CLICK = 2,
        CHANGE = 4
    }

    public enum MarginType
    {
        SYMBOL = 0,
        TEXT = 4
    }

    public enum IndicatorStyle
    {
        FULLBOX = 16
    }

    public enum Alpha
    {
        OPAQUE = 255
    }
}
