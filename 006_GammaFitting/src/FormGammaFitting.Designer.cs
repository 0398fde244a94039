namespace GammaFitting
{
    partial class FormGammaFitting
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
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
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend3 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGammaFitting));
            this.btnOpenSource = new System.Windows.Forms.Button();
            this.btnOpenTarget = new System.Windows.Forms.Button();
            this.btnMatchGamma = new System.Windows.Forms.Button();
            this.btnSaveMatchGamma = new System.Windows.Forms.Button();
            this.radio_useCDF = new System.Windows.Forms.RadioButton();
            this.radioUsePatchValue = new System.Windows.Forms.RadioButton();
            this.pnSource = new System.Windows.Forms.Panel();
            this.picSource = new System.Windows.Forms.PictureBox();
            this.pnTarget = new System.Windows.Forms.Panel();
            this.picTarget = new System.Windows.Forms.PictureBox();
            this.chartMatchGamma = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.txbMatchGamma = new System.Windows.Forms.TextBox();
            this.chartSourceHist = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartTargetHist = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rawSettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxChooseCurve = new System.Windows.Forms.ComboBox();
            this.pnSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSource)).BeginInit();
            this.pnTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartMatchGamma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartSourceHist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartTargetHist)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOpenSource
            // 
            this.btnOpenSource.Location = new System.Drawing.Point(19, 45);
            this.btnOpenSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOpenSource.Name = "btnOpenSource";
            this.btnOpenSource.Size = new System.Drawing.Size(87, 33);
            this.btnOpenSource.TabIndex = 0;
            this.btnOpenSource.Text = "Open Source";
            this.btnOpenSource.UseVisualStyleBackColor = true;
            this.btnOpenSource.Click += new System.EventHandler(this.btnOpenSource_Click);
            // 
            // btnOpenTarget
            // 
            this.btnOpenTarget.Location = new System.Drawing.Point(416, 45);
            this.btnOpenTarget.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOpenTarget.Name = "btnOpenTarget";
            this.btnOpenTarget.Size = new System.Drawing.Size(87, 33);
            this.btnOpenTarget.TabIndex = 1;
            this.btnOpenTarget.Text = "Open Target";
            this.btnOpenTarget.UseVisualStyleBackColor = true;
            this.btnOpenTarget.Click += new System.EventHandler(this.btnOpenTarget_Click);
            // 
            // btnMatchGamma
            // 
            this.btnMatchGamma.Location = new System.Drawing.Point(813, 45);
            this.btnMatchGamma.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnMatchGamma.Name = "btnMatchGamma";
            this.btnMatchGamma.Size = new System.Drawing.Size(87, 33);
            this.btnMatchGamma.TabIndex = 2;
            this.btnMatchGamma.Text = "Match GMA";
            this.btnMatchGamma.UseVisualStyleBackColor = true;
            this.btnMatchGamma.Click += new System.EventHandler(this.btnMatchGamma_Click);
            // 
            // btnSaveMatchGamma
            // 
            this.btnSaveMatchGamma.Location = new System.Drawing.Point(934, 45);
            this.btnSaveMatchGamma.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSaveMatchGamma.Name = "btnSaveMatchGamma";
            this.btnSaveMatchGamma.Size = new System.Drawing.Size(87, 33);
            this.btnSaveMatchGamma.TabIndex = 3;
            this.btnSaveMatchGamma.Text = "Save GMA";
            this.btnSaveMatchGamma.UseVisualStyleBackColor = true;
            this.btnSaveMatchGamma.Click += new System.EventHandler(this.btnSaveMatchGamma_Click);
            // 
            // radio_useCDF
            // 
            this.radio_useCDF.AutoSize = true;
            this.radio_useCDF.Location = new System.Drawing.Point(1050, 51);
            this.radio_useCDF.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radio_useCDF.Name = "radio_useCDF";
            this.radio_useCDF.Size = new System.Drawing.Size(49, 21);
            this.radio_useCDF.TabIndex = 4;
            this.radio_useCDF.TabStop = true;
            this.radio_useCDF.Text = "CDF";
            this.radio_useCDF.UseVisualStyleBackColor = true;
            // 
            // radioUsePatchValue
            // 
            this.radioUsePatchValue.AutoSize = true;
            this.radioUsePatchValue.Checked = true;
            this.radioUsePatchValue.Location = new System.Drawing.Point(1111, 51);
            this.radioUsePatchValue.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioUsePatchValue.Name = "radioUsePatchValue";
            this.radioUsePatchValue.Size = new System.Drawing.Size(91, 21);
            this.radioUsePatchValue.TabIndex = 5;
            this.radioUsePatchValue.TabStop = true;
            this.radioUsePatchValue.Text = "Patch value";
            this.radioUsePatchValue.UseVisualStyleBackColor = true;
            // 
            // pnSource
            // 
            this.pnSource.AutoScroll = true;
            this.pnSource.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnSource.Controls.Add(this.picSource);
            this.pnSource.Location = new System.Drawing.Point(19, 86);
            this.pnSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnSource.Name = "pnSource";
            this.pnSource.Size = new System.Drawing.Size(390, 359);
            this.pnSource.TabIndex = 6;
            // 
            // picSource
            // 
            this.picSource.Location = new System.Drawing.Point(3, 4);
            this.picSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picSource.Name = "picSource";
            this.picSource.Size = new System.Drawing.Size(373, 340);
            this.picSource.TabIndex = 0;
            this.picSource.TabStop = false;
            this.picSource.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSource_MouseDown);
            this.picSource.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSource_MouseMove);
            this.picSource.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSource_MouseUp);
            // 
            // pnTarget
            // 
            this.pnTarget.AutoScroll = true;
            this.pnTarget.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnTarget.Controls.Add(this.picTarget);
            this.pnTarget.Location = new System.Drawing.Point(416, 86);
            this.pnTarget.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnTarget.Name = "pnTarget";
            this.pnTarget.Size = new System.Drawing.Size(389, 359);
            this.pnTarget.TabIndex = 7;
            // 
            // picTarget
            // 
            this.picTarget.Location = new System.Drawing.Point(3, 4);
            this.picTarget.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picTarget.Name = "picTarget";
            this.picTarget.Size = new System.Drawing.Size(373, 340);
            this.picTarget.TabIndex = 0;
            this.picTarget.TabStop = false;
            this.picTarget.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picTarget_MouseDown);
            this.picTarget.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picTarget_MouseMove);
            this.picTarget.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picTarget_MouseUp);
            // 
            // chartMatchGamma
            // 
            chartArea1.Name = "ChartArea1";
            this.chartMatchGamma.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartMatchGamma.Legends.Add(legend1);
            this.chartMatchGamma.Location = new System.Drawing.Point(813, 86);
            this.chartMatchGamma.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chartMatchGamma.Name = "chartMatchGamma";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chartMatchGamma.Series.Add(series1);
            this.chartMatchGamma.Size = new System.Drawing.Size(544, 585);
            this.chartMatchGamma.TabIndex = 8;
            this.chartMatchGamma.Text = "chart1";
            // 
            // txbMatchGamma
            // 
            this.txbMatchGamma.Location = new System.Drawing.Point(1375, 86);
            this.txbMatchGamma.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txbMatchGamma.Multiline = true;
            this.txbMatchGamma.Name = "txbMatchGamma";
            this.txbMatchGamma.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txbMatchGamma.Size = new System.Drawing.Size(151, 583);
            this.txbMatchGamma.TabIndex = 9;
            // 
            // chartSourceHist
            // 
            chartArea2.Name = "ChartArea1";
            this.chartSourceHist.ChartAreas.Add(chartArea2);
            legend2.Name = "Legend1";
            this.chartSourceHist.Legends.Add(legend2);
            this.chartSourceHist.Location = new System.Drawing.Point(19, 455);
            this.chartSourceHist.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chartSourceHist.Name = "chartSourceHist";
            series2.ChartArea = "ChartArea1";
            series2.Legend = "Legend1";
            series2.Name = "Series1";
            this.chartSourceHist.Series.Add(series2);
            this.chartSourceHist.Size = new System.Drawing.Size(391, 222);
            this.chartSourceHist.TabIndex = 10;
            this.chartSourceHist.Text = "chart1";
            // 
            // chartTargetHist
            // 
            chartArea3.Name = "ChartArea1";
            this.chartTargetHist.ChartAreas.Add(chartArea3);
            legend3.Name = "Legend1";
            this.chartTargetHist.Legends.Add(legend3);
            this.chartTargetHist.Location = new System.Drawing.Point(416, 455);
            this.chartTargetHist.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chartTargetHist.Name = "chartTargetHist";
            series3.ChartArea = "ChartArea1";
            series3.Legend = "Legend1";
            series3.Name = "Series1";
            this.chartTargetHist.Series.Add(series3);
            this.chartTargetHist.Size = new System.Drawing.Size(390, 222);
            this.chartTargetHist.TabIndex = 11;
            this.chartTargetHist.Text = "chart1";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(7, 3, 0, 3);
            this.menuStrip1.Size = new System.Drawing.Size(1541, 25);
            this.menuStrip1.TabIndex = 12;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rawSettingToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(64, 19);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // rawSettingToolStripMenuItem
            // 
            this.rawSettingToolStripMenuItem.Name = "rawSettingToolStripMenuItem";
            this.rawSettingToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.rawSettingToolStripMenuItem.Text = "Raw Setting";
            this.rawSettingToolStripMenuItem.Click += new System.EventHandler(this.rawSettingToolStripMenuItem_Click);
            // 
            // comboBoxChooseCurve
            // 
            this.comboBoxChooseCurve.FormattingEnabled = true;
            this.comboBoxChooseCurve.Items.AddRange(new object[] {
            "Spline",
            "Exponential"});
            this.comboBoxChooseCurve.Location = new System.Drawing.Point(1206, 45);
            this.comboBoxChooseCurve.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.comboBoxChooseCurve.Name = "comboBoxChooseCurve";
            this.comboBoxChooseCurve.Size = new System.Drawing.Size(111, 25);
            this.comboBoxChooseCurve.TabIndex = 13;
            this.comboBoxChooseCurve.Text = "Spline";
            // 
            // FormGammaFitting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1541, 717);
            this.Controls.Add(this.comboBoxChooseCurve);
            this.Controls.Add(this.chartTargetHist);
            this.Controls.Add(this.chartSourceHist);
            this.Controls.Add(this.txbMatchGamma);
            this.Controls.Add(this.chartMatchGamma);
            this.Controls.Add(this.pnTarget);
            this.Controls.Add(this.pnSource);
            this.Controls.Add(this.radioUsePatchValue);
            this.Controls.Add(this.radio_useCDF);
            this.Controls.Add(this.btnSaveMatchGamma);
            this.Controls.Add(this.btnMatchGamma);
            this.Controls.Add(this.btnOpenTarget);
            this.Controls.Add(this.btnOpenSource);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormGammaFitting";
            this.Text = "FormMatchTarget";
            this.Load += new System.EventHandler(this.FormMatchTarget_Load_1);
            this.pnSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSource)).EndInit();
            this.pnTarget.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartMatchGamma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartSourceHist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartTargetHist)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOpenSource;
        private System.Windows.Forms.Button btnOpenTarget;
        private System.Windows.Forms.Button btnMatchGamma;
        private System.Windows.Forms.Button btnSaveMatchGamma;
        private System.Windows.Forms.RadioButton radio_useCDF;
        private System.Windows.Forms.RadioButton radioUsePatchValue;
        private System.Windows.Forms.Panel pnSource;
        private System.Windows.Forms.PictureBox picSource;
        private System.Windows.Forms.Panel pnTarget;
        private System.Windows.Forms.PictureBox picTarget;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartMatchGamma;
        private System.Windows.Forms.TextBox txbMatchGamma;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartSourceHist;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartTargetHist;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rawSettingToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxChooseCurve;
    }
}
