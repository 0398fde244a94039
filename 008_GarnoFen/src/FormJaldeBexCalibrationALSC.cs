/*
 * Loads a raw sensor image, runs a shading calibration on it through the native CalibrationV20
 * library, shows the resulting per-colour gain grids, and sends them to a connected board. Opening
 * a file runs RawImage processing into a bitmap, which the zoom and pan handlers scale and draw
 * into the picture box. GenTable_Click packs the image format, grid size, colour temperature,
 * RatioTable, OBC and the delta lookup tables into a native struct, calls the library, and copies
 * the three colour planes it writes into Output into one colour-temperature slot of Output_t. The
 * apply buttons queue work on IQComm: ApplyAlscToAPI writes Output_t into the parameter packet
 * read back from the board, and the two Cali Apply paths put an 8-byte header before either a
 * loaded .data file or the buffer the library returned. Most parameter handlers re-enable GenTable
 * once a file name is set, and the apply handlers disable it again together with both apply
 * buttons.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LibComm;

namespace GarnoFen
{
    public class FormJaldeBexCalibrationALSC : Form
    {
        #region [Win32 DLL]
        /// <summary>
        /// GenTable_Click drives these entry points in one sequence on a single handle: create it,
        /// set plugin mode, run DoCalibrationALSC, ask the size of data item 4, fetch that item
        /// into a managed buffer, then release the handle. Output must already have its final
        /// length, set by InitGrid, because the table comes back in it.
        /// </summary>
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern IntPtr DoCalibration_CreateHandle();
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int DoCalibrationGetDataSize(IntPtr handle, byte item_id, ref int pDataSize);
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int DoCalibrationGetDataBuffer(IntPtr handle, byte item_id, int pDataSize, byte[] pData);
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void DoCalibration_SettingParam(IntPtr handle, bool isPluginMode);
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int DoCalibrationALSC(
        IntPtr handle, IntPtr inData, string pStrFileName, byte[] pRatioTable, byte[] pDeltaLUT_X, byte[] pDeltaLUT_Y, ushort[] pOBC, ushort[] pOutput);
        [DllImport("CalibrationV20.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void DoCalibration_ReleaseHandle(IntPtr handle);
        #endregion

        #region [private parameter define]
        private const string RAW_FORM_NAME = "CalibrationALSC";
        private const string IMAGE_BMP_EXT = "*.bmp;*.gif;*.jpg;*.jpeg;*.exif;*.png;*.tiff";
        private const string IMAGE_PPM_EXT = "*.ppm";
        private const string IMAGE_RAW_EXT = "*.raw";
        private const UInt16 OBC_GAIN_MIN = 0;
        private const UInt16 OBC_GAIN_MAX = 65535;
        private const UInt16 AWB_GAIN_MIN = 1024;
        private const UInt16 AWB_GAIN_MAX = 4095;
        private const UInt16 IMAGE_ZOOM_MIM = 25;
        private const UInt16 IMAGE_ZOOM_MAX = 600;
        /// <summary>
        /// RatioTable is three rows of this many entries, 27 bytes in all. Output is sized
        /// GridX_MAX·GridY_MAX·9/3, one full grid per colour: 27·17·3 = 1377 values for the default
        /// chip.
        /// </summary>
        private const UInt16 CALI_ALSC_RATIO_CHANNEL_SIZE = (9);  /* number of color in RatioTable */
        private const UInt16 CALI_ALSC_RGB_NUM = (3);
        private const UInt16 CALI_OBC_CHANNEL_NUM = (4);  /* number of color in OBC */
        /// <summary>
        /// Set by ImageProcessRaw from gRawImage: gBayerArray when the Demosaicing box is clear at
        /// load time, gRGBArray when it is checked. The other array keeps whatever the last load of
        /// that kind left.
        /// </summary>
        public UInt16[] gBayerArray = null;
        public UInt16[,] gRGBArray = null;

        /// <summary>
        /// Bounds for the CT Num box. CTIndex_Numeric.Maximum is kept at CT Num − 1, so at most
        /// three colour-temperature slots exist, matching the three entries of CT_t and the three
        /// slots per colour in Output_t.
        /// </summary>
        private const byte CT_NUMBER_MIN = 1;
        private const byte CT_NUMBER_MAX = 3;
        private const bool CHECK_CONNECT_STATUS = true;

        /// <summary>
        /// Start folder for the image dialog; nothing in this class changes it.
        /// </summary>
        private string m_workFolder = Application.StartupPath;

        private IQComm m_IQComm;
        private ApiVersion apiVersion;
        private string m_strFileName = "";
        /// <summary>
        /// Cursor position in original-image pixels, recomputed on each mouse move over a loaded
        /// image.
        /// </summary>
        private Point m_ImagePos = new Point(0, 0);
        private Point m_mouseDownPoint = new Point(0, 0);
        /// <summary>
        /// Top-left of the visible window inside m_bmpZoomImage, in zoomed pixels; the Paint
        /// handler draws from here.
        /// </summary>
        private Point m_imageCurrentStartPoint = new Point(0, 0);
        /// <summary>
        /// The same corner in original-image pixels. DisplayImage_Zoom scales it by the new ratio,
        /// so the same image point stays at the top-left across zoom steps.
        /// </summary>
        private Point m_imageOriginalStartPoint = new Point(0, 0);
        private RawImage gRawImage = new RawImage();
        /// <summary>
        /// Latest processed bitmap from ImageProcessRaw; OpenImageFile disposes it before each
        /// reload.
        /// </summary>
        private Bitmap m_bmpImage = null;
        /// <summary>
        /// Scaled copy built by DisplayImage_Zoom and shown in the picture box; each new one
        /// replaces and disposes the previous one.
        /// </summary>
        private Bitmap m_bmpZoomImage = null;
        /// <summary>
        /// Unscaled source for every zoom. ImageProcessRaw sets it only when it is null, and
        /// OpenImageFile nulls it first, so after each reload it holds the new file's bitmap.
        /// </summary>
        private Bitmap m_bmpOriginalImage = null;
        /// <summary>
        /// Zoom in percent. ZoomIn and ZoomOut keep it within 25..600, and DisplayImage_Zoom stores
        /// a ratio only after scaling succeeds.
        /// </summary>
        private int m_nZoomRatio = 100;
        private bool m_isMouseMove = false;
        private CONNECT_MODE m_ConnectMode;

        private ChipID m_chipID = ChipID.I5;
        private CHIP_INFO_ID m_chipInfoID = CHIP_INFO_ID.ID_MAX;
        /// <summary>
        /// Grid size used for the run and for AlscTable's rows and columns; the PreviewKeyDown
        /// handlers keep it between 0 and GridX_MAX or GridY_MAX.
        /// </summary>
        private byte GridX;
        private byte GridY;
        /// <summary>
        /// Largest grid for the chip, set once by InitGrid. Every table array and index stride uses
        /// these maxima, not GridX and GridY.
        /// </summary>
        private byte GridX_MAX;
        private byte GridY_MAX;
        /// <summary>
        /// GridX_MAX·GridY_MAX values, the length of one colour table for one colour temperature;
        /// 459 for the default 27×17 grid.
        /// </summary>
        private UInt16 TableSize;
        /// <summary>
        /// Colour plane shown in AlscTable, taken from ShowColorIndex: 0 for R, 1 for G, 2 for B.
        /// </summary>
        private byte ShowTableIndex;
        /// <summary>
        /// API ids that InitGrid resolves through IQComm from the chip id; without IQComm they stay
        /// 0.
        /// </summary>
        private short APIID_GetOBC = 0;
        private short APIID_GetALSC = 0;
        private short APIID_GetApplyALSC = 0;
        /// <summary>
        /// Passed to the library as uDumpALSCResult; the ALSCResult box sets it to 1 or 0.
        /// </summary>
        private byte ALSCResult = 0;
        /// <summary>
        /// Colour temperature for the next run, limited to 1..20000 by the CT box. CT_t keeps one
        /// value per slot and starts at 3000, 4000 and 6500.
        /// </summary>
        private UInt16 CT;
        /// <summary>
        /// Current slot from CTIndex_Numeric. ApplyAlscToAPI also uses it to place a single slot in
        /// the packet.
        /// </summary>
        private byte CTIndex;
        /// <summary>
        /// When set, the assembled Debug_log text is shown in a message box after a run or an
        /// apply.
        /// </summary>
        private bool DebugLogEn;
        private string Debug_log;
        /// <summary>
        /// Result of the latest run: three planes of TableSize values, addressed as
        /// Output[TableSize·c + y·GridX_MAX + x] for colour c from 0 to 2. InitGrid resizes it.
        /// </summary>
        private UInt16[] Output = new UInt16[1];
        /// <summary>
        /// Three rows of nine bytes. Row r and column c sit at r·9 + c; each entry is 0..255 and
        /// 100 by default.
        /// </summary>
        private byte[] RatioTable = new byte[27];
        /// <summary>
        /// Four black-level values in grid column order, logged as R, GR, GB and B.
        /// </summary>
        private UInt16[] OBC = new UInt16[4];
        private UInt16[] CT_t = new UInt16[3];
        /// <summary>
        /// Delta lookup tables of LutSize bytes, filled with 4 by InitDeltaXYLut. SetDeltaFormat
        /// may swap in the arrays returned by its dialog.
        /// </summary>
        private byte[] DeltaXLut = new byte[1];
        private byte[] DeltaYLut = new byte[1];
        /// <summary>
        /// max(GridX_MAX, GridY_MAX) − 1. The packet layouts in ApplyAlscToAPI reserve LutSize
        /// bytes for each table.
        /// </summary>
        private byte LutSize;
        private byte LutDefalutValue;
        /// <summary>
        /// Delta mode and its advanced flag, set only through FormDeltaSetting; both go into the
        /// struct and the packet header.
        /// </summary>
        private byte DeltaMode;
        private bool DeltaModeAdvEn;
        /// <summary>
        /// Holds all slots: for colour c and CT slot k, value i sits at Output_t[TableSize·3·c +
        /// TableSize·k + i]. With TableSize 459 the array holds 4131 values, and G in slot 2 starts
        /// at 1377 + 918 = 2295. ApplyAlscToAPI copies from it in bytes, so each slot is
        /// TableSize·2 bytes.
        /// </summary>
        private UInt16[] Output_t = new UInt16[1];
        /// <summary>
        /// Native data item 4 from the last GenTable run, with its size in m_pDataSize.
        /// RawImageCaliApplyAlscToData sends it as the payload.
        /// </summary>
        private byte[] m_pData = null;
        private int m_pDataSize;
        System.IO.BinaryReader binaryReader = null;
        /// <summary>
        /// Bytes of the selected .data file and their count, read in CaliApply_Click and sent by
        /// CaliApplyAlscToData.
        /// </summary>
        private byte[] arSendData = null;
        private int nSendDataLength = 0;
        /// <summary>
        /// Mirrors the Dump Data box; passed to the library as uDumpCaliData.
        /// </summary>
        private bool m_bDumpCaliData = false;
        /// <summary>
        /// With no IQComm, Load enables the parameter groups and GenTable when this is true and
        /// disables them otherwise. ApplyToEVB stays disabled either way.
        /// </summary>
        private bool m_bOfflineDebugEn = true;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region [Components]
        private GroupBox SetInitParameters;
        private ComboBox ShowColorIndex;
        private CheckBox DemosaicingCheckBox;
        private Label Color_label;
        private CheckBox checkBox_ShowTable;
        private CheckBox AutomaticZoomCheckBox;
        private Button SetRawFormatButton;
        private Button OpenRawImageButton;
        private GroupBox gbxColorWeight;
        private GroupBox SetALSCParameters;
        private CheckBox DebugLog_CheckBox;
        private Button SetDeltaFormatButton;
        private DataGridView dataGridViewOBC;
        private Label OBC_RGRB;
        private Button GenTable;
        private TextBox CT_TextBox;
        private TextBox GridY_TextBox;
        private Label CT_label;
        private TextBox GridX_TextBox;
        private Label GridX_label;
        private NumericUpDown CTIndex_Numeric;
        private Label GridY_label;
        private Label CTIndex_label;
        private Button btn_ApplyToCamera;
        private Panel panelForColor;
        private Label labelMin;
        private Label labelMid;
        private Label labelMax;
        private DataGridView AlscTable;
        private PictureBox ShowImagePictureBox;
        private Label OBC_B_Label;
        private Label OBC_Gr_Label;
        private Label OBC_Gb_Label;
        private Label OBC_R_Label;
        private TextBox OBC_R_TextBox;
        private DataGridView RatioTable_DataGridView;
        private CheckBox ApplyAll;
        private Button CaliApply;
        private TextBox FilePathTextBox;
        private Label FilePathLabel;
        private Button SelectFilePathButton;
        private CheckBox LoadCaliData;
        private CheckBox DumpData;
        private TextBox CTNum;
        private Label CTNum_label;

        private GroupBox ApplyToEVB;
        private GroupBox LoadCaliData_Group;
        private CheckBox KeepCaliData;
        private CheckBox ALSCResult_CheckBox;
        #endregion

        /// <summary>
        /// Parameterless form: m_IQComm stays null, so Load takes the offline branch and InitGrid
        /// keeps the API ids at 0. Only this constructor attaches the form's MouseWheel to zoom.
        /// </summary>
        public FormJaldeBexCalibrationALSC()
        {
            InitializeComponent();
            this.MouseWheel += new MouseEventHandler(FormRAWAnalyzer_MouseWheel);
            this.Text = RAW_FORM_NAME;
            OpenRawImageButton.Enabled = true;
            SetRawFormatButton.Enabled = true;
        }

        /// <summary>
        /// Connected form. The link, chip id and connection mode are stored before Load runs,
        /// because InitGrid picks grid maxima from the chip id and each receive and send picks USB,
        /// UART or the default transport from m_ConnectMode. The mouse wheel is not hooked here.
        /// </summary>
        public FormJaldeBexCalibrationALSC(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            InitializeComponent();
            this.m_IQComm = iqcomm;
            this.m_chipID = id;
            this.m_ConnectMode = iqcomm.ConnectMode;
            apiVersion = version;
        }

        #region [small tool]
        /// <summary>
        /// Returns true and sets numeric when Convert.ToUInt16 accepts the text. Any exception,
        /// such as a format error for "abc" or an overflow for "70000" or "-1", gives false and
        /// leaves numeric as it was.
        /// </summary>
        public static bool IsUInt16Numeric(string TextBoxValue, ref ushort numeric)
        {
            try
            {
                numeric = Convert.ToUInt16(TextBoxValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region [Open Raw Image]
        /// <summary>
        /// The filter offers bitmap, raw and ppm extensions, but OpenImageFile loads only raw ones.
        /// On OK the name is kept in m_strFileName, which many handlers test before enabling
        /// GenTable. Both apply buttons are disabled, so nothing is applied for the new image until
        /// GenTable runs.
        /// </summary>
        private void OpenRawImageButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Title = "Select an Image File",
                Filter = "Image Files (" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" + IMAGE_PPM_EXT + ")|"
                + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" + IMAGE_PPM_EXT,
                InitialDirectory = m_workFolder
            };

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_strFileName = openFileDialog.FileName;
                OpenImageFile(m_strFileName);
                GenTable.Enabled = true;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
        }

        /// <summary>
        /// Reloads and redisplays a raw file from scratch: old bitmaps are freed, zoom and position
        /// are reset, gRawImage reads the file, and the result is processed and shown. It runs on
        /// first open and again whenever the demosaic choice, raw format or delta format changes.
        /// </summary>
        public void OpenImageFile(string strFileName)
        {
            string ext = Path.GetExtension(strFileName);
            // The test is a substring search in IMAGE_RAW_EXT, so ".raw" or ".RAW" passes. Any
            // other extension, or none, leaves the current image untouched.
            if (ext != "" && IMAGE_RAW_EXT.Contains(ext.ToLower()))
            {
                if (m_bmpImage != null) // 這行需保留，否則量completeBiggestFile大時會記憶體爆掉
                {
                    m_bmpImage.Dispose();
                    m_bmpImage = null;
                    System.GC.Collect();
                }

                if (m_bmpOriginalImage != null) // 這行需保留，否則量completeBiggestFile大時會記憶體爆掉
                {
                    m_bmpOriginalImage.Dispose();
                    m_bmpOriginalImage = null;
                    System.GC.Collect();
                }

                m_nZoomRatio = 100; //打開新檔時Reset成100%                                   
                ResetImagePosition(); // set this.m_imageCurrentStartPoint & this.m_imageOriginalStartPoint = (0, 0)

                // Order matters. ImageProcessRaw sets m_bmpImage and, because it was just cleared,
                // m_bmpOriginalImage; ImageShow and DisplayImage_Zoom both read them.
                gRawImage.OpenFile(strFileName);
                ImageProcessRaw(DemosaicingCheckBox.Checked);
                ImageShow(m_bmpImage);
            }
        }

        /// <summary>
        /// Runs gRawImage's ApplyOB and then ApplyWB. It then either converts the bayer array
        /// straight to a bitmap, or runs ApplyEZDM first and converts the RGB array. The chosen
        /// bitmap becomes m_bmpImage, and the matching array is published in gBayerArray or
        /// gRGBArray.
        /// </summary>
        public void ImageProcessRaw(bool IsApplyDM)
        {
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

            // Set only when empty. OpenImageFile clears it before calling here, so the zoom source
            // is the bitmap just built.
            if (m_bmpOriginalImage == null)
                m_bmpOriginalImage = m_bmpImage;
        }

        /// <summary>
        /// Puts the bitmap in the picture box first, since DisplayImage_Zoom returns -1 while Image
        /// is null. It then optionally fits the zoom and redraws at m_nZoomRatio.
        /// </summary>
        public void ImageShow(Bitmap BmpFile)
        {
            ShowImagePictureBox.Image = BmpFile;
            if (AutomaticZoomCheckBox.Checked)
            {
                m_nZoomRatio = AutomaticZoomImage();
            }
            DisplayImage_Zoom(m_nZoomRatio);
            UpdateStatusInfo();
        }
        #endregion
        #region [Image Zoom]
        /// <summary>
        /// Fit-to-box ratio: the smaller of the box-to-image width and height ratios, in percent,
        /// truncated. A 1920×1080 image in a 1080×350 box gives 0.5625 and 0.324, so 32. With no
        /// image or a zero-sized box the current ratio comes back unchanged.
        /// </summary>
        private int AutomaticZoomImage()
        {
            int nZoomRatio_t = this.m_nZoomRatio; //未自動調整前，記錄實際倍率

            // 計算出最佳縮放比例
            if (m_bmpOriginalImage != null && ShowImagePictureBox.Width != 0 && ShowImagePictureBox.Height != 0)
            {
                int imageWidth = m_bmpOriginalImage.Width;
                int imageHeight = m_bmpOriginalImage.Height;
                int pbWidth = ShowImagePictureBox.Width;
                int pbHeight = ShowImagePictureBox.Height;

                float hRatio = (float)pbWidth / (float)imageWidth;
                float vRatio = (float)pbHeight / (float)imageHeight;

                nZoomRatio_t = (int)(Math.Min(hRatio, vRatio) * 100);
            }

            // A different ratio makes the stored start points stale, so they are cleared and the
            // fitted image is shown from its top-left.
            if (nZoomRatio_t != this.m_nZoomRatio)
            {
                ResetImagePosition();
                // 因PictureBox.Size改變，所以重設m_imageCurrentStartPoint(距離原圖座上角的座標位置)
            }

            return nZoomRatio_t;
        }
        #endregion

        #region [Form events handlers]
        /// <summary>
        /// Demosaicing changes the processing path, so the whole file is reloaded and reprocessed;
        /// the zoom returns to 100% or to the fitted value.
        /// </summary>
        private void DemosaicingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_strFileName != "")
            {
                OpenImageFile(m_strFileName);
            }
        }

        /// <summary>
        /// Redisplays the current bitmap, so a newly checked box fits it at once; unchecking keeps
        /// the current ratio.
        /// </summary>
        private void AutomaticZoomCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bmpImage != null)
            {
                ImageShow(m_bmpImage);
            }
        }

        /// <summary>
        /// Refits and redraws after a resize in the normal or maximized state; minimizing does
        /// nothing.
        /// </summary>
        private void FormJaldeBexCalibrationALSC_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Normal)
            {
                if (m_bmpImage != null)
                {
                    ImageShow(m_bmpImage);
                }
            }
        }

        /// <summary>
        /// The right button starts a pan. The press point, in picture-box coordinates, becomes the
        /// anchor that MouseMove measures from.
        /// </summary>
        private void ShowImagePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_mouseDownPoint = ShowImagePictureBox.PointToClient(Cursor.Position);
                m_isMouseMove = true;
            }
        }

        /// <summary>
        /// Releasing the right button ends the pan.
        /// </summary>
        private void ShowImagePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_isMouseMove = false;
            }
        }

        /// <summary>
        /// Pans while the right button is held, then refreshes the cursor's original-image
        /// position. Nothing happens until an image is loaded and shown.
        /// </summary>
        private void ShowImagePictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            #region [Mouse Right Down 移動滑鼠處理]
            if (m_bmpOriginalImage != null && ShowImagePictureBox.Image != null)
            {
                if (m_isMouseMove)
                {
                    // Panning applies only when the zoomed image overflows the box in at least one
                    // direction.
                    if (ShowImagePictureBox.Image.Width > ShowImagePictureBox.Width
                        || ShowImagePictureBox.Image.Height > ShowImagePictureBox.Height)
                    {
                        // Dragging left or up moves the window right or down. The pixel delta is
                        // scaled by the zoom: at 200%, a 10-pixel drag moves the start point 20
                        // zoomed pixels.
                        m_imageCurrentStartPoint.X += (m_mouseDownPoint.X - e.X) * m_nZoomRatio / 100;
                        m_imageCurrentStartPoint.Y += (m_mouseDownPoint.Y - e.Y) * m_nZoomRatio / 100; ;

                        // Each axis is clamped at the low end to the first pixel. On an axis that
                        // overflows, the high end is one pixel short of image size minus box size.
                        if (m_imageCurrentStartPoint.X < 0) m_imageCurrentStartPoint.X = 0;
                        if (m_imageCurrentStartPoint.Y < 0) m_imageCurrentStartPoint.Y = 0;

                        if (ShowImagePictureBox.Image.Width > ShowImagePictureBox.Width
                            && m_imageCurrentStartPoint.X >= (ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width))
                            m_imageCurrentStartPoint.X = ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width - 1;
                        if (ShowImagePictureBox.Image.Height > ShowImagePictureBox.Height
                            && m_imageCurrentStartPoint.Y >= (ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height))
                            m_imageCurrentStartPoint.Y = ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height - 1;
                    }

                    Console.Write("Start Point = ({0},{1}); Mouse Move Point = ({2},{3},{4},{5})\n"
                        , m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y
                        , m_mouseDownPoint.X, m_mouseDownPoint.Y
                        , e.X, e.Y);

                    // The anchor follows the cursor, so the next move adds only the new distance.
                    // Refresh repaints through the Paint handler.
                    m_mouseDownPoint.X = e.X;
                    m_mouseDownPoint.Y = e.Y;

                    this.Refresh();
                }
                #endregion

                #region [更新滑鼠座標]
                // Converts box coordinates to original pixels with rounding. Start (300,150) plus
                // cursor (40,20) at 150% gives 340/1.5 + 0.5 and 170/1.5 + 0.5, truncated to
                // (227,113).
                m_ImagePos.X = (int)((m_imageCurrentStartPoint.X + e.X) / (double)(((double)m_nZoomRatio) / 100.0) + 0.5);
                m_ImagePos.Y = (int)((m_imageCurrentStartPoint.Y + e.Y) / (double)(((double)m_nZoomRatio) / 100.0) + 0.5);

                // Keeps the original-image corner in step with the pan, so the next
                // DisplayImage_Zoom rescales from where the user left the view; (300,150) at 150%
                // gives (200,100).
                m_imageOriginalStartPoint.X = (int)(m_imageCurrentStartPoint.X / (double)(((double)m_nZoomRatio) / 100.0) + 0.5);
                m_imageOriginalStartPoint.Y = (int)(m_imageCurrentStartPoint.Y / (double)(((double)m_nZoomRatio) / 100.0) + 0.5);

                UpdateStatusInfo();
                #endregion
            }
        }

        /*-----------------------------------------------------------*/
        /* PictureBox 圖片縮放功能                                   */
        /*-----------------------------------------------------------*/
        private int GetZoomStep(bool isIncrease)
        {
            int zoomStep = 0;
            m_nZoomRatio = (m_nZoomRatio * 5) / 5;

            // Step in percent, chosen from the current ratio. Zooming in uses < at each bound and
            // zooming out uses <=, so steps reverse exactly across a bound: 100 goes in to 125 and
            // 125 comes back out to 100, and 50 goes in to 60 and 60 comes back out to 50.
            if (isIncrease == true)
            {
                if (m_nZoomRatio < 50)
                    zoomStep = 5;
                else if (m_nZoomRatio < 100)
                    zoomStep = 10;
                else if (m_nZoomRatio < 200)
                    zoomStep = 25;
                else
                    zoomStep = 50;
            }
            else
            {
                if (m_nZoomRatio <= 50)
                    zoomStep = 5;
                else if (m_nZoomRatio <= 100)
                    zoomStep = 10;
                else if (m_nZoomRatio <= 200)
                    zoomStep = 25;
                else
                    zoomStep = 50;
            }
            return zoomStep;
        }

        /// <summary>
        /// Adds one step from GetZoomStep, caps the ratio at IMAGE_ZOOM_MAX (600) and redraws; the
        /// result is DisplayImage_Zoom's 0 or -1. From 590 a step of 50 is capped to 600.
        /// </summary>
        public int ZoomIn()
        {
            int zoomStep = 0;
            int nRet = 0;

            zoomStep = GetZoomStep(true);
            m_nZoomRatio += zoomStep;
            if (m_nZoomRatio > IMAGE_ZOOM_MAX) m_nZoomRatio = IMAGE_ZOOM_MAX;
            nRet = DisplayImage_Zoom(m_nZoomRatio);

            return nRet;
        }

        /// <summary>
        /// Mirror of ZoomIn with a floor of IMAGE_ZOOM_MIM (25): from 30 a step of 5 reaches 25,
        /// and from 25 the result is clamped back to 25.
        /// </summary>
        public int ZoomOut()
        {
            int zoomStep = 0;
            int nRet = 0;

            zoomStep = GetZoomStep(false);
            m_nZoomRatio -= zoomStep;
            if (m_nZoomRatio < IMAGE_ZOOM_MIM) m_nZoomRatio = IMAGE_ZOOM_MIM;
            nRet = DisplayImage_Zoom(m_nZoomRatio);

            return nRet;
        }

        /// <summary>
        /// Attached only by the parameterless constructor. A zero or positive wheel delta zooms in
        /// and a negative one zooms out; status is refreshed only when the redraw returned 0.
        /// </summary>
        private void FormRAWAnalyzer_MouseWheel(object sender, MouseEventArgs e)
        {
            int nRet = 0;
            if (e.Delta >= 0)
            {
                nRet = ZoomIn();
            }
            else if (e.Delta < 0)
            {
                nRet = ZoomOut();
            }
            if (nRet == 0)
            {
                UpdateStatusInfo();
            }
        }

        /// <summary>
        /// Zeroes the cursor, the anchor and both start points, so the next draw shows the image
        /// from its top-left.
        /// </summary>
        private void ResetImagePosition()
        {
            if (m_ImagePos.X != 0 || m_ImagePos.Y != 0)
                m_ImagePos = new Point(0, 0);
            if (m_mouseDownPoint.X != 0 || m_mouseDownPoint.Y != 0)
                m_mouseDownPoint = new Point(0, 0);
            if (m_imageCurrentStartPoint.X != 0 || m_imageCurrentStartPoint.Y != 0)
                m_imageCurrentStartPoint = new Point(0, 0);
            if (m_imageOriginalStartPoint.X != 0 || m_imageOriginalStartPoint.Y != 0)
                m_imageOriginalStartPoint = new Point(0, 0);
        }

        /// <summary>
        /// Rebuilds m_bmpZoomImage at nZoomRatio percent of m_bmpOriginalImage and shows it. The
        /// current start point is recomputed from the original-image corner, so a corner of
        /// (200,100) becomes (300,150) at 150%. Returns 0 on success, or -1 when there is no image,
        /// the picture box is empty, the ratio is not positive, or drawing throws.
        /// </summary>
        public int DisplayImage_Zoom(int nZoomRatio)
        {
            int nZoomWidth = 0;
            int nZoomHeight = 0;
            int nRet = 0;

            if (!(this.m_bmpOriginalImage == null || ShowImagePictureBox.Image == null || nZoomRatio <= 0))
            {
                try
                {
                    /* compute the desired zoomin width and height */
                    if (this.m_bmpOriginalImage.Width > 0 && this.m_bmpOriginalImage.Height > 0 &&
                        ShowImagePictureBox.Image.Size.Width > 0 && ShowImagePictureBox.Image.Height > 0)
                    {
                        //以m_imageOriginalStartPoint那一點為中心開始放大到nZoomRatio (%)
                        m_imageCurrentStartPoint.X = (int)(m_imageOriginalStartPoint.X * ((double)nZoomRatio) / 100.0);
                        m_imageCurrentStartPoint.Y = (int)(m_imageOriginalStartPoint.Y * ((double)nZoomRatio) / 100.0);

                        // Truncated size: a 1920×1080 source at 32% gives 614×345.
                        nZoomWidth = (int)(this.m_bmpOriginalImage.Width * ((float)nZoomRatio) / 100.0f);
                        nZoomHeight = (int)(this.m_bmpOriginalImage.Height * ((float)nZoomRatio) / 100.0f);

                        // If the zoomed image is smaller than the box in either direction, panning
                        // has nowhere to go, so the position is cleared.
                        if (nZoomWidth < ShowImagePictureBox.Width ||
                            nZoomHeight < ShowImagePictureBox.Height)
                        {
                            if (m_imageCurrentStartPoint.X != 0 || m_imageCurrentStartPoint.Y != 0)
                            {
                                ResetImagePosition();
                            }
                        }

                        // The previous zoom is released once the new one is shown.
                        Bitmap bmpPreviousZoom = m_bmpZoomImage;
                        m_bmpZoomImage = new Bitmap(nZoomWidth, nZoomHeight);
                        using (Graphics gfx = Graphics.FromImage(m_bmpZoomImage))
                        {
                            ImageAttributes imgAtt = new ImageAttributes();
                            imgAtt.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                            gfx.Clear(Color.White);
                            // Nearest-neighbour sampling shows each source pixel as a solid block
                            // instead of blending it with its neighbours.
                            gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                            gfx.DrawImage(m_bmpOriginalImage, new Rectangle(0, 0, nZoomWidth, nZoomHeight),
                                0, 0, m_bmpOriginalImage.Width, m_bmpOriginalImage.Height, GraphicsUnit.Pixel, imgAtt);
                        }

                        ShowImagePictureBox.Image = m_bmpZoomImage;
                        if (bmpPreviousZoom != null)
                            bmpPreviousZoom.Dispose();
                        this.Refresh();

                        Console.Write("DisplayImage_Zoom(), (x,y,w,h) = ({0},{1},{2},{3})\n",
                            m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y,
                            nZoomWidth, nZoomHeight);
                    }
                    // Stored whenever no exception escaped, including the case where the size
                    // checks above skipped drawing.
                    m_nZoomRatio = nZoomRatio;
                }
                catch (Exception ex)
                {
                    // Any exception is reported in a message box and yields -1.
                    MessageBox.Show("Zoom Fail!!" + Environment.NewLine + ex.ToString());
                    nRet = -1;

                }
            }
            else
            {
                nRet = -1;
            }
            return nRet;
        }
        #endregion

        private void UpdateStatusInfo()
        {
        }

        /// <summary>
        /// Draws the box-sized part of m_bmpZoomImage that starts at m_imageCurrentStartPoint,
        /// placed at the box's top-left over a white background. It draws only when the start point
        /// is non-negative and lies before the overflow limit on at least one axis; otherwise the
        /// handler paints nothing itself.
        /// </summary>
        private void ShowImagePictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (ShowImagePictureBox.Image != null)
            {
                if (m_imageCurrentStartPoint.X >= 0 && m_imageCurrentStartPoint.Y >= 0 &&
                    (m_imageCurrentStartPoint.X < (ShowImagePictureBox.Image.Width - ShowImagePictureBox.Width) ||
                    m_imageCurrentStartPoint.Y < (ShowImagePictureBox.Image.Height - ShowImagePictureBox.Height)))
                {
                    // With one axis smaller than the box, the position is cleared before drawing,
                    // so that axis starts at zero.
                    if (ShowImagePictureBox.Image.Size.Width < ShowImagePictureBox.Width ||
                        ShowImagePictureBox.Image.Size.Height < ShowImagePictureBox.Height)
                    {
                        ResetImagePosition();
                    }

                    Graphics g = e.Graphics;
                    g.Clear(Color.White);
                    RectangleF destRect = new RectangleF((float)m_imageCurrentStartPoint.X,
                        (float)m_imageCurrentStartPoint.Y, ShowImagePictureBox.Width, ShowImagePictureBox.Height);
                    GraphicsUnit graUnit = GraphicsUnit.Pixel;
                    // The source rectangle is in zoomed-bitmap pixels, so panning only changes the
                    // source offset; nothing is rescaled on paint.
                    g.DrawImage(m_bmpZoomImage, 0, 0, destRect, graUnit);

                    Console.Write("ShowImagePictureBox_Paint(), (x,y,w,h) = ({0},{1},{2},{3})\n",
                        m_imageCurrentStartPoint.X, m_imageCurrentStartPoint.Y,
                        m_bmpZoomImage.Width, m_bmpZoomImage.Height);
                }
            }
        }

        /// <summary>
        /// Edits the raw layout held in gRawImage.m_RawType through FormRawSetting. Every field is
        /// copied into the dialog and, on OK, copied back, and the current file is reloaded with
        /// the new layout; Cancel leaves the layout unchanged. The same fields go into the
        /// calibration struct in GenTable_Click, so a change here affects the next run.
        /// </summary>
        private void SetRawFormatButton_Click(object sender, EventArgs e)
        {
            if (gRawImage == null) return;

            FormRawSetting formRawSetting = new FormRawSetting();
            formRawSetting.RawWidth = gRawImage.m_RawType.Width;
            formRawSetting.RawHeight = gRawImage.m_RawType.Height;
            formRawSetting.ClipWidth = gRawImage.m_RawType.ClipWidth;
            formRawSetting.ClipHeight = gRawImage.m_RawType.ClipHeight;
            formRawSetting.ClipX = gRawImage.m_RawType.ClipX;
            formRawSetting.ClipY = gRawImage.m_RawType.ClipY;
            formRawSetting.InputRawBitWidth = gRawImage.m_RawType.InputDataBits;
            formRawSetting.OutputRawBitWidth = gRawImage.m_RawType.OutputDataBits;
            formRawSetting.RawFormat = (int)(gRawImage.m_RawType.Pattern);
            // decompression data
            formRawSetting.decomp_enable = gRawImage.m_RawType.decomp_enable;
            formRawSetting.decomp_input_bits = gRawImage.m_RawType.decomp_input_bits;
            formRawSetting.decomp_output_bits = gRawImage.m_RawType.decomp_output_bits;
            formRawSetting.decomp_range0_f0 = gRawImage.m_RawType.decomp_range0_f0;
            formRawSetting.decomp_range0_f1 = gRawImage.m_RawType.decomp_range0_f1;
            formRawSetting.decomp_range0_f2 = gRawImage.m_RawType.decomp_range0_f2;
            formRawSetting.decomp_range0 = gRawImage.m_RawType.decomp_range0;
            formRawSetting.decomp_range1_f0 = gRawImage.m_RawType.decomp_range1_f0;
            formRawSetting.decomp_range1_f1 = gRawImage.m_RawType.decomp_range1_f1;
            formRawSetting.decomp_range1_f2 = gRawImage.m_RawType.decomp_range1_f2;
            formRawSetting.decomp_range1 = gRawImage.m_RawType.decomp_range1;
            formRawSetting.decomp_range2_f0 = gRawImage.m_RawType.decomp_range2_f0;
            formRawSetting.decomp_range2_f1 = gRawImage.m_RawType.decomp_range2_f1;
            formRawSetting.decomp_range2_f2 = gRawImage.m_RawType.decomp_range2_f2;
            formRawSetting.decomp_range2 = gRawImage.m_RawType.decomp_range2;
            formRawSetting.decomp_range3_f0 = gRawImage.m_RawType.decomp_range3_f0;
            formRawSetting.decomp_range3_f1 = gRawImage.m_RawType.decomp_range3_f1;
            formRawSetting.decomp_range3_f2 = gRawImage.m_RawType.decomp_range3_f2;
            formRawSetting.ShowDialog();

            if (formRawSetting.DialogResult == DialogResult.OK)
            {
                gRawImage.m_RawType.Width = formRawSetting.RawWidth;
                gRawImage.m_RawType.Height = formRawSetting.RawHeight;
                gRawImage.m_RawType.ClipWidth = formRawSetting.ClipWidth;
                gRawImage.m_RawType.ClipHeight = formRawSetting.ClipHeight;
                gRawImage.m_RawType.ClipX = formRawSetting.ClipX;
                gRawImage.m_RawType.ClipY = formRawSetting.ClipY;
                gRawImage.m_RawType.InputDataBits = formRawSetting.InputRawBitWidth;
                gRawImage.m_RawType.OutputDataBits = formRawSetting.OutputRawBitWidth;
                gRawImage.m_RawType.Pattern = (RAW_PATTERN)formRawSetting.RawFormat;
                // decompression data
                gRawImage.m_RawType.decomp_enable = formRawSetting.decomp_enable;
                gRawImage.m_RawType.decomp_input_bits = formRawSetting.decomp_input_bits;
                gRawImage.m_RawType.decomp_output_bits = formRawSetting.decomp_output_bits;
                gRawImage.m_RawType.decomp_range0_f0 = formRawSetting.decomp_range0_f0;
                gRawImage.m_RawType.decomp_range0_f1 = formRawSetting.decomp_range0_f1;
                gRawImage.m_RawType.decomp_range0_f2 = formRawSetting.decomp_range0_f2;
                gRawImage.m_RawType.decomp_range0 = formRawSetting.decomp_range0;
                gRawImage.m_RawType.decomp_range1_f0 = formRawSetting.decomp_range1_f0;
                gRawImage.m_RawType.decomp_range1_f1 = formRawSetting.decomp_range1_f1;
                gRawImage.m_RawType.decomp_range1_f2 = formRawSetting.decomp_range1_f2;
                gRawImage.m_RawType.decomp_range1 = formRawSetting.decomp_range1;
                gRawImage.m_RawType.decomp_range2_f0 = formRawSetting.decomp_range2_f0;
                gRawImage.m_RawType.decomp_range2_f1 = formRawSetting.decomp_range2_f1;
                gRawImage.m_RawType.decomp_range2_f2 = formRawSetting.decomp_range2_f2;
                gRawImage.m_RawType.decomp_range2 = formRawSetting.decomp_range2;
                gRawImage.m_RawType.decomp_range3_f0 = formRawSetting.decomp_range3_f0;
                gRawImage.m_RawType.decomp_range3_f1 = formRawSetting.decomp_range3_f1;
                gRawImage.m_RawType.decomp_range3_f2 = formRawSetting.decomp_range3_f2;

                // The reload applies the new width, clip, bit depth, pattern and decompression
                // settings to the displayed image.
                if (m_strFileName != "")
                {
                    OpenImageFile(m_strFileName); // reopen image file
                    GenTable.Enabled = true;
                }
                formRawSetting.Dispose();
            }
            else
            {
                formRawSetting.Dispose();
            }
        }

        #region [form initialize event listener]
        /// <summary>
        /// Sets the form up for one of three cases: a connected board, an IQComm that is not
        /// connected, or no IQComm at all. InitGrid runs first because InitOBC needs APIID_GetOBC
        /// and InitDeltaXYLut needs GridX_MAX and GridY_MAX, and InitGrid sets both.
        /// </summary>
        private void FormJaldeBexCalibrationALSC_Load(object sender, EventArgs e)
        {
            InitGrid();
            InitOBC();
            InitRatioTable();
            InitDeltaXYLut();

            // Default colour temperature and the three slot defaults; CT_TextBox's designer text
            // is overwritten with 3000.
            CT = 3000;
            CT_t[0] = 3000;
            CT_t[1] = 4000;
            CT_t[2] = 6500;
            CTIndex = 0;
            CT_TextBox.Text = Convert.ToString(CT);
            CTNum.Text = Convert.ToString(CT_NUMBER_MAX);
            ShowTableIndex = 0;
            // Selecting R fires ShowColorIndex_SelectedIndexChanged, which fills AlscTable from
            // the still-zero Output.
            ShowColorIndex.SelectedIndex = 0;
            AutomaticZoomCheckBox.Checked = true;
            // CT Num starts at 3, so slots 0..2 are selectable.
            CTIndex_Numeric.Maximum = Convert.ToByte(CTNum.Text) - 1;
            LoadCaliData_Group.Enabled = false;
            ApplyAll.Visible = false;
            SetDeltaFormatButton.Visible = false;
            // The comparison relies on ChipID's declared order: the delta dialog is offered for I5
            // and later, and SetDeltaFormatButton_Click checks the same bound.
            if (m_chipID >= ChipID.I5)//-----------------------I5
            {
                SetDeltaFormatButton.Visible = true;
            }
            if (m_IQComm != null)
            {
                // Connected: parameters are editable, but GenTable and the apply buttons wait for
                // an image. Not connected: every parameter group and ApplyToEVB are disabled.
                if (m_IQComm.IsConnected())//-----------------------------------------------Connected
                {
                    GenTable.Enabled = false;
                    btn_ApplyToCamera.Enabled = false;
                    CaliApply.Enabled = false;
                    KeepCaliData.Enabled = false;
                }
                else
                {
                    //----------------------------------------------------------------------Not connected
                    SetInitParameters.Enabled = false;
                    gbxColorWeight.Enabled = false;
                    SetALSCParameters.Enabled = false;
                    ApplyToEVB.Enabled = false;
                }
            }
            else
            {
                // No IQComm: with offline debug on, everything but ApplyToEVB is enabled,
                // including GenTable before any image is opened.
                if (m_bOfflineDebugEn == true)//----------------------------------------------module debug
                {
                    GenTable.Enabled = true;
                    btn_ApplyToCamera.Enabled = true;
                    CaliApply.Enabled = true;
                    KeepCaliData.Enabled = true;
                    SetInitParameters.Enabled = true;
                    gbxColorWeight.Enabled = true;
                    SetALSCParameters.Enabled = true;
                    ApplyToEVB.Enabled = false;
                }
                else
                {
                    SetInitParameters.Enabled = false;
                    gbxColorWeight.Enabled = false;
                    SetALSCParameters.Enabled = false;
                    ApplyToEVB.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Chooses the largest grid per chip (61×69 for I2, 15×17 for I3A, 27×17 for any other) and
        /// sizes the tables from it. GridX and GridY start at the maximum.
        /// </summary>
        private void InitGrid()
        {
            switch (m_chipID)
            {
                case ChipID.I2:
                    GridX_MAX = 61;
                    GridY_MAX = 69;
                    break;
                case ChipID.I3A:
                    GridX_MAX = 15;
                    GridY_MAX = 17;
                    break;
                default:
                    GridX_MAX = 27;
                    GridY_MAX = 17;
                    break;
            }

            // API ids are looked up only when a link exists; the OBC read and the apply calls use
            // them.
            if (m_IQComm != null)
            {
                APIID_GetOBC = m_IQComm.GetApiIDValue(m_chipID,"GetOBC");
                APIID_GetALSC = m_IQComm.GetApiIDValue(m_chipID, "GetALSC");
                APIID_GetApplyALSC = m_IQComm.GetApiIDValue(m_chipID, "GetApplyALSC");
            }

            GridX_TextBox.Text = GridX_MAX.ToString();
            GridY_TextBox.Text = GridY_MAX.ToString();
            GridX = GridX_MAX;
            GridY = GridY_MAX;
            // TableSize and both arrays derive from the maxima. For 27×17, TableSize is 459,
            // Output 1377 and Output_t 4131; for I2 they are 4209, 12627 and 37881.
            TableSize = (ushort)(GridX_MAX * GridY_MAX);
            Array.Resize(ref Output, GridX_MAX * GridY_MAX * CALI_ALSC_RATIO_CHANNEL_SIZE / CALI_ALSC_RGB_NUM);
            Array.Resize(ref Output_t, 3 * GridX_MAX * GridY_MAX * CALI_ALSC_RATIO_CHANNEL_SIZE / CALI_ALSC_RGB_NUM);
        }

        /// <summary>
        /// Reads the board's OBC packet and takes four BitConverter UInt16 values from bytes
        /// 144..151 into OBC as R, Gr, Gb, B. Without a connected link OBC keeps its zeros. Either
        /// way the values are written into a one-row, four-column grid.
        /// </summary>
        private void InitOBC()
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    byte[] data;

                    if (m_ConnectMode == CONNECT_MODE.USB)
                    {
                        m_IQComm.ReceiveUsbApiPacket(APIID_GetOBC, out data);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.UART)
                    {
                        m_IQComm.ReceiveUartApiPacket(APIID_GetOBC, out data);
                    }
                    else
                    {
                        m_IQComm.ReceiveApiPacket(APIID_GetOBC, out data);
                    }

                    // The received packet must be at least 152 bytes long; a shorter one makes
                    // Array.Copy throw.
                    byte[] rawdata = new byte[16];
                    Array.Copy(data, 0, rawdata, 0, 8);
                    Array.Copy(data, 144, rawdata, 8, 8);

                    OBC[0] = BitConverter.ToUInt16(rawdata, 8);
                    OBC[1] = BitConverter.ToUInt16(rawdata, 10);
                    OBC[2] = BitConverter.ToUInt16(rawdata, 12);
                    OBC[3] = BitConverter.ToUInt16(rawdata, 14);
                }
            }

            dataGridViewOBC.ColumnCount = 4;
            dataGridViewOBC.RowCount = 1;
            // Writing each cell fires dataGridViewOBC_CellValueChanged, which stores the same
            // value back into OBC.
            for (int i = 0; i < dataGridViewOBC.Rows[0].Cells.Count; ++i)
            {
                dataGridViewOBC.Rows[0].Cells[i].Value = OBC[i];
            }
        }

        /// <summary>
        /// Fills all 27 RatioTable entries with 100 and shows them as 3 rows of 9. The cell writes
        /// come back through RatioTable_CellValueChanged with the same values.
        /// </summary>
        private void InitRatioTable()
        {
            for (int i = 0; i < RatioTable.Length; ++i)
            {
                RatioTable[i] = 100;
            }

            RatioTable_DataGridView.ColumnCount = 9;
            RatioTable_DataGridView.RowCount = 3;
            foreach (DataGridViewRow row in RatioTable_DataGridView.Rows)
            {
                // The rows split the grid's client height, less 3 pixels, evenly.
                row.Height = (RatioTable_DataGridView.ClientRectangle.Height - 3) / RatioTable_DataGridView.RowCount;
            }
            for (int y = 0; y < RatioTable_DataGridView.RowCount; ++y)
            {
                for (int x = 0; x < RatioTable_DataGridView.Rows[y].Cells.Count; ++x)
                {
                    RatioTable_DataGridView.Rows[y].Cells[x].Value = 100;
                }
            }
        }

        /// <summary>
        /// Both delta tables get LutSize entries of 4, where LutSize is the longer grid side minus
        /// one: 26 for 27×17, 68 for I2's 61×69 and 16 for I3A's 15×17.
        /// </summary>
        private void InitDeltaXYLut()
        {
            LutSize = (GridX_MAX > GridY_MAX) ? (byte)(GridX_MAX - 1) : (byte)(GridY_MAX - 1);
            LutDefalutValue = 4;
            Array.Resize(ref DeltaXLut, LutSize);
            Array.Resize(ref DeltaYLut, LutSize);
            for (int i = 0; i < LutSize; i++)
            {
                DeltaXLut[i] = LutDefalutValue;
                DeltaYLut[i] = LutDefalutValue;
            }
        }
        #endregion

        #region [Other EventHandler for form]
        /// <summary>
        /// Validates an edited ratio cell. A value of 0..255 is stored at row·9 + column, so row 2,
        /// column 4 is index 22. Anything else, including text, is rejected with a message and the
        /// cell is reset from RatioTable. Writing the old value back re-enters this handler, which
        /// then accepts it.
        /// </summary>
        private void RatioTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                int cellValue;
                DataGridViewCell cell = RatioTable_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

                try
                {
                    cellValue = Convert.ToInt32(cell.Value);
                    if (cellValue >= 0 && cellValue <= byte.MaxValue)
                    {
                        RatioTable[e.RowIndex * RatioTable_DataGridView.ColumnCount + e.ColumnIndex] = (byte)cellValue;
                        if (m_strFileName != "")
                        {
                            GenTable.Enabled = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show("RatioTable is out of bound (range: 0~" + byte.MaxValue + ").");
                        cell.Value = RatioTable[e.RowIndex * RatioTable_DataGridView.ColumnCount + e.ColumnIndex];
                    }
                }
                catch
                {
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = RatioTable[e.RowIndex * RatioTable_DataGridView.ColumnCount + e.ColumnIndex];
                }
            }
        }

        /// <summary>
        /// Same rule for the OBC grid with range 0..65535, stored at OBC[row·4 + column]; with one
        /// row, the column alone picks the channel.
        /// </summary>
        private void dataGridViewOBC_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                int cellValue;
                DataGridViewCell cell = dataGridViewOBC.Rows[e.RowIndex].Cells[e.ColumnIndex];

                try
                {
                    cellValue = Convert.ToInt32(cell.Value);
                    if (cellValue >= 0 && cellValue <= UInt16.MaxValue)
                    {
                        OBC[e.RowIndex * dataGridViewOBC.ColumnCount + e.ColumnIndex] = (UInt16)cellValue;
                        if (m_strFileName != "")
                        {
                            GenTable.Enabled = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show("OBC is out of bound (range: 0~" + UInt16.MaxValue + ").");
                        cell.Value = OBC[e.RowIndex * dataGridViewOBC.ColumnCount + e.ColumnIndex];
                    }
                }
                catch
                {
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = OBC[e.RowIndex * dataGridViewOBC.ColumnCount + e.ColumnIndex];
                }
            }
        }

        private void GridX_TextChanged(object sender, EventArgs e)
        {
        }

        private void GridY_TextChanged(object sender, EventArgs e)
        {
        }

        private void ColorTempture_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches the shown slot: copies the three colour tables of slot k out of Output_t into
        /// Output, restores that slot's CT, and redraws AlscTable. Colour c of slot k starts at
        /// TableSize·(3c + k), so slot 1 with TableSize 459 reads from 459, 1836 and 3213.
        /// </summary>
        private void CTIndex_ValueChanged(object sender, EventArgs e)
        {
            CTIndex = (byte)CTIndex_Numeric.Value;

            if (m_strFileName != "")
            {
                GenTable.Enabled = true;
            }

            if (CTIndex_Numeric.Value == 0)
            {
                for (UInt16 i = 0; i < TableSize; i++)
                {
                    Output[i] = Output_t[i];
                    Output[i + TableSize] = Output_t[i + TableSize * 3];
                    Output[i + TableSize * 2] = Output_t[i + (TableSize * 3) * 2];
                }
                CT = CT_t[0];
                CT_TextBox.Text = Convert.ToString(CT);
            }
            else if (CTIndex_Numeric.Value == 1)
            {
                for (UInt16 i = 0; i < TableSize; i++)
                {
                    Output[i] = Output_t[i + TableSize];
                    Output[i + TableSize] = Output_t[i + TableSize + TableSize * 3];
                    Output[i + TableSize * 2] = Output_t[i + TableSize + (TableSize * 3) * 2];
                }
                CT = CT_t[1];
                CT_TextBox.Text = Convert.ToString(CT);
            }
            else if (CTIndex_Numeric.Value == 2)
            {
                for (UInt16 i = 0; i < TableSize; i++)
                {
                    Output[i] = Output_t[i + TableSize * 2];
                    Output[i + TableSize] = Output_t[i + TableSize * 2 + TableSize * 3];
                    Output[i + TableSize * 2] = Output_t[i + TableSize * 2 + (TableSize * 3) * 2];
                }
                CT = CT_t[2];
                CT_TextBox.Text = Convert.ToString(CT);
            }

            ShowAlscTable();
        }

        /// <summary>
        /// Both branches store the chosen colour and redraw AlscTable, so changing the colour
        /// leaves GenTable's enabled state as it was.
        /// </summary>
        private void ShowColorIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GenTable.Enabled == true)
            {
                ShowTableIndex = (byte)ShowColorIndex.SelectedIndex;
                ShowAlscTable();
            }
            else
            {
                ShowTableIndex = (byte)ShowColorIndex.SelectedIndex;
                ShowAlscTable();
                GenTable.Enabled = false;
            }
        }

        private void AlscTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The value-changed handler is attached only on a cell click. Values written by
            // ShowAlscTable before the first click therefore never reach it. It is attached once.
            AlscTable.CellValueChanged -= this.AlscTable_CellValueChanged;
            AlscTable.CellValueChanged += new DataGridViewCellEventHandler(this.AlscTable_CellValueChanged);
        }

        /// <summary>
        /// Validates an edited ALSC cell to 0..8191, stores it in plane ShowTableIndex of Output,
        /// and recolours the cell. Only Output changes; Output_t, which ApplyAlscToAPI sends, keeps
        /// what GenTable_Click or CTIndex_ValueChanged put there.
        /// </summary>
        private void AlscTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // The cell writes below must not run this handler again.
                AlscTable.CellValueChanged -= this.AlscTable_CellValueChanged;
                int cellValue;
                DataGridViewCell cell = AlscTable.Rows[e.RowIndex].Cells[e.ColumnIndex];

                try
                {
                    cellValue = Convert.ToInt32(cell.Value);
                    if (cellValue >= 0 && cellValue <= 8191)
                    {
                        // The index uses GridX_MAX as the row stride, matching ShowAlscTable. Row
                        // 2, column 5 of the B plane on a 27×17 grid is 459·2 + 2·27 + 5 = 977.
                        Output[GridX_MAX * GridY_MAX * ShowTableIndex + e.RowIndex * GridX_MAX + e.ColumnIndex] = (UInt16)cellValue;
                        AlscTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = (UInt16)cellValue;

                        //chart color changes
                        AlscTable.ColumnCount = GridX;
                        AlscTable.RowCount = GridY;
                        int r_CV, g_CV, b_CV;
                        double hue1 = Int32.Parse(AlscTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                        // Maps the value to a hue with 2048 per full turn, as in ShowAlscTable:
                        // 1024 is 180° and 512 is 90°.
                        hue1 = (360 * (hue1) / 2048);
                        HsvToRgb(hue1, 1, 1, out r_CV, out g_CV, out b_CV);
                        AlscTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.FromArgb(r_CV, g_CV, b_CV);
                    }
                    else
                    {
                        MessageBox.Show("ALSC is out of bound (range: 0~8191).");
                        cell.Value = Output[GridX_MAX * GridY_MAX * ShowTableIndex + e.RowIndex * GridX_MAX + e.ColumnIndex];
                    }
                }
                catch
                {
                    MessageBox.Show("The value must be a non-negative integer.");
                    cell.Value = Output[GridX_MAX * GridY_MAX * ShowTableIndex + e.RowIndex * GridX_MAX + e.ColumnIndex];
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
                AlscTable.CellValueChanged += this.AlscTable_CellValueChanged;
            }
        }

        private void DebugLog_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Logging takes effect at the next GenTable run or apply.
            DebugLogEn = DebugLog_CheckBox.Checked;
            if (m_strFileName != "")
            {
                GenTable.Enabled = true;
            }
        }
        #endregion

        #region [Processing function]
        /// <summary>
        /// Bounds a colour channel to 0..255 for Color.FromArgb.
        /// </summary>
        private int Clamp(int i)
        {
            if (i < 0) return 0;
            else if (i > 255) return 255;
            else return i;
        }

        /// <summary>
        /// Hue-sextant conversion: h is wrapped into [0,360), S and V are 0..1, and the channels
        /// come back as integers from 0 to 255. V ≤ 0 gives black and S ≤ 0 gives grey at level V.
        /// </summary>
        public void HsvToRgb(double h, double S, double V, out int r, out int g, out int b)
        {
            double H = h;

            while (H < 0) { H += 360; };

            while (H >= 360) { H -= 360; };

            double R, G, B;
            if (V <= 0)
            { R = G = B = 0; }
            else if (S <= 0)
            {
                R = G = B = V;
            }
            else
            {
                // For h = 90 and S = V = 1: hf = 1.5, sextant 1, f = 0.5, so pv = 0, qv = 0.5 and
                // tv = 0.5. That gives (0.5, 1, 0), which becomes (127, 255, 0) after truncation.
                double hf = H / 60.0;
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

                    default:
                        R = G = B = V; // Just pretend its black/white
                        break;
                }

            }
            // Truncation, not rounding: 0.5·255 = 127.5 becomes 127.
            r = Clamp((int)(R * 255.0));
            g = Clamp((int)(G * 255.0));
            b = Clamp((int)(B * 255.0));
        }

        /// <summary>
        /// Sizes AlscTable to GridY rows by GridX columns and splits the client area evenly among
        /// them. It shows plane ShowTableIndex of Output, with each cell coloured by its value. The
        /// stride stays GridX_MAX, so with GridX 20 on a 27-wide grid each row shows the first 20
        /// of its 27 stored values.
        /// </summary>
        private void ShowAlscTable()
        {
            AlscTable.ColumnCount = GridX;
            AlscTable.RowCount = GridY;
            foreach (DataGridViewRow row in AlscTable.Rows)
            {
                row.Height = (AlscTable.ClientRectangle.Height - AlscTable.ColumnHeadersHeight) / AlscTable.RowCount;
            }
            foreach (DataGridViewColumn col in AlscTable.Columns)
            {
                col.Width = (AlscTable.ClientRectangle.Width - AlscTable.RowHeadersWidth) / AlscTable.ColumnCount;
            }

            int r_CV, g_CV, b_CV;
            double hue1;
            for (int y = 0; y < AlscTable.RowCount; y++)
            {
                for (int x = 0; x < AlscTable.ColumnCount; x++)
                {
                    AlscTable.Rows[y].Cells[x].Value = Output[GridX_MAX * GridY_MAX * ShowTableIndex + y * GridX_MAX + x];

                    //chart color changes
                    hue1 = Int32.Parse(AlscTable.Rows[y].Cells[x].Value.ToString()); //0~8191
                    // Values above 2048 wrap in HsvToRgb: 3072 gives 540°, shown like 180°. The
                    // legend labels 0, 1024 and 2048 mark 0°, 180° and 360°.
                    hue1 = (360 * (hue1) / 2048);
                    double Saturation = 1;
                    double value = 1;
                    HsvToRgb(hue1, Saturation, value, out r_CV, out g_CV, out b_CV);
                    AlscTable.Rows[y].Cells[x].Style.BackColor = Color.FromArgb(r_CV, g_CV, b_CV);
                }
            }
        }

        /// <summary>
        /// AlscTable and the picture box share one location and size, so this swaps which one is
        /// visible and shows or clears the colour legend.
        /// </summary>
        private void ShowAlsc_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_ShowTable.Checked == true)
            {
                ShowImagePictureBox.Visible = false;
                AlscTable.Visible = true;
                panelForColor.Visible = true;
                labelMin.Visible = true;
                labelMid.Visible = true;
                labelMax.Visible = true;
                panelForColor_Generate();
            }
            else
            {
                ShowImagePictureBox.Visible = true;
                AlscTable.Visible = false;
                panelForColor.Visible = false;
                labelMin.Visible = false;
                labelMid.Visible = false;
                labelMax.Visible = false;
                panelForColor_Clear();
            }
        }

        /// <summary>
        /// Paints a hue ramp from 0 to 359° straight onto the form, one 10×20 rectangle per degree
        /// starting at the panel's X and y = 122, so the strip spans 369 pixels.
        /// </summary>
        private void panelForColor_Generate()
        {
            System.Drawing.Graphics graphics = this.CreateGraphics();
            int r_C, g_C, b_C;
            double k;

            for (int i = 0; i < 360; i++)
            {
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(panelForColor.Location.X + i, 122, 10, 20);
                k = i;
                HsvToRgb(k, 1, 1, out r_C, out g_C, out b_C);
                System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(r_C, g_C, b_C));
                graphics.FillRectangle(myBrush, rectangle);
            }
        }

        /// <summary>
        /// Paints the same strip white.
        /// </summary>
        private void panelForColor_Clear()
        {
            System.Drawing.Graphics graphics = this.CreateGraphics();
            int r_C, g_C, b_C;

            for (int i = 0; i < 360; i++)
            {
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(panelForColor.Location.X + i, 122, 10, 20);
                r_C = g_C = b_C = 255;
                System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(r_C, g_C, b_C));
                graphics.FillRectangle(myBrush, rectangle);
            }
        }

        /// <summary>
        /// Whenever the panel repaints, the legend is redrawn to match the Show Alsc Table box.
        /// </summary>
        private void panelForColor_Paint(object sender, PaintEventArgs e)
        {
            if (checkBox_ShowTable.Checked == true)
            {
                panelForColor_Generate();
            }
            else
            {
                panelForColor_Clear();
            }
        }

        /// <summary>
        /// Runs one calibration for the selected slot. Output is zeroed, the struct is filled from
        /// the raw layout and the form settings, the library is called, and data item 4 is fetched
        /// into m_pData. Then the three planes of Output go into slot CTIndex_Numeric.Value of
        /// Output_t. Any exception, such as a non-numeric CT Num text or the DLL failing to load,
        /// goes to the catch below.
        /// </summary>
        private void GenTable_Click(object sender, EventArgs e)
        {
            string chipName = "";
            // Zeroed first, so no values from the previous run remain in Output.
            for (var i = 0; i < Output.Length; i++)
                Output[i] = 0;

            chipName = "";
            string fileName = m_strFileName;
            if (m_IQComm != null)
            {
                // The chip name is only logged. The chip info id goes to the library as uChipID
                // and stays ID_MAX when there is no IQComm.
                chipName = m_IQComm.GetChipNameByID(m_chipID, default(STRING_OPERATE_TYPE_E));
                m_IQComm.GetCalibrateLibChipInfoID(m_chipID, ref m_chipInfoID);
            }
            try
            {
                IntPtr handle = DoCalibration_CreateHandle();
                int status = 0;
                ALSC_PLUGIN_CTRL ALSC_STRUCT;
                ALSC_STRUCT.uChipID = (byte)m_chipInfoID;
                ALSC_STRUCT.uCfaType = (byte)gRawImage.m_RawType.Pattern;
                ALSC_STRUCT.uCfaPrecision = (byte)gRawImage.m_RawType.InputDataBits;
                // Convert.ToByte throws on text such as "x", which ends the run in the catch.
                ALSC_STRUCT.uCTNumber = Convert.ToByte(CTNum.Text);
                // uTargetId is the slot being calibrated, the same index used later to store into
                // Output_t.
                ALSC_STRUCT.uTargetId = Convert.ToByte(CTIndex_Numeric.Value);
                ALSC_STRUCT.uGridX = GridX;
                ALSC_STRUCT.uGridY = GridY;
                ALSC_STRUCT.uGridXMax = GridX_MAX;
                ALSC_STRUCT.uGridYMax = GridY_MAX;
                ALSC_STRUCT.uDumpALSCResult = ALSCResult;
                ALSC_STRUCT.uDeltaMode = DeltaMode;
                ALSC_STRUCT.uDumpCaliData = Convert.ToByte(m_bDumpCaliData);
                ALSC_STRUCT.uKeepCaliData = Convert.ToByte(KeepCaliData.Checked);
                ALSC_STRUCT.uDeltaModeAdvEnable = Convert.ToByte(DeltaModeAdvEn);
                ALSC_STRUCT.uDecomp_enable = gRawImage.m_RawType.decomp_enable;
                ALSC_STRUCT.uDecomp_input_bits = gRawImage.m_RawType.decomp_input_bits;
                ALSC_STRUCT.uDecomp_output_bits = gRawImage.m_RawType.decomp_output_bits;
                ALSC_STRUCT.u2ImageWidth = (ushort)gRawImage.m_RawType.Width;
                ALSC_STRUCT.u2ImageHeight = (ushort)gRawImage.m_RawType.Height;
                ALSC_STRUCT.u2ImageClipX = (UInt16)gRawImage.m_RawType.ClipX;
                ALSC_STRUCT.u2ImageClipY = (UInt16)gRawImage.m_RawType.ClipY;
                ALSC_STRUCT.u2ImageClipWidth = (UInt16)gRawImage.m_RawType.ClipWidth;
                ALSC_STRUCT.u2ImageClipHeight = (UInt16)gRawImage.m_RawType.ClipHeight;
                ALSC_STRUCT.u2ColorTemperature = CT;
                ALSC_STRUCT.u2Decomp_range0_f0 = (ushort)gRawImage.m_RawType.decomp_range0_f0;
                ALSC_STRUCT.u2Decomp_range0_f1 = (ushort)gRawImage.m_RawType.decomp_range0_f1;
                ALSC_STRUCT.u2Decomp_range0_f2 = (ushort)gRawImage.m_RawType.decomp_range0_f2;
                ALSC_STRUCT.u2Decomp_range0 = (ushort)gRawImage.m_RawType.decomp_range0;
                ALSC_STRUCT.u2Decomp_range1_f0 = (ushort)gRawImage.m_RawType.decomp_range1_f0;
                ALSC_STRUCT.u2Decomp_range1_f1 = (ushort)gRawImage.m_RawType.decomp_range1_f1;
                ALSC_STRUCT.u2Decomp_range1_f2 = (ushort)gRawImage.m_RawType.decomp_range1_f2;
                ALSC_STRUCT.u2Decomp_range1 = (ushort)gRawImage.m_RawType.decomp_range1;
                ALSC_STRUCT.u2Decomp_range2_f0 = (ushort)gRawImage.m_RawType.decomp_range2_f0;
                ALSC_STRUCT.u2Decomp_range2_f1 = (ushort)gRawImage.m_RawType.decomp_range2_f1;
                ALSC_STRUCT.u2Decomp_range2_f2 = (ushort)gRawImage.m_RawType.decomp_range2_f2;
                ALSC_STRUCT.u2Decomp_range2 = (ushort)gRawImage.m_RawType.decomp_range2;
                ALSC_STRUCT.u2Decomp_range3_f0 = (ushort)gRawImage.m_RawType.decomp_range3_f0;
                ALSC_STRUCT.u2Decomp_range3_f1 = (ushort)gRawImage.m_RawType.decomp_range3_f1;
                ALSC_STRUCT.u2Decomp_range3_f2 = (ushort)gRawImage.m_RawType.decomp_range3_f2;

                // Debug_log is built on every run but shown only when DebugLogEn is set.
                Debug_log = "ChipName = " + chipName + ",ChipID = " + (byte)m_chipInfoID + "\n";
                Debug_log += "GridX_MAX = " + ALSC_STRUCT.uGridXMax + ", GridY_MAX = " + ALSC_STRUCT.uGridYMax + "\n";
                Debug_log += "GridX = " + ALSC_STRUCT.uGridX + ", GridY = " + ALSC_STRUCT.uGridY + "\n";
                Debug_log += "RatioTable[0] = " + RatioTable[0] + ", RatioTable[1] = " + RatioTable[1] + "\n";
                Debug_log += "OBC_R = " + OBC[0] + ", OBC_GR = " + OBC[1] + ", OBC_GB = " + OBC[2] + ", OBC_B = " + OBC[3] + "\n";
                Debug_log += "FileName = " + fileName + "\n";
                Debug_log += "Raw_Width = " + ALSC_STRUCT.u2ImageWidth + ", Raw_Height = " + ALSC_STRUCT.u2ImageHeight + "\n";
                Debug_log += "Clip_Width = " + ALSC_STRUCT.u2ImageClipWidth + ", Clip_Height = " + ALSC_STRUCT.u2ImageClipHeight + "\n";
                Debug_log += "Clip_X = " + ALSC_STRUCT.u2ImageClipX + ", Clip_Y = " + ALSC_STRUCT.u2ImageClipY + "\n";
                Debug_log += "Raw_CFA_Type = " + ALSC_STRUCT.uCfaType + ", Raw_Bit = " + ALSC_STRUCT.uCfaPrecision + "\n";
                Debug_log += "DeltaMode = " + DeltaMode + ", DeltaModeAdvEn = " + ALSC_STRUCT.uDeltaModeAdvEnable + "\n";
                // Prints GridX_MAX − 1 and GridY_MAX − 1 entries of the delta tables, the first
                // with an opening bracket and the last with a closing one.
                for (byte i = 0; i < GridX_MAX - 1; i++)
                {
                    if (i == 0)
                        Debug_log += "DeltaXLut = [" + DeltaXLut[i] + ",";
                    else if (i == ((GridX_MAX - 1) - 1))
                        Debug_log += DeltaXLut[i] + "]\n";
                    else
                        Debug_log += DeltaXLut[i] + ",";
                }
                for (byte i = 0; i < GridY_MAX - 1; i++)
                {
                    if (i == 0)
                        Debug_log += "DeltaYLut = [" + DeltaYLut[i] + ",";
                    else if (i == ((GridY_MAX - 1) - 1))
                        Debug_log += DeltaYLut[i] + "]\n";
                    else
                        Debug_log += DeltaYLut[i] + ",";
                }
                if (DebugLogEn == true)
                    MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                // The struct is copied into unmanaged memory because the entry point takes an
                // IntPtr; the block is freed after the data item has been read.
                IntPtr plgiData = Marshal.AllocHGlobal(Marshal.SizeOf(ALSC_STRUCT));
                Marshal.StructureToPtr(ALSC_STRUCT, plgiData, true);
                DoCalibration_SettingParam(handle, true);
                status = DoCalibrationALSC(handle, plgiData, fileName, RatioTable, DeltaXLut, DeltaYLut, OBC, Output);

                Console.WriteLine("DoCalibrationALSC - Result = {0}", status == 0 ? "SUCCESS" : "FAIL");
                // The size query runs whatever the calibration status, and m_pData is sized from
                // it; the buffer is filled only when the query returned 0.
                status = DoCalibrationGetDataSize(handle, 4, ref m_pDataSize);
                m_pData = new byte[m_pDataSize];
                if (status == 0)
                {
                    status = DoCalibrationGetDataBuffer(handle, 4, m_pDataSize, m_pData);
                }

                Marshal.FreeHGlobal(plgiData);
                DoCalibration_ReleaseHandle(handle);
                KeepCaliData.Enabled = true;

            }
            catch (Exception ex)
            {
                // A failed run stores no table and enables no apply.
                Console.WriteLine("{0}", ex);
                MessageBox.Show("ALSC calibration fail!!" + Environment.NewLine + ex.Message);
                return;
            }

            // Keep: only the target slot of Output_t is overwritten, so tables from earlier runs
            // in other slots survive. Slot 1 with TableSize 459 writes R at 459, G at 1836 and B
            // at 3213.
            if (KeepCaliData.Checked)
            {
                int TargetCT = Convert.ToInt32(CTIndex_Numeric.Value);
                for (int i = 0; i < TableSize; i++)
                {
                    Output_t[TableSize * TargetCT + 0 + i] = Output[i];
                    Output_t[TableSize * TargetCT + TableSize * CALI_ALSC_RGB_NUM + i] = Output[i + TableSize * 1];
                    Output_t[TableSize * TargetCT + TableSize * CALI_ALSC_RGB_NUM * 2 + i] = Output[i + TableSize * 2];
                }
                CT_t[TargetCT] = CT;
            }
            else
            {
                // No keep: slots 0..Maximum are visited. The target slot gets the new tables and
                // every other visited slot is zeroed; slots above Maximum are not touched.
                for (int j = 0; j <= CTIndex_Numeric.Maximum; j++)
                {
                    if (j == Convert.ToInt32(CTIndex_Numeric.Value))
                    {
                        for (int i = 0; i < TableSize; i++)
                        {
                            Output_t[TableSize * j + 0 + i] = Output[i];
                            Output_t[TableSize * j + TableSize * CALI_ALSC_RGB_NUM + i] = Output[i + TableSize * 1];
                            Output_t[TableSize * j + TableSize * CALI_ALSC_RGB_NUM * 2 + i] = Output[i + TableSize * 2];
                        }
                        CT_t[j] = CT;
                    }
                    else
                    {
                        for (int i = 0; i < TableSize; i++)
                        {
                            Output_t[TableSize * j + 0 + i] = 0;
                            Output_t[TableSize * j + TableSize * CALI_ALSC_RGB_NUM + i] = 0;
                            Output_t[TableSize * j + TableSize * CALI_ALSC_RGB_NUM * 2 + i] = 0;
                        }
                    }
                }
            }

            // AlscTable shows Output directly; then both apply paths and Keep Cali Data become
            // available.
            ShowAlscTable();
            btn_ApplyToCamera.Enabled = true;
            CaliApply.Enabled = true;
            KeepCaliData.Enabled = true;
        }

        /// <summary>
        /// Reads the board's current ALSC packet, overwrites parts of it with the tables in
        /// Output_t, and sends it back as an API_SET. The packet length, computed from TableSize
        /// and LutSize, picks one of three known layouts; any other length is reported as a
        /// mismatch. With Apply All every slot is written, otherwise only slot CTIndex.
        /// </summary>
        private void ApplyAlscToAPI(object obj)
        {
            byte[] rawdata = null; //alsc packet from custBIN
            string chipName = m_IQComm.GetChipNameByID(m_chipID, default(STRING_OPERATE_TYPE_E));

            if (m_ConnectMode == CONNECT_MODE.USB)
            {
                m_IQComm.ReceiveUsbApiPacket(APIID_GetALSC, out rawdata);
            }
            else if (m_ConnectMode == CONNECT_MODE.UART)
            {
                m_IQComm.ReceiveUartApiPacket(APIID_GetALSC, out rawdata);
            }
            else
            {
                m_IQComm.ReceiveApiPacket(APIID_GetALSC, out rawdata);
            }


            if (ApplyAll.Checked)
            {
                // Layout with one table per colour, each followed by 2 bytes. From byte 12, slot 0
                // of each colour is copied and the offset advances TableSize·2 + 2. With TableSize
                // 459 the packet is 12 + 2754 + 6 = 2772 bytes and the tables start at 12, 932 and
                // 1852.
                if (rawdata.Length == 12 + TableSize * 2 * 3 + 6)    // only shading table
                {
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api includes only shading table.\n\n";
                    int start_addr = 12;
                    for (int i = 0; i < 3; i++)
                    {
                        // Buffer.BlockCopy counts bytes, so TableSize·2·3·i is the byte start of
                        // colour i's block in Output_t, which is its slot 0.
                        Buffer.BlockCopy(Output_t, (TableSize * 2 * 3 * i),
                            rawdata, start_addr, TableSize * 2);
                        start_addr += TableSize * 2 + 2;
                    }
                    IQ_CMD_RESPONSE_S res;
                    if (m_ConnectMode == CONNECT_MODE.USB)
                    {
                        res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.UART)
                    {
                        res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else
                    {
                        res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    if (res.ResCode != 0x00)
                        MessageBox.Show("Send api error!");
                }
                else if (rawdata.Length == 12 + TableSize * 2 * 3 * 3 + 2)  // shading table
                {
                    // Layout with all three slots of each colour back to back. The three colour
                    // blocks of Output_t, TableSize·6 bytes each, are copied in order from byte
                    // 12. With TableSize 459 that is 12 + 8262 + 2 = 8276 bytes, and the last 2
                    // bytes stay as received.
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api includes shading table.\n\n";
                    int start_addr = 12;
                    for (int i = 0; i < 3; i++)
                    {
                        Buffer.BlockCopy(Output_t, (TableSize * 2 * 3 * i),
                            rawdata, start_addr, TableSize * 2 * 3);
                        start_addr += TableSize * 2 * 3;
                    }
                    start_addr += 2;
                    IQ_CMD_RESPONSE_S res;
                    if (m_ConnectMode == CONNECT_MODE.USB)
                    {
                        res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.UART)
                    {
                        res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else
                    {
                        res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }

                    if (res.ResCode != 0x00)
                        MessageBox.Show("Send api error!");
                }
                else if (rawdata.Length == 12 + 16 + (LutSize * 2) + (TableSize * 2 * 3 * 3) + 2)    // delta 8 bits
                {
                    // Layout with a 16-byte header and both delta tables before the shading
                    // blocks. With a 27×17 grid, LutSize 26 and TableSize 459 it is 12 + 16 + 52 +
                    // 8262 + 2 = 8344 bytes.
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api includes GridX, GridY, CCTthr, delta info and shading table.\n";
                    Debug_log = Debug_log + "GridX = " + GridX + ", GridY = " + GridY + "\n";
                    Debug_log = Debug_log + "CT = " + CT_t[0] + CT_t[1] + CT_t[2] + "\n";
                    Debug_log = Debug_log + "DeltaMode = " + DeltaMode + ", DeltaModeAdvEn = " + DeltaModeAdvEn + "\n";
                    Debug_log = Debug_log + "DeltaXLut[0] = " + DeltaXLut[0] + ", DeltaXLut[1] = " + DeltaXLut[1] + "\n";
                    Debug_log = Debug_log + "DeltaYLut[0] = " + DeltaYLut[0] + ", DeltaYLut[1] = " + DeltaYLut[1] + "\n";

                    // Header from byte 12: GridX at 12, GridY at 13, the three CT_t values at
                    // 14..19, DeltaMode at 20 with 21..23 skipped, the advanced flag at 24..27,
                    // then DeltaXLut and DeltaYLut from 28.
                    int start_addr = 12;

                    // One byte is taken from the two-byte value, the low byte on a little-endian
                    // host, so grid sizes go in as single bytes.
                    byte[] start_addrByte = BitConverter.GetBytes((short)GridX);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    start_addr += 1;
                    start_addrByte = BitConverter.GetBytes((short)GridY);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    start_addr += 1;
                    // All three CT_t entries go in as six bytes in host order.
                    Buffer.BlockCopy(CT_t, 0, rawdata, start_addr, 3 * 2);
                    start_addr += 3 * 2;
                    start_addrByte = BitConverter.GetBytes((short)DeltaMode);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    start_addr += 1 + 3;
                    // Here the flag is written as a full four-byte integer, 1 or 0.
                    start_addrByte = BitConverter.GetBytes(Convert.ToInt32(DeltaModeAdvEn));
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 4);
                    start_addr += 1 + 3;
                    // Exactly LutSize bytes of each LUT are copied, so the shading blocks start at
                    // 28 + 2·LutSize, which is 80 for LutSize 26.
                    Buffer.BlockCopy(DeltaXLut, 0, rawdata, start_addr, LutSize);
                    start_addr += LutSize;
                    Buffer.BlockCopy(DeltaYLut, 0, rawdata, start_addr, LutSize);
                    start_addr += LutSize;

                    // One whole colour block (three CT slots) per pass, as in the shading layout.
                    for (int i = 0; i < 3; i++)
                    {
                        Buffer.BlockCopy(Output_t, (TableSize * 2 * 3 * i),
                            rawdata, start_addr, TableSize * 2 * 3);
                        start_addr += TableSize * 2 * 3;
                    }

                    start_addr += 2;

                    IQ_CMD_RESPONSE_S res;
                    if (m_ConnectMode == CONNECT_MODE.USB)
                    {
                        res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.UART)
                    {
                        res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else
                    {
                        res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }

                    if (res.ResCode != 0x00)
                        MessageBox.Show("Send api error!");
                }
                else
                {
                    // Any length other than the three layouts leaves the packet unsent.
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api structure mismatch.";
                    MessageBox.Show("Alsc api structure mismatch.");
                }
            }
            else
            {
                // Single-slot apply. The first layout checked here is the one with all slots per
                // colour.
                if (rawdata.Length == 12 + TableSize * 2 * 3 * 3 + 2)  // Only shading table
                {
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api includes shading table.\n";
                    // Only I2 and I3A get table bytes written; for any other chip the packet is
                    // sent back as received.
                    switch (m_chipID)
                    {
                        case ChipID.I2:
                            int start_addr = 12 + (TableSize * 2 * CTIndex);
                            for (int i = 0; i < 3; i++)
                            {
                                // I2 takes colour i's CTIndex slot from Output_t. The destination
                                // starts at that CT slot of the first colour block and advances
                                // one colour block (TableSize·6 bytes) per pass.
                                Buffer.BlockCopy(Output_t, (TableSize * 2 * 3 * i) + ((CTIndex) * TableSize * 2),
                                    rawdata, start_addr, TableSize * 2);
                                start_addr += TableSize * 2 * 3;
                            }
                            break;

                        case ChipID.I3A:
                            // Same placement as I2. With I3A's TableSize 255 and CTIndex 1, the
                            // tables go to bytes 522, 2052 and 3582, each 510 bytes long.
                            start_addr = 12 + (TableSize * 2 * CTIndex);
                            for (int i = 0; i < 3; i++)
                            {
                                Buffer.BlockCopy(Output_t, (TableSize * 2 * 3 * i) + (CTIndex * TableSize * 2),
                                    rawdata, start_addr, TableSize * 2);
                                start_addr += TableSize * 2 * 3;
                            }
                            break;
                    }
                    IQ_CMD_RESPONSE_S res;
                    if (m_ConnectMode == CONNECT_MODE.USB)
                    {
                        res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.UART)
                    {
                        res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else
                    {
                        res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }

                    if (res.ResCode != 0x00)
                        MessageBox.Show("Send api error!");
                }
                else if (rawdata.Length == 12 + 16 + (LutSize * 2) + (TableSize * 2 * 3 * 3) + 2)    // delta 8 bits
                {
                    // Single-slot form of the delta layout: only this slot's CT and tables change,
                    // and the other CT entries and slots keep the board's values.
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api includes GridX, GridY, CCTthr, delta info and shading table.\n";
                    Debug_log = Debug_log + "GridX = " + GridX + ", GridY = " + GridY + "\n";
                    Debug_log = Debug_log + "CT = " + CT + "\n";
                    Debug_log = Debug_log + "CT Index = " + CTIndex + "\n";
                    Debug_log = Debug_log + "DeltaMode = " + DeltaMode + ", DeltaModeAdvEn = " + DeltaModeAdvEn + "\n";
                    Debug_log = Debug_log + "DeltaXLut[0] = " + DeltaXLut[0] + ", DeltaXLut[1] = " + DeltaXLut[1] + "\n";
                    Debug_log = Debug_log + "DeltaYLut[0] = " + DeltaYLut[0] + ", DeltaYLut[1] = " + DeltaYLut[1] + "\n";

                    int start_addr = 12;

                    byte[] start_addrByte = BitConverter.GetBytes((short)GridX);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    start_addr += 1;
                    start_addrByte = BitConverter.GetBytes((short)GridY);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    // Moves into the CT triplet at 14 + 2·CTIndex, writes CT there, then steps
                    // back so DeltaMode still lands at 20; CTIndex 2 writes bytes 18..19.
                    start_addr += 1 + 2 * CTIndex;
                    start_addrByte = BitConverter.GetBytes(CT);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, start_addrByte.Length);
                    start_addr -= 2 * CTIndex;
                    start_addr += 3 * 2;
                    start_addrByte = BitConverter.GetBytes((short)DeltaMode);
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    start_addr += 1 + 3;
                    start_addrByte = BitConverter.GetBytes(Convert.ToInt32(DeltaModeAdvEn));
                    // Only one byte of the flag is written here; bytes 25..27 keep what the board
                    // sent.
                    Buffer.BlockCopy(start_addrByte, 0, rawdata, start_addr, 1);
                    start_addr += 1 + 3;
                    Buffer.BlockCopy(DeltaXLut, 0, rawdata, start_addr, LutSize);
                    start_addr += LutSize;
                    Buffer.BlockCopy(DeltaYLut, 0, rawdata, start_addr, LutSize);
                    // After the LUTs the offset also skips CTIndex slots, so each colour's copy
                    // lands in slot CTIndex of its block, one block of TableSize·6 bytes apart.
                    start_addr += LutSize + (CTIndex * TableSize * 2);

                    for (int i = 0; i < 3; i++)
                    {
                        Buffer.BlockCopy(Output_t, (TableSize * 2 * 3 * i) + (CTIndex * TableSize * 2),
                            rawdata, start_addr, TableSize * 2);

                        start_addr += TableSize * 2 * 3;
                    }

                    IQ_CMD_RESPONSE_S res;
                    if (m_ConnectMode == CONNECT_MODE.USB)
                    {
                        res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else if (m_ConnectMode == CONNECT_MODE.UART)
                    {
                        res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }
                    else
                    {
                        res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                    }

                    if (res.ResCode != 0x00)
                        MessageBox.Show("Send api error!");
                }
                else
                {
                    Debug_log = "ChipName = " + chipName + "\n";
                    Debug_log = Debug_log + "Alsc api structure mismatch.";
                    MessageBox.Show("Alsc api structure mismatch.");
                }
            }

            // Debug_log names the layout branch taken and is shown after sending when logging is
            // on.
            if (DebugLogEn == true)
                MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Sends the bytes of a loaded .data file after an 8-byte header: the command id from obj,
        /// the value 1 in two bytes, and four zero bytes. obj must box an Int16; CaliApply_Click
        /// passes APIID_GetApplyALSC.
        /// </summary>
        private void CaliApplyAlscToData(object obj)
        {
            /* header + RawData */
            byte[] rawdata = new byte[8 + nSendDataLength];
            string chipName = m_IQComm.GetChipNameByID(m_chipID, default(STRING_OPERATE_TYPE_E));

            if (rawdata.Length == 8 + nSendDataLength)
            {
                Debug_log = "ChipName = " + chipName + "\n";
                Debug_log = Debug_log + "Alsc api includes only shading table.\n\n";

                if (DebugLogEn == true)
                    MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                Int16 camCmd = (Int16)obj;
                int startAddr = 0;
                byte[] byteTmp = BitConverter.GetBytes(camCmd);
                Buffer.BlockCopy(byteTmp, 0, rawdata, startAddr, 2);
                startAddr += 2;
                // GetBytes(1) and GetBytes(0) produce four-byte ints, of which two and four bytes
                // are used: 01 00 and 00 00 00 00 on a little-endian host.
                byteTmp = BitConverter.GetBytes(1);
                Buffer.BlockCopy(byteTmp, 0, rawdata, startAddr, 2);
                startAddr += 2;
                byteTmp = BitConverter.GetBytes(0);
                Buffer.BlockCopy(byteTmp, 0, rawdata, startAddr, 4);
                startAddr += 4;
                Buffer.BlockCopy(arSendData, 0, rawdata, startAddr, nSendDataLength);
                IQ_CMD_RESPONSE_S res;
                if (m_ConnectMode == CONNECT_MODE.USB)
                {
                    res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                }
                else if (m_ConnectMode == CONNECT_MODE.UART)
                {
                    res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                }
                else
                {
                    res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                }
                if (res.ResCode != 0x00)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + chipName + "\n";
                Debug_log = Debug_log + "Alsc api structure mismatch.";
                MessageBox.Show("Alsc api structure mismatch.");
            }
            
            if (DebugLogEn == true)
                MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Same 8-byte header as CaliApplyAlscToData, but the payload is m_pData, the buffer the
        /// library returned at the last GenTable run.
        /// </summary>
        private void RawImageCaliApplyAlscToData(object obj)
        {
            /* header + RawData */
            byte[] rawdata = new byte[8 + m_pDataSize];
            string chipName = m_IQComm.GetChipNameByID(m_chipID, default(STRING_OPERATE_TYPE_E));

            if (rawdata.Length == 8 + m_pDataSize)
            {
                Debug_log = "ChipName = " + chipName + "\n";
                Debug_log = Debug_log + "Alsc api includes only shading table.\n\n";

                if (DebugLogEn == true)
                    MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);

                Int16 camCmd = (Int16)obj;
                int startAddr = 0;
                byte[] byteTmp = BitConverter.GetBytes(camCmd);
                Buffer.BlockCopy(byteTmp, 0, rawdata, startAddr, 2);
                startAddr += 2;
                byteTmp = BitConverter.GetBytes(1);
                Buffer.BlockCopy(byteTmp, 0, rawdata, startAddr, 2);
                startAddr += 2;
                byteTmp = BitConverter.GetBytes(0);
                Buffer.BlockCopy(byteTmp, 0, rawdata, startAddr, 4);
                startAddr += 4;
                Buffer.BlockCopy(m_pData, 0, rawdata, startAddr, (m_pDataSize));
                IQ_CMD_RESPONSE_S res;
                if (m_ConnectMode == CONNECT_MODE.USB)
                {
                    res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                }
                else if (m_ConnectMode == CONNECT_MODE.UART)
                {
                    res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                }
                else
                {
                    res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.API_SET, rawdata, rawdata.Length);
                }
                if (res.ResCode != 0x00)
                    MessageBox.Show("Send api error!");
            }
            else
            {
                Debug_log = "ChipName = " + chipName + "\n";
                Debug_log = Debug_log + "Alsc api structure mismatch.";
                MessageBox.Show("Alsc api structure mismatch.");
            }
            if (DebugLogEn == true)
                MessageBox.Show(Debug_log, "Information", MessageBoxButtons.OK);
        }
        #endregion

        /// <summary>
        /// Queues ApplyAlscToAPI on the IQComm task queue when the board is connected and the chip
        /// is I2 or later in ChipID order. When a link is present, GenTable and both apply buttons
        /// are disabled afterwards, whether or not anything was queued.
        /// </summary>
        private void btn_ApplyToCamera_Click(object sender, EventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    if (m_chipID >= ChipID.I2)
                    {
                        m_IQComm.updateTaskQueue(ApplyAlscToAPI, null);
                    }
                    else
                    {
                        MessageBox.Show("Not support!!");
                    }
                }
                else
                {
                    MessageBox.Show("[Apply ALSC Table To EVB] - Please check the EVB connect status.");
                }
                GenTable.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
            else
            {
                MessageBox.Show("[Apply ALSC Table To EVB] - Current EVB status is disconnect.");
            }
        }

        /// <summary>
        /// Lets FormDeltaSetting edit the delta mode, the advanced flag and both LUT arrays. On OK
        /// the dialog's values and arrays replace the form's, the image is reloaded, and GenTable
        /// is enabled once a file is set.
        /// </summary>
        private void SetDeltaFormat()
        {
            FormDeltaSetting formDelta = new FormDeltaSetting();
            formDelta.LutSize_Changed = LutSize;
            formDelta.DeltaMode_Changed = DeltaMode;
            formDelta.DeltaModeAdvEnable_Changed = DeltaModeAdvEn;
            formDelta.DeltaXLut_Changed = DeltaXLut;
            formDelta.DeltaYLut_Changed = DeltaYLut;

            formDelta.ShowDialog();

            if (formDelta.DialogResult == DialogResult.OK)
            {
                DeltaMode = formDelta.DeltaMode_Changed;
                DeltaModeAdvEn = formDelta.DeltaModeAdvEnable_Changed;
                DeltaXLut = formDelta.DeltaXLut_Changed;
                DeltaYLut = formDelta.DeltaYLut_Changed;

                if (m_strFileName != "")
                {
                    OpenImageFile(m_strFileName);
                }

                formDelta.Dispose();

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
            else
            {
                formDelta.Dispose();
            }
        }

        private void SetDeltaFormatButton_Click(object sender, EventArgs e)
        {
            // Same ChipID bound as the visibility check in Load.
            if (m_chipID >= ChipID.I5)
            {
                SetDeltaFormat();
            }
            else
            {
                MessageBox.Show("Not support!!");
            }
        }

        private void ApplyAll_CheckedChanged(object sender, EventArgs e)
        {
            // Apply All changes only how ApplyAlscToAPI fills the packet; like other setting
            // changes, it enables GenTable again once a file is set.
            if (m_strFileName != "")
            {
                GenTable.Enabled = true;
            }
        }

        /// <summary>
        /// Cali Apply sends either a .data file or the last library buffer. With Load Cali Data
        /// checked, the file named in FilePathTextBox must exist; it is read whole into arSendData
        /// before CaliApplyAlscToData is queued. Otherwise RawImageCaliApplyAlscToData sends
        /// m_pData. As with Api Apply, the chip must be I2 or later, and the buttons are disabled
        /// afterwards.
        /// </summary>
        private void CaliApply_Click(object sender, EventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    if (m_chipID >= ChipID.I2)
                    {
                        if (LoadCaliData.Checked)
                        {
                            // This check also rejects the placeholder prompt that
                            // InitializeButtonStatus puts in the box.
                            if (!File.Exists(FilePathTextBox.Text))
                            {
                                MessageBox.Show("[Apply ALSC Table To EVB] - Please select the Cali file.");
                                return;
                            }
                            binaryReader = new System.IO.BinaryReader(System.IO.File.Open(FilePathTextBox.Text, FileMode.Open, FileAccess.Read));
                            nSendDataLength = (int)binaryReader.BaseStream.Length;
                            arSendData = binaryReader.ReadBytes(nSendDataLength);

                            // The command id goes in as a boxed short, which CaliApplyAlscToData
                            // unboxes as Int16.
                            m_IQComm.updateTaskQueue(CaliApplyAlscToData, APIID_GetApplyALSC);

                            binaryReader.Dispose();
                            binaryReader.Close();
                        }
                        else
                        {
                            m_IQComm.updateTaskQueue(RawImageCaliApplyAlscToData, APIID_GetApplyALSC);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Not support!!");
                    }
                }
                else
                {
                    MessageBox.Show("[Apply ALSC Table To EVB] - Please check the EVB connect status.");
                }
                GenTable.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                CaliApply.Enabled = false;
            }
            else
            {
                MessageBox.Show("[Apply ALSC Table To EVB] - Current EVB status is disconnect.");
            }
        }

        /// <summary>
        /// Acts only while Load Cali Data is checked. A chosen file enables Cali Apply alone;
        /// cancelling resets the path box to its prompt.
        /// </summary>
        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = Application.StartupPath;
            fileDialog.Filter = "Data. file (*.data)|*.data";
            if (LoadCaliData.Checked)
            {
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The .data path stays in the text box, where Cali Apply reads it; the raw file
                    // stays the one the calculation uses.
                    FilePathTextBox.Text = fileDialog.FileName;
                    GenTable.Enabled = false;
                    btn_ApplyToCamera.Enabled = false;
                    CaliApply.Enabled = true;
                }
                else
                {
                    InitializeButtonStatus();
                }
            }
        }

        private void FilePathTextBox_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resets the path box to its read-only prompt; the group is enabled only when a connected
        /// link exists.
        /// </summary>
        private void InitializeButtonStatus()
        {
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

        /// <summary>
        /// Switches between the two ways of applying. Checked disables image loading and table
        /// generation and enables the file group; unchecked restores them and disables all apply
        /// buttons. Cali Apply is enabled whenever the path box is non-empty, and the prompt text
        /// counts as non-empty.
        /// </summary>
        private void LoadCaliData_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadCaliData.Checked)
            {
                gbxColorWeight.Enabled = false;
                SetALSCParameters.Enabled = false;
                btn_ApplyToCamera.Enabled = false;
                GenTable.Enabled = false;
                OpenRawImageButton.Enabled = false;
                SetRawFormatButton.Enabled = false;
                ShowColorIndex.Enabled = false;
                LoadCaliData_Group.Enabled = true;
                /* Offline debug */
                DemosaicingCheckBox.Enabled = false;
                checkBox_ShowTable.Enabled = false;
                DumpData.Enabled = false;
                DebugLog_CheckBox.Enabled = false;
                ApplyAll.Enabled = false;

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
                gbxColorWeight.Enabled = true;
                SetALSCParameters.Enabled = true;
                btn_ApplyToCamera.Enabled = false;
                GenTable.Enabled = false;
                CaliApply.Enabled = false;
                OpenRawImageButton.Enabled = true;
                SetRawFormatButton.Enabled = true;
                ShowColorIndex.Enabled = true;
                LoadCaliData_Group.Enabled = false;
                /* Online debug */
                DemosaicingCheckBox.Enabled = true;
                checkBox_ShowTable.Enabled = true;
                DumpData.Enabled = true;
                DebugLog_CheckBox.Enabled = true;
                ApplyAll.Enabled = true;
            }
        }

        /// <summary>
        /// Any key disables GenTable, and Enter validates the text. A number from 0 to GridX_MAX is
        /// truncated into GridX, so 12.7 becomes 12. Otherwise the box shows GridX_MAX, a message
        /// appears, and GridX keeps its previous value. Enter re-enables GenTable once a file is
        /// set.
        /// </summary>
        private void GridX_TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            GenTable.Enabled = false;
            if (e.KeyCode == Keys.Enter)
            {
                double cellValue;
                bool isNumeric = double.TryParse(GridX_TextBox.Text, out cellValue);

                // The grid size is checked against GridX_MAX, which the table arrays are sized by.
                if (isNumeric && cellValue >= 0 && cellValue <= GridX_MAX)
                {
                    GridX = (byte)cellValue;
                }
                else
                {
                    GridX_TextBox.Text = GridX_MAX.ToString();
                    MessageBox.Show("GridX is out of bound (range: 0~"
                        + GridX_MAX + ").");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Same as GridX, with GridY_MAX as the bound.
        /// </summary>
        private void GridY_TextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            GenTable.Enabled = false;
            if (e.KeyCode == Keys.Enter)
            {
                double cellValue;
                bool isNumeric = double.TryParse(GridY_TextBox.Text, out cellValue);

                if (isNumeric && cellValue >= 0 && cellValue <= GridY_MAX)
                {
                    GridY = (byte)cellValue;
                }
                else
                {
                    GridY_TextBox.Text = GridY_MAX.ToString();
                    MessageBox.Show("GridY is out of bound (range: 1~"
                        + GridY_MAX + ").");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Same pattern for the colour temperature, accepted from 1 to 20000; a rejected entry
        /// shows the current CT again.
        /// </summary>
        private void ColorTempture_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            GenTable.Enabled = false;
            if (e.KeyCode == Keys.Enter)
            {
                double cellValue;
                bool isNumeric = double.TryParse(CT_TextBox.Text, out cellValue);
                if (isNumeric && cellValue >= 1 && cellValue <= 20000)
                    CT = (UInt16)cellValue;
                else
                {
                    CT_TextBox.Text = Convert.ToString(CT);
                    MessageBox.Show("ColorTemperature is out of bound (range: 1~20000).");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
        }

        private void DumpData_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the box into m_bDumpCaliData; only checking it re-enables GenTable.
            if (DumpData.Checked)
            {
                m_bDumpCaliData = true;
                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
            else
            {
                m_bDumpCaliData = false;
            }
        }

        private void KeepCaliData_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Accepts 1..3 on Enter and sets CTIndex_Numeric.Maximum to the count minus one. Lowering
        /// the maximum below the current value pulls the value down, which fires
        /// CTIndex_ValueChanged. Keep Cali Data is unchecked and disabled until the next GenTable
        /// run, so that run zeroes the other slots up to the new maximum.
        /// </summary>
        private void CTNum_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            GenTable.Enabled = false;
            if (e.KeyCode == Keys.Enter)
            {
                ushort cellValue = 0;
                if (IsUInt16Numeric(CTNum.Text, ref cellValue) && cellValue >= CT_NUMBER_MIN && cellValue <= CT_NUMBER_MAX)
                {
                    CTIndex_Numeric.Maximum = cellValue - 1;
                    KeepCaliData.Enabled = false;
                    KeepCaliData.Checked = false;
                }
                else
                {
                    CTNum.Text = Convert.ToString(CT_NUMBER_MAX);
                    MessageBox.Show("CTNum is out of bound (range: " + CT_NUMBER_MIN + " ~ " + CT_NUMBER_MAX + ")");
                }

                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Sets the flag sent as uDumpALSCResult; as with Dump Data, only checking the box
        /// re-enables GenTable.
        /// </summary>
        private void ALSCResult_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ALSCResult_CheckBox.Checked)
            {
                ALSCResult = 0x01;
                if (m_strFileName != "")
                {
                    GenTable.Enabled = true;
                }
            }
            else
            {
                ALSCResult = 0x00;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. AlscTable and ShowImagePictureBox occupy the same rectangle, and only
        /// one is visible at a time. AlscTable wires only CellClick here, and its value handler is
        /// attached at the first click. The text set here for the grid, CT and CT Num boxes is
        /// overwritten by InitGrid and Load.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.SetInitParameters = new System.Windows.Forms.GroupBox();
            this.ApplyAll = new System.Windows.Forms.CheckBox();
            this.DumpData = new System.Windows.Forms.CheckBox();
            this.DebugLog_CheckBox = new System.Windows.Forms.CheckBox();
            this.LoadCaliData = new System.Windows.Forms.CheckBox();
            this.ShowColorIndex = new System.Windows.Forms.ComboBox();
            this.DemosaicingCheckBox = new System.Windows.Forms.CheckBox();
            this.Color_label = new System.Windows.Forms.Label();
            this.checkBox_ShowTable = new System.Windows.Forms.CheckBox();
            this.AutomaticZoomCheckBox = new System.Windows.Forms.CheckBox();
            this.SetRawFormatButton = new System.Windows.Forms.Button();
            this.OpenRawImageButton = new System.Windows.Forms.Button();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.FilePathLabel = new System.Windows.Forms.Label();
            this.SelectFilePathButton = new System.Windows.Forms.Button();
            this.gbxColorWeight = new System.Windows.Forms.GroupBox();
            this.RatioTable_DataGridView = new System.Windows.Forms.DataGridView();
            this.SetALSCParameters = new System.Windows.Forms.GroupBox();
            this.KeepCaliData = new System.Windows.Forms.CheckBox();
            this.CTNum = new System.Windows.Forms.TextBox();
            this.CTNum_label = new System.Windows.Forms.Label();
            this.SetDeltaFormatButton = new System.Windows.Forms.Button();
            this.dataGridViewOBC = new System.Windows.Forms.DataGridView();
            this.OBC_RGRB = new System.Windows.Forms.Label();
            this.GenTable = new System.Windows.Forms.Button();
            this.CT_TextBox = new System.Windows.Forms.TextBox();
            this.GridY_TextBox = new System.Windows.Forms.TextBox();
            this.CT_label = new System.Windows.Forms.Label();
            this.GridX_TextBox = new System.Windows.Forms.TextBox();
            this.GridX_label = new System.Windows.Forms.Label();
            this.CTIndex_Numeric = new System.Windows.Forms.NumericUpDown();
            this.GridY_label = new System.Windows.Forms.Label();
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
            this.AlscTable = new System.Windows.Forms.DataGridView();
            this.ShowImagePictureBox = new System.Windows.Forms.PictureBox();
            this.ApplyToEVB = new System.Windows.Forms.GroupBox();
            this.LoadCaliData_Group = new System.Windows.Forms.GroupBox();
            this.ALSCResult_CheckBox = new System.Windows.Forms.CheckBox();
            this.SetInitParameters.SuspendLayout();
            this.gbxColorWeight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)RatioTable_DataGridView).BeginInit();
            this.SetALSCParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewOBC).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CTIndex_Numeric).BeginInit();
            this.panelForColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)AlscTable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ShowImagePictureBox).BeginInit();
            this.ApplyToEVB.SuspendLayout();
            this.LoadCaliData_Group.SuspendLayout();
            this.SuspendLayout();
            // 
            // SetInitParameters
            // 
            this.SetInitParameters.Controls.Add(this.ApplyAll);
            this.SetInitParameters.Controls.Add(this.DumpData);
            this.SetInitParameters.Controls.Add(this.DebugLog_CheckBox);
            this.SetInitParameters.Controls.Add(this.LoadCaliData);
            this.SetInitParameters.Controls.Add(this.ShowColorIndex);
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
            // 
            // ApplyAll
            // 
            this.ApplyAll.AutoSize = true;
            this.ApplyAll.Location = new System.Drawing.Point(146, 113);
            this.ApplyAll.Name = "ApplyAll";
            this.ApplyAll.Size = new System.Drawing.Size(78, 19);
            this.ApplyAll.TabIndex = 45;
            this.ApplyAll.TabStop = false;
            this.ApplyAll.Text = "Apply All";
            this.ApplyAll.UseVisualStyleBackColor = true;
            this.ApplyAll.CheckedChanged += new System.EventHandler(this.ApplyAll_CheckedChanged);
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
            // LoadCaliData
            // 
            this.LoadCaliData.AutoSize = true;
            this.LoadCaliData.Location = new System.Drawing.Point(146, 61);
            this.LoadCaliData.Name = "LoadCaliData";
            this.LoadCaliData.Size = new System.Drawing.Size(104, 19);
            this.LoadCaliData.TabIndex = 44;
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
            this.ShowColorIndex.Tag = "";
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
            // checkBox_ShowTable
            // 
            this.checkBox_ShowTable.AutoSize = true;
            this.checkBox_ShowTable.Location = new System.Drawing.Point(8, 88);
            this.checkBox_ShowTable.Name = "checkBox_ShowTable";
            this.checkBox_ShowTable.Size = new System.Drawing.Size(115, 19);
            this.checkBox_ShowTable.TabIndex = 5;
            this.checkBox_ShowTable.Text = "Show Alsc Table";
            this.checkBox_ShowTable.UseVisualStyleBackColor = true;
            this.checkBox_ShowTable.CheckedChanged += new System.EventHandler(this.ShowAlsc_CheckedChanged);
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
            // FilePathTextBox
            // 
            this.FilePathTextBox.Location = new System.Drawing.Point(6, 59);
            this.FilePathTextBox.Multiline = true;
            this.FilePathTextBox.Name = "FilePathTextBox";
            this.FilePathTextBox.ReadOnly = true;
            this.FilePathTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.FilePathTextBox.ShortcutsEnabled = false;
            this.FilePathTextBox.Size = new System.Drawing.Size(262, 44);
            this.FilePathTextBox.TabIndex = 43;
            this.FilePathTextBox.TextChanged += new System.EventHandler(this.FilePathTextBox_TextChanged);
            // 
            // FilePathLabel
            // 
            this.FilePathLabel.AutoSize = true;
            this.FilePathLabel.Location = new System.Drawing.Point(147, 30);
            this.FilePathLabel.Name = "FilePathLabel";
            this.FilePathLabel.Size = new System.Drawing.Size(85, 15);
            this.FilePathLabel.TabIndex = 42;
            this.FilePathLabel.Text = "Cali File Path : ";
            // 
            // SelectFilePathButton
            // 
            this.SelectFilePathButton.Location = new System.Drawing.Point(6, 21);
            this.SelectFilePathButton.Name = "SelectFilePathButton";
            this.SelectFilePathButton.Size = new System.Drawing.Size(128, 32);
            this.SelectFilePathButton.TabIndex = 41;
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
            this.RatioTable_DataGridView.TabIndex = 35;
            this.RatioTable_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.RatioTable_CellValueChanged);
            // 
            // SetALSCParameters
            // 
            this.SetALSCParameters.Controls.Add(this.ALSCResult_CheckBox);
            this.SetALSCParameters.Controls.Add(this.KeepCaliData);
            this.SetALSCParameters.Controls.Add(this.CTNum);
            this.SetALSCParameters.Controls.Add(this.CTNum_label);
            this.SetALSCParameters.Controls.Add(this.SetDeltaFormatButton);
            this.SetALSCParameters.Controls.Add(this.dataGridViewOBC);
            this.SetALSCParameters.Controls.Add(this.OBC_RGRB);
            this.SetALSCParameters.Controls.Add(this.GenTable);
            this.SetALSCParameters.Controls.Add(this.CT_TextBox);
            this.SetALSCParameters.Controls.Add(this.GridY_TextBox);
            this.SetALSCParameters.Controls.Add(this.CT_label);
            this.SetALSCParameters.Controls.Add(this.GridX_TextBox);
            this.SetALSCParameters.Controls.Add(this.GridX_label);
            this.SetALSCParameters.Controls.Add(this.CTIndex_Numeric);
            this.SetALSCParameters.Controls.Add(this.GridY_label);
            this.SetALSCParameters.Controls.Add(this.CTIndex_label);
            this.SetALSCParameters.Location = new System.Drawing.Point(735, 6);
            this.SetALSCParameters.Name = "SetALSCParameters";
            this.SetALSCParameters.Size = new System.Drawing.Size(353, 154);
            this.SetALSCParameters.TabIndex = 25;
            this.SetALSCParameters.TabStop = false;
            this.SetALSCParameters.Text = "Set ALSC Parameters";
            // 
            // KeepCaliData
            // 
            this.KeepCaliData.AutoSize = true;
            this.KeepCaliData.Location = new System.Drawing.Point(126, 117);
            this.KeepCaliData.Name = "KeepCaliData";
            this.KeepCaliData.Size = new System.Drawing.Size(105, 19);
            this.KeepCaliData.TabIndex = 47;
            this.KeepCaliData.TabStop = false;
            this.KeepCaliData.Text = "Keep Cali Data";
            this.KeepCaliData.UseVisualStyleBackColor = true;
            this.KeepCaliData.CheckedChanged += new System.EventHandler(this.KeepCaliData_CheckedChanged);
            // 
            // CTNum
            // 
            this.CTNum.BackColor = System.Drawing.Color.LightCyan;
            this.CTNum.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CTNum.ForeColor = System.Drawing.Color.Black;
            this.CTNum.Location = new System.Drawing.Point(179, 83);
            this.CTNum.Name = "CTNum";
            this.CTNum.Size = new System.Drawing.Size(50, 26);
            this.CTNum.TabIndex = 46;
            this.CTNum.Text = "3";
            this.CTNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.CTNum.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CTNum_PreviewKeyDown);
            // 
            // CTNum_label
            // 
            this.CTNum_label.AutoSize = true;
            this.CTNum_label.Location = new System.Drawing.Point(123, 87);
            this.CTNum_label.Name = "CTNum_label";
            this.CTNum_label.Size = new System.Drawing.Size(54, 15);
            this.CTNum_label.TabIndex = 45;
            this.CTNum_label.Text = "CT Num:";
            // 
            // SetDeltaFormatButton
            // 
            this.SetDeltaFormatButton.Location = new System.Drawing.Point(235, 84);
            this.SetDeltaFormatButton.Name = "SetDeltaFormatButton";
            this.SetDeltaFormatButton.Size = new System.Drawing.Size(112, 24);
            this.SetDeltaFormatButton.TabIndex = 33;
            this.SetDeltaFormatButton.Text = "Set Delta Format";
            this.SetDeltaFormatButton.UseVisualStyleBackColor = true;
            this.SetDeltaFormatButton.Click += new System.EventHandler(this.SetDeltaFormatButton_Click);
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
            this.GenTable.Location = new System.Drawing.Point(235, 53);
            this.GenTable.Name = "GenTable";
            this.GenTable.Size = new System.Drawing.Size(112, 24);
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
            this.CT_TextBox.Location = new System.Drawing.Point(62, 83);
            this.CT_TextBox.Name = "CT_TextBox";
            this.CT_TextBox.Size = new System.Drawing.Size(50, 26);
            this.CT_TextBox.TabIndex = 42;
            this.CT_TextBox.Text = "6500";
            this.CT_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.CT_TextBox.TextChanged += new System.EventHandler(this.ColorTempture_TextChanged);
            this.CT_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ColorTempture_PreviewKeyDown);
            // 
            // GridY_TextBox
            // 
            this.GridY_TextBox.BackColor = System.Drawing.Color.LightCyan;
            this.GridY_TextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GridY_TextBox.ForeColor = System.Drawing.Color.Black;
            this.GridY_TextBox.Location = new System.Drawing.Point(179, 50);
            this.GridY_TextBox.Name = "GridY_TextBox";
            this.GridY_TextBox.Size = new System.Drawing.Size(50, 26);
            this.GridY_TextBox.TabIndex = 41;
            this.GridY_TextBox.Text = "17";
            this.GridY_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.GridY_TextBox.TextChanged += new System.EventHandler(this.GridY_TextChanged);
            this.GridY_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.GridY_TextBox_PreviewKeyDown);
            // 
            // CT_label
            // 
            this.CT_label.AutoSize = true;
            this.CT_label.Location = new System.Drawing.Point(13, 87);
            this.CT_label.Name = "CT_label";
            this.CT_label.Size = new System.Drawing.Size(25, 15);
            this.CT_label.TabIndex = 18;
            this.CT_label.Text = "CT:";
            // 
            // GridX_TextBox
            // 
            this.GridX_TextBox.BackColor = System.Drawing.Color.LightCyan;
            this.GridX_TextBox.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GridX_TextBox.ForeColor = System.Drawing.Color.Black;
            this.GridX_TextBox.Location = new System.Drawing.Point(62, 52);
            this.GridX_TextBox.Name = "GridX_TextBox";
            this.GridX_TextBox.Size = new System.Drawing.Size(50, 26);
            this.GridX_TextBox.TabIndex = 40;
            this.GridX_TextBox.Text = "15";
            this.GridX_TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.GridX_TextBox.TextChanged += new System.EventHandler(this.GridX_TextChanged);
            this.GridX_TextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.GridX_TextBox_PreviewKeyDown);
            // 
            // GridX_label
            // 
            this.GridX_label.AutoSize = true;
            this.GridX_label.Location = new System.Drawing.Point(13, 56);
            this.GridX_label.Name = "GridX_label";
            this.GridX_label.Size = new System.Drawing.Size(41, 15);
            this.GridX_label.TabIndex = 16;
            this.GridX_label.Text = "GridX:";
            // 
            // CTIndex_Numeric
            // 
            this.CTIndex_Numeric.Font = new System.Drawing.Font("Calibri", 10F);
            this.CTIndex_Numeric.Location = new System.Drawing.Point(72, 116);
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
            // GridY_label
            // 
            this.GridY_label.AutoSize = true;
            this.GridY_label.Location = new System.Drawing.Point(123, 58);
            this.GridY_label.Name = "GridY_label";
            this.GridY_label.Size = new System.Drawing.Size(39, 15);
            this.GridY_label.TabIndex = 17;
            this.GridY_label.Text = "GridY:";
            // 
            // CTIndex_label
            // 
            this.CTIndex_label.AutoSize = true;
            this.CTIndex_label.Location = new System.Drawing.Point(13, 118);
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
            this.CaliApply.TabIndex = 46;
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
            // 
            // labelMid
            // 
            this.labelMid.AutoSize = true;
            this.labelMid.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMid.Location = new System.Drawing.Point(164, 3);
            this.labelMid.Name = "labelMid";
            this.labelMid.Size = new System.Drawing.Size(31, 15);
            this.labelMid.TabIndex = 10;
            this.labelMid.Text = "1024";
            this.labelMid.Visible = false;
            // 
            // labelMax
            // 
            this.labelMax.AutoSize = true;
            this.labelMax.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMax.Location = new System.Drawing.Point(335, 3);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(31, 15);
            this.labelMax.TabIndex = 30;
            this.labelMax.Text = "2048";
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
            // AlscTable
            // 
            this.AlscTable.AllowUserToAddRows = false;
            this.AlscTable.AllowUserToDeleteRows = false;
            this.AlscTable.AllowUserToResizeColumns = false;
            this.AlscTable.AllowUserToResizeRows = false;
            this.AlscTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.AlscTable.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.AlscTable.ColumnHeadersHeight = 4;
            this.AlscTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.AlscTable.ColumnHeadersVisible = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.AlscTable.DefaultCellStyle = dataGridViewCellStyle3;
            this.AlscTable.Location = new System.Drawing.Point(6, 303);
            this.AlscTable.Name = "AlscTable";
            this.AlscTable.RowHeadersVisible = false;
            this.AlscTable.RowHeadersWidth = 4;
            this.AlscTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.AlscTable.RowTemplate.Height = 24;
            this.AlscTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.AlscTable.Size = new System.Drawing.Size(1080, 350);
            this.AlscTable.TabIndex = 34;
            this.AlscTable.Visible = false;
            this.AlscTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AlscTable_CellClick);
            // 
            // ShowImagePictureBox
            // 
            this.ShowImagePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.ShowImagePictureBox.Location = new System.Drawing.Point(6, 303);
            this.ShowImagePictureBox.Name = "ShowImagePictureBox";
            this.ShowImagePictureBox.Size = new System.Drawing.Size(1080, 350);
            this.ShowImagePictureBox.TabIndex = 0;
            this.ShowImagePictureBox.TabStop = false;
            this.ShowImagePictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.ShowImagePictureBox_Paint);
            this.ShowImagePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseDown);
            this.ShowImagePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseMove);
            this.ShowImagePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ShowImagePictureBox_MouseUp);
            // 
            // ApplyToEVB
            // 
            this.ApplyToEVB.Controls.Add(this.CaliApply);
            this.ApplyToEVB.Controls.Add(this.btn_ApplyToCamera);
            this.ApplyToEVB.Location = new System.Drawing.Point(735, 166);
            this.ApplyToEVB.Name = "ApplyToEVB";
            this.ApplyToEVB.Size = new System.Drawing.Size(353, 63);
            this.ApplyToEVB.TabIndex = 48;
            this.ApplyToEVB.TabStop = false;
            this.ApplyToEVB.Text = "Apply To EVB";
            // 
            // LoadCaliData_Group
            // 
            this.LoadCaliData_Group.Controls.Add(this.SelectFilePathButton);
            this.LoadCaliData_Group.Controls.Add(this.FilePathTextBox);
            this.LoadCaliData_Group.Controls.Add(this.FilePathLabel);
            this.LoadCaliData_Group.Location = new System.Drawing.Point(6, 182);
            this.LoadCaliData_Group.Name = "LoadCaliData_Group";
            this.LoadCaliData_Group.Size = new System.Drawing.Size(280, 116);
            this.LoadCaliData_Group.TabIndex = 47;
            this.LoadCaliData_Group.TabStop = false;
            this.LoadCaliData_Group.Text = "Load Cali Data";
            // 
            // ALSCResult_CheckBox
            // 
            this.ALSCResult_CheckBox.AutoSize = true;
            this.ALSCResult_CheckBox.Location = new System.Drawing.Point(237, 118);
            this.ALSCResult_CheckBox.Name = "ALSCResult_CheckBox";
            this.ALSCResult_CheckBox.Size = new System.Drawing.Size(92, 19);
            this.ALSCResult_CheckBox.TabIndex = 48;
            this.ALSCResult_CheckBox.TabStop = false;
            this.ALSCResult_CheckBox.Text = "ALSCResult";
            this.ALSCResult_CheckBox.UseVisualStyleBackColor = true;
            this.ALSCResult_CheckBox.CheckedChanged += new System.EventHandler(this.ALSCResult_CheckBox_CheckedChanged);
            // 
            // FormJaldeBexCalibrationALSC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1104, 681);
            this.Controls.Add(this.LoadCaliData_Group);
            this.Controls.Add(this.ApplyToEVB);
            this.Controls.Add(this.panelForColor);
            this.Controls.Add(this.SetALSCParameters);
            this.Controls.Add(this.gbxColorWeight);
            this.Controls.Add(this.SetInitParameters);
            this.Controls.Add(this.AlscTable);
            this.Controls.Add(this.ShowImagePictureBox);
            this.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormJaldeBexCalibrationALSC";
            this.Text = "FormJaldeBexCalibrationALSC";
            this.Load += new System.EventHandler(this.FormJaldeBexCalibrationALSC_Load);
            this.Resize += new System.EventHandler(this.FormJaldeBexCalibrationALSC_Resize);
            this.SetInitParameters.ResumeLayout(false);
            this.SetInitParameters.PerformLayout();
            this.gbxColorWeight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)RatioTable_DataGridView).EndInit();
            this.SetALSCParameters.ResumeLayout(false);
            this.SetALSCParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewOBC).EndInit();
            ((System.ComponentModel.ISupportInitialize)CTIndex_Numeric).EndInit();
            this.panelForColor.ResumeLayout(false);
            this.panelForColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)AlscTable).EndInit();
            ((System.ComponentModel.ISupportInitialize)ShowImagePictureBox).EndInit();
            this.ApplyToEVB.ResumeLayout(false);
            this.LoadCaliData_Group.ResumeLayout(false);
            this.LoadCaliData_Group.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
