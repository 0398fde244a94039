/*
 * Builds a main window whose tab control holds three pages, each hosting a calibration form, plus
 * a status strip reporting the evaluation-board connection. Both constructors run
 * InitializeComponent first, then create the three child forms, strip their borders, mark them as
 * non-top-level and add one to each tab page. The parameterless constructor builds the children
 * with their own defaults and always reports a disconnected state. The other constructor hands the
 * same comm object, chip ID and API version to every child and picks the status text from that
 * comm object. Selecting a different tab runs a handler that takes no action for any index.
 */
using LibComm;

namespace GarnoFen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    public class FormGarnoFen : Form
    {
        /// <summary>
        /// Form name define.
        /// </summary>
        private const string GarnoFen_FORM_NAME = "GarnoFen - Ver 1.4";

        /// <summary>
        /// This Tab Page for show ALSC 
        /// </summary>
        private TabPage ALSC_tabPage;
        
        /// <summary>
        /// This Tab Page for show LSC 
        /// </summary>
        private TabPage LSC_tabPage;

        /// <summary>
        /// This Tab Page for show OBC 
        /// </summary>
        private TabPage OBC_tabPage;

        private Label OBC_B_Label;
        private Label OBC_Gr_Label;
        private Label OBC_Gb_Label;
        private Label OBC_R_Label;

        /// <summary>
        /// Placed at y=677 with height 22 in a 699-high client area (677 + 22 = 699), so it sits on
        /// the bottom edge.
        /// </summary>
        private StatusStrip StatusBar;
        /// <summary>
        /// Constructors overwrite the designer's placeholder text with the connection status.
        /// </summary>
        private ToolStripStatusLabel EVBConnectInfoStatusLabel;

        /// <summary>
        /// InitializeComponent here never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The Constructor
        /// </summary>
        public FormGarnoFen()
        {
            // Must run first: the tab pages and status label are null until InitializeComponent
            // creates them, so the Controls.Add and Text calls below would throw without it.
            this.InitializeComponent();
            FormJaldeBexCalibrationALSC formJaldebexCalibrationALSC = new FormJaldeBexCalibrationALSC();
            formJaldebexCalibrationALSC.FormBorderStyle = FormBorderStyle.None;
            // A form has to be non-top-level before it can be added to another control's Controls
            // collection; WinForms rejects adding a top-level control.
            formJaldebexCalibrationALSC.TopLevel = false;
            // A child form is not shown automatically, so it is made visible before being
            // embedded.
            formJaldebexCalibrationALSC.Visible = true;
            // Position 0,0 is relative to the tab page, so the child fills from the page's corner.
            formJaldebexCalibrationALSC.Top = 0;
            formJaldebexCalibrationALSC.Left = 0;
            this.ALSC_tabPage.Controls.Add(formJaldebexCalibrationALSC);
            this.ALSC_tabPage.Show();

            FormJaldeBexCalibrationLSC formJaldebexCalibrationLSC = new FormJaldeBexCalibrationLSC();
            formJaldebexCalibrationLSC.FormBorderStyle = FormBorderStyle.None;
            formJaldebexCalibrationLSC.TopLevel = false;
            formJaldebexCalibrationLSC.Visible = true;
            formJaldebexCalibrationLSC.Top = 0;
            formJaldebexCalibrationLSC.Left = 0;
            this.LSC_tabPage.Controls.Add(formJaldebexCalibrationLSC);

            FormJaldeBexCalibrationOBC formJaldebexCalibrationOBC = new FormJaldeBexCalibrationOBC();
            formJaldebexCalibrationOBC.FormBorderStyle = FormBorderStyle.None;
            formJaldebexCalibrationOBC.TopLevel = false;
            formJaldebexCalibrationOBC.Visible = true;
            formJaldebexCalibrationOBC.Top = 0;
            formJaldebexCalibrationOBC.Left = 0;
            this.OBC_tabPage.Controls.Add(formJaldebexCalibrationOBC);

            // Replaces the designer title "GarnoFen" with the versioned name.
            this.Text = GarnoFen_FORM_NAME;
            // No comm object exists in this path, so the status is fixed as disconnected with no
            // chip ID.
            EVBConnectInfoStatusLabel.Text = "JaldeBex EVB - Connect Status : Disconnect. ChipID = NA";
            StatusBar.Refresh();
        }

        public FormGarnoFen(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            this.InitializeComponent();
            // All three child forms receive the same iqcomm, id and version, so they share one
            // connection object.
            FormJaldeBexCalibrationALSC formJaldebexCalibrationALSC = new FormJaldeBexCalibrationALSC(iqcomm, id, version);
            formJaldebexCalibrationALSC.FormBorderStyle = FormBorderStyle.None;
            formJaldebexCalibrationALSC.TopLevel = false;
            formJaldebexCalibrationALSC.Visible = true;
            formJaldebexCalibrationALSC.Top = 0;
            formJaldebexCalibrationALSC.Left = 0;
            this.ALSC_tabPage.Controls.Add(formJaldebexCalibrationALSC);
            this.ALSC_tabPage.Show();

            FormJaldeBexCalibrationLSC formJaldebexCalibrationLSC = new FormJaldeBexCalibrationLSC(iqcomm, id, version);
            formJaldebexCalibrationLSC.FormBorderStyle = FormBorderStyle.None;
            formJaldebexCalibrationLSC.TopLevel = false;
            formJaldebexCalibrationLSC.Visible = true;
            formJaldebexCalibrationLSC.Top = 0;
            formJaldebexCalibrationLSC.Left = 0;
            this.LSC_tabPage.Controls.Add(formJaldebexCalibrationLSC);

            FormJaldeBexCalibrationOBC formJaldebexCalibrationOBC = new FormJaldeBexCalibrationOBC(iqcomm, id, version);
            formJaldebexCalibrationOBC.FormBorderStyle = FormBorderStyle.None;
            formJaldebexCalibrationOBC.TopLevel = false;
            formJaldebexCalibrationOBC.Visible = true;
            formJaldebexCalibrationOBC.Top = 0;
            formJaldebexCalibrationOBC.Left = 0;
            this.OBC_tabPage.Controls.Add(formJaldebexCalibrationOBC);

            this.Text = GarnoFen_FORM_NAME;
            // Three outcomes: null comm gives the library message, connected comm gives the chip
            // name, and a disconnected comm gives "NA".
            if (null != iqcomm)
            {
                if (iqcomm.IsConnected())
                {
                    EVBConnectInfoStatusLabel.Text = "JaldeBex EVB - Connect Status : Connect. ChipID = ";
                    // The chip name comes from the comm object's lookup by id and is appended
                    // after "ChipID = ".
                    EVBConnectInfoStatusLabel.Text += iqcomm.GetChipNameByID(id, STRING_OPERATE_TYPE_E.JALDEBEX_EXPRESS);
                }
                else
                {
                    EVBConnectInfoStatusLabel.Text = "JaldeBex EVB - Connect Status : Disconnect. ChipID = NA";
                }
            }
            else
            {
                EVBConnectInfoStatusLabel.Text = "JaldeBex EVB - Connect Status : Connect library is not exit. ChipID = NA";
            }
            // Redraws the strip so the new label text shows immediately.
            StatusBar.Refresh();
        }

        /// <summary>
        /// Tab Page 1 : Calibrate ALSC
        /// </summary>
        private void ALSC_tabPage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Tab Page 2 : Calibrate LSC
        /// </summary>
        private void LSC_tabPage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Tab Page 3 : Calibrate OBC
        /// </summary>
        private void OBC_tabPage_Click(object sender, EventArgs e)
        {

        }

        private void AWB_tabPage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to the form's Load event in InitializeComponent, but does nothing.
        /// </summary>
        private void FormGarnoFen_Load(object sender, EventArgs e)
        {

        }

        private void Calibration_tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Subscribed only to Calibration_tabControl, so sender is that control; SelectedIndex
            // is -1 when no tab is selected, which falls to default.
            var selectType = (sender as TabControl).SelectedIndex;
            switch (selectType)
            {
                // Indexes follow page order: 0 is ALSC, 1 is LSC, 2 is OBC; 3 has no matching page
                // because the control holds three.
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true; the finalizer path
            // skips them.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The base Dispose also disposes child controls, including the three embedded
            // calibration forms.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TabControl Calibration_tabControl;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGarnoFen));
            this.ALSC_tabPage = new System.Windows.Forms.TabPage();
            this.LSC_tabPage = new System.Windows.Forms.TabPage();
            this.OBC_tabPage = new System.Windows.Forms.TabPage();
            this.OBC_B_Label = new System.Windows.Forms.Label();
            this.OBC_Gr_Label = new System.Windows.Forms.Label();
            this.OBC_Gb_Label = new System.Windows.Forms.Label();
            this.OBC_R_Label = new System.Windows.Forms.Label();
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.EVBConnectInfoStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            Calibration_tabControl = new System.Windows.Forms.TabControl();
            Calibration_tabControl.SuspendLayout();
            this.StatusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // Calibration_tabControl
            // 
            Calibration_tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            Calibration_tabControl.Controls.Add(this.ALSC_tabPage);
            Calibration_tabControl.Controls.Add(this.LSC_tabPage);
            Calibration_tabControl.Controls.Add(this.OBC_tabPage);
            Calibration_tabControl.Font = new System.Drawing.Font("Times New Roman", 10F);
            Calibration_tabControl.Location = new System.Drawing.Point(0, 0);
            Calibration_tabControl.Name = "Calibration_tabControl";
            Calibration_tabControl.SelectedIndex = 0;
            Calibration_tabControl.Size = new System.Drawing.Size(1120, 738);
            Calibration_tabControl.TabIndex = 3;
            Calibration_tabControl.SelectedIndexChanged += new System.EventHandler(this.Calibration_tabControl_SelectedIndexChanged);
            // 
            // ALSC_tabPage
            // 
            this.ALSC_tabPage.Location = new System.Drawing.Point(4, 24);
            this.ALSC_tabPage.Name = "ALSC_tabPage";
            this.ALSC_tabPage.Padding = new System.Windows.Forms.Padding(3);
            this.ALSC_tabPage.Size = new System.Drawing.Size(1112, 710);
            this.ALSC_tabPage.TabIndex = 0;
            this.ALSC_tabPage.Tag = "1";
            this.ALSC_tabPage.Text = "CalibrationALSC";
            this.ALSC_tabPage.UseVisualStyleBackColor = true;
            this.ALSC_tabPage.Click += new System.EventHandler(this.ALSC_tabPage_Click);
            // 
            // LSC_tabPage
            // 
            this.LSC_tabPage.Location = new System.Drawing.Point(4, 24);
            this.LSC_tabPage.Name = "LSC_tabPage";
            this.LSC_tabPage.Padding = new System.Windows.Forms.Padding(3);
            this.LSC_tabPage.Size = new System.Drawing.Size(1112, 710);
            this.LSC_tabPage.TabIndex = 1;
            this.LSC_tabPage.Tag = "2";
            this.LSC_tabPage.Text = "CalibrationLSC";
            this.LSC_tabPage.UseVisualStyleBackColor = true;
            this.LSC_tabPage.Click += new System.EventHandler(this.LSC_tabPage_Click);
            // 
            // OBC_tabPage
            // 
            this.OBC_tabPage.Location = new System.Drawing.Point(4, 24);
            this.OBC_tabPage.Name = "OBC_tabPage";
            this.OBC_tabPage.Padding = new System.Windows.Forms.Padding(3);
            this.OBC_tabPage.Size = new System.Drawing.Size(1112, 710);
            this.OBC_tabPage.TabIndex = 2;
            this.OBC_tabPage.Tag = "3";
            this.OBC_tabPage.Text = "CalibrationOBC";
            this.OBC_tabPage.UseVisualStyleBackColor = true;
            this.OBC_tabPage.Click += new System.EventHandler(this.OBC_tabPage_Click);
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
            // StatusBar
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EVBConnectInfoStatusLabel});
            this.StatusBar.Location = new System.Drawing.Point(0, 677);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Size = new System.Drawing.Size(1104, 22);
            this.StatusBar.TabIndex = 0;
            this.StatusBar.Text = "statusStrip1";
            // 
            // EVBConnectInfoStatusLabel
            // 
            this.EVBConnectInfoStatusLabel.Name = "EVBConnectInfoStatusLabel";
            this.EVBConnectInfoStatusLabel.Size = new System.Drawing.Size(128, 17);
            this.EVBConnectInfoStatusLabel.Text = "toolStripStatusLabel1";
            // 
            // FormGarnoFen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1104, 699);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(Calibration_tabControl);
            this.Font = new System.Drawing.Font("Times New Roman", 10F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormGarnoFen";
            this.Text = "GarnoFen";
            this.Load += new System.EventHandler(this.FormGarnoFen_Load);
            Calibration_tabControl.ResumeLayout(false);
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
