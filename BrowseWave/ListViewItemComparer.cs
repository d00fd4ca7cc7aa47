using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using ShellNamespace;

namespace BrowseWave
{
    /// <summary>
    /// Sorts ListView items by the name (column 0), date (1) or size (2) of the file in their Tag.
    /// Setting the same column again reverses the order.
    /// </summary>
    public abstract class ListViewItemComparer : IComparer
    {
        private int column;
        private int order = 1;

        public int Column
        {
            get { return this.column; }
            set
            {
                // Choosing the current column again flips the sign, and a new column starts
                // ascending. Because column starts at 0, the first assignment of 0 already gives
                // descending.
                this.order = value == this.column ? -this.order : 1;
                this.column = value;
            }
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be ListViewItems whose Tag has the type the subclass casts to.
            // Otherwise the cast throws.
            object a = ((ListViewItem)x).Tag;
            object b = ((ListViewItem)y).Tag;
            int result;
            switch (this.column)
            {
                case 1:
                    result = this.DateOf(a).CompareTo(this.DateOf(b));
                    break;
                case 2:
                    result = this.SizeOf(a).CompareTo(this.SizeOf(b));
                    break;
                // Any column other than 1 or 2 sorts by name, ordinal and ignoring case.
                default:
                    result = string.Compare(this.NameOf(a), this.NameOf(b), StringComparison.OrdinalIgnoreCase);
                    break;
            }
            // The order is always 1 or -1, so this reverses the result without comparing again.
            return result * this.order;
        }

        protected abstract string NameOf(object tag);

        protected abstract DateTime DateOf(object tag);

        protected abstract long SizeOf(object tag);
    }

    /// <summary>
    /// Sorts ListView items holding a ShellItem in their Tag.
    /// </summary>
    public class ListViewItemComparerSI : ListViewItemComparer
    {
        protected override string NameOf(object tag) => ((ShellItem)tag).FileName;

        protected override DateTime DateOf(object tag) => ((ShellItem)tag).LastWriteTime;

        protected override long SizeOf(object tag) => ((ShellItem)tag).FileSize;
    }

    /// <summary>
    /// Sorts ListView items holding a FileInfo in their Tag.
    /// </summary>
    public class ListViewItemComparerFI : ListViewItemComparer
    {
        protected override string NameOf(object tag) => ((FileInfo)tag).Name;

        protected override DateTime DateOf(object tag) => ((FileInfo)tag).LastWriteTime;

        protected override long SizeOf(object tag) => ((FileInfo)tag).Length;
    }
}
