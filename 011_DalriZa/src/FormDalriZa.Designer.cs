namespace DalriZa
{
    partial class FormDalriZa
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDalriZa));
            this.OutputMessageTextBox = new System.Windows.Forms.TextBox();
            this.FileTypeLabel = new System.Windows.Forms.Label();
            this.FileTypeComboBox = new System.Windows.Forms.ComboBox();
            this.FilePathLabel = new System.Windows.Forms.Label();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.SelectFilePathButton = new System.Windows.Forms.Button();
            this.RunUploadFileButton = new System.Windows.Forms.Button();
            this.UploadToolStatusStrip = new System.Windows.Forms.StatusStrip();
            this.ConnectStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UploadDataSizeStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.UploadToolStatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // OutputMessageTextBox
            // 
            this.OutputMessageTextBox.Location = new System.Drawing.Point(14, 252);
            this.OutputMessageTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.OutputMessageTextBox.Multiline = true;
            this.OutputMessageTextBox.Name = "OutputMessageTextBox";
            this.OutputMessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.OutputMessageTextBox.Size = new System.Drawing.Size(598, 176);
            this.OutputMessageTextBox.TabIndex = 1;
            this.OutputMessageTextBox.Visible = false;
            // 
            // FileTypeLabel
            // 
            this.FileTypeLabel.AutoSize = true;
            this.FileTypeLabel.Location = new System.Drawing.Point(12, 20);
            this.FileTypeLabel.Name = "FileTypeLabel";
            this.FileTypeLabel.Size = new System.Drawing.Size(115, 16);
            this.FileTypeLabel.TabIndex = 3;
            this.FileTypeLabel.Text = "Select Data Type : ";
            // 
            // FileTypeComboBox
            // 
            this.FileTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FileTypeComboBox.FormattingEnabled = true;
            this.FileTypeComboBox.Location = new System.Drawing.Point(150, 17);
            this.FileTypeComboBox.Name = "FileTypeComboBox";
            this.FileTypeComboBox.Size = new System.Drawing.Size(192, 23);
            this.FileTypeComboBox.TabIndex = 4;
            this.FileTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.FileTypeComboBox_SelectedIndexChanged);
            // 
            // FilePathLabel
            // 
            this.FilePathLabel.AutoSize = true;
            this.FilePathLabel.Location = new System.Drawing.Point(12, 76);
            this.FilePathLabel.Name = "FilePathLabel";
            this.FilePathLabel.Size = new System.Drawing.Size(106, 16);
            this.FilePathLabel.TabIndex = 5;
            this.FilePathLabel.Text = "Select File Path : ";
            // 
            // FilePathTextBox
            // 
            this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
            this.FilePathTextBox.Multiline = true;
            this.FilePathTextBox.Name = "FilePathTextBox";
            this.FilePathTextBox.ReadOnly = true;
            this.FilePathTextBox.ShortcutsEnabled = false;
            this.FilePathTextBox.Size = new System.Drawing.Size(460, 60);
            this.FilePathTextBox.TabIndex = 6;
            this.FilePathTextBox.TextChanged += new System.EventHandler(this.FilePathTextBox_TextChanged);
            this.FilePathTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FilePathTextBox_KeyPress);
            this.FilePathTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FilePathTextBox_PreviewKeyDown);
            // 
            // SelectFilePathButton
            // 
            this.SelectFilePathButton.Location = new System.Drawing.Point(150, 121);
            this.SelectFilePathButton.Name = "SelectFilePathButton";
            this.SelectFilePathButton.Size = new System.Drawing.Size(138, 40);
            this.SelectFilePathButton.TabIndex = 7;
            this.SelectFilePathButton.Text = "Select Upload File";
            this.SelectFilePathButton.UseVisualStyleBackColor = true;
            this.SelectFilePathButton.Click += new System.EventHandler(this.SelectFilePathButton_Click);
            // 
            // RunUploadFileButton
            // 
            this.RunUploadFileButton.Enabled = false;
            this.RunUploadFileButton.Location = new System.Drawing.Point(312, 121);
            this.RunUploadFileButton.Name = "RunUploadFileButton";
            this.RunUploadFileButton.Size = new System.Drawing.Size(138, 40);
            this.RunUploadFileButton.TabIndex = 8;
            this.RunUploadFileButton.Text = "Run Process";
            this.RunUploadFileButton.UseVisualStyleBackColor = true;
            this.RunUploadFileButton.Click += new System.EventHandler(this.RunUploadFileButton_Click);
            // 
            // UploadToolStatusStrip
            // 
            this.UploadToolStatusStrip.Font = new System.Drawing.Font("Times New Roman", 10F);
            this.UploadToolStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConnectStatusLabel,
            this.UploadDataSizeStatusLabel});
            this.UploadToolStatusStrip.Location = new System.Drawing.Point(0, 174);
            this.UploadToolStatusStrip.Name = "UploadToolStatusStrip";
            this.UploadToolStatusStrip.Size = new System.Drawing.Size(624, 22);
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
            // FormDalriZa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 196);
            this.Controls.Add(this.UploadToolStatusStrip);
            this.Controls.Add(this.RunUploadFileButton);
            this.Controls.Add(this.SelectFilePathButton);
            this.Controls.Add(this.FilePathTextBox);
            this.Controls.Add(this.FilePathLabel);
            this.Controls.Add(this.FileTypeComboBox);
            this.Controls.Add(this.FileTypeLabel);
            this.Controls.Add(this.OutputMessageTextBox);
            this.Font = new System.Drawing.Font("Times New Roman", 10F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormDalriZa";
            this.Text = "DalriZa - Sample";
            this.UploadToolStatusStrip.ResumeLayout(false);
            this.UploadToolStatusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox OutputMessageTextBox;
        private System.Windows.Forms.Label FileTypeLabel;
        private System.Windows.Forms.Label FilePathLabel;
        private System.Windows.Forms.TextBox FilePathTextBox;
        private System.Windows.Forms.ComboBox FileTypeComboBox;
        private System.Windows.Forms.Button SelectFilePathButton;
        private System.Windows.Forms.Button RunUploadFileButton;
        private System.Windows.Forms.StatusStrip UploadToolStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel ConnectStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel UploadDataSizeStatusLabel;
    }
}
