/*
 * Loads a raw sensor image, shows it with wheel zoom and right-drag panning, runs an optical black
 * calibration through the native CalibrationV20 library, and sends the results to a connected
 * board through IQComm. Opening a file fills gRawImage, which is processed into m_bmpImage and
 * then scaled into m_bmpZoomImage. The picture box's Paint handler crops m_bmpZoomImage at
 * m_imageCurrentStartPoint. CalOBGain_Click packs the raw format, weight table and option flags
 * into an OBC_PLUGIN_CTRL, fills the 4×16 Output table and fetches a data blob into m_pData. The
 * two apply buttons queue packet builders on IQComm: one rewrites a packet read back with GetOBC,
 * and the other sends m_pData or a loaded .data file behind an eight-byte header. Many handlers
 * re-enable CalOBGain when a raw file is open and Load Cali Data is unchecked, and a calibration
 * run enables the apply buttons.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using LibComm;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GarnoFen
{
    public class FormJaldeBexCalibrationOBC : Form
    {
        //===================================================================
        // Data Member
        //-------------------------------------------------------------------
        //Base Data Memeber
        private const string RAW_FORM_NAME = "CalibrationOBC";
        private const string IMAGE_BMP_EXT = "*.bmp;*.gif;*.jpg;*.jpeg;*.exif;*.png;*.tiff";
        private const string IMAGE_PPM_EXT = "*.ppm";
        /// <summary>
        /// Besides the dialog filter, OpenImageFile tests this pattern with a substring match, so
        /// the extension ".raw" passes because "*.raw" contains it.
        /// </summary>
        private const string IMAGE_RAW_EXT = "*.raw";
        /// <summary>
        /// Edited Output cells and the target value are checked against this range as int or double
        /// before they are narrowed to ushort, so out-of-range input is caught instead of wrapping.
        /// </summary>
        private const ushort OBC_GAIN_MIN = 0;
        private const ushort OBC_GAIN_MAX = 65535;
        private const ushort AWB_GAIN_MIN = 1024;
        private const ushort AWB_GAIN_MAX = 4095;
        private const ushort IMAGE_ZOOM_MIM = 25;
        private const ushort IMAGE_ZOOM_MAX = 600;
        private const ushort OBC_WEIGHT_X_NUM = 3;
        private const ushort OBC_WEIGHT_Y_NUM = 3;
        /// <summary>
        /// Starting folder of the raw-image open dialog.
        /// </summary>
        private string m_workFolder = Application.StartupPath;
        private string m_strFileName = "";
        /// <summary>
        /// Pointer position in original-image pixels. MouseMove recomputes it from the pan offset
        /// and zoom.
        /// </summary>
        private Point m_ImagePos = new Point(0, 0);
        /// <summary>
        /// Last pointer position while a right-button drag is in progress. Each move adds only the
        /// delta from this point, then moves it.
        /// </summary>
        private Point m_mouseDownPoint = new Point(0, 0);
        /// <summary>
        /// Top-left corner of the visible window, in pixels of the scaled bitmap m_bmpZoomImage.
        /// Paint crops from here, and MouseMove keeps it inside the scaled image.
        /// </summary>
        private Point m_imageCurrentStartPoint = new Point(0, 0);
        /// <summary>
        /// The same corner as m_imageCurrentStartPoint, in original-image pixels. DisplayImage_Zoom
        /// multiplies it by the new ratio, so the view stays on the same area across zoom changes.
        /// </summary>
        private Point m_imageOriginalStartPoint = new Point(0, 0);
        /// <summary>
        /// Holds the loaded raw data and its format settings (m_RawType). The settings dialog edits
        /// those settings, and CalOBGain_Click copies them into the native control struct.
        /// </summary>
        private RawImage gRawImage = new RawImage();
        /// <summary>
        /// Unscaled bitmap of the processed raw image, as produced by ImageProcessRaw.
        /// </summary>
        private Bitmap m_bmpImage = null;
        /// <summary>
        /// Scaled copy drawn by Paint. DisplayImage_Zoom replaces it on every zoom and disposes the
        /// previous one.
        /// </summary>
        private Bitmap m_bmpZoomImage = null;
        /// <summary>
        /// Source of every zoom. After a load it is the same object as m_bmpImage, because
        /// ImageProcessRaw assigns it only while it is null, and OpenImageFile nulls it first.
        /// </summary>
        private Bitmap m_bmpOriginalImage = null;
        /// <summary>
        /// Zoom in percent, where 100 is one screen pixel per image pixel. ZoomIn and ZoomOut keep
        /// it within 25 to 600.
        /// </summary>
        private int m_nZoomRatio = 100;
        private bool m_isMouseMove = false;
        public ushort[] gBayerArray;
        public ushort[,] gRGBArray;

        /// <summary>
        /// Stays null when the parameterless constructor is used. Most handlers branch on that and
        /// on IsConnected before touching the board.
        /// </summary>
        private IQComm m_IQComm = null;
        private ChipID m_chipID = ChipID.I2;
        private CHIP_INFO_ID m_chipInfoID = CHIP_INFO_ID.I2;
        private ApiVersion apiVersion;
        private CONNECT_MODE m_ConnectMode;
        //API Data Member
        short APIID_GetOBC = 0, APIID_GetApplyOBC = 0;
        byte ShowTableIndex = 0;
        /// <summary>
        /// Calibration table of TableSize entries for each of four channels, stored channel-major
        /// (R, Gr, Gb, B rows of 16). InitGrid grows it from this one-element start to 64 entries.
        /// </summary>
        ushort[] Output = new ushort[1];
        bool DebugLogEn = false;
        string Debug_log;
        /// <summary>
        /// Written as four bytes at offset 12 of the GetOBC packet by ApplyOBCToAPI. The Load
        /// handler sets it to 1.
        /// </summary>
        uint OpType = 0;
        byte GainIndex = 0;
        /// <summary>
        /// Three-by-three weights in row-major order, index = row × 3 + column, edited through
        /// WeightTable_DataGridView and copied into the control struct.
        /// </summary>
        byte[] WeightTable = new byte[9];
        /// <summary>
        /// R, Gr, Gb and B values read from the board's GetOBC packet by InitOBC.
        /// </summary>
        ushort[] OBC = new ushort[4];
        byte Dump_clip_image = 0;
        byte AutoAssignValue = 0;
        ushort[] AutoValR = new ushort[16];
        ushort[] AutoValGR = new ushort[16];
        ushort[] AutoValGB = new ushort[16];
        ushort[] AutoValB = new ushort[16];
        /// <summary>
        /// Entries per channel. Output, Output_t, the RGBTable columns and the packet size check
        /// all scale with it.
        /// </summary>
        byte TableSize = 16;
        const bool CHECK_CONNECT_STATUS = true;
        /// <summary>
        /// Output regrouped entry-major as R, Gr, Gb, B for entry 0, then for entry 1, and so on.
        /// btn_ApplyToCamera_Click fills it, and ApplyOBCToAPI copies it into the packet.
        /// </summary>
        ushort[] Output_t = new ushort[16 * 4];
        /// <summary>
        /// File-load state for the Load Cali Data path. CaliApply_Click fills arSendData and
        /// nSendDataLength, and the queued CaliApplyOBCToData reads them, so they must stay set
        /// until that task runs.
        /// </summary>
        BinaryReader binaryReader = null;
        byte[] arSendData = null;
        int nSendDataLength = 0;
        int Cali_Item_ID = 1;
        /// <summary>
        /// Blob and its size returned by the native library for item 1 after a calibration.
        /// RawImageCaliApplyOBCToData sends them unchanged.
        /// </summary>
        int m_pDataSize = 0;
        byte[] m_pData = null;
        /// <summary>
        /// Chooses between the two no-connection layouts in the Load handler.
        /// </summary>
        byte Offline = 0;
        /// <summary>
        /// Target passed to the native calibration. It changes only when Enter is pressed in
        /// Target_TextBox with a valid number.
        /// </summary>
        ushort TargetValue = 0;
        /// <summary>
        /// 0 or 1, mirrored from the Keep Cali Data box and passed as uKeepCaliData.
        /// </summary>
        byte KeepCali = 0;
        //===================================================================
        // DLL Call
        //-------------------------------------------------------------------
        [DllImport("CalibrationV20.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr DoCalibration_CreateHandle();
        /// <summary>
        /// Writes the byte count the library holds for item_id into pDataSize. A return of 0 is
        /// treated as success by the caller.
        /// </summary>
        [DllImport("CalibrationV20.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern int DoCalibrationGetDataSize(IntPtr handle, byte item_id, ref int pDataSize);
        /// <summary>
        /// Copies the item's data into a caller-allocated buffer of at least pDataSize bytes. Call
        /// it only after DoCalibrationGetDataSize.
        /// </summary>
        [DllImport("CalibrationV20.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern int DoCalibrationGetDataBuffer(IntPtr handle, byte item_id, int pDataSize, Byte[] pData);
        /// <summary>
        /// Called with true before each OBC run.
        /// </summary>
        [DllImport("CalibrationV20.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern void DoCalibration_SettingParam(IntPtr handle, bool isPluginMode);
        /// <summary>
        /// Takes a pointer to the marshalled OBC_PLUGIN_CTRL and the raw file path. The ushort[] is
        /// blittable, so the marshaller passes a pointer to its elements, and the library's writes
        /// land directly in Output.
        /// </summary>
        [DllImport("CalibrationV20.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern int DoCalibrationOBC(IntPtr handle, IntPtr inData, string pStrFileName, ushort[] pOutput);
        /// <summary>
        /// Ends the handle's life. No handle call may follow it.
        /// </summary>
        [DllImport("CalibrationV20.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern void DoCalibration_ReleaseHandle(IntPtr handle);
        //===================================================================
        // Function
        //-------------------------------------------------------------------
        public FormJaldeBexCalibrationOBC()
        {
            InitializeComponent();
            // Only this constructor subscribes the wheel handler, sets the title and enables the
            // two upper buttons. With it m_IQComm stays null, so the Load handler takes its last
            // branch, which enables calibration and both apply buttons.
            this.MouseWheel += new MouseEventHandler(FormRAWAnalyzer_MouseWheel);
            this.Text = RAW_FORM_NAME;
            OpenRawImageButton.Enabled = true;
            SetRawFormatButton.Enabled = true;
        }

        public FormJaldeBexCalibrationOBC(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            InitializeComponent();
            // Keeps the connection, chip and API version. The connect mode is an enum copied once
            // here, so every later send uses the transport chosen at construction.
            m_IQComm = iqcomm;
            m_chipID = id;
            m_ConnectMode = iqcomm.ConnectMode;
            apiVersion = version;
        }
        /// <summary>
        /// Returns true and sets numeric when Convert.ToUInt16 accepts the text. Text such as "-1",
        /// "70000" or "abc" throws inside and yields false, leaving numeric unchanged.
        /// </summary>
        public static bool IsUInt16Numeric(string TextBoxValue, ref ushort numeric)
        {
            try
            {
                numeric = Convert.ToUInt16(TextBoxValue);
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        private void OpenRawImageButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog
            {
                Title = "Select an Image File",
                Filter = "Image Files (" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" + IMAGE_PPM_EXT + ")" + "|" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" + IMAGE_PPM_EXT,
                InitialDirectory = m_workFolder
            };
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                // The path is stored before loading, so settings changes and reprocessing can
                // reload it. Calibration is enabled, and both apply buttons stay off until a new
                // run succeeds.
                m_strFileName = openFileDlg.FileName;
                OpenImageFile(m_strFileName);
                CalOBGain.Enabled = true;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
        }

        public void OpenImageFile(string strFileName)
        {
            string strExt = Path.GetExtension(strFileName);
            // Only raw files are decoded. Any other chosen extension leaves the shown image and
            // zoom as they were.
            if ((strExt != "") && (IMAGE_RAW_EXT.Contains(strExt.ToLower())))
            {
                // Both references are cleared so that ImageProcessRaw adopts the new image as the
                // zoom source. Otherwise zooms would keep scaling the previous file.
                if (m_bmpImage != null)
                {
                    m_bmpImage.Dispose();
                    m_bmpImage = null;
                    GC.Collect();
                }
                if (m_bmpOriginalImage != null)
                {
                    m_bmpOriginalImage.Dispose();
                    m_bmpOriginalImage = null;
                    GC.Collect();
                }
                // Zoom returns to 100 and panning to the origin before the new image is shown.
                // ImageShow may still replace the ratio when automatic zoom is on.
                m_nZoomRatio = 100;
                ResetImagePosition();
                gRawImage.OpenFile(strFileName);
                ImageProcessRaw(DemosaicingCheckBox.Checked);
                ImageShow(m_bmpImage);
            }
        }

        /// <summary>
        /// OB and WB corrections are applied in gRawImage first. Then either the Bayer mosaic is
        /// rendered directly or it is demosaiced and rendered as RGB. Each call refreshes only one
        /// of gBayerArray and gRGBArray, and the other keeps its earlier contents.
        /// </summary>
        public void ImageProcessRaw(bool IsApplyDM)
        {
            gRawImage.ApplyOB();
            gRawImage.ApplyWB();
            if (IsApplyDM == false)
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
            // Set only after OpenImageFile has nulled it, so it tracks the freshly loaded bitmap.
            if (m_bmpOriginalImage == null)
                m_bmpOriginalImage = m_bmpImage;
        }

        public void ImageShow(Bitmap BmpFile)
        {
            // The unscaled bitmap is set first because DisplayImage_Zoom refuses to run while
            // Image is null. It then replaces Image with the scaled copy.
            ShowImagePictureBox.Image = BmpFile;
            if (AutomaticZoomCheckBox.Checked)
            {
                m_nZoomRatio = AutomaticZoomImage();
            }
            DisplayImage_Zoom(m_nZoomRatio);
            UpdateStatusInfo();
        }
        private int AutomaticZoomImage()
        {
            // Starts from the current ratio, so it is returned unchanged when no image is loaded
            // or the box has a zero side.
            int nZoomRatio = m_nZoomRatio;
            if ((m_bmpOriginalImage != null) && (ShowImagePictureBox.Width != 0) && (ShowImagePictureBox.Height != 0))
            {
                int imgWidth, imgHeight, pictWidth, pictHeight;
                imgWidth = m_bmpOriginalImage.Width;
                imgHeight = m_bmpOriginalImage.Height;
                pictWidth = ShowImagePictureBox.Width;
                pictHeight = ShowImagePictureBox.Height;

                float ratio_w = (float)pictWidth / (float)imgWidth;
                float ratio_h = (float)pictHeight / (float)imgHeight;
                // The smaller of the two fits wins. For example, a 1920×1080 image in a 1080×250
                // box gives 0.5625 and 0.2315, so the result is 23. This value is not held to the
                // 25 to 600 range that ZoomIn and ZoomOut apply.
                nZoomRatio = (int)(Math.Min(ratio_w, ratio_h) * 100.0F);
            }
            // A new ratio invalidates the pan offsets, which are stored in scaled pixels.
            if (nZoomRatio != m_nZoomRatio)
            {
                ResetImagePosition();
            }
            return (nZoomRatio);
        }

        private void DemosaicingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Rereads the file from disk, so the newly chosen processing path starts from raw data
            // instead of from an already demosaiced bitmap.
            if (m_strFileName != "")
            {
                OpenImageFile(m_strFileName);
            }
        }

        private void AutomaticZoomCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bmpImage != null)
            {
                ImageShow(m_bmpImage);
            }
        }

        private void FormJaldeBexCalibrationOBC_Resize(object sender, EventArgs e)
        {
            // A minimized form is skipped. On restore or maximize the image is shown again, and
            // automatic zoom refits it to the new box size.
            if ((WindowState == FormWindowState.Maximized) || (WindowState == FormWindowState.Normal))
            {
                if (m_bmpImage != null)
                {
                    ImageShow(m_bmpImage);
                }
            }
        }

        private void ShowImagePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The drag anchor is taken from the cursor in picture-box coordinates.
                m_mouseDownPoint = ShowImagePictureBox.PointToClient(Cursor.Position);
                m_isMouseMove = true;
            }
        }

        private void ShowImagePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Ends the drag. Later moves only update the position readout.
                m_isMouseMove = false;
            }
        }

        private void ShowImagePictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if ((m_bmpOriginalImage == null) || (ShowImagePictureBox.Image == null))
                return;

            if (m_isMouseMove)
            {
                // Panning applies only when the scaled image is larger than the box on at least
                // one axis. A smaller image stays at the origin.
                if ((ShowImagePictureBox.Image.Width > ShowImagePictureBox.Width) ||
                    (ShowImagePictureBox.Image.Height > ShowImagePictureBox.Height))
                {
                    // The drag delta is scaled by the zoom percent. At 200, a 10-pixel drag to the
                    // left adds 20 to X, moving the view right across the image.
                    m_imageCurrentStartPoint.X += (m_mouseDownPoint.X - e.X) * m_nZoomRatio / 100;
                    m_imageCurrentStartPoint.Y += (m_mouseDownPoint.Y - e.Y) * m_nZoomRatio / 100;

                    // The offset is kept from going negative on either axis.
                    if (m_imageCurrentStartPoint.X < 0)
                        m_imageCurrentStartPoint.X = 0;
                    if (m_imageCurrentStartPoint.Y < 0)
                        m_imageCurrentStartPoint.Y = 0;

                    // The offset is capped one pixel short of scaled size minus box size. For
                    // example, a 1600-wide scaled image in a 1080-wide box allows X up to 519.
                    if (ShowImagePictureBox.Image.Width > ShowImagePictureBox.Width)
                        if (m_imageCurrentStartPoint.X >= (ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width))
                            m_imageCurrentStartPoint.X = ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width - 1;

                    if (ShowImagePictureBox.Image.Height > ShowImagePictureBox.Height)
                        if (m_imageCurrentStartPoint.Y >= (ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height))
                            m_imageCurrentStartPoint.Y = ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height - 1;
                }
                Console.Write("Start Point = ({0},{1}); Mouse Move Point = ({2},{3},{4},{5})\n", m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, m_mouseDownPoint.X, m_mouseDownPoint.Y, e.X, e.Y);
                // The anchor moves to the current point, so the next event adds only the new
                // movement.
                m_mouseDownPoint.X = e.X;
                m_mouseDownPoint.Y = e.Y;

                Refresh();
            }
            // Maps the pointer back to original pixels with rounding. With zoom 200, offset X 100
            // and pointer X 51, the result is (151 / 2.0 + 0.5) = 76.
            m_ImagePos.X = (int)(((double)m_imageCurrentStartPoint.X + e.X) / ((double)m_nZoomRatio / 100.0) + 0.5);
            m_ImagePos.Y = (int)(((double)m_imageCurrentStartPoint.Y + e.Y) / ((double)m_nZoomRatio / 100.0) + 0.5);

            // Keeps the offset in original pixels, so DisplayImage_Zoom can place the view at a
            // new ratio.
            m_imageOriginalStartPoint.X = (int)((double)m_imageCurrentStartPoint.X / ((double)m_nZoomRatio / 100.0) + 0.5);
            m_imageOriginalStartPoint.Y = (int)((double)m_imageCurrentStartPoint.Y / ((double)m_nZoomRatio / 100.0) + 0.5);
            UpdateStatusInfo();
        }
        private int GetZoomStep(bool isIncrease)
        {
            int nZoomStep = 0;
            m_nZoomRatio = m_nZoomRatio * 5 / 5;
            if (!isIncrease)
            {
                if (m_nZoomRatio <= 50)
                    nZoomStep = 5;
                else if (m_nZoomRatio <= 100)
                    nZoomStep = 10;
                else if (m_nZoomRatio <= 200)
                    nZoomStep = 25;
                else
                    nZoomStep = 50;
            }
            else
            {
                if (m_nZoomRatio < 50)
                    nZoomStep = 5;
                else if (m_nZoomRatio < 100)
                    nZoomStep = 10;
                else if (m_nZoomRatio < 200)
                    nZoomStep = 25;
                else
                    nZoomStep = 50;
            }
            return nZoomStep;
        }
        public int ZoomIn()
        {
            int nZoomStep = 0;
            int nZoomRet = 0;
            nZoomStep = GetZoomStep(true);
            // The ratio is stored before the redraw, so it changes even when DisplayImage_Zoom
            // returns -1 because nothing is loaded.
            m_nZoomRatio += nZoomStep;
            if (m_nZoomRatio > 600)
                m_nZoomRatio = 600;
            nZoomRet = DisplayImage_Zoom(m_nZoomRatio);
            return nZoomRet;
        }

        public int ZoomOut()
        {
            int nZoomStep = 0;
            int nZoomRet = 0;
            nZoomStep = GetZoomStep(false);
            // The lower bound of 25 keeps the scaled bitmap from shrinking toward zero size.
            m_nZoomRatio -= nZoomStep;
            if (m_nZoomRatio < 25)
                m_nZoomRatio = 25;
            nZoomRet = DisplayImage_Zoom(m_nZoomRatio);
            return nZoomRet;
        }

        private void FormRAWAnalyzer_MouseWheel(object sender, MouseEventArgs e)
        {
            int nRet = 0;
            // A zero delta counts as zoom in. The negative branch handles every other case.
            if (e.Delta >= 0)
            {
                nRet = ZoomIn();//放大
            }
            else if (e.Delta < 0)
            {
                nRet = ZoomOut();//缩小
            }
            if (nRet == 0)
            {
                UpdateStatusInfo();
            }
        }

        private void ResetImagePosition()
        {
            // Zeroes the four pan and pointer points. The tests only avoid rewriting points that
            // are already zero.
            if ((m_ImagePos.X != 0) || (m_ImagePos.Y != 0))
                m_ImagePos = new Point(0, 0);
            if ((m_mouseDownPoint.X != 0) || (m_mouseDownPoint.Y != 0))
                m_mouseDownPoint = new Point(0, 0);
            if ((m_imageCurrentStartPoint.X != 0) || (m_imageCurrentStartPoint.Y != 0))
                m_imageCurrentStartPoint = new Point(0, 0);
            if ((m_imageOriginalStartPoint.X != 0) || (m_imageOriginalStartPoint.Y != 0))
                m_imageOriginalStartPoint = new Point(0, 0);
        }

        public int DisplayImage_Zoom(int nZoomRatio)
        {
            int imgWidth = 0, imgHeight = 0, nRet = 0;
            // Returns -1 without changing the zoom ratio when no image is loaded, the ratio is not
            // positive, or the box shows nothing.
            if ((m_bmpOriginalImage == null) || (nZoomRatio <= 0) || (ShowImagePictureBox.Image == null))
            {
                return (-1); //must return
            }
            try
            {
                if ((m_bmpOriginalImage.Width > 0) && (m_bmpOriginalImage.Height > 0) &&
                    (ShowImagePictureBox.Image.Size.Width > 0) && (ShowImagePictureBox.Image.Height > 0))
                {
                    // The offset saved in original pixels is rescaled. An original offset of 150
                    // at ratio 200 becomes 300 scaled pixels.
                    m_imageCurrentStartPoint.X = (int)((double)m_imageOriginalStartPoint.X * nZoomRatio / 100.0);
                    m_imageCurrentStartPoint.Y = (int)((double)m_imageOriginalStartPoint.Y * nZoomRatio / 100.0);
                    // The scaled size comes from the original bitmap, not the previous zoom, so
                    // repeated zooming does not compound rounding. For example, 1920 wide at 25
                    // gives 480.
                    imgWidth = (int)(m_bmpOriginalImage.Width * nZoomRatio / 100.0F);
                    imgHeight = (int)(m_bmpOriginalImage.Height * nZoomRatio / 100.0F);
                    // If the scaled image is narrower or shorter than the box, no pan range
                    // exists, so the offsets return to zero.
                    if ((imgWidth < ShowImagePictureBox.Width) || (imgHeight < ShowImagePictureBox.Height))
                    {
                        if ((m_imageCurrentStartPoint.X != 0) || (m_imageCurrentStartPoint.Y != 0))
                        {
                            ResetImagePosition();
                        }
                    }
                    // The previous zoom is released once the new one is shown.
                    Bitmap bmpPreviousZoom = m_bmpZoomImage;
                    m_bmpZoomImage = new Bitmap(imgWidth, imgHeight);
                    using (Graphics g = Graphics.FromImage(m_bmpZoomImage))
                    {
                        ImageAttributes attri = new ImageAttributes();
                        // Mirrored wrapping makes samples taken past the source border reuse edge
                        // pixels instead of blending in transparent black at the image edges.
                        attri.SetWrapMode(WrapMode.TileFlipXY);
                        g.Clear(Color.White);
                        // Nearest-neighbour sampling keeps each sensor pixel as a hard-edged block
                        // when enlarged, so individual Bayer values stay visible.
                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                        g.DrawImage(m_bmpOriginalImage, new Rectangle(0, 0, imgWidth, imgHeight), 0, 0, m_bmpOriginalImage.Width, m_bmpOriginalImage.Height, GraphicsUnit.Pixel, attri);
                    }
                    ShowImagePictureBox.Image = m_bmpZoomImage;
                    if (bmpPreviousZoom != null)
                        bmpPreviousZoom.Dispose();
                    Refresh();
                    Console.Write("DisplayImage_Zoom(), (x,y,w,h) = ({0},{1},{2},{3})\n", m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, imgWidth, imgHeight);
                }
                // The ratio is stored after a successful scale. It is also stored when the size
                // checks skip drawing, and the method returns 0 in that case.
                m_nZoomRatio = nZoomRatio;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Zoom Fail!!" + Environment.NewLine + ex);
                nRet = -1;
            }
            return (nRet);
        }
        private void UpdateStatusInfo()
        {
        }

        /// <summary>
        /// Draws only the part of m_bmpZoomImage starting at the pan offset, one box-size window at
        /// the box origin, after clearing to white. It relies on DisplayImage_Zoom having built
        /// m_bmpZoomImage.
        /// </summary>
        private void ShowImagePictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (ShowImagePictureBox.Image == null)
            {
                return;
            }
            if ((m_imageCurrentStartPoint.X < 0) || (m_imageCurrentStartPoint.Y < 0) || 
                (m_imageCurrentStartPoint.X >= ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width && m_imageCurrentStartPoint.Y >= ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height))
                return;

            // An image smaller than the box is always drawn from its origin.
            if ((ShowImagePictureBox.Image.Size.Width < ShowImagePictureBox.Width) || (ShowImagePictureBox.Image.Size.Height < ShowImagePictureBox.Height))
            {
                ResetImagePosition();
            }
            {
                Graphics g = e.Graphics;
                g.Clear(Color.White);

                RectangleF srcRect = new RectangleF(m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, ShowImagePictureBox.Width, ShowImagePictureBox.Height);
                GraphicsUnit units = GraphicsUnit.Pixel;
                g.DrawImage(m_bmpZoomImage, 0, 0, srcRect, units);
                Console.Write("ShowImagePictureBox_Paint(), (x,y,w,h) = ({0},{1},{2},{3})\n", m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y, m_bmpZoomImage.Width, m_bmpZoomImage.Height);
            }
        }

        private void SetRawFormatButton_Click(object sender, EventArgs e)
        {
            if (gRawImage == null)
                return;

            // The dialog is seeded with every current format and decompression field, so
            // cancelling or confirming unchanged values keeps the format as it was.
            FormRawSetting frmRawSetting = new FormRawSetting();
            frmRawSetting.RawWidth = gRawImage.m_RawType.Width;
            frmRawSetting.RawHeight = gRawImage.m_RawType.Height;
            frmRawSetting.ClipWidth = gRawImage.m_RawType.ClipWidth;
            frmRawSetting.ClipHeight = gRawImage.m_RawType.ClipHeight;
            frmRawSetting.ClipX = gRawImage.m_RawType.ClipX;
            frmRawSetting.ClipY = gRawImage.m_RawType.ClipY;
            frmRawSetting.InputRawBitWidth = gRawImage.m_RawType.InputDataBits;
            frmRawSetting.OutputRawBitWidth = gRawImage.m_RawType.OutputDataBits;
            frmRawSetting.RawFormat = (int)gRawImage.m_RawType.Pattern;
            //New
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
                // On OK every field is copied back, including Pattern cast from the dialog's int
                // RawFormat to RAW_PATTERN.
                gRawImage.m_RawType.Width = frmRawSetting.RawWidth;
                gRawImage.m_RawType.Height = frmRawSetting.RawHeight;
                gRawImage.m_RawType.ClipWidth = frmRawSetting.ClipWidth;
                gRawImage.m_RawType.ClipHeight = frmRawSetting.ClipHeight;
                gRawImage.m_RawType.ClipX = frmRawSetting.ClipX;
                gRawImage.m_RawType.ClipY = frmRawSetting.ClipY;
                gRawImage.m_RawType.InputDataBits = frmRawSetting.InputRawBitWidth;
                gRawImage.m_RawType.OutputDataBits = frmRawSetting.OutputRawBitWidth;
                gRawImage.m_RawType.Pattern = (RAW_PATTERN)frmRawSetting.RawFormat;
                //New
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

                // Reloading applies the new width, height, clip and bit settings to the shown
                // image. Calibration is re-enabled unless the form is in Load Cali Data mode.
                if (m_strFileName != "")
                {
                    OpenImageFile(m_strFileName);
                    if (!LoadCaliData.Checked)
                    {
                        CalOBGain.Enabled = true;
                    }
                }
                // The dialog is disposed on both outcomes.
                frmRawSetting.Dispose();
            }
            else
            {
                frmRawSetting.Dispose();
            }

        }

        private void FormJaldeBexCalibrationOBC_Load(object sender, EventArgs e)
        {
            // InitGrid must run first. It sizes Output to 64 entries and resolves APIID_GetOBC,
            // which InitOBC then requests.
            InitGrid();
            InitOBC();
            InitRatioTable();
            // OpType starts at 1, and this value is written into the GetOBC packet on Api Apply.
            OpType = 1;
            AutoAssignValue = 0;
            ShowTableIndex = 0;
            ShowColorIndex.SelectedIndex = 0;
            ShowColorIndex.Visible = false;
            Color_label.Visible = false;
            // Setting Checked raises AutomaticZoomCheckBox_CheckedChanged, which redraws only once
            // an image exists, so it does nothing here.
            AutomaticZoomCheckBox.Checked = true;
            LoadCaliData_Group.Enabled = false;
            //Case 1 : Having Connection with EVB
            //Case 2 : No Connection with EVB, having RAW Image
            //Case 3 : No Connection with EVB, no RAW Image
            if (m_IQComm != null)
            {
                // Connected: calibration and both apply buttons start disabled until a raw file is
                // opened and calibrated.
                if (m_IQComm.IsConnected())
                {
                    //查InitOBC路徑-Case1             
                    CalOBGain.Enabled = false;
                    btn_ApplyToCamera.Enabled = false;
                    CaliApply.Enabled = false;
                }
                else
                {
                    if (Offline == 1)
                    {
                        //新增路徑-Case2
                        SetInitParameters.Enabled = true;
                        gbxColorWeight.Enabled = true;
                        SetOBCParameters.Enabled = true;
                    }
                    else
                    {
                        //新增路徑-Case3
                        SetInitParameters.Enabled = false;
                        gbxColorWeight.Enabled = false;
                        SetOBCParameters.Enabled = false;
                        ApplyToEVB.Enabled = false;
                    }
                }
            }
            else
            {
                //新增路徑-Case4
                CalOBGain.Enabled = true;
                btn_ApplyToCamera.Enabled = true;
                CaliApply.Enabled = true;
            }
        }

        //==============================================================
        //  Tab. OBC
        //--------------------------------------------------------------

        private void InitGrid()
        {
            // Output grows from its one-element start to TableSize × 4 = 64 entries, the shape
            // that ShowRGBTable and RGBTable_CellValueChanged index into.
            Array.Resize(ref Output, TableSize * 4);
            if (m_IQComm != null)
            {
                // Both ids are looked up by name for the current chip. They stay 0 when no
                // connection object exists.
                APIID_GetOBC = m_IQComm.GetApiIDValue(m_chipID, "GetOBC");
                APIID_GetApplyOBC = m_IQComm.GetApiIDValue(m_chipID, "GetApplyOBC");
            }
        }

        private void InitOBC()
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    byte[] rxbuffer;
                    // The same request goes out over USB, UART or the default transport, matching
                    // the mode saved at construction.
                    if (m_ConnectMode == CONNECT_MODE.MODE_USB)
                    {
                        m_IQComm.ReceiveUsbApiPacket((short)APIID_GetOBC, out rxbuffer);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.MODE_UART)
                    {
                        m_IQComm.ReceiveUartApiPacket((short)APIID_GetOBC, out rxbuffer);
                    }
                    else
                    {
                        m_IQComm.ReceiveApiPacket((short)APIID_GetOBC, out rxbuffer);
                    }
                    // rxbuffer must hold at least 152 bytes. Bytes 0–7 and 144–151 are joined into
                    // 16 bytes, and the four 16-bit values at 144, 146, 148 and 150, in machine
                    // byte order, become R, Gr, Gb and B.
                    byte[] RatioBuffer15_0 = new byte[16];
                    Array.Copy(rxbuffer, 0, RatioBuffer15_0, 0, 8);
                    Array.Copy(rxbuffer, 144, RatioBuffer15_0, 8, 8);
                    OBC[0] = BitConverter.ToUInt16(RatioBuffer15_0, 8); //OBC_R
                    OBC[1] = BitConverter.ToUInt16(RatioBuffer15_0, 10); //OBC_Gr
                    OBC[2] = BitConverter.ToUInt16(RatioBuffer15_0, 12); //OBC_Gb
                    OBC[3] = BitConverter.ToUInt16(RatioBuffer15_0, 14); //OBC_B
                }
            }
        }

        private void InitRatioTable()
        {
            // Every weight starts at 1, so a run without edits weights all nine regions equally.
            for (int i = 0; i < WeightTable.Length; ++i)
            {
                WeightTable[i] = 1;
            }
            //Display area
            WeightTable_DataGridView.ColumnCount = 3;
            WeightTable_DataGridView.RowCount = 3;
            foreach (DataGridViewRow r in WeightTable_DataGridView.Rows)
            {
                // Rows share the grid's client height minus 3. For example, a height of 93 gives
                // rows of 30.
                r.Height = (WeightTable_DataGridView.ClientRectangle.Height - 3) / WeightTable_DataGridView.RowCount;
            }

            for (int i = 0; i < WeightTable_DataGridView.RowCount; ++i)
            {
                for (int j = 0; j < WeightTable_DataGridView.Rows[i].Cells.Count; ++j)
                {
                    // Each assignment raises WeightTable_CellValueChanged, which writes the same 1
                    // back into WeightTable.
                    WeightTable_DataGridView.Rows[i].Cells[j].Value = 1;
                }
            }
        }
        private void WeightTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report -1 and are ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                int result;
                DataGridViewCell cell = WeightTable_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                try
                {
                    // A number outside 0–255 or non-numeric text restores the cell from
                    // WeightTable. That restore raises this handler again, and the stored value
                    // then passes.
                    result = Convert.ToInt32(cell.Value);
                    if (result >= 0 && result <= 255)
                        WeightTable[e.RowIndex * WeightTable_DataGridView.ColumnCount + e.ColumnIndex] = (byte)result;
                    else
                    {
                        MessageBox.Show("WeightTable is out of bound (range: 0~255).");
                        cell.Value = WeightTable[e.RowIndex * WeightTable_DataGridView.ColumnCount + e.ColumnIndex];
                    }
                }
                catch
                {
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = WeightTable[e.RowIndex * WeightTable_DataGridView.ColumnCount + e.ColumnIndex];
                }
                // An accepted or reverted edit re-enables calibration when a raw file is open and
                // the form is not in Load Cali Data mode.
                if (m_strFileName != "")
                {
                    if (!LoadCaliData.Checked)
                    {
                        CalOBGain.Enabled = true;
                    }
                }
            }
        }
        private void CaliGainIndex_ValueChanged(object sender, EventArgs e)
        {
            // The NumericUpDown is limited to 0–15, so the byte cast cannot overflow.
            GainIndex = (byte)CaliGainIndex_Numeric.Value;
            if (m_strFileName != "")
            {
                if (!LoadCaliData.Checked)
                {
                    CalOBGain.Enabled = true;
                }
            }
        }

        private void ShowColorIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the chosen index, then refills the table.
            ShowTableIndex = (byte)ShowColorIndex.SelectedIndex;
            ShowRGBTable();
        }

        private void RGBTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                int result;
                DataGridViewCell cell = RGBTable.Rows[e.RowIndex].Cells[e.ColumnIndex];
                try
                {
                    result = Convert.ToInt32(cell.Value);
                    // Index = TableSize × row + column. For example, the GR row (1) at column 3
                    // edits Output[19].
                    if (result >= OBC_GAIN_MIN && result <= OBC_GAIN_MAX)

                        Output[TableSize * e.RowIndex + e.ColumnIndex] = (ushort)result;
                    else
                    {
                        MessageBox.Show("OBC is out of bound (range: 0~65535).");
                        cell.Value = Output[TableSize * e.RowIndex + e.ColumnIndex];
                    }
                }
                catch
                {
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = Output[e.RowIndex * TableSize + e.ColumnIndex];
                }
                if (m_strFileName != "")
                {
                    if (!LoadCaliData.Checked)
                    {
                        CalOBGain.Enabled = true;
                    }
                }
            }
            // Runs for header clicks too. ShowRGBTable detaches this handler while refilling, so
            // the refill does not recurse.
            ShowRGBTable();
        }

        private void DebugLog_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DebugLogEn = DebugLog_CheckBox.Checked;
            if (m_strFileName != "")
            {
                if (!LoadCaliData.Checked)
                {
                    CalOBGain.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Limits a channel to the 0–255 byte range that Color.FromArgb accepts.
        /// </summary>
        private int Clamp(int i)
        {
            if (i < 0) return 0;
            if (i > 255) return 255;
            return i;
        }
        /// <summary>
        /// Converts hue in degrees with saturation and value in 0–1 to 8-bit RGB. For H 90, S 1, V
        /// 1: sector 1 and f 0.5 give R 0.5, G 1, B 0, which becomes (127, 255, 0).
        /// </summary>
        public void HsvToRgb(double h, double S, double V, out int r, out int g, out int b)
        {
            double H = h;
            while (H < 0) { H += 360; };
            while (H >= 360) { H -= 360; };
            double R, G, B;
            // Zero value gives black, and zero saturation gives grey at level V, before any sector
            // math.
            if (V <= 0)
            { R = G = B = 0; }
            else if (S <= 0)
            {
                R = G = B = V;
            }
            else
            {
                double hf = H / 60.0;
                // The hue is split into six 60-degree sectors. i selects the sector, and f is the
                // position within it, from 0 to 1.
                int i = (int)Math.Floor(hf);
                double f = hf - i;
                double pv = V * (1 - S);
                double qv = V * (1 - S * f);
                double tv = V * (1 - S * (1 - f));
                switch (i)
                {

                    // Red is the dominant color
                    case 0:
                        R = V;
                        G = tv;
                        B = pv;
                        break;

                    // Green is the dominant color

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

                    // Blue is the dominant color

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

                    // Red is the dominant color

                    case 5:
                        R = V;
                        G = pv;
                        B = qv;
                        break;

                    // Just in case we overshoot on our math by a little, we put these here. Since its a switch it won't slow us down at all to put these here.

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

                    // The color is not defined.

                    default:
                        R = G = B = V; // Just pretend its black/white
                        break;
                }
            }
            // Truncation, not rounding: 0.5 × 255 = 127.5 becomes 127.
            r = Clamp((int)(R * 255.0));
            g = Clamp((int)(G * 255.0));
            b = Clamp((int)(B * 255.0));
        }

        private void ShowRGBTable()
        {
            // Filling the cells must not run the edit handler, which redraws the table again.
            RGBTable.CellValueChanged -= RGBTable_CellValueChanged;
            // Resizes the grid to TableSize columns and four rows each time, so the layout follows
            // TableSize.
            RGBTable.ColumnCount = TableSize;
            RGBTable.RowCount = 4; //4 channel: R,Gr,Gb,B
            double maxValue = 0;
            // The legend labels show the full 16-bit range used for the table values.
            labelMax.Text = "65535";
            labelMid.Text = "32767";
            maxValue = (double)OBC_GAIN_MAX;
            foreach (DataGridViewRow r in RGBTable.Rows)
            {
                r.Height = 29;
            }

            RGBTable.Rows[0].HeaderCell.Value = "R";
            RGBTable.Rows[1].HeaderCell.Value = "GR";
            RGBTable.Rows[2].HeaderCell.Value = "GB";
            RGBTable.Rows[3].HeaderCell.Value = "B";

            RGBTable.RowHeadersVisible = true;
            RGBTable.Columns[0].HeaderCell.Value = "0";
            RGBTable.Columns[1].HeaderCell.Value = "1";
            RGBTable.Columns[2].HeaderCell.Value = "2";
            RGBTable.Columns[3].HeaderCell.Value = "3";
            RGBTable.Columns[4].HeaderCell.Value = "4";
            RGBTable.Columns[5].HeaderCell.Value = "5";
            RGBTable.Columns[6].HeaderCell.Value = "6";
            RGBTable.Columns[7].HeaderCell.Value = "7";
            RGBTable.Columns[8].HeaderCell.Value = "8";
            RGBTable.Columns[9].HeaderCell.Value = "9";
            RGBTable.Columns[10].HeaderCell.Value = "10";
            RGBTable.Columns[11].HeaderCell.Value = "11";
            RGBTable.Columns[12].HeaderCell.Value = "12";
            RGBTable.Columns[13].HeaderCell.Value = "13";
            RGBTable.Columns[14].HeaderCell.Value = "14";
            RGBTable.Columns[15].HeaderCell.Value = "15";
            RGBTable.ColumnHeadersVisible = true;
            // Rows are filled from the channel-major Output slices 0–15, 16–31, 32–47 and 48–63.
            for (int i = 0; i < TableSize; i++)
            {
                RGBTable.Rows[0].Cells[i].Value = Output[0 + i];
            }
            for (int i = 0; i < TableSize; i++)
            {
                RGBTable.Rows[1].Cells[i].Value = Output[TableSize + i];
            }
            for (int i = 0; i < TableSize; i++)
            {
                RGBTable.Rows[2].Cells[i].Value = Output[TableSize * 2 + i];
            }
            for (int i = 0; i < TableSize; i++)
            {
                RGBTable.Rows[3].Cells[i].Value = Output[TableSize * 3 + i];
            }
            RGBTable.CellValueChanged += RGBTable_CellValueChanged;
        }

        private void ShowOBC_CheckedChanged(object sender, EventArgs e)
        {
            // The picture box and the table occupy the same spot, so only one of them is visible
            // at a time.
            if (checkBox_ShowTable.Checked == true)
            {
                ShowImagePictureBox.Visible = false;
                RGBTable.Visible = true;
                panelForColor.Visible = false;
                labelMin.Visible = true;
                labelMid.Visible = true;
                labelMax.Visible = true;
            }
            else
            {
                ShowImagePictureBox.Visible = true;
                RGBTable.Visible = false;
                panelForColor.Visible = false;
                labelMin.Visible = false;
                labelMid.Visible = false;
                labelMax.Visible = false;
            }
        }
        private void panelForColor_Generate()
        {
            // Paints on the form's own surface at a fixed y of 122, starting at the panel's x. One
            // 10×20 block per degree, each shifted by one pixel, produces a hue strip about 369
            // pixels wide.
            Graphics Gp = CreateGraphics();
            for (int i = 0; i < 360; i++)
            {
                Rectangle item = new Rectangle(panelForColor.Location.X + i, 122, 10, 20);
                double percent = (double)i;
                int R, G, B;
                HsvToRgb(i, 1.0, 1.0, out R, out G, out B);
                SolidBrush p_0 = new SolidBrush(Color.FromArgb(R, G, B));
                Gp.FillRectangle(p_0, item);
            }

        }
        private void panelForColor_Clear()
        {
            // Paints white over the same 360 blocks that panelForColor_Generate draws.
            Graphics Gp = CreateGraphics();
            for (int i = 0; i < 360; i++)
            {
                Rectangle item = new Rectangle(panelForColor.Location.X + i, 122, 10, 20);
                double percent = (double)i;
                int R, G, B;
                R = G = B = 255;
                SolidBrush p_0 = new SolidBrush(Color.FromArgb(R, G, B));
                Gp.FillRectangle(p_0, item);
            }

        }
        private void panelForColor_Paint(object sender, PaintEventArgs e)
        {
            // On every panel repaint, the hue strip is drawn or erased depending on the Show OBC
            // Table box.
            if (checkBox_ShowTable.Checked == true)
            {
                panelForColor_Generate();
            }
            else
            {
                panelForColor_Clear();
            }
        }

        private void CalOBGain_Click(object sender, EventArgs e)
        {
            string strChipName, strFilePath;

            // The table is zeroed first, so any entry the library leaves untouched reads as 0.
            for (int i = 0; i < Output.Length; ++i)
                Output[i] = 0;
            strChipName = "";
            strFilePath = m_strFileName;

            if (m_IQComm != null)
            {
                // Chip name and library chip id come from IQComm. Without a connection object the
                // name stays empty and m_chipInfoID keeps its default.
                strChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.CHIPID_TO_STRING);
                m_IQComm.GetCalibrateLibChipInfoID(m_chipID, ref m_chipInfoID);
            }

            try
            {
                IntPtr handle = DoCalibration_CreateHandle();
                int nRet = 0;
                OBC_PLUGIN_CTRL obc_ctrl = new OBC_PLUGIN_CTRL();

                // Each run builds a fresh nine-byte weight array, copied from WeightTable in
                // row-major order.
                obc_ctrl.uWeightTable = new byte[9];

                obc_ctrl.uChipID = (byte)m_chipInfoID;
                obc_ctrl.uCfaType = (byte)gRawImage.m_RawType.Pattern;
                obc_ctrl.uCfaPrecision = (byte)gRawImage.m_RawType.InputDataBits;
                obc_ctrl.uGainIndex = GainIndex;
                obc_ctrl.uWeightTable[0] = WeightTable[0];
                obc_ctrl.uWeightTable[1] = WeightTable[1];
                obc_ctrl.uWeightTable[2] = WeightTable[2];
                obc_ctrl.uWeightTable[3] = WeightTable[3];
                obc_ctrl.uWeightTable[4] = WeightTable[4];
                obc_ctrl.uWeightTable[5] = WeightTable[5];
                obc_ctrl.uWeightTable[6] = WeightTable[6];
                obc_ctrl.uWeightTable[7] = WeightTable[7];
                obc_ctrl.uWeightTable[8] = WeightTable[8];
                obc_ctrl.uKeepCaliData = KeepCali;
                obc_ctrl.uAutoAssignValue = AutoAssignValue; // 0: manual table 1: auto assign table
                obc_ctrl.uDumpCaliData = Dump_clip_image;
                obc_ctrl.uDecomp_enable = gRawImage.m_RawType.decomp_enable;// 0: no decompression (original rawimage) 1: apply decompression(simulate rawimage)
                obc_ctrl.uDecomp_input_bits = gRawImage.m_RawType.decomp_input_bits;
                obc_ctrl.uDecomp_output_bits = gRawImage.m_RawType.decomp_output_bits;
                // Casts to ushort keep the low 16 bits, so a width of 70000 would reach the
                // library as 4464.
                obc_ctrl.u2ImageWidth = (ushort)gRawImage.m_RawType.Width;
                obc_ctrl.u2ImageHeight = (ushort)gRawImage.m_RawType.Height;
                obc_ctrl.u2ImageClipX = (ushort)gRawImage.m_RawType.ClipX;
                obc_ctrl.u2ImageClipY = (ushort)gRawImage.m_RawType.ClipY;
                obc_ctrl.u2ImageClipWidth = (ushort)gRawImage.m_RawType.ClipWidth;
                obc_ctrl.u2ImageClipHeight = (ushort)gRawImage.m_RawType.ClipHeight;
                obc_ctrl.u2TargetValue = (ushort)TargetValue;
                obc_ctrl.u2Decomp_range0_f0 = (ushort)gRawImage.m_RawType.decomp_range0_f0;
                obc_ctrl.u2Decomp_range0_f1 = (ushort)gRawImage.m_RawType.decomp_range0_f1;
                obc_ctrl.u2Decomp_range0_f2 = (ushort)gRawImage.m_RawType.decomp_range0_f2;
                obc_ctrl.u2Decomp_range0 = (ushort)gRawImage.m_RawType.decomp_range0;
                obc_ctrl.u2Decomp_range1_f0 = (ushort)gRawImage.m_RawType.decomp_range1_f0;
                obc_ctrl.u2Decomp_range1_f1 = (ushort)gRawImage.m_RawType.decomp_range1_f1;
                obc_ctrl.u2Decomp_range1_f2 = (ushort)gRawImage.m_RawType.decomp_range1_f2;
                obc_ctrl.u2Decomp_range1 = (ushort)gRawImage.m_RawType.decomp_range1;
                obc_ctrl.u2Decomp_range2_f0 = (ushort)gRawImage.m_RawType.decomp_range2_f0;
                obc_ctrl.u2Decomp_range2_f1 = (ushort)gRawImage.m_RawType.decomp_range2_f1;
                obc_ctrl.u2Decomp_range2_f2 = (ushort)gRawImage.m_RawType.decomp_range2_f2;
                obc_ctrl.u2Decomp_range2 = (ushort)gRawImage.m_RawType.decomp_range2;
                obc_ctrl.u2Decomp_range3_f0 = (ushort)gRawImage.m_RawType.decomp_range3_f0;
                obc_ctrl.u2Decomp_range3_f1 = (ushort)gRawImage.m_RawType.decomp_range3_f1;
                obc_ctrl.u2Decomp_range3_f2 = (ushort)gRawImage.m_RawType.decomp_range3_f2;

                // The log is always built, but it is only shown when Debug Log is checked.
                Debug_log = "ChipName = " + strChipName + ",ChipID = " + obc_ctrl.uChipID + "\n";
                Debug_log = Debug_log + "WeightTable[0] = " + obc_ctrl.uWeightTable[0] + ", WeightTable[1] = " + obc_ctrl.uWeightTable[1] + ", WeightTable[2] = " + obc_ctrl.uWeightTable[2] + "\n";
                Debug_log = Debug_log + "FileName = " + strFilePath + "\n";
                Debug_log = Debug_log + "Raw_Width = " + obc_ctrl.u2ImageWidth + ", Raw_Height = " + obc_ctrl.u2ImageHeight + "\n";
                Debug_log = Debug_log + "Clip_Width = " + obc_ctrl.u2ImageClipWidth + ", Clip_Height = " + obc_ctrl.u2ImageClipHeight + "\n";
                Debug_log = Debug_log + "Clip_X = " + obc_ctrl.u2ImageClipX + ", Clip_Y = " + obc_ctrl.u2ImageClipY + "\n";
                Debug_log = Debug_log + "Raw_CFA_Type = " + obc_ctrl.uCfaType + ", Raw_Bit = " + obc_ctrl.uCfaPrecision + "\n";
                Debug_log = Debug_log + "AutoAssign = " + obc_ctrl.uAutoAssignValue + ", CaliGainIndex = " + obc_ctrl.uGainIndex + "\n";

                if (DebugLogEn) MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                // The struct is copied into unmanaged memory, so the library receives a flat
                // pointer with the managed field layout.
                IntPtr pPluginCtrl = Marshal.AllocHGlobal(Marshal.SizeOf(obc_ctrl)); //请求非托管内存
                Marshal.StructureToPtr(obc_ctrl, pPluginCtrl, true);

                // Plugin mode is set on the handle before the OBC call.
                DoCalibration_SettingParam(handle, true);
                // The result code is only printed, so the size and data fetch below run whether
                // calibration succeeded or failed.
                nRet = DoCalibrationOBC(handle, pPluginCtrl, strFilePath, Output);
                Console.WriteLine("DoCalibrationOBC - Result = {0}", (nRet == 0 ? "SUCCESS" : "FAIL"));

                // m_pData is sized from m_pDataSize whatever the size query returned. The buffer
                // copy runs only when that query returns 0.
                nRet = DoCalibrationGetDataSize(handle, 1, ref m_pDataSize);
                m_pData = new byte[m_pDataSize];

                if (nRet == 0)
                {
                    nRet = DoCalibrationGetDataBuffer(handle, 1, m_pDataSize, m_pData);
                }
                DoCalibration_ReleaseHandle(handle);
                // Keep Cali Data becomes usable only after a calibration has run.
                KeepCaliData.Enabled = true;
            }
            catch (Exception exce)
            {
                // A failed run redraws no table and enables no apply.
                Console.WriteLine("{0}", exce);
                // Any exception, including one from loading the library, shows the message and
                // leaves the table and apply buttons as they were.
                MessageBox.Show("OBC calibration fail!!" + Environment.NewLine + exce.Message);
                return;
            }
            // After a completed run, the table is refilled from Output and both apply paths are
            // enabled.
            ShowRGBTable();
            btn_ApplyToCamera.Enabled = true;
            CaliApply.Enabled = true;
        }

        private void ApplyOBCToAPI(object obj)
        {
            byte[] rxbuffer = null;
            byte[] m_SendVal;
            int nIndex = 0;
            IQ_CMD_RESPONSE_S response;
            string strChipName = "";
            // Runs from the IQComm task queue and assumes m_IQComm is set, which
            // btn_ApplyToCamera_Click checks before queueing.
            strChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.CHIPID_TO_STRING);

            if (m_ConnectMode == CONNECT_MODE.MODE_USB)
            {
                m_IQComm.ReceiveUsbApiPacket((short)APIID_GetOBC, out rxbuffer);
            }
            else if (m_ConnectMode == CONNECT_MODE.MODE_UART)
            {
                m_IQComm.ReceiveUartApiPacket((short)APIID_GetOBC, out rxbuffer);
            }
            else
            {
                m_IQComm.ReceiveApiPacket((short)APIID_GetOBC, out rxbuffer);
            }
            // The packet is rewritten only at its expected size: 16 + 16×2×4 + 8 = 152 bytes when
            // TableSize is 16. Any other size leaves the board unchanged.
            if (rxbuffer.Length == 16 + (TableSize * 2) * 4 + 2 + 2 + 2 + 2)
            {
                Debug_log = "ChipName = " + strChipName + "\n";
                Debug_log = Debug_log + "OBC api includes OP_Type, AutoVal and ManualVal.\n";
                //Copy OP_Type(uint)
                nIndex = 12;
                m_SendVal = BitConverter.GetBytes(OpType);
                Buffer.BlockCopy(m_SendVal, 0, rxbuffer, nIndex, 4);
                nIndex = nIndex + 4;
                //Copy AutoVal which is ushort[TableSize](ex.16)
                for (int i = 0; i < 4; i++) //R_GB GB_B
                {
                    // Four 32-byte chunks copy all 64 ushorts of Output_t, so bytes 16–143 hold
                    // the interleaved table.
                    Buffer.BlockCopy(Output_t, (TableSize * 2) * i, rxbuffer, nIndex, TableSize * 2);
                    nIndex = nIndex + TableSize * 2;
                }
                //Copy ManualVal which is ushort[4]
                for (int i = 0; i < 4; i++) //Manual
                {
                    // Byte offsets 0, 32, 64 and 96 take Output[0], [16], [32] and [48], the first
                    // entry of each channel, into bytes 144–151.
                    Buffer.BlockCopy(Output, (TableSize * 2) * i, rxbuffer, nIndex, 2);
                    nIndex = nIndex + 2;
                }

                if (m_ConnectMode == CONNECT_MODE.MODE_USB)
                {
                    response = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, rxbuffer, rxbuffer.Length);
                }
                else if (m_ConnectMode == CONNECT_MODE.MODE_UART)
                {
                    response = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, rxbuffer, rxbuffer.Length);
                }
                else
                {
                    response = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, rxbuffer, rxbuffer.Length);
                }

                // A failed send is reported, but nothing is retried.
                if (response.ResCode != IQCOMM_SUCCESS.NO_ERROR_SUCCESS)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + strChipName + "\n";
                Debug_log = Debug_log + "OBC api structure mismatch.";
                MessageBox.Show("OBC api structure mismatch.");
            }

            if (DebugLogEn) MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        private void btn_ApplyToCamera_Click(object sender, EventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    int index = 0;
                    for (int i = 0; i < 4; ++i)
                    {
                        for (int j = 0; j < TableSize * 4; j += 4)
                        {
                            // Transposes channel-major Output into entry-major Output_t. For
                            // example, Output[17] (Gr, entry 1) lands at Output_t[5], with i = 1
                            // and j = 4.
                            Output_t[j + i] = Output[index];
                            index = index + 1;
                        }
                    }
                    // The packet is built and sent later by the queued ApplyOBCToAPI, which reads
                    // Output_t from the field.
                    m_IQComm.updateTaskQueue(ApplyOBCToAPI, null);
                }
                else
                {
                    MessageBox.Show("[Apply OBC Table To EVB] - Please check the EVB connect status.");
                }
                // Whether or not the board is connected, the buttons are disabled, so another
                // calibration is needed before the next apply.
                CalOBGain.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
            else
            {
                MessageBox.Show("[Apply OBC Table To EVB] - Current EVB status is disconnect.");
            }
        }

        private void RGBTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void ShowImagePictureBox_Click(object sender, EventArgs e)
        {

        }

        private void WeightTable_DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void WeightTable_Enable_CheckedChanged(object sender, EventArgs e)
        {
            if (WeightTable_Enable.Checked)
            {
                WeightTable_DataGridView.Visible = false;
            }
            else
            {
                WeightTable_DataGridView.Visible = true;
            }
        }

        private void labelMin_Click(object sender, EventArgs e)
        {
        }

        private void SetRawParameters_Enter(object sender, EventArgs e)
        {

        }

        private void AutoAssign_CheckedChanged(object sender, EventArgs e)
        {
            if (AutoAssign.Checked)
            {
                AutoAssignValue = 1;
                CaliGainIndex_Numeric.Enabled = false;
            }
            else
            {
                AutoAssignValue = 0;
                CaliGainIndex_Numeric.Enabled = true;
            }
            if (m_strFileName != "")
            {
                if (!LoadCaliData.Checked)
                {
                    CalOBGain.Enabled = true;
                }
            }
        }

        private void CaliApply_Click(object sender, EventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    // Load mode sends a .data file as it is. Otherwise the blob from the last
                    // CalOBGain_Click is sent.
                    if (LoadCaliData.Checked)
                    {
                        //LoadCaliData::Decode
                        //保留原本open path功能，路徑改為可以讓data檔案直接自動建入路徑
                        if (!File.Exists(FilePathTextBox.Text))
                        {
                            MessageBox.Show("[Apply OBC Table To EVB] - Please select the Cali file.");
                            return;
                        }
                        // The whole file is read into arSendData before queueing. The queued task
                        // reads that array, not the file.
                        binaryReader = new BinaryReader(File.Open(FilePathTextBox.Text, FileMode.Open, FileAccess.Read));
                        nSendDataLength = (int)binaryReader.BaseStream.Length;
                        arSendData = binaryReader.ReadBytes(nSendDataLength);
                        //Apply to EVB
                        m_IQComm.updateTaskQueue(CaliApplyOBCToData, APIID_GetApplyOBC);
                        binaryReader.Dispose();
                        binaryReader.Close();
                    }
                    else
                    {
                        m_IQComm.updateTaskQueue(RawImageCaliApplyOBCToData, APIID_GetApplyOBC);
                    }
                }
                else
                {
                    MessageBox.Show("[Apply OBC Table To EVB] - Please check the EVB connect status.");
                }
                //Can't be changed before Apply To EVB
                CalOBGain.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
            else
            {
                MessageBox.Show("[Apply OBC Table To EVB] - Current EVB status is disconnect.");
            }
        }

        private void CaliApplyOBCToData(object obj)
        {
            // Packet = eight-byte header + file contents. The header is the 2-byte item id, the 2
            // low bytes of int 1, and 4 zero bytes, in machine byte order.
            byte[] txbuffer = new byte[8 + nSendDataLength];
            byte[] m_SendVal;
            int nIndex = 0;
            IQ_CMD_RESPONSE_S response;
            // Unboxing needs exactly a boxed short, as CaliApply_Click passes APIID_GetApplyOBC.
            short callitemID = (short)obj;
            string strChipName = "";
            strChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.CHIPID_TO_STRING);

            if (txbuffer.Length == 8 + nSendDataLength)
            {
                Debug_log = "ChipName = " + strChipName + "\n";
                Debug_log = Debug_log + "OBC api includes only shading table.\n\n";
                if (DebugLogEn) MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                m_SendVal = BitConverter.GetBytes(callitemID);
                Buffer.BlockCopy(m_SendVal, 0, txbuffer, nIndex, 2);
                nIndex = nIndex + 2;
                // GetBytes(1) yields four bytes for an int, and only the first two are copied into
                // the 2-byte slot.
                m_SendVal = BitConverter.GetBytes(1);
                Buffer.BlockCopy(m_SendVal, 0, txbuffer, nIndex, 2);
                nIndex = nIndex + 2;
                m_SendVal = BitConverter.GetBytes(0);
                Buffer.BlockCopy(m_SendVal, 0, txbuffer, nIndex, 4);
                nIndex = nIndex + 4;

                // The payload starts at offset 8 and is copied as raw bytes.
                Buffer.BlockCopy(arSendData, 0, txbuffer, nIndex, nSendDataLength);

                if (m_ConnectMode == CONNECT_MODE.MODE_USB)
                {
                    response = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, txbuffer, txbuffer.Length);
                }
                else if (m_ConnectMode == CONNECT_MODE.MODE_UART)
                {
                    response = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, txbuffer, txbuffer.Length);
                }
                else
                {
                    response = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, txbuffer, txbuffer.Length);
                }

                if (response.ResCode != IQCOMM_SUCCESS.NO_ERROR_SUCCESS)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + strChipName + "\n";
                Debug_log = Debug_log + "OBC api structure mismatch.";
                MessageBox.Show("OBC api structure mismatch.");
            }

            if (DebugLogEn) MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        private void RawImageCaliApplyOBCToData(object obj)
        {
            // Same eight-byte header as CaliApplyOBCToData, followed by the m_pData blob of
            // m_pDataSize bytes that the last calibration run left.
            byte[] txbuffer = new byte[8 + m_pDataSize];
            byte[] m_SendVal;
            int nIndex = 0;
            IQ_CMD_RESPONSE_S response;
            short callitemID = (short)obj;
            string strChipName = "";
            strChipName = m_IQComm.GetChipNameByID(m_chipID, STRING_OPERATE_TYPE_E.CHIPID_TO_STRING);

            if (txbuffer.Length == 8 + m_pDataSize)
            {
                Debug_log = "ChipName = " + strChipName + "\n";
                Debug_log = Debug_log + "OBC api includes only shading table.\n\n";
                if (DebugLogEn) MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                m_SendVal = BitConverter.GetBytes(callitemID);
                Buffer.BlockCopy(m_SendVal, 0, txbuffer, nIndex, 2);
                nIndex = nIndex + 2;
                m_SendVal = BitConverter.GetBytes(1);
                Buffer.BlockCopy(m_SendVal, 0, txbuffer, nIndex, 2);
                nIndex = nIndex + 2;
                m_SendVal = BitConverter.GetBytes(0);
                Buffer.BlockCopy(m_SendVal, 0, txbuffer, nIndex, 4);
                nIndex = nIndex + 4;

                Buffer.BlockCopy(m_pData, 0, txbuffer, nIndex, m_pDataSize);

                if (m_ConnectMode == CONNECT_MODE.MODE_USB)
                {
                    response = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, txbuffer, txbuffer.Length);
                }
                else if (m_ConnectMode == CONNECT_MODE.MODE_UART)
                {
                    response = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, txbuffer, txbuffer.Length);
                }
                else
                {
                    response = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.CAMDRV_CMD_API_PACKET, txbuffer, txbuffer.Length);
                }

                if (response.ResCode != IQCOMM_SUCCESS.NO_ERROR_SUCCESS)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + strChipName + "\n";
                Debug_log = Debug_log + "OBC api structure mismatch.";
                MessageBox.Show("OBC api structure mismatch.");
            }

            if (DebugLogEn) MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        private void LoadCaliData_CheckedChanged(object sender, EventArgs e)
        {
            // Load mode locks image, weight and calibration controls and enables only the file
            // group. Apply becomes available once the path box has text.
            if (LoadCaliData.Checked)
            {
                //Side Panel
                gbxColorWeight.Enabled = false;
                SetOBCParameters.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CalOBGain.Enabled = false;
                //Upside Panel
                OpenRawImageButton.Enabled = false;
                SetRawFormatButton.Enabled = false;
                LoadCaliData_Group.Enabled = true;
                DemosaicingCheckBox.Enabled = false;
                checkBox_ShowTable.Enabled = false;
                DumpData.Enabled = false;
                DebugLog_CheckBox.Enabled = false;
                if (FilePathTextBox.Text != "")
                {
                    CaliApply.Enabled = true;
                }
                else
                {
                    CaliApply.Enabled = false;
                }
            }
            else
            {
                //Side Panel
                gbxColorWeight.Enabled = true;
                SetOBCParameters.Enabled = true;
                btn_ApplyToCamera.Enabled = false;
                CalOBGain.Enabled = false;
                CaliApply.Enabled = false;
                //Upside Panel
                OpenRawImageButton.Enabled = true;
                SetRawFormatButton.Enabled = true;
                LoadCaliData_Group.Enabled = false;
                DemosaicingCheckBox.Enabled = true;
                checkBox_ShowTable.Enabled = true;
                DumpData.Enabled = true;
                DebugLog_CheckBox.Enabled = true;
            }
        }

        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Application.StartupPath; //絕對路徑
            openFileDialog.Filter = "Data. file (*.data)|*.data"; //過慮檔案類型
            // The dialog opens only in load mode. Cancelling resets the path box through
            // InitializeButtonStatus.
            if (LoadCaliData.Checked)
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FilePathTextBox.Text = openFileDialog.FileName;
                    CalOBGain.Enabled = false;
                    btn_ApplyToCamera.Enabled = false;
                    CaliApply.Enabled = true;
                }
                else
                {
                    InitializeButtonStatus();
                }
            }
        }

        /// <summary>
        /// Resets the label and path box to the placeholder text. The group and text box stay
        /// enabled only while a connection is open.
        /// </summary>
        private void InitializeButtonStatus()
        {
            bool isSelectedFile = true;
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    FilePathTextBox.Enabled = true;
                    LoadCaliData_Group.Enabled = true;
                    FilePathLabel.Text = "Cali File Path : ";
                    FilePathTextBox.Text = "Select the Cali file path.";
                    FilePathTextBox.ReadOnly = true;
                    FilePathTextBox.Multiline = true;
                }
                else
                {
                    FilePathTextBox.Enabled = false;
                    LoadCaliData_Group.Enabled = false;
                    FilePathLabel.Text = "Cali File Path : ";
                    FilePathTextBox.Text = "Select the Cali file path.";
                    FilePathTextBox.ReadOnly = true;
                    FilePathTextBox.Multiline = true;
                }
            }
            else
            {
                LoadCaliData_Group.Enabled = false;
                FilePathLabel.Text = "Cali File Path : ";
                FilePathTextBox.Text = "Select the Cali file path.";
                FilePathTextBox.ReadOnly = true;
                FilePathTextBox.Multiline = true;
            }

        }

        private void DumpData_CheckedChanged(object sender, EventArgs e)
        {
            if (DumpData.Checked)
            {
                // Passed as uDumpCaliData on the next run, and checking it re-enables calibration
                // when a file is open.
                Dump_clip_image = 1;
                if (m_strFileName != "")
                {
                    CalOBGain.Enabled = true;
                }
            }
            else
            {
                Dump_clip_image = 0;
            }
        }

        private void Target_TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Any key disables calibration until Enter commits a value.
            CalOBGain.Enabled = false;
            if (e.KeyCode == Keys.Enter)
            {
                double result = 0;
                bool isNumeric = double.TryParse(Target_TextBox.Text, out result);
                // Parses as double and then truncates. For example, "12.7" stores 12. Invalid or
                // out-of-range text resets the box to "0", and TargetValue keeps its previous
                // value.
                if (isNumeric && result >= 0 && result <= OBC_GAIN_MAX)
                {
                    TargetValue = (ushort)result;
                }
                else
                {
                    Target_TextBox.Text = Convert.ToString(0);
                    MessageBox.Show("Target is out of bound (range: 0~65535).");
                }
                if (m_strFileName != "")
                {
                    CalOBGain.Enabled = true;
                }
            }
        }

        private void KeepCaliData_CheckedChanged(object sender, EventArgs e)
        {
            if (KeepCaliData.Checked)
            {
                KeepCali = 1;
            }
            else
            {
                KeepCali = 0;
            }
        }
        /// <summary>
        /// Releases the designer components, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions every control and wires each event to the handlers above. RGBTable
        /// and ShowImagePictureBox share one location, and only one of them is visible at a time.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.SetInitParameters = new System.Windows.Forms.GroupBox();
            this.DumpData = new System.Windows.Forms.CheckBox();
            this.LoadCaliData = new System.Windows.Forms.CheckBox();
            this.ShowColorIndex = new System.Windows.Forms.ComboBox();
            this.DemosaicingCheckBox = new System.Windows.Forms.CheckBox();
            this.Color_label = new System.Windows.Forms.Label();
            this.DebugLog_CheckBox = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowTable = new System.Windows.Forms.CheckBox();
            this.AutomaticZoomCheckBox = new System.Windows.Forms.CheckBox();
            this.SetRawFormatButton = new System.Windows.Forms.Button();
            this.OpenRawImageButton = new System.Windows.Forms.Button();
            this.FilePathLabel = new System.Windows.Forms.Label();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.SelectFilePathButton = new System.Windows.Forms.Button();
            this.gbxColorWeight = new System.Windows.Forms.GroupBox();
            this.WeightTable_DataGridView = new System.Windows.Forms.DataGridView();
            this.SetOBCParameters = new System.Windows.Forms.GroupBox();
            this.Target_TextBox = new System.Windows.Forms.TextBox();
            this.Target = new System.Windows.Forms.Label();
            this.KeepCaliData = new System.Windows.Forms.CheckBox();
            this.AutoAssign = new System.Windows.Forms.CheckBox();
            this.CaliGainIndex_Numeric = new System.Windows.Forms.NumericUpDown();
            this.CaliGainIndex = new System.Windows.Forms.Label();
            this.WeightTable_Enable = new System.Windows.Forms.CheckBox();
            this.CalOBGain = new System.Windows.Forms.Button();
            this.CaliApply = new System.Windows.Forms.Button();
            this.btn_ApplyToCamera = new System.Windows.Forms.Button();
            this.OBC_R_TextBox = new System.Windows.Forms.TextBox();
            this.OBC_B_Label = new System.Windows.Forms.Label();
            this.OBC_Gr_Label = new System.Windows.Forms.Label();
            this.OBC_Gb_Label = new System.Windows.Forms.Label();
            this.OBC_R_Label = new System.Windows.Forms.Label();
            this.RGBTable = new System.Windows.Forms.DataGridView();
            this.ShowImagePictureBox = new System.Windows.Forms.PictureBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.labelMax = new System.Windows.Forms.Label();
            this.labelMid = new System.Windows.Forms.Label();
            this.labelMin = new System.Windows.Forms.Label();
            this.panelForColor = new System.Windows.Forms.Panel();
            this.LoadCaliData_Group = new System.Windows.Forms.GroupBox();
            this.ApplyToEVB = new System.Windows.Forms.GroupBox();
            this.SetInitParameters.SuspendLayout();
            this.gbxColorWeight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WeightTable_DataGridView)).BeginInit();
            this.SetOBCParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CaliGainIndex_Numeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RGBTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShowImagePictureBox)).BeginInit();
            this.panelForColor.SuspendLayout();
            this.LoadCaliData_Group.SuspendLayout();
            this.ApplyToEVB.SuspendLayout();
            this.SuspendLayout();
            // 
            // SetInitParameters
            // 
            this.SetInitParameters.Controls.Add(this.DumpData);
            this.SetInitParameters.Controls.Add(this.LoadCaliData);
            this.SetInitParameters.Controls.Add(this.ShowColorIndex);
            this.SetInitParameters.Controls.Add(this.DemosaicingCheckBox);
            this.SetInitParameters.Controls.Add(this.Color_label);
            this.SetInitParameters.Controls.Add(this.DebugLog_CheckBox);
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
            this.DumpData.TabIndex = 50;
            this.DumpData.Text = "Dump Data";
            this.DumpData.UseVisualStyleBackColor = true;
            this.DumpData.CheckedChanged += new System.EventHandler(this.DumpData_CheckedChanged);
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
            this.ShowColorIndex.Location = new System.Drawing.Point(191, 86);
            this.ShowColorIndex.Name = "ShowColorIndex";
            this.ShowColorIndex.Size = new System.Drawing.Size(38, 23);
            this.ShowColorIndex.TabIndex = 36;
            this.ShowColorIndex.SelectedIndexChanged += new System.EventHandler(this.ShowColorIndex_SelectedIndexChanged);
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
            this.Color_label.Location = new System.Drawing.Point(143, 89);
            this.Color_label.Name = "Color_label";
            this.Color_label.Size = new System.Drawing.Size(42, 15);
            this.Color_label.TabIndex = 40;
            this.Color_label.Text = "Color: ";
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
            // checkBox_ShowTable
            // 
            this.checkBox_ShowTable.AutoSize = true;
            this.checkBox_ShowTable.Location = new System.Drawing.Point(8, 88);
            this.checkBox_ShowTable.Name = "checkBox_ShowTable";
            this.checkBox_ShowTable.Size = new System.Drawing.Size(116, 19);
            this.checkBox_ShowTable.TabIndex = 5;
            this.checkBox_ShowTable.Text = "Show OBC Table";
            this.checkBox_ShowTable.UseVisualStyleBackColor = true;
            this.checkBox_ShowTable.CheckedChanged += new System.EventHandler(this.ShowOBC_CheckedChanged);
            // 
            // AutomaticZoomCheckBox
            // 
            this.AutomaticZoomCheckBox.AutoSize = true;
            this.AutomaticZoomCheckBox.Location = new System.Drawing.Point(146, 113);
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
            this.FilePathLabel.TabIndex = 49;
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
            this.FilePathTextBox.TabIndex = 48;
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
            this.gbxColorWeight.Controls.Add(this.WeightTable_DataGridView);
            this.gbxColorWeight.Location = new System.Drawing.Point(292, 6);
            this.gbxColorWeight.Name = "gbxColorWeight";
            this.gbxColorWeight.Size = new System.Drawing.Size(439, 115);
            this.gbxColorWeight.TabIndex = 24;
            this.gbxColorWeight.TabStop = false;
            this.gbxColorWeight.Text = "Weight Table";
            // 
            // WeightTable_DataGridView
            // 
            this.WeightTable_DataGridView.AllowUserToAddRows = false;
            this.WeightTable_DataGridView.AllowUserToDeleteRows = false;
            this.WeightTable_DataGridView.AllowUserToResizeColumns = false;
            this.WeightTable_DataGridView.AllowUserToResizeRows = false;
            this.WeightTable_DataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.WeightTable_DataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.WeightTable_DataGridView.ColumnHeadersHeight = 4;
            this.WeightTable_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.WeightTable_DataGridView.ColumnHeadersVisible = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.WeightTable_DataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.WeightTable_DataGridView.Location = new System.Drawing.Point(8, 17);
            this.WeightTable_DataGridView.Name = "WeightTable_DataGridView";
            this.WeightTable_DataGridView.RowHeadersVisible = false;
            this.WeightTable_DataGridView.RowHeadersWidth = 4;
            this.WeightTable_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.WeightTable_DataGridView.RowTemplate.Height = 24;
            this.WeightTable_DataGridView.Size = new System.Drawing.Size(423, 93);
            this.WeightTable_DataGridView.TabIndex = 0;
            this.WeightTable_DataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.WeightTable_DataGridView_CellContentClick);
            this.WeightTable_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.WeightTable_CellValueChanged);
            // 
            // SetOBCParameters
            // 
            this.SetOBCParameters.Controls.Add(this.Target_TextBox);
            this.SetOBCParameters.Controls.Add(this.Target);
            this.SetOBCParameters.Controls.Add(this.KeepCaliData);
            this.SetOBCParameters.Controls.Add(this.AutoAssign);
            this.SetOBCParameters.Controls.Add(this.CaliGainIndex_Numeric);
            this.SetOBCParameters.Controls.Add(this.CaliGainIndex);
            this.SetOBCParameters.Controls.Add(this.WeightTable_Enable);
            this.SetOBCParameters.Controls.Add(this.CalOBGain);
            this.SetOBCParameters.Location = new System.Drawing.Point(733, 6);
            this.SetOBCParameters.Name = "SetOBCParameters";
            this.SetOBCParameters.Size = new System.Drawing.Size(353, 126);
            this.SetOBCParameters.TabIndex = 25;
            this.SetOBCParameters.TabStop = false;
            this.SetOBCParameters.Text = "Set OBC Parameters";
            // 
            // Target_TextBox
            // 
            this.Target_TextBox.BackColor = System.Drawing.Color.LightCyan;
            this.Target_TextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Target_TextBox.ForeColor = System.Drawing.Color.Black;
            this.Target_TextBox.Location = new System.Drawing.Point(49, 87);
            this.Target_TextBox.Name = "Target_TextBox";
            this.Target_TextBox.Size = new System.Drawing.Size(50, 26);
            this.Target_TextBox.TabIndex = 50;
            this.Target_TextBox.Text = "0";
            this.Target_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Target_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Target_TextBox_PreviewKeyDown);
            // 
            // Target
            // 
            this.Target.AutoSize = true;
            this.Target.Location = new System.Drawing.Point(6, 93);
            this.Target.Name = "Target";
            this.Target.Size = new System.Drawing.Size(44, 15);
            this.Target.TabIndex = 1;
            this.Target.Text = "Target:";
            // 
            // KeepCaliData
            // 
            this.KeepCaliData.AutoSize = true;
            this.KeepCaliData.Location = new System.Drawing.Point(108, 61);
            this.KeepCaliData.Name = "KeepCaliData";
            this.KeepCaliData.Size = new System.Drawing.Size(105, 19);
            this.KeepCaliData.TabIndex = 49;
            this.KeepCaliData.Text = "Keep Cali Data";
            this.KeepCaliData.UseVisualStyleBackColor = true;
            this.KeepCaliData.CheckedChanged += new System.EventHandler(this.KeepCaliData_CheckedChanged);
            // 
            // AutoAssign
            // 
            this.AutoAssign.AutoSize = true;
            this.AutoAssign.Location = new System.Drawing.Point(6, 31);
            this.AutoAssign.Name = "AutoAssign";
            this.AutoAssign.Size = new System.Drawing.Size(93, 19);
            this.AutoAssign.TabIndex = 48;
            this.AutoAssign.Text = "AutoAssign";
            this.AutoAssign.UseVisualStyleBackColor = true;
            this.AutoAssign.CheckedChanged += new System.EventHandler(this.AutoAssign_CheckedChanged);
            // 
            // CaliGainIndex_Numeric
            // 
            this.CaliGainIndex_Numeric.Font = new System.Drawing.Font("Calibri", 10F);
            this.CaliGainIndex_Numeric.Location = new System.Drawing.Point(200, 30);
            this.CaliGainIndex_Numeric.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.CaliGainIndex_Numeric.Name = "CaliGainIndex_Numeric";
            this.CaliGainIndex_Numeric.Size = new System.Drawing.Size(40, 24);
            this.CaliGainIndex_Numeric.TabIndex = 47;
            this.CaliGainIndex_Numeric.ValueChanged += new System.EventHandler(this.CaliGainIndex_ValueChanged);
            // 
            // CaliGainIndex
            // 
            this.CaliGainIndex.AutoSize = true;
            this.CaliGainIndex.Location = new System.Drawing.Point(105, 32);
            this.CaliGainIndex.Name = "CaliGainIndex";
            this.CaliGainIndex.Size = new System.Drawing.Size(89, 15);
            this.CaliGainIndex.TabIndex = 46;
            this.CaliGainIndex.Text = "Cali Gain Index:";
            // 
            // WeightTable_Enable
            // 
            this.WeightTable_Enable.AutoSize = true;
            this.WeightTable_Enable.Location = new System.Drawing.Point(6, 62);
            this.WeightTable_Enable.Name = "WeightTable_Enable";
            this.WeightTable_Enable.Size = new System.Drawing.Size(97, 19);
            this.WeightTable_Enable.TabIndex = 45;
            this.WeightTable_Enable.Text = "Weight Table";
            this.WeightTable_Enable.UseVisualStyleBackColor = true;
            this.WeightTable_Enable.CheckedChanged += new System.EventHandler(this.WeightTable_Enable_CheckedChanged);
            // 
            // CalOBGain
            // 
            this.CalOBGain.Location = new System.Drawing.Point(108, 88);
            this.CalOBGain.Name = "CalOBGain";
            this.CalOBGain.Size = new System.Drawing.Size(75, 24);
            this.CalOBGain.TabIndex = 43;
            this.CalOBGain.Text = "CalOBGain";
            this.CalOBGain.UseVisualStyleBackColor = true;
            this.CalOBGain.Click += new System.EventHandler(this.CalOBGain_Click);
            // 
            // CaliApply
            // 
            this.CaliApply.Location = new System.Drawing.Point(210, 27);
            this.CaliApply.Name = "CaliApply";
            this.CaliApply.Size = new System.Drawing.Size(75, 24);
            this.CaliApply.TabIndex = 49;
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
            // RGBTable
            //  
            this.RGBTable.AllowUserToAddRows = false;
            this.RGBTable.AllowUserToDeleteRows = false;
            this.RGBTable.AllowUserToResizeColumns = false;
            this.RGBTable.AllowUserToResizeRows = false;
            this.RGBTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.RGBTable.BackgroundColor = System.Drawing.Color.White;
            this.RGBTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.RGBTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.RGBTable.Location = new System.Drawing.Point(6, 303);
            this.RGBTable.Name = "RGBTable";
            this.RGBTable.RowHeadersVisible = false;
            this.RGBTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.RGBTable.RowTemplate.Height = 24;
            this.RGBTable.Size = new System.Drawing.Size(1080, 143);
            this.RGBTable.TabIndex = 34;
            this.RGBTable.Visible = false;
            this.RGBTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.RGBTable_CellContentClick);
            this.RGBTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.RGBTable_CellValueChanged);
            // 
            // ShowImagePictureBox
            // 
            this.ShowImagePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.ShowImagePictureBox.Location = new System.Drawing.Point(6, 303);
            this.ShowImagePictureBox.Name = "ShowImagePictureBox";
            this.ShowImagePictureBox.Size = new System.Drawing.Size(1080, 250);
            this.ShowImagePictureBox.TabIndex = 0;
            this.ShowImagePictureBox.TabStop = false;
            this.ShowImagePictureBox.Click += new System.EventHandler(this.ShowImagePictureBox_Click);
            this.ShowImagePictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.ShowImagePictureBox_Paint);
            this.ShowImagePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseDown);
            this.ShowImagePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseMove);
            this.ShowImagePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseUp);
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
            // LoadCaliData_Group
            // 
            this.LoadCaliData_Group.Controls.Add(this.FilePathLabel);
            this.LoadCaliData_Group.Controls.Add(this.FilePathTextBox);
            this.LoadCaliData_Group.Controls.Add(this.SelectFilePathButton);
            this.LoadCaliData_Group.Location = new System.Drawing.Point(6, 182);
            this.LoadCaliData_Group.Name = "LoadCaliData_Group";
            this.LoadCaliData_Group.Size = new System.Drawing.Size(280, 116);
            this.LoadCaliData_Group.TabIndex = 35;
            this.LoadCaliData_Group.TabStop = false;
            this.LoadCaliData_Group.Text = "Load Cali Data";
            // 
            // ApplyToEVB
            // 
            this.ApplyToEVB.Controls.Add(this.CaliApply);
            this.ApplyToEVB.Controls.Add(this.btn_ApplyToCamera);
            this.ApplyToEVB.Location = new System.Drawing.Point(733, 138);
            this.ApplyToEVB.Name = "ApplyToEVB";
            this.ApplyToEVB.Size = new System.Drawing.Size(353, 63);
            this.ApplyToEVB.TabIndex = 51;
            this.ApplyToEVB.TabStop = false;
            this.ApplyToEVB.Text = "Apply To EVB";
            // 
            // FormJaldeBexCalibrationOBC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1104, 585);
            this.Controls.Add(this.ApplyToEVB);
            this.Controls.Add(this.LoadCaliData_Group);
            this.Controls.Add(this.RGBTable);
            this.Controls.Add(this.panelForColor);
            this.Controls.Add(this.SetOBCParameters);
            this.Controls.Add(this.gbxColorWeight);
            this.Controls.Add(this.SetInitParameters);
            this.Controls.Add(this.ShowImagePictureBox);
            this.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormJaldeBexCalibrationOBC";
            this.Text = "FormJaldeBexCalibrationOBC";
            this.Load += new System.EventHandler(this.FormJaldeBexCalibrationOBC_Load);
            this.Resize += new System.EventHandler(this.FormJaldeBexCalibrationOBC_Resize);
            this.SetInitParameters.ResumeLayout(false);
            this.SetInitParameters.PerformLayout();
            this.gbxColorWeight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WeightTable_DataGridView)).EndInit();
            this.SetOBCParameters.ResumeLayout(false);
            this.SetOBCParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CaliGainIndex_Numeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RGBTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShowImagePictureBox)).EndInit();
            this.panelForColor.ResumeLayout(false);
            this.panelForColor.PerformLayout();
            this.LoadCaliData_Group.ResumeLayout(false);
            this.LoadCaliData_Group.PerformLayout();
            this.ApplyToEVB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container disposed by Dispose. It stays null unless designer-created components are
        /// added to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox SetInitParameters;
        private System.Windows.Forms.ComboBox ShowColorIndex;
        private System.Windows.Forms.CheckBox DemosaicingCheckBox;
        private System.Windows.Forms.Label Color_label;
        private System.Windows.Forms.CheckBox checkBox_ShowTable;
        private System.Windows.Forms.CheckBox AutomaticZoomCheckBox;
        private System.Windows.Forms.Button SetRawFormatButton;
        private System.Windows.Forms.Button OpenRawImageButton;
        private System.Windows.Forms.GroupBox gbxColorWeight;
        private System.Windows.Forms.DataGridView WeightTable_DataGridView;
        private System.Windows.Forms.GroupBox SetOBCParameters;
        private System.Windows.Forms.CheckBox DebugLog_CheckBox;
        private System.Windows.Forms.Button CalOBGain;
        private System.Windows.Forms.Button btn_ApplyToCamera;
        /// <summary>
        /// Shown instead of the picture box when Show OBC Table is checked, and edited through
        /// RGBTable_CellValueChanged.
        /// </summary>
        private System.Windows.Forms.DataGridView RGBTable;
        private System.Windows.Forms.PictureBox ShowImagePictureBox;
        private System.Windows.Forms.Label OBC_B_Label;
        private System.Windows.Forms.Label OBC_Gr_Label;
        private System.Windows.Forms.Label OBC_Gb_Label;
        private System.Windows.Forms.Label OBC_R_Label;
        private System.Windows.Forms.TextBox OBC_R_TextBox;
        private System.Windows.Forms.CheckBox WeightTable_Enable;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.CheckBox AutoAssign;
        private System.Windows.Forms.NumericUpDown CaliGainIndex_Numeric;
        private System.Windows.Forms.Label CaliGainIndex;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Label labelMid;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.Panel panelForColor;
        private System.Windows.Forms.Button CaliApply;
        private System.Windows.Forms.CheckBox LoadCaliData;
        private System.Windows.Forms.Button SelectFilePathButton;
        private System.Windows.Forms.TextBox FilePathTextBox;
        private System.Windows.Forms.CheckBox DumpData;
        private System.Windows.Forms.Label FilePathLabel;
        private System.Windows.Forms.GroupBox LoadCaliData_Group;
        private System.Windows.Forms.GroupBox ApplyToEVB;
        private System.Windows.Forms.CheckBox KeepCaliData;
        private System.Windows.Forms.Label Target;
        private System.Windows.Forms.TextBox Target_TextBox;
    }
}
