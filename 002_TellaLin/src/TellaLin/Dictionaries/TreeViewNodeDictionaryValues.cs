/*
 * Holds the values stored for one tree node: its tab page, whether that tab is free, and its SQL
 * text, all filled by the constructor but publicly settable.
 */
using System.Windows.Forms;

namespace TellaLin.Dictionaries
{
    internal class TreeViewNodeDictionaryValues 
    {
        public TabPage Tab { get; set; }
        public bool IsFreeTab { get; set; }
        public string sql { get; set; }

        public TreeViewNodeDictionaryValues(TabPage tabPage, bool isFreeTab, string iSQL)
        {
            this.Tab = tabPage;
            this.IsFreeTab = isFreeTab;
            this.sql = iSQL;
        }

    }
}
