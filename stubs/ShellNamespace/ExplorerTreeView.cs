// Stand-in for the Windows shell namespace control used by BrowseWave's MainForm,
// written over System.IO: a folder tree from the file-system root, each node's Tag a ShellItem,
// whose subfolders are listed when the node is first expanded.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace ShellNamespace
{
    public class ExplorerTreeView : TreeView
    {
        public ExplorerTreeView(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public ListView LinkedExplorerListView { get; set; }

        // Builds the root node of the file system ("/"; the current drive on Windows) and opens it.
        public void UIInit()
        {
            DirectoryInfo root = new DirectoryInfo(System.IO.Path.DirectorySeparatorChar.ToString());
            this.Nodes.Clear();
            this.Nodes.Add(CreateNode(new ShellItem(root.FullName, root.Name, true)));
            this.Nodes[0].Expand();
        }

        // A folder node carries one dummy child (Tag null) until it is expanded.
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            TreeNode node = e.Node;
            if (e.Cancel || node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
            {
                return;
            }

            node.Nodes.Clear();
            List<ShellItem> folders;
            try
            {
                folders = ((ShellItem)node.Tag).GetSubItems(true);
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
            catch (IOException)
            {
                return;
            }
            folders.RemoveAll(item => !item.IsFolder);
            folders.Sort((x, y) => string.Compare(x.FileName, y.FileName, StringComparison.OrdinalIgnoreCase));
            node.Nodes.AddRange(folders.ConvertAll(CreateNode).ToArray());
        }

        private static TreeNode CreateNode(ShellItem item)
        {
            TreeNode node = new TreeNode(item.FileName);
            node.Tag = item;
            node.Nodes.Add(new TreeNode());
            return node;
        }
    }
}
