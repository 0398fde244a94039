namespace ElvaRo
{
    partial class FormElvaRo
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormElvaRo));
            this.splitContainerItem = new System.Windows.Forms.SplitContainer();
            this.statusInfoStrip = new System.Windows.Forms.StatusStrip();
            this.CurStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnPageItemCollapse = new System.Windows.Forms.Button();
            this.treePageItem = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SettingTitlePanel = new System.Windows.Forms.Panel();
            this.RcModeComboBox = new System.Windows.Forms.ComboBox();
            this.RateControlLabel = new System.Windows.Forms.Label();
            this.VencChnNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.VencCahnLabel = new System.Windows.Forms.Label();
            this.WriteButton = new System.Windows.Forms.Button();
            this.ReadButton = new System.Windows.Forms.Button();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.RightContentPanel = new System.Windows.Forms.Panel();
            this.RcParamPanel = new System.Windows.Forms.Panel();
            this.RcParamTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.RcParamTitleLabel = new System.Windows.Forms.Label();
            this.DataPanel = new System.Windows.Forms.Panel();
            this.DataSheetTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.DataTitleLabel = new System.Windows.Forms.Label();
            this.btnPageItemExpand = new System.Windows.Forms.Button();
            this.LogTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerItem)).BeginInit();
            this.splitContainerItem.Panel1.SuspendLayout();
            this.splitContainerItem.Panel2.SuspendLayout();
            this.splitContainerItem.SuspendLayout();
            this.statusInfoStrip.SuspendLayout();
            this.SettingTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VencChnNumericUpDown)).BeginInit();
            this.RightContentPanel.SuspendLayout();
            this.RcParamPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.DataPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerItem
            // 
            this.splitContainerItem.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainerItem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerItem.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerItem.IsSplitterFixed = true;
            this.splitContainerItem.Location = new System.Drawing.Point(0, 1);
            this.splitContainerItem.Name = "splitContainerItem";
            // 
            // splitContainerItem.Panel1
            // 
            this.splitContainerItem.Panel1.Controls.Add(this.statusInfoStrip);
            this.splitContainerItem.Panel1.Controls.Add(this.btnPageItemCollapse);
            this.splitContainerItem.Panel1.Controls.Add(this.treePageItem);
            // 
            // splitContainerItem.Panel2
            // 
            this.splitContainerItem.Panel2.Controls.Add(this.LogTextBox);
            this.splitContainerItem.Panel2.Controls.Add(this.SettingTitlePanel);
            this.splitContainerItem.Panel2.Controls.Add(this.RightContentPanel);
            this.splitContainerItem.Size = new System.Drawing.Size(1135, 540);
            this.splitContainerItem.SplitterDistance = 167;
            this.splitContainerItem.TabIndex = 5;
            // 
            // statusInfoStrip
            // 
            this.statusInfoStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CurStripStatusLabel});
            this.statusInfoStrip.Location = new System.Drawing.Point(0, 516);
            this.statusInfoStrip.Name = "statusInfoStrip";
            this.statusInfoStrip.Size = new System.Drawing.Size(165, 22);
            this.statusInfoStrip.TabIndex = 2;
            this.statusInfoStrip.Text = "statusStrip1";
            // 
            // CurStripStatusLabel
            // 
            this.CurStripStatusLabel.Name = "CurStripStatusLabel";
            this.CurStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // btnPageItemCollapse
            // 
            this.btnPageItemCollapse.FlatAppearance.BorderSize = 0;
            this.btnPageItemCollapse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPageItemCollapse.Image = global::ElvaRo.Properties.Resources.arrow_left;
            this.btnPageItemCollapse.Location = new System.Drawing.Point(144, 209);
            this.btnPageItemCollapse.Name = "btnPageItemCollapse";
            this.btnPageItemCollapse.Size = new System.Drawing.Size(18, 53);
            this.btnPageItemCollapse.TabIndex = 1;
            this.btnPageItemCollapse.UseVisualStyleBackColor = true;
            this.btnPageItemCollapse.Click += new System.EventHandler(this.btnPageItemCollapse_Click_1);
            // 
            // treePageItem
            // 
            this.treePageItem.ImageIndex = 0;
            this.treePageItem.ImageList = this.imageList1;
            this.treePageItem.ItemHeight = 24;
            this.treePageItem.Location = new System.Drawing.Point(-1, -1);
            this.treePageItem.Name = "treePageItem";
            this.treePageItem.SelectedImageIndex = 0;
            this.treePageItem.Size = new System.Drawing.Size(163, 540);
            this.treePageItem.TabIndex = 0;
            this.treePageItem.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treePageItem_MouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "setting.png");
            this.imageList1.Images.SetKeyName(1, "video.png");
            // 
            // SettingTitlePanel
            // 
            this.SettingTitlePanel.AutoSize = true;
            this.SettingTitlePanel.BackColor = System.Drawing.Color.LightYellow;
            this.SettingTitlePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SettingTitlePanel.Controls.Add(this.RcModeComboBox);
            this.SettingTitlePanel.Controls.Add(this.RateControlLabel);
            this.SettingTitlePanel.Controls.Add(this.VencChnNumericUpDown);
            this.SettingTitlePanel.Controls.Add(this.VencCahnLabel);
            this.SettingTitlePanel.Controls.Add(this.WriteButton);
            this.SettingTitlePanel.Controls.Add(this.ReadButton);
            this.SettingTitlePanel.Controls.Add(this.TitleLabel);
            this.SettingTitlePanel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.SettingTitlePanel.Location = new System.Drawing.Point(-2, 0);
            this.SettingTitlePanel.Margin = new System.Windows.Forms.Padding(2);
            this.SettingTitlePanel.Name = "SettingTitlePanel";
            this.SettingTitlePanel.Size = new System.Drawing.Size(859, 45);
            this.SettingTitlePanel.TabIndex = 2;
            // 
            // RcModeComboBox
            // 
            this.RcModeComboBox.FormattingEnabled = true;
            this.RcModeComboBox.Location = new System.Drawing.Point(421, 13);
            this.RcModeComboBox.Name = "RcModeComboBox";
            this.RcModeComboBox.Size = new System.Drawing.Size(121, 20);
            this.RcModeComboBox.TabIndex = 6;
            this.RcModeComboBox.SelectedIndexChanged += new System.EventHandler(this.RcModeComboBox_SelectedIndexChanged);
            // 
            // RateControlLabel
            // 
            this.RateControlLabel.AutoSize = true;
            this.RateControlLabel.Font = new System.Drawing.Font("SimSun", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RateControlLabel.Location = new System.Drawing.Point(281, 16);
            this.RateControlLabel.Name = "RateControlLabel";
            this.RateControlLabel.Size = new System.Drawing.Size(127, 14);
            this.RateControlLabel.TabIndex = 5;
            this.RateControlLabel.Text = "RateControlMode";
            // 
            // VencChnNumericUpDown
            // 
            this.VencChnNumericUpDown.Location = new System.Drawing.Point(198, 13);
            this.VencChnNumericUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.VencChnNumericUpDown.Name = "VencChnNumericUpDown";
            this.VencChnNumericUpDown.Size = new System.Drawing.Size(54, 21);
            this.VencChnNumericUpDown.TabIndex = 4;
            this.VencChnNumericUpDown.ValueChanged += new System.EventHandler(this.VencChnNumericUpDown_ValueChanged);
            // 
            // VencCahnLabel
            // 
            this.VencCahnLabel.AutoSize = true;
            this.VencCahnLabel.Font = new System.Drawing.Font("SimSun", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.VencCahnLabel.Location = new System.Drawing.Point(83, 14);
            this.VencCahnLabel.Name = "VencCahnLabel";
            this.VencCahnLabel.Size = new System.Drawing.Size(103, 14);
            this.VencCahnLabel.TabIndex = 3;
            this.VencCahnLabel.Text = "Venc Channel";
            // 
            // WriteButton
            // 
            this.WriteButton.Location = new System.Drawing.Point(687, 13);
            this.WriteButton.Name = "WriteButton";
            this.WriteButton.Size = new System.Drawing.Size(75, 23);
            this.WriteButton.TabIndex = 2;
            this.WriteButton.Text = "Write Page";
            this.WriteButton.UseVisualStyleBackColor = true;
            this.WriteButton.Click += new System.EventHandler(this.WriteButton_Click);
            // 
            // ReadButton
            // 
            this.ReadButton.Location = new System.Drawing.Point(581, 13);
            this.ReadButton.Name = "ReadButton";
            this.ReadButton.Size = new System.Drawing.Size(75, 23);
            this.ReadButton.TabIndex = 1;
            this.ReadButton.Text = "Read Page";
            this.ReadButton.UseVisualStyleBackColor = true;
            this.ReadButton.Click += new System.EventHandler(this.ReadButton_Click);
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.TitleLabel.Location = new System.Drawing.Point(4, 11);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(0, 29);
            this.TitleLabel.TabIndex = 0;
            // 
            // RightContentPanel
            // 
            this.RightContentPanel.AutoScroll = true;
            this.RightContentPanel.BackColor = System.Drawing.SystemColors.Window;
            this.RightContentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RightContentPanel.Controls.Add(this.RcParamPanel);
            this.RightContentPanel.Controls.Add(this.DataPanel);
            this.RightContentPanel.Controls.Add(this.btnPageItemExpand);
            this.RightContentPanel.Location = new System.Drawing.Point(-2, 50);
            this.RightContentPanel.Name = "RightContentPanel";
            this.RightContentPanel.Size = new System.Drawing.Size(859, 429);
            this.RightContentPanel.TabIndex = 1;
            // 
            // RcParamPanel
            // 
            this.RcParamPanel.BackColor = System.Drawing.SystemColors.Control;
            this.RcParamPanel.Controls.Add(this.RcParamTableLayoutPanel);
            this.RcParamPanel.Controls.Add(this.panel2);
            this.RcParamPanel.Location = new System.Drawing.Point(412, 15);
            this.RcParamPanel.Name = "RcParamPanel";
            this.RcParamPanel.Size = new System.Drawing.Size(333, 327);
            this.RcParamPanel.TabIndex = 3;
            // 
            // RcParamTableLayoutPanel
            // 
            this.RcParamTableLayoutPanel.ColumnCount = 2;
            this.RcParamTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.RcParamTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.RcParamTableLayoutPanel.Location = new System.Drawing.Point(0, 47);
            this.RcParamTableLayoutPanel.Name = "RcParamTableLayoutPanel";
            this.RcParamTableLayoutPanel.RowCount = 2;
            this.RcParamTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.RcParamTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.RcParamTableLayoutPanel.Size = new System.Drawing.Size(330, 277);
            this.RcParamTableLayoutPanel.TabIndex = 1;
            this.RcParamTableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.RcParamTableLayoutPanel_CellPaint);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panel2.Controls.Add(this.RcParamTitleLabel);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(330, 47);
            this.panel2.TabIndex = 0;
            // 
            // RcParamTitleLabel
            // 
            this.RcParamTitleLabel.AutoSize = true;
            this.RcParamTitleLabel.Font = new System.Drawing.Font("Cambria", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RcParamTitleLabel.Location = new System.Drawing.Point(0, 17);
            this.RcParamTitleLabel.Name = "RcParamTitleLabel";
            this.RcParamTitleLabel.Size = new System.Drawing.Size(0, 19);
            this.RcParamTitleLabel.TabIndex = 0;
            // 
            // DataPanel
            // 
            this.DataPanel.BackColor = System.Drawing.SystemColors.Control;
            this.DataPanel.Controls.Add(this.DataSheetTableLayoutPanel);
            this.DataPanel.Controls.Add(this.panel1);
            this.DataPanel.Location = new System.Drawing.Point(50, 19);
            this.DataPanel.Name = "DataPanel";
            this.DataPanel.Size = new System.Drawing.Size(320, 300);
            this.DataPanel.TabIndex = 2;
            // 
            // DataSheetTableLayoutPanel
            // 
            this.DataSheetTableLayoutPanel.ColumnCount = 2;
            this.DataSheetTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.06779F));
            this.DataSheetTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.93221F));
            this.DataSheetTableLayoutPanel.Location = new System.Drawing.Point(0, 47);
            this.DataSheetTableLayoutPanel.Name = "DataSheetTableLayoutPanel";
            this.DataSheetTableLayoutPanel.RowCount = 2;
            this.DataSheetTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.DataSheetTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.DataSheetTableLayoutPanel.Size = new System.Drawing.Size(317, 249);
            this.DataSheetTableLayoutPanel.TabIndex = 1;
            this.DataSheetTableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.DataSheetTableLayoutPanel_CellPaint);
            this.DataSheetTableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.DataSheetTableLayoutPanel_Paint);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panel1.Controls.Add(this.DataTitleLabel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(317, 47);
            this.panel1.TabIndex = 0;
            // 
            // DataTitleLabel
            // 
            this.DataTitleLabel.AutoSize = true;
            this.DataTitleLabel.Font = new System.Drawing.Font("Cambria", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DataTitleLabel.Location = new System.Drawing.Point(3, 11);
            this.DataTitleLabel.Name = "DataTitleLabel";
            this.DataTitleLabel.Size = new System.Drawing.Size(0, 19);
            this.DataTitleLabel.TabIndex = 0;
            // 
            // btnPageItemExpand
            // 
            this.btnPageItemExpand.Enabled = false;
            this.btnPageItemExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPageItemExpand.Image = global::ElvaRo.Properties.Resources.arrow_right;
            this.btnPageItemExpand.Location = new System.Drawing.Point(3, 158);
            this.btnPageItemExpand.Name = "btnPageItemExpand";
            this.btnPageItemExpand.Size = new System.Drawing.Size(20, 53);
            this.btnPageItemExpand.TabIndex = 0;
            this.btnPageItemExpand.UseVisualStyleBackColor = true;
            this.btnPageItemExpand.Visible = false;
            this.btnPageItemExpand.Click += new System.EventHandler(this.btnPageItemExpand_Click);
            // 
            // LogTextBox
            // 
            this.LogTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LogTextBox.Location = new System.Drawing.Point(-2, 480);
            this.LogTextBox.Multiline = true;
            this.LogTextBox.Name = "LogTextBox";
            this.LogTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LogTextBox.Size = new System.Drawing.Size(859, 58);
            this.LogTextBox.TabIndex = 3;
            // 
            // FormElvaRo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1027, 541);
            this.Controls.Add(this.splitContainerItem);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "FormElvaRo";
            this.Text = "ElvaRo";
            this.SizeChanged += new System.EventHandler(this.FormPrilaVoSample_SizeChanged);
            this.Shown += new System.EventHandler(this.FormPrilaVoSample_SizeChanged);
            this.splitContainerItem.Panel1.ResumeLayout(false);
            this.splitContainerItem.Panel1.PerformLayout();
            this.splitContainerItem.Panel2.ResumeLayout(false);
            this.splitContainerItem.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerItem)).EndInit();
            this.splitContainerItem.ResumeLayout(false);
            this.statusInfoStrip.ResumeLayout(false);
            this.statusInfoStrip.PerformLayout();
            this.SettingTitlePanel.ResumeLayout(false);
            this.SettingTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VencChnNumericUpDown)).EndInit();
            this.RightContentPanel.ResumeLayout(false);
            this.RcParamPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.DataPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainerItem;
        private System.Windows.Forms.Button btnPageItemCollapse;
        private System.Windows.Forms.TreeView treePageItem;
        private System.Windows.Forms.Panel SettingTitlePanel;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Button WriteButton;
        private System.Windows.Forms.Button ReadButton;
        private System.Windows.Forms.NumericUpDown VencChnNumericUpDown;
        private System.Windows.Forms.Label VencCahnLabel;
        private System.Windows.Forms.Panel RightContentPanel;
        private System.Windows.Forms.Button btnPageItemExpand;
        private System.Windows.Forms.ComboBox RcModeComboBox;
        private System.Windows.Forms.Label RateControlLabel;
        private System.Windows.Forms.Panel DataPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label DataTitleLabel;
        private System.Windows.Forms.TableLayoutPanel DataSheetTableLayoutPanel;
        private System.Windows.Forms.StatusStrip statusInfoStrip;
        private System.Windows.Forms.ToolStripStatusLabel CurStripStatusLabel;
        private System.Windows.Forms.Panel RcParamPanel;
        private System.Windows.Forms.TableLayoutPanel RcParamTableLayoutPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label RcParamTitleLabel;
        private System.Windows.Forms.TextBox LogTextBox;
    }
}
