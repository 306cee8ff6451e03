/*
 * Maps each tree node to its tab page, free-tab flag and SQL text.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TellaLin.Dictionaries
{
    internal class TreeViewDictionary : Dictionary<TreeNode, TreeViewNodeDictionaryValues>
    {
        public void Add(TreeNode node, TabPage tabPage, bool isFreeTab, string sql)
        {
            var value = new TreeViewNodeDictionaryValues(tabPage, isFreeTab, sql);
            // Uses the inherited Dictionary Add, so a node already present throws
            // ArgumentException.
            this.Add(node, value);
        }

    }
}
