namespace Pms.SystemUI
{
    partial class StatusForm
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
            this.TmRenew = new System.Windows.Forms.Timer(this.components);
            this.mlbStatusName = new System.Windows.Forms.ToolStripStatusLabel();
            this.dropbtnStatus = new System.Windows.Forms.ToolStripDropDownButton();
            this.ToolMenuTopMost = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mlbStatusEvent = new System.Windows.Forms.ToolStripStatusLabel();
            this.MainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.MainDGV = new System.Windows.Forms.DataGridView();
            this.lbStatusName = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.MainStatusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainDGV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TmRenew
            // 
            this.TmRenew.Interval = 1000;
            this.TmRenew.Tick += new System.EventHandler(this.TmRenew_Tick);
            // 
            // mlbStatusName
            // 
            this.mlbStatusName.AutoSize = false;
            this.mlbStatusName.Name = "mlbStatusName";
            this.mlbStatusName.Size = new System.Drawing.Size(150, 21);
            this.mlbStatusName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dropbtnStatus
            // 
            this.dropbtnStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
            this.dropbtnStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolMenuTopMost,
            this.toolStripMenuItem1});
            this.dropbtnStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dropbtnStatus.Name = "dropbtnStatus";
            this.dropbtnStatus.Size = new System.Drawing.Size(13, 24);
            this.dropbtnStatus.Text = "设置";
            // 
            // ToolMenuTopMost
            // 
            this.ToolMenuTopMost.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ToolMenuTopMost.Name = "ToolMenuTopMost";
            this.ToolMenuTopMost.Size = new System.Drawing.Size(124, 22);
            this.ToolMenuTopMost.Text = "总在最前";
            this.ToolMenuTopMost.Click += new System.EventHandler(this.ToolMenuTopMost_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(121, 6);
            // 
            // mlbStatusEvent
            // 
            this.mlbStatusEvent.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)));
            this.mlbStatusEvent.Name = "mlbStatusEvent";
            this.mlbStatusEvent.Size = new System.Drawing.Size(440, 21);
            this.mlbStatusEvent.Spring = true;
            this.mlbStatusEvent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MainStatusStrip
            // 
            this.MainStatusStrip.AutoSize = false;
            this.MainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mlbStatusName,
            this.dropbtnStatus,
            this.mlbStatusEvent});
            this.MainStatusStrip.Location = new System.Drawing.Point(0, 442);
            this.MainStatusStrip.Name = "MainStatusStrip";
            this.MainStatusStrip.Size = new System.Drawing.Size(626, 26);
            this.MainStatusStrip.TabIndex = 4;
            this.MainStatusStrip.Text = "ObtaVik System";
            // 
            // MainDGV
            // 
            this.MainDGV.AllowUserToAddRows = false;
            this.MainDGV.AllowUserToDeleteRows = false;
            this.MainDGV.BackgroundColor = System.Drawing.SystemColors.Control;
            this.MainDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MainDGV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainDGV.Location = new System.Drawing.Point(0, 0);
            this.MainDGV.Margin = new System.Windows.Forms.Padding(0);
            this.MainDGV.Name = "MainDGV";
            this.MainDGV.ReadOnly = true;
            this.MainDGV.RowTemplate.Height = 23;
            this.MainDGV.Size = new System.Drawing.Size(626, 408);
            this.MainDGV.TabIndex = 0;
            this.MainDGV.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MainDGV_CellContentClick);
            // 
            // lbStatusName
            // 
            this.lbStatusName.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbStatusName.Location = new System.Drawing.Point(0, 0);
            this.lbStatusName.Margin = new System.Windows.Forms.Padding(0);
            this.lbStatusName.Name = "lbStatusName";
            this.lbStatusName.Size = new System.Drawing.Size(626, 30);
            this.lbStatusName.TabIndex = 0;
            this.lbStatusName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbStatusName);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.MainDGV);
            this.splitContainer1.Size = new System.Drawing.Size(626, 442);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.TabIndex = 6;
            // 
            // StatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(626, 468);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.MainStatusStrip);
            this.Name = "StatusForm";
            this.Text = "StatusForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SystemStatusForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SystemStatusForm_FormClosed);
            this.Load += new System.EventHandler(this.SystemStatusForm_Load);
            this.MainStatusStrip.ResumeLayout(false);
            this.MainStatusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainDGV)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer TmRenew;
        private System.Windows.Forms.ToolStripStatusLabel mlbStatusName;
        private System.Windows.Forms.ToolStripDropDownButton dropbtnStatus;
        private System.Windows.Forms.ToolStripMenuItem ToolMenuTopMost;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripStatusLabel mlbStatusEvent;
        private System.Windows.Forms.StatusStrip MainStatusStrip;
        private System.Windows.Forms.DataGridView MainDGV;
        private System.Windows.Forms.Label lbStatusName;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
