using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GammaFitting
{
    /// <summary>
    /// Dialog that edits how a raw file is read: size, bit width, black level and ratio, R and B
    /// gains and Bayer order. The owner sets the properties, shows the dialog and reads them back
    /// on OK.
    /// </summary>
    public partial class FormRawSetting : Form
    {
        public FormRawSetting()
        {
            InitializeComponent();
        }

        [Category("Raw")] public int RawWidth { get; set; }
        [Category("Raw")] public int RawHeight { get; set; }
        [Category("Raw")] public int RawBitWidth { get; set; }
        [Category("Raw")] public int RawOB { get; set; }
        [Category("Raw")] public int RawOBRatio { get; set; }
        [Category("Raw")] public int RawRgain { get; set; }
        [Category("Raw")] public int RawBgain { get; set; }

        /// <summary>
        /// Bayer order, 0 to 3 in RAW_FORMAT order.
        /// </summary>
        [Category("Raw")] public int RawFormat { get; set; }

        private void FormRawSetting_Load(object sender, EventArgs e)
        {
            // The grid lists only this dialog's own settings, not the Form's properties.
            SettingPropertyGrid.SelectedObject = new GarnoFen.CategoryView(this, "Raw");
        }
    }
}
