namespace AwbAnalyzer
{
    partial class FormAwbAnalyzer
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAwbAnalyzer));
            this.tabAwbMain = new System.Windows.Forms.TabControl();
            this.tabPageCTCurve = new System.Windows.Forms.TabPage();
            this.buttonReset = new System.Windows.Forms.Button();
            this.txbShowMsg = new System.Windows.Forms.TextBox();
            this.btnLoadStatis = new System.Windows.Forms.Button();
            this.btnApplyToCamera = new System.Windows.Forms.Button();
            this.lbColorTemp = new System.Windows.Forms.Label();
            this.btnLoadAwbParams = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nudCTEndIdx = new System.Windows.Forms.NumericUpDown();
            this.lbCTEndIdx = new System.Windows.Forms.Label();
            this.nudCTStartIdx = new System.Windows.Forms.NumericUpDown();
            this.lbCTStartIndex = new System.Windows.Forms.Label();
            this.btnSaveAwbParams = new System.Windows.Forms.Button();
            this.btnSaveStatis = new System.Windows.Forms.Button();
            this.btnConnectDialog = new System.Windows.Forms.Button();
            this.lbFinalAwbGain = new System.Windows.Forms.Label();
            this.lbCTAreaCount = new System.Windows.Forms.Label();
            this.dgvCTAreaCount = new System.Windows.Forms.DataGridView();
            this.btnUpdateStatis = new System.Windows.Forms.Button();
            this.lbCTAreaParams = new System.Windows.Forms.Label();
            this.dgvCTAreaParam = new System.Windows.Forms.DataGridView();
            this.chartAwbCTCurve = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.timerLiveStatis = new System.Windows.Forms.Timer(this.components);
            this.tabAwbMain.SuspendLayout();
            this.tabPageCTCurve.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCTEndIdx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCTStartIdx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCTAreaCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCTAreaParam)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartAwbCTCurve)).BeginInit();
            this.SuspendLayout();
            // 
            // tabAwbMain
            // 
            this.tabAwbMain.Controls.Add(this.tabPageCTCurve);
            this.tabAwbMain.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabAwbMain.Location = new System.Drawing.Point(1, 1);
            this.tabAwbMain.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabAwbMain.Name = "tabAwbMain";
            this.tabAwbMain.SelectedIndex = 0;
            this.tabAwbMain.Size = new System.Drawing.Size(1228, 875);
            this.tabAwbMain.TabIndex = 14;
            // 
            // tabPageCTCurve
            // 
            this.tabPageCTCurve.Controls.Add(this.buttonReset);
            this.tabPageCTCurve.Controls.Add(this.txbShowMsg);
            this.tabPageCTCurve.Controls.Add(this.btnLoadStatis);
            this.tabPageCTCurve.Controls.Add(this.btnApplyToCamera);
            this.tabPageCTCurve.Controls.Add(this.lbColorTemp);
            this.tabPageCTCurve.Controls.Add(this.btnLoadAwbParams);
            this.tabPageCTCurve.Controls.Add(this.panel1);
            this.tabPageCTCurve.Controls.Add(this.btnSaveAwbParams);
            this.tabPageCTCurve.Controls.Add(this.btnSaveStatis);
            this.tabPageCTCurve.Controls.Add(this.btnConnectDialog);
            this.tabPageCTCurve.Controls.Add(this.lbFinalAwbGain);
            this.tabPageCTCurve.Controls.Add(this.lbCTAreaCount);
            this.tabPageCTCurve.Controls.Add(this.dgvCTAreaCount);
            this.tabPageCTCurve.Controls.Add(this.btnUpdateStatis);
            this.tabPageCTCurve.Controls.Add(this.lbCTAreaParams);
            this.tabPageCTCurve.Controls.Add(this.dgvCTAreaParam);
            this.tabPageCTCurve.Controls.Add(this.chartAwbCTCurve);
            this.tabPageCTCurve.Location = new System.Drawing.Point(4, 24);
            this.tabPageCTCurve.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageCTCurve.Name = "tabPageCTCurve";
            this.tabPageCTCurve.Size = new System.Drawing.Size(1220, 847);
            this.tabPageCTCurve.TabIndex = 5;
            this.tabPageCTCurve.Text = "CTCurve";
            this.tabPageCTCurve.UseVisualStyleBackColor = true;
            // 
            // buttonReset
            // 
            this.buttonReset.BackColor = System.Drawing.Color.LavenderBlush;
            this.buttonReset.Location = new System.Drawing.Point(525, 14);
            this.buttonReset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(70, 33);
            this.buttonReset.TabIndex = 43;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = false;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // txbShowMsg
            // 
            this.txbShowMsg.Location = new System.Drawing.Point(484, 156);
            this.txbShowMsg.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txbShowMsg.Multiline = true;
            this.txbShowMsg.Name = "txbShowMsg";
            this.txbShowMsg.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txbShowMsg.Size = new System.Drawing.Size(271, 241);
            this.txbShowMsg.TabIndex = 42;
            this.txbShowMsg.Visible = false;
            // 
            // btnLoadStatis
            // 
            this.btnLoadStatis.BackColor = System.Drawing.Color.LightCyan;
            this.btnLoadStatis.Location = new System.Drawing.Point(204, 14);
            this.btnLoadStatis.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLoadStatis.Name = "btnLoadStatis";
            this.btnLoadStatis.Size = new System.Drawing.Size(93, 33);
            this.btnLoadStatis.TabIndex = 41;
            this.btnLoadStatis.Text = "Load Statis";
            this.btnLoadStatis.UseVisualStyleBackColor = false;
            this.btnLoadStatis.Click += new System.EventHandler(this.btnLoadStatis_Click);
            // 
            // btnApplyToCamera
            // 
            this.btnApplyToCamera.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnApplyToCamera.Location = new System.Drawing.Point(994, 0);
            this.btnApplyToCamera.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnApplyToCamera.Name = "btnApplyToCamera";
            this.btnApplyToCamera.Size = new System.Drawing.Size(138, 33);
            this.btnApplyToCamera.TabIndex = 40;
            this.btnApplyToCamera.Text = "Apply to Camera";
            this.btnApplyToCamera.UseVisualStyleBackColor = false;
            this.btnApplyToCamera.Click += new System.EventHandler(this.btnApplyToCamera_Click);
            // 
            // lbColorTemp
            // 
            this.lbColorTemp.AutoSize = true;
            this.lbColorTemp.Location = new System.Drawing.Point(714, 118);
            this.lbColorTemp.Name = "lbColorTemp";
            this.lbColorTemp.Size = new System.Drawing.Size(36, 15);
            this.lbColorTemp.TabIndex = 39;
            this.lbColorTemp.Text = "CT: --";
            // 
            // btnLoadAwbParams
            // 
            this.btnLoadAwbParams.BackColor = System.Drawing.Color.Honeydew;
            this.btnLoadAwbParams.Location = new System.Drawing.Point(416, 14);
            this.btnLoadAwbParams.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLoadAwbParams.Name = "btnLoadAwbParams";
            this.btnLoadAwbParams.Size = new System.Drawing.Size(105, 33);
            this.btnLoadAwbParams.TabIndex = 38;
            this.btnLoadAwbParams.Text = "Load Params";
            this.btnLoadAwbParams.UseVisualStyleBackColor = false;
            this.btnLoadAwbParams.Click += new System.EventHandler(this.btnLoadAwbParams_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.nudCTEndIdx);
            this.panel1.Controls.Add(this.lbCTEndIdx);
            this.panel1.Controls.Add(this.nudCTStartIdx);
            this.panel1.Controls.Add(this.lbCTStartIndex);
            this.panel1.Location = new System.Drawing.Point(602, 10);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(316, 45);
            this.panel1.TabIndex = 37;
            // 
            // nudCTEndIdx
            // 
            this.nudCTEndIdx.Location = new System.Drawing.Point(230, 10);
            this.nudCTEndIdx.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.nudCTEndIdx.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudCTEndIdx.Name = "nudCTEndIdx";
            this.nudCTEndIdx.Size = new System.Drawing.Size(61, 21);
            this.nudCTEndIdx.TabIndex = 3;
            this.nudCTEndIdx.ValueChanged += new System.EventHandler(this.nudCTEndIdx_ValueChanged);
            // 
            // lbCTEndIdx
            // 
            this.lbCTEndIdx.AutoSize = true;
            this.lbCTEndIdx.Location = new System.Drawing.Point(168, 13);
            this.lbCTEndIdx.Name = "lbCTEndIdx";
            this.lbCTEndIdx.Size = new System.Drawing.Size(44, 15);
            this.lbCTEndIdx.TabIndex = 2;
            this.lbCTEndIdx.Text = "EndIdx:";
            // 
            // nudCTStartIdx
            // 
            this.nudCTStartIdx.Location = new System.Drawing.Point(80, 10);
            this.nudCTStartIdx.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.nudCTStartIdx.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudCTStartIdx.Name = "nudCTStartIdx";
            this.nudCTStartIdx.Size = new System.Drawing.Size(61, 21);
            this.nudCTStartIdx.TabIndex = 1;
            this.nudCTStartIdx.ValueChanged += new System.EventHandler(this.nudCTStartIdx_ValueChanged);
            // 
            // lbCTStartIndex
            // 
            this.lbCTStartIndex.AutoSize = true;
            this.lbCTStartIndex.Location = new System.Drawing.Point(15, 13);
            this.lbCTStartIndex.Name = "lbCTStartIndex";
            this.lbCTStartIndex.Size = new System.Drawing.Size(48, 15);
            this.lbCTStartIndex.TabIndex = 0;
            this.lbCTStartIndex.Text = "StartIdx:";
            // 
            // btnSaveAwbParams
            // 
            this.btnSaveAwbParams.BackColor = System.Drawing.Color.Honeydew;
            this.btnSaveAwbParams.Location = new System.Drawing.Point(304, 14);
            this.btnSaveAwbParams.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSaveAwbParams.Name = "btnSaveAwbParams";
            this.btnSaveAwbParams.Size = new System.Drawing.Size(105, 33);
            this.btnSaveAwbParams.TabIndex = 36;
            this.btnSaveAwbParams.Text = "Save Params";
            this.btnSaveAwbParams.UseVisualStyleBackColor = false;
            this.btnSaveAwbParams.Click += new System.EventHandler(this.btnSaveAwbParams_Click);
            // 
            // btnSaveStatis
            // 
            this.btnSaveStatis.BackColor = System.Drawing.Color.LightCyan;
            this.btnSaveStatis.Location = new System.Drawing.Point(80, 14);
            this.btnSaveStatis.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSaveStatis.Name = "btnSaveStatis";
            this.btnSaveStatis.Size = new System.Drawing.Size(117, 33);
            this.btnSaveStatis.TabIndex = 35;
            this.btnSaveStatis.Text = "Save Statis";
            this.btnSaveStatis.UseVisualStyleBackColor = false;
            this.btnSaveStatis.Click += new System.EventHandler(this.btnSaveStatis_Click);
            // 
            // btnConnectDialog
            // 
            this.btnConnectDialog.Location = new System.Drawing.Point(808, 133);
            this.btnConnectDialog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnConnectDialog.Name = "btnConnectDialog";
            this.btnConnectDialog.Size = new System.Drawing.Size(110, 45);
            this.btnConnectDialog.TabIndex = 34;
            this.btnConnectDialog.Text = "Connect";
            this.btnConnectDialog.UseVisualStyleBackColor = true;
            this.btnConnectDialog.Click += new System.EventHandler(this.btnConnectDialog_Click);
            // 
            // lbFinalAwbGain
            // 
            this.lbFinalAwbGain.AutoSize = true;
            this.lbFinalAwbGain.Location = new System.Drawing.Point(714, 76);
            this.lbFinalAwbGain.Name = "lbFinalAwbGain";
            this.lbFinalAwbGain.Size = new System.Drawing.Size(103, 15);
            this.lbFinalAwbGain.TabIndex = 32;
            this.lbFinalAwbGain.Text = "RGain: --  BGain: --";
            // 
            // lbCTAreaCount
            // 
            this.lbCTAreaCount.AutoSize = true;
            this.lbCTAreaCount.Location = new System.Drawing.Point(925, 424);
            this.lbCTAreaCount.Name = "lbCTAreaCount";
            this.lbCTAreaCount.Size = new System.Drawing.Size(89, 15);
            this.lbCTAreaCount.TabIndex = 31;
            this.lbCTAreaCount.Text = "CT Statis Count:";
            // 
            // dgvCTAreaCount
            // 
            this.dgvCTAreaCount.AllowUserToAddRows = false;
            this.dgvCTAreaCount.AllowUserToDeleteRows = false;
            this.dgvCTAreaCount.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCTAreaCount.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvCTAreaCount.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCTAreaCount.Location = new System.Drawing.Point(929, 449);
            this.dgvCTAreaCount.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvCTAreaCount.Name = "dgvCTAreaCount";
            this.dgvCTAreaCount.ReadOnly = true;
            this.dgvCTAreaCount.RowHeadersVisible = false;
            this.dgvCTAreaCount.RowTemplate.Height = 24;
            this.dgvCTAreaCount.Size = new System.Drawing.Size(283, 375);
            this.dgvCTAreaCount.TabIndex = 30;
            // 
            // btnUpdateStatis
            // 
            this.btnUpdateStatis.BackColor = System.Drawing.Color.LightYellow;
            this.btnUpdateStatis.Location = new System.Drawing.Point(3, 14);
            this.btnUpdateStatis.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdateStatis.Name = "btnUpdateStatis";
            this.btnUpdateStatis.Size = new System.Drawing.Size(70, 33);
            this.btnUpdateStatis.TabIndex = 29;
            this.btnUpdateStatis.Text = "Update";
            this.btnUpdateStatis.UseVisualStyleBackColor = false;
            this.btnUpdateStatis.Click += new System.EventHandler(this.btnUpdateStatis_Click);
            // 
            // lbCTAreaParams
            // 
            this.lbCTAreaParams.AutoSize = true;
            this.lbCTAreaParams.Location = new System.Drawing.Point(925, 10);
            this.lbCTAreaParams.Name = "lbCTAreaParams";
            this.lbCTAreaParams.Size = new System.Drawing.Size(51, 15);
            this.lbCTAreaParams.TabIndex = 28;
            this.lbCTAreaParams.Text = "CT Area:";
            // 
            // dgvCTAreaParam
            // 
            this.dgvCTAreaParam.AllowUserToAddRows = false;
            this.dgvCTAreaParam.AllowUserToDeleteRows = false;
            this.dgvCTAreaParam.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCTAreaParam.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvCTAreaParam.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCTAreaParam.Location = new System.Drawing.Point(929, 35);
            this.dgvCTAreaParam.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvCTAreaParam.Name = "dgvCTAreaParam";
            this.dgvCTAreaParam.ReadOnly = true;
            this.dgvCTAreaParam.RowHeadersVisible = false;
            this.dgvCTAreaParam.RowHeadersWidth = 72;
            this.dgvCTAreaParam.RowTemplate.Height = 24;
            this.dgvCTAreaParam.Size = new System.Drawing.Size(283, 378);
            this.dgvCTAreaParam.TabIndex = 27;
            this.dgvCTAreaParam.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvCTAreaParam_EditingControlShowing);
            // 
            // chartAwbCTCurve
            // 
            this.chartAwbCTCurve.BorderlineColor = System.Drawing.Color.Black;
            this.chartAwbCTCurve.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea1.Name = "ChartArea1";
            this.chartAwbCTCurve.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartAwbCTCurve.Legends.Add(legend1);
            this.chartAwbCTCurve.Location = new System.Drawing.Point(6, 64);
            this.chartAwbCTCurve.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chartAwbCTCurve.Name = "chartAwbCTCurve";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chartAwbCTCurve.Series.Add(series1);
            this.chartAwbCTCurve.Size = new System.Drawing.Size(916, 761);
            this.chartAwbCTCurve.TabIndex = 26;
            this.chartAwbCTCurve.Text = "chart1";
            this.chartAwbCTCurve.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartAwbCTCurve_MouseDown);
            this.chartAwbCTCurve.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartAwbCTCurve_MouseMove);
            this.chartAwbCTCurve.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chartAwbCTCurve_MouseUp);
            // 
            // timerLiveStatis
            // 
            this.timerLiveStatis.Interval = 1000;
            // 
            // FormAwbAnalyzer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1232, 881);
            this.Controls.Add(this.tabAwbMain);
            this.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "FormAwbAnalyzer";
            this.Text = "Awb Analyzer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAwb_FormClosed);
            this.Load += new System.EventHandler(this.FormAwb_Load);
            this.Shown += new System.EventHandler(this.FormAwbAnalyzer_Shown);
            this.tabAwbMain.ResumeLayout(false);
            this.tabPageCTCurve.ResumeLayout(false);
            this.tabPageCTCurve.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCTEndIdx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCTStartIdx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCTAreaCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCTAreaParam)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartAwbCTCurve)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabAwbMain;
        private System.Windows.Forms.Timer timerLiveStatis;
        private System.Windows.Forms.TabPage tabPageCTCurve;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartAwbCTCurve;
        private System.Windows.Forms.Label lbCTAreaParams;
        private System.Windows.Forms.DataGridView dgvCTAreaParam;
        private System.Windows.Forms.Button btnUpdateStatis;
        private System.Windows.Forms.DataGridView dgvCTAreaCount;
        private System.Windows.Forms.Label lbCTAreaCount;
        private System.Windows.Forms.Label lbFinalAwbGain;
        private System.Windows.Forms.Button btnConnectDialog;
        private System.Windows.Forms.Button btnSaveStatis;
        private System.Windows.Forms.Button btnSaveAwbParams;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.NumericUpDown nudCTEndIdx;
        private System.Windows.Forms.Label lbCTEndIdx;
        private System.Windows.Forms.NumericUpDown nudCTStartIdx;
        private System.Windows.Forms.Label lbCTStartIndex;
        private System.Windows.Forms.Button btnLoadAwbParams;
        private System.Windows.Forms.Label lbColorTemp;
        private System.Windows.Forms.Button btnApplyToCamera;
        private System.Windows.Forms.Button btnLoadStatis;
        private System.Windows.Forms.TextBox txbShowMsg;
        private System.Windows.Forms.Button buttonReset;
    }
}
