namespace BrowseWave
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelRecord = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerSub = new System.Windows.Forms.SplitContainer();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.columnHeaderName = (System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader());
            this.columnHeaderDate = (System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader());
            this.columnHeaderSize = (System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader());
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemViewWave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopyAsImage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemWave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAcc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemVel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDisp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPrev = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNext = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAmp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAmpReduce = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAmpMagnify = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTimeBackward = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTimeForward = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTimeReduce = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTimeMagnify = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGridNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGridMajor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGridFull = new System.Windows.Forms.ToolStripMenuItem();
            this.changeCycleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTool = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOption = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemStation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEvent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripFile = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonOption = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripView = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelChan = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxChan = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAcc = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVel = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDisp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAmpReduce = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAmpMagnify = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonTimeBackward = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTimeForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTimeReduce = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonTimeMagnify = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonViewWave = new System.Windows.Forms.ToolStripButton();
            this.explorerTreeView = new ShellNamespace.ExplorerTreeView(this.components);
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSub)).BeginInit();
            this.splitContainerSub.Panel1.SuspendLayout();
            this.splitContainerSub.Panel2.SuspendLayout();
            this.splitContainerSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.toolStripFile.SuspendLayout();
            this.toolStripView.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainerMain);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripFile);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripView);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelStatus,
            this.toolStripStatusLabelRecord});
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabelStatus
            // 
            this.toolStripStatusLabelStatus.Name = "toolStripStatusLabelStatus";
            resources.ApplyResources(this.toolStripStatusLabelStatus, "toolStripStatusLabelStatus");
            this.toolStripStatusLabelStatus.Spring = true;
            // 
            // toolStripStatusLabelRecord
            // 
            this.toolStripStatusLabelRecord.Name = "toolStripStatusLabelRecord";
            resources.ApplyResources(this.toolStripStatusLabelRecord, "toolStripStatusLabelRecord");
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerSub);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.pictureBox);
            // 
            // splitContainerSub
            // 
            resources.ApplyResources(this.splitContainerSub, "splitContainerSub");
            this.splitContainerSub.Name = "splitContainerSub";
            // 
            // splitContainerSub.Panel1
            // 
            this.splitContainerSub.Panel1.Controls.Add(this.explorerTreeView);
            // 
            // splitContainerSub.Panel2
            // 
            this.splitContainerSub.Panel2.Controls.Add(this.listViewFiles);
            // 
            // listViewFiles
            // 
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderDate,
            this.columnHeaderSize});
            resources.ApplyResources(this.listViewFiles, "listViewFiles");
            this.listViewFiles.HideSelection = false;
            this.listViewFiles.MultiSelect = false;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewFiles_ColumnClick);
            this.listViewFiles.SelectedIndexChanged += new System.EventHandler(this.ListViewFiles_SelectedIndexChanged);
            this.listViewFiles.DoubleClick += new System.EventHandler(this.ToolStripMenuItemOpen_Click);
            this.listViewFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListViewFiles_KeyDown);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderDate
            // 
            resources.ApplyResources(this.columnHeaderDate, "columnHeaderDate");
            // 
            // columnHeaderSize
            // 
            resources.ApplyResources(this.columnHeaderSize, "columnHeaderSize");
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.Resize += new System.EventHandler(this.PictureBox_Resize);
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.toolStripMenuItemEdit,
            this.toolStripMenuItemView,
            this.toolStripMenuItemTool,
            this.toolStripMenuItemHelp});
            this.menuStrip.Name = "menuStrip";
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpen,
            this.toolStripMenuItemSave,
            this.toolStripMenuItemViewWave,
            this.toolStripSeparator1,
            this.toolStripMenuItemClose,
            this.toolStripSeparator9,
            this.toolStripMenuItemExit});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            resources.ApplyResources(this.toolStripMenuItemFile, "toolStripMenuItemFile");
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Image = global::BrowseWave.Properties.Resources.open;
            resources.ApplyResources(this.toolStripMenuItemOpen, "toolStripMenuItemOpen");
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.ToolStripMenuItemOpen_Click);
            this.toolStripMenuItemOpen.EnabledChanged += new System.EventHandler(this.ToolStripMenuItemOpen_EnabledChanged);
            // 
            // toolStripMenuItemSave
            // 
            this.toolStripMenuItemSave.Image = global::BrowseWave.Properties.Resources.save;
            resources.ApplyResources(this.toolStripMenuItemSave, "toolStripMenuItemSave");
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.ToolStripMenuItemSave_Click);
            this.toolStripMenuItemSave.EnabledChanged += new System.EventHandler(this.ToolStripMenuItemSave_EnabledChanged);
            // 
            // toolStripMenuItemViewWave
            // 
            this.toolStripMenuItemViewWave.Image = global::BrowseWave.Properties.Resources.viewwave;
            resources.ApplyResources(this.toolStripMenuItemViewWave, "toolStripMenuItemViewWave");
            this.toolStripMenuItemViewWave.Name = "toolStripMenuItemViewWave";
            this.toolStripMenuItemViewWave.Click += new System.EventHandler(this.ToolStripMenuItemViewWave_Click);
            this.toolStripMenuItemViewWave.EnabledChanged += new System.EventHandler(this.ToolStripMenuItemViewWave_EnabledChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Image = global::BrowseWave.Properties.Resources.close;
            resources.ApplyResources(this.toolStripMenuItemClose, "toolStripMenuItemClose");
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.ToolStripMenuItemClose_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripMenuItemExit
            // 
            this.toolStripMenuItemExit.Image = global::BrowseWave.Properties.Resources.colse;
            resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.ToolStripMenuItemExit_Click);
            // 
            // toolStripMenuItemEdit
            // 
            this.toolStripMenuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemCopyAsImage});
            this.toolStripMenuItemEdit.Name = "toolStripMenuItemEdit";
            resources.ApplyResources(this.toolStripMenuItemEdit, "toolStripMenuItemEdit");
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Image = global::BrowseWave.Properties.Resources.clip;
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.ToolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemCopyAsImage
            // 
            this.toolStripMenuItemCopyAsImage.Image = global::BrowseWave.Properties.Resources.clip2;
            resources.ApplyResources(this.toolStripMenuItemCopyAsImage, "toolStripMenuItemCopyAsImage");
            this.toolStripMenuItemCopyAsImage.Name = "toolStripMenuItemCopyAsImage";
            this.toolStripMenuItemCopyAsImage.Click += new System.EventHandler(this.ToolStripMenuItemCopyAsImage_Click);
            // 
            // toolStripMenuItemView
            // 
            this.toolStripMenuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemWave,
            this.toolStripMenuItemChannel,
            this.toolStripMenuItemAmp,
            this.toolStripMenuItemTime,
            this.toolStripMenuItemGrid});
            this.toolStripMenuItemView.Name = "toolStripMenuItemView";
            resources.ApplyResources(this.toolStripMenuItemView, "toolStripMenuItemView");
            // 
            // toolStripMenuItemWave
            // 
            this.toolStripMenuItemWave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAcc,
            this.toolStripMenuItemVel,
            this.toolStripMenuItemDisp});
            this.toolStripMenuItemWave.Image = global::BrowseWave.Properties.Resources.vel;
            resources.ApplyResources(this.toolStripMenuItemWave, "toolStripMenuItemWave");
            this.toolStripMenuItemWave.Name = "toolStripMenuItemWave";
            // 
            // toolStripMenuItemAcc
            // 
            this.toolStripMenuItemAcc.Image = global::BrowseWave.Properties.Resources.acc;
            resources.ApplyResources(this.toolStripMenuItemAcc, "toolStripMenuItemAcc");
            this.toolStripMenuItemAcc.Name = "toolStripMenuItemAcc";
            this.toolStripMenuItemAcc.CheckedChanged += new System.EventHandler(this.ToolStripMenuItemAcc_CheckedChanged);
            this.toolStripMenuItemAcc.Click += new System.EventHandler(this.ToolStripMenuItemAcc_Click);
            // 
            // toolStripMenuItemVel
            // 
            this.toolStripMenuItemVel.Image = global::BrowseWave.Properties.Resources.vel;
            resources.ApplyResources(this.toolStripMenuItemVel, "toolStripMenuItemVel");
            this.toolStripMenuItemVel.Name = "toolStripMenuItemVel";
            this.toolStripMenuItemVel.CheckedChanged += new System.EventHandler(this.ToolStripMenuItemVel_CheckedChanged);
            this.toolStripMenuItemVel.Click += new System.EventHandler(this.ToolStripMenuItemVel_Click);
            // 
            // toolStripMenuItemDisp
            // 
            this.toolStripMenuItemDisp.Image = global::BrowseWave.Properties.Resources.disp;
            resources.ApplyResources(this.toolStripMenuItemDisp, "toolStripMenuItemDisp");
            this.toolStripMenuItemDisp.Name = "toolStripMenuItemDisp";
            this.toolStripMenuItemDisp.CheckedChanged += new System.EventHandler(this.ToolStripMenuItemDisp_CheckedChanged);
            this.toolStripMenuItemDisp.Click += new System.EventHandler(this.ToolStripMenuItemDisp_Click);
            // 
            // toolStripMenuItemChannel
            // 
            this.toolStripMenuItemChannel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPrev,
            this.toolStripMenuItemNext});
            this.toolStripMenuItemChannel.Image = global::BrowseWave.Properties.Resources.chan;
            resources.ApplyResources(this.toolStripMenuItemChannel, "toolStripMenuItemChannel");
            this.toolStripMenuItemChannel.Name = "toolStripMenuItemChannel";
            // 
            // toolStripMenuItemPrev
            // 
            this.toolStripMenuItemPrev.Image = global::BrowseWave.Properties.Resources.up;
            resources.ApplyResources(this.toolStripMenuItemPrev, "toolStripMenuItemPrev");
            this.toolStripMenuItemPrev.Name = "toolStripMenuItemPrev";
            this.toolStripMenuItemPrev.Click += new System.EventHandler(this.ToolStripMenuItemPrev_Click);
            // 
            // toolStripMenuItemNext
            // 
            this.toolStripMenuItemNext.Image = global::BrowseWave.Properties.Resources.down;
            resources.ApplyResources(this.toolStripMenuItemNext, "toolStripMenuItemNext");
            this.toolStripMenuItemNext.Name = "toolStripMenuItemNext";
            this.toolStripMenuItemNext.Click += new System.EventHandler(this.ToolStripMenuItemNext_Click);
            // 
            // toolStripMenuItemAmp
            // 
            this.toolStripMenuItemAmp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAmpReduce,
            this.toolStripMenuItemAmpMagnify});
            this.toolStripMenuItemAmp.Image = global::BrowseWave.Properties.Resources.axisy;
            resources.ApplyResources(this.toolStripMenuItemAmp, "toolStripMenuItemAmp");
            this.toolStripMenuItemAmp.Name = "toolStripMenuItemAmp";
            // 
            // toolStripMenuItemAmpReduce
            // 
            this.toolStripMenuItemAmpReduce.Image = global::BrowseWave.Properties.Resources.reducey;
            resources.ApplyResources(this.toolStripMenuItemAmpReduce, "toolStripMenuItemAmpReduce");
            this.toolStripMenuItemAmpReduce.Name = "toolStripMenuItemAmpReduce";
            this.toolStripMenuItemAmpReduce.Click += new System.EventHandler(this.ToolStripMenuItemAmpReduce_Click);
            // 
            // toolStripMenuItemAmpMagnify
            // 
            this.toolStripMenuItemAmpMagnify.Image = global::BrowseWave.Properties.Resources.magnifyy;
            resources.ApplyResources(this.toolStripMenuItemAmpMagnify, "toolStripMenuItemAmpMagnify");
            this.toolStripMenuItemAmpMagnify.Name = "toolStripMenuItemAmpMagnify";
            this.toolStripMenuItemAmpMagnify.Click += new System.EventHandler(this.ToolStripMenuItemAmpMagnify_Click);
            // 
            // toolStripMenuItemTime
            // 
            this.toolStripMenuItemTime.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemTimeBackward,
            this.toolStripMenuItemTimeForward,
            this.toolStripMenuItemTimeReduce,
            this.toolStripMenuItemTimeMagnify});
            this.toolStripMenuItemTime.Image = global::BrowseWave.Properties.Resources.axisx;
            resources.ApplyResources(this.toolStripMenuItemTime, "toolStripMenuItemTime");
            this.toolStripMenuItemTime.Name = "toolStripMenuItemTime";
            // 
            // toolStripMenuItemTimeBackward
            // 
            this.toolStripMenuItemTimeBackward.Image = global::BrowseWave.Properties.Resources.backward;
            resources.ApplyResources(this.toolStripMenuItemTimeBackward, "toolStripMenuItemTimeBackward");
            this.toolStripMenuItemTimeBackward.Name = "toolStripMenuItemTimeBackward";
            this.toolStripMenuItemTimeBackward.Click += new System.EventHandler(this.ToolStripMenuItemTimeBackward_Click);
            // 
            // toolStripMenuItemTimeForward
            // 
            this.toolStripMenuItemTimeForward.Image = global::BrowseWave.Properties.Resources.forward;
            resources.ApplyResources(this.toolStripMenuItemTimeForward, "toolStripMenuItemTimeForward");
            this.toolStripMenuItemTimeForward.Name = "toolStripMenuItemTimeForward";
            this.toolStripMenuItemTimeForward.Click += new System.EventHandler(this.ToolStripMenuItemTimeForward_Click);
            // 
            // toolStripMenuItemTimeReduce
            // 
            this.toolStripMenuItemTimeReduce.Image = global::BrowseWave.Properties.Resources.reducex;
            resources.ApplyResources(this.toolStripMenuItemTimeReduce, "toolStripMenuItemTimeReduce");
            this.toolStripMenuItemTimeReduce.Name = "toolStripMenuItemTimeReduce";
            this.toolStripMenuItemTimeReduce.Click += new System.EventHandler(this.ToolStripMenuItemTimeReduce_Click);
            // 
            // toolStripMenuItemTimeMagnify
            // 
            this.toolStripMenuItemTimeMagnify.Image = global::BrowseWave.Properties.Resources.magnifyx;
            resources.ApplyResources(this.toolStripMenuItemTimeMagnify, "toolStripMenuItemTimeMagnify");
            this.toolStripMenuItemTimeMagnify.Name = "toolStripMenuItemTimeMagnify";
            this.toolStripMenuItemTimeMagnify.Click += new System.EventHandler(this.ToolStripMenuItemTimeMagnify_Click);
            // 
            // toolStripMenuItemGrid
            // 
            this.toolStripMenuItemGrid.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemGridNone,
            this.toolStripMenuItemGridMajor,
            this.toolStripMenuItemGridFull,
            this.changeCycleToolStripMenuItem});
            this.toolStripMenuItemGrid.Image = global::BrowseWave.Properties.Resources.grid_major;
            resources.ApplyResources(this.toolStripMenuItemGrid, "toolStripMenuItemGrid");
            this.toolStripMenuItemGrid.Name = "toolStripMenuItemGrid";
            // 
            // toolStripMenuItemGridNone
            // 
            this.toolStripMenuItemGridNone.Image = global::BrowseWave.Properties.Resources.grid_none;
            resources.ApplyResources(this.toolStripMenuItemGridNone, "toolStripMenuItemGridNone");
            this.toolStripMenuItemGridNone.Name = "toolStripMenuItemGridNone";
            this.toolStripMenuItemGridNone.Tag = "None";
            this.toolStripMenuItemGridNone.Click += new System.EventHandler(this.ToolStripMenuItemGrid_Click);
            // 
            // toolStripMenuItemGridMajor
            // 
            this.toolStripMenuItemGridMajor.Image = global::BrowseWave.Properties.Resources.grid_major;
            resources.ApplyResources(this.toolStripMenuItemGridMajor, "toolStripMenuItemGridMajor");
            this.toolStripMenuItemGridMajor.Name = "toolStripMenuItemGridMajor";
            this.toolStripMenuItemGridMajor.Tag = "Major";
            this.toolStripMenuItemGridMajor.Click += new System.EventHandler(this.ToolStripMenuItemGrid_Click);
            // 
            // toolStripMenuItemGridFull
            // 
            this.toolStripMenuItemGridFull.Image = global::BrowseWave.Properties.Resources.grid_full;
            resources.ApplyResources(this.toolStripMenuItemGridFull, "toolStripMenuItemGridFull");
            this.toolStripMenuItemGridFull.Name = "toolStripMenuItemGridFull";
            this.toolStripMenuItemGridFull.Tag = "Full";
            this.toolStripMenuItemGridFull.Click += new System.EventHandler(this.ToolStripMenuItemGrid_Click);
            // 
            // changeCycleToolStripMenuItem
            // 
            this.changeCycleToolStripMenuItem.Image = global::BrowseWave.Properties.Resources.cycle;
            resources.ApplyResources(this.changeCycleToolStripMenuItem, "changeCycleToolStripMenuItem");
            this.changeCycleToolStripMenuItem.Name = "changeCycleToolStripMenuItem";
            this.changeCycleToolStripMenuItem.Tag = "Cycle";
            this.changeCycleToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItemGrid_Click);
            // 
            // toolStripMenuItemTool
            // 
            this.toolStripMenuItemTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemProperties,
            this.toolStripMenuItemOption,
            this.toolStripMenuItemDatabase});
            this.toolStripMenuItemTool.Name = "toolStripMenuItemTool";
            resources.ApplyResources(this.toolStripMenuItemTool, "toolStripMenuItemTool");
            // 
            // toolStripMenuItemProperties
            // 
            this.toolStripMenuItemProperties.Image = global::BrowseWave.Properties.Resources.info;
            resources.ApplyResources(this.toolStripMenuItemProperties, "toolStripMenuItemProperties");
            this.toolStripMenuItemProperties.Name = "toolStripMenuItemProperties";
            this.toolStripMenuItemProperties.Click += new System.EventHandler(this.ToolStripMenuItemProperties_Click);
            this.toolStripMenuItemProperties.EnabledChanged += new System.EventHandler(this.ToolStripMenuItemProperties_EnabledChanged);
            // 
            // toolStripMenuItemOption
            // 
            this.toolStripMenuItemOption.Image = global::BrowseWave.Properties.Resources.cog;
            resources.ApplyResources(this.toolStripMenuItemOption, "toolStripMenuItemOption");
            this.toolStripMenuItemOption.Name = "toolStripMenuItemOption";
            this.toolStripMenuItemOption.Click += new System.EventHandler(this.ToolStripMenuItemOption_Click);
            // 
            // toolStripMenuItemDatabase
            // 
            this.toolStripMenuItemDatabase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemStation,
            this.toolStripMenuItemEvent,
            this.toolStripMenuItemRecord});
            this.toolStripMenuItemDatabase.Image = global::BrowseWave.Properties.Resources.database;
            resources.ApplyResources(this.toolStripMenuItemDatabase, "toolStripMenuItemDatabase");
            this.toolStripMenuItemDatabase.Name = "toolStripMenuItemDatabase";
            // 
            // toolStripMenuItemStation
            // 
            this.toolStripMenuItemStation.Image = global::BrowseWave.Properties.Resources.station;
            resources.ApplyResources(this.toolStripMenuItemStation, "toolStripMenuItemStation");
            this.toolStripMenuItemStation.Name = "toolStripMenuItemStation";
            this.toolStripMenuItemStation.Click += new System.EventHandler(this.ToolStripMenuItemStation_Click);
            // 
            // toolStripMenuItemEvent
            // 
            this.toolStripMenuItemEvent.Image = global::BrowseWave.Properties.Resources.beachball;
            resources.ApplyResources(this.toolStripMenuItemEvent, "toolStripMenuItemEvent");
            this.toolStripMenuItemEvent.Name = "toolStripMenuItemEvent";
            this.toolStripMenuItemEvent.Click += new System.EventHandler(this.ToolStripMenuItemEvent_Click);
            // 
            // toolStripMenuItemRecord
            // 
            this.toolStripMenuItemRecord.Image = global::BrowseWave.Properties.Resources.record2;
            resources.ApplyResources(this.toolStripMenuItemRecord, "toolStripMenuItemRecord");
            this.toolStripMenuItemRecord.Name = "toolStripMenuItemRecord";
            this.toolStripMenuItemRecord.Click += new System.EventHandler(this.ToolStripMenuItemRecord_Click);
            // 
            // toolStripMenuItemHelp
            // 
            this.toolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAbout});
            this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
            resources.ApplyResources(this.toolStripMenuItemHelp, "toolStripMenuItemHelp");
            // 
            // toolStripMenuItemAbout
            // 
            this.toolStripMenuItemAbout.Image = global::BrowseWave.Properties.Resources.bw;
            resources.ApplyResources(this.toolStripMenuItemAbout, "toolStripMenuItemAbout");
            this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
            this.toolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAbout_Click);
            // 
            // toolStripFile
            // 
            this.toolStripFile.AllowItemReorder = true;
            resources.ApplyResources(this.toolStripFile, "toolStripFile");
            this.toolStripFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripSeparator2,
            this.toolStripButtonOption,
            this.toolStripSeparator7});
            this.toolStripFile.Name = "toolStripFile";
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpen.Image = global::BrowseWave.Properties.Resources.open;
            resources.ApplyResources(this.toolStripButtonOpen, "toolStripButtonOpen");
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.ToolStripMenuItemOpen_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::BrowseWave.Properties.Resources.save;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripMenuItemSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonOption
            // 
            this.toolStripButtonOption.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOption.Image = global::BrowseWave.Properties.Resources.cog;
            resources.ApplyResources(this.toolStripButtonOption, "toolStripButtonOption");
            this.toolStripButtonOption.Name = "toolStripButtonOption";
            this.toolStripButtonOption.Click += new System.EventHandler(this.ToolStripMenuItemOption_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripView
            // 
            this.toolStripView.AllowItemReorder = true;
            resources.ApplyResources(this.toolStripView, "toolStripView");
            this.toolStripView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelChan,
            this.toolStripComboBoxChan,
            this.toolStripSeparator8,
            this.toolStripButtonAcc,
            this.toolStripButtonVel,
            this.toolStripButtonDisp,
            this.toolStripSeparator4,
            this.toolStripButtonAmpReduce,
            this.toolStripButtonAmpMagnify,
            this.toolStripSeparator5,
            this.toolStripButtonTimeBackward,
            this.toolStripButtonTimeForward,
            this.toolStripButtonTimeReduce,
            this.toolStripButtonTimeMagnify,
            this.toolStripSeparator6,
            this.toolStripButtonProperties,
            this.toolStripSeparator3,
            this.toolStripButtonViewWave});
            this.toolStripView.Name = "toolStripView";
            // 
            // toolStripLabelChan
            // 
            this.toolStripLabelChan.Name = "toolStripLabelChan";
            resources.ApplyResources(this.toolStripLabelChan, "toolStripLabelChan");
            // 
            // toolStripComboBoxChan
            // 
            this.toolStripComboBoxChan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxChan.Name = "toolStripComboBoxChan";
            resources.ApplyResources(this.toolStripComboBoxChan, "toolStripComboBoxChan");
            this.toolStripComboBoxChan.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxChan_SelectedIndexChanged);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripButtonAcc
            // 
            this.toolStripButtonAcc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAcc.Image = global::BrowseWave.Properties.Resources.acc;
            resources.ApplyResources(this.toolStripButtonAcc, "toolStripButtonAcc");
            this.toolStripButtonAcc.Name = "toolStripButtonAcc";
            this.toolStripButtonAcc.Click += new System.EventHandler(this.ToolStripMenuItemAcc_Click);
            // 
            // toolStripButtonVel
            // 
            this.toolStripButtonVel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVel.Image = global::BrowseWave.Properties.Resources.vel;
            resources.ApplyResources(this.toolStripButtonVel, "toolStripButtonVel");
            this.toolStripButtonVel.Name = "toolStripButtonVel";
            this.toolStripButtonVel.Click += new System.EventHandler(this.ToolStripMenuItemVel_Click);
            // 
            // toolStripButtonDisp
            // 
            this.toolStripButtonDisp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDisp.Image = global::BrowseWave.Properties.Resources.disp;
            resources.ApplyResources(this.toolStripButtonDisp, "toolStripButtonDisp");
            this.toolStripButtonDisp.Name = "toolStripButtonDisp";
            this.toolStripButtonDisp.Click += new System.EventHandler(this.ToolStripMenuItemDisp_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonAmpReduce
            // 
            this.toolStripButtonAmpReduce.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAmpReduce.Image = global::BrowseWave.Properties.Resources.reducey;
            resources.ApplyResources(this.toolStripButtonAmpReduce, "toolStripButtonAmpReduce");
            this.toolStripButtonAmpReduce.Name = "toolStripButtonAmpReduce";
            this.toolStripButtonAmpReduce.Click += new System.EventHandler(this.ToolStripMenuItemAmpReduce_Click);
            // 
            // toolStripButtonAmpMagnify
            // 
            this.toolStripButtonAmpMagnify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAmpMagnify.Image = global::BrowseWave.Properties.Resources.magnifyy;
            resources.ApplyResources(this.toolStripButtonAmpMagnify, "toolStripButtonAmpMagnify");
            this.toolStripButtonAmpMagnify.Name = "toolStripButtonAmpMagnify";
            this.toolStripButtonAmpMagnify.Click += new System.EventHandler(this.ToolStripMenuItemAmpMagnify_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonTimeBackward
            // 
            this.toolStripButtonTimeBackward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTimeBackward.Image = global::BrowseWave.Properties.Resources.backward;
            resources.ApplyResources(this.toolStripButtonTimeBackward, "toolStripButtonTimeBackward");
            this.toolStripButtonTimeBackward.Name = "toolStripButtonTimeBackward";
            this.toolStripButtonTimeBackward.Click += new System.EventHandler(this.ToolStripMenuItemTimeBackward_Click);
            // 
            // toolStripButtonTimeForward
            // 
            this.toolStripButtonTimeForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTimeForward.Image = global::BrowseWave.Properties.Resources.forward;
            resources.ApplyResources(this.toolStripButtonTimeForward, "toolStripButtonTimeForward");
            this.toolStripButtonTimeForward.Name = "toolStripButtonTimeForward";
            this.toolStripButtonTimeForward.Click += new System.EventHandler(this.ToolStripMenuItemTimeForward_Click);
            // 
            // toolStripButtonTimeReduce
            // 
            this.toolStripButtonTimeReduce.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTimeReduce.Image = global::BrowseWave.Properties.Resources.reducex;
            resources.ApplyResources(this.toolStripButtonTimeReduce, "toolStripButtonTimeReduce");
            this.toolStripButtonTimeReduce.Name = "toolStripButtonTimeReduce";
            this.toolStripButtonTimeReduce.Click += new System.EventHandler(this.ToolStripMenuItemTimeReduce_Click);
            // 
            // toolStripButtonTimeMagnify
            // 
            this.toolStripButtonTimeMagnify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonTimeMagnify.Image = global::BrowseWave.Properties.Resources.magnifyx;
            resources.ApplyResources(this.toolStripButtonTimeMagnify, "toolStripButtonTimeMagnify");
            this.toolStripButtonTimeMagnify.Name = "toolStripButtonTimeMagnify";
            this.toolStripButtonTimeMagnify.Click += new System.EventHandler(this.ToolStripMenuItemTimeMagnify_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripButtonProperties
            // 
            this.toolStripButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonProperties.Image = global::BrowseWave.Properties.Resources.info;
            resources.ApplyResources(this.toolStripButtonProperties, "toolStripButtonProperties");
            this.toolStripButtonProperties.Name = "toolStripButtonProperties";
            this.toolStripButtonProperties.Click += new System.EventHandler(this.ToolStripMenuItemProperties_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonViewWave
            // 
            this.toolStripButtonViewWave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonViewWave.Image = global::BrowseWave.Properties.Resources.viewwave;
            resources.ApplyResources(this.toolStripButtonViewWave, "toolStripButtonViewWave");
            this.toolStripButtonViewWave.Name = "toolStripButtonViewWave";
            this.toolStripButtonViewWave.Click += new System.EventHandler(this.ToolStripMenuItemViewWave_Click);
            // 
            // explorerTreeView
            // 
            resources.ApplyResources(this.explorerTreeView, "explorerTreeView");
            this.explorerTreeView.HideSelection = false;
            this.explorerTreeView.LinkedExplorerListView = null;
            this.explorerTreeView.Name = "explorerTreeView";
            this.explorerTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ExplorerTreeView_AfterSelect);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerSub.Panel1.ResumeLayout(false);
            this.splitContainerSub.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSub)).EndInit();
            this.splitContainerSub.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStripFile.ResumeLayout(false);
            this.toolStripFile.PerformLayout();
            this.toolStripView.ResumeLayout(false);
            this.toolStripView.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer splitContainerSub;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStrip toolStripFile;
        private ShellNamespace.ExplorerTreeView explorerTreeView;
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderDate;
        private System.Windows.Forms.ColumnHeader columnHeaderSize;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTool;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelStatus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOption;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbout;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProperties;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDatabase;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEvent;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRecord;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemWave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAcc;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDisp;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAmp;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAmpReduce;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAmpMagnify;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTime;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeForward;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeBackward;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeReduce;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeMagnify;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGrid;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGridNone;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGridMajor;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGridFull;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemChannel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrev;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNext;
        private System.Windows.Forms.ToolStripMenuItem changeCycleToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonOption;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelRecord;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemViewWave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyAsImage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStrip toolStripView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton toolStripButtonProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonTimeMagnify;
        private System.Windows.Forms.ToolStripButton toolStripButtonTimeReduce;
        private System.Windows.Forms.ToolStripButton toolStripButtonTimeForward;
        private System.Windows.Forms.ToolStripButton toolStripButtonTimeBackward;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButtonAmpMagnify;
        private System.Windows.Forms.ToolStripButton toolStripButtonAmpReduce;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonAcc;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisp;
        private System.Windows.Forms.ToolStripButton toolStripButtonVel;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxChan;
        private System.Windows.Forms.ToolStripLabel toolStripLabelChan;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonViewWave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    }
}
