/*
 * Runs auto white balance over a grid of R, G, B block statistics. Each block is placed by its R/G
 * and B/G ratios (times 100) into one of ten colour-temperature regions, red and blue gains are
 * derived in fixed point where 1024 means unity, and the gains are mapped to a colour temperature.
 * Regions are held as rectangles, a base set and an editable calibration set; every setter
 * converts them to corner polygons for classifying blocks and rebuilds a gain curve for the
 * temperature lookup. The expected order is LightAreaInit, optional setters, AWB_GetStatistics,
 * then AWB_CalcGain; the Get methods hand out region shapes, outlines and block ratios for
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static AwbAnalyzer.FormAwbAnalyzer;

namespace AwbAnalyzerCombo
{
    internal class ClassAwbAlgo
    {
        private const int AWB_AREA_BASE = 100;
        private const int AWB_WEIGHT_BASE = 100;
        /// <summary>
        /// Unity gain in fixed point: a gain of 1280 means 1.25.
        /// </summary>
        private const int AWB_GAIN_BASE = 1024;

        /// <summary>
        /// Region indices 0 to 9, in the same order as ColorTemperature; AWB_CT_NUM is the region
        /// count that sizes every per-region array, and Interp also uses it as a shift of 10 bits.
        /// </summary>
        private const int AWB_CT_HIGH_1 = 0;
        private const int AWB_CT_HIGH_2 = 1;
        private const int AWB_CT_HIGH_3 = 2;
        private const int AWB_CT_6500K = 3;
        private const int AWB_CT_5000K = 4;
        private const int AWB_CT_4000K = 5;
        private const int AWB_CT_3000K = 6;
        private const int AWB_CT_2300K = 7;
        private const int AWB_CT_1500K = 8;
        private const int AWB_CT_1000K = 9;
        private const int AWB_CT_NUM = 10;

        /// <summary>
        /// Chooses the gain method in AWB_CalcGain; any value other than GrayWorld or Normal falls
        /// through to the Balance method.
        /// </summary>
        public AwbAlgMode m_AlgMode = AwbAlgMode.e_AWB_ALG_BALANCE;

        /// <summary>
        /// Kelvin value for each region index, falling from 20000 to 1000; this is the output
        /// column of the temperature lookup.
        /// </summary>
        public int[] ColorTemperature = new int[]
        {
            20000, 15000, 10000, 6500, 5000, 4000, 3000, 2300, 1500, 1000
        };

        /// <summary>
        /// Base region rectangles in ratio space: X is the left edge on the R/G axis, Y is the top
        /// edge on the B/G axis, and the region spans down to Y - Height.
        /// </summary>
        private Rectangle[] m_pLightAreaRect;
        /// <summary>
        /// Editable copy of the base rectangles, changed by the control-point setters and read by
        /// all the Get methods for drawing.
        /// </summary>
        private Rectangle[] m_pLightAreaCaliRect;
        /// <summary>
        /// Four corner points per region, rebuilt from whichever rectangle set was last applied;
        /// AWB_GetLightArea classifies blocks against these.
        /// </summary>
        private AwbLightArea[] m_pLightArea;
        private AwbLightArea[] m_pSpecialArea;
        /// <summary>
        /// Per-region accumulators indexed by region number, cleared and refilled by
        /// AWB_GetStatistics.
        /// </summary>
        private AwbLightCount[] m_pLightCount;
        private AwbLightCount[] m_pSpecialCount;
        /// <summary>
        /// Per-region R gain, B gain and their difference, derived from the centre of each region
        /// polygon.
        /// </summary>
        private AwbCTCurve m_CTCurve;
        /// <summary>
        /// Sums over every block that passed the range check, whatever its region, used by the
        /// gray-world mode.
        /// </summary>
        private GrayWorldInfo m_GrayWorldInfo;
        public AwbAlgoStatis m_AwbAlgoStatis;

        /// <summary>
        /// Exclusive bounds: a block counts only when all three channels are strictly between
        /// m_rgbMin and m_rgbMax.
        /// </summary>
        private int m_rgbMax = 224;
        private int m_rgbMin = 4;
        /// <summary>
        /// Row and column steps for AWB_CalcStatisCount; each must be at least 1 or its loop never
        /// advances.
        /// </summary>
        private int m_nSubSampleX = 1;
        private int m_nSubSampleY = 1;
        /// <summary>
        /// Inclusive range of region indices that the Normal and Balance modes consider; both must
        /// stay within 0 to 9.
        /// </summary>
        private int m_CTStartIdx = 2;
        private int m_CTEndIdx = 7;

        /// <summary>
        /// Result of AWB_CalcGain in 1024 fixed point.
        /// </summary>
        public int m_FinalGainR = AWB_GAIN_BASE;
        public int m_FinalGainB = AWB_GAIN_BASE;
        /// <summary>
        /// Whole-frame G/R and G/B gains from CalculateAwbStatistics, independent of regions.
        /// </summary>
        public int m_TotalGainR = AWB_GAIN_BASE;
        public int m_TotalGainB = AWB_GAIN_BASE;
        public int m_ColorTemp;
        private int m_TotalCount;
        /// <summary>
        /// Appended to by the Normal mode when it blends in a third region.
        /// </summary>
        private string m_DebugMsg = "";

        public ClassAwbAlgo()
        {
            // Only the statistics container is made here; LightAreaInit must run before any method
            // that touches the region arrays.
            this.m_AwbAlgoStatis = new AwbAlgoStatis();
        }

        /// <summary>
        /// Linear interpolation between (X1, Y1) and (X2, Y2), clamped to the end values outside
        /// the X span; the endpoints may be given in either order.
        /// </summary>
        private int Interp(int X1, int X2, int Y1, int Y2, int XX)
        {
            int gainBase = 1024;
            int x1 = X1;
            int x2 = X2;
            int y1 = Y1;
            int y2 = Y2;
            int xMin = (x1 >= x2) ? x2 : x1;
            int xMax = (x1 >= x2) ? x1 : x2;
            // The Y paired with the smaller X is found separately so clamping picks the right end
            // whether X1 is below or above X2.
            int yAtMin = (x1 <= xMin) ? y1 : y2;
            int yAtMax = (x1 >= xMax) ? y1 : y2;
            // Equal X values would divide by zero below, so the first Y is returned instead.
            if (X1 == X2)
            {
                return Y1;
            }
            if (XX <= xMin)
            {
                return yAtMin;
            }
            if (XX >= xMax)
            {
                return yAtMax;
            }
            // Scaling by 1024 keeps fraction bits through the integer division. Example: X1 0, X2
            // 10, Y1 100, Y2 200, XX 5 gives 5 * 100 * 1024 = 512000, divided by 10 is 51200.
            int numerator = (XX - x1) * (y2 - y1) * gainBase;
            int span = x2 - x1;
            int scaled = numerator / span;
            // Shifting right by 10 removes the 1024 scale: 51200 >> 10 = 50, plus 100 gives 150.
            // For a negative quotient the shift rounds down, not toward zero.
            return (scaled >> AWB_CT_NUM) + y1;
        }

        /// <summary>
        /// Piecewise-linear lookup over the first MaxNum entries of LutX and LuyY; LutX must run
        /// steadily up or steadily down, and XX is clamped to the first or last Y outside the
        /// table.
        /// </summary>
        private int Interp_LUT(int MaxNum, int[] LutX, int[] LuyY, int XX)
        {
            int idx = 0;
            // The direction of the table is decided by comparing its first and last X.
            if (LutX[0] < LutX[MaxNum - 1])
            {
                if (XX <= LutX[0])
                {
                    return LuyY[0];
                }
                if (XX >= LutX[MaxNum - 1])
                {
                    return LuyY[MaxNum - 1];
                }
                // Rising table: the segment found is the one with LutX[idx-1] <= XX < LutX[idx].
                idx = 1;
                while (idx < MaxNum)
                {
                    bool aboveLower = (XX - LutX[idx - 1]) >= 0;
                    bool belowUpper = (XX - LutX[idx]) < 0;
                    if (aboveLower && belowUpper)
                    {
                        return this.Interp(LutX[idx - 1], LutX[idx], LuyY[idx - 1], LuyY[idx], XX);
                    }
                    idx++;
                }
            }
            else
            {
                // Falling table, the case for the default regions, whose R-B gain difference drops
                // from 1382 at region 0 to -3085 at region 9; the segment found has LutX[idx-1] >
                // XX >= LutX[idx].
                if (XX >= LutX[0])
                {
                    return LuyY[0];
                }
                if (XX <= LutX[MaxNum - 1])
                {
                    return LuyY[MaxNum - 1];
                }
                idx = 1;
                while (idx < MaxNum)
                {
                    bool belowLower = (XX - LutX[idx - 1]) < 0;
                    bool aboveUpper = (XX - LutX[idx]) >= 0;
                    if (belowLower && aboveUpper)
                    {
                        return this.Interp(LutX[idx - 1], LutX[idx], LuyY[idx - 1], LuyY[idx], XX);
                    }
                    idx++;
                }
            }
            // Reached only when no segment brackets XX, as with a table that does not run one way.
            return LuyY[0];
        }

        /// <summary>
        /// Gives each region the gains that would bring its centre ratio to 1: 204800 over the sum
        /// of two edges equals 1024 * 100 over the mid value. Region 0 by default: left 36 plus
        /// right 50 is 86, 204800 / 86 = 2381; top 107 plus bottom 98 is 205, 204800 / 205 = 999;
        /// difference 1382.
        /// </summary>
        private void UpdateCTCurve(AwbLightArea[] pLightArea, ref AwbCTCurve pCTCurve)
        {
            for (int i = 0; i < AWB_CT_NUM; i++)
            {
                // Corners 0 and 3 are left and right at the top, corners 0 and 1 are top and
                // bottom at the left; a sum of zero throws DivideByZeroException.
                pCTCurve.Rgain[i] = 204800 / (pLightArea[i].AreaXY[0].X + pLightArea[i].AreaXY[3].X);
                pCTCurve.Bgain[i] = 204800 / (pLightArea[i].AreaXY[0].Y + pLightArea[i].AreaXY[1].Y);
                pCTCurve.RBgainDiff[i] = pCTCurve.Rgain[i] - pCTCurve.Bgain[i];
            }
        }

        /// <summary>
        /// Returns false at the first rectangle that breaks the layout rules; the last rectangle is
        /// checked only as the neighbour of the one before it.
        /// </summary>
        private bool ChecklightAreaRect(Rectangle[] pLightArea)
        {
            bool result = true;
            for (int i = 0; i < pLightArea.Length - 1; i++)
            {
                // Regions 0 to 5 form a stack checked by Y, each top at least 1 above the next
                // one's top; regions 5 to 9 form a row checked by X, each left edge at least 1
                // left of the next.
                if (i < 5)
                {
                    if (pLightArea[i].Y < pLightArea[i + 1].Y + 1)
                    {
                        result = false;
                        break;
                    }
                }
                else if (pLightArea[i].X > pLightArea[i + 1].X - 1)
                {
                    result = false;
                    break;
                }
                // The bottom edge, Y - Height, must not fall below 0.
                if (pLightArea[i].Y < pLightArea[i].Height)
                {
                    result = false;
                    break;
                }
                if (pLightArea[i].Width < 1 || pLightArea[i].Height < 1)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Corner order per region is top-left, bottom-left, bottom-right, top-right, with top
        /// meaning the larger B/G value; each AreaXY array must already hold four points, which
        /// LightAreaInit provides.
        /// </summary>
        public void LightAreaRectToLightArea(ref Rectangle[] pLightAreaRect, ref AwbLightArea[] pLightArea)
        {
            for (int i = 0; i < AWB_CT_NUM; i++)
            {
                pLightArea[i].AreaXY[0].X = pLightAreaRect[i].X;
                pLightArea[i].AreaXY[0].Y = pLightAreaRect[i].Y;
                pLightArea[i].AreaXY[1].X = pLightAreaRect[i].X;
                pLightArea[i].AreaXY[1].Y = pLightAreaRect[i].Y - pLightAreaRect[i].Height;
                pLightArea[i].AreaXY[2].X = pLightAreaRect[i].X + pLightAreaRect[i].Width;
                pLightArea[i].AreaXY[2].Y = pLightAreaRect[i].Y - pLightAreaRect[i].Height;
                pLightArea[i].AreaXY[3].X = pLightAreaRect[i].X + pLightAreaRect[i].Width;
                pLightArea[i].AreaXY[3].Y = pLightAreaRect[i].Y;
            }
        }

        /// <summary>
        /// Inverse of LightAreaRectToLightArea, reading only corners 0, 1 and 3, so the polygons
        /// are assumed to be axis-aligned.
        /// </summary>
        public void LightAreaToLightAreaRect(ref AwbLightArea[] pLightArea, ref Rectangle[] pLightAreaRect)
        {
            for (int i = 0; i < AWB_CT_NUM; i++)
            {
                pLightAreaRect[i].X = pLightArea[i].AreaXY[0].X;
                pLightAreaRect[i].Y = pLightArea[i].AreaXY[0].Y;
                pLightAreaRect[i].Width = pLightArea[i].AreaXY[3].X - pLightArea[i].AreaXY[0].X;
                pLightAreaRect[i].Height = pLightArea[i].AreaXY[0].Y - pLightArea[i].AreaXY[1].Y;
            }
        }

        public void SetAlgoType(AwbAlgMode mode)
        {
            this.m_AlgMode = mode;
        }

        /// <summary>
        /// Replaces both base and calibration rectangles and rebuilds polygons and curve; returns
        /// an empty string on success or an error text, and leaves stored regions untouched on any
        /// error.
        /// </summary>
        public string SetLightAreaFromRect(Rectangle[] pLightAreaRect)
        {
            string result = "";
            // Input is staged in a local array so that a rectangle set failing ChecklightAreaRect
            // never reaches the stored arrays.
            Rectangle[] rects = new Rectangle[AWB_CT_NUM];
            if (pLightAreaRect == null)
            {
                result = "no param data!!";
            }
            else if (pLightAreaRect.Length != AWB_CT_NUM)
            {
                result = "param size error!!";
            }
            else
            {
                for (int i = 0; i < pLightAreaRect.Length; i++)
                {
                    rects[i].X = pLightAreaRect[i].X;
                    rects[i].Y = pLightAreaRect[i].Y;
                    rects[i].Width = pLightAreaRect[i].Width;
                    rects[i].Height = pLightAreaRect[i].Height;
                }
                if (this.ChecklightAreaRect(rects))
                {
                    for (int j = 0; j < AWB_CT_NUM; j++)
                    {
                        this.m_pLightAreaRect[j].X = rects[j].X;
                        this.m_pLightAreaRect[j].Y = rects[j].Y;
                        this.m_pLightAreaRect[j].Width = rects[j].Width;
                        this.m_pLightAreaRect[j].Height = rects[j].Height;
                        this.m_pLightAreaCaliRect[j].X = rects[j].X;
                        this.m_pLightAreaCaliRect[j].Y = rects[j].Y;
                        this.m_pLightAreaCaliRect[j].Width = rects[j].Width;
                        this.m_pLightAreaCaliRect[j].Height = rects[j].Height;
                    }
                    // The polygons and the curve are rebuilt together so that block classification
                    // and the temperature lookup follow the new regions.
                    this.LightAreaRectToLightArea(ref this.m_pLightAreaRect, ref this.m_pLightArea);
                    this.UpdateCTCurve(this.m_pLightArea, ref this.m_CTCurve);
                }
                else
                {
                    result = "param data error!!";
                }
            }
            return result;
        }

        /// <summary>
        /// Discards calibration edits by copying the base rectangles back, then rebuilds polygons
        /// and curve from the base set.
        /// </summary>
        public string ResetsetLightAreaCaliFromRect()
        {
            string result = "";
            for (int i = 0; i < AWB_CT_NUM; i++)
            {
                this.m_pLightAreaCaliRect[i].X = this.m_pLightAreaRect[i].X;
                this.m_pLightAreaCaliRect[i].Y = this.m_pLightAreaRect[i].Y;
                this.m_pLightAreaCaliRect[i].Width = this.m_pLightAreaRect[i].Width;
                this.m_pLightAreaCaliRect[i].Height = this.m_pLightAreaRect[i].Height;
            }
            this.LightAreaRectToLightArea(ref this.m_pLightAreaRect, ref this.m_pLightArea);
            this.UpdateCTCurve(this.m_pLightArea, ref this.m_CTCurve);
            return result;
        }

        /// <summary>
        /// Moves the top-left corner of region idx, then re-chains neighbours; idx outside 0 to 9
        /// throws IndexOutOfRangeException.
        /// </summary>
        public string SetLightAreaCaliRectByCtrlPoint(int idx, double nXval, double nYval)
        {
            string result = "";
            this.m_pLightAreaCaliRect[idx].X = (int)nXval;
            this.m_pLightAreaCaliRect[idx].Y = (int)nYval;
            // For regions 0 to 4 the height becomes the Y gap to the next region, and for 5 to 8
            // the width becomes the X gap, so each bottom or right edge meets the next region.
            // Example: moving region 2's top to 90 makes region 1's height 98 - 90 = 8 and region
            // 2's 90 - 76 = 14. Region 9 keeps its size.
            for (int i = 0; i < this.m_pLightAreaCaliRect.Length; i++)
            {
                if (i < 5)
                {
                    this.m_pLightAreaCaliRect[i].Height = this.m_pLightAreaCaliRect[i].Y - this.m_pLightAreaCaliRect[i + 1].Y;
                }
                else if (i < 9)
                {
                    this.m_pLightAreaCaliRect[i].Width = this.m_pLightAreaCaliRect[i + 1].X - this.m_pLightAreaCaliRect[i].X;
                }
            }
            this.LightAreaRectToLightArea(ref this.m_pLightAreaCaliRect, ref this.m_pLightArea);
            this.UpdateCTCurve(this.m_pLightArea, ref this.m_CTCurve);
            return result;
        }

        /// <summary>
        /// Moves the far edge of a single region: the right edge for regions below 5, the bottom
        /// for regions 5 to 8, and both for region 9, then rebuilds the colour-temperature curve.
        /// </summary>
        public string SetLightAreaCaliRectByCtrlRange(int idx, double nXval, double nYval)
        {
            string result = "";
            // Only the pass whose index equals idx changes a rectangle, so an idx outside 0 to 9
            // changes nothing but still rebuilds; unlike the control-point setter, neighbouring
            // regions are not re-chained.
            for (int i = 0; i < this.m_pLightAreaCaliRect.Length; i++)
            {
                if (i < 5 && i == idx)
                {
                    this.m_pLightAreaCaliRect[i].Width = (int)nXval - this.m_pLightAreaCaliRect[i].X;
                }
                else if (i < 9 && i == idx)
                {
                    this.m_pLightAreaCaliRect[i].Height = this.m_pLightAreaCaliRect[i].Y - (int)nYval;
                }
                else if (i == 9 && i == idx)
                {
                    this.m_pLightAreaCaliRect[i].Width = (int)nXval - this.m_pLightAreaCaliRect[i].X;
                    this.m_pLightAreaCaliRect[i].Height = this.m_pLightAreaCaliRect[i].Y - (int)nYval;
                }
            }
            this.LightAreaRectToLightArea(ref this.m_pLightAreaCaliRect, ref this.m_pLightArea);
            this.UpdateCTCurve(this.m_pLightArea, ref this.m_CTCurve);
            return result;
        }

        /// <summary>
        /// Loads the default regions, builds the curve and both rectangle sets from them, and
        /// allocates the per-region counters; it must run before statistics, gains or any region
        /// setter.
        /// </summary>
        public void LightAreaInit()
        {
            this.m_pLightArea = new AwbLightArea[AWB_CT_NUM];
            // Regions 0 to 5 stack downward in B/G at R/G of about 36 to 66, and regions 5 to 9
            // run rightward in R/G, each sharing an edge with its neighbour.
            this.m_pLightArea[0].AreaXY = new Point[]
            {
                new Point { X = 36, Y = 107 },
                new Point { X = 36, Y = 98 },
                new Point { X = 50, Y = 98 },
                new Point { X = 50, Y = 107 }
            };
            this.m_pLightArea[1].AreaXY = new Point[]
            {
                new Point { X = 36, Y = 98 },
                new Point { X = 36, Y = 88 },
                new Point { X = 50, Y = 88 },
                new Point { X = 50, Y = 98 }
            };
            this.m_pLightArea[2].AreaXY = new Point[]
            {
                new Point { X = 36, Y = 88 },
                new Point { X = 36, Y = 76 },
                new Point { X = 51, Y = 76 },
                new Point { X = 51, Y = 88 }
            };
            this.m_pLightArea[3].AreaXY = new Point[]
            {
                new Point { X = 36, Y = 76 },
                new Point { X = 36, Y = 62 },
                new Point { X = 53, Y = 62 },
                new Point { X = 53, Y = 76 }
            };
            this.m_pLightArea[4].AreaXY = new Point[]
            {
                new Point { X = 40, Y = 62 },
                new Point { X = 40, Y = 49 },
                new Point { X = 58, Y = 49 },
                new Point { X = 58, Y = 62 }
            };
            this.m_pLightArea[5].AreaXY = new Point[]
            {
                new Point { X = 49, Y = 49 },
                new Point { X = 49, Y = 29 },
                new Point { X = 66, Y = 29 },
                new Point { X = 66, Y = 49 }
            };
            this.m_pLightArea[6].AreaXY = new Point[]
            {
                new Point { X = 66, Y = 45 },
                new Point { X = 66, Y = 24 },
                new Point { X = 84, Y = 24 },
                new Point { X = 84, Y = 45 }
            };
            this.m_pLightArea[7].AreaXY = new Point[]
            {
                new Point { X = 84, Y = 37 },
                new Point { X = 84, Y = 21 },
                new Point { X = 101, Y = 21 },
                new Point { X = 101, Y = 37 }
            };
            this.m_pLightArea[8].AreaXY = new Point[]
            {
                new Point { X = 101, Y = 33 },
                new Point { X = 101, Y = 19 },
                new Point { X = 115, Y = 19 },
                new Point { X = 115, Y = 33 }
            };
            this.m_pLightArea[9].AreaXY = new Point[]
            {
                new Point { X = 115, Y = 33 },
                new Point { X = 115, Y = 19 },
                new Point { X = 125, Y = 19 },
                new Point { X = 125, Y = 33 }
            };
            // The curve arrays are allocated before UpdateCTCurve writes into them.
            this.m_CTCurve.Rgain = new int[AWB_CT_NUM];
            this.m_CTCurve.Bgain = new int[AWB_CT_NUM];
            this.m_CTCurve.RBgainDiff = new int[AWB_CT_NUM];
            this.UpdateCTCurve(this.m_pLightArea, ref this.m_CTCurve);
            this.m_pLightCount = new AwbLightCount[this.m_pLightArea.Length];
            this.m_pLightAreaRect = new Rectangle[AWB_CT_NUM];
            this.LightAreaToLightAreaRect(ref this.m_pLightArea, ref this.m_pLightAreaRect);
            this.m_pLightAreaCaliRect = new Rectangle[AWB_CT_NUM];
            // Cloning an array of Rectangle structs copies the values, so calibration edits never
            // change the base set.
            this.m_pLightAreaCaliRect = (Rectangle[])this.m_pLightAreaRect.Clone();
        }

        /// <summary>
        /// Both bounds are exclusive; see the range test in CalculateAwbStatistics.
        /// </summary>
        public void SetRGBMaxMin(int nMax, int nMin)
        {
            this.m_rgbMax = nMax;
            this.m_rgbMin = nMin;
        }

        public void SetSubSampleXY(int nSampleX, int nSampleY)
        {
            this.m_nSubSampleX = nSampleX;
            this.m_nSubSampleY = nSampleY;
        }

        /// <summary>
        /// Both ends are inclusive and index m_pLightCount directly in the Balance mode.
        /// </summary>
        public void SetCTIndex(int nStart, int nEnd)
        {
            this.m_CTStartIdx = nStart;
            this.m_CTEndIdx = nEnd;
        }

        /// <summary>
        /// Rebuilds the block list for each selected exposure from the row-major colour grid and
        /// recomputes the whole-frame gains. A list whose source has no colours is left empty and
        /// the gains are not updated from it.
        /// </summary>
        public void CalculateAwbStatistics(AwbExposureType nExposureType, AwbStatisRGB sAwbStatis)
        {
            int rgbMax = this.m_rgbMax;
            int rgbMin = this.m_rgbMin;
            ulong sumR = 0UL;
            ulong sumG = 0UL;
            ulong sumB = 0UL;
            List<AwbAlgoBlock> blocks = null;
            List<AwbStatisColor> colors = null;
            // The long pass runs for the long and both-exposure settings.
            if (nExposureType == AwbExposureType.E_AWB_LONG_EXPOSURE || nExposureType == AwbExposureType.E_AWB_BOTH_EXPOSURE)
            {
                blocks = this.m_AwbAlgoStatis.AlgoLongExposureBlock;
                colors = sAwbStatis.LongExposureStatis;
                // Cleared even when no colours arrive, so blocks from an earlier frame never
                // remain.
                blocks.Clear();
                if (colors.Count > 0)
                {
                    for (int i = 0; i < sAwbStatis.Height; i++)
                    {
                        for (int j = 0; j < sAwbStatis.Width; j++)
                        {
                            // Row-major index; the colour list must hold at least Width * Height
                            // entries.
                            int index = j + i * sAwbStatis.Width;
                            int r = colors[index].R;
                            int g = colors[index].G;
                            int b = colors[index].B;
                            sumR += (ulong)r;
                            sumG += (ulong)g;
                            sumB += (ulong)b;
                            int rGratio;
                            int bGratio;
                            // Ratios are integer percentages of G: R 120, G 100, B 80 gives 120
                            // and 80. A zero channel gives 0 and 0 instead of dividing by zero.
                            if (r == 0 || g == 0 || b == 0)
                            {
                                rGratio = 0;
                                bGratio = 0;
                            }
                            else
                            {
                                rGratio = 100 * r / g;
                                bGratio = 100 * b / g;
                            }
                            bool ok;
                            // With the defaults 4 and 224, a channel of exactly 4 or 224 fails the
                            // test.
                            if (r < rgbMax && g < rgbMax && b < rgbMax && r > rgbMin && g > rgbMin && b > rgbMin)
                            {
                                ok = true;
                            }
                            else
                            {
                                ok = false;
                            }
                            // Each block keeps its ratios, raw channels, grid column and row, the
                            // value 255 and the range flag.
                            blocks.Add(new AwbAlgoBlock(rGratio, bGratio, r, g, b, j, i, 255, ok));
                        }
                    }
                    // A zero sum would divide by zero, so it is raised to 1.
                    if (sumR == 0UL)
                    {
                        sumR = 1UL;
                    }
                    if (sumB == 0UL)
                    {
                        sumB = 1UL;
                    }
                    // G/R in 1024 fixed point: sumG 1000 and sumR 800 give 1000 * 1024 / 800 =
                    // 1280.
                    this.m_TotalGainR = (int)(sumG * 1024UL / sumR);
                    this.m_TotalGainB = (int)(sumG * 1024UL / sumB);
                }
            }
            // The short pass runs for the short and both-exposure settings.
            if (nExposureType == AwbExposureType.E_AWB_SHORT_EXPOSURE || nExposureType == AwbExposureType.E_AWB_BOTH_EXPOSURE)
            {
                blocks = this.m_AwbAlgoStatis.AlgoShortExposureBlock;
                colors = sAwbStatis.ShortExposureStatis;
                blocks.Clear();
                if (colors.Count > 0)
                {
                    for (int k = 0; k < sAwbStatis.Height; k++)
                    {
                        for (int l = 0; l < sAwbStatis.Width; l++)
                        {
                            int index2 = l + k * sAwbStatis.Width;
                            int r2 = colors[index2].R;
                            int g2 = colors[index2].G;
                            int b2 = colors[index2].B;
                            // The sums carry on from the long pass, so in both-exposure mode the
                            // gains written below cover both exposures and replace the long-pass
                            // values.
                            sumR += (ulong)r2;
                            sumG += (ulong)g2;
                            sumB += (ulong)b2;
                            int rGratio2;
                            int bGratio2;
                            if (r2 == 0 || g2 == 0 || b2 == 0)
                            {
                                rGratio2 = 0;
                                bGratio2 = 0;
                            }
                            else
                            {
                                rGratio2 = 100 * r2 / g2;
                                bGratio2 = 100 * b2 / g2;
                            }
                            bool ok2;
                            if (r2 < rgbMax && g2 < rgbMax && b2 < rgbMax && r2 > rgbMin && g2 > rgbMin && b2 > rgbMin)
                            {
                                ok2 = true;
                            }
                            else
                            {
                                ok2 = false;
                            }
                            blocks.Add(new AwbAlgoBlock(rGratio2, bGratio2, r2, g2, b2, l, k, 255, ok2));
                        }
                    }
                    if (sumR == 0UL)
                    {
                        sumR = 1UL;
                    }
                    if (sumB == 0UL)
                    {
                        sumB = 1UL;
                    }
                    this.m_TotalGainR = (int)(sumG * 1024UL / sumR);
                    this.m_TotalGainB = (int)(sumG * 1024UL / sumB);
                }
            }
        }

        /// <summary>
        /// Returns the first region whose polygon holds point (x, y), or the region count when none
        /// does.
        /// </summary>
        private int AWB_GetLightArea(ref AwbLightArea[] pAwbArea, int x, int y)
        {
            // The region count marks a point outside every region.
            int area = pAwbArea.Length;
            for (int i = 0; i < pAwbArea.Length; i++)
            {
                // A vertical left edge needs x at or right of it; otherwise, unless the edge is
                // horizontal, the edge's X at height y is found from its slope.
                if (pAwbArea[i].AreaXY[0].X == pAwbArea[i].AreaXY[1].X)
                {
                    if (x < pAwbArea[i].AreaXY[0].X)
                    {
                        continue;
                    }
                }
                else if (pAwbArea[i].AreaXY[0].Y != pAwbArea[i].AreaXY[1].Y)
                {
                    // Slope in 1/1024 steps of X per unit of Y, so the edge X at y is interpolated
                    // with integers.
                    int slope = (pAwbArea[i].AreaXY[1].X - pAwbArea[i].AreaXY[0].X) * 1024 /
                                (pAwbArea[i].AreaXY[1].Y - pAwbArea[i].AreaXY[0].Y);
                    int edgeX = (y - pAwbArea[i].AreaXY[0].Y) * slope / 1024 + pAwbArea[i].AreaXY[0].X;
                    if (x < edgeX)
                    {
                        continue;
                    }
                }
                // The right edge is tested the same way from corners 2 and 3, with x required at
                // or left of it.
                if (pAwbArea[i].AreaXY[2].X == pAwbArea[i].AreaXY[3].X)
                {
                    if (x > pAwbArea[i].AreaXY[2].X)
                    {
                        continue;
                    }
                }
                else if (pAwbArea[i].AreaXY[2].Y != pAwbArea[i].AreaXY[3].Y)
                {
                    int slope = (pAwbArea[i].AreaXY[3].X - pAwbArea[i].AreaXY[2].X) * 1024 /
                                (pAwbArea[i].AreaXY[3].Y - pAwbArea[i].AreaXY[2].Y);
                    int edgeX = (y - pAwbArea[i].AreaXY[2].Y) * slope / 1024 + pAwbArea[i].AreaXY[2].X;
                    if (x > edgeX)
                    {
                        continue;
                    }
                }
                // Y must lie between bottom and top inclusive. With shared edges a boundary point
                // goes to the lower index: default point (50, 98) lies on edges of regions 0 and 1
                // and returns 0.
                if (y >= pAwbArea[i].AreaXY[1].Y && y <= pAwbArea[i].AreaXY[0].Y)
                {
                    area = i;
                    break;
                }
            }
            return area;
        }

        /// <summary>
        /// Adds the selected blocks into the per-region counters and the gray-world sums, and tags
        /// each visited block with its region index. Counters are not cleared here, so two calls
        /// add together.
        /// </summary>
        public void AWB_CalcStatisCount(List<AwbAlgoBlock> AlgoBlock, AwbStatisRGB sAwbStatis)
        {
            int index = 0;
            this.m_TotalCount = 0;
            // An empty list leaves counters and block tags untouched.
            if (AlgoBlock.Count == 0)
            {
                return;
            }
            // The subsampling steps skip rows and columns; skipped blocks keep whatever region tag
            // they already had.
            for (int i = 0; i < sAwbStatis.Height; i += this.m_nSubSampleY)
            {
                for (int j = 0; j < sAwbStatis.Width; j += this.m_nSubSampleX)
                {
                    int pAwbArea_Num = AWB_CT_NUM;
                    index = j + i * sAwbStatis.Width;
                    if (AlgoBlock[index].OK)
                    {
                        // Gray-world sums take every in-range block, including those outside all
                        // regions.
                        this.m_GrayWorldInfo.Count++;
                        this.m_GrayWorldInfo.SumR += AlgoBlock[index].R;
                        this.m_GrayWorldInfo.SumG += AlgoBlock[index].G;
                        this.m_GrayWorldInfo.SumB += AlgoBlock[index].B;
                        // R/G is the X coordinate and B/G the Y coordinate in region space.
                        pAwbArea_Num = this.AWB_GetLightArea(ref this.m_pLightArea, AlgoBlock[index].RGratio, AlgoBlock[index].BGratio);
                        // A block outside every region returns the region count and is left out of
                        // the per-region counters.
                        if (pAwbArea_Num < this.m_pLightCount.Length)
                        {
                            this.m_pLightCount[pAwbArea_Num].Count++;
                            this.m_pLightCount[pAwbArea_Num].TotalR += (uint)AlgoBlock[index].R;
                            this.m_pLightCount[pAwbArea_Num].TotalG += (uint)AlgoBlock[index].G;
                            this.m_pLightCount[pAwbArea_Num].TotalB += (uint)AlgoBlock[index].B;
                            this.m_pLightCount[pAwbArea_Num].TotalRG += (uint)AlgoBlock[index].RGratio;
                            this.m_pLightCount[pAwbArea_Num].TotalBG += (uint)AlgoBlock[index].BGratio;
                        }
                        this.m_TotalCount++;
                    }
                    // Out-of-range blocks and blocks outside all regions are both tagged
                    // AWB_CT_NUM, which is 10.
                    AlgoBlock[index].LightIndex = pAwbArea_Num;
                }
            }
        }

        /// <summary>
        /// Runs one statistics frame in the order the counters need: reset gray-world sums, rebuild
        /// blocks, clear region counters, count, then average.
        /// </summary>
        public void AWB_GetStatistics(AwbExposureType nExposureType, AwbStatisRGB sAwbStatis)
        {
            this.m_GrayWorldInfo = new GrayWorldInfo(0, 0, 0, 0);
            this.CalculateAwbStatistics(nExposureType, sAwbStatis);
            if (this.m_pLightCount != null)
            {
                Array.Clear(this.m_pLightCount, 0, this.m_pLightCount.Length);
            }
            for (int i = 0; i < this.m_pLightCount.Length; i++)
            {
                // Each slot records its own region index, so the Normal mode can still tell which
                // region a slot came from after sorting a copy.
                this.m_pLightCount[i].LightSource = i;
            }
            List<AwbAlgoBlock> blocks = null;
            // In both-exposure mode long and short blocks add into the same counters.
            if (nExposureType == AwbExposureType.E_AWB_LONG_EXPOSURE || nExposureType == AwbExposureType.E_AWB_BOTH_EXPOSURE)
            {
                blocks = this.m_AwbAlgoStatis.AlgoLongExposureBlock;
                this.AWB_CalcStatisCount(blocks, sAwbStatis);
            }
            if (nExposureType == AwbExposureType.E_AWB_SHORT_EXPOSURE || nExposureType == AwbExposureType.E_AWB_BOTH_EXPOSURE)
            {
                blocks = this.m_AwbAlgoStatis.AlgoShortExposureBlock;
                this.AWB_CalcStatisCount(blocks, sAwbStatis);
            }
            // Integer averages: TotalR 1000 over 3 blocks gives 333.
            for (int j = 0; j < this.m_pLightCount.Length; j++)
            {
                if (this.m_pLightCount[j].Count > 0)
                {
                    this.m_pLightCount[j].AvgR = this.m_pLightCount[j].TotalR / (uint)this.m_pLightCount[j].Count;
                    this.m_pLightCount[j].AvgG = this.m_pLightCount[j].TotalG / (uint)this.m_pLightCount[j].Count;
                    this.m_pLightCount[j].AvgB = this.m_pLightCount[j].TotalB / (uint)this.m_pLightCount[j].Count;
                }
                else
                {
                    // An empty region gets averages of 1 rather than dividing by a zero count.
                    this.m_pLightCount[j].AvgR = 1U;
                    this.m_pLightCount[j].AvgG = 1U;
                    this.m_pLightCount[j].AvgB = 1U;
                }
            }
        }

        /// <summary>
        /// Returns a new array of the calibration rectangles; changing it does not change stored
        /// regions.
        /// </summary>
        public void GetCtCurveAreaRect(out Rectangle[] pLightArea)
        {
            pLightArea = null;
            pLightArea = new Rectangle[this.m_pLightAreaCaliRect.Length];
            for (int i = 0; i < this.m_pLightAreaCaliRect.Length; i++)
            {
                pLightArea[i] = new Rectangle(
                    this.m_pLightAreaCaliRect[i].X,
                    this.m_pLightAreaCaliRect[i].Y,
                    this.m_pLightAreaCaliRect[i].Width,
                    this.m_pLightAreaCaliRect[i].Height);
            }
        }

        /// <summary>
        /// Fills the list with each calibration region's centre; a null list is replaced and an
        /// existing one cleared.
        /// </summary>
        public string GetCTCurveCenterPoint(ref List<PointF> pCurveCenterPt)
        {
            string result = "";
            if (pCurveCenterPt == null)
            {
                pCurveCenterPt = new List<PointF>();
            }
            pCurveCenterPt.Clear();
            for (int i = 0; i < this.m_pLightAreaCaliRect.Length; i++)
            {
                // Halving is integer before the float cast: region 0 with X 36, width 14, Y 107,
                // height 9 gives (43, 103).
                pCurveCenterPt.Add(new PointF(
                    (float)(this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width / 2),
                    (float)(this.m_pLightAreaCaliRect[i].Y - this.m_pLightAreaCaliRect[i].Height / 2)));
            }
            return result;
        }

        /// <summary>
        /// Returns a field-by-field copy of the region counters, so callers cannot change internal
        /// state through it.
        /// </summary>
        public void GetStatisCount(out AwbLightCount[] pStatisCount)
        {
            pStatisCount = null;
            pStatisCount = new AwbLightCount[this.m_pLightCount.Length];
            for (int i = 0; i < this.m_pLightCount.Length; i++)
            {
                pStatisCount[i].LightSource = this.m_pLightCount[i].LightSource;
                pStatisCount[i].Count = this.m_pLightCount[i].Count;
                pStatisCount[i].AvgR = this.m_pLightCount[i].AvgR;
                pStatisCount[i].AvgG = this.m_pLightCount[i].AvgG;
                pStatisCount[i].AvgB = this.m_pLightCount[i].AvgB;
                pStatisCount[i].TotalR = this.m_pLightCount[i].TotalR;
                pStatisCount[i].TotalG = this.m_pLightCount[i].TotalG;
                pStatisCount[i].TotalB = this.m_pLightCount[i].TotalB;
                pStatisCount[i].TotalRG = this.m_pLightCount[i].TotalRG;
                pStatisCount[i].TotalBG = this.m_pLightCount[i].TotalBG;
            }
        }

        /// <summary>
        /// Looks up the temperature from the R-B gain difference on the falling curve. Default
        /// example: 530 lies between 817 at 6500 K and 244 at 5000 K; Interp gives (530 - 817) *
        /// (5000 - 6500) * 1024 / (244 - 817) = -769340, shifted right 10 is -752, so the result is
        /// 5748 K.
        /// </summary>
        private int AWB_CalculateColorTemp_New(int Rgain, int Bgain)
        {
            int xx = Rgain - Bgain;
            return this.Interp_LUT(AWB_CT_NUM, this.m_CTCurve.RBgainDiff, this.ColorTemperature, xx);
        }

        /// <summary>
        /// Blends the gains of the most populated regions within the index range; when no such
        /// region has blocks, the gains passed in stay as they were.
        /// </summary>
        private void pAWB_GetLightGain_Normal(ref int lightRgain, ref int lightBgain)
        {
            int ratio = 0;
            // A copy is sorted so that m_pLightCount keeps its region order.
            AwbLightCount[] counts = new AwbLightCount[this.m_pLightCount.Length];
            Array.Copy(this.m_pLightCount, counts, counts.Length);
            for (int i = 0; i < counts.Length; i++)
            {
                // Regions outside the range get a zero count, sort to the end and carry no weight,
                // though their totals stay.
                if (i < this.m_CTStartIdx || i > this.m_CTEndIdx)
                {
                    counts[i].Count = 0;
                }
            }
            // Sorts by count, largest first; Array.Sort is not stable, so regions with equal
            // counts may come out in any order.
            Array.Sort(counts, delegate (AwbLightCount lightcount1, AwbLightCount lightcount2)
            {
                return 0 - lightcount1.Count.CompareTo(lightcount2.Count);
            });
            ulong sumR0 = 0UL;
            ulong sumB0 = 0UL;
            ulong sumR1 = 0UL;
            ulong sumB1 = 0UL;
            ulong sumR2 = 0UL;
            ulong sumB2 = 0UL;
            // The top two regions share the first blend; a zero total means no in-range region had
            // blocks.
            int totalCount = counts[0].Count + counts[1].Count;
            int lightSource = counts[0].LightSource;
            int lightSource2 = counts[1].LightSource;
            int lightSource3 = counts[2].LightSource;
            if (totalCount > 0)
            {
                // Adding half the count to each total rounds the G/R and G/B ratios.
                sumR0 = counts[0].TotalR + (ulong)counts[0].Count / 2UL;
                ulong sumG0 = (ulong)counts[0].TotalG + (ulong)counts[0].Count / 2UL;
                sumB0 = counts[0].TotalB + (ulong)counts[0].Count / 2UL;
                int gainR0 = (int)(sumG0 * 1024UL / sumR0);
                int gainB0 = (int)(sumG0 * 1024UL / sumB0);
                int gainR1;
                int gainB1;
                // Without R and B totals the second region reuses the first region's gains.
                if (counts[1].TotalR > 0U && counts[1].TotalB > 0U)
                {
                    sumR1 = counts[1].TotalR + (ulong)counts[1].Count / 2UL;
                    ulong sumG1 = (ulong)counts[1].TotalG + (ulong)counts[1].Count / 2UL;
                    sumB1 = counts[1].TotalB + (ulong)counts[1].Count / 2UL;
                    gainR1 = (int)(sumG1 * 1024UL / sumR1);
                    gainB1 = (int)(sumG1 * 1024UL / sumB1);
                }
                else
                {
                    gainR1 = gainR0;
                    gainB1 = gainB0;
                }
                int weightMain = counts[0].Count;
                int weightExtra = counts[1].Count;
                // Count-weighted mean: 300 blocks at 1500 and 100 at 1300 give (450000 + 130000) /
                // 400 = 1450.
                lightRgain = (weightMain * gainR0 + weightExtra * gainR1) / totalCount;
                lightBgain = (weightMain * gainB0 + weightExtra * gainB1) / totalCount;
                // A third region is blended only when it has totals, holds more than 20 percent of
                // the second's count, and the top region lies between the other two by index.
                if (counts[2].TotalR > 0U && counts[2].TotalB > 0U)
                {
                    sumR2 = counts[2].TotalR + (ulong)counts[2].Count / 2UL;
                    ulong sumG2 = (ulong)counts[2].TotalG + (ulong)counts[2].Count / 2UL;
                    sumB2 = counts[2].TotalB + (ulong)counts[2].Count / 2UL;
                    int gainR2 = (int)(sumG2 * 1024UL / sumR2);
                    int gainB2 = (int)(sumG2 * 1024UL / sumB2);
                    totalCount = counts[0].Count + counts[1].Count + counts[2].Count;
                    weightMain = counts[0].Count + counts[1].Count;
                    weightExtra = counts[2].Count;
                    if (counts[1].Count > 0)
                    {
                        ratio = counts[2].Count * 100 / counts[1].Count;
                    }
                    else
                    {
                        ratio = 0;
                    }
                    // Example: counts 300, 100 and 30 give ratio 30; regions 4, 3 and 5 meet the
                    // neighbour rule, so the result becomes (400 * 1450 + 30 * gainR2) / 430.
                    if (ratio > 20)
                    {
                        bool ascending = lightSource3 == lightSource + 1 && lightSource2 == lightSource - 1;
                        bool descending = lightSource3 == lightSource - 1 && lightSource2 == lightSource + 1;
                        if (ascending || descending)
                        {
                            lightRgain = (weightMain * lightRgain + weightExtra * gainR2) / totalCount;
                            lightBgain = (weightMain * lightBgain + weightExtra * gainB2) / totalCount;
                            this.m_DebugMsg += "Light Gain2: " + lightRgain + ", " + lightBgain + Environment.NewLine;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gains from the mean over all blocks that passed the range check, whatever their region.
        /// The divisors are clamped to at least 1.
        /// </summary>
        private void pAWB_GetLightGain_GrayWorld(ref int lightRgain, ref int lightBgain)
        {
            uint sumR = 0U;
            uint sumG = 0U;
            uint sumB = 0U;
            // Half the count is added for rounding: SumR 8000, SumG 10000 over 100 blocks give
            // 8050 and 10050, so the R gain is 1024 * 10050 / 8050 = 1278.
            sumR = (uint)(this.m_GrayWorldInfo.SumR + this.m_GrayWorldInfo.Count / 2);
            sumG = (uint)(this.m_GrayWorldInfo.SumG + this.m_GrayWorldInfo.Count / 2);
            sumB = (uint)(this.m_GrayWorldInfo.SumB + this.m_GrayWorldInfo.Count / 2);
            if (sumR < 1U)
            {
                sumR = 1U;
            }
            if (sumG < 1U)
            {
                sumG = 1U;
            }
            if (sumB < 1U)
            {
                sumB = 1U;
            }
            lightRgain = (int)(1024UL * sumG / sumR);
            lightBgain = (int)(1024UL * sumG / sumB);
        }

        /// <summary>
        /// Gains from the pooled totals of regions CTStart to CTEnd inclusive. Both indexes must be
        /// within 0 to AWB_CT_NUM - 1.
        /// </summary>
        private void pAWB_GetLightGain_Balance(ref int lightRgain, ref int lightBgain)
        {
            uint count = 0U;
            uint sumR = 0U;
            uint sumG = 0U;
            uint sumB = 0U;
            // Totals of all regions in the range are pooled before dividing, so a busy region
            // outweighs a sparse one.
            for (int i = this.m_CTStartIdx; i <= this.m_CTEndIdx; i++)
            {
                count += (uint)this.m_pLightCount[i].Count;
                sumR += this.m_pLightCount[i].TotalR;
                sumG += this.m_pLightCount[i].TotalG;
                sumB += this.m_pLightCount[i].TotalB;
            }
            // Half the pooled count is added to each sum for rounding, as in the other modes.
            sumR += count / 2U;
            sumG += count / 2U;
            sumB += count / 2U;
            if (sumR < 1U)
            {
                sumR = 1U;
            }
            if (sumG < 1U)
            {
                sumG = 1U;
            }
            if (sumB < 1U)
            {
                sumB = 1U;
            }
            lightRgain = (int)(1024UL * sumG / sumR);
            lightBgain = (int)(1024UL * sumG / sumB);
        }

        /// <summary>
        /// Turns the counters from the latest AWB_GetStatistics into final gains by the selected
        /// mode, then sets the colour temperature from those gains.
        /// </summary>
        public void AWB_CalcGain()
        {
            // Starting at unity means a Normal pass that finds no blocks leaves the gains at 1024.
            int gainR = AWB_GAIN_BASE;
            int gainB = AWB_GAIN_BASE;
            if (this.m_AlgMode == AwbAlgMode.e_AWB_ALG_GRAYWORLD)
            {
                this.pAWB_GetLightGain_GrayWorld(ref gainR, ref gainB);
            }
            else if (this.m_AlgMode == AwbAlgMode.e_AWB_ALG_NORMAL)
            {
                this.pAWB_GetLightGain_Normal(ref gainR, ref gainB);
            }
            else
            {
                this.pAWB_GetLightGain_Balance(ref gainR, ref gainB);
            }
            this.m_FinalGainR = gainR;
            this.m_FinalGainB = gainB;
            // The temperature always follows the gains just computed, whatever mode produced them.
            this.m_ColorTemp = this.AWB_CalculateColorTemp_New(this.m_FinalGainR, this.m_FinalGainB);
        }

        /// <summary>
        /// Returns each calibration region's top-left corner, the same point
        /// SetLightAreaCaliRectByCtrlPoint moves.
        /// </summary>
        public string GetCTAreaCtrlPoint(ref List<PointF> pCurveCtrlPt)
        {
            string result = "";
            if (pCurveCtrlPt == null)
            {
                pCurveCtrlPt = new List<PointF>();
            }
            pCurveCtrlPt.Clear();
            for (int i = 0; i < this.m_pLightAreaCaliRect.Length; i++)
            {
                pCurveCtrlPt.Add(new PointF((float)this.m_pLightAreaCaliRect[i].X, (float)this.m_pLightAreaCaliRect[i].Y));
            }
            return result;
        }

        /// <summary>
        /// Returns each region's far-edge handle, matching the edges
        /// SetLightAreaCaliRectByCtrlRange moves.
        /// </summary>
        public string GetCTAreaCtrlRange(ref List<PointF> pCurveCtrlRange)
        {
            string result = "";
            if (pCurveCtrlRange == null)
            {
                pCurveCtrlRange = new List<PointF>();
            }
            pCurveCtrlRange.Clear();
            for (int i = 0; i < this.m_pLightAreaCaliRect.Length; i++)
            {
                int x;
                int y;
                // Regions 0 to 4 give the middle of the right edge, region 9 its bottom-right
                // corner, and regions 5 to 8 the middle of the bottom edge. Region 0 by default
                // gives (50, 103).
                if (i < 5)
                {
                    x = this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width;
                    y = this.m_pLightAreaCaliRect[i].Y - this.m_pLightAreaCaliRect[i].Height / 2;
                }
                else if (i == this.m_pLightAreaCaliRect.Length - 1)
                {
                    x = this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width;
                    y = this.m_pLightAreaCaliRect[i].Y - this.m_pLightAreaCaliRect[i].Height;
                }
                else
                {
                    x = this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width / 2;
                    y = this.m_pLightAreaCaliRect[i].Y - this.m_pLightAreaCaliRect[i].Height;
                }
                pCurveCtrlRange.Add(new PointF((float)x, (float)y));
            }
            return result;
        }

        /// <summary>
        /// Builds a closed outline around regions nStartIdx to nEndIdx, both within 0 to 9; the
        /// start index must not exceed the end, or the closing step throws for an empty list.
        /// </summary>
        public string GetCTCurveBoundary(int nStartIdx, int nEndIdx, ref List<PointF> pCurveBoundary)
        {
            string result = "";
            if (pCurveBoundary == null)
            {
                pCurveBoundary = new List<PointF>();
            }
            pCurveBoundary.Clear();
            // Forward pass: the right edges of the stacked regions, then the top edges of the row
            // regions.
            for (int i = nStartIdx; i <= nEndIdx; i++)
            {
                float x;
                float y;
                if (i < 5)
                {
                    x = (float)(this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width);
                    y = (float)this.m_pLightAreaCaliRect[i].Y;
                    pCurveBoundary.Add(new PointF(x, y));
                    y = (float)(this.m_pLightAreaCaliRect[i].Y - this.m_pLightAreaCaliRect[i].Height);
                    pCurveBoundary.Add(new PointF(x, y));
                }
                else if (i == 5)
                {
                    x = (float)(this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width);
                    y = (float)this.m_pLightAreaCaliRect[i].Y;
                    pCurveBoundary.Add(new PointF(x, y));
                }
                else
                {
                    x = (float)this.m_pLightAreaCaliRect[i].X;
                    y = (float)this.m_pLightAreaCaliRect[i].Y;
                    pCurveBoundary.Add(new PointF(x, y));
                    x = (float)(this.m_pLightAreaCaliRect[i].X + this.m_pLightAreaCaliRect[i].Width);
                    y = (float)this.m_pLightAreaCaliRect[i].Y;
                    pCurveBoundary.Add(new PointF(x, y));
                }
            }
            // Backward pass: the bottom edges of the row regions, then up the left edges of the
            // stacked regions; region 5 adds three corners to turn from one side to the other.
            for (int j = nEndIdx; j >= nStartIdx; j--)
            {
                int idx = j;
                float x;
                float y;
                if (idx > 5)
                {
                    x = (float)(this.m_pLightAreaCaliRect[idx].X + this.m_pLightAreaCaliRect[idx].Width);
                    y = (float)(this.m_pLightAreaCaliRect[idx].Y - this.m_pLightAreaCaliRect[idx].Height);
                    pCurveBoundary.Add(new PointF(x, y));
                    x = (float)this.m_pLightAreaCaliRect[idx].X;
                    pCurveBoundary.Add(new PointF(x, y));
                }
                else if (idx == 5)
                {
                    x = (float)(this.m_pLightAreaCaliRect[idx].X + this.m_pLightAreaCaliRect[idx].Width);
                    y = (float)(this.m_pLightAreaCaliRect[idx].Y - this.m_pLightAreaCaliRect[idx].Height);
                    pCurveBoundary.Add(new PointF(x, y));
                    x = (float)this.m_pLightAreaCaliRect[idx].X;
                    pCurveBoundary.Add(new PointF(x, y));
                    y = (float)this.m_pLightAreaCaliRect[idx].Y;
                    pCurveBoundary.Add(new PointF(x, y));
                }
                else
                {
                    x = (float)this.m_pLightAreaCaliRect[idx].X;
                    y = (float)(this.m_pLightAreaCaliRect[idx].Y - this.m_pLightAreaCaliRect[idx].Height);
                    pCurveBoundary.Add(new PointF(x, y));
                    x = (float)this.m_pLightAreaCaliRect[idx].X;
                    y = (float)this.m_pLightAreaCaliRect[idx].Y;
                    pCurveBoundary.Add(new PointF(x, y));
                }
            }
            // Repeating the first point closes the outline for drawing.
            pCurveBoundary.Add(pCurveBoundary[0]);
            return result;
        }

        /// <summary>
        /// Copies the R/G and B/G ratios of the stored blocks into point lists in region space for
        /// the selected exposures; a list for an unselected exposure is cleared and left empty.
        /// </summary>
        public string GetCTAreaStatis(AwbExposureType exposure_type, ref AwbAreaStatis pCurveStatis)
        {
            string result = "";
            if (pCurveStatis == null)
            {
                pCurveStatis = new AwbAreaStatis();
            }
            pCurveStatis.AwbAreaLongExposureStatis.Clear();
            pCurveStatis.AwbAreaShortExposureStatis.Clear();
            List<AwbAlgoBlock> blocks = null;
            if (exposure_type == AwbExposureType.E_AWB_LONG_EXPOSURE || exposure_type == AwbExposureType.E_AWB_BOTH_EXPOSURE)
            {
                blocks = this.m_AwbAlgoStatis.AlgoLongExposureBlock;
                // Reads the blocks from the latest CalculateAwbStatistics, so the points match the
                // last frame processed.
                for (int i = 0; i < blocks.Count; i++)
                {
                    pCurveStatis.AwbAreaLongExposureStatis.Add(new PointF((float)blocks[i].RGratio, (float)blocks[i].BGratio));
                }
            }
            if (exposure_type == AwbExposureType.E_AWB_SHORT_EXPOSURE || exposure_type == AwbExposureType.E_AWB_BOTH_EXPOSURE)
            {
                blocks = this.m_AwbAlgoStatis.AlgoShortExposureBlock;
                for (int j = 0; j < blocks.Count; j++)
                {
                    pCurveStatis.AwbAreaShortExposureStatis.Add(new PointF((float)blocks[j].RGratio, (float)blocks[j].BGratio));
                }
            }
            return result;
        }
    }
}
