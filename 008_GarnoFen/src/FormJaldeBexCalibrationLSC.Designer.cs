namespace GarnoFen
{
    partial class FormJaldeBexCalibrationLSC
    {
        // <summary>
        // 設計工具所需的變數。
        // </summary>
        private System.ComponentModel.IContainer components = null;

        // <summary>
        // 清除任何使用中的資源。
        // </summary>
        // <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        // <summary>
        // 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        // 這個方法的內容。
        // </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormJaldeBexCalibrationLSC));
            this.SetInitParameters = new System.Windows.Forms.GroupBox();
            this.DumpData = new System.Windows.Forms.CheckBox();
            this.ApplyAll = new System.Windows.Forms.CheckBox();
            this.LoadCaliData = new System.Windows.Forms.CheckBox();
            this.ShowColorIndex = new System.Windows.Forms.ComboBox();
            this.DebugLog_CheckBox = new System.Windows.Forms.CheckBox();
            this.DemosaicingCheckBox = new System.Windows.Forms.CheckBox();
            this.Color_label = new System.Windows.Forms.Label();
            this.checkBox_ShowTable = new System.Windows.Forms.CheckBox();
            this.AutomaticZoomCheckBox = new System.Windows.Forms.CheckBox();
            this.SetRawFormatButton = new System.Windows.Forms.Button();
            this.OpenRawImageButton = new System.Windows.Forms.Button();
            this.FilePathLabel = new System.Windows.Forms.Label();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.SelectFilePathButton = new System.Windows.Forms.Button();
            this.gbxColorWeight = new System.Windows.Forms.GroupBox();
            this.RatioTable_DataGridView = new System.Windows.Forms.DataGridView();
            this.SetLSCParameters = new System.Windows.Forms.GroupBox();
            this.InputOrientation = new System.Windows.Forms.TextBox();
            this.InputOrientation_label = new System.Windows.Forms.Label();
            this.RatioTable_Enable = new System.Windows.Forms.CheckBox();
            this.AutoCenter_CheckBox = new System.Windows.Forms.CheckBox();
            this.LSCResult_CheckBox = new System.Windows.Forms.CheckBox();
            this.SegmentLengthValue = new System.Windows.Forms.TextBox();
            this.SegmentLength_label = new System.Windows.Forms.Label();
            this.RatioThreshold_value = new System.Windows.Forms.TextBox();
            this.RatioThreshold = new System.Windows.Forms.Label();
            this.KeepCaliData = new System.Windows.Forms.CheckBox();
            this.CTNum = new System.Windows.Forms.TextBox();
            this.CTNum_label = new System.Windows.Forms.Label();
            this.dataGridViewOBC = new System.Windows.Forms.DataGridView();
            this.OBC_RGRB = new System.Windows.Forms.Label();
            this.GenTable = new System.Windows.Forms.Button();
            this.CT_TextBox = new System.Windows.Forms.TextBox();
            this.InputCenterY_TextBox = new System.Windows.Forms.TextBox();
            this.CT_label = new System.Windows.Forms.Label();
            this.InputCenterX_TextBox = new System.Windows.Forms.TextBox();
            this.InputCenterX_label = new System.Windows.Forms.Label();
            this.CTIndex_Numeric = new System.Windows.Forms.NumericUpDown();
            this.InputCenterY_label = new System.Windows.Forms.Label();
            this.CTIndex_label = new System.Windows.Forms.Label();
            this.CaliApply = new System.Windows.Forms.Button();
            this.btn_ApplyToCamera = new System.Windows.Forms.Button();
            this.panelForColor = new System.Windows.Forms.Panel();
            this.labelMin = new System.Windows.Forms.Label();
            this.labelMid = new System.Windows.Forms.Label();
            this.labelMax = new System.Windows.Forms.Label();
            this.OBC_R_TextBox = new System.Windows.Forms.TextBox();
            this.OBC_B_Label = new System.Windows.Forms.Label();
            this.OBC_Gr_Label = new System.Windows.Forms.Label();
            this.OBC_Gb_Label = new System.Windows.Forms.Label();
            this.OBC_R_Label = new System.Windows.Forms.Label();
            this.LSCTable = new System.Windows.Forms.DataGridView();
            this.ShowImagePictureBox = new System.Windows.Forms.PictureBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.RGBChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.LoadCaliData_Group = new System.Windows.Forms.GroupBox();
            this.ApplyToEVB = new System.Windows.Forms.GroupBox();
            this.SetInitParameters.SuspendLayout();
            this.gbxColorWeight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RatioTable_DataGridView)).BeginInit();
            this.SetLSCParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewOBC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CTIndex_Numeric)).BeginInit();
            this.panelForColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LSCTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShowImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RGBChart)).BeginInit();
            this.LoadCaliData_Group.SuspendLayout();
            this.ApplyToEVB.SuspendLayout();
            this.SuspendLayout();
            // 
            // SetInitParameters
            // 
            this.SetInitParameters.Controls.Add(this.DumpData);
            this.SetInitParameters.Controls.Add(this.ApplyAll);
            this.SetInitParameters.Controls.Add(this.LoadCaliData);
            this.SetInitParameters.Controls.Add(this.ShowColorIndex);
            this.SetInitParameters.Controls.Add(this.DebugLog_CheckBox);
            this.SetInitParameters.Controls.Add(this.DemosaicingCheckBox);
            this.SetInitParameters.Controls.Add(this.Color_label);
            this.SetInitParameters.Controls.Add(this.checkBox_ShowTable);
            this.SetInitParameters.Controls.Add(this.AutomaticZoomCheckBox);
            this.SetInitParameters.Controls.Add(this.SetRawFormatButton);
            this.SetInitParameters.Controls.Add(this.OpenRawImageButton);
            this.SetInitParameters.Location = new System.Drawing.Point(6, 6);
            this.SetInitParameters.Name = "SetInitParameters";
            this.SetInitParameters.Size = new System.Drawing.Size(280, 170);
            this.SetInitParameters.TabIndex = 1;
            this.SetInitParameters.TabStop = false;
            this.SetInitParameters.Text = "Set Init Parameters";
            this.SetInitParameters.Enter += new System.EventHandler(this.SetRawParameters_Enter);
            // 
            // DumpData
            // 
            this.DumpData.AutoSize = true;
            this.DumpData.Location = new System.Drawing.Point(8, 113);
            this.DumpData.Name = "DumpData";
            this.DumpData.Size = new System.Drawing.Size(86, 19);
            this.DumpData.TabIndex = 47;
            this.DumpData.Text = "Dump Data";
            this.DumpData.UseVisualStyleBackColor = true;
            this.DumpData.CheckedChanged += new System.EventHandler(this.DumpData_CheckedChanged);
            // 
            // ApplyAll
            // 
            this.ApplyAll.AutoSize = true;
            this.ApplyAll.Location = new System.Drawing.Point(146, 88);
            this.ApplyAll.Name = "ApplyAll";
            this.ApplyAll.Size = new System.Drawing.Size(78, 19);
            this.ApplyAll.TabIndex = 46;
            this.ApplyAll.Text = "Apply All";
            this.ApplyAll.UseVisualStyleBackColor = true;
            this.ApplyAll.CheckedChanged += new System.EventHandler(this.ApplyAll_CheckedChanged);
            // 
            // LoadCaliData
            // 
            this.LoadCaliData.AutoSize = true;
            this.LoadCaliData.Location = new System.Drawing.Point(146, 61);
            this.LoadCaliData.Name = "LoadCaliData";
            this.LoadCaliData.Size = new System.Drawing.Size(104, 19);
            this.LoadCaliData.TabIndex = 45;
            this.LoadCaliData.Text = "Load Cali Data";
            this.LoadCaliData.UseVisualStyleBackColor = true;
            this.LoadCaliData.CheckedChanged += new System.EventHandler(this.LoadCaliData_CheckedChanged);
            // 
            // ShowColorIndex
            // 
            this.ShowColorIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ShowColorIndex.FormattingEnabled = true;
            this.ShowColorIndex.Items.AddRange(new object[] {
            "R",
            "G",
            "B"});
            this.ShowColorIndex.Location = new System.Drawing.Point(191, 111);
            this.ShowColorIndex.Name = "ShowColorIndex";
            this.ShowColorIndex.Size = new System.Drawing.Size(38, 23);
            this.ShowColorIndex.TabIndex = 36;
            this.ShowColorIndex.SelectedIndexChanged += new System.EventHandler(this.ShowColorIndex_SelectedIndexChanged);
            // 
            // DebugLog_CheckBox
            // 
            this.DebugLog_CheckBox.AutoSize = true;
            this.DebugLog_CheckBox.Location = new System.Drawing.Point(8, 138);
            this.DebugLog_CheckBox.Name = "DebugLog_CheckBox";
            this.DebugLog_CheckBox.Size = new System.Drawing.Size(86, 19);
            this.DebugLog_CheckBox.TabIndex = 41;
            this.DebugLog_CheckBox.Text = "Debug Log";
            this.DebugLog_CheckBox.UseVisualStyleBackColor = true;
            this.DebugLog_CheckBox.CheckedChanged += new System.EventHandler(this.DebugLog_CheckBox_CheckedChanged);
            // 
            // DemosaicingCheckBox
            // 
            this.DemosaicingCheckBox.AutoSize = true;
            this.DemosaicingCheckBox.Location = new System.Drawing.Point(8, 61);
            this.DemosaicingCheckBox.Name = "DemosaicingCheckBox";
            this.DemosaicingCheckBox.Size = new System.Drawing.Size(132, 19);
            this.DemosaicingCheckBox.TabIndex = 2;
            this.DemosaicingCheckBox.Text = "Apply Demosaicing";
            this.DemosaicingCheckBox.UseVisualStyleBackColor = true;
            this.DemosaicingCheckBox.CheckedChanged += new System.EventHandler(this.DemosaicingCheckBox_CheckedChanged);
            // 
            // Color_label
            // 
            this.Color_label.AutoSize = true;
            this.Color_label.Location = new System.Drawing.Point(143, 114);
            this.Color_label.Name = "Color_label";
            this.Color_label.Size = new System.Drawing.Size(42, 15);
            this.Color_label.TabIndex = 40;
            this.Color_label.Text = "Color: ";
            // 
            // checkBox_ShowTable
            // 
            this.checkBox_ShowTable.AutoSize = true;
            this.checkBox_ShowTable.Location = new System.Drawing.Point(8, 88);
            this.checkBox_ShowTable.Name = "checkBox_ShowTable";
            this.checkBox_ShowTable.Size = new System.Drawing.Size(113, 19);
            this.checkBox_ShowTable.TabIndex = 5;
            this.checkBox_ShowTable.Text = "Show LSC Table";
            this.checkBox_ShowTable.UseVisualStyleBackColor = true;
            this.checkBox_ShowTable.CheckedChanged += new System.EventHandler(this.ShowLSC_CheckedChanged);
            // 
            // AutomaticZoomCheckBox
            // 
            this.AutomaticZoomCheckBox.AutoSize = true;
            this.AutomaticZoomCheckBox.Location = new System.Drawing.Point(146, 138);
            this.AutomaticZoomCheckBox.Name = "AutomaticZoomCheckBox";
            this.AutomaticZoomCheckBox.Size = new System.Drawing.Size(116, 19);
            this.AutomaticZoomCheckBox.TabIndex = 3;
            this.AutomaticZoomCheckBox.Text = "Automatic Zoom";
            this.AutomaticZoomCheckBox.UseVisualStyleBackColor = true;
            this.AutomaticZoomCheckBox.Visible = false;
            this.AutomaticZoomCheckBox.CheckedChanged += new System.EventHandler(this.AutomaticZoomCheckBox_CheckedChanged);
            // 
            // SetRawFormatButton
            // 
            this.SetRawFormatButton.Location = new System.Drawing.Point(146, 23);
            this.SetRawFormatButton.Name = "SetRawFormatButton";
            this.SetRawFormatButton.Size = new System.Drawing.Size(128, 32);
            this.SetRawFormatButton.TabIndex = 1;
            this.SetRawFormatButton.Text = "Set Raw Format";
            this.SetRawFormatButton.UseVisualStyleBackColor = true;
            this.SetRawFormatButton.Click += new System.EventHandler(this.SetRawFormatButton_Click);
            // 
            // OpenRawImageButton
            // 
            this.OpenRawImageButton.Location = new System.Drawing.Point(12, 23);
            this.OpenRawImageButton.Name = "OpenRawImageButton";
            this.OpenRawImageButton.Size = new System.Drawing.Size(128, 32);
            this.OpenRawImageButton.TabIndex = 0;
            this.OpenRawImageButton.Text = "Open Raw Image";
            this.OpenRawImageButton.UseVisualStyleBackColor = true;
            this.OpenRawImageButton.Click += new System.EventHandler(this.OpenRawImageButton_Click);
            // 
            // FilePathLabel
            // 
            this.FilePathLabel.AutoSize = true;
            this.FilePathLabel.Location = new System.Drawing.Point(147, 30);
            this.FilePathLabel.Name = "FilePathLabel";
            this.FilePathLabel.Size = new System.Drawing.Size(85, 15);
            this.FilePathLabel.TabIndex = 47;
            this.FilePathLabel.Text = "Cali File Path : ";
            // 
            // FilePathTextBox
            // 
            this.FilePathTextBox.Location = new System.Drawing.Point(6, 59);
            this.FilePathTextBox.Multiline = true;
            this.FilePathTextBox.Name = "FilePathTextBox";
            this.FilePathTextBox.ReadOnly = true;
            this.FilePathTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.FilePathTextBox.ShortcutsEnabled = false;
            this.FilePathTextBox.Size = new System.Drawing.Size(262, 44);
            this.FilePathTextBox.TabIndex = 44;
            this.FilePathTextBox.TextChanged += new System.EventHandler(this.FilePathTextBox_TextChanged);
            // 
            // SelectFilePathButton
            // 
            this.SelectFilePathButton.Location = new System.Drawing.Point(6, 21);
            this.SelectFilePathButton.Name = "SelectFilePathButton";
            this.SelectFilePathButton.Size = new System.Drawing.Size(128, 32);
            this.SelectFilePathButton.TabIndex = 46;
            this.SelectFilePathButton.Text = "Select Cali File";
            this.SelectFilePathButton.UseVisualStyleBackColor = true;
            this.SelectFilePathButton.Click += new System.EventHandler(this.SelectFilePathButton_Click);
            // 
            // gbxColorWeight
            // 
            this.gbxColorWeight.Controls.Add(this.RatioTable_DataGridView);
            this.gbxColorWeight.Location = new System.Drawing.Point(292, 6);
            this.gbxColorWeight.Name = "gbxColorWeight";
            this.gbxColorWeight.Size = new System.Drawing.Size(439, 115);
            this.gbxColorWeight.TabIndex = 24;
            this.gbxColorWeight.TabStop = false;
            this.gbxColorWeight.Text = "Ratio Table (Center -> Corner, R/G/B)";
            // 
            // RatioTable_DataGridView
            // 
            this.RatioTable_DataGridView.AllowUserToAddRows = false;
            this.RatioTable_DataGridView.AllowUserToDeleteRows = false;
            this.RatioTable_DataGridView.AllowUserToResizeColumns = false;
            this.RatioTable_DataGridView.AllowUserToResizeRows = false;
            this.RatioTable_DataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.RatioTable_DataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.RatioTable_DataGridView.ColumnHeadersHeight = 4;
            this.RatioTable_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.RatioTable_DataGridView.ColumnHeadersVisible = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.RatioTable_DataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.RatioTable_DataGridView.Location = new System.Drawing.Point(8, 17);
            this.RatioTable_DataGridView.Name = "RatioTable_DataGridView";
            this.RatioTable_DataGridView.RowHeadersVisible = false;
            this.RatioTable_DataGridView.RowHeadersWidth = 4;
            this.RatioTable_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.RatioTable_DataGridView.RowTemplate.Height = 24;
            this.RatioTable_DataGridView.Size = new System.Drawing.Size(423, 93);
            this.RatioTable_DataGridView.TabIndex = 0;
            this.RatioTable_DataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.RatioTable_DataGridView_CellContentClick);
            this.RatioTable_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.RatioTable_CellValueChanged);
            // 
            // SetLSCParameters
            // 
            this.SetLSCParameters.Controls.Add(this.InputOrientation);
            this.SetLSCParameters.Controls.Add(this.InputOrientation_label);
            this.SetLSCParameters.Controls.Add(this.RatioTable_Enable);
            this.SetLSCParameters.Controls.Add(this.AutoCenter_CheckBox);
            this.SetLSCParameters.Controls.Add(this.LSCResult_CheckBox);
            this.SetLSCParameters.Controls.Add(this.SegmentLengthValue);
            this.SetLSCParameters.Controls.Add(this.SegmentLength_label);
            this.SetLSCParameters.Controls.Add(this.RatioThreshold_value);
            this.SetLSCParameters.Controls.Add(this.RatioThreshold);
            this.SetLSCParameters.Controls.Add(this.KeepCaliData);
            this.SetLSCParameters.Controls.Add(this.CTNum);
            this.SetLSCParameters.Controls.Add(this.CTNum_label);
            this.SetLSCParameters.Controls.Add(this.dataGridViewOBC);
            this.SetLSCParameters.Controls.Add(this.OBC_RGRB);
            this.SetLSCParameters.Controls.Add(this.GenTable);
            this.SetLSCParameters.Controls.Add(this.CT_TextBox);
            this.SetLSCParameters.Controls.Add(this.InputCenterY_TextBox);
            this.SetLSCParameters.Controls.Add(this.CT_label);
            this.SetLSCParameters.Controls.Add(this.InputCenterX_TextBox);
            this.SetLSCParameters.Controls.Add(this.InputCenterX_label);
            this.SetLSCParameters.Controls.Add(this.CTIndex_Numeric);
            this.SetLSCParameters.Controls.Add(this.InputCenterY_label);
            this.SetLSCParameters.Controls.Add(this.CTIndex_label);
            this.SetLSCParameters.Location = new System.Drawing.Point(733, 6);
            this.SetLSCParameters.Name = "SetLSCParameters";
            this.SetLSCParameters.Size = new System.Drawing.Size(353, 229);
            this.SetLSCParameters.TabIndex = 25;
            this.SetLSCParameters.TabStop = false;
            this.SetLSCParameters.Text = "Set LSC Parameters";
            // 
            // InputOrientation
            // 
            this.InputOrientation.BackColor = System.Drawing.Color.LightCyan;
            this.InputOrientation.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InputOrientation.ForeColor = System.Drawing.Color.Black;
            this.InputOrientation.Location = new System.Drawing.Point(102, 116);
            this.InputOrientation.Name = "InputOrientation";
            this.InputOrientation.Size = new System.Drawing.Size(50, 26);
            this.InputOrientation.TabIndex = 56;
            this.InputOrientation.Text = "0";
            this.InputOrientation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.InputOrientation.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.InputOrientation_PreviewKeyDown);
            // 
            // InputOrientation_label
            // 
            this.InputOrientation_label.AutoSize = true;
            this.InputOrientation_label.Location = new System.Drawing.Point(13, 122);
            this.InputOrientation_label.Name = "InputOrientation_label";
            this.InputOrientation_label.Size = new System.Drawing.Size(70, 15);
            this.InputOrientation_label.TabIndex = 55;
            this.InputOrientation_label.Text = "Orientation:";
            // 
            // RatioTable_Enable
            // 
            this.RatioTable_Enable.AutoSize = true;
            this.RatioTable_Enable.Location = new System.Drawing.Point(161, 206);
            this.RatioTable_Enable.Name = "RatioTable_Enable";
            this.RatioTable_Enable.Size = new System.Drawing.Size(86, 19);
            this.RatioTable_Enable.TabIndex = 45;
            this.RatioTable_Enable.Text = "Ratio Table";
            this.RatioTable_Enable.UseVisualStyleBackColor = true;
            this.RatioTable_Enable.CheckedChanged += new System.EventHandler(this.RatioTable_Enable_CheckedChanged);
            // 
            // AutoCenter_CheckBox
            // 
            this.AutoCenter_CheckBox.AutoSize = true;
            this.AutoCenter_CheckBox.Location = new System.Drawing.Point(161, 152);
            this.AutoCenter_CheckBox.Name = "AutoCenter_CheckBox";
            this.AutoCenter_CheckBox.Size = new System.Drawing.Size(125, 19);
            this.AutoCenter_CheckBox.TabIndex = 54;
            this.AutoCenter_CheckBox.Text = "AutoSearchCenter";
            this.AutoCenter_CheckBox.UseVisualStyleBackColor = true;
            this.AutoCenter_CheckBox.CheckedChanged += new System.EventHandler(this.AutoCenter_CheckBox_CheckedChanged);
            // 
            // LSCResult_CheckBox
            // 
            this.LSCResult_CheckBox.AutoSize = true;
            this.LSCResult_CheckBox.Location = new System.Drawing.Point(161, 183);
            this.LSCResult_CheckBox.Name = "LSCResult_CheckBox";
            this.LSCResult_CheckBox.Size = new System.Drawing.Size(82, 19);
            this.LSCResult_CheckBox.TabIndex = 53;
            this.LSCResult_CheckBox.Text = "LSCResult";
            this.LSCResult_CheckBox.UseVisualStyleBackColor = true;
            this.LSCResult_CheckBox.CheckedChanged += new System.EventHandler(this.LSCResult_CheckBox_CheckedChanged);
            // 
            // SegmentLengthValue
            // 
            this.SegmentLengthValue.BackColor = System.Drawing.Color.LightCyan;
            this.SegmentLengthValue.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SegmentLengthValue.ForeColor = System.Drawing.Color.Black;
            this.SegmentLengthValue.Location = new System.Drawing.Point(102, 178);
            this.SegmentLengthValue.Name = "SegmentLengthValue";
            this.SegmentLengthValue.Size = new System.Drawing.Size(50, 26);
            this.SegmentLengthValue.TabIndex = 52;
            this.SegmentLengthValue.Text = "21";
            this.SegmentLengthValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.SegmentLengthValue.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.SegmentLengthValue_PreviewKeyDown);
            // 
            // SegmentLength_label
            // 
            this.SegmentLength_label.AutoSize = true;
            this.SegmentLength_label.Location = new System.Drawing.Point(13, 184);
            this.SegmentLength_label.Name = "SegmentLength_label";
            this.SegmentLength_label.Size = new System.Drawing.Size(74, 15);
            this.SegmentLength_label.TabIndex = 51;
            this.SegmentLength_label.Text = "Seg. Length:";
            // 
            // RatioThreshold_value
            // 
            this.RatioThreshold_value.BackColor = System.Drawing.Color.LightCyan;
            this.RatioThreshold_value.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RatioThreshold_value.ForeColor = System.Drawing.Color.Black;
            this.RatioThreshold_value.Location = new System.Drawing.Point(102, 147);
            this.RatioThreshold_value.Name = "RatioThreshold_value";
            this.RatioThreshold_value.Size = new System.Drawing.Size(50, 26);
            this.RatioThreshold_value.TabIndex = 50;
            this.RatioThreshold_value.Text = "400";
            this.RatioThreshold_value.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.RatioThreshold_value.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.RatioThreshold_value_PreviewKeyDown);
            // 
            // RatioThreshold
            // 
            this.RatioThreshold.AutoSize = true;
            this.RatioThreshold.Location = new System.Drawing.Point(13, 153);
            this.RatioThreshold.Name = "RatioThreshold";
            this.RatioThreshold.Size = new System.Drawing.Size(93, 15);
            this.RatioThreshold.TabIndex = 49;
            this.RatioThreshold.Text = "RatioThreshold:";
            // 
            // KeepCaliData
            // 
            this.KeepCaliData.AutoSize = true;
            this.KeepCaliData.Location = new System.Drawing.Point(16, 206);
            this.KeepCaliData.Name = "KeepCaliData";
            this.KeepCaliData.Size = new System.Drawing.Size(105, 19);
            this.KeepCaliData.TabIndex = 48;
            this.KeepCaliData.Text = "Keep Cali Data";
            this.KeepCaliData.UseVisualStyleBackColor = true;
            this.KeepCaliData.CheckedChanged += new System.EventHandler(this.KeepCaliData_CheckedChanged);
            // 
            // CTNum
            // 
            this.CTNum.BackColor = System.Drawing.Color.LightCyan;
            this.CTNum.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CTNum.ForeColor = System.Drawing.Color.Black;
            this.CTNum.Location = new System.Drawing.Point(218, 50);
            this.CTNum.Name = "CTNum";
            this.CTNum.Size = new System.Drawing.Size(50, 26);
            this.CTNum.TabIndex = 47;
            this.CTNum.Text = "1";
            this.CTNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.CTNum.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CTNum_PreviewKeyDown);
            // 
            // CTNum_label
            // 
            this.CTNum_label.AutoSize = true;
            this.CTNum_label.Location = new System.Drawing.Point(158, 56);
            this.CTNum_label.Name = "CTNum_label";
            this.CTNum_label.Size = new System.Drawing.Size(54, 15);
            this.CTNum_label.TabIndex = 46;
            this.CTNum_label.Text = "CT Num:";
            // 
            // dataGridViewOBC
            // 
            this.dataGridViewOBC.AllowUserToAddRows = false;
            this.dataGridViewOBC.AllowUserToDeleteRows = false;
            this.dataGridViewOBC.AllowUserToResizeColumns = false;
            this.dataGridViewOBC.AllowUserToResizeRows = false;
            this.dataGridViewOBC.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewOBC.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridViewOBC.ColumnHeadersHeight = 4;
            this.dataGridViewOBC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewOBC.ColumnHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewOBC.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewOBC.Location = new System.Drawing.Point(126, 21);
            this.dataGridViewOBC.Name = "dataGridViewOBC";
            this.dataGridViewOBC.RowHeadersVisible = false;
            this.dataGridViewOBC.RowHeadersWidth = 4;
            this.dataGridViewOBC.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewOBC.RowTemplate.Height = 24;
            this.dataGridViewOBC.Size = new System.Drawing.Size(211, 25);
            this.dataGridViewOBC.TabIndex = 1;
            this.dataGridViewOBC.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewOBC_CellValueChanged);
            // 
            // OBC_RGRB
            // 
            this.OBC_RGRB.AutoSize = true;
            this.OBC_RGRB.Location = new System.Drawing.Point(13, 23);
            this.OBC_RGRB.Name = "OBC_RGRB";
            this.OBC_RGRB.Size = new System.Drawing.Size(106, 15);
            this.OBC_RGRB.TabIndex = 44;
            this.OBC_RGRB.Text = "OBC (R/GR/GB/B):";
            // 
            // GenTable
            // 
            this.GenTable.Location = new System.Drawing.Point(274, 51);
            this.GenTable.Name = "GenTable";
            this.GenTable.Size = new System.Drawing.Size(75, 24);
            this.GenTable.TabIndex = 43;
            this.GenTable.Text = "GenTable";
            this.GenTable.UseVisualStyleBackColor = true;
            this.GenTable.Click += new System.EventHandler(this.GenTable_Click);
            // 
            // CT_TextBox
            // 
            this.CT_TextBox.BackColor = System.Drawing.Color.LightCyan;
            this.CT_TextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CT_TextBox.ForeColor = System.Drawing.Color.Black;
            this.CT_TextBox.Location = new System.Drawing.Point(218, 81);
            this.CT_TextBox.Name = "CT_TextBox";
            this.CT_TextBox.Size = new System.Drawing.Size(50, 26);
            this.CT_TextBox.TabIndex = 42;
            this.CT_TextBox.Text = "3000";
            this.CT_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.CT_TextBox.TextChanged += new System.EventHandler(this.CT_TextBox_TextChanged);
            this.CT_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ColorTempture_PreviewKeyDown);
            // 
            // InputCenterY_TextBox
            // 
            this.InputCenterY_TextBox.BackColor = System.Drawing.Color.LightCyan;
            this.InputCenterY_TextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InputCenterY_TextBox.ForeColor = System.Drawing.Color.Black;
            this.InputCenterY_TextBox.Location = new System.Drawing.Point(102, 81);
            this.InputCenterY_TextBox.Name = "InputCenterY_TextBox";
            this.InputCenterY_TextBox.Size = new System.Drawing.Size(50, 26);
            this.InputCenterY_TextBox.TabIndex = 41;
            this.InputCenterY_TextBox.Text = "540";
            this.InputCenterY_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.InputCenterY_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.InputCenterY_PreviewKeyDown);
            // 
            // CT_label
            // 
            this.CT_label.AutoSize = true;
            this.CT_label.Location = new System.Drawing.Point(158, 87);
            this.CT_label.Name = "CT_label";
            this.CT_label.Size = new System.Drawing.Size(25, 15);
            this.CT_label.TabIndex = 18;
            this.CT_label.Text = "CT:";
            // 
            // InputCenterX_TextBox
            // 
            this.InputCenterX_TextBox.BackColor = System.Drawing.Color.LightCyan;
            this.InputCenterX_TextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InputCenterX_TextBox.ForeColor = System.Drawing.Color.Black;
            this.InputCenterX_TextBox.Location = new System.Drawing.Point(102, 50);
            this.InputCenterX_TextBox.Name = "InputCenterX_TextBox";
            this.InputCenterX_TextBox.Size = new System.Drawing.Size(50, 26);
            this.InputCenterX_TextBox.TabIndex = 40;
            this.InputCenterX_TextBox.Text = "960";
            this.InputCenterX_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.InputCenterX_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.InputCenterX_PreviewKeyDown);
            // 
            // InputCenterX_label
            // 
            this.InputCenterX_label.AutoSize = true;
            this.InputCenterX_label.Location = new System.Drawing.Point(13, 56);
            this.InputCenterX_label.Name = "InputCenterX_label";
            this.InputCenterX_label.Size = new System.Drawing.Size(83, 15);
            this.InputCenterX_label.TabIndex = 16;
            this.InputCenterX_label.Text = "InputCenterX:";
            this.InputCenterX_label.Click += new System.EventHandler(this.InputCenterX_label_Click);
            // 
            // CTIndex_Numeric
            // 
            this.CTIndex_Numeric.Font = new System.Drawing.Font("Calibri", 10F);
            this.CTIndex_Numeric.Location = new System.Drawing.Point(218, 120);
            this.CTIndex_Numeric.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.CTIndex_Numeric.Name = "CTIndex_Numeric";
            this.CTIndex_Numeric.Size = new System.Drawing.Size(40, 24);
            this.CTIndex_Numeric.TabIndex = 39;
            this.CTIndex_Numeric.ValueChanged += new System.EventHandler(this.CTIndex_ValueChanged);
            // 
            // InputCenterY_label
            // 
            this.InputCenterY_label.AutoSize = true;
            this.InputCenterY_label.Location = new System.Drawing.Point(13, 89);
            this.InputCenterY_label.Name = "InputCenterY_label";
            this.InputCenterY_label.Size = new System.Drawing.Size(81, 15);
            this.InputCenterY_label.TabIndex = 17;
            this.InputCenterY_label.Text = "InputCenterY:";
            this.InputCenterY_label.Click += new System.EventHandler(this.InputCenterY_label_Click);
            // 
            // CTIndex_label
            // 
            this.CTIndex_label.AutoSize = true;
            this.CTIndex_label.Location = new System.Drawing.Point(158, 122);
            this.CTIndex_label.Name = "CTIndex_label";
            this.CTIndex_label.Size = new System.Drawing.Size(58, 15);
            this.CTIndex_label.TabIndex = 19;
            this.CTIndex_label.Text = "CT Index:";
            // 
            // CaliApply
            // 
            this.CaliApply.Location = new System.Drawing.Point(210, 27);
            this.CaliApply.Name = "CaliApply";
            this.CaliApply.Size = new System.Drawing.Size(75, 24);
            this.CaliApply.TabIndex = 36;
            this.CaliApply.Text = "Cali Apply";
            this.CaliApply.UseVisualStyleBackColor = true;
            this.CaliApply.Click += new System.EventHandler(this.CaliApply_Click);
            // 
            // btn_ApplyToCamera
            // 
            this.btn_ApplyToCamera.Location = new System.Drawing.Point(70, 27);
            this.btn_ApplyToCamera.Name = "btn_ApplyToCamera";
            this.btn_ApplyToCamera.Size = new System.Drawing.Size(75, 24);
            this.btn_ApplyToCamera.TabIndex = 20;
            this.btn_ApplyToCamera.Text = "Api Apply";
            this.btn_ApplyToCamera.UseVisualStyleBackColor = true;
            this.btn_ApplyToCamera.Click += new System.EventHandler(this.btn_ApplyToCamera_Click);
            // 
            // panelForColor
            // 
            this.panelForColor.BackColor = System.Drawing.Color.White;
            this.panelForColor.Controls.Add(this.labelMin);
            this.panelForColor.Controls.Add(this.labelMid);
            this.panelForColor.Controls.Add(this.labelMax);
            this.panelForColor.Location = new System.Drawing.Point(332, 146);
            this.panelForColor.Name = "panelForColor";
            this.panelForColor.Size = new System.Drawing.Size(367, 20);
            this.panelForColor.TabIndex = 33;
            this.panelForColor.Visible = false;
            this.panelForColor.Paint += new System.Windows.Forms.PaintEventHandler(this.panelForColor_Paint);
            // 
            // labelMin
            // 
            this.labelMin.AutoSize = true;
            this.labelMin.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMin.Location = new System.Drawing.Point(1, 3);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(13, 15);
            this.labelMin.TabIndex = 29;
            this.labelMin.Text = "0";
            this.labelMin.Visible = false;
            this.labelMin.Click += new System.EventHandler(this.labelMin_Click);
            // 
            // labelMid
            // 
            this.labelMid.AutoSize = true;
            this.labelMid.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMid.Location = new System.Drawing.Point(164, 3);
            this.labelMid.Name = "labelMid";
            this.labelMid.Size = new System.Drawing.Size(25, 15);
            this.labelMid.TabIndex = 10;
            this.labelMid.Text = "128";
            this.labelMid.Visible = false;
            // 
            // labelMax
            // 
            this.labelMax.AutoSize = true;
            this.labelMax.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMax.Location = new System.Drawing.Point(335, 3);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(25, 15);
            this.labelMax.TabIndex = 30;
            this.labelMax.Text = "255";
            this.labelMax.Visible = false;
            // 
            // OBC_R_TextBox
            // 
            this.OBC_R_TextBox.Location = new System.Drawing.Point(0, 0);
            this.OBC_R_TextBox.Name = "OBC_R_TextBox";
            this.OBC_R_TextBox.Size = new System.Drawing.Size(100, 22);
            this.OBC_R_TextBox.TabIndex = 0;
            // 
            // OBC_B_Label
            // 
            this.OBC_B_Label.Location = new System.Drawing.Point(0, 0);
            this.OBC_B_Label.Name = "OBC_B_Label";
            this.OBC_B_Label.Size = new System.Drawing.Size(100, 23);
            this.OBC_B_Label.TabIndex = 0;
            // 
            // OBC_Gr_Label
            // 
            this.OBC_Gr_Label.Location = new System.Drawing.Point(0, 0);
            this.OBC_Gr_Label.Name = "OBC_Gr_Label";
            this.OBC_Gr_Label.Size = new System.Drawing.Size(100, 23);
            this.OBC_Gr_Label.TabIndex = 0;
            // 
            // OBC_Gb_Label
            // 
            this.OBC_Gb_Label.Location = new System.Drawing.Point(0, 0);
            this.OBC_Gb_Label.Name = "OBC_Gb_Label";
            this.OBC_Gb_Label.Size = new System.Drawing.Size(100, 23);
            this.OBC_Gb_Label.TabIndex = 0;
            // 
            // OBC_R_Label
            // 
            this.OBC_R_Label.Location = new System.Drawing.Point(0, 0);
            this.OBC_R_Label.Name = "OBC_R_Label";
            this.OBC_R_Label.Size = new System.Drawing.Size(100, 23);
            this.OBC_R_Label.TabIndex = 0;
            // 
            // LSCTable
            // 
            this.LSCTable.AllowUserToAddRows = false;
            this.LSCTable.AllowUserToDeleteRows = false;
            this.LSCTable.AllowUserToResizeColumns = false;
            this.LSCTable.AllowUserToResizeRows = false;
            this.LSCTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.LSCTable.BackgroundColor = System.Drawing.Color.White;
            this.LSCTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.LSCTable.DefaultCellStyle = dataGridViewCellStyle3;
            this.LSCTable.Location = new System.Drawing.Point(6, 303);
            this.LSCTable.Name = "LSCTable";
            this.LSCTable.RowHeadersVisible = false;
            this.LSCTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.LSCTable.RowTemplate.Height = 24;
            this.LSCTable.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.LSCTable.Size = new System.Drawing.Size(1080, 120);
            this.LSCTable.TabIndex = 34;
            this.LSCTable.Visible = false;
            this.LSCTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.LSCTable_CellContentClick);
            this.LSCTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.LSCTable_CellValueChanged);
            // 
            // ShowImagePictureBox
            // 
            this.ShowImagePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.ShowImagePictureBox.Location = new System.Drawing.Point(6, 303);
            this.ShowImagePictureBox.Name = "ShowImagePictureBox";
            this.ShowImagePictureBox.Size = new System.Drawing.Size(1080, 396);
            this.ShowImagePictureBox.TabIndex = 0;
            this.ShowImagePictureBox.TabStop = false;
            this.ShowImagePictureBox.Click += new System.EventHandler(this.ShowImagePictureBox_Click);
            this.ShowImagePictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.ShowImagePictureBox_Paint);
            this.ShowImagePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseDown);
            this.ShowImagePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseMove);
            this.ShowImagePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseUp);
            // 
            // RGBChart
            // 
            chartArea1.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea1.BackColor = System.Drawing.Color.White;
            chartArea1.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            chartArea1.BackImageAlignment = System.Windows.Forms.DataVisualization.Charting.ChartImageAlignmentStyle.TopRight;
            chartArea1.BackImageTransparentColor = System.Drawing.Color.Transparent;
            chartArea1.InnerPlotPosition.Auto = false;
            chartArea1.InnerPlotPosition.Height = 80F;
            chartArea1.InnerPlotPosition.Width = 85F;
            chartArea1.InnerPlotPosition.X = 10F;
            chartArea1.InnerPlotPosition.Y = 10F;
            chartArea1.IsSameFontSizeForAllAxes = true;
            chartArea1.Name = "ChartArea1";
            chartArea1.Position.Auto = false;
            chartArea1.Position.Height = 100F;
            chartArea1.Position.Width = 100F;
            this.RGBChart.ChartAreas.Add(chartArea1);
            legend1.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            legend1.IsTextAutoFit = false;
            legend1.Name = "Legend1";
            legend1.Position.Auto = false;
            legend1.Position.Height = 8F;
            legend1.Position.Width = 28F;
            legend1.Position.X = 71F;
            this.RGBChart.Legends.Add(legend1);
            this.RGBChart.Location = new System.Drawing.Point(6, 424);
            this.RGBChart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.RGBChart.Name = "RGBChart";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Color = System.Drawing.Color.Red;
            series1.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            series1.Legend = "Legend1";
            series1.Name = "R";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series2.Color = System.Drawing.Color.Green;
            series2.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            series2.Legend = "Legend1";
            series2.Name = "G";
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series3.Color = System.Drawing.Color.Blue;
            series3.Font = new System.Drawing.Font("Segoe UI Symbol", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            series3.Legend = "Legend1";
            series3.Name = "B";
            this.RGBChart.Series.Add(series1);
            this.RGBChart.Series.Add(series2);
            this.RGBChart.Series.Add(series3);
            this.RGBChart.Size = new System.Drawing.Size(1080, 230);
            this.RGBChart.TabIndex = 35;
            this.RGBChart.Text = "RGBChart";
            this.RGBChart.Visible = false;
            this.RGBChart.Click += new System.EventHandler(this.RGBChart_Click);
            // 
            // LoadCaliData_Group
            // 
            this.LoadCaliData_Group.Controls.Add(this.FilePathTextBox);
            this.LoadCaliData_Group.Controls.Add(this.FilePathLabel);
            this.LoadCaliData_Group.Controls.Add(this.SelectFilePathButton);
            this.LoadCaliData_Group.Location = new System.Drawing.Point(6, 182);
            this.LoadCaliData_Group.Name = "LoadCaliData_Group";
            this.LoadCaliData_Group.Size = new System.Drawing.Size(280, 116);
            this.LoadCaliData_Group.TabIndex = 36;
            this.LoadCaliData_Group.TabStop = false;
            this.LoadCaliData_Group.Text = "Load Cali Data";
            // 
            // ApplyToEVB
            // 
            this.ApplyToEVB.Controls.Add(this.CaliApply);
            this.ApplyToEVB.Controls.Add(this.btn_ApplyToCamera);
            this.ApplyToEVB.Location = new System.Drawing.Point(733, 235);
            this.ApplyToEVB.Name = "ApplyToEVB";
            this.ApplyToEVB.Size = new System.Drawing.Size(353, 63);
            this.ApplyToEVB.TabIndex = 48;
            this.ApplyToEVB.TabStop = false;
            this.ApplyToEVB.Text = "Apply To EVB";
            // 
            // FormJaldeBexCalibrationLSC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1104, 681);
            this.Controls.Add(this.ApplyToEVB);
            this.Controls.Add(this.LoadCaliData_Group);
            this.Controls.Add(this.panelForColor);
            this.Controls.Add(this.SetLSCParameters);
            this.Controls.Add(this.gbxColorWeight);
            this.Controls.Add(this.SetInitParameters);
            this.Controls.Add(this.RGBChart);
            this.Controls.Add(this.LSCTable);
            this.Controls.Add(this.ShowImagePictureBox);
            this.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormJaldeBexCalibrationLSC";
            this.Text = "FormJaldeBexCalibrationLSC";
            this.Load += new System.EventHandler(this.FormJaldeBexCalibrationLSC_Load);
            this.Resize += new System.EventHandler(this.FormJaldeBexCalibrationLSC_Resize);
            this.SetInitParameters.ResumeLayout(false);
            this.SetInitParameters.PerformLayout();
            this.gbxColorWeight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RatioTable_DataGridView)).EndInit();
            this.SetLSCParameters.ResumeLayout(false);
            this.SetLSCParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewOBC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CTIndex_Numeric)).EndInit();
            this.panelForColor.ResumeLayout(false);
            this.panelForColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LSCTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShowImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RGBChart)).EndInit();
            this.LoadCaliData_Group.ResumeLayout(false);
            this.LoadCaliData_Group.PerformLayout();
            this.ApplyToEVB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox SetInitParameters;
        private System.Windows.Forms.ComboBox ShowColorIndex;
        private System.Windows.Forms.CheckBox DemosaicingCheckBox;
        private System.Windows.Forms.Label Color_label;
        private System.Windows.Forms.CheckBox checkBox_ShowTable;
        private System.Windows.Forms.CheckBox AutomaticZoomCheckBox;
        private System.Windows.Forms.Button SetRawFormatButton;
        private System.Windows.Forms.Button OpenRawImageButton;
        private System.Windows.Forms.GroupBox gbxColorWeight;
        private System.Windows.Forms.DataGridView RatioTable_DataGridView;
        private System.Windows.Forms.GroupBox SetLSCParameters;
        private System.Windows.Forms.CheckBox DebugLog_CheckBox;
        private System.Windows.Forms.DataGridView dataGridViewOBC;
        private System.Windows.Forms.Label OBC_RGRB;
        private System.Windows.Forms.Button GenTable;
        private System.Windows.Forms.TextBox CT_TextBox;
        private System.Windows.Forms.TextBox InputCenterY_TextBox;
        private System.Windows.Forms.Label CT_label;
        private System.Windows.Forms.TextBox InputCenterX_TextBox;
        private System.Windows.Forms.Label InputCenterX_label;
        private System.Windows.Forms.NumericUpDown CTIndex_Numeric;
        private System.Windows.Forms.Label InputCenterY_label;
        private System.Windows.Forms.Label CTIndex_label;
        private System.Windows.Forms.Button btn_ApplyToCamera;
        private System.Windows.Forms.Panel panelForColor;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.Label labelMid;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.DataGridView LSCTable;
        private System.Windows.Forms.PictureBox ShowImagePictureBox;
        private System.Windows.Forms.TextBox OBC_R_TextBox;
        private System.Windows.Forms.Label OBC_B_Label;
        private System.Windows.Forms.Label OBC_Gr_Label;
        private System.Windows.Forms.Label OBC_Gb_Label;
        private System.Windows.Forms.Label OBC_R_Label;
        private System.Windows.Forms.CheckBox RatioTable_Enable;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.DataVisualization.Charting.Chart RGBChart;
        private System.Windows.Forms.CheckBox ApplyAll;
        private System.Windows.Forms.Button CaliApply;
        private System.Windows.Forms.CheckBox LoadCaliData;
        private System.Windows.Forms.Button SelectFilePathButton;
        private System.Windows.Forms.TextBox FilePathTextBox;
        private System.Windows.Forms.Label FilePathLabel;
        private System.Windows.Forms.CheckBox DumpData;
        private System.Windows.Forms.GroupBox LoadCaliData_Group;
        private System.Windows.Forms.Label CTNum_label;
        private System.Windows.Forms.TextBox CTNum;
        private System.Windows.Forms.GroupBox ApplyToEVB;
        private System.Windows.Forms.CheckBox KeepCaliData;
        private System.Windows.Forms.TextBox SegmentLengthValue;
        private System.Windows.Forms.Label SegmentLength_label;
        private System.Windows.Forms.TextBox RatioThreshold_value;
        private System.Windows.Forms.Label RatioThreshold;
        private System.Windows.Forms.TextBox InputOrientation;
        private System.Windows.Forms.Label InputOrientation_label;
        private System.Windows.Forms.CheckBox AutoCenter_CheckBox;
        private System.Windows.Forms.CheckBox LSCResult_CheckBox;
    }
}
