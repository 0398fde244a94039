namespace NorraNia
{
    partial class FormNorraNia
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNorraNia));
            this.YuvFormatLabel = new System.Windows.Forms.Label();
            this.RawFormatComboBox = new System.Windows.Forms.ComboBox();
            this.FilePathLabel = new System.Windows.Forms.Label();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.SelectFilePathButton = new System.Windows.Forms.Button();
            this.StartInjectRawButton = new System.Windows.Forms.Button();
            this.UploadToolStatusStrip = new System.Windows.Forms.StatusStrip();
            this.ConnectStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UploadDataSizeStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.RawFormatGroupBox = new System.Windows.Forms.GroupBox();
            this.BayerBitWidthComboBox = new System.Windows.Forms.ComboBox();
            this.RawDataTypeComboBox = new System.Windows.Forms.ComboBox();
            this.RawDataTypeLabel = new System.Windows.Forms.Label();
            this.BayerBitWidthLabel = new System.Windows.Forms.Label();
            this.RawImageSizeBox = new System.Windows.Forms.GroupBox();
            this.RawImageHeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.RawImageWidthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.RawImageWidthLabel = new System.Windows.Forms.Label();
            this.StopInjectRawButton = new System.Windows.Forms.Button();
            this.HdrRadioButton = new System.Windows.Forms.RadioButton();
            this.NormalRadioButton = new System.Windows.Forms.RadioButton();
            this.ShortExposureFileLabel = new System.Windows.Forms.Label();
            this.ShortExposureTextBox = new System.Windows.Forms.TextBox();
            this.LongExposureFileLabel = new System.Windows.Forms.Label();
            this.LongExpoureTextBox = new System.Windows.Forms.TextBox();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.UploadToolStatusStrip.SuspendLayout();
            this.RawFormatGroupBox.SuspendLayout();
            this.RawImageSizeBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RawImageHeightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RawImageWidthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.SuspendLayout();
            // 
            // YuvFormatLabel
            // 
            this.YuvFormatLabel.AutoSize = true;
            this.YuvFormatLabel.Location = new System.Drawing.Point(6, 82);
            this.YuvFormatLabel.Name = "YuvFormatLabel";
            this.YuvFormatLabel.Size = new System.Drawing.Size(60, 16);
            this.YuvFormatLabel.TabIndex = 3;
            this.YuvFormatLabel.Text = "Format : ";
            // 
            // RawFormatComboBox
            // 
            this.RawFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RawFormatComboBox.FormattingEnabled = true;
            this.RawFormatComboBox.Location = new System.Drawing.Point(138, 79);
            this.RawFormatComboBox.Name = "RawFormatComboBox";
            this.RawFormatComboBox.Size = new System.Drawing.Size(192, 23);
            this.RawFormatComboBox.TabIndex = 4;
            // 
            // FilePathLabel
            // 
            this.FilePathLabel.AutoSize = true;
            this.FilePathLabel.Location = new System.Drawing.Point(18, 380);
            this.FilePathLabel.Name = "FilePathLabel";
            this.FilePathLabel.Size = new System.Drawing.Size(106, 16);
            this.FilePathLabel.TabIndex = 5;
            this.FilePathLabel.Text = "Select File Path : ";
            // 
            // FilePathTextBox
            // 
            this.FilePathTextBox.Location = new System.Drawing.Point(188, 355);
            this.FilePathTextBox.Multiline = true;
            this.FilePathTextBox.Name = "FilePathTextBox";
            this.FilePathTextBox.ReadOnly = true;
            this.FilePathTextBox.ShortcutsEnabled = false;
            this.FilePathTextBox.Size = new System.Drawing.Size(475, 60);
            this.FilePathTextBox.TabIndex = 6;
            this.FilePathTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FilePathTextBox_MouseClick);
            this.FilePathTextBox.TextChanged += new System.EventHandler(this.FilePathTextBox_TextChanged);
            // 
            // SelectFilePathButton
            // 
            this.SelectFilePathButton.Location = new System.Drawing.Point(15, 440);
            this.SelectFilePathButton.Name = "SelectFilePathButton";
            this.SelectFilePathButton.Size = new System.Drawing.Size(138, 40);
            this.SelectFilePathButton.TabIndex = 7;
            this.SelectFilePathButton.Text = "Select Upload File";
            this.SelectFilePathButton.UseVisualStyleBackColor = true;
            this.SelectFilePathButton.Click += new System.EventHandler(this.SelectFilePathButton_Click);
            // 
            // StartInjectRawButton
            // 
            this.StartInjectRawButton.Enabled = false;
            this.StartInjectRawButton.Location = new System.Drawing.Point(289, 440);
            this.StartInjectRawButton.Name = "StartInjectRawButton";
            this.StartInjectRawButton.Size = new System.Drawing.Size(80, 40);
            this.StartInjectRawButton.TabIndex = 8;
            this.StartInjectRawButton.Text = "Start";
            this.StartInjectRawButton.UseVisualStyleBackColor = true;
            this.StartInjectRawButton.Click += new System.EventHandler(this.StartInjectRawButton_Click);
            // 
            // UploadToolStatusStrip
            // 
            this.UploadToolStatusStrip.Font = new System.Drawing.Font("Times New Roman", 10F);
            this.UploadToolStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConnectStatusLabel,
            this.UploadDataSizeStatusLabel});
            this.UploadToolStatusStrip.Location = new System.Drawing.Point(0, 511);
            this.UploadToolStatusStrip.Name = "UploadToolStatusStrip";
            this.UploadToolStatusStrip.Size = new System.Drawing.Size(707, 22);
            this.UploadToolStatusStrip.TabIndex = 9;
            this.UploadToolStatusStrip.Text = "UploadToolStatusStrip";
            // 
            // ConnectStatusLabel
            // 
            this.ConnectStatusLabel.Name = "ConnectStatusLabel";
            this.ConnectStatusLabel.Size = new System.Drawing.Size(178, 17);
            this.ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : ";
            // 
            // UploadDataSizeStatusLabel
            // 
            this.UploadDataSizeStatusLabel.Name = "UploadDataSizeStatusLabel";
            this.UploadDataSizeStatusLabel.Size = new System.Drawing.Size(115, 17);
            this.UploadDataSizeStatusLabel.Text = "Upload Data Size : ";
            // 
            // RawFormatGroupBox
            // 
            this.RawFormatGroupBox.Controls.Add(this.BayerBitWidthComboBox);
            this.RawFormatGroupBox.Controls.Add(this.RawDataTypeComboBox);
            this.RawFormatGroupBox.Controls.Add(this.RawDataTypeLabel);
            this.RawFormatGroupBox.Controls.Add(this.RawFormatComboBox);
            this.RawFormatGroupBox.Controls.Add(this.BayerBitWidthLabel);
            this.RawFormatGroupBox.Controls.Add(this.YuvFormatLabel);
            this.RawFormatGroupBox.Location = new System.Drawing.Point(15, 23);
            this.RawFormatGroupBox.Name = "RawFormatGroupBox";
            this.RawFormatGroupBox.Size = new System.Drawing.Size(354, 165);
            this.RawFormatGroupBox.TabIndex = 10;
            this.RawFormatGroupBox.TabStop = false;
            this.RawFormatGroupBox.Text = "Raw Format";
            // 
            // BayerBitWidthComboBox
            // 
            this.BayerBitWidthComboBox.FormattingEnabled = true;
            this.BayerBitWidthComboBox.Location = new System.Drawing.Point(138, 124);
            this.BayerBitWidthComboBox.Name = "BayerBitWidthComboBox";
            this.BayerBitWidthComboBox.Size = new System.Drawing.Size(121, 23);
            this.BayerBitWidthComboBox.TabIndex = 7;
            // 
            // RawDataTypeComboBox
            // 
            this.RawDataTypeComboBox.FormattingEnabled = true;
            this.RawDataTypeComboBox.Location = new System.Drawing.Point(138, 31);
            this.RawDataTypeComboBox.Name = "RawDataTypeComboBox";
            this.RawDataTypeComboBox.Size = new System.Drawing.Size(121, 23);
            this.RawDataTypeComboBox.TabIndex = 6;
            this.RawDataTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.RawDataTypeComboBox_SelectedIndexChanged);
            // 
            // RawDataTypeLabel
            // 
            this.RawDataTypeLabel.AutoSize = true;
            this.RawDataTypeLabel.Location = new System.Drawing.Point(6, 36);
            this.RawDataTypeLabel.Name = "RawDataTypeLabel";
            this.RawDataTypeLabel.Size = new System.Drawing.Size(73, 16);
            this.RawDataTypeLabel.TabIndex = 5;
            this.RawDataTypeLabel.Text = "Raw Type :";
            // 
            // BayerBitWidthLabel
            // 
            this.BayerBitWidthLabel.AutoSize = true;
            this.BayerBitWidthLabel.Location = new System.Drawing.Point(6, 129);
            this.BayerBitWidthLabel.Name = "BayerBitWidthLabel";
            this.BayerBitWidthLabel.Size = new System.Drawing.Size(67, 16);
            this.BayerBitWidthLabel.TabIndex = 2;
            this.BayerBitWidthLabel.Text = "Bit Width :";
            // 
            // RawImageSizeBox
            // 
            this.RawImageSizeBox.Controls.Add(this.RawImageHeightNumericUpDown);
            this.RawImageSizeBox.Controls.Add(this.RawImageWidthNumericUpDown);
            this.RawImageSizeBox.Controls.Add(this.label1);
            this.RawImageSizeBox.Controls.Add(this.RawImageWidthLabel);
            this.RawImageSizeBox.Location = new System.Drawing.Point(416, 30);
            this.RawImageSizeBox.Name = "RawImageSizeBox";
            this.RawImageSizeBox.Size = new System.Drawing.Size(232, 143);
            this.RawImageSizeBox.TabIndex = 12;
            this.RawImageSizeBox.TabStop = false;
            this.RawImageSizeBox.Text = "Raw Image Size";
            // 
            // RawImageHeightNumericUpDown
            // 
            this.RawImageHeightNumericUpDown.Location = new System.Drawing.Point(101, 91);
            this.RawImageHeightNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.RawImageHeightNumericUpDown.Name = "RawImageHeightNumericUpDown";
            this.RawImageHeightNumericUpDown.Size = new System.Drawing.Size(90, 23);
            this.RawImageHeightNumericUpDown.TabIndex = 3;
            this.RawImageHeightNumericUpDown.Value = new decimal(new int[] {
            1080,
            0,
            0,
            0});
            // 
            // RawImageWidthNumericUpDown
            // 
            this.RawImageWidthNumericUpDown.Location = new System.Drawing.Point(101, 46);
            this.RawImageWidthNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.RawImageWidthNumericUpDown.Name = "RawImageWidthNumericUpDown";
            this.RawImageWidthNumericUpDown.Size = new System.Drawing.Size(90, 23);
            this.RawImageWidthNumericUpDown.TabIndex = 2;
            this.RawImageWidthNumericUpDown.Value = new decimal(new int[] {
            1920,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Height :";
            // 
            // RawImageWidthLabel
            // 
            this.RawImageWidthLabel.AutoSize = true;
            this.RawImageWidthLabel.Location = new System.Drawing.Point(15, 46);
            this.RawImageWidthLabel.Name = "RawImageWidthLabel";
            this.RawImageWidthLabel.Size = new System.Drawing.Size(48, 16);
            this.RawImageWidthLabel.TabIndex = 0;
            this.RawImageWidthLabel.Text = "Width :";
            // 
            // StopInjectRawButton
            // 
            this.StopInjectRawButton.Location = new System.Drawing.Point(517, 440);
            this.StopInjectRawButton.Name = "StopInjectRawButton";
            this.StopInjectRawButton.Size = new System.Drawing.Size(79, 40);
            this.StopInjectRawButton.TabIndex = 13;
            this.StopInjectRawButton.Text = "Stop";
            this.StopInjectRawButton.UseVisualStyleBackColor = true;
            this.StopInjectRawButton.Click += new System.EventHandler(this.StopInjectRawButton_Click);
            // 
            // HdrRadioButton
            // 
            this.HdrRadioButton.AutoSize = true;
            this.HdrRadioButton.Location = new System.Drawing.Point(188, 204);
            this.HdrRadioButton.Name = "HdrRadioButton";
            this.HdrRadioButton.Size = new System.Drawing.Size(147, 20);
            this.HdrRadioButton.TabIndex = 14;
            this.HdrRadioButton.TabStop = true;
            this.HdrRadioButton.Text = "Short/Long Exposure";
            this.HdrRadioButton.UseVisualStyleBackColor = true;
            this.HdrRadioButton.CheckedChanged += new System.EventHandler(this.HdrRadioButton_CheckedChanged);
            // 
            // NormalRadioButton
            // 
            this.NormalRadioButton.AutoSize = true;
            this.NormalRadioButton.Location = new System.Drawing.Point(17, 204);
            this.NormalRadioButton.Name = "NormalRadioButton";
            this.NormalRadioButton.Size = new System.Drawing.Size(68, 20);
            this.NormalRadioButton.TabIndex = 15;
            this.NormalRadioButton.TabStop = true;
            this.NormalRadioButton.Text = "Normal";
            this.NormalRadioButton.UseVisualStyleBackColor = true;
            this.NormalRadioButton.CheckedChanged += new System.EventHandler(this.NormalRadioButton_CheckedChanged);
            // 
            // ShortExposureFileLabel
            // 
            this.ShortExposureFileLabel.AutoSize = true;
            this.ShortExposureFileLabel.Location = new System.Drawing.Point(13, 259);
            this.ShortExposureFileLabel.Name = "ShortExposureFileLabel";
            this.ShortExposureFileLabel.Size = new System.Drawing.Size(149, 16);
            this.ShortExposureFileLabel.TabIndex = 16;
            this.ShortExposureFileLabel.Text = "Short Exposure File Path";
            // 
            // ShortExposureTextBox
            // 
            this.ShortExposureTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.ShortExposureTextBox.Location = new System.Drawing.Point(188, 245);
            this.ShortExposureTextBox.Multiline = true;
            this.ShortExposureTextBox.Name = "ShortExposureTextBox";
            this.ShortExposureTextBox.ReadOnly = true;
            this.ShortExposureTextBox.Size = new System.Drawing.Size(475, 40);
            this.ShortExposureTextBox.TabIndex = 17;
            this.ShortExposureTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ShortExposureTextBox_MouseClick);
            // 
            // LongExposureFileLabel
            // 
            this.LongExposureFileLabel.AutoSize = true;
            this.LongExposureFileLabel.Location = new System.Drawing.Point(12, 318);
            this.LongExposureFileLabel.Name = "LongExposureFileLabel";
            this.LongExposureFileLabel.Size = new System.Drawing.Size(147, 16);
            this.LongExposureFileLabel.TabIndex = 18;
            this.LongExposureFileLabel.Text = "Long Exposure File Path";
            // 
            // LongExpoureTextBox
            // 
            this.LongExpoureTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.LongExpoureTextBox.Location = new System.Drawing.Point(188, 306);
            this.LongExpoureTextBox.Multiline = true;
            this.LongExpoureTextBox.Name = "LongExpoureTextBox";
            this.LongExpoureTextBox.Size = new System.Drawing.Size(475, 40);
            this.LongExpoureTextBox.TabIndex = 19;
            this.LongExpoureTextBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.LongExpoureTextBox_MouseClick);
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // FormNorraNia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(707, 533);
            this.Controls.Add(this.LongExpoureTextBox);
            this.Controls.Add(this.LongExposureFileLabel);
            this.Controls.Add(this.ShortExposureTextBox);
            this.Controls.Add(this.ShortExposureFileLabel);
            this.Controls.Add(this.NormalRadioButton);
            this.Controls.Add(this.HdrRadioButton);
            this.Controls.Add(this.StopInjectRawButton);
            this.Controls.Add(this.RawImageSizeBox);
            this.Controls.Add(this.RawFormatGroupBox);
            this.Controls.Add(this.UploadToolStatusStrip);
            this.Controls.Add(this.StartInjectRawButton);
            this.Controls.Add(this.SelectFilePathButton);
            this.Controls.Add(this.FilePathTextBox);
            this.Controls.Add(this.FilePathLabel);
            this.Font = new System.Drawing.Font("Times New Roman", 10F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormNorraNia";
            this.Text = "DalriZa - Sample";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormNorraNia_FormClosed);
            this.UploadToolStatusStrip.ResumeLayout(false);
            this.UploadToolStatusStrip.PerformLayout();
            this.RawFormatGroupBox.ResumeLayout(false);
            this.RawFormatGroupBox.PerformLayout();
            this.RawImageSizeBox.ResumeLayout(false);
            this.RawImageSizeBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RawImageHeightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RawImageWidthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label YuvFormatLabel;
        private System.Windows.Forms.Label FilePathLabel;
        private System.Windows.Forms.TextBox FilePathTextBox;
        private System.Windows.Forms.ComboBox RawFormatComboBox;
        private System.Windows.Forms.Button SelectFilePathButton;
        private System.Windows.Forms.Button StartInjectRawButton;
        private System.Windows.Forms.StatusStrip UploadToolStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel ConnectStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel UploadDataSizeStatusLabel;
        private System.Windows.Forms.GroupBox RawFormatGroupBox;
        private System.Windows.Forms.Label BayerBitWidthLabel;
        private System.Windows.Forms.GroupBox RawImageSizeBox;
        private System.Windows.Forms.NumericUpDown RawImageHeightNumericUpDown;
        private System.Windows.Forms.NumericUpDown RawImageWidthNumericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label RawImageWidthLabel;
        private System.Windows.Forms.Button StopInjectRawButton;
        private System.Windows.Forms.ComboBox RawDataTypeComboBox;
        private System.Windows.Forms.Label RawDataTypeLabel;
        private System.Windows.Forms.ComboBox BayerBitWidthComboBox;
        private System.Windows.Forms.RadioButton HdrRadioButton;
        private System.Windows.Forms.RadioButton NormalRadioButton;
        private System.Windows.Forms.Label ShortExposureFileLabel;
        private System.Windows.Forms.TextBox ShortExposureTextBox;
        private System.Windows.Forms.Label LongExposureFileLabel;
        private System.Windows.Forms.TextBox LongExpoureTextBox;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
    }
}
