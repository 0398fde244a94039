using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarnoFen
{
    /// <summary>
    /// Dialog that edits the ALSC delta mode and the X and Y delta LUTs. The owner sets the LUT
    /// size and the current values, shows the dialog and reads them back on OK.
    /// </summary>
    public partial class FormDeltaSetting : Form
    {
        private byte[] m_DeltaXLut = new byte[0];
        private byte[] m_DeltaYLut = new byte[0];

        public FormDeltaSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Number of entries in each LUT; the LUTs are cut or padded to it.
        /// </summary>
        [Browsable(false)] public byte LutSize_Changed { get; set; }
        [Category("Delta")] public byte DeltaMode_Changed { get; set; }
        [Category("Delta")] public bool DeltaModeAdvEnable_Changed { get; set; }

        [Category("Delta")]
        public byte[] DeltaXLut_Changed
        {
            get { return m_DeltaXLut; }
            set { m_DeltaXLut = ResizeLut(value); }
        }

        [Category("Delta")]
        public byte[] DeltaYLut_Changed
        {
            get { return m_DeltaYLut; }
            set { m_DeltaYLut = ResizeLut(value); }
        }

        private byte[] ResizeLut(byte[] lut)
        {
            byte[] resized = (byte[])lut.Clone();
            Array.Resize(ref resized, LutSize_Changed);
            return resized;
        }

        private void FormDeltaSetting_Load(object sender, EventArgs e)
        {
            // The grid lists only this dialog's own settings, not the Form's properties.
            SettingPropertyGrid.SelectedObject = new CategoryView(this, "Delta");
        }
    }
}
