namespace AFROIStatistic
{
    partial class FormAFROIStatistic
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAFROIStatistic));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.AFAnalyzerStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.AFAnalyzerStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.AF_ROI_Statistic = new System.Windows.Forms.TabPage();
            this.dgv_AFStatistic = new System.Windows.Forms.DataGridView();
            this.num_EndIdx = new System.Windows.Forms.NumericUpDown();
            this.num_StartIdx = new System.Windows.Forms.NumericUpDown();
            this.lbl_EndIdx = new System.Windows.Forms.Label();
            this.lbl_StartIdx = new System.Windows.Forms.Label();
            this.btn_UpdateLiveStatis = new System.Windows.Forms.Button();
            this.chart_AFStatistic = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.HW_Histogram = new System.Windows.Forms.TabPage();
            this.chart_Histogram = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.statusStrip1.SuspendLayout();
            this.AF_ROI_Statistic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_AFStatistic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_EndIdx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_StartIdx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart_AFStatistic)).BeginInit();
            this.HW_Histogram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart_Histogram)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AFAnalyzerStatusLabel1,
            this.AFAnalyzerStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 452);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1034, 22);
            this.statusStrip1.TabIndex = 23;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // AFAnalyzerStatusLabel1
            // 
            this.AFAnalyzerStatusLabel1.Name = "AFAnalyzerStatusLabel1";
            this.AFAnalyzerStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // AFAnalyzerStatusLabel2
            // 
            this.AFAnalyzerStatusLabel2.Name = "AFAnalyzerStatusLabel2";
            this.AFAnalyzerStatusLabel2.Size = new System.Drawing.Size(0, 17);
            // 
            // AF_ROI_Statistic
            // 
            this.AF_ROI_Statistic.Controls.Add(this.dgv_AFStatistic);
            this.AF_ROI_Statistic.Controls.Add(this.num_EndIdx);
            this.AF_ROI_Statistic.Controls.Add(this.num_StartIdx);
            this.AF_ROI_Statistic.Controls.Add(this.lbl_EndIdx);
            this.AF_ROI_Statistic.Controls.Add(this.lbl_StartIdx);
            this.AF_ROI_Statistic.Controls.Add(this.btn_UpdateLiveStatis);
            this.AF_ROI_Statistic.Controls.Add(this.chart_AFStatistic);
            this.AF_ROI_Statistic.Location = new System.Drawing.Point(4, 22);
            this.AF_ROI_Statistic.Name = "AF_ROI_Statistic";
            this.AF_ROI_Statistic.Padding = new System.Windows.Forms.Padding(3);
            this.AF_ROI_Statistic.Size = new System.Drawing.Size(1017, 423);
            this.AF_ROI_Statistic.TabIndex = 1;
            this.AF_ROI_Statistic.Text = "AF ROI Statistic";
            this.AF_ROI_Statistic.UseVisualStyleBackColor = true;
            // 
            // dgv_AFStatistic
            // 
            this.dgv_AFStatistic.AllowUserToAddRows = false;
            this.dgv_AFStatistic.AllowUserToDeleteRows = false;
            this.dgv_AFStatistic.AllowUserToResizeColumns = false;
            this.dgv_AFStatistic.AllowUserToResizeRows = false;
            this.dgv_AFStatistic.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgv_AFStatistic.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AFStatistic.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_AFStatistic.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_AFStatistic.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_AFStatistic.Location = new System.Drawing.Point(543, 75);
            this.dgv_AFStatistic.MultiSelect = false;
            this.dgv_AFStatistic.Name = "dgv_AFStatistic";
            this.dgv_AFStatistic.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AFStatistic.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_AFStatistic.RowHeadersVisible = false;
            this.dgv_AFStatistic.RowTemplate.Height = 24;
            this.dgv_AFStatistic.ShowCellToolTips = false;
            this.dgv_AFStatistic.Size = new System.Drawing.Size(468, 345);
            this.dgv_AFStatistic.TabIndex = 36;
            // 
            // num_EndIdx
            // 
            this.num_EndIdx.Font = new System.Drawing.Font("Calibri", 10F);
            this.num_EndIdx.Location = new System.Drawing.Point(677, 42);
            this.num_EndIdx.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.num_EndIdx.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.num_EndIdx.Name = "num_EndIdx";
            this.num_EndIdx.Size = new System.Drawing.Size(35, 24);
            this.num_EndIdx.TabIndex = 35;
            this.num_EndIdx.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.num_EndIdx.ValueChanged += new System.EventHandler(this.num_EndIdx_ValueChanged);
            // 
            // num_StartIdx
            // 
            this.num_StartIdx.Font = new System.Drawing.Font("Calibri", 10F);
            this.num_StartIdx.Location = new System.Drawing.Point(677, 6);
            this.num_StartIdx.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.num_StartIdx.Name = "num_StartIdx";
            this.num_StartIdx.Size = new System.Drawing.Size(35, 24);
            this.num_StartIdx.TabIndex = 34;
            this.num_StartIdx.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.num_StartIdx.ValueChanged += new System.EventHandler(this.num_StartIdx_ValueChanged);
            // 
            // lbl_EndIdx
            // 
            this.lbl_EndIdx.AutoSize = true;
            this.lbl_EndIdx.Font = new System.Drawing.Font("Calibri", 10F);
            this.lbl_EndIdx.Location = new System.Drawing.Point(631, 44);
            this.lbl_EndIdx.Name = "lbl_EndIdx";
            this.lbl_EndIdx.Size = new System.Drawing.Size(50, 17);
            this.lbl_EndIdx.TabIndex = 33;
            this.lbl_EndIdx.Text = "EndIdx:";
            // 
            // lbl_StartIdx
            // 
            this.lbl_StartIdx.AutoSize = true;
            this.lbl_StartIdx.Font = new System.Drawing.Font("Calibri", 10F);
            this.lbl_StartIdx.Location = new System.Drawing.Point(624, 8);
            this.lbl_StartIdx.Name = "lbl_StartIdx";
            this.lbl_StartIdx.Size = new System.Drawing.Size(57, 17);
            this.lbl_StartIdx.TabIndex = 32;
            this.lbl_StartIdx.Text = "StartIdx:";
            // 
            // btn_UpdateLiveStatis
            // 
            this.btn_UpdateLiveStatis.Enabled = false;
            this.btn_UpdateLiveStatis.Font = new System.Drawing.Font("Calibri", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_UpdateLiveStatis.Location = new System.Drawing.Point(543, 6);
            this.btn_UpdateLiveStatis.Name = "btn_UpdateLiveStatis";
            this.btn_UpdateLiveStatis.Size = new System.Drawing.Size(64, 63);
            this.btn_UpdateLiveStatis.TabIndex = 31;
            this.btn_UpdateLiveStatis.Text = "Update Live Statis";
            this.btn_UpdateLiveStatis.UseVisualStyleBackColor = true;
            this.btn_UpdateLiveStatis.Click += new System.EventHandler(this.btn_UpdateLiveStatis_Click);
            // 
            // chart_AFStatistic
            // 
            this.chart_AFStatistic.BorderlineColor = System.Drawing.Color.Black;
            this.chart_AFStatistic.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Transparent;
            chartArea1.AxisX.Title = "H";
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Transparent;
            chartArea1.AxisY.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartArea1.AxisY.Title = "V";
            chartArea1.Name = "ChartArea1";
            this.chart_AFStatistic.ChartAreas.Add(chartArea1);
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chart_AFStatistic.Legends.Add(legend1);
            this.chart_AFStatistic.Location = new System.Drawing.Point(6, 6);
            this.chart_AFStatistic.Name = "chart_AFStatistic";
            series1.ChartArea = "ChartArea1";
            series1.IsVisibleInLegend = false;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart_AFStatistic.Series.Add(series1);
            this.chart_AFStatistic.Size = new System.Drawing.Size(531, 414);
            this.chart_AFStatistic.TabIndex = 30;
            this.chart_AFStatistic.Text = "chart1";
            // 
            // HW_Histogram
            // 
            this.HW_Histogram.Controls.Add(this.chart_Histogram);
            this.HW_Histogram.Location = new System.Drawing.Point(4, 22);
            this.HW_Histogram.Name = "HW_Histogram";
            this.HW_Histogram.Padding = new System.Windows.Forms.Padding(3);
            this.HW_Histogram.Size = new System.Drawing.Size(1017, 423);
            this.HW_Histogram.TabIndex = 0;
            this.HW_Histogram.Text = "HW Histogram";
            this.HW_Histogram.UseVisualStyleBackColor = true;
            // 
            // chart_Histogram
            // 
            this.chart_Histogram.BorderlineColor = System.Drawing.Color.Black;
            this.chart_Histogram.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea2.Name = "ChartArea1";
            this.chart_Histogram.ChartAreas.Add(chartArea2);
            legend2.Enabled = false;
            legend2.Name = "Legend1";
            this.chart_Histogram.Legends.Add(legend2);
            this.chart_Histogram.Location = new System.Drawing.Point(6, 7);
            this.chart_Histogram.Name = "chart_Histogram";
            series2.ChartArea = "ChartArea1";
            series2.IsVisibleInLegend = false;
            series2.Legend = "Legend1";
            series2.Name = "Series1";
            this.chart_Histogram.Series.Add(series2);
            this.chart_Histogram.Size = new System.Drawing.Size(1005, 414);
            this.chart_Histogram.TabIndex = 31;
            this.chart_Histogram.Text = "chart1";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.HW_Histogram);
            this.tabControl1.Controls.Add(this.AF_ROI_Statistic);
            this.tabControl1.Location = new System.Drawing.Point(0, 1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1025, 449);
            this.tabControl1.TabIndex = 24;
            // 
            // FormAFROIStatistic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1034, 474);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAFROIStatistic";
            this.Text = "AF ROI Statistic Plugin";
            this.Shown += new System.EventHandler(this.FormAFROIStatistic_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.AF_ROI_Statistic.ResumeLayout(false);
            this.AF_ROI_Statistic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_AFStatistic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_EndIdx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_StartIdx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart_AFStatistic)).EndInit();
            this.HW_Histogram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chart_Histogram)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel AFAnalyzerStatusLabel1;
        private System.Windows.Forms.TabPage AF_ROI_Statistic;
        private System.Windows.Forms.DataGridView dgv_AFStatistic;
        private System.Windows.Forms.NumericUpDown num_EndIdx;
        private System.Windows.Forms.NumericUpDown num_StartIdx;
        private System.Windows.Forms.Label lbl_EndIdx;
        private System.Windows.Forms.Label lbl_StartIdx;
        private System.Windows.Forms.Button btn_UpdateLiveStatis;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_AFStatistic;
        private System.Windows.Forms.TabPage HW_Histogram;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_Histogram;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ToolStripStatusLabel AFAnalyzerStatusLabel2;
    }
}
