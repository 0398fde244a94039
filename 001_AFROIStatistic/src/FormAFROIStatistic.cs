/*
 * Reads autofocus window layout, ROI mode, ROI statistics and a 128-bin hardware histogram from a
 * connected board through IQComm, and shows them in two charts and a grid. On Shown the charts and
 * grid are formatted and, when connected, LoadStatisAndHistogramFromLive is queued on IQComm's
 * task queue; the update button queues it again. That loader requests each API packet over USB,
 * UART or the default transport, strips an 8-byte header, and parses the reply into shared fields
 * (gAFRoiArea, gAFRoiMode, gAEHisto0HWStats). It hands chart and grid work to the UI thread
 * through Invoke. The plot methods draw each ROI as a closed five-point line series, looked up by
 * name, so series must be created before plotting; the start and end spinners narrow which ROIs or
 * matrix columns are shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LibComm;

namespace AFROIStatistic
{
    public partial class FormAFROIStatistic : Form
    {
        #region Coynstruction
        // IQ function instance
        private IQComm m_IQComm = new IQComm();
        // Softisp API
        private ChipID m_chipID;
        /// <summary>
        /// Transport chosen at construction; every receive call in LoadStatisAndHistogramFromLive
        /// branches on it between USB, UART and the default packet call.
        /// </summary>
        private CONNECT_MODE m_ConnectMode;
        /// <summary>
        /// Packet IDs resolved by name for the chip in the constructor; they stay zero when the
        /// parameterless constructor is used.
        /// </summary>
        private Int16 API_AEHisto0HwStats;
        private Int16 API_AFWindow;
        private Int16 API_AFRoiMode;
        private Int16 API_AFStats;
        // View parameter
        private const int AF_AXIS_X_MAX = 1100;
        /// <summary>
        /// AF chart axes span 0 to 1100 in both directions; the board outline is drawn 77 below
        /// that, at 1023.
        /// </summary>
        private const int AF_AXIS_Y_MAX = 1100;
        private const int AE_AXIS_X_MAX = 128;
        private const int AE_AXIS_Y_MAX = 5000;
        /// <summary>
        /// Number of AF windows; it fixes the ROI table rows, the normal-mode series count and,
        /// squared (256), the matrix-mode series count.
        /// </summary>
        private const int AF_ROI_NUM = 16;
        /// <summary>
        /// Histogram bins; the reply must hold this many UInt16 values, so 256 bytes.
        /// </summary>
        private const int AE_HW_STATS_NUM = 128;
        // For micro control
        private Rectangle[] gAFRoiArea;
        /// <summary>
        /// 0 selects normal plotting and 1 matrix plotting; GetAFROIModeFromBuffer writes 2 on a
        /// wrong-size reply, which selects neither. A failed mode request leaves the previous value
        /// in place.
        /// </summary>
        private byte gAFRoiMode;
        /// <summary>
        /// Column names of m_dtRoiStats, in the order GetAFROIStatsFromBuffer adds values to each
        /// row.
        /// </summary>
        private string[] gStrROIColumn = new string[] { "ROI", "lir_H", "lir_L", "luma", "Sobel_h", "Sobel_v" };
        DataTable m_dtRoiStats = new DataTable();
        private float[] gAEHisto0HWStats = new float[AE_HW_STATS_NUM];
        /// <summary>
        /// Largest bin rounded up to a multiple of 25; used as the histogram's Y-axis maximum.
        /// </summary>
        private float gAEHisto0HWStatsMax;
        /// <summary>
        /// Inclusive range of ROI indexes (normal mode) or matrix columns (matrix mode) to draw;
        /// the defaults match the spinner values set in the designer.
        /// </summary>
        int gStartIndex = 2;
        int gEndIndex = 7;
        // define AF ROI Mode
        private const int AF_ROI_MODE_NORMAL = 0;
        private const int AF_ROI_MODE_MATRIX = 1;
        /// <summary>
        /// Delegates for Invoke calls that run chart work on the UI thread.
        /// </summary>
        private delegate void PluginMethodHandler();
        private delegate void ChartMethodHandler(int rectNum);
        /// <summary>
        /// Four UInt32 fields, 16 bytes.
        /// </summary>
        private struct AF_WINDOW_PARAM
        {
            public UInt32 u32StartX;
            public UInt32 u32StartY;
            public UInt32 u32EndX;
            public UInt32 u32EndY;
        }
        /// <summary>
        /// Mirrors one window record: with default sequential layout the byte is padded to 4 bytes,
        /// so Marshal.SizeOf gives 20 and the four fields sit at offsets 4, 8, 12 and 16. It serves
        /// only to size records in GetAFROIStatisFromBuffer.
        /// </summary>
        private struct CusAFWin
        {
            public Byte u8WindowIndex;
            AF_WINDOW_PARAM stParaAPI;
        }
    /// <summary>
    /// Keeps the IQComm instance from the field initializer and leaves all packet IDs at zero.
    /// </summary>
    public FormAFROIStatistic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the shared IQComm and its connection mode, and resolves the four packet IDs for
        /// this chip by name so the loader can request them later.
        /// </summary>
        public FormAFROIStatistic(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            InitializeComponent();
            m_chipID = id;
            m_IQComm = iqcomm;
            m_ConnectMode = iqcomm.ConnectMode;
            API_AFWindow = m_IQComm.GetApiIDValue(m_chipID, "AFRoiWindow");
            API_AEHisto0HwStats = m_IQComm.GetApiIDValue(m_chipID, "AEHisto0HwStats");
            API_AFStats = m_IQComm.GetApiIDValue(m_chipID, "AFStats");
            API_AFRoiMode = m_IQComm.GetApiIDValue(m_chipID, "AFRoiMode");
        }
        #endregion
        #region Form initial
        /// <summary>
        /// Formats both charts and builds the ROI table before any data arrives, then, if
        /// connected, queues the first live load and enables the update button; otherwise the
        /// button stays disabled as in the designer.
        /// </summary>
        private void FormAFROIStatistic_Shown(object sender, EventArgs e)
        {
            Chart_InitFormat();
            AFROIInfoTableInit();

            if (m_IQComm.IsConnected())
            {
                m_IQComm.updateTaskQueue(new IQComm.NetworkMethod(LoadStatisAndHistogramFromLive), null);
                AFAnalyzerStatusLabel1.Text = "Connected EVB - success.";
                btn_UpdateLiveStatis.Enabled = true;
            }
            else
            {
                AFAnalyzerStatusLabel1.Text = "Connected EVB - failure.";
                btn_UpdateLiveStatis.Enabled = false;
            }
        }

        /// <summary>
        /// Fixes axis ranges so successive loads draw on the same scale; the histogram Y maximum is
        /// later replaced by GetHistogramFromBuffer with the rounded bin maximum.
        /// </summary>
        private void Chart_InitFormat()
        {
            // Initial AF chart format
            this.chart_AFStatistic.ChartAreas[0].AxisX.Maximum = AF_AXIS_X_MAX;
            this.chart_AFStatistic.ChartAreas[0].AxisX.Interval = 100;
            this.chart_AFStatistic.ChartAreas[0].AxisX.Minimum = 0;
            this.chart_AFStatistic.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            this.chart_AFStatistic.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Calibri", 10, FontStyle.Regular);
            this.chart_AFStatistic.ChartAreas[0].AxisY.Maximum = AF_AXIS_Y_MAX;
            this.chart_AFStatistic.ChartAreas[0].AxisY.Interval = 100;
            this.chart_AFStatistic.ChartAreas[0].AxisY.Minimum = 0;
            this.chart_AFStatistic.ChartAreas[0].AxisY.LabelAutoFitStyle = LabelAutoFitStyles.None;
            this.chart_AFStatistic.ChartAreas[0].AxisY.LabelStyle.Font = new Font("Calibri", 10, FontStyle.Regular);

            // Initial AE chart format
            this.chart_Histogram.ChartAreas[0].AxisX.Maximum = AE_AXIS_X_MAX;
            this.chart_Histogram.ChartAreas[0].AxisX.Interval = 8;
            this.chart_Histogram.ChartAreas[0].AxisX.Minimum = 0;
            this.chart_Histogram.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            this.chart_Histogram.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Calibri", 10, FontStyle.Regular);
            this.chart_Histogram.ChartAreas[0].AxisY.Maximum = AE_AXIS_Y_MAX;
            this.chart_Histogram.ChartAreas[0].AxisY.Interval = 200;
            this.chart_Histogram.ChartAreas[0].AxisY.Minimum = 0;
            this.chart_Histogram.ChartAreas[0].AxisY.LabelAutoFitStyle = LabelAutoFitStyles.None;
            this.chart_Histogram.ChartAreas[0].AxisY.LabelStyle.Font = new Font("Calibri", 10, FontStyle.Regular);
        }

        /// <summary>
        /// Draws the board edge as an L: from (0, 1023) across to (1023, 1023) and down to (1023,
        /// 0), labelling the corner with its coordinates.
        /// </summary>
        private void Chart_InitBoardSeries()
        {
            chart_AFStatistic.Series.Clear();

            Series point_series = new Series("AFRoiBoard", 255);
            point_series.Color = Color.DarkGray;
            point_series.Font = new Font("Calibri", 7);
            point_series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            point_series.BorderWidth = 2;
            point_series.IsVisibleInLegend = false;
            point_series.Points.AddXY(0, AF_AXIS_Y_MAX - 77);
            point_series.Points.AddXY(AF_AXIS_X_MAX - 77, AF_AXIS_Y_MAX - 77);
            point_series.Points[1].Label = "(" + (AF_AXIS_X_MAX - 77).ToString() + ", " + (AF_AXIS_Y_MAX - 77).ToString() + ")";
            point_series.Points[1].SetCustomProperty("LabelStyle", "TopRight");
            point_series.Points.AddXY(AF_AXIS_X_MAX - 77, 0);
            this.chart_AFStatistic.Series.Add(point_series);
        }

        /// <summary>
        /// Rebuilds the chart's series: the board outline plus rectNum disabled series named ROI_0
        /// upward. The plot methods look series up by these names, so this must run with 16 for
        /// normal mode or 256 for matrix mode before they draw.
        /// </summary>
        private void Chart_InitAFSeries(int rectNum)
        {
            chart_AFStatistic.Series.Clear();
            Chart_InitBoardSeries();
            for (int i = 0; i < rectNum; i++)
            {
                string rectName = "ROI_" + i.ToString();
                Series point_series = new Series(rectName, 255);
                point_series.Color = Color.Blue;
                point_series.Font = new Font("Calibri", 7);
                point_series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                point_series.BorderWidth = 1;
                point_series.IsVisibleInLegend = false;
                this.chart_AFStatistic.Series.Add(point_series);
                chart_AFStatistic.Series[rectName].Enabled = false;
            }
        }

        /// <summary>
        /// Recreates the single column series that PlotHistogramArea looks up by name.
        /// </summary>
        private void Chart_InitAESeries()
        {
            chart_Histogram.Series.Clear();

            Series point_series = new Series("Histo0HwStats", 255);
            point_series.Color = Color.Red;
            point_series.Font = new Font("Calibri", 7);
            point_series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
            point_series.BorderWidth = 1;
            point_series.ToolTip = "#VALX, #VAL";
            point_series.IsVisibleInLegend = false;
            this.chart_Histogram.Series.Add(point_series);
        }

        /// <summary>
        /// Binds a six-column UInt64 table with 16 zero rows to the grid so the layout shows before
        /// the first load; columns get fixed widths and sorting is off so row order keeps matching
        /// ROI index.
        /// </summary>
        private void AFROIInfoTableInit()
        {
            int[] col_width = { 40, 85, 85, 85, 85, 85 };
            //Add Column
            for (int i = 0; i < gStrROIColumn.Length; i++)
            {
                m_dtRoiStats.Columns.Add(gStrROIColumn[i], typeof(UInt64));
            }
            //Add Row
            for (int i = 0; i < AF_ROI_NUM; i++)
            {
                m_dtRoiStats.Rows.Add(i, 0, 0, 0, 0, 0);
            }
            dgv_AFStatistic.DataSource = m_dtRoiStats;
            //Coulumn format
            for (int i = 0; i < gStrROIColumn.Length; i++)
            {
                dgv_AFStatistic.Columns[i].Width = col_width[i];
                dgv_AFStatistic.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        #endregion
        #region  main Function
        /// <summary>
        /// Runs from IQComm's task queue. The window layout is read first because both plot methods
        /// need gAFRoiArea; only if that packet arrives does it go on to the mode and the
        /// statistics, then plot by mode. The histogram is fetched afterwards whatever happened on
        /// the AF side. UI changes go through Invoke, and exceptions from those calls are written
        /// to the console rather than rethrown.
        /// </summary>
        private void LoadStatisAndHistogramFromLive(object obj)
        {
            //==============================================================
            // Get AF ROI Statistic
            //==============================================================
            byte[] AFWinBuffer;
            byte[] AFRoiModeBuffer;
            byte[] AFRoiStatBuffer;
            string strError = "";
            byte[] pReturnBuffer = null;

            if (IsDisposed) return;
            // Transport selected by the connection mode; the same three-way choice repeats for
            // each packet.
            if (m_ConnectMode == CONNECT_MODE.USB)
                m_IQComm.ReceiveUsbApiPacket(API_AFWindow, out pReturnBuffer);
            else if(m_ConnectMode == CONNECT_MODE.UART)
                m_IQComm.ReceiveUartApiPacket(API_AFWindow, out pReturnBuffer);
            else
                m_IQComm.ReceiveApiPacket(API_AFWindow, out pReturnBuffer);
            if (null == pReturnBuffer)
            {
                strError = "AFWindow statistics get data error!";
                // The status strip, too, changes only on the UI thread.
                try
                {
                    Invoke(new Action(() => AFAnalyzerStatusLabel2.Text = strError));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            else
            {
                // Skip(8) drops the reply's 8-byte header; the parser expects exactly 16 records
                // of 20 bytes after it.
                AFWinBuffer = pReturnBuffer.Skip(8).ToArray();
                strError = GetAFROIStatisFromBuffer(AFWinBuffer, out gAFRoiArea);
                pReturnBuffer = null;
                AFWinBuffer = null;
                if (m_ConnectMode == CONNECT_MODE.USB)
                    m_IQComm.ReceiveUsbApiPacket(API_AFRoiMode, out pReturnBuffer);
                else if (m_ConnectMode == CONNECT_MODE.UART)
                    m_IQComm.ReceiveUartApiPacket(API_AFRoiMode, out pReturnBuffer);
                else
                    m_IQComm.ReceiveApiPacket(API_AFRoiMode, out pReturnBuffer);
                if (null == pReturnBuffer)
                {
                    strError = "ROI Mode get data error!";
                    MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // The mode payload must be 8 bytes; only its first byte is read.
                    AFRoiModeBuffer = pReturnBuffer.Skip(8).ToArray();
                    strError = GetAFROIModeFromBuffer(AFRoiModeBuffer, out gAFRoiMode);
                }

                pReturnBuffer = null;
                AFRoiModeBuffer = null;
                if (m_ConnectMode == CONNECT_MODE.USB)
                    m_IQComm.ReceiveUsbApiPacket(API_AFStats, out pReturnBuffer);
                else if (m_ConnectMode == CONNECT_MODE.UART)
                    m_IQComm.ReceiveUartApiPacket(API_AFStats, out pReturnBuffer);
                else
                    m_IQComm.ReceiveApiPacket(API_AFStats, out pReturnBuffer);
                if (null == pReturnBuffer)
                {
                    strError = "AF Stats get data error!";
                    MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    AFRoiStatBuffer = pReturnBuffer.Skip(8).ToArray();
                    // The table is bound to the grid, so it is filled on the UI thread.
                    try
                    {
                        // Parsing runs through Invoke because it refills the table bound to the
                        // grid; the returned error string replaces strError.
                        strError = (string)Invoke(new Func<byte[], string>(GetAFROIStatsFromBuffer), AFRoiStatBuffer);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }


                // If the mode request failed, gAFRoiMode still holds the previous value, so the
                // plot uses the last known mode.
                if (0 == gAFRoiMode)
                {
                    try
                    {
                        Invoke(new Action(() => AFAnalyzerStatusLabel2.Text = "Normal Mode."));
                        // Series are recreated for 16 ROIs before plotting, since the plot indexes
                        // them by name.
                        Invoke(new ChartMethodHandler(Chart_InitAFSeries), AF_ROI_NUM);
                        Invoke(new PluginMethodHandler(PlotRoiAreaNormal));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                else if (1 == gAFRoiMode)
                {
                    try
                    {
                        Invoke(new Action(() => AFAnalyzerStatusLabel2.Text = "Matrix Mode."));
                        // Matrix mode needs one series per (column, row) pair: 16 × 16 = 256.
                        Invoke(new ChartMethodHandler(Chart_InitAFSeries), AF_ROI_NUM * AF_ROI_NUM);
                        Invoke(new PluginMethodHandler(PlotRoiAreaMatrix));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                else
                {
                    strError = "ROI Mode error!";
                    MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            //==============================================================
            // Get Histogram0HwStats (128-bins)
            //==============================================================
            byte[] HwHistogramBuffer;
            pReturnBuffer = null;
            if (m_ConnectMode == CONNECT_MODE.USB)
                m_IQComm.ReceiveUsbApiPacket(API_AEHisto0HwStats, out pReturnBuffer);
            else if (m_ConnectMode == CONNECT_MODE.UART)
                m_IQComm.ReceiveUartApiPacket(API_AEHisto0HwStats, out pReturnBuffer);
            else
                m_IQComm.ReceiveApiPacket(API_AEHisto0HwStats, out pReturnBuffer);
            if (null != pReturnBuffer)
            {
                //Get Hw0Histogram Statistic
                HwHistogramBuffer = pReturnBuffer.Skip(8).ToArray();
                try
                {
                    // The series and the axis belong to the chart, so they change on the UI thread.
                    Invoke(new PluginMethodHandler(Chart_InitAESeries));
                    // Chart_InitAESeries has already replaced the series, so a wrong-size reply
                    // leaves the chart empty rather than showing the previous histogram.
                    strError = (string)Invoke(new Func<byte[], string>(GetHistogramFromBuffer), HwHistogramBuffer);
                    if ("" == strError)
                        Invoke(new PluginMethodHandler(PlotHistogramArea));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Checks the payload is exactly 16 × 20 bytes, then reads each record's start X, start Y,
        /// end X and end Y as Int32 at offsets 4, 8, 12 and 16. Width and height are absolute
        /// differences, so an end before the start still gives a positive size, with X and Y kept
        /// as the start corner. Example: start (100, 200), end (150, 230) gives X 100, Y 200, width
        /// 50, height 30. On a size mismatch the output is null and the error string is returned.
        /// </summary>
        private string GetAFROIStatisFromBuffer(byte[] pStatis, out Rectangle[] AFROIArea)
        {
            string strError = "";
            int lenStruct = Marshal.SizeOf(typeof(CusAFWin));
            if ((AF_ROI_NUM * lenStruct) != pStatis.Length)
            {
                strError = "AF win size error!";
                MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AFROIArea = null;
                return strError;
            }
            AFROIArea = null;
            AFROIArea = new Rectangle[AF_ROI_NUM];

            for (int i = 0; i < AF_ROI_NUM; i++)
            {
                //sIspApiAFWindow_t->stAFwin[i].stParaAPI.u32StartX
                AFROIArea[i].X = BitConverter.ToInt32(pStatis, 4);
                //sIspApiAFWindow_t->stAFwin[i].stParaAPI.u32StartY
                AFROIArea[i].Y = BitConverter.ToInt32(pStatis, 8);
                //sIspApiAFWindow_t->stAFwin[i].stParaAPI.u32EndX
                AFROIArea[i].Width = Math.Abs(AFROIArea[i].X - BitConverter.ToInt32(pStatis, 12));
                //sIspApiAFWindow_t->stAFwin[i].stParaAPI.u32EndY
                AFROIArea[i].Height = Math.Abs(AFROIArea[i].Y - BitConverter.ToInt32(pStatis, 16));
                // Skip copies the remaining bytes, so offsets 4 to 16 point into the next record
                // on the next pass.
                pStatis = pStatis.Skip(lenStruct).ToArray();
            }
            return strError;
        }

        /// <summary>
        /// Returns mode 2 on a length mismatch, which LoadStatisAndHistogramFromLive treats as an
        /// invalid mode.
        /// </summary>
        private string GetAFROIModeFromBuffer(byte[] pStatis, out byte mode)
        {
            string strError = "";
            if (sizeof(UInt64) != pStatis.Length)
            {
                strError = "AF Mode get error!";
                MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                mode = (byte)0x02;
            }
            else
            {
                mode = pStatis[0];
            }
            return strError;
        }

        /// <summary>
        /// Setting the end spinner's minimum to the new start keeps start ≤ end; then the current
        /// mode's plot redraws with the new range.
        /// </summary>
        private void num_StartIdx_ValueChanged(object sender, EventArgs e)
        {
            gStartIndex = (int)num_StartIdx.Value;
            num_EndIdx.Minimum = gStartIndex;
            try
            {
                if(0 == gAFRoiMode)
                {
                Invoke(new PluginMethodHandler(PlotRoiAreaNormal));
                }
                else if(1 == gAFRoiMode)
                {
                Invoke(new PluginMethodHandler(PlotRoiAreaMatrix));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Mirror of the start handler: the start spinner's maximum follows the end value.
        /// </summary>
        private void num_EndIdx_ValueChanged(object sender, EventArgs e)
        {
            gEndIndex = (int)num_EndIdx.Value;
            num_StartIdx.Maximum = gEndIndex;
            try
            {
                if (0 == gAFRoiMode)
                {
                    Invoke(new PluginMethodHandler(PlotRoiAreaNormal));
                }
                else if (1 == gAFRoiMode)
                {
                    Invoke(new PluginMethodHandler(PlotRoiAreaMatrix));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Requires a 6912-byte payload and decodes 16 entries from its first 384 bytes: five-byte
        /// little-endian values for lir_H at 0, lir_L at 80, Sobel_v at 224 and Sobel_h at 304,
        /// plus a UInt32 luma at 160, four bytes per ROI. The table is cleared, refilled row by row
        /// in ROI order and rebound; it must run on the UI thread because the table is bound to the
        /// grid.
        /// </summary>
        private string GetAFROIStatsFromBuffer(byte[] pStatis)
        {
            string strError = "";
            //Get AF Stats (0))
            if (6912 != pStatis.Length)
            {
                strError = "ROIStats size error!";
                MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return strError;
            }
            UInt64[] LirH = new UInt64[AF_ROI_NUM];
            UInt64[] LirL = new UInt64[AF_ROI_NUM];
            UInt32[] luma = new UInt32[AF_ROI_NUM];
            UInt64[] SobelH = new UInt64[AF_ROI_NUM];
            UInt64[] SobelV = new UInt64[AF_ROI_NUM];
            //Clear Roi Statistic Table
            m_dtRoiStats.Rows.Clear();

            for (int i = 0; i < AF_ROI_NUM; i++)
            {
                // Walks the five bytes from highest to lowest address, shifting left each time, so
                // the last byte ends up most significant. Example: bytes 01 00 00 00 02 give
                // 0x0200000001.
                for (int j = 4; j >= 0; j--)
                {
                    LirH[i] = LirH[i] << 8;
                    LirL[i] = LirL[i] << 8;
                    SobelH[i] = SobelH[i] << 8;
                    SobelV[i] = SobelV[i] << 8;
                    LirH[i] |= pStatis[(i * 5) + j];
                    LirL[i] |= pStatis[80 + (i * 5) + j];
                    SobelH[i] |= pStatis[304 + (i * 5) + j];
                    SobelV[i] |= pStatis[224 + (i * 5) + j];
                }
                // Row values follow gStrROIColumn order: index, lir_H, lir_L, luma, Sobel_h,
                // Sobel_v.
                luma[i] = BitConverter.ToUInt32(pStatis, 160 + (i * 4));
                m_dtRoiStats.Rows.Add(i, LirH[i], LirL[i], luma[i], SobelH[i], SobelV[i]);

            }
            dgv_AFStatistic.DataSource = m_dtRoiStats;
            return strError;
        }

        /// <summary>
        /// Needs exactly 256 bytes; reads 128 UInt16 bins in the machine's byte order, then sets
        /// the Y-axis maximum to the largest bin rounded up to a multiple of 25. Example: a largest
        /// bin of 1013 becomes 1025, while 1000 stays 1000 and 0 stays 0. It touches the chart, so
        /// it is invoked on the UI thread.
        /// </summary>
        private string GetHistogramFromBuffer(byte[] pStatis)
        {
            string strError = "";
            if (AE_HW_STATS_NUM * sizeof(UInt16) != pStatis.Length)
            {
                strError = "Histogram get error!";
                MessageBox.Show(strError, "Load Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                for (int i = 0; i < AE_HW_STATS_NUM; i++)
                {
                    gAEHisto0HWStats[i] = BitConverter.ToUInt16(pStatis, i * 2);
                }

                gAEHisto0HWStatsMax = gAEHisto0HWStats.Max();
                while (0 != (gAEHisto0HWStatsMax % 25))
                {
                    gAEHisto0HWStatsMax++;
                }
                this.chart_Histogram.ChartAreas[0].AxisY.Maximum = gAEHisto0HWStatsMax;
                this.chart_Histogram.ChartAreas[0].AxisY.Interval = 200;
            }
            return strError;
        }
        #endregion
        #region Button Event
        /// <summary>
        /// Clears the previous status message and queues another full load; the button is enabled
        /// only when the Shown handler found a connection.
        /// </summary>
        private void btn_UpdateLiveStatis_Click(object sender, EventArgs e)
        {
            AFAnalyzerStatusLabel2.Text = "";
            m_IQComm.updateTaskQueue(new IQComm.NetworkMethod(LoadStatisAndHistogramFromLive), null);
        }

        /// <summary>
        /// Pushes the stored range back into the spinners and restores their cross-bounds; each
        /// Value assignment raises that spinner's ValueChanged handler, which also replots.
        /// </summary>
        private void UpdateROIAreaIdx()
        {
            //Update Start Index
            num_StartIdx.Value = gStartIndex;
            //Update EndIndex
            num_EndIdx.Value = gEndIndex;
            num_StartIdx.Maximum = gEndIndex;
            num_EndIdx.Minimum = gStartIndex;
        }

        /// <summary>
        /// Returns early before any window layout has been loaded. For ROIs inside the inclusive
        /// start–end range it draws a closed five-point outline and labels the closing point; all
        /// others are hidden. Example: X 100, Y 200, width 50, height 30 gives (100,200),
        /// (150,200), (150,230), (100,230), (100,200).
        /// </summary>
        private void PlotRoiAreaNormal()
        {
            Series serRoiRect;
            string rectName = "";
            if (IsDisposed || gAFRoiArea == null) return;
            float XEnd, YEnd;
            for (int i = 0; i < AF_ROI_NUM; i++)
            {
                rectName = "ROI_" + i.ToString();
                serRoiRect = chart_AFStatistic.Series[rectName];

                if (i >= gStartIndex && i <= gEndIndex)
                {
                    serRoiRect.Points.Clear();
                    serRoiRect.Points.AddXY(gAFRoiArea[i].X, gAFRoiArea[i].Y);
                    XEnd = gAFRoiArea[i].X + gAFRoiArea[i].Width;
                    YEnd = gAFRoiArea[i].Y;
                    serRoiRect.Points.AddXY(XEnd, YEnd);
                    YEnd = gAFRoiArea[i].Y + gAFRoiArea[i].Height;
                    serRoiRect.Points.AddXY(XEnd, YEnd);
                    XEnd -= gAFRoiArea[i].Width;
                    serRoiRect.Points.AddXY(XEnd, YEnd);
                    serRoiRect.Points.AddXY(gAFRoiArea[i].X, gAFRoiArea[i].Y);
                    serRoiRect.Points[4].Label = rectName;
                    serRoiRect.Points[4].SetCustomProperty("LabelStyle", "TopRight");
                    serRoiRect.Enabled = true;
                }
                else
                {
                    serRoiRect.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Draws the grid of cells formed by crossing window i's X span with window j's Y span, in
        /// series ROI_(i*16+j); for example i 2, j 3 uses ROI_35 labelled 2,3. The start–end range
        /// filters columns i only; every row j of a selected column is drawn.
        /// </summary>
        private void PlotRoiAreaMatrix()
        {
            Series serRoiRect;
            string rectName = "";
            if (IsDisposed || gAFRoiArea == null) return;
            float XStart, XEnd, YStart, YEnd;

            for (int i = 0; i < AF_ROI_NUM; i++)
            {
                XStart = gAFRoiArea[i].X;
                XEnd = XStart + gAFRoiArea[i].Width;

                for (int j = 0; j < AF_ROI_NUM; j++)
                {
                    rectName = "ROI_" + Convert.ToString((i * AF_ROI_NUM) + j);
                    serRoiRect = chart_AFStatistic.Series[rectName];
                    if (i >= gStartIndex && i <= gEndIndex)
                    {

                        YStart = gAFRoiArea[j].Y;
                        YEnd = YStart + gAFRoiArea[j].Height;

                        DrawRoiRectangle(ref serRoiRect, XStart, XEnd, YStart, YEnd);

                        serRoiRect.Points[4].Label = Convert.ToString(i) + "," + Convert.ToString(j);
                        serRoiRect.Points[4].SetCustomProperty("LabelStyle", "TopRight");
                    }
                    else
                    {
                        serRoiRect.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the series' points with an outline that returns to its first corner so the line
        /// closes the shape, and makes the series visible.
        /// </summary>
        private void DrawRoiRectangle(ref Series serRoiRect, float XStart, float XEnd, float YStart, float YEnd)
        {
            serRoiRect.Points.Clear();
            serRoiRect.Points.AddXY(XStart, YStart);
            serRoiRect.Points.AddXY(XEnd, YStart);
            serRoiRect.Points.AddXY(XEnd, YEnd);
            serRoiRect.Points.AddXY(XStart, YEnd);
            serRoiRect.Points.AddXY(XStart, YStart);
            serRoiRect.Enabled = true;
        }

        /// <summary>
        /// Adds one column per bin with X as the bin index; GetHistogramFromBuffer must have filled
        /// gAEHisto0HWStats and Chart_InitAESeries must have created the series first, as
        /// LoadStatisAndHistogramFromLive does.
        /// </summary>
        private void PlotHistogramArea()
        {
            Series serHisto0 = chart_Histogram.Series["Histo0HwStats"];
            if (IsDisposed) return;
            serHisto0.Points.Clear();
            if (null != gAEHisto0HWStats)
            {
                for (int i = 0; i < AE_HW_STATS_NUM; i++)
                {
                    serHisto0.Points.AddXY(i, gAEHisto0HWStats[i]);
                    serHisto0.Points[i].ToolTip = "#VALX, #VAL";
                }
            }
        }
        #endregion
    }
}
