/*
 * Hosts the AWB analysis window: it pulls per-block RGB statistics and colour-temperature area
 * rectangles from a camera through IQComm, or from files, and shows them on an Rx/By scatter chart
 * with draggable control points. Statistics flow from m_sAwbImageStatis through
 * CalculateCTStatistics into ratio blocks in m_sAwbCTStatis. CalculateCTAreaCount then tallies
 * blocks per area, and CalculateAwbGain derives the displayed gains and colour temperature.
 * UpdateAwbCtStatisInfo is the hub that re-reads the curve state from m_AwbCTCurveTool and redraws
 * everything in that order. Camera reads and writes run as tasks on the IQComm queue and hand
 * their results back with Invoke, so FormAwbAnalyzer_Shown must build the chart series and tables
 * before it queues the first load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.DataVisualization.Charting;

using LibComm;

namespace AwbAnalyzer
{
    public partial class FormAwbAnalyzer : Form
    {
        private const int AWB_AREA_BASE = 100;
        private const int AWB_WEIGHT_BASE = 100;
        /// <summary>
        /// Fixed-point unit for gains: 1024 means a gain of 1.0, so a shown value of 1278 is about
        /// 1.25.
        /// </summary>
        private const int AWB_GAIN_BASE = 1024;
        /// <summary>
        /// The camera's statistics grid is 128 blocks wide and 90 high, so a statistics reply
        /// carries 128*90*3 = 34560 colour bytes after its header.
        /// </summary>
        private const int AWB_STATIS_WIDTH = 128;
        private const int AWB_STATIS_HEIGHT = 90;
        private const int AWB_STATISTICS_NUM = 128 * 90;
        private const int AWB_STATISTICS_SIZE = AWB_STATISTICS_NUM * 3 + 8;


        private const int AWB_CT_HIGH_1     = 0; //CCT Center
        private const int AWB_CT_HIGH_2     = 1; //CCT Top-Left
        private const int AWB_CT_HIGH_3     = 2; //CCT Left Up
        private const int AWB_CT_6500K      = 3;
        private const int AWB_CT_5000K      = 4;
        private const int AWB_CT_4000K      = 5;
        private const int AWB_CT_3000K      = 6;
        private const int AWB_CT_2300K      = 7;
        private const int AWB_CT_1500K      = 8;
        private const int AWB_CT_1000K      = 9;
        /// <summary>
        /// Sizes the area arrays sent to the camera and written to .lut files: four values per
        /// area, 40 values in all.
        /// </summary>
        private const int AWB_CT_NUM        = 10;
        private const int AWB_CT_EXTRA_NUM  = 8;

        /// <summary>
        /// Exclusive brightness window: a block counts only if every channel lies strictly between
        /// m_rgbMin and m_rgbMax. Values 5..223 pass, while 4 or 224 reject the block.
        /// </summary>
        private int m_rgbMax = 224;
        private int m_rgbMin = 4;
        /// <summary>
        /// Subsampling steps for CalculateCTStatistics: every second column and every row. With
        /// these steps the 128x90 grid becomes 64x90 = 5760 ratio blocks.
        /// </summary>
        private int m_nSubSampleX = 2;
        private int m_nSubSampleY = 1;

        public struct AwbGain
        {
            public int RGain;
            public int BGain;
        };

        /// <summary>
        /// Raw per-block channel values as read from the camera or from a statistics CSV file.
        /// </summary>
        public class AwbStatisColor
        {
            public int R;
            public int G;
            public int B;
            public int LightIndex;

            public AwbStatisColor(int r, int g, int b)
            {
                R = r;
                G = g;
                B = b;
                LightIndex = 255;
            }
        };

        private AwbIspGain m_sIspGain = new AwbIspGain();
        public class AwbIspGain
        {
            public int RGain;
            public int GRGain;
            public int GBGain;
            public int BGain;

            public AwbIspGain()
            {
                RGain = GRGain = GBGain = BGain = AWB_GAIN_BASE;
            }
        };

        /// <summary>
        /// Row-major list of raw blocks. Statis must hold at least Width*Height entries, because
        /// CalculateCTStatistics indexes it by y*Width+x and SaveStatisticsToFile walks it for
        /// every grid cell.
        /// </summary>
        public class AwbStatisRGB
        {
            public List<AwbStatisColor> Statis;
            public int  Width;
            public int  Height;

            public AwbStatisRGB()
            {
                Statis = new List<AwbStatisColor>();
                Width = 0;
                Height = 0;
            }
        }
        private AwbStatisRGB m_sAwbImageStatis = new AwbStatisRGB();

        /// <summary>
        /// One subsampled block. RGratio and BGratio are R/G and B/G scaled by 100, or both 0 when
        /// the block fails the brightness window. The raw channels are kept for the per-area gain
        /// sums.
        /// </summary>
        public class AwbBlock
        {
            public int RGratio;
            public int BGratio;
            public int R;
            public int G;
            public int B;

            public AwbBlock(int rg, int bg, int r, int g, int b)
            {
                RGratio = rg;
                BGratio = bg;
                R = r;
                G = g;
                B = b;
            }
        }

        /// <summary>
        /// Ratio blocks derived from AwbStatisRGB by CalculateCTStatistics. They feed both the
        /// scatter plot and the per-area tally.
        /// </summary>
        public class AwbStatisCT
        {
            public List<AwbBlock> Statis;
            public int Width;
            public int Height;

            public AwbStatisCT()
            {
                Statis = new List<AwbBlock>();
                Width = 0;
                Height = 0;
            }
        }
        private AwbStatisCT m_sAwbCTStatis = new AwbStatisCT();
        private LibComm.ChipID m_chipID;
        /// <summary>
        /// The full constructor replaces this with the caller's IQComm. The parameterless
        /// constructor keeps this instance and never sets bFirstUpdate, so it queues no camera
        /// load.
        /// </summary>
        private IQComm m_IQComm = new IQComm();


        private Color m_crCustom = Color.FromArgb(128, 128, 64);
        private Color m_crFinalGain = Color.FromArgb(0, 64, 255);

        /// <summary>
        /// Splits the control points into two branches. Indices below 5 form the upper branch,
        /// ordered by By; indices from 5 on form the lower branch, ordered by Rx. The same split
        /// decides whether a range handle is HT or LT.
        /// </summary>
        private int m_AwbMidCTIdx = 5;

        /// <summary>
        /// Colour temperature in kelvin for each area index, falling from 20000 at index 0 to 1000
        /// at index 9. AwbCtInfoTableInit and CalculateColorTempByWeight index it by area number,
        /// so the area count cannot exceed ten.
        /// </summary>
        private int[] m_AwbCtColorTemp = new int[]
        {
                20000,
                15000,
                10000,
                6500,
                5000,
                4000,
                3000,
                2300,
                1500,
                1000
         };

        /// <summary>
        /// Column names of the area table. UpdateAwbCtParmasTable writes SX, SY, W and H by
        /// position starting at AWB_CT_AREA_COLUMN_IDX, so this order must stay as it is.
        /// </summary>
        private string[] m_strCtAreaColumn = new string[]
        {
            "IDX",
            "CT",
            "SX",
            "SY",
            "W",
            "H"
        };
        private string[] m_strCtCountColumn = new string[]
        {
            "IDX",
            "Count",
            "Rgain",
            "Bgain",
        };

        /// <summary>
        /// Chart axis limits in ratio units scaled by 100: Rx runs 0..240 and By runs 0..176, which
        /// is R/G up to 2.4 and B/G up to 1.76.
        /// </summary>
        private const int AWB_CT_AXIS_X_MAX = 240;
        private const int AWB_CT_AXIS_Y_MAX = 176;
        /// <summary>
        /// Each area takes four integers (X, Y, Width, Height) in both the camera layout and the
        /// .lut layout.
        /// </summary>
        private const int AWB_CT_API_POINT_NUM = 4;
        private const int AWB_CT_DBG_POINT_NUM = 8;
        private const int AWB_CT_AREA_COLUMN_IDX = 2;

        private DataTable m_dtCtAreaCurve = new DataTable();
        private DataTable m_dtCtAreaCount = new DataTable();
        /// <summary>
        /// Active area range for CalculateAwbGain: only areas whose index lies in [start, end]
        /// compete for the gain. The camera reply and the two up-down controls overwrite these
        /// values.
        /// </summary>
        private int m_AwbCtStartIndex = 2;
        private int m_AwbCtEndIndex = 7;

        private const string MSG_IS_NOT_CONNECTED = "Tool is not connected to camera!!";

        private const string TAG_AWB_STATISTICS_W = "DBG_AWB_STATISTICS_W";
        private const string TAG_AWB_STATISTICS_H = "DBG_AWB_STATISTICS_H";
        private const string TAG_AWB_STATISTICS = "DBG_AWB_STATISTICS";
        private const string TAG_AWB_LIGHT_CT = "DBG_AWB_LIGHT_CT";
        private const string TAG_AWB_LUM_MAX = "DBG_AWB_LUM_MAX";
        private const string TAG_AWB_LUM_MIN = "DBG_AWB_LUM_MIN";
        private const string TAG_AWB_LIGHT_START = "DBG_AWB_LIGHT_START";
        private const string TAG_AWB_LIGHT_END = "DBG_AWB_LIGHT_END";

        private const string AWB_FORM_NAME = "PrilaVo - AWB Analyzer";

        /// <summary>
        /// Holds the editable curve model. After every change, this form reads the boundary,
        /// control, range and centre points and the area rectangles back from it.
        /// </summary>
        private AwbUtility m_AwbCTCurveTool = new AwbUtility();
        /// <summary>
        /// One rectangle per area in chart units. X is the left edge and Y is the upper edge; the
        /// box extends Width to the right and Height downward, as CalculateCTAreaCount's corner
        /// layout shows.
        /// </summary>
        private Rectangle[] m_AwbCtCurveArea;

        /// <summary>
        /// Per-area tally built by CalculateCTAreaCount. LightSource keeps the area index, so an
        /// entry can still be identified after CalculateAwbGain sorts a copy by Count. Because this
        /// is a struct, copying the array copies the values.
        /// </summary>
        public struct AwbLightCount
        {
            public int LightSource;
            public int Count;
            public UInt32 TotalR;
            public UInt32 TotalG;
            public UInt32 TotalB;
            public UInt32 AvgR;
            public UInt32 AvgG;
            public UInt32 AvgB;
            public UInt32 TotalRG;
            public UInt32 TotalBG;
            public int ConnectWeight;
        };
        private AwbLightCount[] m_pCTAreaCount;

        /// <summary>
        /// Handle held during a drag: an index into m_AwbCtCtrlPoint or m_AwbCtCtrlRange, or -1
        /// when nothing is held. Mouse down sets it and mouse up clears it.
        /// </summary>
        int m_FindCtCurveIdx = -1;
        public enum CtrlParamType
        {
            CURVE_SELECT_NONE = 0,
            CURVE_CTRL_POINT,
            CURVE_RANGE_HT,
            CURVE_RANGE_LT,
        };
        CtrlParamType m_eFindCtrlPtType;
        /// <summary>
        /// Local copies of the tool's control and range points, refreshed by UpdateAwbCtStatisInfo.
        /// The mouse handlers return at once while these are null, which is the case before the
        /// first update.
        /// </summary>
        List<PointF> m_AwbCtCtrlPoint;
        List<PointF> m_AwbCtCtrlRange;

        private delegate void StringMethodHandler(string msg);

        /// <summary>
        /// Command ids looked up by name from IQComm for the chip. They are used both to request
        /// replies and as the first field of the write packet.
        /// </summary>
        private short API_WBCT;
        private short API_AWBHWStats;

        private ToolTip tooltipCustom = new ToolTip();

        /// <summary>
        /// Set while an Update-button load is pending, so the up-down ValueChanged handlers ignore
        /// the values UpdateAwbIndex writes. UpdateAwbIndex clears it when it finishes.
        /// </summary>
        private bool m_bUpdating;
        /// <summary>
        /// Requests the initial camera load once the window is shown. It is set only when the
        /// connection is up at construction.
        /// </summary>
        private bool bFirstUpdate;
        private string chipname;
        /// <summary>
        /// Number of blocks with positive ratios in the last tally, including blocks outside every
        /// area. When it is zero, CalculateAwbGain only shows dashes.
        /// </summary>
        int m_TotalCount = 0;
        private CONNECT_MODE m_ConnectMode;

        public FormAwbAnalyzer()
        {
            InitializeComponent();
            this.Text = AWB_FORM_NAME;
        }
        /// <summary>
        /// Binds the form to a live connection. The connect button is hidden because the connection
        /// is supplied by the caller.
        /// </summary>
        public FormAwbAnalyzer(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            InitializeComponent();
            m_chipID = id;
            m_IQComm = iqcomm;
            m_ConnectMode = iqcomm.ConnectMode;

            this.Text = AWB_FORM_NAME;

            API_WBCT = m_IQComm.GetApiIDValue(m_chipID, "WBCT");
            API_AWBHWStats = m_IQComm.GetApiIDValue(m_chipID, "AWBHWStats");

            // Only a connected session can update statistics. Without a connection the Update
            // button stays disabled, but loading from files still works.
            if (m_IQComm.IsConnected() == true)
            {
                btnUpdateStatis.Enabled = true;
                bFirstUpdate = true;
            }
            else
            {
                btnUpdateStatis.Enabled = false;
            }
            btnConnectDialog.Visible = false;
            btnConnectDialog.Enabled = false;

            btnSaveAwbParams.Visible = true;
            btnSaveAwbParams.Enabled = true;
        }

        /// <summary>
        /// Chart series and tables are built here, not in the constructor, and they must exist
        /// before the queued load reaches UpdateAwbIndex, which draws into them. AwbCtInfoTableInit
        /// adds DataTable columns, so it must run only once; Shown is raised only the first time
        /// the form is displayed.
        /// </summary>
        private void FormAwbAnalyzer_Shown(object sender, EventArgs e)
        {
            CTChart_Init();
            AwbCtInfoTableInit();
            btnSaveAwbParams.Enabled = true;
            btnSaveAwbParams.Visible = true;

            if (bFirstUpdate == true)
            {
                bFirstUpdate = false;
                #region update task via IQComm Queue
                m_IQComm.updateTaskQueue(LoadAwbCTInfoFromAPI, null);
                #endregion
            }
        }
        private void FormAwb_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Persists application settings when the window closes.
        /// </summary>
        private void FormAwb_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.Save();
        }

        #region Curve Operation
        // Chart
        private void CTChart_Init()
        {
            CTChart_InitXYFormat(chartAwbCTCurve, AWB_CT_AXIS_X_MAX, AWB_CT_AXIS_Y_MAX);

            // Clearing removes the designer's Series1. Each series added next is later looked up
            // by its name, so the names in the Init methods and in the Draw methods must match.
            chartAwbCTCurve.Series.Clear();

            CTChart_InitStatis();
            CTChart_InitBoundCurve();
            CTChart_InitActiveBoundCurve();
            CTChart_InitCtrlPointCurve();
            CTChart_InitCtrlRangeCurve();
            CTChart_InitCenterPointCurve();

        }

        private void CTChart_InitXYFormat(Chart chartCustom, int XMax, int YMax)
        {
            chartCustom.ChartAreas[0].AxisX.Maximum = XMax;
            // Eight grid steps per axis: 240/8 = 30 units on Rx and 176/8 = 22 units on By.
            chartCustom.ChartAreas[0].AxisX.Interval = (XMax / 8);
            chartCustom.ChartAreas[0].AxisX.Minimum = 0;
            chartCustom.ChartAreas[0].AxisX.Title = "Rx";

            chartCustom.ChartAreas[0].AxisX.TitleFont = new System.Drawing.Font("Times New Roman", 8F, FontStyle.Bold);
            chartCustom.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            chartCustom.ChartAreas[0].AxisX.LabelStyle.Font = new System.Drawing.Font("Times New Roman", 8F, FontStyle.Bold);
            chartCustom.ChartAreas[0].AxisY.Maximum = YMax;
            chartCustom.ChartAreas[0].AxisY.Interval = (YMax / 8);
            chartCustom.ChartAreas[0].AxisY.Minimum = 0;
            chartCustom.ChartAreas[0].AxisY.Title = "By";
            chartCustom.ChartAreas[0].AxisY.TitleFont = new System.Drawing.Font("Times New Roman", 8F, FontStyle.Bold);
            chartCustom.ChartAreas[0].AxisY.LabelAutoFitStyle = LabelAutoFitStyles.None;
            chartCustom.ChartAreas[0].AxisY.LabelStyle.Font = new System.Drawing.Font("Times New Roman", 8F, FontStyle.Bold);
            chartCustom.Legends[0].Docking = Docking.Top;
        }

        private void CTChart_InitStatis()
        {
            // Point cloud of block ratios. The first point sits at the origin until the first
            // CTChart_DrawStatis clears the series.
            Series series = new Series("Statis", 255);
            series.Color = m_crCustom;
            series.Font = new System.Drawing.Font("Times New Roman", 10F);
            series.ChartType = SeriesChartType.Point;
            series.MarkerStyle = MarkerStyle.Star4;
            series.BorderWidth = 1;
            series.IsVisibleInLegend = true;
            series.Points.AddXY(0, 0);
            chartAwbCTCurve.Series.Add(series);
        }
        private void CTChart_InitCtrlPointCurve()
        {
            // Red triangles mark the draggable control points returned by GetCTCurveCtrlPoint.
            Series series = new Series("CT_Start", 255);
            series.Color = Color.Red;
            series.Font = new System.Drawing.Font("Times New Roman", 10F);
            series.ChartType = SeriesChartType.Point;
            series.MarkerStyle = MarkerStyle.Triangle ;
            series.MarkerSize = 7;
            series.BorderWidth = 1;
            series.BorderDashStyle = ChartDashStyle.Dash;
            series.IsVisibleInLegend = false;
            chartAwbCTCurve.Series.Add(series);
        }
        private void CTChart_InitCenterPointCurve()
        {
            // Dashed spline through the centre points. Smart labels may overlap markers but stay
            // inside the plot, so every index label remains visible.
            Series series = new Series("CT_Center", 255);
            series.Color = Color.Gray;
            series.Font = new System.Drawing.Font("Times New Roman", 10F);
            series.ChartType = SeriesChartType.Spline;
            series.MarkerStyle = MarkerStyle.Triangle;
            series.MarkerSize = 1;
            series.BorderWidth = 1;
            series.BorderDashStyle = ChartDashStyle.Dash;
            series.IsVisibleInLegend = false;
            series.SmartLabelStyle.AllowOutsidePlotArea = LabelOutsidePlotAreaStyle.No;
            series.SmartLabelStyle.IsMarkerOverlappingAllowed = true;
            series.SmartLabelStyle.IsOverlappedHidden = false;
            series.SmartLabelStyle.MaxMovingDistance = 1;
            chartAwbCTCurve.Series.Add(series);
        }
        private void CTChart_InitCtrlRangeCurve()
        {
            // Diamond markers for the range handles, which the mouse can also drag.
            Series series = new Series("CT_Range", 255);
            series.Color = Color.DarkCyan;
            series.Font = new System.Drawing.Font("Times New Roman", 10F);
            series.ChartType = SeriesChartType.Point;
            series.MarkerStyle = MarkerStyle.Diamond;
            series.MarkerSize = 7;
            series.BorderWidth = 1;
            series.IsVisibleInLegend = false;
            chartAwbCTCurve.Series.Add(series);
        }
        private void CTChart_InitBoundCurve()
        {
            // Dashed outline of all areas, redrawn from GetCTCurveBoundary on every refresh.
            Series series = new Series("CT_Area", 255);
            series.Color = Color.DarkGray;
            series.Font = new System.Drawing.Font("Times New Roman", 10F);
            series.ChartType = SeriesChartType.Line;
            series.BorderWidth = 1;
            series.BorderDashStyle = ChartDashStyle.Dash;
            series.IsVisibleInLegend = true;
            chartAwbCTCurve.Series.Add(series);
        }
        private void CTChart_InitActiveBoundCurve()
        {
            // Solid blue outline from GetCTCurveActiveBoundary, redrawn whenever the start or end
            // index changes.
            Series series = new Series("CT_AreaActive", 255);
            series.Color = Color.Blue;
            series.Font = new System.Drawing.Font("Times New Roman", 10F);
            series.ChartType = SeriesChartType.Line;
            series.BorderWidth = 1;
            series.IsVisibleInLegend = true;
            chartAwbCTCurve.Series.Add(series);
        }

        /// <summary>
        /// Replots only blocks with both ratios positive, which are those that passed the
        /// brightness window in CalculateCTStatistics. Rejected blocks never appear on the chart.
        /// </summary>
        public void CTChart_DrawStatis()
        {
            if ((chartAwbCTCurve.Series["Statis"] != null) && (m_sAwbCTStatis != null))
            {
                chartAwbCTCurve.Series["Statis"].Points.Clear();
                for (int i = 0; i < m_sAwbCTStatis.Statis.Count; i++)
                {
                    if ((m_sAwbCTStatis.Statis[i].RGratio > 0) && (m_sAwbCTStatis.Statis[i].BGratio > 0))
                    {
                        chartAwbCTCurve.Series["Statis"].Points.AddXY(m_sAwbCTStatis.Statis[i].RGratio, m_sAwbCTStatis.Statis[i].BGratio);
                    }
                }
            }
        }

        //==PlotLightOuter======//
        private void CTChart_DrawLightOuter()
        {
            Series series;
            List<PointF> CTCurve = new List<PointF>();
            // Each Draw method follows one pattern: fetch a fresh point list from the tool by ref,
            // then replace the series' points with it. If the tool hands back null, the old points
            // stay.
            series = chartAwbCTCurve.Series["CT_Area"];
            m_AwbCTCurveTool.GetCTCurveBoundary(ref CTCurve);
            if (CTCurve != null)
            {
                series.Points.Clear();
                for (int i = 0; i < CTCurve.Count; i++)
                {
                    series.Points.AddXY(CTCurve[i].X, CTCurve[i].Y);
                }
            }
        }
        //==PlotLightActiveOuter======//
        private void CTChart_DrawLightActiveOuter()
        {
            Series series;
            List<PointF> CTCurve = new List<PointF>();
            series = chartAwbCTCurve.Series["CT_AreaActive"];
            m_AwbCTCurveTool.GetCTCurveActiveBoundary(ref CTCurve);
            if (CTCurve != null)
            {
                series.Points.Clear();
                for (int i = 0; i < CTCurve.Count; i++)
                {
                    series.Points.AddXY(CTCurve[i].X, CTCurve[i].Y);
                }
            }
        }
        //==PlotLightCtrlPoint======//
        private void CTChart_DrawCurveStart()
        {
            Series series;
            List<PointF> CTCurveCtrl = new List<PointF>();
            series = chartAwbCTCurve.Series["CT_Start"];
            m_AwbCTCurveTool.GetCTCurveCtrlPoint(ref CTCurveCtrl);
            if (CTCurveCtrl != null)
            {
                series.Points.Clear();
                for (int i = 0; i < CTCurveCtrl.Count; i++)
                {
                    series.Points.AddXY(CTCurveCtrl[i].X, CTCurveCtrl[i].Y);
                }
            }
        }
        //==PlotLightCtrlRange======//
        private void CTChart_DrawCurveRange()
        {
            Series series;
            List<PointF> CTCurveCtrl = new List<PointF>();
            series = chartAwbCTCurve.Series["CT_Range"];
            m_AwbCTCurveTool.GetCTCurveRangePoint(ref CTCurveCtrl);
            if (CTCurveCtrl != null)
            {
                series.Points.Clear();
                for (int i = 0; i < CTCurveCtrl.Count; i++)
                {
                    series.Points.AddXY(CTCurveCtrl[i].X, CTCurveCtrl[i].Y);
                }
            }
        }
        //==PlotLightCenterPoint======//
        private void CTChart_DrawCurveCenter()
        {
            Series series;
            List<PointF> CTCurveCenter = new List<PointF>();
            series = chartAwbCTCurve.Series["CT_Center"];
            m_AwbCTCurveTool.GetCTCurveCenterPoint(ref CTCurveCenter);
            if (CTCurveCenter != null)
            {
                series.Points.Clear();
                for (int i = 0; i < CTCurveCenter.Count; i++)
                {
                    DataPoint dp = new DataPoint();
                    dp.XValue = CTCurveCenter[i].X;
                    dp.YValues[0] = CTCurveCenter[i].Y;
                    // Each centre point is labelled with its index, so the areas on the chart
                    // match the IDX column of both tables.
                    dp.Label = i.ToString();
                    if (i <= m_AwbMidCTIdx)
                    {
                        dp.SetCustomProperty("LabelStyle", "Center");
                    }
                    else
                    {
                        dp.SetCustomProperty("LabelStyle", "Center");
                    }
                    series.Points.Add(dp);
                }
            }
        }
        #endregion

        #region Awb Statistics

        //From Debug Buffer
        private string SetAwbStatisFromDbgBuffer(long[] pCameraStatis, int nWidth, int nHeight, AwbStatisRGB sAwbStatis)
        {
            string strErr = "";

            if ((nWidth * nHeight * 3) != pCameraStatis.Length)
            {
                strErr = "Awb statistics count error!";
            }
            else
            {
                sAwbStatis.Statis.Clear();
                for (int i = 0; i < pCameraStatis.Length; i += 3)
                {
                    int r = (int)pCameraStatis[i + 0];
                    int g = (int)pCameraStatis[i + 1];
                    int b = (int)pCameraStatis[i + 2];
                    sAwbStatis.Statis.Add(new AwbStatisColor(r, g, b));
                }
                sAwbStatis.Width = nWidth;
                sAwbStatis.Height = nHeight;
            }
            return strErr;
        }

        //From API Buffer
        private string SetAwbStatisFromApiBuffer(byte[] pCameraStatis, int nWidth, int nHeight, AwbStatisRGB sAwbStatis)
        {
            // Converts an interleaved R,G,B byte payload into row-major blocks. The payload must
            // be exactly nWidth*nHeight*3 bytes (34560 for 128x90). Otherwise an error string is
            // returned and the previous statistics stay untouched, because the list is cleared
            // only on success. An empty string means success.
            string strErr = "";

            if ((nWidth * nHeight * 3) != pCameraStatis.Length)
            {
                strErr = "Awb statistics count error!";
            }
            else
            {
                sAwbStatis.Statis.Clear();
                for (int i = 0; i < pCameraStatis.Length; i += 3)
                {
                    int r = (int)pCameraStatis[i + 0];
                    int g = (int)pCameraStatis[i + 1];
                    int b = (int)pCameraStatis[i + 2];
                    sAwbStatis.Statis.Add(new AwbStatisColor(r, g, b));
                }
                sAwbStatis.Width = nWidth;
                sAwbStatis.Height = nHeight;
            }
            return strErr;
        }

        /// <summary>
        /// Turns raw blocks into ratio blocks with integer division. Example: R=120, G=100, B=80
        /// passes the window and gives RG = 100*120/100 = 120 and BG = 80. A block with R=230 fails
        /// the window and gives 0, 0.
        /// </summary>
        private void CalculateCTStatistics()
        {
            int R;
            int G;
            int B;
            int RG;
            int BG;
            int nIdx = 0;
            int SampleX = m_nSubSampleX;
            int SampleY = m_nSubSampleY;
            int rgbMax = m_rgbMax;
            int rgbMin = m_rgbMin;
            AwbStatisRGB sAwbImageStatis = this.m_sAwbImageStatis;
            AwbStatisCT sAwbCTStatis = this.m_sAwbCTStatis;

            // With no raw statistics, the previous ratio blocks are kept unchanged.
            if (sAwbImageStatis.Statis.Count > 0)
            {
                sAwbCTStatis.Statis.Clear();
                if ((SampleX > 0) && (SampleY > 0))
                {
                    // Width and Height record the subsampled grid size: 128/2 = 64 by 90/1 = 90
                    // with the default steps.
                    sAwbCTStatis.Width = sAwbImageStatis.Width / SampleX;
                    sAwbCTStatis.Height = sAwbImageStatis.Height / SampleY;
                }
                else
                {
                    sAwbCTStatis.Width = sAwbImageStatis.Width;
                    sAwbCTStatis.Height = sAwbImageStatis.Height;
                }
                for (int y = 0; y < sAwbImageStatis.Height; y += SampleY)
                {
                    for (int x = 0; x < sAwbImageStatis.Width; x += SampleX)
                    {
                        // Index into the full raw grid, not the subsampled one, so the raw list
                        // must hold Width*Height entries.
                        nIdx = y * sAwbImageStatis.Width + x;
                        R = sAwbImageStatis.Statis[nIdx].R;
                        G = sAwbImageStatis.Statis[nIdx].G;
                        B = sAwbImageStatis.Statis[nIdx].B;

                        // Dark or near-saturated blocks get zero ratios and drop out of both
                        // plotting and counting.
                        if ((R < rgbMax) && (G < rgbMax) && (B < rgbMax) && (R > rgbMin) && (G > rgbMin) && (B > rgbMin))
                        {
                            if ((R == 0) || (G == 0) || (B == 0))
                            {
                                RG = 0;
                                BG = 0;
                            }
                            else
                            {
                                RG = (int)((100 * R) / G);
                                BG = (int)((100 * B) / G);
                            }
                        }
                        else
                        {
                            RG = BG = 0;
                        }
                        // Rejected blocks are still added with zero ratios, so the list keeps one
                        // entry per sampled position. That matches the grid SaveCTStatisticsToFile
                        // walks.
                        sAwbCTStatis.Statis.Add(new AwbBlock(RG, BG, R, G, B));
                    }
                }
            }
        }
        #endregion

        #region Awb Curve Table
        /// <summary>
        /// Builds both tables with one row per area from the tool's initial rectangles, then sizes
        /// m_pCTAreaCount to match. CalculateCTAreaCount and the table updaters rely on that
        /// matching length.
        /// </summary>
        private void AwbCtInfoTableInit()
        {
            // Pixel widths, one per column of each table, in column order.
            int[] nColW = new int[] { 40, 48, 38, 38, 37, 37 };
            int[] nCountW = new int[] { 40, 64, 64, 64 };

            for (int i = 0; i < m_strCtAreaColumn.Length; i++)
            {
                m_dtCtAreaCurve.Columns.Add(m_strCtAreaColumn[i], typeof(int));
            }

            for (int i = 0; i < m_strCtCountColumn.Length; i++)
            {
                m_dtCtAreaCount.Columns.Add(m_strCtCountColumn[i], typeof(int));
            }

            m_AwbCTCurveTool.GetCtCurveAreaInit(out m_AwbCtCurveArea);
            m_pCTAreaCount = new AwbLightCount[m_AwbCtCurveArea.Length];

            for (int i = 0; i < m_AwbCtCurveArea.Length; i++)
            {
                m_dtCtAreaCurve.Rows.Add(i, m_AwbCtColorTemp[i], m_AwbCtCurveArea[i].X, m_AwbCtCurveArea[i].Y, m_AwbCtCurveArea[i].Width, m_AwbCtCurveArea[i].Height);
                m_dtCtAreaCount.Rows.Add(i, 0, 0, 0);
                m_pCTAreaCount[i] = new AwbLightCount();
            }
            // Sorting is disabled so that row i always stays area i, since the update methods
            // write rows by index.
            dgvCTAreaParam.DataSource = m_dtCtAreaCurve;
            for (int i = 0; i < dgvCTAreaParam.Columns.Count; i++)
            {
                dgvCTAreaParam.Columns[i].Width = nColW[i];
                dgvCTAreaParam.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dgvCTAreaCount.DataSource = m_dtCtAreaCount;
            for (int i = 0; i < dgvCTAreaCount.Columns.Count; i++)
            {
                dgvCTAreaCount.Columns[i].Width = nCountW[i];
                dgvCTAreaCount.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        /// <summary>
        /// Copies the current rectangles into the SX, SY, W and H columns. IDX and CT keep the
        /// values set at init.
        /// </summary>
        private void UpdateAwbCtParmasTable()
        {
            for (int i = 0; i < m_AwbCtCurveArea.Length; i++)
            {
                m_dtCtAreaCurve.Rows[i][AWB_CT_AREA_COLUMN_IDX + 0] = m_AwbCtCurveArea[i].X;
                m_dtCtAreaCurve.Rows[i][AWB_CT_AREA_COLUMN_IDX+1] = m_AwbCtCurveArea[i].Y;
                m_dtCtAreaCurve.Rows[i][AWB_CT_AREA_COLUMN_IDX+2] = m_AwbCtCurveArea[i].Width;
                m_dtCtAreaCurve.Rows[i][AWB_CT_AREA_COLUMN_IDX+3] = m_AwbCtCurveArea[i].Height;
            }
        }
        /// <summary>
        /// Shows per-area counts and mean gains computed as TotalG*1024/TotalR and
        /// TotalG*1024/TotalB. A counted block has every channel above m_rgbMin, so the totals are
        /// positive whenever Count is. Example: TotalG 15000 and TotalR 12000 give 1280, a gain of
        /// 1.25.
        /// </summary>
        private void UpdateAwbCtCountTable()
        {
            UInt32 RgainAvg;
            UInt32 BgainAvg;

            for (int i = 0; i < m_pCTAreaCount.Length; i++)
            {
                if (m_pCTAreaCount[i].Count > 0)
                {
                    RgainAvg = (m_pCTAreaCount[i].TotalG * AWB_GAIN_BASE) / m_pCTAreaCount[i].TotalR;
                    BgainAvg = (m_pCTAreaCount[i].TotalG * AWB_GAIN_BASE) / m_pCTAreaCount[i].TotalB;
                }
                else
                {
                    RgainAvg = 0;
                    BgainAvg = 0;
                }
                m_dtCtAreaCount.Rows[i][1] = m_pCTAreaCount[i].Count;
                m_dtCtAreaCount.Rows[i][2] = RgainAvg;  
                m_dtCtAreaCount.Rows[i][3] = BgainAvg;
            }
        }

        #endregion


        #region Chart Event
        /// <summary>
        /// Moves the held handle to the pointer only if the new spot keeps the curve's order. A
        /// rejected move leaves the point where it was, so the handle stops at its limit. Any
        /// accepted move rereads and redraws the whole curve without recomputing statistics.
        /// </summary>
        void CTChart_MoveCtrlPointByMouse(double xVal, double yVal)
        {
            bool bResult = false;
            if (m_AwbCtCtrlPoint == null || m_AwbCtCtrlRange == null)
            {
                return;
            }
            // Zero coordinates mean the pointer was outside the plotting area, so nothing moves.
            if(xVal> 0 && yVal>0)
            {
                if ((m_FindCtCurveIdx >= 0) && (m_FindCtCurveIdx <= m_AwbCtCtrlPoint.Count))
                {
                    switch (m_eFindCtrlPtType)
                    {
                        case CtrlParamType.CURVE_CTRL_POINT:
                            {
                                // Upper branch: each point must stay more than 1 unit below its
                                // predecessor and above its successor in By. With neighbours at By
                                // 120 and 100, y must lie in (101, 119). Point 0 has only the
                                // lower bound.
                                if (m_FindCtCurveIdx == 0)
                                {
                                    if (yVal > (m_AwbCtCtrlPoint[m_FindCtCurveIdx + 1].Y + 1))
                                    {
                                        // The local copy stores truncated integers, while the tool
                                        // receives the full-precision values further down.
                                        m_AwbCtCtrlPoint[m_FindCtCurveIdx] = new Point((int)xVal, (int)yVal);
                                        bResult = true;
                                    }
                                }
                                else if (m_FindCtCurveIdx < m_AwbMidCTIdx)
                                {
                                    if (yVal < (m_AwbCtCtrlPoint[m_FindCtCurveIdx - 1].Y - 1))
                                    {
                                        if (yVal > (m_AwbCtCtrlPoint[m_FindCtCurveIdx + 1].Y + 1))
                                        {
                                            m_AwbCtCtrlPoint[m_FindCtCurveIdx] = new Point((int)xVal, (int)yVal);
                                            bResult = true;
                                        }
                                    }
                                }
                                else if (m_FindCtCurveIdx == m_AwbMidCTIdx)
                                {
                                    // The middle point joins the two branches: it must stay below
                                    // its predecessor in By and left of its successor in Rx.
                                    if (yVal < (m_AwbCtCtrlPoint[m_FindCtCurveIdx - 1].Y - 1))
                                    {
                                        if (xVal < (m_AwbCtCtrlPoint[m_FindCtCurveIdx + 1].X - 1))
                                        {
                                            m_AwbCtCtrlPoint[m_FindCtCurveIdx] = new Point((int)xVal, (int)yVal);
                                            bResult = true;
                                        }
                                    }
                                }
                                else if (m_FindCtCurveIdx == m_AwbCtCtrlPoint.Count - 1)
                                {
                                    // Lower branch: the last point only has to stay right of its
                                    // predecessor. The other points must sit strictly between both
                                    // neighbours in Rx.
                                    if (xVal > (m_AwbCtCtrlPoint[m_FindCtCurveIdx - 1].X + 1))
                                    {
                                        m_AwbCtCtrlPoint[m_FindCtCurveIdx] = new Point((int)xVal, (int)yVal);
                                        bResult = true;
                                    }
                                }
                                else if (m_FindCtCurveIdx < m_AwbCtCtrlPoint.Count)
                                {
                                    {
                                        if (xVal > (m_AwbCtCtrlPoint[m_FindCtCurveIdx - 1].X + 1))
                                        {
                                            if (xVal < (m_AwbCtCtrlPoint[m_FindCtCurveIdx + 1].X - 1))
                                            {
                                                m_AwbCtCtrlPoint[m_FindCtCurveIdx] = new Point((int)xVal, (int)yVal);
                                                bResult = true;
                                            }
                                        }
                                    }
                                }
                                if (bResult == true)
                                {
                                    m_AwbCTCurveTool.SetCTParamCtrlPointByIndex(m_FindCtCurveIdx, xVal, yVal);
                                }
                            }
                            break;
                        // High-temperature range handles on the upper branch must stay more than 1
                        // unit right of their control point.
                        case CtrlParamType.CURVE_RANGE_HT:
                            {
                                if (m_FindCtCurveIdx < m_AwbMidCTIdx)
                                {
                                    if (xVal > (m_AwbCtCtrlPoint[m_FindCtCurveIdx].X + 1))
                                    {
                                        m_AwbCTCurveTool.SetCTParamRangePointByIndex(m_FindCtCurveIdx, (float)xVal, (float)yVal);
                                        bResult = true;
                                    }
                                }
                            }
                            break;
                        // Low-temperature range handles must stay more than 1 unit below their
                        // control point. The last one must also lie right of the previous control
                        // point.
                        case CtrlParamType.CURVE_RANGE_LT:
                            {
                                if (m_FindCtCurveIdx >= m_AwbMidCTIdx)
                                {
                                    if (m_FindCtCurveIdx == (m_AwbCtCtrlPoint.Count - 1))
                                    {
                                        if (xVal > (m_AwbCtCtrlPoint[m_FindCtCurveIdx - 1].X + 1))
                                        {
                                            if (yVal < (m_AwbCtCtrlPoint[m_FindCtCurveIdx].Y - 1))
                                            {
                                                m_AwbCTCurveTool.SetCTParamRangePointByIndex(m_FindCtCurveIdx, (float)xVal, (float)yVal);
                                                bResult = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (yVal < (m_AwbCtCtrlPoint[m_FindCtCurveIdx].Y - 1))
                                        {
                                            m_AwbCTCurveTool.SetCTParamRangePointByIndex(m_FindCtCurveIdx, (float)xVal, (float)yVal);
                                            bResult = true;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    if(bResult == true)
                    {
                        // Passing false skips CalculateCTStatistics, because a drag changes only
                        // the areas, not the blocks. Counts and gains are still recomputed.
                        UpdateAwbCtStatisInfo(false);
                    }
                }
            }
        }
        /// <summary>
        /// Last pointer position, used to ignore repeated MouseMove events at the same spot that
        /// would otherwise redraw the tooltip and rerun the move logic.
        /// </summary>
        Point? prevPosition = null;

        private void chartAwbCTCurve_MouseMove(object sender, MouseEventArgs e)
        {
            Chart chartCustom = (Chart)sender;
            Point pos = e.Location;
            if (prevPosition.HasValue && pos == prevPosition.Value)
                return;
            tooltipCustom.RemoveAll();
            prevPosition = pos;
            // The hit test is limited to the plotting area. Outside it, xVal and yVal stay 0 and
            // the move below is ignored.
            HitTestResult[] results = chartCustom.HitTest(pos.X, pos.Y, false, ChartElementType.PlottingArea);
            double xVal= 0;
            double yVal= 0;
            foreach (var result in results)
            {
                if (result.ChartElementType == ChartElementType.PlottingArea)
                {
                    xVal = result.ChartArea.AxisX.PixelPositionToValue(pos.X);
                    yVal = result.ChartArea.AxisY.PixelPositionToValue(pos.Y);
                    tooltipCustom.Show("X=" + xVal.ToString("F2") + ", Y=" + yVal.ToString("F2"), chartCustom, pos.X + 4, pos.Y - 15);
                }
            }
            // Called on every move, even with no button held. With nothing selected,
            // m_FindCtCurveIdx is -1 and the call does nothing.
            CTChart_MoveCtrlPointByMouse(xVal, yVal);
        }
        /// <summary>
        /// Picks the first control point within 3 chart units of the click on both axes. The range
        /// handles are searched only if no control point matches, so a control point wins when both
        /// are near. A range handle below index 5 is treated as HT, any other as LT.
        /// </summary>
        void CTChart_SelectCtrlPointByMouse(double xVal, double yVal)
        {
            int nCatchRadX = 3;
            int nCatchRadY = 3;
            bool bFind = false;
            if (m_AwbCtCtrlPoint == null || m_AwbCtCtrlRange == null)
            {
                return;
            }
            if (xVal > 0 && yVal > 0)
            {
                for (int i = 0; i < m_AwbCtCtrlPoint.Count; i++)
                {
                    if (Math.Abs(xVal - m_AwbCtCtrlPoint[i].X) <= nCatchRadX)
                    {
                        if (Math.Abs(yVal - m_AwbCtCtrlPoint[i].Y) <= nCatchRadY)
                        {
                            m_FindCtCurveIdx = i;
                            m_eFindCtrlPtType = CtrlParamType.CURVE_CTRL_POINT;
                            bFind = true;
                            break;
                        }
                    }
                }
                if (bFind == false)
                {
                    for (int i = 0; i < m_AwbCtCtrlRange.Count; i++)
                    {
                        if (Math.Abs(xVal - m_AwbCtCtrlRange[i].X) <= nCatchRadX)
                        {
                            if (Math.Abs(yVal - m_AwbCtCtrlRange[i].Y) <= nCatchRadY)
                            {
                                m_FindCtCurveIdx = i;
                                bFind = true;
                                if (i < m_AwbMidCTIdx)
                                {
                                    m_eFindCtrlPtType = CtrlParamType.CURVE_RANGE_HT;
                                    break;
                                }
                                else
                                {
                                    m_eFindCtrlPtType = CtrlParamType.CURVE_RANGE_LT;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }
        private void chartAwbCTCurve_MouseDown(object sender, MouseEventArgs e)
        {
            Point pos = e.Location;
            Chart chartCustom = (Chart)sender;
            HitTestResult[] results = chartCustom.HitTest(pos.X, pos.Y, false, ChartElementType.PlottingArea);
            double xVal=0;
            double yVal=0;

            foreach (var result in results)
            {
                if (result.ChartElementType == ChartElementType.PlottingArea)
                {
                    xVal = result.ChartArea.AxisX.PixelPositionToValue(pos.X);
                    yVal = result.ChartArea.AxisY.PixelPositionToValue(pos.Y);
                }
            }
            // Chart coordinates are resolved at press time, before the selection is made.
            CTChart_SelectCtrlPointByMouse(xVal, yVal);
        }
        private void chartAwbCTCurve_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the drag, so later moves find no selection.
            m_FindCtCurveIdx = -1;
            m_eFindCtrlPtType = CtrlParamType.CURVE_SELECT_NONE;
        }
        #endregion

        /// <summary>
        /// Central refresh. The local point lists and rectangles are pulled from the tool first,
        /// because the tables, drawing and tallies below all read them. With bUpdateStatis true,
        /// the ratio blocks are rebuilt from the raw statistics before anything is drawn. Counting
        /// must precede CalculateAwbGain, which reads the counts.
        /// </summary>
        private void UpdateAwbCtStatisInfo(bool bUpdateStatis)
        {
            Stopwatch StopWatch = new Stopwatch();
            AwbUtility.AwbAlgoLightArea[] AlgoArea;
            string msgTemp = "";
            m_AwbCTCurveTool.GetCTCurveCtrlPoint(ref m_AwbCtCtrlPoint);
            m_AwbCTCurveTool.GetCTCurveRangePoint(ref m_AwbCtCtrlRange);
            m_AwbCTCurveTool.GetCtCurveAreaUpdate(ref m_AwbCtCurveArea);
            UpdateAwbCtParmasTable();
            if (bUpdateStatis == true)
            {
                StopWatch.Reset();
                StopWatch.Start();
                CalculateCTStatistics();
                CTChart_DrawStatis();
                StopWatch.Stop();
            }
            CTChart_DrawLightOuter();
            CTChart_DrawLightActiveOuter();
            CTChart_DrawCurveStart();
            CTChart_DrawCurveRange();
            CTChart_DrawCurveCenter();

            CalculateCTAreaCount();
            UpdateAwbCtCountTable();
            CalculateAwbGain();

            // Corner coordinates per area are written to the message box, which the designer
            // creates hidden. Each area takes one line, LTi: x0,y0,x1,y1,x2,y2,x3,y3.
            m_AwbCTCurveTool.GetAlgoLightArea(out AlgoArea);
            for (int i = 0; i < AlgoArea.Length; i++)
            {
                msgTemp = msgTemp + "LT" + i + ": ";
                msgTemp = msgTemp + AlgoArea[i].P0_X + "," + AlgoArea[i].P0_Y + ",";
                msgTemp = msgTemp + AlgoArea[i].P1_X + "," + AlgoArea[i].P1_Y + ",";
                msgTemp = msgTemp + AlgoArea[i].P2_X + "," + AlgoArea[i].P2_Y + ",";
                msgTemp = msgTemp + AlgoArea[i].P3_X + "," + AlgoArea[i].P3_Y + Environment.NewLine;
            }
            txbShowMsg.Text = msgTemp;

        }

        /// <summary>
        /// Queues a full reload from the camera of both statistics and area parameters, replacing
        /// any edits made on the chart.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            #region update task via IQComm Queue
            m_IQComm.updateTaskQueue(LoadAwbCTInfoFromAPI, null);
            #endregion
        }

        /// <summary>
        /// Queues a statistics-only reload, so the curve keeps its edits. m_bUpdating stays set
        /// until UpdateAwbIndex runs on the form's thread.
        /// </summary>
        private void btnUpdateStatis_Click(object sender, EventArgs e)
        {
            m_bUpdating = true;
            #region update task via IQComm Queue
            m_IQComm.updateTaskQueue(LoadAwbCTInfoFromUpdateAPI, null);
            #endregion
        }

        /// <summary>
        /// Always writes ten text lines of X,Y,Width,Height, with unused slots written as 0; this
        /// is the layout GetAwbParamsFromFile reads back. The start and end indices are not saved.
        /// Failures come back as a message instead of an exception.
        /// </summary>
        private string SaveWBCTForAPI(string strFileName)
        {
            string strErr = "";

            int[] dataToApi = new int[AWB_CT_API_POINT_NUM * AWB_CT_NUM];
            try
            {
                LightAreaToApiArray(m_AwbCtCurveArea, dataToApi);
                using (FileStream msTemp = File.Open(strFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter swTemp = new StreamWriter(msTemp))
                    {
                        for (int i = 0; i < dataToApi.Length; i++)
                        {
                            swTemp.Write(dataToApi[i]);
                            // A line break follows every fourth value and a comma follows the
                            // others, giving lines such as 100,120,30,20.
                            if ((i % AWB_CT_API_POINT_NUM) == (AWB_CT_API_POINT_NUM - 1))
                            {
                                swTemp.WriteLine();
                            }
                            else
                            {
                                swTemp.Write(",");
                            }
                        }
                    }
                }
            }
            catch (Exception errMsg)
            {
                strErr = "Save " + strFileName + " error!" + Environment.NewLine + errMsg.Message;
            }
            return strErr;
        }

        /// <summary>
        /// An error is shown only when a file was picked and writing failed; cancelling the dialog
        /// is silent.
        /// </summary>
        private void SaveAwbParamsToFile()
        {
            string strFileName = "";
            string strErr = "";
            SaveFileDialog dlgSaveAWBFile = new SaveFileDialog();
            dlgSaveAWBFile.Filter = "data file (*.lut)|*.lut";
            dlgSaveAWBFile.Title = "Save AWB Params";

            if (dlgSaveAWBFile.ShowDialog() == DialogResult.OK)
            {
                if (dlgSaveAWBFile.FileName != "")
                {
                    strFileName = dlgSaveAWBFile.FileName;
                    strErr = SaveWBCTForAPI(dlgSaveAWBFile.FileName);
                }
            }
            if ((!strFileName.Equals("")) && (!strErr.Equals("")))
            {
                MessageBox.Show(strErr, "Save AWB Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Load AWB CT info from cam
        /// <summary>
        /// Queued task that reads the statistics reply and then the area reply from the camera. The
        /// area request is made only if the statistics were accepted. The resulting message goes to
        /// UpdateAwbIndex through Invoke; an empty message means both parts loaded.
        /// </summary>
        private void LoadAwbCTInfoFromAPI(object obj)
        {
            byte[] apiRecvAWBHWStats;
            int[] biasTemp;
            string msg="";
       
            byte[] DataRecv = null;

            if (this.IsDisposed)  //avoid invoke to parent, when closing
            {
                return;
            }
            // Each camera exchange picks the USB, UART or default request function by connection
            // mode, which is fixed at construction.
            if (m_ConnectMode == CONNECT_MODE.USB)
            {
                m_IQComm.ReceiveUsbApiPacket(API_AWBHWStats, out DataRecv);
            }
            else if (m_ConnectMode == CONNECT_MODE.UART)
            {
                m_IQComm.ReceiveUartApiPacket(API_AWBHWStats, out DataRecv);
            }
            else
            {
                m_IQComm.ReceiveApiPacket(API_AWBHWStats, out DataRecv);
            }

            // A null reply is taken to mean the chip does not provide this command, and the
            // message names the chip.
            if (DataRecv == null)
            {
                this.chipname = m_IQComm.GetChipNameByID(m_IQComm.ChipIDName, STRING_OPERATE_TYPE_E.STRING_END_NO_CONCAT);
                msg = "AWB HW statistics : " + this.chipname + " not support.!";
            }
            else
            {
                // remove header 8 bytes
                apiRecvAWBHWStats = DataRecv.Skip(8).ToArray();
                // After the 8-byte header is stripped, exactly 34560 bytes must remain for the
                // 128x90 grid, or the load fails with a count error.
                msg = SetAwbStatisFromApiBuffer(apiRecvAWBHWStats, AWB_STATIS_WIDTH, AWB_STATIS_HEIGHT, m_sAwbImageStatis);
            }
            if (msg == "")
            {
                if (m_ConnectMode == CONNECT_MODE.USB)
                {
                    m_IQComm.ReceiveUsbApiPacket(API_WBCT, out DataRecv);
                }
                else if (m_ConnectMode == CONNECT_MODE.UART)
                {
                    m_IQComm.ReceiveUartApiPacket(API_WBCT, out DataRecv);
                }
                else
                {
                    m_IQComm.ReceiveApiPacket(API_WBCT, out DataRecv);
                }
                // A missing reply, or one too short for the two indices, is reported like a
                // missing statistics reply.
                if (DataRecv == null || DataRecv.Length < 12)
                {
                    this.chipname = m_IQComm.GetChipNameByID(m_IQComm.ChipIDName, STRING_OPERATE_TYPE_E.STRING_END_NO_CONCAT);
                    msg = "AWB CT region : " + this.chipname + " not support.!";
                }
                else
                {
                    // Reply layout after the 8-byte header: UInt16 start index, UInt16 end index,
                    // then UInt16 values for the curve. BitConverter reads them in the machine's
                    // byte order.
                    DataRecv = DataRecv.Skip(8).ToArray();
                    m_AwbCtStartIndex = BitConverter.ToUInt16(DataRecv, 0);
                    m_AwbCtEndIndex = BitConverter.ToUInt16(DataRecv, 2);
                    DataRecv = DataRecv.Skip(4).ToArray();
                    // An odd trailing byte is dropped by the integer division.
                    biasTemp = new int[DataRecv.Length / 2];
                    for(int i =0; i< (DataRecv.Length/2); i++)
                    {
                        biasTemp[i] = BitConverter.ToUInt16(DataRecv, (i * 2));
                    }
                    // The tool applies the indices and values, and its return string becomes the
                    // message, empty on success.
                    msg = m_AwbCTCurveTool.SetCTParamAPIFormat(m_AwbCtStartIndex, m_AwbCtEndIndex, biasTemp);
                }
            }
            try
            {
                // Invoke runs UpdateAwbIndex on the thread that owns the form's handle and waits
                // for it. If the form is being torn down, the exception is only written to the
                // console.
                StringMethodHandler msd = new StringMethodHandler(UpdateAwbIndex);
                this.Invoke(msd, msg);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Same statistics read as LoadAwbCTInfoFromAPI but without the area reply, so the current
        /// start/end indices and rectangles are kept.
        /// </summary>
        private void LoadAwbCTInfoFromUpdateAPI(object obj)
        {
            byte[] apiRecvAWBHWStats;

            byte[] DataRecv = null;
            string msg = "";

            if (this.IsDisposed)  //avoid invoke to parent, when closing
            {
                return;
            }
            if (m_ConnectMode == CONNECT_MODE.USB)
            {
                m_IQComm.ReceiveUsbApiPacket(API_AWBHWStats, out DataRecv);
            }
            else if (m_ConnectMode == CONNECT_MODE.UART)
            {
                m_IQComm.ReceiveUartApiPacket(API_AWBHWStats, out DataRecv);
            }
            else
            {
                m_IQComm.ReceiveApiPacket(API_AWBHWStats, out DataRecv);
            }
            if (DataRecv == null)
            {
                this.chipname = m_IQComm.GetChipNameByID(this.m_chipID, STRING_OPERATE_TYPE_E.STRING_END_NO_CONCAT);
                msg = "AWB HW statistics : " + this.chipname + " not support.!";
            }
            else
            {
                // remove header 8 bytes
                apiRecvAWBHWStats = DataRecv.Skip(8).ToArray();
                msg = SetAwbStatisFromApiBuffer(apiRecvAWBHWStats, AWB_STATIS_WIDTH, AWB_STATIS_HEIGHT, m_sAwbImageStatis);
            }

            try
            {
                StringMethodHandler msd = new StringMethodHandler(UpdateAwbIndex);
                this.Invoke(msd, msg);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Finishes both load tasks on the form's thread. On success it rebuilds the statistics and
        /// redraws, then pushes the indices into the up-down controls and links their bounds so
        /// StartIdx cannot exceed EndIdx. On failure it shows the message. Either way m_bUpdating
        /// is cleared, which re-enables the ValueChanged handlers.
        /// </summary>
        private void UpdateAwbIndex(string msg)
        {
            if (msg.Equals(""))
            {
                UpdateAwbCtStatisInfo(true);
                // After a full load from Shown or Reset, m_bUpdating is false, so an assignment
                // that changes a value also runs its ValueChanged handler. That handler passes the
                // same indices to the tool and recomputes the gain.
                nudCTEndIdx.Value = m_AwbCtEndIndex;
                nudCTStartIdx.Value = m_AwbCtStartIndex;
                nudCTStartIdx.Maximum = m_AwbCtEndIndex;
                nudCTEndIdx.Minimum = m_AwbCtStartIndex;
            }
            else
            {
                MessageBox.Show(msg, "Update Statistics", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            m_bUpdating = false;
        }
        #endregion

        #region Apply AWB CT info to cam
        /// <summary>
        /// Flattens each rectangle into four consecutive ints (X, Y, Width, Height) starting at
        /// offset 4*i. The target must hold four entries per rectangle, 40 for ten areas.
        /// </summary>
        private void LightAreaToApiArray(Rectangle[] pLightSource, int[] pAreaArray)
        {
            int nHight;
            int nDataPointInx = 0;

            nHight = AWB_CT_API_POINT_NUM;
            nDataPointInx = 0;
            for (int i = 0; i < pLightSource.Length; i++)
            {
                pAreaArray[(nDataPointInx * nHight)] = pLightSource[i].X; 
                pAreaArray[(nDataPointInx * nHight) + 1] = pLightSource[i].Y; 
                pAreaArray[(nDataPointInx * nHight) + 2] = pLightSource[i].Width; 
                pAreaArray[(nDataPointInx * nHight) + 3] = pLightSource[i].Height; 
                nDataPointInx++;
            }
        }
        /// <summary>
        /// Queued task that writes the current indices and rectangles to the camera. The packet
        /// holds the Int16 command id, a UInt16 count of 1, an Int32 nHwVersion of 0, then UInt16
        /// start, UInt16 end and 40 UInt16 area values. That totals 2+2+4+84 = 92 bytes, the size
        /// of apiParams.
        /// </summary>
        private void ApplyAwbCTInfoToAPI(object obj)
        {
            int[] CtPointParameter = new int[4 * AWB_CT_NUM];
            byte[] apiParams1 = new byte[4 + CtPointParameter.Length * 2]; // start and end index + CT area points
            UInt16 nMaxRGainIFOR = 1;
            int nHwVersion = 0;
            byte[] apiParams = new byte[4 + (nMaxRGainIFOR * 4) + apiParams1.Length];
            int accLen = 0;
            IQ_CMD_RESPONSE_S res;

            byte[] temp;

            if (this.IsDisposed)  //avoid invoke to parent, when closing
            {
                return;
            }

            LightAreaToApiArray(m_AwbCtCurveArea, CtPointParameter);
            //save start and end index
            temp = BitConverter.GetBytes((UInt16)m_AwbCtStartIndex);
            Buffer.BlockCopy(temp, 0, apiParams1, 0, temp.Length);
            accLen += temp.Length;
            temp = BitConverter.GetBytes((UInt16)m_AwbCtEndIndex);
            Buffer.BlockCopy(temp, 0, apiParams1, accLen, temp.Length);
            accLen += temp.Length;
            //save CT curve parameter
            for (int i = 0; i < CtPointParameter.Length; i++)
            {
                // Each area value is narrowed to UInt16, so values must lie in 0..65535. Chart
                // coordinates of 0..240 fit.
                temp = BitConverter.GetBytes((UInt16)CtPointParameter[i]);
                Buffer.BlockCopy(temp, 0, apiParams1, accLen, (temp.Length));
                accLen += temp.Length;
            }
            #region Preapre WbCT Api data
            temp = BitConverter.GetBytes(API_WBCT);
            Buffer.BlockCopy(temp, 0, apiParams, 0, temp.Length);
            // accLen restarts here with an assignment, not +=, because it now tracks the outer
            // packet. The inner buffer was already filled to its 84 bytes.
            accLen = temp.Length;
            temp = BitConverter.GetBytes(nMaxRGainIFOR);
            Buffer.BlockCopy(temp, 0, apiParams, accLen, temp.Length);
            accLen += temp.Length;
            temp = BitConverter.GetBytes(nHwVersion);
            Buffer.BlockCopy(temp, 0, apiParams, accLen, temp.Length);
            accLen += temp.Length;
            Buffer.BlockCopy(apiParams1, 0, apiParams, accLen, apiParams1.Length);
            #endregion

            #region IQComm
            if (m_ConnectMode == CONNECT_MODE.USB)
            {
                res = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.SENSOR_API, apiParams, apiParams.Length);
            }
            else if (m_ConnectMode == CONNECT_MODE.UART)
            {
                res = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.SENSOR_API, apiParams, apiParams.Length);
            }
            else
            {
                res = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.SENSOR_API, apiParams, apiParams.Length);
            }
            // Only an explicit FAIL response is reported, via Invoke onto the form's thread;
            // success gives no feedback.
            if (res.ResCode == IQ_RESPONSE_CODE_E.FAIL)
            {
                try
                {
                    this.Invoke(new StringMethodHandler(ShowMessage), new object[] { "Write WBCTCaliAttr Error" });
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            #endregion
        }
        private void ShowMessage(string msg)
        {
            MessageBox.Show(msg, "Update Statistics", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        #endregion


        #region for calculate area count & ratio

        private int GetLightSourceIndex(Rectangle[] pAwbArea, int x, int y)
        {
            int nLs_Index = pAwbArea.Length;
            int k;
            int xM;
            int nTmp0;
            int nTmp1;
            int nTmp2;
            int nTmp3;

            int left0;
            int left1;
            int right0;
            int right1;


            for (int i = 0; i < pAwbArea.Length; i++)
            {
                left0 = pAwbArea[i].X;
                left1 = pAwbArea[i].Y;
                nTmp0 = left0;
                nTmp1 = pAwbArea[i].Y - pAwbArea[i].Height;

                right0 = pAwbArea[i].X + pAwbArea[i].Width;
                right1 = nTmp1;
                nTmp2 = right0;
                nTmp3 = left1;

                if (left0 == nTmp0)
                {
                    if (x < left0)
                    {
                        continue;
                    }
                }
                else if (left1 != nTmp1)
                {
                    k = ((nTmp0 - left0) * AWB_GAIN_BASE) / (nTmp1 - left1);
                    xM = (y - left1) * k / AWB_GAIN_BASE + left0;
                    if (x < xM)
                    {
                        continue;
                    }
                }

                if (right0 == nTmp2)
                {
                    if (x > right0)
                    {
                        continue;
                    }
                }
                else if (right1 != nTmp3)
                {
                    k = ((nTmp2 - right0) * AWB_GAIN_BASE) / (nTmp3 - right1);
                    xM = ((y - right1) * k) / AWB_GAIN_BASE + right0;
                    if (x > xM)
                    {
                        continue;
                    }
                }

                if ((y >= nTmp1) && (y <= left1))
                {
                    nLs_Index = i;
                    break;
                }
            }
            return nLs_Index;
        }

        /// <summary>
        /// Rebuilds m_pCTAreaCount from the ratio blocks. Each rectangle becomes four corners:
        /// X=100, Y=120, W=30, H=20 gives (100,120), (100,100), (130,100), (130,120), so Y is the
        /// upper edge. The tool's GetLightSourceIndex places each block with positive ratios by its
        /// (RG, BG) point.
        /// </summary>
        private void CalculateCTAreaCount()
        {
            int ctIdx = 0;
            // Clearing zeroes every field, LightSource included, so the indices are restored just
            // below.
            Array.Clear(m_pCTAreaCount, 0, m_pCTAreaCount.Length);
            AwbUtility.AwbAlgoLightArea[] lightCtArea = new AwbUtility.AwbAlgoLightArea[m_pCTAreaCount.Length];
            for (int i = 0; i < m_pCTAreaCount.Length; i++)
            {
                m_pCTAreaCount[i].LightSource = i;
            }
            for (int i = 0; i < m_AwbCtCurveArea.Length; i++)
            {
                lightCtArea[i] = new AwbUtility.AwbAlgoLightArea();
                lightCtArea[i].P0_X = (int)m_AwbCtCurveArea[i].X;
                lightCtArea[i].P0_Y = (int)m_AwbCtCurveArea[i].Y;
                lightCtArea[i].P1_X = lightCtArea[i].P0_X;
                lightCtArea[i].P1_Y = (int)(m_AwbCtCurveArea[i].Y - m_AwbCtCurveArea[i].Height);
                lightCtArea[i].P2_X = (int)(m_AwbCtCurveArea[i].X + m_AwbCtCurveArea[i].Width);
                lightCtArea[i].P2_Y = lightCtArea[i].P1_Y;
                lightCtArea[i].P3_X = lightCtArea[i].P2_X;
                lightCtArea[i].P3_Y = lightCtArea[i].P0_Y;
            }
            m_TotalCount = 0;
            for (int i = 0; i < m_sAwbCTStatis.Statis.Count; i++)
            {
                if ((m_sAwbCTStatis.Statis[i].RGratio > 0) && (m_sAwbCTStatis.Statis[i].BGratio > 0))
                {
                    ctIdx = m_AwbCTCurveTool.GetLightSourceIndex(lightCtArea, m_sAwbCTStatis.Statis[i].RGratio, m_sAwbCTStatis.Statis[i].BGratio);
                    // An index at or past the array's end means no area claimed the block. Such a
                    // block is not tallied to any area but still counts toward m_TotalCount.
                    if ( ctIdx < m_pCTAreaCount.Length)
                    {
                        m_pCTAreaCount[ctIdx].Count++;
                        m_pCTAreaCount[ctIdx].TotalR += (UInt32)m_sAwbCTStatis.Statis[i].R;
                        m_pCTAreaCount[ctIdx].TotalG += (UInt32)m_sAwbCTStatis.Statis[i].G;
                        m_pCTAreaCount[ctIdx].TotalB += (UInt32)m_sAwbCTStatis.Statis[i].B;
                        m_pCTAreaCount[ctIdx].TotalRG += (UInt32)m_sAwbCTStatis.Statis[i].RGratio;
                        m_pCTAreaCount[ctIdx].TotalBG += (UInt32)m_sAwbCTStatis.Statis[i].BGratio;
                    }
                    m_TotalCount++;
                }
            }

            // The means use integer division. An empty area gets 1 for each channel rather than 0.
            for (int i = 0; i < m_pCTAreaCount.Length; i++)
            {
                if (m_pCTAreaCount[i].Count > 0)
                {
                    m_pCTAreaCount[i].AvgR = m_pCTAreaCount[i].TotalR / (UInt32)m_pCTAreaCount[i].Count;
                    m_pCTAreaCount[i].AvgG = m_pCTAreaCount[i].TotalG / (UInt32)m_pCTAreaCount[i].Count;
                    m_pCTAreaCount[i].AvgB = m_pCTAreaCount[i].TotalB / (UInt32)m_pCTAreaCount[i].Count;
                }
                else
                {
                    m_pCTAreaCount[i].AvgR = 1;
                    m_pCTAreaCount[i].AvgG = 1;
                    m_pCTAreaCount[i].AvgB = 1;
                }
            }
        }

        private void CalculateColorTemp(int nLightFirst, int curRgain, int curBgain)
        {
            if (m_AwbCtCurveArea == null)
            {
                return;
            }
            AwbGain[] gainAwbArea = new AwbGain[m_AwbCtCurveArea.Length];
            int tmp1 = 0;
            int tmp2 = 0;
            int diff1 = 0;
            int diff = 0;
            int cCt = 0;
            int idx;

            for (int i = 0; i < m_AwbCtCurveArea.Length; i++)
            {
                gainAwbArea[i].RGain = (2 * 100 * AWB_GAIN_BASE) / (((int)m_AwbCtCurveArea[i].X * 2) + (int)m_AwbCtCurveArea[i].Width);
                gainAwbArea[i].BGain = (2 * 100 * AWB_GAIN_BASE) / (((int)m_AwbCtCurveArea[i].Y * 2) + (int)m_AwbCtCurveArea[i].Height);
            }
            if (nLightFirst <= 5)
            {
                for (idx = 0; idx < gainAwbArea.Length; idx++)
                {
                    if (curBgain <= gainAwbArea[idx].BGain)
                    {
                        break;
                    }
                }
                if (idx >= m_AwbCtColorTemp.Length)
                {
                    cCt = m_AwbCtColorTemp[m_AwbCtColorTemp.Length - 1];
                    return;
                }
                if (idx == 0)
                {
                    cCt = m_AwbCtColorTemp[0];
                    return;
                }
                tmp1 = gainAwbArea[idx].BGain - curBgain;
                tmp2 = gainAwbArea[idx].BGain - gainAwbArea[idx - 1].BGain;
                diff = m_AwbCtColorTemp[idx - 1] - m_AwbCtColorTemp[idx];
                if (tmp2 != 0)
                {
                    diff1 = ((tmp1 * diff) / tmp2);
                    cCt = m_AwbCtColorTemp[idx];
                    return;
                }
                else
                {
                    cCt = m_AwbCtColorTemp[idx];
                    return;
                }
            }
            else
            {
                for (idx = 0; idx < gainAwbArea.Length; idx++)
                {
                    if (curRgain >= gainAwbArea[idx].RGain)
                    {
                        break;
                    }
                }
                if (idx >= m_AwbCtColorTemp.Length)
                {
                    cCt = m_AwbCtColorTemp[m_AwbCtColorTemp.Length - 1];
                    return;
                }
                if (idx == 0)
                {
                    cCt = m_AwbCtColorTemp[0];
                    return;
                }
                tmp1 = curRgain - gainAwbArea[idx].RGain;
                tmp2 = gainAwbArea[idx - 1].RGain - gainAwbArea[idx].RGain;
                diff = m_AwbCtColorTemp[idx - 1] - m_AwbCtColorTemp[idx];
                diff1 = ((tmp1 * diff) / tmp2);
                cCt = m_AwbCtColorTemp[idx];
            }
        }
        /// <summary>
        /// Count-weighted mean kelvin of the first three entries of a Count-sorted array, so it
        /// needs at least three entries. Example: area 4 (5000 K) with 100 blocks and area 5 (4000
        /// K) with 50 give (500000+200000)/150 = 4666. It returns 0 when all three counts are zero.
        /// </summary>
        private int CalculateColorTempByWeight(AwbLightCount[] pLightCount)
        {
            int pCT;
            int tmpN = pLightCount[0].LightSource;
            int tmpM = pLightCount[1].LightSource;
            int tmpX = pLightCount[2].LightSource;
            int tmpCount = 0;
            int tmpCt = 0;
            if (pLightCount[0].Count > 0)
            {
                tmpCount += pLightCount[0].Count;
                tmpCt += m_AwbCtColorTemp[tmpN] * pLightCount[0].Count;
            }
            if (pLightCount[1].Count > 0)
            {
                tmpCount += pLightCount[1].Count;
                tmpCt += m_AwbCtColorTemp[tmpM] * pLightCount[1].Count;
            }
            if (pLightCount[2].Count > 0)
            {
                tmpCount += pLightCount[2].Count;
                tmpCt += m_AwbCtColorTemp[tmpX] * pLightCount[2].Count;
            }
            if (tmpCount > 0)
            {
                pCT = tmpCt / tmpCount;
            }
            else
            {
                pCT = 0;
            }
            return pCT;
        }

        private void GetAwbGainByAvgRatio(AwbLightCount[] pLightCount, Boolean bIncludeThird)
        {
            int RgainN;
            int BgainN;
            int RgainM;
            int BgainM;
            int RgainX;
            int BgainX;
            decimal RgainAvg;
            decimal BgainAvg;
            decimal NCount = (decimal)pLightCount[0].Count;
            decimal MCount = (decimal)pLightCount[1].Count;
            decimal XCount = (decimal)pLightCount[2].Count;
            decimal TotalCount = pLightCount[0].Count + pLightCount[1].Count;
            decimal temp;

            RgainN = (int)(((100 * NCount)* AWB_GAIN_BASE / pLightCount[0].TotalRG));
            BgainN = (int)(((100 * NCount)* AWB_GAIN_BASE / pLightCount[0].TotalBG));
            if ((pLightCount[1].TotalRG > 0) && (pLightCount[1].TotalBG>0))
            {
                RgainM = (int)(((100 * MCount)* AWB_GAIN_BASE / pLightCount[1].TotalRG));
                BgainM = (int)(((100 * MCount)* AWB_GAIN_BASE / pLightCount[1].TotalBG));
            }
            else
            {
                RgainM = RgainN;
                BgainM = BgainN;
            }
            RgainAvg = (NCount * (decimal)RgainN + MCount * (decimal)RgainM);
            BgainAvg = (NCount * (decimal)BgainN + MCount * (decimal)BgainM);
            RgainAvg = (RgainAvg / (decimal)TotalCount);
            BgainAvg = (BgainAvg / (decimal)TotalCount);
            
            if((bIncludeThird == true)&&(pLightCount[2].TotalRG > 0) && (pLightCount[2].TotalBG > 0))
            { 
                RgainX = (int)((100 * XCount)* AWB_GAIN_BASE / pLightCount[2].TotalRG);
                BgainX = (int)((100 * XCount)* AWB_GAIN_BASE / pLightCount[2].TotalBG);
                TotalCount = pLightCount[0].Count + pLightCount[1].Count + pLightCount[2].Count;
                temp = ((decimal)(pLightCount[0].Count + pLightCount[1].Count) * RgainAvg + (XCount * (decimal)RgainX));
                RgainAvg = (temp / (decimal)TotalCount);
                temp = ((decimal)(pLightCount[0].Count + pLightCount[1].Count) * BgainAvg + (XCount * (decimal)BgainX));
                BgainAvg = (temp / (decimal)TotalCount);
            }
        }

        /// <summary>
        /// Derives the displayed gains from the two, sometimes three, most populated areas in the
        /// active index range. Each area's gain is G/R and G/B in 1024 units, and the top two areas
        /// are mixed by count. Runs after CalculateCTAreaCount and after index changes, and leaves
        /// m_pCTAreaCount unchanged.
        /// </summary>
        private void CalculateAwbGain()
        {
            int Ropt=0;
            int Bopt=0;
            int Rg;
            int Bg;
            int Tmp;
            int N_T;
            int R_T;
            int B_T;
            int M_T;
            int X_T;
            int CalCT = 0;
            int totalCnt;
            bool bCalCompleted = false;
            UInt64 nTempN = 0;
            UInt64 nTempM = 0;
            UInt64 nTempR = 0;
            UInt64 nTempB = 0;
            Int64 nTempG = 0;

            int nTempNR = 0;
            int nTempNB = 0;
            int nTempMR = 0;
            int nTempMB = 0;
            int nTempXR = 0;
            int nTempXB = 0;

            AwbLightCount[] pTempLightCount = new AwbLightCount[m_pCTAreaCount.Length];

            if (m_TotalCount > 0)
            {
                // Works on a value copy, so zeroing counts outside the active range does not touch
                // m_pCTAreaCount. Those areas keep their totals but carry no weight.
                Array.Copy(m_pCTAreaCount, pTempLightCount, pTempLightCount.Length);
                for (int i = 0; i < pTempLightCount.Length; i++)
                {
                    if ((i < m_AwbCtStartIndex) || (i > m_AwbCtEndIndex))
                    {
                        pTempLightCount[i].Count = 0;
                    }
                }

                // Sorts in descending order of Count: entry 0 is the top area N, entry 1 the
                // runner-up M, entry 2 the third X. Entries with equal counts may end up in any
                // order.
                Array.Sort(pTempLightCount, (lightcount1, lightcount2) => 0 - lightcount1.Count.CompareTo(lightcount2.Count));
                totalCnt = pTempLightCount[0].Count + pTempLightCount[1].Count;
                N_T = pTempLightCount[0].LightSource;
                M_T = pTempLightCount[1].LightSource;
                X_T = pTempLightCount[2].LightSource;
                if (totalCnt > 0)
                {
                    // Half the count is added to each total for rounding. Example: Count 100,
                    // TotalR 12000, TotalG 15000 and TotalB 9000 give 15050*1024/12050 = 1278 and
                    // 15050*1024/9050 = 1702.
                    nTempN = pTempLightCount[0].TotalR + (UInt64)(pTempLightCount[0].Count / 2);

                    nTempG = pTempLightCount[0].TotalG + (pTempLightCount[0].Count / 2);
                    nTempB = pTempLightCount[0].TotalB + (UInt64)(pTempLightCount[0].Count / 2);
                    nTempNR = (int)((UInt64)(nTempG * AWB_GAIN_BASE) / nTempN);
                    nTempNB = (int)((UInt64)(nTempG * AWB_GAIN_BASE) / nTempB);
                    // An area with no red or blue total takes N's gains. Its weight is its count,
                    // which is 0 if it lay outside the active range.
                    if ((pTempLightCount[1].TotalR > 0) && (pTempLightCount[1].TotalB > 0))
                    {
                        nTempM = pTempLightCount[1].TotalR + (UInt64)(pTempLightCount[1].Count / 2);
                        nTempG = pTempLightCount[1].TotalG + (pTempLightCount[1].Count / 2);
                        nTempB = pTempLightCount[1].TotalB + (UInt64)(pTempLightCount[1].Count / 2);
                        nTempMR = (int)((UInt64)(nTempG * AWB_GAIN_BASE) / nTempM);
                        nTempMB = (int)((UInt64)(nTempG * AWB_GAIN_BASE) / nTempB);
                    }
                    else
                    {
                        nTempMR = nTempNR;
                        nTempMB = nTempNB;
                    }

                    // Count-weighted blend of N and M: 100 blocks at 1278 and 50 at 1200 give
                    // (127800+60000)/150 = 1252.
                    Ropt = ((pTempLightCount[0].Count * nTempNR) + (pTempLightCount[1].Count * nTempMR)) / totalCnt;
                    Bopt = ((pTempLightCount[0].Count * nTempNB) + (pTempLightCount[1].Count * nTempMB)) / totalCnt;
                    if ((pTempLightCount[2].TotalR > 0) && (pTempLightCount[2].TotalB > 0))
                    {
                        nTempR = pTempLightCount[2].TotalR + (UInt64)(pTempLightCount[2].Count / 2);
                        nTempG = pTempLightCount[2].TotalG + (pTempLightCount[2].Count / 2);
                        nTempB = pTempLightCount[2].TotalB + (UInt64)(pTempLightCount[2].Count / 2);
                        nTempXR = (int)((UInt64)(nTempG * AWB_GAIN_BASE) / nTempR);
                        nTempXB = (int)((UInt64)(nTempG * AWB_GAIN_BASE) / nTempB);
                        totalCnt = pTempLightCount[0].Count + pTempLightCount[1].Count + pTempLightCount[2].Count;
                        R_T = pTempLightCount[0].Count + pTempLightCount[1].Count;
                        B_T = (pTempLightCount[2].Count);

                        {
                            // X is blended in only when its count exceeds 20% of M's and N lies
                            // between M and X by index. For example, N=5, M=4 and X=6 with 30
                            // versus 100 blocks gives Tmp = 30, so X joins, its count weighed
                            // against the combined N and M count.
                            if(pTempLightCount[1].Count > 0)
                            { 
                                Tmp =pTempLightCount[2].Count * 100/ pTempLightCount[1].Count;
                            }
                            else
                            {
                                Tmp = 0;
                            }
                            if (Tmp > 20)
                            {
                                if(((X_T == (N_T + 1))&& (M_T == N_T - 1))||((X_T == (N_T - 1))&&( M_T == N_T + 1)))
                                { 
                                Ropt = ((R_T * Ropt) + (B_T * nTempXR)) / totalCnt;
                                Bopt = ((R_T * Bopt) + (B_T * nTempXB)) / totalCnt;
                                }

                            }
                        }
                    }

                    Rg = Ropt;
                    Bg = Bopt;
                    bCalCompleted = true;
                    CalCT = CalculateColorTempByWeight(pTempLightCount);
                    // The labels show raw 1024-based values, so 1252 is a gain of about 1.22.
                    lbFinalAwbGain.Text = "RGain: " + Rg + "  BGain: " + Bg;
                    lbColorTemp.Text = "CT: " + CalCT;
                }
            }
            // Dashes appear when no block had positive ratios or the active range held no counted
            // blocks.
            if (bCalCompleted == false)
            {
                lbFinalAwbGain.Text = "RGain: --" + "  BGain: --";
                lbColorTemp.Text = "CT: --";
            }
        }
        #endregion

        #region Window UI Event
        /// <summary>
        /// Lets only digits, '.', backspace, '+' and '-' reach the editing box; setting e.Handled
        /// to true swallows any other key.
        /// </summary>
        private void dataGridViewTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            //只允许输入数字
            int ch = e.KeyChar;
            if(((ch>= 48)&&(ch<=  57))|| (ch ==46) || (ch == 8)||(ch ==43)|| ch ==45)
                {
                e.Handled = false;
                return;
            }
            else
            { 
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Attaches the key filter each time a cell editor appears.
        /// </summary>
        private void dgvCTAreaParam_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ((DataGridViewTextBoxEditingControl)e.Control).KeyPress += new KeyPressEventHandler(dataGridViewTextBox_KeyPress);
            e.Control.KeyPress += new KeyPressEventHandler(dataGridViewTextBox_KeyPress);
        }
        private void btnConnectDialog_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads raw statistics from a CSV written by SaveStatisticsToFile. The first line must
        /// contain Rsample, and each following non-empty row needs R,G,B,blk_x,blk_y, with extra
        /// fields ignored. Width and Height come from the spread of blk_x and blk_y, so 0..127
        /// gives 128. Rows must be in row-major order because the positions are not used to place
        /// blocks.
        /// </summary>
        private string GetAwbStatisFromFile(string strFileName, AwbStatisRGB sAwbStatis)
        {
            string[] splitRow;
            string strMsg = "";
            int i = 0;
            int nR;
            int nG;
            int nB;
            int nW = 0;
            int nH = 0;
            int nMaxW = 0;
            // The minima start at 1024 so any real block index replaces them. With no data rows,
            // Width and Height come out as 0-1024+1 = -1023 and the list is empty.
            int nMinW = AWB_GAIN_BASE;
            int nMaxH = 0;
            int nMinH = AWB_GAIN_BASE;

            sAwbStatis.Statis.Clear();
            if (strFileName.Equals(""))
            {
                return "File name error!";
            }
            try
            {
                using (FileStream msCT = File.Open(strFileName, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader srTemp = new StreamReader(msCT))
                    {
                        if (srTemp.ReadLine().Contains("Rsample") == true)
                        {
                            while (!srTemp.EndOfStream)
                            {
                                splitRow = srTemp.ReadLine().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (splitRow.Length > 4)
                                {
                                    try
                                    {
                                        nR = Convert.ToInt32(splitRow[0]);
                                        nG = Convert.ToInt32(splitRow[1]);
                                        nB = Convert.ToInt32(splitRow[2]);
                                        sAwbStatis.Statis.Add(new AwbStatisColor(nR, nG, nB));
                                        nW = Convert.ToInt32(splitRow[3]);
                                        nH = Convert.ToInt32(splitRow[4]);
                                        if (nW > nMaxW)
                                        {
                                            nMaxW = nW;
                                        }
                                        if (nW < nMinW)
                                        {
                                            nMinW = nW;
                                        }
                                        if (nH > nMaxH)
                                        {
                                            nMaxH = nH;
                                        }
                                        if (nH < nMinH)
                                        {
                                            nMinH = nH;
                                        }
                                    }
                                    catch
                                    {
                                        // The reported line counts data rows from 0, not counting
                                        // the header.
                                        strMsg = "Awb statistics file error!" + Environment.NewLine + "in line : " + i;
                                        break;
                                    }
                                }
                                else if (splitRow.Length > 0)
                                {
                                    // A row needs all five fields.
                                    strMsg = "Awb statistics file error!" + Environment.NewLine + "in line : " + i;
                                    break;
                                }
                                i++;
                            }
                        }
                        else
                        {
                            strMsg = "Awb statistics file format error!";
                        }
                    }
                }
            }
            catch
            {
                strMsg = "Open file error!";
            }
            // Width and Height are set even after an error, so callers proceed only on an empty
            // message.
            sAwbStatis.Width = (nMaxW - nMinW) + 1;
            sAwbStatis.Height = (nMaxH - nMinH) + 1;
            return strMsg;
        }

        /// <summary>
        /// Writes raw blocks row by row under the header GetAwbStatisFromFile checks for, with
        /// channels zero-padded to three digits, such as 080. The space before the comma after B is
        /// accepted on reload, because Convert.ToInt32 allows trailing white space.
        /// </summary>
        private string SaveStatisticsToFile(AwbStatisRGB sAwbStatis, string strFileName)
        {
            string sRow = "";
            string strErr = "";

            int nPointIdx = 0;
            try
            {
                using (FileStream msTemp = File.Open(strFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter swTemp = new StreamWriter(msTemp))
                    {
                        sRow = "Rsample,Gsample,Bsample,blk_x,blk_y";
                        swTemp.WriteLine(sRow);
                        nPointIdx = 0;
                        for (int y = 0; y < sAwbStatis.Height; y++)
                        {
                            for (int x = 0; x < sAwbStatis.Width; x++)
                            {
                                sRow = sAwbStatis.Statis[nPointIdx].R.ToString("D3") + "," + sAwbStatis.Statis[nPointIdx].G.ToString("D3") + "," + sAwbStatis.Statis[nPointIdx].B.ToString("D3") + " ," + x + "," + y;
                                swTemp.WriteLine(sRow);
                                nPointIdx++;
                            }
                        }
                    }
                }
            }
            catch (Exception errMsg)
            {
                strErr = "Save " + strFileName + " Error!" + Environment.NewLine + errMsg.Message.ToString();
            }
            return strErr;
        }

        /// <summary>
        /// Companion file of ratio blocks over the subsampled grid, 64x90 by default. Its header
        /// lacks Rsample, so GetAwbStatisFromFile rejects it.
        /// </summary>
        private string SaveCTStatisticsToFile(AwbStatisCT sAwbStatis, string strFileName)
        {
            string sRow = "";
            string strErr = "";

            int nPointIdx = 0;
            try
            {
                using (FileStream msTemp = File.Open(strFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter swTemp = new StreamWriter(msTemp))
                    {
                        sRow = "RG,BG,blk_x,blk_y";
                        swTemp.WriteLine(sRow);
                        nPointIdx = 0;
                        for (int y = 0; y < sAwbStatis.Height; y++)
                        {
                            for (int x = 0; x < sAwbStatis.Width; x++)
                            {
                                sRow = sAwbStatis.Statis[nPointIdx].RGratio + "," + sAwbStatis.Statis[nPointIdx].BGratio + " ," + x + "," + y;
                                swTemp.WriteLine(sRow);
                                nPointIdx++;
                            }
                        }
                    }
                }
            }
            catch (Exception errMsg)
            {
                strErr = "Save " + strFileName + " Error!" + Environment.NewLine + errMsg.Message.ToString();
            }
            return strErr;
        }

        /// <summary>
        /// Saves the raw grid under the chosen name and the ratio grid next to it under the same
        /// name with the extension .csv2.
        /// </summary>
        private void btnSaveStatis_Click(object sender, EventArgs e)
        {
            string strErr;
            strErr = "";
            SaveFileDialog dlgSaveFile = new SaveFileDialog();
            dlgSaveFile.Filter = "Statistics file (*.csv)|*.csv";
            dlgSaveFile.Title = "Save AWB Statistics File";
            if (dlgSaveFile.ShowDialog() == DialogResult.OK)
            {
                if (dlgSaveFile.FileName != "")
                {
                    strErr = SaveStatisticsToFile(m_sAwbImageStatis, dlgSaveFile.FileName);
                    // The second file takes the extension ".csv2": "run.csv" becomes "run.csv2".
                    // Both files' errors are reported.
                    strErr += SaveCTStatisticsToFile(m_sAwbCTStatis, Path.ChangeExtension(dlgSaveFile.FileName, ".csv2"));
                }
            }
            // A cancelled dialog leaves FileName and strErr empty, so no message appears.
            if ((!strErr.Equals("")) && (dlgSaveFile.FileName != ""))
            {
                MessageBox.Show(strErr, "Save AWB Statistics File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void btnSaveAwbParams_Click(object sender, EventArgs e)
        {
            SaveAwbParamsToFile();
        }
        /// <summary>
        /// Reads a .lut written by SaveWBCTForAPI: ten lines, taking the first four comma fields of
        /// each, into 40 values. Fewer lines leave null slots and more lines overrun the array.
        /// Either way the exception is caught and returned as the message, as are blank lines and
        /// non-numeric fields.
        /// </summary>
        private string GetAwbParamsFromFile(string strFileName)
        {
            string strErr;
            int[] Params = new int[AWB_CT_API_POINT_NUM * AWB_CT_NUM];
            strErr = "";
            try
            {
                String line;
                String[] lines;
                String[] allLines = new String[AWB_CT_API_POINT_NUM * AWB_CT_NUM];
                int inx = 0;
                int cycle = 4;
                using (StreamReader sr = new StreamReader(strFileName))
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        lines = line.Trim().Split(',');
                        allLines[inx + 0] = lines[0];
                        allLines[inx + 1] = lines[1];
                        allLines[inx + 2] = lines[2];
                        allLines[inx + 3] = lines[3];
                        inx = inx + cycle;
                    }
                }
                for (int i = 0; i < allLines.Length; i++)
                {
                    int temp = int.Parse(allLines[i]);
                    Params[i] = temp;
                }
                // Same entry point as the camera's area reply. The current start and end indices
                // go with the values, since the file holds none.
                strErr = m_AwbCTCurveTool.SetCTParamAPIFormat(m_AwbCtStartIndex, m_AwbCtEndIndex, Params);
            }
            catch (Exception errMsg)
            {
                strErr = "Load file error!" + Environment.NewLine + errMsg.ToString();
            }
            return strErr;
        }

        private string GetAwbParamsFromIQFile(string strFileName)
        {
            string strErr;
            CfgUtil file = new CfgUtil();
            strErr = "";
            try
            {
                file.OpenCfgFile(strFileName);
                int[] ct;
                int[] start;
                int[] end;
                file.Get1DArrayByTag("AWB_LIGHT_CT", out ct);
                file.Get1DArrayByTag("AWB_LIGHT_START", out start);
                file.Get1DArrayByTag("AWB_LIGHT_END", out end);
                if ((null != ct) && (null != start) && (null != end))
                {
                    Int64[] CtPointParam = new Int64[ct.Length];
                    for (int i = 0; i < ct.Length; i++)
                    {
                        CtPointParam[i] = ct[i];
                    }
                    m_AwbCtStartIndex = start[0];
                    m_AwbCtEndIndex = end[0];
                    if (null != CtPointParam)
                    {
                        strErr = m_AwbCTCurveTool.SetCTParamDbgFormat(m_AwbCtStartIndex, m_AwbCtEndIndex, CtPointParam);
                    }
                }
                else
                {
                    strErr = "Load parameters error!!";
                }
            }
            catch (Exception errMsg)
            {
                strErr = "Load file error!" + Environment.NewLine + errMsg.ToString();
            }
            return strErr;
        }
        /// <summary>
        /// On success only the curve is redrawn, with false, since the statistics are unchanged.
        /// </summary>
        private void btnLoadAwbParams_Click(object sender, EventArgs e)
        {
            string strErr;
            strErr = "";
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "data file (*.lut)|*.lut";
            fileDialog.Title = "Load IQ File";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                strErr = GetAwbParamsFromFile(fileDialog.FileName);
                if (strErr.Equals(""))
                {
                    UpdateAwbCtStatisInfo(false);
                    return;
                }
                else
                {
                    MessageBox.Show(strErr, "Load AWB Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


            }
        }

        /// <summary>
        /// Keeps the index pair ordered by raising EndIdx's minimum. Only the active boundary and
        /// the gain need redrawing, because per-area counts do not depend on the range.
        /// </summary>
        private void nudCTStartIdx_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUpdating == true)
            {
                return;
            }
            m_AwbCtStartIndex = (int)nudCTStartIdx.Value;
            m_AwbCTCurveTool.SetCTStartEndIdx(m_AwbCtStartIndex, m_AwbCtEndIndex);
            nudCTEndIdx.Minimum = m_AwbCtStartIndex;
            CTChart_DrawLightActiveOuter();
            CalculateAwbGain();
        }

        /// <summary>
        /// Mirror of the start handler: lowers StartIdx's maximum so the start index cannot pass
        /// the new end.
        /// </summary>
        private void nudCTEndIdx_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUpdating == true)
            {
                return;
            }
            m_AwbCtEndIndex = (int)nudCTEndIdx.Value;
            m_AwbCTCurveTool.SetCTStartEndIdx(m_AwbCtStartIndex, m_AwbCtEndIndex);
            nudCTStartIdx.Maximum = m_AwbCtEndIndex;
            CTChart_DrawLightActiveOuter();
            CalculateAwbGain();
        }

        /// <summary>
        /// Sends the current indices and rectangles to the camera through the IQComm queue.
        /// </summary>
        private void btnApplyToCamera_Click(object sender, EventArgs e)
        {
            #region update task via IQComm Queue
            m_IQComm.updateTaskQueue(ApplyAwbCTInfoToAPI, null);
            #endregion
        }

        #endregion

        /// <summary>
        /// Replaces the raw statistics from a CSV and rebuilds everything. On error the message is
        /// shown and nothing is redrawn, though the list may already be partly filled.
        /// </summary>
        private void btnLoadStatis_Click(object sender, EventArgs e)
        {
            string strErr;
            strErr = "";
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "AWB Statistics file (*.csv) | *.csv|All files (*.*)|*.*";
            fileDialog.Title = "Load AWB Statistics Data";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                strErr = this.GetAwbStatisFromFile(fileDialog.FileName, this.m_sAwbImageStatis);
                if (strErr.Equals(""))
                {
                    UpdateAwbCtStatisInfo(true);
                    return;
                }
                MessageBox.Show(strErr, "Load AWB Statistics Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
