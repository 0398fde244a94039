/*
 * Runs an LSC calibration window: it loads a raw image into gRawImage, shows it zoomed and panned
 * in the picture box, and turns grid and text-box input into parameter fields. GenTable_Click
 * marshals those fields and the raw format into an LSC_PLUGIN_CTRL, calls the native calibration
 * library, and stores the 3 x 32 result in Output and in the Output_t slot picked by CTIndex. The
 * apply buttons queue ApplyLSCToAPI, CaliApplyLSCToData or RawImageCaliApplyLSCToData on the
 * IQComm task queue, which send Output_t, a .data file or the library's data buffer to the device.
 * Most edit handlers re-enable GenTable only after a raw file is loaded and outside Load Cali Data
 * mode, and each apply disables the action buttons again. The load handler must run InitGrid
 * before anything that reads Output or the API IDs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using LibComm;

namespace GarnoFen
{
    public partial class FormJaldeBexCalibrationLSC : Form
    {
        #region Constant values

        /// <summary>
        /// Used as the window title by the parameterless constructor.
        /// </summary>
        private const string RAW_FORM_NAME = "CalibrationLSC";

        /// <summary>
        /// Listed in the open dialog filter, but OpenImageFile only acts on extensions found in
        /// IMAGE_RAW_EXT, so choosing one of these leaves the view unchanged.
        /// </summary>
        private const string IMAGE_BMP_EXT = "*.bmp;*.gif;*.jpg;*.jpeg;*.exif;*.png;*.tiff";
        private const string IMAGE_PPM_EXT = "*.ppm";
        private const string IMAGE_RAW_EXT = "*.raw";

        /// <summary>
        /// Same 0 to 65535 range that dataGridViewOBC_CellValueChanged checks with literals.
        /// </summary>
        private const UInt16 OBC_GAIN_MIN = 0;
        private const UInt16 OBC_GAIN_MAX = 0xFFFF;

        private const UInt16 AWB_GAIN_MIN = 1024;
        private const UInt16 AWB_GAIN_MAX = 4095;

        /// <summary>
        /// Zoom limits in percent; ZoomIn and ZoomOut clamp m_nZoomRatio to 25..600.
        /// </summary>
        private const UInt16 IMAGE_ZOOM_MIM = 25;
        private const UInt16 IMAGE_ZOOM_MAX = 600;

        /// <summary>
        /// Column count of the ratio grid; ShowLSCTable adds 23 to it to get the 32 table columns.
        /// </summary>
        private const UInt16 CALI_LSC_RATIO_CHANNEL_SIZE = 9;
        private const UInt16 CALI_LSC_RGB_NUM = 3;
        /// <summary>
        /// One OBC value per grid column, in the R, GR, GB, B order used by the label and the debug
        /// log.
        /// </summary>
        private const UInt16 CALI_OBC_CHANNEL_NUM = 4;
        /// <summary>
        /// Bounds accepted by CTNum_PreviewKeyDown; CT_NUMBER_MAX also sizes CT_t.
        /// </summary>
        private const byte CT_NUMBER_MIN = 1;
        private const byte CT_NUMBER_MAX = 3;
        /// <summary>
        /// Entries per colour channel in one table, so Output holds 3 x 32 values and Output_t
        /// holds 3 x 32 x 3.
        /// </summary>
        private const byte     TableSize = 32;

        #endregion
        #region DLL import

        //DLL V20
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern IntPtr DoCalibration_CreateHandle();

        /// <summary>
        /// Writes the size of result item item_id into pDataSize; GenTable_Click treats a zero
        /// return as success and asks for item 3.
        /// </summary>
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int DoCalibrationGetDataSize(IntPtr handle, byte item_id, ref int pDataSize);

        /// <summary>
        /// Copies pDataSize bytes of item item_id into pData, which the caller must have allocated
        /// at that size.
        /// </summary>
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int DoCalibrationGetDataBuffer(IntPtr handle, byte item_id, int pDataSize, byte[] pData);

        /// <summary>
        /// GenTable_Click calls this with true right before DoCalibrationLSC.
        /// </summary>
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void DoCalibration_SettingParam(IntPtr handle, bool isPluginMode);

        /// <summary>
        /// inData points to a marshalled LSC_PLUGIN_CTRL; the output arrays are written in place,
        /// so they must be allocated first: one element each for shift and centres, and 96 for
        /// pOutput once InitGrid has run.
        /// </summary>
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern int DoCalibrationLSC(
            IntPtr handle,
            IntPtr    inData,
            string pStrFileName,
            byte[] pRatioTable,
            byte[]  pOutIntervalShift,
            UInt16[] pOutCenterX,
            UInt16[] pOutCenterY,
            UInt16[] pOBC,
            UInt16[] pOutput
        );

        /// <summary>
        /// Closes a handle from DoCalibration_CreateHandle; GenTable_Click calls it after reading
        /// the data buffer.
        /// </summary>
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern void DoCalibration_ReleaseHandle(IntPtr handle);

        #endregion

        #region Member variables

        /// <summary>
        /// Null when the parameterless constructor is used; each device path checks it before use.
        /// </summary>
        private IQComm m_IQComm;

        /// <summary>
        /// Stored by the connected constructor.
        /// </summary>
        private ApiVersion apiVersion;

        /// <summary>
        /// Selects the USB, UART or default send and receive calls; copied once from the IQComm in
        /// the constructor.
        /// </summary>
        private CONNECT_MODE m_ConnectMode;

        /// <summary>
        /// Starting folder of the raw image open dialog.
        /// </summary>
        private string m_workFolder = Application.StartupPath;
        /// <summary>
        /// Path of the last raw image; it stays empty until one is opened, and most edit handlers
        /// re-enable GenTable only when it is not empty.
        /// </summary>
        private string m_strFileName = "";

        /// <summary>
        /// Pixel under the cursor in unzoomed image coordinates, updated on every mouse move over
        /// the image.
        /// </summary>
        private Point m_ImagePos = new Point(0, 0);
        // Mouse Down Point - Left Click
        private Point m_mouseDownPoint = new Point(0, 0);
        // Image Start Point - Current Zoom Ratio
        private Point m_imageCurrentStartPoint = new Point(0, 0);
        // Image Start Point - Original Zoom Ratio (100%)
        private Point m_imageOriginalStartPoint = new Point(0, 0);

        /// <summary>
        /// Holds the raw format in m_RawType, which GenTable_Click reads for size, clip, CFA and
        /// decompression fields.
        /// </summary>
        private RawImage gRawImage = new RawImage();
        /// <summary>
        /// Set only when the image is processed without demosaicing; it keeps its earlier value
        /// otherwise.
        /// </summary>
        public UInt16[] gBayerArray;
        /// <summary>
        /// Set only when the image is processed with demosaicing.
        /// </summary>
        public UInt16[,] gRGBArray;

        // Image - Original Zoom Ratio
        private Bitmap m_bmpImage = null;
        // Image - Current Zoom Ratio
        private Bitmap m_bmpZoomImage = null;
        // Image - Original Image is Zoom in/out At least One Time
        private Bitmap m_bmpOriginalImage = null;
        /// <summary>
        /// Percent of original size; 100 means one screen pixel per image pixel.
        /// </summary>
        private int m_nZoomRatio = 100;

        /// <summary>
        /// True between a right button press and release; while set, mouse moves pan the image.
        /// </summary>
        private bool m_isMouseMove = false;

        private ChipID m_chipID = ChipID.I5;
        /// <summary>
        /// Filled by GetCalibrateLibChipInfoID in GenTable_Click and passed as uChipID; without an
        /// IQComm the I3 value here is what gets passed.
        /// </summary>
        private CHIP_INFO_ID m_chipInfoID = CHIP_INFO_ID.I3;

        /// <summary>
        /// API identifiers looked up by name in InitGrid; they stay 0 when no IQComm was given.
        /// </summary>
        private Int16 APIID_GetOBC = 0;
        private Int16 APIID_GetLSC = 0;
        private Int16 APIID_GetApplyLSC = 0;

        #endregion

        #region LSC parameters

        //Output Ratio table
        private UInt16[] Output = new UInt16[1];

        //Ratio Table
        private byte[] RatioTable = new byte[27];

        //OBC
        private UInt16[] OBC = new UInt16[CALI_OBC_CHANNEL_NUM];
        /// <summary>
        /// Colour temperature for each table slot; the load handler sets 3000, 4000 and 6500, and
        /// GenTable_Click overwrites the slot it fills with CT.
        /// </summary>
        private UInt16[] CT_t = new UInt16[CT_NUMBER_MAX];

        /// <summary>
        /// 0 or 1 from the LSCResult check box, passed as uDumpLSCResult.
        /// </summary>
        private byte LSCResult = 0;

        /// <summary>
        /// Accepted range 1..TableSize; the default matches the text box's initial "21".
        /// </summary>
        private byte SegmentLength = 21;

        /// <summary>
        /// 0 or 1 from AutoSearchCenter, passed as uAutoSearchCenter.
        /// </summary>
        private byte AutoCenter = 0;

        /// <summary>
        /// Accepted range 0..3, passed as uInOrientation.
        /// </summary>
        private byte InOrientation = 0;

        /// <summary>
        /// 0 or 1 from the Ratio Table check box; the ratio grid can only be edited while this is
        /// 1.
        /// </summary>
        private byte RatioTableAdvEn = 0;
        /// <summary>
        /// Accepted range 0..25600; the default matches the text box's "400".
        /// </summary>
        private UInt16 Ratio_Threshold = 400;

        /// <summary>
        /// 0 or 1 from Dump Data, passed as uDumpCaliData.
        /// </summary>
        private byte Dump_clip_image = 0;
        /// <summary>
        /// Passed as uShowDebugInfo.
        /// </summary>
        private byte DebugLSCInfo = 1;

        /// <summary>
        /// Passed as uIntervalShift; the shift reported by the calculation comes back in
        /// OutputIntervalShift instead.
        /// </summary>
        private byte IntervalShift = 0;

        /// <summary>
        /// Single-element buffers the calculation writes into; ApplyLSCToAPI copies them into
        /// 596-byte packets.
        /// </summary>
        private UInt16[] OutputCenterX = new UInt16[1];
        private UInt16[] OutputCenterY = new UInt16[1];
        private byte[] OutputIntervalShift = new byte[1];

        /// <summary>
        /// Tables for all three colour temperature slots, channel-major: index = channel x 96 +
        /// slot x 32 + entry. Example: G (channel 1), slot 2, entry 5 sits at 96 + 64 + 5 = 165.
        /// </summary>
        private UInt16[] Output_t = new UInt16[3 * TableSize * 3];
        /// <summary>
        /// Opens the chosen .data file inside CaliApply_Click.
        /// </summary>
        private BinaryReader binaryReader = null;
        /// <summary>
        /// Contents of the .data file, read on the UI thread in CaliApply_Click and sent later by
        /// CaliApplyLSCToData.
        /// </summary>
        private byte[] arSendData = null;
        private int nSendDataLength = 0;

        /// <summary>
        /// Size and bytes of result item 3 from the last GenTable_Click; RawImageCaliApplyLSCToData
        /// sends them.
        /// </summary>
        private int m_pDataSize = 0;
        byte[] m_pData = null;

        /// <summary>
        /// When 1, a disconnected IQComm still leaves the parameter panels enabled at load.
        /// </summary>
        private byte Offline = 0;

        /// <summary>
        /// 0 or 1 from Keep Cali Data, passed as uKeepCaliData; GenTable_Click reads the check box
        /// itself to decide whether other Output_t slots are kept.
        /// </summary>
        private byte KeepCali = 0;

        #endregion

        /// <summary>
        /// Defaults 960 and 540 are set on load; the accepted range is 0 up to the raw width or
        /// height.
        /// </summary>
        private UInt16 InputCenterX;
        private UInt16 InputCenterY;
        /// <summary>
        /// Combo box index 0..2 for R, G and B.
        /// </summary>
        private byte ShowTableIndex = 0;
        /// <summary>
        /// Colour temperature of the table being calculated, 1..20000, passed as
        /// u2ColorTemperature.
        /// </summary>
        private UInt16 CT;
        /// <summary>
        /// Slot in Output_t that the next calculation fills and that the device writes target,
        /// 0..CTNum-1.
        /// </summary>
        private byte CTIndex = 0; //first color temp.
        /// <summary>
        /// When true, the collected Debug_log text is shown in message boxes.
        /// </summary>
        private bool DebugLogEn = false;
        private string Debug_log;
        const Boolean CHECK_CONNECT_STATUS = true;

        public FormJaldeBexCalibrationLSC()
        {
            // Without an IQComm the API IDs stay 0 and the apply buttons report a disconnected
            // status.
            InitializeComponent();

            // Wheel zoom is wired to the form here.
            this.MouseWheel += new MouseEventHandler(FormRAWAnalyzer_MouseWheel);

            this.Text = RAW_FORM_NAME;

            OpenRawImageButton.Enabled = true;
            SetRawFormatButton.Enabled = true;
        }
        public FormJaldeBexCalibrationLSC(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            // Keeps the device link, chip ID and API version; InitGrid later uses the link and
            // chip ID to look up API IDs.
            InitializeComponent();
            m_IQComm = iqcomm;
            m_chipID = id;
            m_ConnectMode = iqcomm.ConnectMode;
            apiVersion = version;
        }

        public static bool IsUInt16Numeric(string TextBoxValue, ref UInt16 numeric)
        {
            // Converts text to UInt16 and reports success; on failure numeric keeps its previous
            // value. Example: "70000" overflows and "12.5" is not a whole number, so both return
            // false.
            try
            {
                // Convert.ToUInt16 throws for text that is not a whole number in 0..65535, and the
                // catch turns that into false.
                numeric = Convert.ToUInt16(TextBoxValue);
                return true;

            }
            catch
            {
                return false;
            }
        }

        // Open an Image File
        private void OpenRawImageButton_Click(object sender, EventArgs e)
        {
            // Lets the user pick an image; on OK it loads the file and resets the buttons so a
            // table must be generated before any apply.
            OpenFileDialog openFilediag = new OpenFileDialog();

            openFilediag.Title = "Select an Image File";
            // One filter entry covering all three pattern lists.
            openFilediag.Filter = "Image Files (" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" + IMAGE_PPM_EXT + ")|" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" + IMAGE_PPM_EXT;
            openFilediag.InitialDirectory = m_workFolder;

            if (openFilediag.ShowDialog() == DialogResult.OK)
            {
                m_strFileName = openFilediag.FileName;

                OpenImageFile(m_strFileName);

                // A new image has no table yet, so only generation is allowed; the apply buttons
                // wait for GenTable_Click.
                GenTable.Enabled = true;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
        }

        public void OpenImageFile(String strFileName)
        {
            // Loads a raw file into gRawImage, turns it into a bitmap and shows it at the fitting
            // zoom; other file types are ignored.
            string _Extension;

            _Extension = Path.GetExtension(strFileName);
            // The extension is lower-cased before the substring test, so ".RAW" matches "*.raw".
            if (_Extension != "" && IMAGE_RAW_EXT.Contains(_Extension.ToLower()))
            {
                // Dispose residual bitmap file.
                if (m_bmpImage != null)
                {
                    m_bmpImage.Dispose();
                    m_bmpImage = null;
                    System.GC.Collect();
                }

                // Dispose residual bitmap file.
                if (m_bmpOriginalImage != null)
                {
                    m_bmpOriginalImage.Dispose();
                    m_bmpOriginalImage = null;
                    System.GC.Collect();
                }

                // A new image starts at 100% with no pan; ImageShow may then swap in the fitting
                // ratio.
                m_nZoomRatio = 100;
                ResetImagePosition();

                gRawImage.OpenFile(strFileName);
                // Reuses the current demosaicing choice, so toggling that box only needs a reload.
                ImageProcessRaw(DemosaicingCheckBox.Checked);

                ImageShow(m_bmpImage);
            }
        }

        public void ImageProcessRaw(Boolean IsApplyDM)
        {
            // OB and then WB are applied to the raw data, then a Bayer-view or a demosaiced RGB
            // bitmap is built and becomes m_bmpImage.
            gRawImage.ApplyOB();

            gRawImage.ApplyWB();

            if (!IsApplyDM)
            {
                gRawImage.BayerArrayToBitmap();

                m_bmpImage = gRawImage.GetBmpBayerArray();

                gBayerArray = gRawImage.GetBayerArray();
            }
            else
            {
                gRawImage.ApplyEZDM();

                gRawImage.RGBArrayToBitmap();

                m_bmpImage = gRawImage.GetBmpRGBArray();

                gRGBArray = gRawImage.GetRGBArray();
            }

            // Only set when null; OpenImageFile clears it first, so each opened file gets its own
            // original. The cast copies the reference, so both fields point at one Bitmap.
            if (m_bmpOriginalImage == null)
                m_bmpOriginalImage = (Bitmap)m_bmpImage;
        }
        public void ImageShow(Bitmap BmpFile)
        {
            // The box gets the bitmap first because DisplayImage_Zoom returns -1 while the box has
            // no image; the zoom step then replaces it with the scaled copy.
            ShowImagePictureBox.Image = BmpFile;

            if (AutomaticZoomCheckBox.Checked)
            {
                m_nZoomRatio = AutomaticZoomImage();
            }
            DisplayImage_Zoom(m_nZoomRatio);

            UpdateStatusInfo();
        }

        //full screen
        private int AutomaticZoomImage()
        {
            // Computes the zoom in percent that fits the whole image in the box. Example: 1920 x
            // 1080 into 1080 x 396 gives min(0.5625, 0.3667) x 100 = 36.
            int m_nTmpZoomRatio = m_nZoomRatio;

            // A zero-sized box keeps the current ratio.
            if ((m_bmpOriginalImage != null) &&
                (ShowImagePictureBox.Width != 0) && (ShowImagePictureBox.Height != 0))
            {
                int w1 = m_bmpOriginalImage.Width;
                int h1 = m_bmpOriginalImage.Height;
                int w2 = ShowImagePictureBox.Width;
                int h2 = ShowImagePictureBox.Height;

                float widthRatio = (float)((float)w2 / (float)w1);
                float heightRatio = (float)((float)h2 / (float)h1);

                // Truncates toward zero; a box tiny against the image can give 0, which
                // DisplayImage_Zoom rejects with -1.
                m_nTmpZoomRatio = (int)((Math.Min(widthRatio, heightRatio)) * 100);
            }

            // Pan offsets belong to the old size, so they are cleared when the ratio changes.
            if (m_nTmpZoomRatio != m_nZoomRatio)
            {
                // Reset Image Position
                ResetImagePosition();
            }

            return m_nTmpZoomRatio;
        }

        private void DemosaicingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The bitmap is rebuilt from the file, so the demosaicing switch only takes effect
            // through a reload.
            if (m_strFileName != "")
            {
                OpenImageFile(m_strFileName);
            }

        }

        private void AutomaticZoomCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bmpImage != null)
            {
                // Reset Image Size
                ImageShow(m_bmpImage);
            }
        }

        private void FormJaldeBexCalibrationLSC_Resize(object sender, EventArgs e)
        {
            // Minimized is skipped; maximize and restore refit the image to the new box size.
            if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Normal)
            {
                if (m_bmpImage != null)
                {
                    // Reset Image Size
                    ImageShow(m_bmpImage);
                }
            }

        }

        private void ShowImagePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button starts panning.
            if (e.Button == MouseButtons.Right)
            {
                // Save Mouse Point
                m_mouseDownPoint = this.ShowImagePictureBox.PointToClient(Cursor.Position);

                m_isMouseMove = true;
            }
        }

        private void ShowImagePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // End Flag
                m_isMouseMove = false;
            }
        }

        private void ShowImagePictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Pans while the right button is held and, on every move, maps the cursor back to
            // unzoomed image coordinates.
            if (m_bmpOriginalImage != null && ShowImagePictureBox.Image != null)
            {
                // Move Image
                if (m_isMouseMove == true)
                {
                    // No panning happens when the zoomed image fits inside the box in both
                    // directions.
                    if (((ShowImagePictureBox.Image.Width > ShowImagePictureBox.Width) ||
                         (ShowImagePictureBox.Image.Height > ShowImagePictureBox.Height)))
                    {
                        // Moves the view opposite to the drag, scaled by zoom. Example: at 200%,
                        // dragging from x 100 to x 90 adds (100 - 90) x 2 = 20 to the start point.
                        this.m_imageCurrentStartPoint.X += (m_mouseDownPoint.X - e.X) * m_nZoomRatio / 100;
                        this.m_imageCurrentStartPoint.Y += (m_mouseDownPoint.Y - e.Y) * m_nZoomRatio / 100;

                        // Keeps the view from starting left of or above the image.
                        if (m_imageCurrentStartPoint.X < 0)
                            m_imageCurrentStartPoint.X = 0;

                        if (m_imageCurrentStartPoint.Y < 0)
                            m_imageCurrentStartPoint.Y = 0;

                        // Example: a 2000-pixel-wide zoomed image in a 1080-pixel box stops X at
                        // 2000 - 1080 - 1 = 919.
                        if (ShowImagePictureBox.Image.Width > ShowImagePictureBox.Width)
                            if (m_imageCurrentStartPoint.X >= ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width)
                                m_imageCurrentStartPoint.X = ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width - 1;

                        if (ShowImagePictureBox.Image.Height > ShowImagePictureBox.Height)
                            if (m_imageCurrentStartPoint.Y >= ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height)
                                m_imageCurrentStartPoint.Y = ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height - 1;
                    }

                    Console.Write("Start Point = ({0},{1}); Mouse Move Point = ({2},{3},{4},{5})\n", m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, m_mouseDownPoint.X, m_mouseDownPoint.Y, e.X, e.Y);

                    // The next move measures from here, so each event adds only the latest step.
                    m_mouseDownPoint.X = e.X;
                    m_mouseDownPoint.Y = e.Y;

                    // Repaints so ShowImagePictureBox_Paint draws from the new start point.
                    this.Refresh();
                }

                // Adds 0.5 before truncating to round. Example: start 200 and cursor 100 at 200%
                // give 300 / 2.0 + 0.5 = 150.5, so 150.
                m_ImagePos.X = ((int)((m_imageCurrentStartPoint.X + e.X) / (m_nZoomRatio / 100.0) + 0.5));
                m_ImagePos.Y = ((int)((m_imageCurrentStartPoint.Y + e.Y) / (m_nZoomRatio / 100.0) + 0.5));

                // Keeps the unzoomed start so DisplayImage_Zoom can show the same spot at another
                // ratio.
                m_imageOriginalStartPoint.X = ((int)(m_imageCurrentStartPoint.X / (m_nZoomRatio / 100.0) + 0.5));
                m_imageOriginalStartPoint.Y = ((int)(m_imageCurrentStartPoint.Y / (m_nZoomRatio / 100.0) + 0.5));

                // Update Status
                UpdateStatusInfo();
            }
        }

        private int GetZoomStep(bool isIncrease)
        {
            // Picks the zoom step for the current ratio: 5 up to 50%, 10 up to 100%, 25 up to
            // 200%, then 50.
            int nStep = 0;

            m_nZoomRatio = m_nZoomRatio * 5 / 5;

            // Zooming out uses <= and zooming in uses <, so the steps mirror at each boundary.
            // Example: from 100, in adds 25 to reach 125 and out subtracts 10 to reach 90; from
            // 125, out subtracts 25 back to 100.
            if (isIncrease == false)
            {
                if (m_nZoomRatio <= 50)
                    nStep = 5;
                else if (m_nZoomRatio <= 100)
                    nStep = 10;
                else if (m_nZoomRatio <= 200)
                    nStep = 25;
                else
                    nStep = 50;
            }
            else
            {
                if (m_nZoomRatio < 50)
                    nStep = 5;
                else if (m_nZoomRatio < 100)
                    nStep = 10;
                else if (m_nZoomRatio < 200)
                    nStep = 25;
                else
                    nStep = 50;
            }

            return nStep;
        }

        public int ZoomIn()
        {
            // Raises the ratio by one step, caps it at 600, and returns the 0 or -1 from
            // DisplayImage_Zoom.
            int nZoomStep = 0;
            int nErrAlgorithm = 0;
            nZoomStep = GetZoomStep(true);

            m_nZoomRatio += nZoomStep;

            if (m_nZoomRatio > IMAGE_ZOOM_MAX)
                m_nZoomRatio = IMAGE_ZOOM_MAX;

            nErrAlgorithm = DisplayImage_Zoom(m_nZoomRatio);

            return nErrAlgorithm;
        }

        public int ZoomOut()
        {
            // Lowers the ratio by one step with a floor of 25. Example: 30 - 5 = 25; at 25 the
            // next step gives 20, which is raised back to 25.
            int nZoomStep = 0;
            int nErrAlgorithm = 0;

            nZoomStep = GetZoomStep(false);

            m_nZoomRatio -= nZoomStep;

            if (m_nZoomRatio < IMAGE_ZOOM_MIM)
                m_nZoomRatio = IMAGE_ZOOM_MIM;

            nErrAlgorithm = DisplayImage_Zoom(m_nZoomRatio);

            return nErrAlgorithm;
        }

        private void FormRAWAnalyzer_MouseWheel(object sender, MouseEventArgs e)
        {
            int nZrr = 0;

            // A zero delta counts as zoom in.
            if (e.Delta >= 0)
            {
                nZrr = ZoomIn();
            }
            else if (e.Delta < 0)
            {
                nZrr = ZoomOut();
            }

            // If Err Algorithm, Change Zoom Rate.
            if (nZrr == 0)
            {
                UpdateStatusInfo();
            }
        }
        private void ResetImagePosition()
        {
            // Zeroes pointer, pan and image position so the next draw starts at the top-left
            // corner.
            if (m_ImagePos.X != 0 || m_ImagePos.Y != 0)
                m_ImagePos = new Point(0, 0);

            if (m_mouseDownPoint.X != 0 || m_mouseDownPoint.Y != 0)
                m_mouseDownPoint = new Point(0, 0);

            if (m_imageCurrentStartPoint.X != 0 || m_imageCurrentStartPoint.Y != 0)
                m_imageCurrentStartPoint = new Point(0, 0);

            if (m_imageOriginalStartPoint.X != 0 || m_imageOriginalStartPoint.Y != 0)
                m_imageOriginalStartPoint = new Point(0, 0);
        }

        public int DisplayImage_Zoom(int nZoomRatio)
        {
            // Rebuilds m_bmpZoomImage at nZoomRatio percent of the original and shows it; returns
            // -1 with no original, no box image, a ratio of 0 or less, or a drawing failure, and 0
            // otherwise.
            int nWidth = 0, nHeight = 0;
            int nErrAlgorithm = 0;

            if ((m_bmpOriginalImage == null) || (nZoomRatio <= 0) || (ShowImagePictureBox.Image == null))
                return -1;

            try
            {
                // The unzoomed start point is scaled by the new ratio so the view stays on the
                // same image area. Example: original start 150 at 200% becomes 300.
                if (m_bmpOriginalImage.Width > 0 && m_bmpOriginalImage.Height > 0 && ShowImagePictureBox.Image.Size.Width > 0 && ShowImagePictureBox.Image.Height > 0)
                {
                    // Re-calculate Current Start Point
                    m_imageCurrentStartPoint.X = (int)(m_imageOriginalStartPoint.X * nZoomRatio / 100.0);
                    m_imageCurrentStartPoint.Y = (int)(m_imageOriginalStartPoint.Y * nZoomRatio / 100.0);

                    // Calculate Image Size.
                    nWidth = (int)(m_bmpOriginalImage.Width * nZoomRatio / 100f);
                    // Sizes are truncated. Example: 1920 x 1080 at 36% gives 691 x 388.
                    nHeight = (int)(m_bmpOriginalImage.Height * nZoomRatio / 100f);

                    // Reset Start Point if Image smaller than Display
                    if ((nWidth < ShowImagePictureBox.Width) || (nHeight < ShowImagePictureBox.Height))
                    {
                        // Pan is dropped when the image no longer covers the box in either
                        // direction.
                        if (m_imageCurrentStartPoint.X != 0 || m_imageCurrentStartPoint.Y != 0)
                        {
                            ResetImagePosition();
                        }
                    }

                    // Create Image. The previous zoom is released once the new one is shown.
                    Bitmap bmpPreviousZoom = m_bmpZoomImage;
                    // A width or height of 0 makes the Bitmap constructor throw, which the catch
                    // reports as a zoom failure.
                    m_bmpZoomImage = new Bitmap(nWidth, nHeight);

                    using (Graphics m_Graphics = Graphics.FromImage(m_bmpZoomImage))
                    {
                        ImageAttributes imgAttrib = new ImageAttributes();
                        // Mirrors pixels past the source edge when sampling, so the outer row and
                        // column of the scaled image are not blended with empty pixels.
                        imgAttrib.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                        m_Graphics.Clear(Color.White);
                        // Nearest neighbour copies each raw pixel as a solid block instead of
                        // mixing neighbouring Bayer samples.
                        m_Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                        // Main Drawing Code ...
                        m_Graphics.DrawImage(m_bmpOriginalImage,
                            new Rectangle(0, 0, nWidth, nHeight),
                            0, 0, m_bmpOriginalImage.Width, m_bmpOriginalImage.Height,
                            GraphicsUnit.Pixel, imgAttrib);
                    }

                    // The old bitmap is released only after the box holds the new one, so the box
                    // never paints a disposed image.
                    ShowImagePictureBox.Image = m_bmpZoomImage;
                    if (bmpPreviousZoom != null)
                        bmpPreviousZoom.Dispose();
                    this.Refresh();

                    Console.Write("DisplayImage_Zoom(), (x,y,w,h) = ({0},{1},{2},{3})\n", m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, nWidth, nHeight);
                }

                // Written only when no exception was thrown.
                m_nZoomRatio = nZoomRatio;
            }
            catch (Exception _errMsg)
            {
                MessageBox.Show("Zoom Fail!!" + Environment.NewLine + _errMsg.ToString());
                nErrAlgorithm = -1;
            }

            return nErrAlgorithm;
        }
        private void UpdateStatusInfo()
        {
            // Returns at once; callers still invoke it after each view change.
            return;
        }

        /// <summary>
        /// The PictureBox has already drawn Image at its origin when this runs; the code below
        /// clears that and draws the panned view, but only while the start point leaves room to
        /// scroll in at least one direction, otherwise the box's own drawing stays.
        /// </summary>
        private void ShowImagePictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (ShowImagePictureBox.Image != null)
            {
                // Check Zoom Area.
                if (m_imageCurrentStartPoint.X >= 0 && m_imageCurrentStartPoint.Y >= 0 &&
                    (m_imageCurrentStartPoint.X < ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width ||
                    m_imageCurrentStartPoint.Y < ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height))
                {
                    // If Image smaller than PictureBox.
                    if (ShowImagePictureBox.Image.Size.Width < ShowImagePictureBox.Width ||
                        ShowImagePictureBox.Image.Size.Height < ShowImagePictureBox.Height)
                    {
                        ResetImagePosition();
                    }

                    // Get Graphics
                    Graphics _displayScreen = e.Graphics;
                    // Clearing first removes the unpanned drawing the box made from Image.
                    _displayScreen.Clear(Color.White);

                    // Refresh PictureBox.
                    RectangleF RectTemp = new RectangleF(m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, ShowImagePictureBox.Width, ShowImagePictureBox.Height);
                    GraphicsUnit gUnit = GraphicsUnit.Pixel;

                    // Copies a box-sized rectangle starting at the pan offset to the box origin,
                    // which is how panning becomes visible.
                    _displayScreen.DrawImage(
                      m_bmpZoomImage,
                      0,  // Pixel X
                      0,  // Pixel Y
                      RectTemp,
                      gUnit);

                    Console.Write("ShowImagePictureBox_Paint(), (x,y,w,h) = ({0},{1},{2},{3})\n", m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, m_bmpZoomImage.Width, m_bmpZoomImage.Height);
                }
            }
        }

        private void SetRawFormatButton_Click(object sender, EventArgs e)
        {
            // Edits the raw format in a modal dialog: every m_RawType field goes in, and on OK
            // each comes back and the image is reloaded.
            if (gRawImage == null)
                return;

            FormRawSetting frmRawSetting = new FormRawSetting();

            frmRawSetting.RawWidth = gRawImage.m_RawType.Width;
            frmRawSetting.RawHeight = gRawImage.m_RawType.Height;

            frmRawSetting.ClipWidth = gRawImage.m_RawType.ClipWidth;
            frmRawSetting.ClipHeight = gRawImage.m_RawType.ClipHeight;
            frmRawSetting.ClipX = gRawImage.m_RawType.ClipX;
            frmRawSetting.ClipY = gRawImage.m_RawType.ClipY;

            frmRawSetting.InputRawBitWidth = gRawImage.m_RawType.InputDataBits;
            frmRawSetting.OutputRawBitWidth = gRawImage.m_RawType.OutputDataBits;

            // Pattern travels as its integer value and is cast back on OK.
            frmRawSetting.RawFormat = (int)gRawImage.m_RawType.Pattern;

            frmRawSetting.decomp_enable = gRawImage.m_RawType.decomp_enable;
            frmRawSetting.decomp_input_bits = gRawImage.m_RawType.decomp_input_bits;
            frmRawSetting.decomp_output_bits = gRawImage.m_RawType.decomp_output_bits;
            frmRawSetting.decomp_range0_f0 = gRawImage.m_RawType.decomp_range0_f0;
            frmRawSetting.decomp_range0_f1 = gRawImage.m_RawType.decomp_range0_f1;
            frmRawSetting.decomp_range0_f2 = gRawImage.m_RawType.decomp_range0_f2;
            frmRawSetting.decomp_range0 = gRawImage.m_RawType.decomp_range0;
            frmRawSetting.decomp_range1_f0 = gRawImage.m_RawType.decomp_range1_f0;
            frmRawSetting.decomp_range1_f1 = gRawImage.m_RawType.decomp_range1_f1;
            frmRawSetting.decomp_range1_f2 = gRawImage.m_RawType.decomp_range1_f2;
            frmRawSetting.decomp_range1 = gRawImage.m_RawType.decomp_range1;
            frmRawSetting.decomp_range2_f0 = gRawImage.m_RawType.decomp_range2_f0;
            frmRawSetting.decomp_range2_f1 = gRawImage.m_RawType.decomp_range2_f1;
            frmRawSetting.decomp_range2_f2 = gRawImage.m_RawType.decomp_range2_f2;
            frmRawSetting.decomp_range2 = gRawImage.m_RawType.decomp_range2;
            frmRawSetting.decomp_range3_f0 = gRawImage.m_RawType.decomp_range3_f0;
            frmRawSetting.decomp_range3_f1 = gRawImage.m_RawType.decomp_range3_f1;
            frmRawSetting.decomp_range3_f2 = gRawImage.m_RawType.decomp_range3_f2;

            frmRawSetting.ShowDialog();

            if (frmRawSetting.DialogResult == DialogResult.OK)
            {
                gRawImage.m_RawType.Width = frmRawSetting.RawWidth;
                gRawImage.m_RawType.Height = frmRawSetting.RawHeight;

                gRawImage.m_RawType.ClipWidth = frmRawSetting.ClipWidth;
                gRawImage.m_RawType.ClipHeight = frmRawSetting.ClipHeight;
                gRawImage.m_RawType.ClipX = frmRawSetting.ClipX;
                gRawImage.m_RawType.ClipY = frmRawSetting.ClipY;

                gRawImage.m_RawType.InputDataBits = frmRawSetting.InputRawBitWidth;
                gRawImage.m_RawType.OutputDataBits = frmRawSetting.OutputRawBitWidth;

                gRawImage.m_RawType.Pattern = (RAW_PATTERN)frmRawSetting.RawFormat;

                gRawImage.m_RawType.decomp_enable = frmRawSetting.decomp_enable;
                gRawImage.m_RawType.decomp_input_bits = frmRawSetting.decomp_input_bits;
                gRawImage.m_RawType.decomp_output_bits = frmRawSetting.decomp_output_bits;
                gRawImage.m_RawType.decomp_range0_f0 = frmRawSetting.decomp_range0_f0;
                gRawImage.m_RawType.decomp_range0_f1 = frmRawSetting.decomp_range0_f1;
                gRawImage.m_RawType.decomp_range0_f2 = frmRawSetting.decomp_range0_f2;
                gRawImage.m_RawType.decomp_range0 = frmRawSetting.decomp_range0;
                gRawImage.m_RawType.decomp_range1_f0 = frmRawSetting.decomp_range1_f0;
                gRawImage.m_RawType.decomp_range1_f1 = frmRawSetting.decomp_range1_f1;
                gRawImage.m_RawType.decomp_range1_f2 = frmRawSetting.decomp_range1_f2;
                gRawImage.m_RawType.decomp_range1 = frmRawSetting.decomp_range1;
                gRawImage.m_RawType.decomp_range2_f0 = frmRawSetting.decomp_range2_f0;
                gRawImage.m_RawType.decomp_range2_f1 = frmRawSetting.decomp_range2_f1;
                gRawImage.m_RawType.decomp_range2_f2 = frmRawSetting.decomp_range2_f2;
                gRawImage.m_RawType.decomp_range2 = frmRawSetting.decomp_range2;
                gRawImage.m_RawType.decomp_range3_f0 = frmRawSetting.decomp_range3_f0;
                gRawImage.m_RawType.decomp_range3_f1 = frmRawSetting.decomp_range3_f1;
                gRawImage.m_RawType.decomp_range3_f2 = frmRawSetting.decomp_range3_f2;

                // Reloading applies the new format; GenTable is re-enabled only outside Load Cali
                // Data mode.
                if (m_strFileName != "")
                {
                    OpenImageFile(m_strFileName);
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }
                // The dialog is disposed on both OK and cancel.
                frmRawSetting.Dispose();
            }
            else
            {
                frmRawSetting.Dispose();
            }
        }

        private void FormJaldeBexCalibrationLSC_Load(object sender, EventArgs e)
        {
            // InitGrid must run first: it grows Output to 96 entries and looks up APIID_GetOBC,
            // which InitOBC reads, and the table filled below reads Output.
            InitGrid();
            InitOBC();
            InitRatioTable();

            CT = 3000;
            CT_t[0] = 3000;
            CT_t[1] = 4000;
            CT_t[2] = 6500;
            InputCenterX = 960;
            InputCenterY = 540;
            CTIndex = 0;
            ShowTableIndex = 0;
            // Selecting index 0 raises ShowColorIndex_SelectedIndexChanged, which fills LSCTable
            // from Output, so Output must already hold 96 entries here.
            ShowColorIndex.SelectedIndex = 0;
            ShowColorIndex.Visible = false;
            Color_label.Visible = false;
            // Raises AutomaticZoomCheckBox_CheckedChanged, which does nothing until an image
            // exists.
            AutomaticZoomCheckBox.Checked = true;

            // CTNum starts at "1", giving an index maximum of 0, so only slot 0 can be chosen
            // until CTNum is changed.
            CTIndex_Numeric.Maximum = (Convert.ToByte(CTNum.Text)-1);
            LoadCaliData_Group.Enabled = false;
            RatioTable_DataGridView.Enabled = false;
            ApplyAll.Visible = false;
            // All 288 stored table entries start at 0.
            for (int x = 0; x < Output_t.Length; x++)
                Output_t[x] = 0;

            if (m_IQComm != null)
            {
                // Connected: nothing can be generated or applied until a raw image is opened.
                if (m_IQComm.IsConnected() == true)
                {
                    GenTable.Enabled = false;
                    btn_ApplyToCamera.Enabled = false;
                    CaliApply.Enabled = false;
                }
                else
                {
                    // Disconnected: only Offline == 1 keeps the parameter panels usable.
                    if (Offline == 1)
                    {
                        SetInitParameters.Enabled = true;
                        gbxColorWeight.Enabled = true;
                        SetLSCParameters.Enabled = true;
                    }
                    else
                    {
                        SetInitParameters.Enabled = false;
                        gbxColorWeight.Enabled = false;
                        SetLSCParameters.Enabled = false;
                        ApplyToEVB.Enabled = false;
                    }
                }
            }
            else
            {
                // Without an IQComm, generation and Cali Apply are enabled at once, and Api Apply
                // only for chip IDs at or above I3, compared by enum value.
                GenTable.Enabled = true;
                btn_ApplyToCamera.Enabled = false;

                if (m_chipID >= ChipID.I3)
                {
                    btn_ApplyToCamera.Enabled = true;
                }
                CaliApply.Enabled = true;
            }
        }

        private void InitGrid()
        {
            // Array.Resize keeps the one existing value and pads with zeros up to 3 x 32.
            Array.Resize(ref Output, 96);

            if (m_IQComm != null)
            {
                // Each ID is looked up by API name for the current chip.
                APIID_GetOBC = m_IQComm.GetApiIDValue(m_chipID, "GetOBC");
                APIID_GetLSC = m_IQComm.GetApiIDValue(m_chipID, "GetLSC");
                APIID_GetApplyLSC = m_IQComm.GetApiIDValue(m_chipID, "GetApplyLSC");
            }
        }

        private void InitOBC()
        {
            // Reads OBC values from the device when connected, then shows OBC, fetched or still
            // zero, in a one-row grid.
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected() == true)
                {
                    byte[] myCmd = null;

                    if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                    {
                        m_IQComm.ReceiveUsbApiPacket(APIID_GetOBC, out myCmd);
                    }

                    else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                    {
                        m_IQComm.ReceiveUartApiPacket(APIID_GetOBC, out myCmd);
                    }

                    else
                    {
                        m_IQComm.ReceiveApiPacket(APIID_GetOBC, out myCmd);
                    }
                    if (myCmd != null)
                    {

                        // Only bytes 144 to 151 of the packet are decoded: they land at
                        // Tape[8..15] and become four UInt16 values in machine byte order, so the
                        // packet must be at least 152 bytes. Example: bytes 0x40, 0x00 at 144 give
                        // OBC[0] = 64 on a little-endian machine.
                        byte[] Tape = new byte[16];
                        Array.Copy(myCmd, 0, Tape, 0, 8);
                        Array.Copy(myCmd, 144, Tape, 8, 8);
                        OBC[0] = BitConverter.ToUInt16(Tape, 8);
                        OBC[1] = BitConverter.ToUInt16(Tape, 10);
                        OBC[2] = BitConverter.ToUInt16(Tape, 12);
                        OBC[3] = BitConverter.ToUInt16(Tape, 14);
                    }
                }
            }

            // Each cell assignment raises dataGridViewOBC_CellValueChanged, which stores the same
            // value back into OBC; with no file loaded it changes no buttons.
            dataGridViewOBC.ColumnCount = 4;
            dataGridViewOBC.RowCount = 1;
            for (int y = 0; y < dataGridViewOBC.Rows[0].Cells.Count; y++)
            {
                dataGridViewOBC.Rows[0].Cells[y].Value = OBC[y];
            }
        }

        private void InitRatioTable()
        {
            // Resets all 27 ratio bytes to 100 and shows them as 3 rows of 9.
            for (int x = 0; x < RatioTable.Length; x++)
            {
                RatioTable[x] = 100;
            }

            RatioTable_DataGridView.ColumnCount = 9;
            RatioTable_DataGridView.RowCount = 3;
            foreach (DataGridViewRow row in RatioTable_DataGridView.Rows)
            {
                // Splits the grid's client height evenly. Example: a client height of 93 gives (93
                // - 3) / 3 = 30 per row.
                row.Height = (RatioTable_DataGridView.ClientRectangle.Height - 3) / RatioTable_DataGridView.RowCount;
            }
            for (int y = 0; y < RatioTable_DataGridView.RowCount; y++)
            {
                for (int x = 0; x < RatioTable_DataGridView.Rows[y].Cells.Count; x++)
                {
                    // Each assignment goes through RatioTable_CellValueChanged, which writes 100
                    // back into RatioTable.
                    RatioTable_DataGridView.Rows[y].Cells[x].Value = 100;
                }
            }
        }
        private void RatioTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Validates a typed ratio and stores it at row x 9 + column. Example: row 2, column 4
            // is RatioTable[22].
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridViewCell cell = RatioTable_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                
                try
                {
                    int nRatioTable = Convert.ToInt32(cell.Value);
                    if (nRatioTable >= 0 && nRatioTable <= 255)
                        RatioTable[e.RowIndex * RatioTable_DataGridView.ColumnCount + e.ColumnIndex] = (byte)nRatioTable;
                    else
                    {
                        MessageBox.Show("RatioTable is out of bound (range: 0~255).");
                        // Restoring the stored value raises this handler again; that value is in
                        // range, so the second pass only stores it.
                        cell.Value = RatioTable[e.RowIndex * RatioTable_DataGridView.ColumnCount + e.ColumnIndex];
                    }
                }
                catch
                {
                    // Text that is not a number makes Convert.ToInt32 throw, so the cell gets its
                    // stored value back.
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = RatioTable[e.RowIndex * RatioTable_DataGridView.ColumnCount + e.ColumnIndex];
                }

                // Any change makes a new table possible, but only with a raw file loaded and
                // outside Load Cali Data mode.
                if (m_strFileName != "")
                {
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }
            }
        }
        private void dataGridViewOBC_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Same validation for the one-row OBC grid; with a single row the index is the column,
            // 0..3.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridViewCell cell = dataGridViewOBC.Rows[e.RowIndex].Cells[e.ColumnIndex];

                try
                {
                    int nOBC = Convert.ToInt32(cell.Value);
                    if (nOBC >= 0 && nOBC <= 65535)
                        OBC[e.RowIndex * dataGridViewOBC.ColumnCount + e.ColumnIndex] = (UInt16)nOBC;
                    else
                    {
                        MessageBox.Show("OBC is out of bound (range: 0~65535).");
                        cell.Value = OBC[e.RowIndex * dataGridViewOBC.ColumnCount + e.ColumnIndex];
                    }
                }
                catch
                {
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = OBC[e.RowIndex * dataGridViewOBC.ColumnCount + e.ColumnIndex];
                }

                if (m_strFileName != "")
                {
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }
            }
        }

        private void InputCenterX_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Every key press disables GenTable and only Enter validates the text, so a half-typed
            // centre cannot reach a calculation.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                // The upper bound is the raw width from the current raw format. Text that is no
                // number is out of bound too.
                double nInputCenterX;
                // The text parses as double and then truncates. Example: "960.7" stores 960.
                bool isNumeric = double.TryParse(InputCenterX_TextBox.Text, out nInputCenterX);

                // The upper bound is the raw width from the current format, inclusive.
                if (isNumeric && nInputCenterX >= 0 && nInputCenterX <= gRawImage.m_RawType.Width)
                    InputCenterX = (UInt16)nInputCenterX;
                else
                {
                    // Invalid text is replaced by the last accepted value.
                    InputCenterX_TextBox.Text = Convert.ToString(InputCenterX);
                    MessageBox.Show("InputCenterX is out of bound (range: 0~" + gRawImage.m_RawType.Width + ").");
                }

                if (m_strFileName != "")
                {
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }

            }

        }

        private void InputCenterY_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Same Enter-only check for the vertical centre against the raw height.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                double nInputCenterY;
                bool isNumeric = double.TryParse(InputCenterY_TextBox.Text, out nInputCenterY);

                if (isNumeric && nInputCenterY >= 0 && nInputCenterY <= gRawImage.m_RawType.Height)
                    InputCenterY = (UInt16)nInputCenterY;
                else
                {
                    InputCenterY_TextBox.Text = Convert.ToString(InputCenterY);
                    MessageBox.Show("InputCenterY is out of bound (range: 1~" + gRawImage.m_RawType.Height + ").");
                }

                if (m_strFileName != "")
                {
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }

            }

        }

        private void ColorTempture_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter-only check of the colour temperature against 1..20000.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                double nCT;
                bool isNumeric = double.TryParse(CT_TextBox.Text, out nCT);

                if (isNumeric && nCT >= 1 && nCT <= 20000)
                    CT = (UInt16)nCT;
                else
                {
                    CT_TextBox.Text = Convert.ToString(CT);
                    MessageBox.Show("ColorTemperature is out of bound (range: 1~20000).");
                }

                if (m_strFileName != "")
                {
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }

            }

        }
        private void CTIndex_ValueChanged(object sender, EventArgs e)
        {
            // Loads the chosen slot from Output_t into Output and redraws. For slot k, entry i of
            // R, G and B comes from 32k + i, 96 + 32k + i and 192 + 32k + i. Example: slot 1,
            // entry 0 reads indices 32, 128 and 224.
            CTIndex = (byte)CTIndex_Numeric.Value;

            if (m_strFileName != "")
            {
                if (LoadCaliData.Checked == false)
                {
                    GenTable.Enabled = true;
                }
            }

            // The three branches cover the designer maximum of 2.
            if (CTIndex_Numeric.Value == 0)
            {
                for (int i = 0; i < 32; i++)
                {
                    Output[i] = Output_t[i];
                    Output[i + 32] = Output_t[i + 3 * 32];
                    Output[i + 2 * 32] = Output_t[i + 2 * 3 * 32];
                }
                // Setting the text does not run ColorTempture_PreviewKeyDown, so the stored CT is
                // used as is.
                CT = CT_t[0];
                CT_TextBox.Text = Convert.ToString(CT);
            }
            else if (CTIndex_Numeric.Value == 1)
            {
                for (int i = 0; i < 32; i++)
                {
                    Output[i] = Output_t[i + 32];
                    Output[i + 32] = Output_t[i + 32 + 3 * 32];
                    Output[i + 2 * 32] = Output_t[i + 32 + 2 * 3 * 32];
                }
                CT = CT_t[1];
                CT_TextBox.Text = Convert.ToString(CT);
            }
            else if(CTIndex_Numeric.Value == 2)
            {
                for (int i = 0; i < 32; i++)
                {
                    Output[i] = Output_t[i + 64];
                    Output[i + 32] = Output_t[i + 64 + 3 * 32];
                    Output[i + 2 * 32] = Output_t[i + 64 + 2 * 3 * 32];
                }
                CT = CT_t[2];
                CT_TextBox.Text = Convert.ToString(CT);
            }


            // ShowLSCTable runs first because DrawRGBChart takes its Y range from the table cells.
            ShowLSCTable();
            DrawRGBChart(Output);
        }
        private void ShowColorIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowTableIndex = (byte)ShowColorIndex.SelectedIndex;
            ShowLSCTable();
        }

        private void LSCTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Validates an edited table cell and stores it at Output[32 x row + column]. Example:
            // row 1, column 5 is Output[37].
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {

                DataGridViewCell cell = LSCTable.Rows[e.RowIndex].Cells[e.ColumnIndex];
                switch (m_chipID)
                {
                    // I2 and I3 tables take 0..255; IDs at or above I5 take 0..1023.
                    case ChipID.I2:
                    case ChipID.I3:
                        try
                        {
                            int nLSC = Convert.ToInt32(cell.Value);
                            if (nLSC >= 0 && nLSC <= 255)
                            {
                                Output[32*e.RowIndex + e.ColumnIndex] = (UInt16)nLSC;
                            }
                            else
                            {
                                MessageBox.Show("LSC is out of bound (range: 0~255).");
                                // Restoring raises this handler again with the stored value, which
                                // passes the range check.
                                cell.Value = Output[32 * e.RowIndex + e.ColumnIndex];
                            }
                        }
                        catch
                        {
                            MessageBox.Show("The value must be a non-negative integer.");
                            cell.Value = Output[32 * e.RowIndex + e.ColumnIndex];
                        }
                        break;
                    default:
                        if ((int)m_chipID >= (int)ChipID.I5)
                        {
                            try
                            {
                                int nLSC = Convert.ToInt32(cell.Value);
                                if (nLSC >= 0 && nLSC <= 1023)
                                {
                                    Output[32 * e.RowIndex + e.ColumnIndex] = (UInt16)nLSC;
                                }
                                else
                                {
                                    MessageBox.Show("LSC is out of bound (range: 0~1023).");
                                    cell.Value = Output[32 * e.RowIndex + e.ColumnIndex];
                                }
                            }
                            catch
                            {
                                MessageBox.Show("The value must be a non-negative integer.");
                                cell.Value = Output[32 * e.RowIndex + e.ColumnIndex];
                            }
                        }
                        break;
                }
               
                if (m_strFileName != "")
                {
                    if (LoadCaliData.Checked == false)
                    {
                        GenTable.Enabled = true;
                    }
                }
            }
            // The chart is drawn from Output with its Y range from the cells, then ShowLSCTable
            // rewrites every cell from Output.
            DrawRGBChart(Output);
            ShowLSCTable();
        }

        private void DebugLog_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DebugLogEn = DebugLog_CheckBox.Checked;

            if (m_strFileName != "")
            {
                if (LoadCaliData.Checked == false)
                {
                    GenTable.Enabled = true;
                }
            }

        }

        private int Clamp(int i)
        {
            // Limits a colour channel to 0..255.
            if(i < 0)
                return 0;
            else if(i> 255)
                return 0xFF;
            else return i;
        }


        // H[0-360], S[0-1.0], V[0-1.0]
        public void HsvToRgb(double h, double S, double V, out int r, out int g, out int b)
        {
            // Hue is wrapped into [0, 360) first. Example: -30 becomes 330 and 400 becomes 40.
            double H = h;
            while (H < 0) { H += 360; };
            while (H >= 360) { H -= 360; };
            double R, G, B;
            // Zero value gives black and zero saturation gives grey at V, both before any hue
            // maths.
            if (V <= 0)
            { R = G = B = 0; }
            else if (S <= 0)
            {
                R = G = B = V;
            }
            else
            {
                // hf picks one of six 60-degree sectors and f is the position inside it. Example:
                // H 90, S 1, V 1 give i 1 and f 0.5, so R 0.5, G 1, B 0, which becomes (127, 255,
                // 0).
                double hf = H / 60.0;
                int i = (int)Math.Floor(hf);
                double f = hf - i;
                double pv = V * (1 - S);
                double qv = V * (1 - S * f);
                double tv = V * (1 - S * (1 - f));
                switch (i)
                {

                    case 0:
                        R = V;
                        G = tv;
                        B = pv;
                        break;
                    case 1:
                        R = qv;
                        G = V;
                        B = pv;
                        break;
                    case 2:
                        R = pv;
                        G = V;
                        B = tv;
                        break;
                    case 3:
                        R = pv;
                        G = qv;
                        B = V;
                        break;
                    case 4:
                        R = tv;
                        G = pv;
                        B = V;
                        break;
                    case 5:
                        R = V;
                        G = pv;
                        B = qv;
                        break;
                    // Cases 6 and -1 give the same colours as sectors 0 and 5.
                    case 6:
                        R = V;
                        G = tv;
                        B = pv;
                        break;
                    case -1:
                        R = V;
                        G = pv;
                        B = qv;
                        break;
                    default:
                        R = G = B = V;
                        break;
                }
            }
            // Scales 0..1 to 0..255, truncates, then clamps.
            r = Clamp((int)(R * 255.0));
            g = Clamp((int)(G * 255.0));
            b = Clamp((int)(B * 255.0));
        }


        private void ShowLSCTable()
        {
            // Filling the cells must not run the edit handler, which redraws the table again.
            LSCTable.CellValueChanged -= LSCTable_CellValueChanged;
            // 9 + 23 = 32, one column per TableSize entry.
            LSCTable.ColumnCount = CALI_LSC_RATIO_CHANNEL_SIZE+23;
            LSCTable.RowCount = 3;
            double nNoramlize = 0;
            // The colour scale maximum follows the table precision: 255 for I2 and I3, and 1023
            // for I3A and above.
            switch (m_chipID)
            {
                case ChipID.I2:
                case ChipID.I3:
                    labelMax.Text = "255";
                    labelMid.Text = "127";
                    nNoramlize = 255;
                    break;
                default:
                    if ((int)m_chipID >= (int)ChipID.I3A)
                    {
                        labelMax.Text = "1023";
                        labelMid.Text = "511";
                        nNoramlize = 1023;
                    }
                    break;
            }
            int r;
            int g;
            int b;
            double H;
            // Fixed row height of 29 pixels.
            foreach (DataGridViewRow row in LSCTable.Rows)
            {
                row.Height = 29;
            }
            LSCTable.Rows[0].HeaderCell.Value = "R";
            LSCTable.Rows[1].HeaderCell.Value = "G";
            LSCTable.Rows[2].HeaderCell.Value = "B";
            LSCTable.RowHeadersVisible = true;

            LSCTable.Columns[0].HeaderCell.Value = "0";
            LSCTable.Columns[1].HeaderCell.Value = "1";
            LSCTable.Columns[2].HeaderCell.Value = "2";
            LSCTable.Columns[3].HeaderCell.Value = "3";
            LSCTable.Columns[4].HeaderCell.Value = "4";
            LSCTable.Columns[5].HeaderCell.Value = "5";
            LSCTable.Columns[6].HeaderCell.Value = "6";
            LSCTable.Columns[7].HeaderCell.Value = "7";
            LSCTable.Columns[8].HeaderCell.Value = "8";
            LSCTable.Columns[9].HeaderCell.Value = "9";
            LSCTable.Columns[10].HeaderCell.Value = "10";
            LSCTable.Columns[11].HeaderCell.Value = "11";
            LSCTable.Columns[12].HeaderCell.Value = "12";
            LSCTable.Columns[13].HeaderCell.Value = "13";
            LSCTable.Columns[14].HeaderCell.Value = "14";
            LSCTable.Columns[15].HeaderCell.Value = "15";
            LSCTable.Columns[16].HeaderCell.Value = "16";
            LSCTable.Columns[17].HeaderCell.Value = "17";
            LSCTable.Columns[18].HeaderCell.Value = "18";
            LSCTable.Columns[19].HeaderCell.Value = "19";
            LSCTable.Columns[20].HeaderCell.Value = "20";
            LSCTable.Columns[21].HeaderCell.Value = "21";
            LSCTable.Columns[22].HeaderCell.Value = "22";
            LSCTable.Columns[23].HeaderCell.Value = "23";
            LSCTable.Columns[24].HeaderCell.Value = "24";
            LSCTable.Columns[25].HeaderCell.Value = "25";
            LSCTable.Columns[26].HeaderCell.Value = "26";
            LSCTable.Columns[27].HeaderCell.Value = "27";
            LSCTable.Columns[28].HeaderCell.Value = "28";
            LSCTable.Columns[29].HeaderCell.Value = "29";
            LSCTable.Columns[30].HeaderCell.Value = "30";
            LSCTable.Columns[31].HeaderCell.Value = "31";
            LSCTable.ColumnHeadersVisible = true;

            // Row c, column x shows Output[c x 32 + x].
            for (var x = 0; x < TableSize; x++)
            {
                LSCTable.Rows[0].Cells[x].Value = Output[x];
            }
            for (var x = 0; x < TableSize; x++)
            {
                LSCTable.Rows[1].Cells[x].Value = Output[TableSize + x];
            }
            for (var x = 0; x < TableSize; x++)
            {
                LSCTable.Rows[2].Cells[x].Value = Output[2*TableSize + x];
            }
            // Hue is 360 x value / maximum. Example: 512 of 1023 gives about 180.2 degrees,
            // coloured (0, 254, 255).
            for (int i = 0; i < LSCTable.RowCount; i++)
            {
                for (int j = 0; j < LSCTable.ColumnCount; j++)
                {
                    // Cells were set from UInt16 values above, so their text parses as Int32.
                    double H2 = Int32.Parse(LSCTable.Rows[i].Cells[j].Value.ToString());
                    H2 = (360.0 * H2) / nNoramlize;
                    HsvToRgb((double)H2, (double)1.0, (double)1.0, out r, out g, out b);
                    LSCTable.Rows[i].Cells[j].Style.BackColor = Color.FromArgb(r,g,b);
                }
            }
            // Re-attached once per call, matching the removal at the top, so the handler stays
            // subscribed exactly once.
            LSCTable.CellValueChanged += LSCTable_CellValueChanged;
        }
        #region Show Ratio Table or Map
        private void ShowLSC_CheckedChanged(object sender, EventArgs e)
        {
            // Switches between the image and the table view; LSCTable and the picture box sit at
            // the same location.
            if (checkBox_ShowTable.Checked == true)
            {
                ShowImagePictureBox.Visible = false;
                LSCTable.Visible = true;
                // The colour panel stays visible in both states; only its scale labels follow the
                // check box.
                panelForColor.Visible = true;
                labelMin.Visible = true;
                labelMid.Visible = true;
                labelMax.Visible = true;
                RGBChart.Visible = true;

                // Paints the hue strip that goes with the table colours.
                panelForColor_Generate();
            }
            else
            {
                ShowImagePictureBox.Visible = true;
                LSCTable.Visible = false;
                panelForColor.Visible = true;
                labelMin.Visible = false;
                labelMid.Visible = false;
                labelMax.Visible = false;
                RGBChart.Visible = false;

                panelForColor_Clear();

            }
        }

        private void panelForColor_Generate()
        {
            // Draws 360 one-degree hue strips, each 10 x 20 pixels, on the form surface from the
            // panel's X position at y 122. Drawing through CreateGraphics is not kept, which is
            // why panelForColor_Paint calls this again.
            Graphics graphics = this.CreateGraphics();
            int r;
            int g;
            int b;
            double H;
            Color color;
            for (int i = 0; i < 360; i++)
            {
                Rectangle coordinate = new Rectangle(panelForColor.Location.X + i, 122, 10, 20);
                H = (double)i;
                HsvToRgb((double)i, (double)1.0, (double)1.0, out r, out g, out b);
                SolidBrush brushb = new SolidBrush(Color.FromArgb(r, g, b));
                graphics.FillRectangle(brushb, coordinate);
            }
        }
        private void panelForColor_Clear()
        {
            // Overwrites the same 360 strips with white.
            Graphics graphics = this.CreateGraphics();
            int r;
            int g;
            int b;
            for (int i = 0; i < 360; i++)
            {
                Rectangle coordinate = new Rectangle(panelForColor.Location.X + i, 122, 10, 20);
                r = g = b = 255;
                SolidBrush brushb = new SolidBrush(Color.FromArgb(r, g, b));
                graphics.FillRectangle(brushb, coordinate);
            }
        }

        private void panelForColor_Paint(object sender, PaintEventArgs e)
        {
            // Repaints the strip or its white cover whenever the panel repaints.
            if(checkBox_ShowTable.Checked == true)
                panelForColor_Generate();
            else
                panelForColor_Clear();
        }

        #endregion

        private void GenTable_Click(object sender, EventArgs e)
        {
            // Runs the LSC calculation on the loaded raw file with the current parameters, stores
            // the result in Output and in an Output_t slot, then redraws and enables the apply
            // buttons.
            string strChipName;
            string strFileName;
            // Output is cleared so the library writes into a zeroed 96-entry buffer.
            for (int x = 0; x < Output.Length; x++)
                Output[x] = 0;

            strChipName = "";
            // The library opens the raw file by path itself.
            strFileName = m_strFileName;
            // Without an IQComm the chip name stays empty and m_chipInfoID keeps its current
            // value.
            if (m_IQComm != null)
            {
                strChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.Upper);
                m_IQComm.GetCalibrateLibChipInfoID(m_chipID, ref m_chipInfoID);
            }
            try
            {
                var handle = DoCalibration_CreateHandle();
                int ret = 0;

                LSC_PLUGIN_CTRL structObjPluginCtrl = new LSC_PLUGIN_CTRL();

                structObjPluginCtrl.uChipID = (byte)m_chipInfoID;
                structObjPluginCtrl.uTableSize = TableSize;
                structObjPluginCtrl.uSegmentLength = SegmentLength;
                structObjPluginCtrl.uInOrientation = InOrientation;
                structObjPluginCtrl.uCfaType = (byte)gRawImage.m_RawType.Pattern;
                structObjPluginCtrl.uCfaPrecision = (byte)gRawImage.m_RawType.InputDataBits;
                // CTNum text that is not a byte throws here and lands in the catch.
                structObjPluginCtrl.uCTNumber = Convert.ToByte(CTNum.Text);
                // Slot index for the result, the same one used when storing into Output_t below.
                structObjPluginCtrl.uTargetId = Convert.ToByte(CTIndex_Numeric.Value);
                structObjPluginCtrl.uIntervalShift = IntervalShift;
                structObjPluginCtrl.uDumpLSCResult = LSCResult;
                structObjPluginCtrl.uRatioTableAdvEn = RatioTableAdvEn;

                structObjPluginCtrl.uDumpCaliData = Dump_clip_image;
                structObjPluginCtrl.uKeepCaliData = KeepCali;
                structObjPluginCtrl.uAutoSearchCenter = AutoCenter;
                structObjPluginCtrl.uShowDebugInfo = DebugLSCInfo;
                structObjPluginCtrl.uDecomp_enable = gRawImage.m_RawType.decomp_enable;
                structObjPluginCtrl.uDecomp_input_bits = gRawImage.m_RawType.decomp_input_bits;
                structObjPluginCtrl.uDecomp_output_bits = gRawImage.m_RawType.decomp_output_bits;

                structObjPluginCtrl.u2InputCenterX = InputCenterX;
                structObjPluginCtrl.u2InputCenterY = InputCenterY;
                structObjPluginCtrl.u2RatioThreshold = Ratio_Threshold;
                // Width, height and clip values are cast to 16 bits for the struct.
                structObjPluginCtrl.u2ImageWidth = (UInt16)(gRawImage.m_RawType.Width);
                structObjPluginCtrl.u2ImageHeight = (UInt16)(gRawImage.m_RawType.Height);
                structObjPluginCtrl.u2ImageClipX = (UInt16)gRawImage.m_RawType.ClipX;
                structObjPluginCtrl.u2ImageClipY = (UInt16)gRawImage.m_RawType.ClipY;
                structObjPluginCtrl.u2ImageClipWidth = (UInt16)gRawImage.m_RawType.ClipWidth;
                structObjPluginCtrl.u2ImageClipHeight = (UInt16)gRawImage.m_RawType.ClipHeight;
                structObjPluginCtrl.u2ColorTemperature = CT;

                structObjPluginCtrl.u2Decomp_range0_f0 = (UInt16)gRawImage.m_RawType.decomp_range0_f0;
                structObjPluginCtrl.u2Decomp_range0_f1 = (UInt16)gRawImage.m_RawType.decomp_range0_f1;
                structObjPluginCtrl.u2Decomp_range0_f2 = (UInt16)gRawImage.m_RawType.decomp_range0_f2;
                structObjPluginCtrl.u2Decomp_range0 = (UInt16)gRawImage.m_RawType.decomp_range0;
                structObjPluginCtrl.u2Decomp_range1_f0 = (UInt16)gRawImage.m_RawType.decomp_range1_f0;
                structObjPluginCtrl.u2Decomp_range1_f1 = (UInt16)gRawImage.m_RawType.decomp_range1_f1;
                structObjPluginCtrl.u2Decomp_range1_f2 = (UInt16)gRawImage.m_RawType.decomp_range1_f2;
                structObjPluginCtrl.u2Decomp_range1 = (UInt16)gRawImage.m_RawType.decomp_range1;
                structObjPluginCtrl.u2Decomp_range2_f0 = (UInt16)gRawImage.m_RawType.decomp_range2_f0;
                structObjPluginCtrl.u2Decomp_range2_f1 = (UInt16)gRawImage.m_RawType.decomp_range2_f1;
                structObjPluginCtrl.u2Decomp_range2_f2 = (UInt16)gRawImage.m_RawType.decomp_range2_f2;
                structObjPluginCtrl.u2Decomp_range2 = (UInt16)gRawImage.m_RawType.decomp_range2;
                structObjPluginCtrl.u2Decomp_range3_f0 = (UInt16)gRawImage.m_RawType.decomp_range3_f0;
                structObjPluginCtrl.u2Decomp_range3_f1 = (UInt16)gRawImage.m_RawType.decomp_range3_f1;
                structObjPluginCtrl.u2Decomp_range3_f2 = (UInt16)gRawImage.m_RawType.decomp_range3_f2;

                // The log is always built; it is shown only when Debug Log is checked.
                Debug_log = "ChipName = " + strChipName + ",ChipID = " + structObjPluginCtrl.uChipID + "\n";
                Debug_log += "TableSize = " + structObjPluginCtrl.uTableSize + ",SegmentLength = " + structObjPluginCtrl.uSegmentLength + "\n";
                Debug_log += "AutoCenter = " + structObjPluginCtrl.uAutoSearchCenter + ",InputOrientation = " + structObjPluginCtrl.uInOrientation + "\n";
                Debug_log += "InputCenterX = " + structObjPluginCtrl.u2InputCenterX + ", InputCenterY = " + structObjPluginCtrl.u2InputCenterY + "\n";
                Debug_log += "RatioTable[0] = " + RatioTable[0] + ", RatioTable[1] = " + RatioTable[1] + ", RatioTable[2] = " + RatioTable[2] + "\n";
                Debug_log += "OBC_R = " + OBC[0] + ", OBC_GR = " + OBC[1] + ", OBC_GB = " + OBC[2] + ", OBC_B = " + OBC[3] + "\n";
                Debug_log += "FileName = " + strFileName + "\n";
                Debug_log += "Raw_Width = " + structObjPluginCtrl.u2ImageWidth + ", Raw_Height = " + structObjPluginCtrl.u2ImageHeight + "\n";
                Debug_log += "Clip_Width = " + structObjPluginCtrl.u2ImageClipWidth + ", Clip_Height = " + structObjPluginCtrl.u2ImageClipHeight + "\n";
                Debug_log += "Clip_X = " + structObjPluginCtrl.u2ImageClipX + ", Clip_Y = " + structObjPluginCtrl.u2ImageClipY + "\n";
                Debug_log += "RatioTable_Adv_Enable = " + structObjPluginCtrl.uRatioTableAdvEn + "Ratio_Threshold = " + structObjPluginCtrl.u2RatioThreshold + "\n";
                Debug_log += "Raw_CFA_Type = " + structObjPluginCtrl.uCfaType + ", Raw_Bit = " + structObjPluginCtrl.uCfaPrecision + "\n";
                Debug_log += "ColorTemperature = " + structObjPluginCtrl.u2ColorTemperature + "\n";
                if (DebugLogEn == true)
                    MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);


                // Copies the struct into unmanaged memory because the import takes a pointer.
                IntPtr pIn = Marshal.AllocHGlobal(Marshal.SizeOf(structObjPluginCtrl));
                Marshal.StructureToPtr(structObjPluginCtrl, pIn, true);

                DoCalibration_SettingParam(handle, true);
                // RatioTable and OBC go in as they stand; OutputIntervalShift, OutputCenterX,
                // OutputCenterY and Output come back filled.
                ret = DoCalibrationLSC(handle, pIn, strFileName, RatioTable, OutputIntervalShift, OutputCenterX, OutputCenterY, OBC, Output);

                // A non-zero result is only printed; the steps below still run and store whatever
                // Output holds.
                Console.WriteLine("DoCalibrationLSC - Result = {0}", (ret == 0) ? "SUCCESS" : "FAIL");

                // The buffer is sized from m_pDataSize whether or not this call succeeded, and
                // filled only when it did.
                ret = DoCalibrationGetDataSize(handle, 3, ref m_pDataSize);
                m_pData = new byte[m_pDataSize];
                if (ret == 0)
                {
                    ret = DoCalibrationGetDataBuffer(handle, 3, m_pDataSize, m_pData);
                }

                DoCalibration_ReleaseHandle(handle);
                KeepCaliData.Enabled = true;
            }
            catch (Exception ex)
            {
                // A failed run stores no table and enables no apply.
                Console.WriteLine("{0}", ex);
                MessageBox.Show("LSC calibration fail!!" + Environment.NewLine + ex.Message);
                return;
            }


            // With Keep Cali Data only the chosen slot changes in Output_t and CT_t. Example: slot
            // 2 fills R 64..95, G 160..191 and B 256..287.
            if (KeepCaliData.Checked == true)
            {
                int nCTindex;
                nCTindex = Convert.ToInt32(CTIndex_Numeric.Value);

                for (int i = 0; i < 32; i++)
                {                   
                    Output_t[32 * nCTindex + i] = Output[i];
                    
                    Output_t[(32 * nCTindex) + (32 * 3 * 1) + i] = Output[i + 32];
                    
                    Output_t[(32 * nCTindex) + (32 * 3 * 2) + i] = Output[i + 64];

                }

                CT_t[nCTindex] = CT;
            }
            else
            {
                // Otherwise every slot up to the index maximum is rewritten: the chosen one gets
                // the new table and the others become 0. Example: CTNum 3 and index 1 zero slots 0
                // and 2. Slots above the maximum keep their data.
                for (int i = 0; i <= CTIndex_Numeric.Maximum; i++)
                {
                    if (i == Convert.ToInt32(CTIndex_Numeric.Value))
                    {
                        for (int j = 0; j < 32; j++)
                        {
                            Output_t[32 * i + j] = Output[j];
                            Output_t[32 * i + (32 * 3 * 1) + j] = Output[j + 32];
                            Output_t[32 * i + (32 * 3 * 2) + j] = Output[j + 64];
                        }
                        CT_t[i] = CT;

                    }
                    else
                    {
                        for (int j = 0; j < 32; j++)
                        {
                            Output_t[32 * i + j] = 0;
                            Output_t[32 * i + (32 * 3 * 1) + j] = 0;
                            Output_t[32 * i + (32 * 3 * 2) + j] = 0;
                        }
                    }
                }
            }

            // Table first, then chart, since DrawRGBChart reads its Y range from the cells.
            ShowLSCTable();
            DrawRGBChart(Output);

            // Api Apply is off for I2 and on for IDs at or above I3; other IDs leave it as it was.
            switch (m_chipID)
            {
                case ChipID.I2:
                    btn_ApplyToCamera.Enabled = false;
                    break;
                default:
                    if ((int)m_chipID >= (int)ChipID.I3)
                    {
                        btn_ApplyToCamera.Enabled = true;
                    }
                    break;
            }
            CaliApply.Enabled = true;
            KeepCaliData.Enabled = true;
        }

        private void ApplyLSCToAPI(object obj)
        {
            // Runs from the IQComm task queue: reads the device's LSC packet, writes tables into
            // it and sends it back. The packet length picks the layout: 300 bytes hold one byte
            // per entry, 596 bytes hold centre, shift and two bytes per entry.
            byte[] myCmd = null;
            byte[] byOut;
            int nDest = 0;
            IQ_CMD_RESPONSE_S result;
            string ChipName = "";

            ChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.Upper);

            if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
            {
                m_IQComm.ReceiveUsbApiPacket(APIID_GetLSC, out myCmd);
            }

            else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
            {
                m_IQComm.ReceiveUartApiPacket(APIID_GetLSC, out myCmd);
            }

            else
            {
                m_IQComm.ReceiveApiPacket(APIID_GetLSC, out myCmd);
            }

            // 300 = 12 header bytes + 288 table bytes.
            if (myCmd.Length == 300)
            {
                if (ApplyAll.Checked == true)
                {
                    Debug_log = "ChipName = " + ChipName + "\n";
                    Debug_log += "LSC api includes Shading table.\n";
                    // The packet holds one byte per entry, in the same channel-major order as
                    // Output_t: 3 channels x 3 colour temperatures x 32 entries.
                    nDest = 12;
                    // The (byte) cast keeps only the low 8 bits. Example: 300 is written as 44.
                    for (int n = 0; n < 3 * 3 * TableSize; n++)
                    {
                        myCmd[nDest + n] = (byte)Output_t[n]; //R,G,Bchannel的矩陣轉換成1Dimension
                    }

                    if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                    {
                        result = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                    {
                        result = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else
                    {
                        result = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    if (result.ResCode != RES_CODE_TYPE.RES_CODE_SUCCESS)
                        MessageBox.Show("Send api error!");
                }
                else
                {
                    Debug_log = "ChipName = " + ChipName + "\n";
                    Debug_log += "LSC api includes Shading table.\n";
                    // Each 96-byte channel block is written starting 32 * CTIndex bytes in, one
                    // byte per entry. Example: CTIndex 1 starts the R copy at byte 12 + 32 = 44.
                    nDest = 12 + CTIndex * 32;
                    // Example: CTIndex 2 puts B at bytes 12 + 64 + 192 = 268 through 299, the last
                    // byte of the packet.
                    for (byte count = 0; count < 3; count++)
                    {
                        for (int i = 0; i < TableSize; i++)
                        {
                            myCmd[nDest + i] = (byte)Output[TableSize * count + i]; //R,G,Bchannel的矩陣轉換成1Dimension
                        }
                        nDest += 96;
                    }

                    if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                    {
                        result = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                    {
                        result = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else
                    {
                        result = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    if (result.ResCode != RES_CODE_TYPE.RES_CODE_SUCCESS)
                        MessageBox.Show("Send api error!");
                }
            }

            else if (myCmd.Length == 596)
            {
                if (ApplyAll.Checked == true)
                {
                    Debug_log = "ChipName = " + ChipName + "\n";
                    Debug_log += "LSC api includes InputCenterX, InputCenterY, Shift info and Shading table.\n";
                    Debug_log += "OutputCenterX = " + OutputCenterX[0] + ", OutputCenterY = " + OutputCenterY[0] + "\n";
                    Debug_log += "Shift = " + OutputIntervalShift[0] + "\n";
                    // Centre X at 12, centre Y at 14, shift byte at 16, then the table from 18
                    // plus 64 bytes per slot.
                    nDest = 12;
                    // BlockCopy counts bytes, so 2 bytes are one UInt16 in machine byte order.
                    Buffer.BlockCopy(OutputCenterX, 0, myCmd, nDest, 2);
                    nDest += 2;
                    Buffer.BlockCopy(OutputCenterY, 0, myCmd, nDest, 2);
                    nDest += 2;
                    Buffer.BlockCopy(OutputIntervalShift, 0, myCmd, nDest, 1);
                    // Example: CTIndex 1 gives 16 + 2 + 64 = 82.
                    nDest += 2 + CTIndex * TableSize * 2;
                    for (byte count = 0; count < 3; count++)
                    {
                        // Offsets are in bytes: 192 is one 96-entry channel block of Output_t and
                        // TableSize x 2 = 64 bytes is one slot. Example: CTIndex 1 reads G from
                        // source bytes 256..319, entries 128..159.
                        Buffer.BlockCopy(Output_t, 192 * count + CTIndex * TableSize * 2, myCmd, nDest, TableSize * 2); //R,G,Bchannel的矩陣轉換成1Dimension
                        // Moves to the next channel block in the packet.
                        nDest += 192;
                    }

                    if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                    {
                        result = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                    {
                        result = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else
                    {
                        result = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    if (result.ResCode != RES_CODE_TYPE.RES_CODE_SUCCESS)
                        MessageBox.Show("Send api error!");
                }
                else
                {
                    Debug_log = "ChipName = " + ChipName + "\n";
                    Debug_log += "LSC api includes InputCenterX, InputCenterY, Shift info and Shading table.\n";
                    Debug_log += "OutputCenterX = " + OutputCenterX[0] + ", OutputCenterY = " + OutputCenterY[0] + "\n";
                    Debug_log += "Shift = " + OutputIntervalShift[0] + "\n";
                    // Same byte layout as the branch above.
                    nDest = 12;
                    Buffer.BlockCopy(OutputCenterX, 0, myCmd, nDest, 2);
                    nDest += 2;
                    Buffer.BlockCopy(OutputCenterY, 0, myCmd, nDest, 2);
                    nDest += 2;
                    Buffer.BlockCopy(OutputIntervalShift, 0, myCmd, nDest, 1);
                    nDest += 2 + CTIndex * TableSize * 2;
                    for (byte count = 0; count < 3; count++)
                    {
                        Buffer.BlockCopy(Output_t, 192 * count + CTIndex * TableSize * 2, myCmd, nDest, TableSize * 2); //R,G,Bchannel的矩陣轉換成1Dimension
                        nDest += 192;
                    }

                    
                    if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                    {
                        result = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                    {
                        result = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    else
                    {
                        result = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                    }

                    if (result.ResCode != RES_CODE_TYPE.RES_CODE_SUCCESS)
                        MessageBox.Show("Send api error!");
                }
            }

            else
            {
                // Other lengths write nothing to the device.
                Debug_log = "ChipName = " + ChipName + "\n";
                Debug_log += "LSC api structure mismatch.";
                MessageBox.Show("LSC api structure mismatch.");

            }

            if (DebugLogEn == true)
                MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        private void CaliApplyLSCToData(object obj)
        {
            //table For iq_user_data_cmd_packet
            Int16 iqCmdID = (Int16)obj;
            // Sends the chosen .data file after an 8-byte header: the API ID in 2 bytes, the value
            // 1 in 2 bytes and 4 zero bytes. Example: a 1000-byte file makes a 1008-byte packet.
            byte[] myCmd = new byte[8 + nSendDataLength];
            byte[] byOut;
            int nDest = 0;
            IQ_CMD_RESPONSE_S result;
            string ChipName = "";

            ChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.Upper);

            if (myCmd.Length == 8 + nSendDataLength)
            {
                Debug_log = "ChipName = " + ChipName + "\n";
                Debug_log += "LSC api includes only shading table.\n\n";
                if (DebugLogEn == true)
                    MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                // GetBytes of an Int16 gives 2 bytes in machine order.
                byOut = BitConverter.GetBytes(iqCmdID);
                Buffer.BlockCopy(byOut, 0, myCmd, nDest, 2);
                nDest += 2;
                // GetBytes(1) yields the 4 bytes of an int; only the first 2 are copied, 01 00 on
                // a little-endian machine.
                byOut = BitConverter.GetBytes(1);
                Buffer.BlockCopy(byOut, 0, myCmd, nDest, 2);
                nDest += 2;
                byOut = BitConverter.GetBytes(0);
                Buffer.BlockCopy(byOut, 0, myCmd, nDest, 4);
                nDest += 4;
                // arSendData and nSendDataLength were set in CaliApply_Click before this was
                // queued.
                Buffer.BlockCopy(arSendData, 0, myCmd, nDest, nSendDataLength);

                if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                {
                    result = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                }

                else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                {
                    result = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                }

                else
                {
                    result = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                }

                if (result.ResCode != RES_CODE_TYPE.RES_CODE_SUCCESS)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + ChipName + "\n";
                Debug_log += "LSC api structure mismatch.";
                MessageBox.Show("LSC api structure mismatch.");
            }

            if (DebugLogEn == true)
                MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        private void RawImageCaliApplyLSCToData(object obj)
        {
            //table For iq_user_data_cmd_packet
            Int16 iqCmdID = (Int16)obj;
            // Same header and send as CaliApplyLSCToData, with the payload taken from m_pData;
            // m_pDataSize is 0 until a calculation has run, giving an 8-byte packet.
            byte[] myCmd = new byte[8 + m_pDataSize];
            byte[] byOut = new byte[8];
            int nDest = 0;
            IQ_CMD_RESPONSE_S result;
            string ChipName = "";

            ChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.Upper);

            if (myCmd.Length == 8 + m_pDataSize)
            {
                Debug_log = "ChipName = " + ChipName + "\n";
                Debug_log += "LSC api includes only shading table.\n\n";
                if (DebugLogEn == true)
                    MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                byOut = BitConverter.GetBytes(iqCmdID);
                Buffer.BlockCopy(byOut, 0, myCmd, nDest, 2);
                nDest += 2;
                byOut = BitConverter.GetBytes(1);
                Buffer.BlockCopy(byOut, 0, myCmd, nDest, 2);
                nDest += 2;
                byOut = BitConverter.GetBytes(0);
                Buffer.BlockCopy(byOut, 0, myCmd, nDest, 4);
                nDest += 4;
                Buffer.BlockCopy(m_pData, 0, myCmd, nDest, m_pDataSize);

                if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_USB)
                {
                    result = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                }

                else if (m_ConnectMode == CONNECT_MODE.E_CONNECT_MODE_UART)
                {
                    result = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                }

                else
                {
                    result = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.E_WRITE, myCmd, myCmd.Length);
                }

                if (result.ResCode != RES_CODE_TYPE.RES_CODE_SUCCESS)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + ChipName + "\n";
                Debug_log += "LSC api structure mismatch.";
                MessageBox.Show("LSC api structure mismatch.");
            }

            if (DebugLogEn == true)
                MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        private void btn_ApplyToCamera_Click(object sender, EventArgs e)
        {

            // Queues ApplyLSCToAPI on the device task queue for chip IDs at or above I2.
            if (m_IQComm != null)
            {
               
                if (m_IQComm.IsConnected() == true)
                {
                    if (m_chipID >= ChipID.I2)
                    {
                        // Only queued here; the packet work and its message boxes come later from
                        // the queue.
                        m_IQComm.updateTaskQueue(ApplyLSCToAPI, null);
                    }
                    else
                    {
                        MessageBox.Show("Not support!!");
                    }
                    
                }
                else
                {
                    MessageBox.Show("[Apply LSC Table To EVB] - Please check the EVB connect status.");
                }

                
                // All three actions are disabled after an attempt; another table needs an edit or
                // a reopen to re-enable GenTable.
                GenTable.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
            else
            {
                MessageBox.Show("[Apply LSC Table To EVB] - Current EVB status is disconnect.");
            }
        }

        private void LSCTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void ShowImagePictureBox_Click(object sender, EventArgs e)
        {

        }

        private void InputCenterX_label_Click(object sender, EventArgs e)
        {

        }

        private void InputCenterY_label_Click(object sender, EventArgs e)
        {

        }

        private void RatioTable_DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        private void RatioTable_Enable_CheckedChanged(object sender, EventArgs e)
        {
            // Sets RatioTableAdvEn and unlocks or locks the ratio grid with it.
            if (RatioTable_Enable.Checked)
            {
                RatioTableAdvEn = 1;
                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
                RatioTable_DataGridView.Enabled= true;
            }
            else
            {
                RatioTableAdvEn = 0;
                RatioTable_DataGridView.Enabled = false;
            }
        }

        private void labelMin_Click(object sender, EventArgs e)
        {

        }

        private void CT_TextBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void RGBChart_Click(object sender, EventArgs e)
        {

        }
        
        public void DrawRGBChart(UInt16[] RatioTableColor)
        {
            // Plots three 32-point lines from RatioTableColor at offsets 0, 32 and 64.
            System.Windows.Forms.DataVisualization.Charting.Series R = RGBChart.Series[0];
            System.Windows.Forms.DataVisualization.Charting.Series G = RGBChart.Series[1];
            System.Windows.Forms.DataVisualization.Charting.Series B = RGBChart.Series[2];
            System.Windows.Forms.DataVisualization.Charting.ChartArea area = RGBChart.ChartAreas[0];

            // Shadows the constant with the same value.
            int TableSize = 32;
            int i = 0;
            int j = 0;
            UInt16 maxValue = 0;

            R.Points.Clear();
            G.Points.Clear();
            B.Points.Clear();

            area.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;

            area.AxisX.LabelStyle.Format = "";
            area.AxisY.LabelStyle.Format = "";

            area.AxisY.LabelStyle.IsEndLabelVisible = true;

            area.AxisX.Interval = 1;  
            area.AxisX.Minimum = 0;
            area.AxisX.Maximum = 31; 

            // The Y maximum comes from LSCTable cells, not from RatioTableColor, so the table must
            // be filled first. Example: a largest cell of 1000 gives an axis of 0..1010.
            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < TableSize; j++)
                {
                    if (Convert.ToUInt16(LSCTable.Rows[i].Cells[j].Value) > maxValue)
                    {
                        maxValue = Convert.ToUInt16(LSCTable.Rows[i].Cells[j].Value);
                    }
                }
            }
            area.AxisY.Minimum = 0;
            area.AxisY.Maximum = maxValue + 10;

            for (int n = 0; n < TableSize; n++)
            {
                R.Points.AddXY(n, RatioTableColor[n]);
            }
            for (int n = 0; n < TableSize; n++)
            {
                G.Points.AddXY(n, RatioTableColor[n+32]);
            }
            for (int n = 0; n < TableSize; n++)
            {
                B.Points.AddXY(n, RatioTableColor[n+64]);
            }

        }

        private void SetRawParameters_Enter(object sender, EventArgs e)
        {

        }

        private void ApplyAll_CheckedChanged(object sender, EventArgs e)
        {
            if (m_strFileName != "")
            {
                if (LoadCaliData.Checked == false)
                {
                    GenTable.Enabled = true;
                }
            }
        }
        private void CaliApply_Click(object sender, EventArgs e)
        {

            // Sends either a chosen .data file or the item from the last calculation to the
            // device, then disables the action buttons.
            if (m_IQComm != null)
            {

                if (m_IQComm.IsConnected() == true)
                {
                    if (m_chipID >= ChipID.I2)
                    {
                        if (LoadCaliData.Checked == true)
                        {
                            //transform bin to byte[]
                            if (!File.Exists(FilePathTextBox.Text))
                            {
                                // The prompt text put in by InitializeButtonStatus names no file,
                                // so it also stops here.
                                MessageBox.Show("[Apply LSC Table To EVB] - Please select the Cali file.");
                                return;
                            }
                            // The whole file is read on the UI thread, so the queued send only
                            // uses arSendData.
                            binaryReader = new BinaryReader(File.Open(FilePathTextBox.Text, FileMode.Open, FileAccess.Read));
                            nSendDataLength = (int)binaryReader.BaseStream.Length;
                            arSendData = binaryReader.ReadBytes(nSendDataLength);
                            // APIID_GetApplyLSC is an Int16, so it boxes as Int16 and the
                            // (Int16)obj unboxing in the handler succeeds.
                            m_IQComm.updateTaskQueue(CaliApplyLSCToData, APIID_GetApplyLSC);
                            // Closing right after queuing is possible because the bytes are
                            // already in arSendData.
                            binaryReader.Dispose();
                            binaryReader.Close();
                        }
                        else
                        {
                            // Sends m_pData, which a prior GenTable_Click fills.
                            m_IQComm.updateTaskQueue(RawImageCaliApplyLSCToData, APIID_GetApplyLSC);
                        }
                        
                    }
                    else
                    {
                        MessageBox.Show("Not support!!");
                    }
                    
                }
                else
                {
                    MessageBox.Show("[Apply LSC Table To EVB] - Please check the EVB connect status.");
                }


                GenTable.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
            else
            {
                MessageBox.Show("[Apply LSC Table To EVB] - Current EVB status is disconnect.");
            }
        }

        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {
            // Declare a OpenFileDialog
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

            // Set global variables's intialDirectory.
            openFileDialog1.InitialDirectory = Application.StartupPath;

            // Filiter extension data
            openFileDialog1.Filter = "Data. file (*.data)|*.data";

            // The dialog opens only while Load Cali Data is checked.
            if (LoadCaliData.Checked == true)
            {
                // click yes
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The .data path stays in the text box, where Cali Apply reads it; the raw file
                    // stays the one the calculation uses.
                    FilePathTextBox.Text = openFileDialog1.FileName;
                    // Only Cali Apply stays available for a chosen file.
                    GenTable.Enabled = false;
                    btn_ApplyToCamera.Enabled = false;
                    CaliApply.Enabled = true;
                }
                else
                {
                    // A cancel resets the path box to its prompt text.
                    InitializeButtonStatus();
                }
            }
        }

        private void FilePathTextBox_TextChanged(object sender, EventArgs e)
        {
        }
        private void InitializeButtonStatus()
        {
            // true ^ true is false, so the disconnected and no-device branches disable the file
            // group.
            Boolean CONNECT_STATUS = true;

            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    this.FilePathTextBox.Enabled = (CONNECT_STATUS);
                    this.LoadCaliData_Group.Enabled = CONNECT_STATUS;
                    this.FilePathLabel.Text = "Cali File Path : ";
                    this.FilePathTextBox.Text = "Select the Cali file path.";
                    this.FilePathTextBox.ReadOnly = true;
                    this.FilePathTextBox.Multiline = true;
                }
                else
                {
                    this.FilePathTextBox.Enabled = (CONNECT_STATUS ^ true);
                    this.LoadCaliData_Group.Enabled = CONNECT_STATUS ^ true;
                    this.FilePathLabel.Text = "Cali File Path : ";
                    this.FilePathTextBox.Text = "Select the Cali file path.";
                    this.FilePathTextBox.ReadOnly = true;
                    this.FilePathTextBox.Multiline = true;
                }
            }
            else
            {
                // Without an IQComm the text box's own enabled state is left as it is.
                LoadCaliData_Group.Enabled = CONNECT_STATUS ^ true;
                this.FilePathLabel.Text = "Cali File Path : ";
                this.FilePathTextBox.Text = "Select the Cali file path.";
                this.FilePathTextBox.ReadOnly = true;
                this.FilePathTextBox.Multiline = true;
            }
        }

        private void LoadCaliData_CheckedChanged(object sender, EventArgs e)
        {

            // Switches between file mode, where only choosing and sending a .data file is
            // possible, and calculation mode.
            if (LoadCaliData.Checked == true)
            {
                gbxColorWeight.Enabled = false;
                SetLSCParameters.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                GenTable.Enabled = false;
                OpenRawImageButton.Enabled = false;
                SetRawFormatButton.Enabled = false;
                ShowColorIndex.Enabled = false;
                LoadCaliData_Group.Enabled = true;
                DemosaicingCheckBox.Enabled = false;
                checkBox_ShowTable.Enabled = false;
                DumpData.Enabled = false;
                DebugLog_CheckBox.Enabled = false;
                ApplyAll.Enabled = false;
                // Any text, including the prompt, enables Cali Apply; the file check happens on
                // click.
                if(FilePathTextBox.Text != "")
                    CaliApply.Enabled = true;
                else
                    CaliApply.Enabled = false;
            }
            else
            {
                // Leaving file mode enables editing but keeps all three actions off until an edit
                // or a reopen.
                gbxColorWeight.Enabled = true;
                SetLSCParameters.Enabled = true;
                btn_ApplyToCamera.Enabled = false;
                GenTable.Enabled = false;
                CaliApply.Enabled = false;
                OpenRawImageButton.Enabled = true;
                SetRawFormatButton.Enabled = true;
                ShowColorIndex.Enabled = true;
                LoadCaliData_Group.Enabled = false;
                DemosaicingCheckBox.Enabled = true;
                checkBox_ShowTable.Enabled = true;
                DumpData.Enabled = true;
                DebugLog_CheckBox.Enabled = true;
                ApplyAll.Enabled = true;
            }
        }

        private void DumpData_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box into Dump_clip_image; checking it re-enables GenTable when a file is
            // loaded.
            if (DumpData.Checked == true)
            {
                Dump_clip_image = 1;
                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
            else
            {
                Dump_clip_image = 0;
            }
        }

        private void CTNum_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter-only check of CTNum against 1..3.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                UInt16 nCTNumber = 0;
                if (IsUInt16Numeric(CTNum.Text, ref nCTNumber) && nCTNumber >= CT_NUMBER_MIN && nCTNumber <= CT_NUMBER_MAX)
                {
                    // Lowering Maximum also lowers CTIndex_Numeric.Value when it is above, which
                    // raises CTIndex_ValueChanged; Keep Cali Data is cleared, so the next
                    // calculation zeroes the other slots.
                    CTIndex_Numeric.Maximum = nCTNumber-1;
                    KeepCaliData.Enabled = false;
                    KeepCaliData.Checked = false;
                }
                else
                {
                    // Invalid input puts 3 in the box and shows the range.
                    CTNum.Text = Convert.ToString(3);
                    MessageBox.Show("CTNum is out of bound (range: " + CT_NUMBER_MIN + "~" + CT_NUMBER_MAX + ").");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }

            }

        }

        private void RatioThreshold_value_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter-only check of the ratio threshold against 0..25600.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                UInt16 nRatioThreshold_value = 0;
                if (IsUInt16Numeric(RatioThreshold_value.Text, ref nRatioThreshold_value) && nRatioThreshold_value >= 0 && nRatioThreshold_value <= 25600)
                {
                    Ratio_Threshold = nRatioThreshold_value;
                }
                else
                {
                    RatioThreshold_value.Text = Convert.ToString(Ratio_Threshold);
                    MessageBox.Show("RatioThreshold is out of bound (range: 0~25600).");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }

            }

        }

        private void SegmentLengthValue_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter-only check of the segment length against 1..TableSize.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                UInt16 nSegmentLength_value = 0;
                if (IsUInt16Numeric(SegmentLengthValue.Text, ref nSegmentLength_value) && nSegmentLength_value >= 1 && nSegmentLength_value <= TableSize)
                {
                    SegmentLength = (byte)nSegmentLength_value;
                }
                else
                {
                    SegmentLengthValue.Text = Convert.ToString(SegmentLength);
                    MessageBox.Show("SegmentLength is out of bound (range: 1~" + TableSize + ").");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }

            }

        }

        private void InputOrientation_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter-only check of the orientation against 0..3.
            GenTable.Enabled = false;

            if (e.KeyCode == Keys.Return)
            {
                UInt16 nInputOrientation = 0;
                if (IsUInt16Numeric(InputOrientation.Text, ref nInputOrientation) && nInputOrientation >= 0 && nInputOrientation <= 3)
                {
                    InOrientation = (byte)nInputOrientation;
                }
                else
                {
                    InputOrientation.Text = Convert.ToString(InOrientation);
                    MessageBox.Show("Orientation is out of bound (range: 0~3).");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }

            }

        }

        private void AutoCenter_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box into AutoCenter; checking it re-enables GenTable when a file is
            // loaded.
            if (AutoCenter_CheckBox.Checked)
            {
                AutoCenter = 1;
                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
            else
            {
                AutoCenter = 0;
            }
        }

        private void LSCResult_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box into LSCResult; checking it re-enables GenTable when a file is
            // loaded.
            if (LSCResult_CheckBox.Checked)
            {
                LSCResult = 1;
                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
            else
            {
                LSCResult = 0;
            }
        }

        private void KeepCaliData_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box into KeepCali for uKeepCaliData.
            if (KeepCaliData.Checked == true)
            {
                KeepCali = 1;
            }
            else
            {
                KeepCali = 0;
            }
        }

    }
}
