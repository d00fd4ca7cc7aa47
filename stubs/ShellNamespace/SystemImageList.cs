// Stand-in for the Windows shell namespace control used by BrowseWave's MainForm,
// written over System.IO: there is no system image list here, so it holds two simply drawn
// images, a folder (FolderIconIndex) and a file (FileIconIndex), the indices ShellItem.GetData gives.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShellNamespace
{
    public class SystemImageList
    {
        internal const int FolderIconIndex = 0;
        internal const int FileIconIndex = 1;

        private readonly ImageList images = new ImageList();

        public enum SystemIconSize
        {
            Large,
            Small
        }

        public enum ListViewIconSetMode
        {
            NormalIcon,
            SmallIcon
        }

        // The flag of the Windows control selects nothing here: there is only one image list.
        public SystemImageList(bool flag, SystemIconSize size)
        {
            int side = size == SystemIconSize.Small ? 16 : 32;
            this.images.ColorDepth = ColorDepth.Depth32Bit;
            this.images.ImageSize = new Size(side, side);
            this.images.Images.Add(DrawImage(side, true));
            this.images.Images.Add(DrawImage(side, false));
        }

        // Gives the ListView with this handle the images as its small or its large image list.
        public void ListViewSetImageList(IntPtr listViewHandle, ListViewIconSetMode mode)
        {
            ListView listView = Control.FromHandle(listViewHandle) as ListView;
            if (listView == null)
            {
                return;
            }
            if (mode == ListViewIconSetMode.SmallIcon)
            {
                listView.SmallImageList = this.images;
            }
            else
            {
                listView.LargeImageList = this.images;
            }
        }

        private static Bitmap DrawImage(int side, bool isFolder)
        {
            Bitmap bmp = new Bitmap(side, side);
            int m = side / 8;
            using (Graphics g = Graphics.FromImage(bmp))
            {
                if (isFolder)
                {
                    Rectangle tab = new Rectangle(m, 2 * m, 3 * m, m);
                    Rectangle body = new Rectangle(m, 3 * m, side - 2 * m - 1, side - 5 * m);
                    g.FillRectangle(Brushes.Goldenrod, tab);
                    g.FillRectangle(Brushes.Khaki, body);
                    g.DrawRectangle(Pens.DarkGoldenrod, body);
                }
                else
                {
                    Rectangle page = new Rectangle(2 * m, m, side - 4 * m - 1, side - 2 * m - 1);
                    g.FillRectangle(Brushes.White, page);
                    g.DrawRectangle(Pens.Gray, page);
                }
            }
            return bmp;
        }
    }
}
