/*
 * Loads a source and a target image, lets the user drag a frame on each to place twelve gray
 * patches, and builds a 256-entry gamma table that maps source levels to target levels. Mouse-up
 * on either picture turns the frame into patch rectangles in full-bitmap pixels, then fills that
 * side's Y histogram and per-patch color values and redraws its histogram chart. The Match button
 * reads those results and works in one of two modes. In CDF mode it matches the two cumulative
 * histograms; in patch mode it pairs the patches' G values. Either way it fits a spline or
 * exponential curve, plots it and stores the scaled table in m_pFitGamma, which Save writes out.
 * Raw files are decoded with settings held in user settings and edited through the Raw Setting
 * menu.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO; //file.
using System.Diagnostics;
using IspUtility;

namespace GammaFitting
{
    public partial class FormGammaFitting : System.Windows.Forms.Form
    {
        /// <summary>
        /// Entries in the gamma table and the CDF arrays; the CDF matching, the anchor sampling in
        /// steps of 64 and the chart x axes all assume 256 levels.
        /// </summary>
        private const int GMA_TABLE_LENGTH = 256;
        /// <summary>
        /// Histogram bins per channel; it sizes m_histSource, m_histTarget and the match tables.
        /// </summary>
        private const int HIST_TOTAL_LEVEL = 256;
        /// <summary>
        /// The Load handler resizes both picture boxes to 640 by 360, so each opened image is
        /// shrunk to fit inside that area.
        /// </summary>
        private const int DISP_SIZE_W = 640;
        private const int DISP_SIZE_H = 360;
        /// <summary>
        /// Number of patch rectangles laid out by Draw_OecfROI and of entries in each patch-value
        /// array.
        /// </summary>
        private const int OECF_ROI_NUM = 12;

        /// <summary>
        /// Filled on mouse-up over each picture; btnMatchGamma_Click returns early until both
        /// report a positive pixel count.
        /// </summary>
        private ImHistogram m_histSource = new ImHistogram(HIST_TOTAL_LEVEL);
        private ImHistogram m_histTarget = new ImHistogram(HIST_TOTAL_LEVEL);

        /// <summary>
        /// Full-resolution bitmaps as loaded; the picture boxes show scaled copies, so patch
        /// rectangles are mapped back to these sizes before analysis.
        /// </summary>
        private Bitmap m_bmpSource = null;
        private Bitmap m_bmpTarget = null;
        private HistogramInfo m_histSourceInfo = new HistogramInfo();
        private HistogramInfo m_histTargetInfo = new HistogramInfo();

        /// <summary>
        /// Cumulative histograms whose arrays are allocated in the Load handler; as struct fields
        /// they are passed by ref so the CDF methods write into these same arrays.
        /// </summary>
        private HistCDF m_cdfSource;
        private HistCDF m_cdfTarget;

        /// <summary>
        /// Per-level match results sized in the Load handler; only the R array is written, holding
        /// the CDF-matched target level for each source level.
        /// </summary>
        private int[] m_pMatchGammaY = null;
        private int[] m_pMatchGammaR = null;
        private int[] m_pMatchGammaG = null;
        private int[] m_pMatchGammaB = null;

        /// <summary>
        /// Per-patch color values from the last selection on each image; entry n belongs to
        /// rectangle n in m_rectSource or m_rectTarget.
        /// </summary>
        private YRGB_Color[] pPatchValueSource = new YRGB_Color[OECF_ROI_NUM];
        private YRGB_Color[] pPatchValueTarget = new YRGB_Color[OECF_ROI_NUM];

        /// <summary>
        /// Patch rectangles in full-bitmap pixel coordinates, rewritten by Draw_OecfROI on every
        /// drag step.
        /// </summary>
        private Rectangle[] m_rectSource = new Rectangle[OECF_ROI_NUM];
        private Rectangle[] m_rectTarget = new Rectangle[OECF_ROI_NUM];

        /// <summary>
        /// Running totals of the histograms divided by the pixel count, one Decimal per level in
        /// the range 0 to 1.
        /// </summary>
        public struct HistCDF
        {
            public int TotalPixels;
            public Decimal[] pCdfY;
            public Decimal[] pCdfR;
            public Decimal[] pCdfG;
            public Decimal[] pCdfB;   
        };

        /// <summary>
        /// The drag flag and both corner points are shared by the source and the target picture, so
        /// only one selection can be in progress at a time.
        /// </summary>
        private bool m_bSelectsDown = false;
        private const string GAMMA_FITTING_FORM_NAME = "PrilaVo - Gamma Fitting";
        private Point m_ptSelectP0 = System.Drawing.Point.Empty;
        private Point m_ptSelectP1 = System.Drawing.Point.Empty;
        /// <summary>
        /// Table written by Save: the fitted curve sampled at each input level and scaled from 8
        /// bits to m_GammaYbits output bits.
        /// </summary>
        private int[] m_pFitGamma = new int[GMA_TABLE_LENGTH];
        /// <summary>
        /// With 8 input and 10 output bits, CalculateFitGamma multiplies curve values by 2 to the
        /// power 2, which is 4.
        /// </summary>
        private int m_GammaXbits = 8;
        private int m_GammaYbits = 10;

        //=======================
        private const string IMAGE_BMP_EXT = "*.bmp;*.gif;*.jpg;*.jpeg;*.exif;*.png;*.tiff";
        /// <summary>
        /// These pattern strings serve both the open-dialog filter and the extension tests in
        /// OpenSelectImage, which use substring search.
        /// </summary>
        private const string IMAGE_PPM_EXT = "*.ppm";
        private const string IMAGE_RAW_EXT = "*.raw;*.yuv;*.dat;*.bin";
        /// <summary>
        /// Raw decoding parameters, replaced from user settings in the constructor and changed by
        /// the Raw Setting dialog; OpenSelectImage passes them to RawImage for files that are
        /// neither PPM nor standard bitmaps.
        /// </summary>
        public RAW_FORMAT  gRawType = RAW_FORMAT.RAW_BAYER_RGGB;   //RAW form.
        public int  gRawWidth = 4176;        //RAW_Width
        public int  gRawHeight = 3088;        //RAW_Height
        public int  gRawBitWidth = 10;     //RAW Bit Width 10,12,14,16,20,24
        public int  gRawOBvalue = 64;       //RAW OB Value
        public int  gRawOBratio = 1024;      //RAW OB ratio
        private int gRawRgain = 1024;            //RAW R gain
        private int gRawBgain = 1024;            //RAW B gain

        public string grawFileName = "";

        /// <summary>
        /// Raw image and bitmap that the Raw Setting handler decodes again with new settings when
        /// gRawImage is not null.
        /// </summary>
        private RawImage gRawImage = null;
        private Bitmap gbmpImage = null;

        public FormShowImage   gfmShowImage;         //Show Image form
        private int gZoomRatio = 100;


        //--------------------------------
        public FormGammaFitting()
        {
            InitializeComponent();
            this.Text = GAMMA_FITTING_FORM_NAME;
            // The raw settings saved by the last Raw Setting apply again.
            this.gRawType = (RAW_FORMAT)GammaFitting.Properties.Settings.Default.RawType;
            this.gRawBitWidth = GammaFitting.Properties.Settings.Default.RawBitWidth;
            this.gRawWidth = GammaFitting.Properties.Settings.Default.RawWidth;
            this.gRawHeight = GammaFitting.Properties.Settings.Default.RawHeight;
            this.gRawOBvalue = GammaFitting.Properties.Settings.Default.RawOB;
            this.gRawOBratio = GammaFitting.Properties.Settings.Default.RawOBratio;
            this.gRawRgain = GammaFitting.Properties.Settings.Default.RawRgain;
            this.gRawBgain = GammaFitting.Properties.Settings.Default.RawBgain;
        }

       

        /// <summary>
        /// Allocates every CDF and match array before any handler can use them, and builds the
        /// chart series that the draw methods later address by index.
        /// </summary>
        private void FormMatchTarget_Load_1(object sender, EventArgs e)
        {
            m_cdfSource.pCdfY = new Decimal[GMA_TABLE_LENGTH];
            m_cdfSource.pCdfR = new Decimal[GMA_TABLE_LENGTH];
            m_cdfSource.pCdfG = new Decimal[GMA_TABLE_LENGTH];
            m_cdfSource.pCdfB = new Decimal[GMA_TABLE_LENGTH];

            m_cdfTarget.pCdfY = new Decimal[GMA_TABLE_LENGTH];
            m_cdfTarget.pCdfR = new Decimal[GMA_TABLE_LENGTH];
            m_cdfTarget.pCdfG = new Decimal[GMA_TABLE_LENGTH];
            m_cdfTarget.pCdfB = new Decimal[GMA_TABLE_LENGTH];

            m_pMatchGammaY = new int[HIST_TOTAL_LEVEL];
            m_pMatchGammaR = new int[HIST_TOTAL_LEVEL];
            m_pMatchGammaG = new int[HIST_TOTAL_LEVEL];
            m_pMatchGammaB = new int[HIST_TOTAL_LEVEL];

            InitHistogramChart(chartSourceHist);
            InitHistogramChart(chartTargetHist);
            InitMatchGammaChart();

          
    
            // Fixes the box OpenImage scales each image into; the panels are smaller than 640 by
            // 360 and scroll to show the rest.
            picSource.Size = new Size(DISP_SIZE_W, DISP_SIZE_H);  
            picTarget.Size = new Size(DISP_SIZE_W, DISP_SIZE_H);  


        }

        //==============================
        //==============================

        private string OpenImage(ref PictureBox picShowBox, ref Bitmap bmpImage)
        {
            // Asks OpenSelectImage for a bitmap, then shows a copy scaled to fit the picture box
            // with its aspect ratio kept; returns an empty string on success. The display step
            // runs whatever bmpImage holds afterwards: on cancel, the previous bitmap, if any, is
            // shown again and the open-failure text is still returned.
            string   strErr = "";

            int iTarW,iTarH,iRaWDispS,iRaHDispS,iTarRation;
            string strFile="";

            strErr = OpenSelectImage(ref strFile, ref bmpImage);

            
            try
            {
                

                if (bmpImage.Width > 0 && bmpImage.Height > 0 && picShowBox.Width > 0 && picShowBox.Height > 0)
                {

                    // Width and height ratios in steps of 1/1024; the smaller one wins so the
                    // whole image fits. For a 1920 by 1080 image in a 640 by 360 box both are 341,
                    // which gives a 639 by 359 copy.
                    iRaWDispS = (picShowBox.Width * 1024) / bmpImage.Width;
                    iRaHDispS = (picShowBox.Height * 1024) / bmpImage.Height;

                    if (iRaWDispS > iRaHDispS) iTarRation = iRaHDispS;
                    else iTarRation = iRaWDispS;

                    iTarW = (bmpImage.Width * iTarRation) / 1024;
                    iTarH = (bmpImage.Height * iTarRation) / 1024;

                    Bitmap bmpTarget = new Bitmap(iTarW, iTarH);
                    using (Graphics g = Graphics.FromImage(bmpTarget))
                    {

                        // Nearest-neighbor copies existing pixel values instead of blending
                        // neighbors.
                        g.InterpolationMode = InterpolationMode.NearestNeighbor; // for quality

                        g.DrawImage(
                            bmpImage,
                            new Rectangle(0, 0, iTarW, iTarH),
                            new Rectangle(0, 0, bmpImage.Width, bmpImage.Height),
                            GraphicsUnit.Pixel);
                    }
                    // The box now holds the scaled copy; the mouse code compares its size with the
                    // full bitmap to convert coordinates.
                    picShowBox.Image = bmpTarget;
                    picShowBox.Refresh();
 


                }
                else
                {
                    strErr = "Show Image Fail !!";
                }




            }
            catch (Exception ex)
            {
                strErr = "Show Image Error !!" + Environment.NewLine + ex.ToString();
            }

            return strErr;
        }


        //--------------------------------
        private void btnOpenSource_Click(object sender, EventArgs e)
        {
            string strResult = "";
            try
            {
                // Loads into m_bmpSource and the source picture; a non-empty result is not shown
                // to the user.
                strResult = OpenImage(ref this.picSource, ref m_bmpSource);
                if (strResult.Equals(""))
                {

                }
            }
            catch
            {
                Console.WriteLine("select image");
            }


        }

        //--------------------------------
        private void btnOpenTarget_Click(object sender, EventArgs e)
        {

            string strResult = "";
            try
            {

                // Loads into m_bmpTarget and the target picture; a non-empty result is not shown
                // to the user.
                strResult = OpenImage(ref this.picTarget, ref m_bmpTarget);

                if (strResult.Equals(""))
                {

                }

            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        //============================================
        //============================================



        public void InitHistogramChart(System.Windows.Forms.DataVisualization.Charting.Chart chartCurve)
        {
            // Replaces every series with one column series of 256 zero points, so the draw methods
            // can clear and refill series 0; the 0 to 255 y range is only a start, since
            // DrawHistogramChart resets the maximum.
            int i = 0, length = 0;

            chartCurve.ChartAreas[0].AxisX.Interval = 32;

            chartCurve.ChartAreas[0].AxisY.Maximum = 255;
            chartCurve.ChartAreas[0].AxisY.Minimum = 0;
            chartCurve.ChartAreas[0].AxisY.LabelStyle.Format = "D";


            System.Windows.Forms.DataVisualization.Charting.Series seriesY;
            seriesY = new System.Windows.Forms.DataVisualization.Charting.Series("Y", GMA_TABLE_LENGTH - 1);

            seriesY.Color = System.Drawing.Color.DarkOrange;
            seriesY.Font = new System.Drawing.Font("Times New Roman", 10, FontStyle.Regular);
            seriesY.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;


            chartCurve.Series.Clear();
            length = HIST_TOTAL_LEVEL;
            for (i = 0; i < length; i++)
            {
                seriesY.Points.AddXY((Double)i, (Double)0);
            }

            chartCurve.Series.Add(seriesY);

            // Docks the legend at the top of the plot area named ChartArea1 from the designer.
            chartCurve.Legends[0].DockedToChartArea = "ChartArea1";
            chartCurve.Legends[0].Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Top;

        }


        public void InitMatchGammaChart()
        {
            // Builds four line series in a fixed order that the draw methods rely on: 0 Gamma for
            // the CDF match table, 1 CDF_Orig, 2 CDF_Ref and 3 FitGMA. Both axes run over table
            // levels in steps of 16.
            System.Windows.Forms.DataVisualization.Charting.Chart chartCurve = this.chartMatchGamma;

            int i = 0, length = 0;


            chartCurve.ChartAreas[0].AxisX.Interval = 16;
            chartCurve.ChartAreas[0].AxisX.Minimum = 0;

            chartCurve.ChartAreas[0].AxisY.Maximum = GMA_TABLE_LENGTH;
            chartCurve.ChartAreas[0].AxisY.Minimum = 0;
            chartCurve.ChartAreas[0].AxisY.Interval = 16;

            System.Windows.Forms.DataVisualization.Charting.Series seriesY;
            seriesY = new System.Windows.Forms.DataVisualization.Charting.Series("Gamma", GMA_TABLE_LENGTH - 1);
            System.Windows.Forms.DataVisualization.Charting.Series seriesCdfOrig;
            seriesCdfOrig = new System.Windows.Forms.DataVisualization.Charting.Series("CDF_Orig", GMA_TABLE_LENGTH - 1);
            System.Windows.Forms.DataVisualization.Charting.Series seriesCdfRef;
            seriesCdfRef = new System.Windows.Forms.DataVisualization.Charting.Series("CDF_Ref", GMA_TABLE_LENGTH - 1);
            System.Windows.Forms.DataVisualization.Charting.Series seriesFitGma;
            seriesFitGma = new System.Windows.Forms.DataVisualization.Charting.Series("FitGMA", GMA_TABLE_LENGTH - 1);

            seriesY.Color = System.Drawing.Color.Purple;
            seriesCdfOrig.Color = System.Drawing.Color.Green;
            seriesCdfRef.Color = System.Drawing.Color.Blue;
            seriesFitGma.Color = System.Drawing.Color.Red;


            seriesY.Font = new System.Drawing.Font("Times New Roman", 10, FontStyle.Regular);
            seriesCdfOrig.Font = new System.Drawing.Font("Times New Roman", 10, FontStyle.Regular);
            seriesCdfRef.Font = new System.Drawing.Font("Times New Roman", 10, FontStyle.Regular);
            seriesFitGma.Font = new System.Drawing.Font("Times New Roman", 10, FontStyle.Regular);


            seriesY.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesCdfOrig.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            seriesCdfRef.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            
            seriesFitGma.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            // The thicker line keeps the fitted curve visible over the other three.
            seriesFitGma.BorderWidth = 2;

            chartCurve.Series.Clear();
            length = GMA_TABLE_LENGTH;
            for (i = 0; i < length; i++)
            {
                // Zero placeholders give every series 256 points until the first match run.
                seriesY.Points.AddXY((Double)i, (Double)0);
                seriesCdfOrig.Points.AddXY((Double)i, (Double)0);
                seriesCdfRef.Points.AddXY((Double)i, (Double)0);
                seriesFitGma.Points.AddXY((Double)i, (Double)0);

            }

            chartCurve.Series.Add(seriesY);
            chartCurve.Series.Add(seriesCdfOrig);
            chartCurve.Series.Add(seriesCdfRef);
            chartCurve.Series.Add(seriesFitGma);

            chartCurve.Legends[0].DockedToChartArea = "ChartArea1";
            chartCurve.Legends[0].Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Left;


        }

        public void DrawMatchGammaCurve(ref int[] ptCurveY)
        {
            int i = 0, length = 0;
            // Clears every series, not only series 0, so it has to be called before the CDF and
            // fit curves are drawn.
            for (int t = 0; t < chartMatchGamma.Series.Count; t++)
            {
                this.chartMatchGamma.Series[t].Points.Clear();
            }

            length = ptCurveY.Length;
            for (i = 0; i < length; i++)
            {
                // Plots each source level against its matched target level.
                this.chartMatchGamma.Series[0].Points.AddXY(i, (Double)ptCurveY[i]);
            }
        }

        public void DrawMatchCDFCurve(ref HistCDF cdfOrigCurve, ref HistCDF cdfRefCurve) 
        {
            // Plots only the Y CDFs, scaled from 0..1 to the 0..255 axis; a CDF value of 0.5 lands
            // at 127.5.
            int i = 0, length = 0;
            // Returns without drawing if the chart lacks the two CDF series.
            if (chartMatchGamma.Series.Count < 3)
            {
                return;
            }
            this.chartMatchGamma.Series[1].Points.Clear();
            this.chartMatchGamma.Series[2].Points.Clear();
                
            length = cdfOrigCurve.pCdfY.Length;
            for (i = 0; i < length; i++)
            {
                this.chartMatchGamma.Series[1].Points.AddXY(i, cdfOrigCurve.pCdfY[i] * (GMA_TABLE_LENGTH - 1));
                this.chartMatchGamma.Series[2].Points.AddXY(i, cdfRefCurve.pCdfY[i] * (GMA_TABLE_LENGTH - 1));
            }

        }

        public void DrawFitGammaCurve(ref float[] Xarray, ref float[] Yarray)
        {
            // Plots the fitted curve and clamps Yarray in place, so CalculateFitGamma, run
            // afterwards, reads the clamped values: -3 becomes 0 and 300 becomes 255.
            int i = 0, length = 0;
            if (chartMatchGamma.Series.Count < 4)
            {
                return;
            }
            this.chartMatchGamma.Series[3].Points.Clear();


            length = Xarray.Length;
            for (i = 0; i < length; i++)
            {
                if (Yarray[i] < 0.0)
                    Yarray[i] = (float)0.0;
                if (Yarray[i] > GMA_TABLE_LENGTH)
                    Yarray[i] = (float)(GMA_TABLE_LENGTH-1);
                this.chartMatchGamma.Series[3].Points.AddXY(Xarray[i], Yarray[i]);
            }

        }

        public void DrawHistogramChart(System.Windows.Forms.DataVisualization.Charting.Chart chartCurve, ref HistogramInfo histInfo)
        {
            // Plots the Y channel of a HistogramInfo and sets the axis top to the largest count
            // plus 10.
            int i = 0, length = 0, ySEQ_Max = 0;


            if (chartCurve.Series.Count > 0)
            {
                chartCurve.Series[0].Points.Clear();

                length = histInfo.pHistY.Length;
                for (i = 0; i < length; i++)
                {
                    chartCurve.Series[0].Points.AddXY(i, (Double)histInfo.pHistY[i]);

                    if (histInfo.pHistY[i] > ySEQ_Max)
                    {
                        ySEQ_Max = (int)histInfo.pHistY[i];
                    }
                }

                chartCurve.ChartAreas[0].AxisY.Maximum = ySEQ_Max + 10;

            }
        }


        public void DrawHistogramChart(System.Windows.Forms.DataVisualization.Charting.Chart chartCurve, ref ImHistogram histData)
        {
            // Plots the Y histogram and sizes the axis from the tallest bin: a peak of 990 gives a
            // maximum of 1000 and a grid step of (1000 / 50) * 10 = 200, about five lines.
            int i=0,length=0,ySEQ_Max = 0, ySEQ_Int = 0;


            if (chartCurve.Series.Count > 0)
            {
                chartCurve.Series[0].Points.Clear();

                length = histData.pHistArray.Length;
                for (i = 0; i < length; i++)
                {
                    chartCurve.Series[0].Points.AddXY(i, (Double)histData.pHistArray[i]);

                    if (histData.pHistArray[i]> ySEQ_Max)
                    {
                        ySEQ_Max = histData.pHistArray[i];
                    }
                }


                ySEQ_Max = ySEQ_Max + 10;

                
                ySEQ_Int = (ySEQ_Max / 50)*10;

                chartCurve.ChartAreas[0].AxisY.Maximum = ySEQ_Max;
                chartCurve.ChartAreas[0].AxisY.Interval = ySEQ_Int;


            }
        }

        private void CalculateCDF(ref HistogramInfo histInfo, ref HistCDF histCDF)
        {
            // Accumulates all four channels level by level, and nothing is written when pHistR is
            // null. Each entry divides the running sum by TotalPixels, so a zero count throws
            // DivideByZeroException in Decimal math.
            Decimal yValue, rValue, gValue, bValue;
            yValue = 0;
            rValue = 0;
            gValue = 0;
            bValue = 0;

            if (histInfo.pHistR != null)
            {
                for (int n = 0; n < HIST_TOTAL_LEVEL; n++)
                {
                    yValue = yValue + (Decimal)histInfo.pHistY[n];
                    rValue = rValue + (Decimal)histInfo.pHistR[n];
                    gValue = gValue + (Decimal)histInfo.pHistG[n];
                    bValue = bValue + (Decimal)histInfo.pHistB[n];

                    histCDF.pCdfY[n] = yValue / histInfo.TotalPixels;
                    histCDF.pCdfR[n] = rValue / histInfo.TotalPixels;
                    histCDF.pCdfG[n] = gValue / histInfo.TotalPixels;
                    histCDF.pCdfB[n] = bValue / histInfo.TotalPixels;

                }
            }
        }


        private void CalculateCDF(ref ImHistogram histData, ref HistCDF histCDF)
        {
            // Fills only pCdfY, looping over the histogram length, so pCdfY needs at least that
            // many entries. Example: bins 2, 0 and 6 out of 8 pixels give 0.25, 0.25 and 1.
            Decimal yValue = 0;

            if (histData.pHistArray != null)
            {
                for (int n = 0; n < histData.pHistArray.Length; n++)
                {
                    yValue = yValue + histData.pHistArray[n];
                    histCDF.pCdfY[n] = yValue / histData.TotalPixels;
                }
            }
        }

        private float GetInterpolationValue(float Xvalue, float[] pCurveX, float[] pCurveY)
        {
            // Linear interpolation on a curve whose X values rise: it finds the first segment with
            // x[i] <= X < x[i+1]. Example: with points (0,0) and (64,80), X = 16 gives 0 + 16 * 80
            // / 64 = 20. If no segment matches, the last Y is returned, which covers X at or past
            // the final point.
            float yValue = 0;
            int a;

            for (int i = 0; i < pCurveX.Length; i++)
            {
                // At the last index a equals i, so the range test is false there and the division
                // by the x difference is skipped.
                a = (((i + 1) < pCurveX.Length) ? i + 1 : pCurveX.Length - 1);

                if ((Xvalue >= pCurveX[i]) && (Xvalue < pCurveX[a]))
                {
                    yValue = pCurveY[i] + (Xvalue - pCurveX[i]) * (pCurveY[a] - pCurveY[i]) / (pCurveX[a] - pCurveX[i]);
                    break;
                }

                else if (i == (pCurveX.Length - 1))
                {
                    yValue = pCurveY[i];
                }
            }
            return yValue;
        }

        private void CalculateFitGamma(ref float[] pCurveX, ref float[] pCurveY,ref int[] pGammaY)
        {
            // Samples the fitted curve at each integer x from 0 to pCurveX.Length - 1 and scales
            // it to the output bits with truncation: with 10 output bits a curve value of 128.6
            // becomes (int)514.4 = 514. pGammaY needs at least pCurveX.Length entries.
            float xValue = 0;
            double yshift = 0;

            yshift = Math.Pow(2, (m_GammaYbits-8));
            for (int i = 0; i < pCurveX.Length; i++)
            {
                xValue = this.GetInterpolationValue(i, pCurveX, pCurveY);

                pGammaY[i] = (int)(xValue * yshift);

            }

        }

        


        //-------------------------------
        //[A]-->[C] , =>[B]-->[C](first draw) =>[B]-->[A](first draw)
        private void btnMatchGamma_Click(object sender, EventArgs e)
        {
            // Builds the fitted gamma from the two selections; the radio buttons choose CDF
            // matching or patch pairing, and the combo text chooses the curve family.
            int i=0, j=0, preY=0;
            Single[] aX = null, aY=null;
            Single[] Xarray=null, Yarray=null;

            // Both images need a selected region first, and this check applies in patch mode too.
            if ((m_histSource.TotalPixels <= 0) || (m_histTarget.TotalPixels <= 0))
            {
                return;
            }
            if (radio_useCDF.Checked == true)
            {
                CalculateCDF(ref m_histSource, ref m_cdfSource);
                CalculateCDF(ref m_histTarget, ref m_cdfTarget);

                // Histogram matching: for each source level i, the smallest target level j whose
                // CDF reaches the source CDF at i. Both CDFs never decrease, so the search resumes
                // at the last match, which keeps the table non-decreasing. Example: if the source
                // CDF at 10 is 0.3 and the target CDF first reaches 0.3 at 14, entry 10 becomes
                // 14.
                for (i = 0; i < GMA_TABLE_LENGTH; i++)
                {
                    for (j = preY; j < GMA_TABLE_LENGTH; j++)
                    {
                        if (m_cdfTarget.pCdfY[j] >= m_cdfSource.pCdfY[i])
                        {
                            preY = j;
                            break;
                        }
                    }

                    // Several source levels may map to the same target level. If no target level
                    // qualifies, the entry repeats the previous one.
                    m_pMatchGammaR[i] = preY;
                }

                // Lists the match table as one "[level]value" line per entry.
                txbMatchGamma.Text = "";
                for (int n = 0; n < m_pMatchGammaR.Length; n++)
                {
                    txbMatchGamma.Text += "[" + n + "]" + m_pMatchGammaR[n] + Environment.NewLine;
                }

                // Four anchor points for the fit: samples at levels 0, 64, 128 and 192, then the
                // ends are forced, so the points are (0,0), (64, table[64]), (128, table[128]) and
                // (255,255); the sample at 192 is overwritten.
                aX = new Single[4];
                aY = new Single[4];

                // n / 64 yields slots 0 to 3 only because the table has 256 entries.
                for (int n = 0; n < GMA_TABLE_LENGTH; n += (GMA_TABLE_LENGTH / 4))
                {
                    aX[n / 64] = n;
                    aY[n / 64] = m_pMatchGammaR[n];
                }

                aX[aX.Length - 1] = (Single)(GMA_TABLE_LENGTH-1);
                aY[aY.Length - 1] = (Single)(GMA_TABLE_LENGTH-1);

                aX[0] = 0;
                aY[0] = 0;

                // The text must equal a combo item exactly; the fit writes the dense curve into
                // Xarray and Yarray, which the draw and table steps read.
                if (comboBoxChooseCurve.Text == "Spline")
                {

                    CubicSpline.FitGeometric(aX, aY, GMA_TABLE_LENGTH, out Xarray, out Yarray);

                    for (int n = 0; n < aY.Length; n++)
                    {
                        Console.WriteLine("y[" + n + "]=" + aY[n]);

                    }
                }
                else if (comboBoxChooseCurve.Text == "Exponential")
                {
                    ExponentialFit.ExpFit(aX, aY, GMA_TABLE_LENGTH, out Xarray, out Yarray);
                }
                
                //-------------------------
                DrawMatchGammaCurve(ref m_pMatchGammaR);
                // DrawMatchGammaCurve above clears every series, so the CDF and fit curves must be
                // drawn after it.
                DrawMatchCDFCurve(ref m_cdfSource, ref m_cdfTarget);
                DrawFitGammaCurve(ref Xarray, ref Yarray);

                // Runs after DrawFitGammaCurve, so the table is built from the clamped Y values.
                CalculateFitGamma(ref Xarray, ref Yarray, ref m_pFitGamma);
                //-------------------------

            }
            else if (radioUsePatchValue.Checked == true)
            {

                // Pairs the G value of source patch n with target patch n; slot 0 is pinned to
                // (0,0), which gives 13 points with source G as x and target G as y.
                Single[] fGSource = new Single[OECF_ROI_NUM + 1];
                Single[] fGTarget = new Single[OECF_ROI_NUM + 1];

                for (int n = 0; n < OECF_ROI_NUM; n++)
                {
                    fGSource[n + 1] = pPatchValueSource[n].G;
                    fGTarget[n + 1] = pPatchValueTarget[n].G;
                }

                fGSource[0] = 0;
                fGTarget[0] = 0;


                if (comboBoxChooseCurve.Text == "Spline")
                {
                    CubicSpline.FitGeometric(fGSource, fGTarget, GMA_TABLE_LENGTH, out Xarray, out Yarray);

                    for (int n = 0; n < fGSource.Length; n++)
                    {
                        // Debug.WriteLine output appears only in builds with DEBUG defined.
                        Debug.WriteLine("fGSource[" + n + "]=" + fGSource[n]);
                    }
                    for ( int n = 0; n < fGTarget.Length; n++)
                    {
                        Debug.WriteLine("fGTarget[" + n + "]=" + fGTarget[n]);
                    }
                    for (int n = 0; n < Xarray.Length; n++)
                    {
                        Debug.WriteLine("Xarray[" + n + "]=" + Xarray[n]);
                    }
                    for (int n =0; n < Yarray.Length; n++)
                    {
                        Debug.WriteLine("Yarray[" + n + "]=" + Yarray[n]);
                    }
                }

                else if (comboBoxChooseCurve.Text == "Exponential")
                {
                    ExponentialFit.ExpFit(fGSource, fGTarget, GMA_TABLE_LENGTH, out Xarray, out Yarray);
                    for (int n = 0; n < fGSource.Length; n++)
                    {
                        Debug.WriteLine("fGSource[" + n + "]=" + fGSource[n]);
                    }
                    for (int n = 0; n < fGTarget.Length; n++)
                    {
                        Debug.WriteLine("fGTarget[" + n + "]=" + fGTarget[n]);
                    }

                }

                // The Gamma and CDF series are not redrawn in this mode, so they keep whatever an
                // earlier CDF run left.
                DrawFitGammaCurve(ref Xarray, ref Yarray);
                CalculateFitGamma(ref Xarray, ref Yarray, ref m_pFitGamma);
            }

        }

        //---------------------------------
        //draw a single rectangle
        public Rectangle Draw_SingleROI(ref PictureBox picShowImage,ref Bitmap bmpImage, Point p0, Point p1)
        {
            // Draws one dashed frame and maps it to full-bitmap pixels by the ratio of bitmap size
            // to shown image size; with a 1920-wide bitmap shown 639 wide, x = 100 maps to 100 *
            // 1920 / 639 = 300.
            int w, h;

            Rectangle SelectRect = new Rectangle();

            // Refresh erases the last outline; the new one is drawn through CreateGraphics, so it
            // is not kept across repaints.
            picShowImage.Refresh();

            Graphics g = picShowImage.CreateGraphics();

            int xp0 = Math.Min(p0.X, p1.X);
            int xp1 = Math.Max(p0.X, p1.X);
            int yp0 = Math.Min(p0.Y, p1.Y);
            int yp1 = Math.Max(p0.Y, p1.Y);

            w = xp1 - xp0;
            h = yp1 - yp0;

            // Multiplying before dividing keeps the integer result from collapsing to zero on
            // small coordinates.
            SelectRect.X = xp0 * bmpImage.Width/picShowImage.Image.Width;
            SelectRect.Y = yp0 * bmpImage.Height / picShowImage.Image.Height;
            SelectRect.Width = w * bmpImage.Width / picShowImage.Image.Width;
            SelectRect.Height = h * bmpImage.Height / picShowImage.Image.Height;

            using (Pen dash_pen = new Pen(Color.DarkOrange, 0))
            {
                float[] dashValues = { 5, 2 };
                dash_pen.DashPattern = dashValues;

                g.DrawRectangle(dash_pen, xp0, yp0, w, h);
            }

            return SelectRect;
        }

        //---------------------------------
        //draw OECF 12 rectangles
        private void Draw_OecfROI(ref PictureBox picShowImage, ref Bitmap bmpImage, Point p0, Point p1, ref Rectangle[] pMultiRect)
        {

            // Lays out twelve small patches inside the dragged frame, draws them and stores their
            // full-bitmap coordinates in pMultiRect by index.
            float w, h, rect_w, rect_h, nox, noy, new_x, new_y;

            float fScaleOri = 0.3f;
            float fScaleIn = 0.3f;

            // Clears the previous drag step's drawing before the new frame and patches are drawn.
            picShowImage.Refresh();

            Graphics g = picShowImage.CreateGraphics();

            Color drawColor = Color.DarkOrange;
 
            int xp0 = Math.Min(p0.X, p1.X);
            int xp1 = Math.Max(p0.X, p1.X);
            int yp0 = Math.Min(p0.Y, p1.Y);
            int yp1 = Math.Max(p0.Y, p1.Y);

            int iw = xp1 - xp0;
            int ih = yp1 - yp0;
            // Cuts the frame into a 5 by 5 grid; iw / 5 is integer division, so a 503-pixel-wide
            // frame gives cells of 100.
            w = iw / 5;
            h = ih / 5;


            // Each patch is 0.3 of a cell, and every position below is offset by 0.3 of a cell
            // from the frame corner; a 500 by 250 frame gives 30 by 15 patches measured from (x0 +
            // 30, y0 + 15).
            rect_w = w * fScaleOri;
            rect_h = h * fScaleOri;
            //--------------
            nox = xp0 + w * fScaleIn;
            noy = yp0 + h * fScaleIn;

            using (Pen dash_pen = new Pen(drawColor, 0))
            {
                float[] dashValues = { 5, 2 };
                dash_pen.DashPattern = dashValues;

                g.DrawRectangle(dash_pen, xp0, yp0, iw, ih);
            }

            //----------
            Pen p = new Pen(drawColor, 0);
            try
            {

                for (int i = 0; i < OECF_ROI_NUM; i++)
                {

                    // Cell offsets trace a ring: the top row at columns 1.5 and 2.5, the sides
                    // stepping down through columns 0.5, 0 and 4 against 3.5, and the bottom row
                    // at columns 1.5 and 2.5 of row 4. Patch 0 takes the default branch at (1.5,
                    // 0), and this order fixes which index each patch value gets.
                    switch (i)
                    {
                        case 1:

                            new_x = nox + w * 2.5f;
                            new_y = noy;
                            break;
                        case 2:
                            new_x = nox + w * 0.5f;
                            new_y = noy + h * 0.5f;
                            break;

                        case 3:
                            new_x = nox + w * 3.5f;
                            new_y = noy + h * 0.5f;
                            break;

                        case 4:
                            new_x = nox;
                            new_y = noy + h * 1.5f;
                            break;

                        case 5:
                            new_x = nox + w * 4f;
                            new_y = noy + h * 1.5f;
                            break;

                        case 6:
                            new_x = nox;
                            new_y = noy + h * 2.5f;
                            break;

                        case 7:
                            new_x = nox + w * 4f;
                            new_y = noy + h * 2.5f;
                            break;

                        case 8:
                            new_x = nox + w * 0.5f;
                            new_y = noy + h * 3.5f;
                            break;

                        case 9:
                            new_x = nox + w * 3.5f;
                            new_y = noy + h * 3.5f;
                            break;

                        case 10:
                            new_x = nox + w * 1.5f;
                            new_y = noy + h * 4f;
                            break;

                        case 11:
                            new_x = nox + w * 2.5f;
                            new_y = noy + h * 4f;
                            break;

                        default:
                            new_x = nox + w * 1.5f;
                            new_y = noy;
                            break;

                    }

                    g.DrawRectangle(p, new_x, new_y, rect_w, rect_h);


                    if ((bmpImage != null)||(picShowImage.Image!=null))
                    {
                        // Convert.ToInt32 rounds to the nearest integer, with ties to even, before
                        // the integer scaling to bitmap pixels.
                        pMultiRect[i].X = Convert.ToInt32(new_x) * bmpImage.Width / picShowImage.Image.Width;
                        pMultiRect[i].Y = Convert.ToInt32(new_y) * bmpImage.Height / picShowImage.Image.Height;
                        pMultiRect[i].Width = Convert.ToInt32(rect_w) * bmpImage.Width / picShowImage.Image.Width;
                        pMultiRect[i].Height = Convert.ToInt32(rect_h) * bmpImage.Height / picShowImage.Image.Height;
                    }


                }
            }

            finally
            {
                if (p != null) ((IDisposable)p).Dispose();
            }

        }


        //--------------------------
        private void picSource_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Starts a drag; the point is in picture-box coordinates, which match the shown
                // image because it is drawn at the box origin.
                m_bSelectsDown = true;
                this.m_ptSelectP0 = e.Location;

            }

            catch
            {

            }
        }

        //=========================
        private void picSource_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {

                // Redraws only while dragging and while the pointer is inside the shown image;
                // outside it, the last corner stays.
                if ((picSource.Image != null) && (e.X >= 0) && (e.Y >= 0) && (e.X < picSource.Image.Width) && (e.Y < picSource.Image.Height) && (this.m_bSelectsDown == true))
                {
                    this.m_ptSelectP1 = e.Location;
                    // The patch rectangles are recomputed on every move, so m_rectSource always
                    // follows the current frame.
                    Draw_OecfROI(ref picSource,ref m_bmpSource, this.m_ptSelectP0, this.m_ptSelectP1, ref m_rectSource);
                }


            }
            catch
            {

            }
        }
        //=========================

        private void picSource_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.m_bSelectsDown == true)
                {

                    // Clearing the flag first ends the drag, so later moves draw nothing until the
                    // next mouse-down.
                    this.m_bSelectsDown = false;
                    // As in MouseMove, a point outside the shown image does not move the corner.
                    if ((e.X >= 0) && (e.Y >= 0) && (e.X < picSource.Image.Width) && (e.Y < picSource.Image.Height))
                        this.m_ptSelectP1 = e.Location;

                    // Final layout before analysis, so m_rectSource matches the last corner.
                    Draw_OecfROI(ref picSource, ref m_bmpSource, m_ptSelectP0, this.m_ptSelectP1, ref this.m_rectSource);

                    // Results go to m_histSource and pPatchValueSource, which the Match button
                    // reads; the histogram chart then shows the new counts.
                    ImageAnalysis.GetROIHistogramY(ref m_bmpSource, ref m_rectSource, ref m_histSource);
                    ImageAnalysis.GetGammaInfo(m_bmpSource, ref m_rectSource, ref pPatchValueSource);
                    DrawHistogramChart(chartSourceHist, ref m_histSource);

                }


            }
            catch
            {

            }
        }

        //target =========================
        //------------------------
        private void picTarget_MouseDown(object sender, MouseEventArgs e)
        {
            // Uses the same drag flag and start point as the source picture.
            m_bSelectsDown = true;
            m_ptSelectP0 = e.Location;

        }
        //------------------------
        private void picTarget_MouseMove(object sender, MouseEventArgs e)
        {
            // Same bounds and drag test as the source picture, applied to the target image.
            if ((picTarget.Image != null) && (e.X >= 0) && (e.Y >= 0) && (e.X < picTarget.Image.Width) && (e.Y < picTarget.Image.Height) && (m_bSelectsDown == true))
            {


                m_ptSelectP1 = e.Location;

                Draw_OecfROI(ref picTarget, ref m_bmpTarget, m_ptSelectP0, m_ptSelectP1, ref m_rectTarget);
            }
        }

        //------------------------
        private void picTarget_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_bSelectsDown == true)
            {
                m_bSelectsDown = false;
                // A release point outside the shown image keeps the last corner from MouseMove.
                if ((e.X >= 0) && (e.Y >= 0) && (e.X < picTarget.Image.Width) && (e.Y < picTarget.Image.Height))
                    m_ptSelectP1 = e.Location;

                Draw_OecfROI(ref picTarget, ref m_bmpTarget, m_ptSelectP0, m_ptSelectP1, ref m_rectTarget);

                // Fills m_histTarget and pPatchValueTarget for the Match button and refreshes the
                // target histogram chart.
                ImageAnalysis.GetROIHistogramY(ref m_bmpTarget, ref m_rectTarget, ref m_histTarget);
                ImageAnalysis.GetGammaInfo(m_bmpTarget, ref m_rectTarget, ref pPatchValueTarget);
                DrawHistogramChart(chartTargetHist, ref m_histTarget);
                
                
            }
        }

        //==============================
        //==============================

        private string SaveMatchGamma(string strFileName, ref int[] pMatchGamma)
        {
            // Writes one value per line and returns an empty string on success, otherwise the
            // error text. The whole text is built first and written with WriteLine, so the file
            // ends with an extra line break.
            string strResult = "";
            string strErr = "";
            try
            {
                // FileMode.Create replaces any existing file with the same name.
                using (Stream fs = File.Open(strFileName, FileMode.Create, FileAccess.ReadWrite))
                {

                    using (StreamWriter w = new StreamWriter(fs))
                    {
                        for (int i = 0; i < pMatchGamma.Length; i++)
                        {
                            // F2 on an integer adds two zero decimals: 514 becomes 514.00.
                            strResult += pMatchGamma[i].ToString("F2") + Environment.NewLine;
                        }

                        w.WriteLine(strResult);
                    }
                }
            }

            catch (Exception ex)
            {
                strErr = "Save " + strFileName + " Error!" + Environment.NewLine + ex.ToString();
            }

            return strErr;
        }


        //---------------------------
        //檔案下載
        private void btnSaveMatchGamma_Click(object sender, EventArgs e)
        {
            // Saves m_pFitGamma, the fitted table, not the CDF match table.
            string strActonResult = "", strSaveResult = "";
            SaveFileDialog lvSaveDialog = new SaveFileDialog();
            lvSaveDialog.Filter = "CSV file (*.csv)|*.csv";
            lvSaveDialog.Title = "Save CSV File";

            if (lvSaveDialog.ShowDialog() == DialogResult.OK)
            {
                if (lvSaveDialog.FileName!="")
                {
                    strActonResult = lvSaveDialog.FileName;
                    strSaveResult = this.SaveMatchGamma(lvSaveDialog.FileName, ref this.m_pFitGamma);
                }
            }

            // A message appears only if a file was chosen, showing either the success text or the
            // save error.
            if (!strActonResult.Equals(""))
            {
                if (strSaveResult.Equals(""))
                {
                    strSaveResult = "Save File:" + strActonResult + " Success!!";
                }

                MessageBox.Show(strSaveResult, "Save Match Gamma", MessageBoxButtons.OK);
            }
        }

        //[External_Function]
        //---------------------------------
        //選擇檔案 Open a file.
        public string OpenSelectImage(ref string strFileName, ref Bitmap bmpImage)
        {
            // Returns an empty string on success; the default text stays when the dialog is
            // cancelled, and bmpImage is then left as it was.
            string strResult = "Open File Fail!!", strExtName = "";
            RawImage rawImage = null;
            //---------
            OpenFileDialog RAWdlg = new OpenFileDialog();

            RAWdlg.Title = "Select an Image File";
            // One filter entry lists every supported pattern.
            RAWdlg.Filter = "Image Files (" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" +
                IMAGE_PPM_EXT + ")" +
                "|" + IMAGE_BMP_EXT + ";" + IMAGE_RAW_EXT + ";" +
                IMAGE_PPM_EXT;


            // Starts in the folder of the last chosen file.
            RAWdlg.InitialDirectory = GammaFitting.Properties.Settings.Default.PrevFolder;

            if (RAWdlg.ShowDialog() == DialogResult.OK)
            {
                strExtName = Path.GetExtension(RAWdlg.FileName);
                strFileName = RAWdlg.FileName;

                Properties.Settings.Default.PrevFolder = Path.GetDirectoryName(RAWdlg.FileName);

                try
                {
                    // The empty-extension test matters because Contains("") is true for any
                    // string, so a file without an extension would otherwise take the PPM branch.
                    // Contains is a substring test on the pattern list, so ".png" is found in the
                    // bitmap list.
                    if ((strExtName != "") && (IMAGE_PPM_EXT.Contains((strExtName.ToLower()))))
                    {

                        // The old bitmap goes only once the new one has loaded.
                        Bitmap bmpLoaded = RawImage.ReadBitmapFromPPM(strFileName);
                        if (bmpImage != null)
                        {
                            bmpImage.Dispose();
                        }

                        bmpImage = bmpLoaded;
                        strResult = "";
                    }
                    else if ((strExtName != "") && (IMAGE_BMP_EXT.Contains((strExtName.ToLower()))))
                    {
                        Bitmap bmpLoaded = new Bitmap(strFileName);
                        if (bmpImage != null)
                        {
                            bmpImage.Dispose();
                        }

                        bmpImage = bmpLoaded;
                        strResult = "";

                    }
                    else
                    {
                        //raw
                        rawImage = null;
                        // Any other extension, including .raw, .yuv, .dat and .bin, is decoded as
                        // raw with the current raw settings; a non-empty OpenFile result is
                        // returned as the error and bmpImage is kept.
                        rawImage = new RawImage(this.gRawType, this.gRawBitWidth, this.gRawWidth, this.gRawHeight);

                        rawImage.SetOBvalue(this.gRawOBvalue, this.gRawOBratio);
                        rawImage.SetWBGain(this.gRawRgain, this.gRawBgain);

                        strResult = rawImage.OpenFile(strFileName);

                        if (strResult.Equals(""))
                        {
                            bmpImage = rawImage.GetBitmap();
                        }

                    }

                }

                catch (Exception ex)
                {
                    // Any load exception leaves strResult as an error text, so the caller gets a
                    // failure string instead of an exception.
                    strResult = "Not support file type!!" + Environment.NewLine + ex.ToString();
                }

            }

            return strResult;
        }


        //------------
        //open raw setting form.
        //------------
        private void rawSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Seeds the dialog with the current raw settings and copies them back only when it
            // closes with OK.
            FormRawSetting rawdlg = new FormRawSetting();

            rawdlg.RawWidth = this.gRawWidth;
            rawdlg.RawHeight = this.gRawHeight;
            rawdlg.RawBitWidth = this.gRawBitWidth;
            rawdlg.RawOB = this.gRawOBvalue;
            rawdlg.RawOBRatio = this.gRawOBratio;

            rawdlg.RawRgain = this.gRawRgain;
            rawdlg.RawBgain = this.gRawBgain;

            rawdlg.RawFormat = (int)gRawType;

            rawdlg.ShowDialog();

            if (rawdlg.DialogResult == DialogResult.OK)
            {
                this.gRawWidth = rawdlg.RawWidth;
                this.gRawHeight = rawdlg.RawHeight;
                this.gRawBitWidth = rawdlg.RawBitWidth;
                this.gRawOBvalue = rawdlg.RawOB;
                this.gRawOBratio = rawdlg.RawOBRatio;
                this.gRawRgain = rawdlg.RawRgain;
                this.gRawBgain = rawdlg.RawBgain;
                this.gRawType = (RAW_FORMAT)rawdlg.RawFormat;

                // A held raw image is decoded again with the new settings and shown through
                // gfmShowImage.
                if (gRawImage != null)
                {
                    this.gRawImage = null;

                    this.gRawImage = new RawImage(this.gRawType, this.gRawBitWidth, this.gRawWidth, this.gRawHeight);

                    this.gRawImage.SetOBvalue(this.gRawOBvalue, this.gRawOBratio);
                    this.gRawImage.SetWBGain(this.gRawRgain, this.gRawBgain);

                    if (this.gRawImage.OpenFile(this.grawFileName).Equals(""))
                    {
                        this.gbmpImage = this.gRawImage.GetBitmap();
                        this.gfmShowImage.ShowImageWithZoom(this.gbmpImage, ref this.gZoomRatio);
                    }
                }

                // Stores the new values so the constructor applies them again at the next start.
                this.RawSetting_Save();

                rawdlg.Dispose();

                return;
            }
            rawdlg.Dispose();

        }
        //-------------------
        //Save Raw setting to user.config
        private void RawSetting_Save()
        {
            // Settings.Default.Save writes every pending user setting, so a folder stored by
            // OpenSelectImage is written here too.
            GammaFitting.Properties.Settings.Default.RawType = (int)this.gRawType;
            GammaFitting.Properties.Settings.Default.RawBitWidth = this.gRawBitWidth;
            GammaFitting.Properties.Settings.Default.RawWidth = this.gRawWidth;
            GammaFitting.Properties.Settings.Default.RawHeight = this.gRawHeight;
            GammaFitting.Properties.Settings.Default.RawOB = this.gRawOBvalue;
            GammaFitting.Properties.Settings.Default.RawOBratio = this.gRawOBratio;
            GammaFitting.Properties.Settings.Default.RawRgain = this.gRawRgain;
            GammaFitting.Properties.Settings.Default.RawBgain = this.gRawBgain;
            GammaFitting.Properties.Settings.Default.Save();
        }
    }
}
