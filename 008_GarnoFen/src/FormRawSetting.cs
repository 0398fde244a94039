using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarnoFen
{
    /// <summary>
    /// Dialog that edits the raw frame layout: size, clip, bit widths, Bayer pattern and the
    /// decompression curve. The owner sets the properties, shows the dialog and reads them back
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
        [Category("Raw")] public int ClipWidth { get; set; }
        [Category("Raw")] public int ClipHeight { get; set; }
        [Category("Raw")] public int ClipX { get; set; }
        [Category("Raw")] public int ClipY { get; set; }
        [Category("Raw")] public int InputRawBitWidth { get; set; }
        [Category("Raw")] public int OutputRawBitWidth { get; set; }

        /// <summary>
        /// Bayer pattern, 0 to 3 in RAW_PATTERN order.
        /// </summary>
        [Category("Raw")] public int RawFormat { get; set; }

        [Category("Raw")] public byte decomp_enable { get; set; }
        [Category("Raw")] public byte decomp_input_bits { get; set; }
        [Category("Raw")] public byte decomp_output_bits { get; set; }
        [Category("Raw")] public int decomp_range0_f0 { get; set; }
        [Category("Raw")] public int decomp_range0_f1 { get; set; }
        [Category("Raw")] public int decomp_range0_f2 { get; set; }
        [Category("Raw")] public int decomp_range0 { get; set; }
        [Category("Raw")] public int decomp_range1_f0 { get; set; }
        [Category("Raw")] public int decomp_range1_f1 { get; set; }
        [Category("Raw")] public int decomp_range1_f2 { get; set; }
        [Category("Raw")] public int decomp_range1 { get; set; }
        [Category("Raw")] public int decomp_range2_f0 { get; set; }
        [Category("Raw")] public int decomp_range2_f1 { get; set; }
        [Category("Raw")] public int decomp_range2_f2 { get; set; }
        [Category("Raw")] public int decomp_range2 { get; set; }
        [Category("Raw")] public int decomp_range3_f0 { get; set; }
        [Category("Raw")] public int decomp_range3_f1 { get; set; }
        [Category("Raw")] public int decomp_range3_f2 { get; set; }

        private void FormRawSetting_Load(object sender, EventArgs e)
        {
            // The grid lists only this dialog's own settings, not the Form's properties.
            SettingPropertyGrid.SelectedObject = new CategoryView(this, "Raw");
        }
    }
}
