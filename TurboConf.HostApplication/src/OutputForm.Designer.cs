namespace TurboConf.HostApplication
{
    partial class OutputForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonPin = new System.Windows.Forms.CheckBox();
            this.checkBoxExtFiles = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.listBoxFoundItems = new System.Windows.Forms.ListBox();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.buttonPin);
            this.panel1.Controls.Add(this.checkBoxExtFiles);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.listBoxFoundItems);
            this.panel1.Controls.Add(this.textBoxSearch);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(426, 140);
            this.panel1.TabIndex = 0;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
            this.buttonClose.Location = new System.Drawing.Point(404, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(16, 16);
            this.buttonClose.TabIndex = 18;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonPin
            // 
            this.buttonPin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPin.Appearance = System.Windows.Forms.Appearance.Button;
            this.buttonPin.FlatAppearance.BorderSize = 0;
            this.buttonPin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPin.Image = ((System.Drawing.Image)(resources.GetObject("buttonPin.Image")));
            this.buttonPin.Location = new System.Drawing.Point(382, 2);
            this.buttonPin.Name = "buttonPin";
            this.buttonPin.Size = new System.Drawing.Size(16, 16);
            this.buttonPin.TabIndex = 17;
            this.buttonPin.UseVisualStyleBackColor = true;
            // 
            // checkBoxExtFiles
            // 
            this.checkBoxExtFiles.AutoSize = true;
            this.checkBoxExtFiles.Location = new System.Drawing.Point(4, 27);
            this.checkBoxExtFiles.Name = "checkBoxExtFiles";
            this.checkBoxExtFiles.Size = new System.Drawing.Size(67, 17);
            this.checkBoxExtFiles.TabIndex = 6;
            this.checkBoxExtFiles.Text = "Важные";
            this.checkBoxExtFiles.UseVisualStyleBackColor = true;
            this.checkBoxExtFiles.CheckedChanged += new System.EventHandler(this.checkBoxExtFiles_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(3, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Служебные сообщения";
            // 
            // listBoxFoundItems
            // 
            this.listBoxFoundItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxFoundItems.FormattingEnabled = true;
            this.listBoxFoundItems.Location = new System.Drawing.Point(4, 68);
            this.listBoxFoundItems.Margin = new System.Windows.Forms.Padding(0);
            this.listBoxFoundItems.Name = "listBoxFoundItems";
            this.listBoxFoundItems.Size = new System.Drawing.Size(416, 56);
            this.listBoxFoundItems.TabIndex = 3;
            this.listBoxFoundItems.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxFoundItems_DrawItem);
            this.listBoxFoundItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxFoundItems_KeyDown);
            this.listBoxFoundItems.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxFoundItems_MouseDoubleClick);
            this.listBoxFoundItems.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxFoundItems_MouseDown);
            this.listBoxFoundItems.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxFoundItems_MouseMove);
            this.listBoxFoundItems.Resize += new System.EventHandler(this.listBoxFoundItems_Resize);
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSearch.Location = new System.Drawing.Point(4, 49);
            this.textBoxSearch.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(416, 20);
            this.textBoxSearch.TabIndex = 2;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            this.textBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearch_KeyDown);
            this.textBoxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxSearch_KeyPress);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.copyToolStripMenuItem,
            this.toolStripMenuItemClear});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.ShowImageMargin = false;
            this.contextMenu.Size = new System.Drawing.Size(115, 54);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(111, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.copyToolStripMenuItem.Text = "Копировать";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // toolStripMenuItemClear
            // 
            this.toolStripMenuItemClear.Name = "toolStripMenuItemClear";
            this.toolStripMenuItemClear.Size = new System.Drawing.Size(114, 22);
            this.toolStripMenuItemClear.Text = "Очистить";
            this.toolStripMenuItemClear.Click += new System.EventHandler(this.toolStripMenuItemClear_Click);
            // 
            // OutputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(426, 140);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "OutputForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "История окон";
            this.Activated += new System.EventHandler(this.OutputForm_Activated);
            this.Deactivate += new System.EventHandler(this.OutputForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OutputForm_FormClosing);
            this.Load += new System.EventHandler(this.OutputForm_Load);
            this.Shown += new System.EventHandler(this.OutputForm_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox listBoxFoundItems;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClear;
        private System.Windows.Forms.CheckBox checkBoxExtFiles;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox buttonPin;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
    }
}
