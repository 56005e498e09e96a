using System;
using System.Windows.Forms;

namespace Infralution.Controls
{
    /// <summary>
    /// The details of a click on a most recently used menu: the item clicked and the entry it stands for.
    /// </summary>
    public class MruMenuItemClickedEventArgs : EventArgs
    {
        public MruMenuItemClickedEventArgs(ToolStripMenuItem menuItem, string entry)
        {
            MenuItem = menuItem;
            Entry = entry;
        }

        public ToolStripMenuItem MenuItem { get; }
        public string Entry { get; }
    }
}
