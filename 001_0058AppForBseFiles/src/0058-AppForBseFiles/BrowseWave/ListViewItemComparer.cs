using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using ShellNamespace;

namespace BrowseWave
{
    /// <summary>
    /// Sorts ListView items holding a ShellItem in their Tag by name (column 0), date (1) or size (2).
    /// Setting the same column again reverses the order.
    /// </summary>
    public class ListViewItemComparerSI : IComparer
    {
        private int column;
        private int order = 1;

        public int Column
        {
            get { return this.column; }
            set
            {
                this.order = value == this.column ? -this.order : 1;
                this.column = value;
            }
        }

        public int Compare(object x, object y)
        {
            ShellItem a = (ShellItem)((ListViewItem)x).Tag;
            ShellItem b = (ShellItem)((ListViewItem)y).Tag;
            int result;
            switch (this.column)
            {
                case 1:
                    result = a.LastWriteTime.CompareTo(b.LastWriteTime);
                    break;
                case 2:
                    result = a.FileSize.CompareTo(b.FileSize);
                    break;
                default:
                    result = string.Compare(a.FileName, b.FileName, StringComparison.OrdinalIgnoreCase);
                    break;
            }
            return result * this.order;
        }
    }

    /// <summary>
    /// Sorts ListView items holding a FileInfo in their Tag by name (column 0), date (1) or size (2).
    /// Setting the same column again reverses the order.
    /// </summary>
    public class ListViewItemComparerFI : IComparer
    {
        private int column;
        private int order = 1;

        public int Column
        {
            get { return this.column; }
            set
            {
                this.order = value == this.column ? -this.order : 1;
                this.column = value;
            }
        }

        public int Compare(object x, object y)
        {
            FileInfo a = (FileInfo)((ListViewItem)x).Tag;
            FileInfo b = (FileInfo)((ListViewItem)y).Tag;
            int result;
            switch (this.column)
            {
                case 1:
                    result = a.LastWriteTime.CompareTo(b.LastWriteTime);
                    break;
                case 2:
                    result = a.Length.CompareTo(b.Length);
                    break;
                default:
                    result = string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
                    break;
            }
            return result * this.order;
        }
    }
}
