namespace GammaFitting
{
    partial class FormShowImage
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new System.Windows.Forms.Panel();
            this.picShowImage = new System.Windows.Forms.PictureBox();
            this.statusMainStrip = new System.Windows.Forms.StatusStrip();
            this.tsLocationLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsColorLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsLabelFormSize = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picShowImage)).BeginInit();
            this.statusMainStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(this.picShowImage);
            this.panelMain.Location = new System.Drawing.Point(7, 12);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(649, 490);
            this.panelMain.TabIndex = 0;
            // 
            // picShowImage
            // 
            this.picShowImage.Location = new System.Drawing.Point(3, 3);
            this.picShowImage.Name = "picShowImage";
            this.picShowImage.Size = new System.Drawing.Size(640, 480);
            this.picShowImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picShowImage.TabIndex = 0;
            this.picShowImage.TabStop = false;
            // 
            // statusMainStrip
            // 
            this.statusMainStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLocationLabel,
            this.tsColorLabel,
            this.tsLabelFormSize});
            this.statusMainStrip.Location = new System.Drawing.Point(0, 505);
            this.statusMainStrip.Name = "statusMainStrip";
            this.statusMainStrip.Size = new System.Drawing.Size(668, 22);
            this.statusMainStrip.TabIndex = 1;
            this.statusMainStrip.Text = "statusStrip1";
            // 
            // tsLocationLabel
            // 
            this.tsLocationLabel.Name = "tsLocationLabel";
            this.tsLocationLabel.Size = new System.Drawing.Size(32, 17);
            this.tsLocationLabel.Text = "X: Y:";
            // 
            // tsColorLabel
            // 
            this.tsColorLabel.Name = "tsColorLabel";
            this.tsColorLabel.Size = new System.Drawing.Size(47, 17);
            this.tsColorLabel.Text = "R: G: B:";
            // 
            // tsLabelFormSize
            // 
            this.tsLabelFormSize.Name = "tsLabelFormSize";
            this.tsLabelFormSize.Size = new System.Drawing.Size(89, 17);
            this.tsLabelFormSize.Text = "Width: Height:";
            // 
            // FormShowImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 527);
            this.Controls.Add(this.statusMainStrip);
            this.Controls.Add(this.panelMain);
            this.Name = "FormShowImage";
            this.Text = "FormShowImage";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picShowImage)).EndInit();
            this.statusMainStrip.ResumeLayout(false);
            this.statusMainStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.PictureBox picShowImage;
        private System.Windows.Forms.StatusStrip statusMainStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsLocationLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsColorLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsLabelFormSize;
    }
}
