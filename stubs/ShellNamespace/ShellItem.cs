// Stand-in for the Windows shell namespace control used by BrowseWave's MainForm,
// written over System.IO: one file or folder of the file system.
using System;
using System.Collections.Generic;
using System.IO;

namespace ShellNamespace
{
    public class ShellItem
    {
        public ShellItem()
        {
        }

        internal ShellItem(string path, string fileName, bool isFolder)
        {
            this.Path = path;
            this.FileName = fileName;
            this.IsFolder = isFolder;
        }

        public string Path { get; set; }

        public string FileName { get; set; }

        public bool IsFolder { get; set; }

        public int IconIndex { get; set; }

        public DateTime LastWriteTime { get; set; }

        public long FileSize { get; set; }

        // The files of this folder, and its subfolders too when includesFolders is true, unsorted.
        // Throws what DirectoryInfo throws for a missing or unreadable folder.
        public List<ShellItem> GetSubItems(bool includesFolders)
        {
            List<ShellItem> items = new List<ShellItem>();
            foreach (FileSystemInfo info in new DirectoryInfo(this.Path).GetFileSystemInfos())
            {
                bool isFolder = info is DirectoryInfo;
                if (includesFolders || !isFolder)
                {
                    items.Add(new ShellItem(info.FullName, info.Name, isFolder));
                }
            }
            return items;
        }

        // Fills the date, size and icon index of an item got from GetSubItems.
        public void GetData(ShellItem item)
        {
            FileSystemInfo info = item.IsFolder ? (FileSystemInfo)new DirectoryInfo(item.Path) : new FileInfo(item.Path);
            item.IconIndex = item.IsFolder ? SystemImageList.FolderIconIndex : SystemImageList.FileIconIndex;
            item.LastWriteTime = info.LastWriteTime;
            item.FileSize = !item.IsFolder && info.Exists ? ((FileInfo)info).Length : 0;
        }

        public override string ToString()
        {
            return this.Path;
        }
    }
}
