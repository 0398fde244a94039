/*
 * Holds ten calibration areas, one per entry of a falling colour-temperature table, and keeps
 * three views of them in step: float rectangles (m_AwbCalibLTArea), control points with range
 * values (m_AwbCurveParam, m_AwbRangeParam) and integer corner quads (m_AwbLightArea). Areas
 * before m_AwbMidCTIdx are chained with Y falling as the index rises, and the rest are chained
 * with X rising, so each area's top-left corner is its control point and the next control point
 * fixes its height or width. Callers load areas through SetCTParamAPIFormat or
 * SetCTParamDbgFormat, edit them by moving control or range points, and read them back as
 * rectangles, flat int arrays, outline polygons or handle points. Each successful edit ends in
 * CTCurveParamsToLightArea, which rebuilds the rectangles and then the quads. GetLightSourceIndex
 * classifies a point against quads copied out by GetAlgoLightArea, and the string-returning
 * setters report success as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace AwbAnalyzer
{
    /// <summary>
    /// All state is per instance. The constructor fills the curve and quad arrays that every
    /// conversion writes into, and until a Set...Format call succeeds all ten rectangles and all
    /// range values are zero.
    /// </summary>
    class AwbUtility
    {
        // -------- AWB Classes --------
        public class AwbCurveParam
        {
            /// <summary>
            /// Top-left X of the matching area, copied from it in LightAreaToCTCurveParams and used
            /// as that area's left edge when the areas are rebuilt.
            /// </summary>
            public float CtrlPtX; // control point X
            /// <summary>
            /// Top edge of the matching area; for indices below m_AwbMidCTIdx it is also the bottom
            /// edge of the area before it.
            /// </summary>
            public float CtrlPtY; // control point Y
            /// <summary>
            /// Label only: no geometry reads it, and it is set from m_AwbCalibCT for the same slot.
            /// </summary>
            public int ColorTemp; // Color Temp

            /// <summary>
            /// ColorTemp starts at 5000 here and is replaced by the table value the first time
            /// LightAreaToCTCurveParams runs.
            /// </summary>
            public AwbCurveParam()
            {
                this.CtrlPtX = 0f;
                this.CtrlPtY = 0f;
                this.ColorTemp = 5000;
            }

            public AwbCurveParam(float px, float py, int colortemp)
            {
                this.CtrlPtX = px;
                this.CtrlPtY = py;
                this.ColorTemp = colortemp;
            }
        }

        /// <summary>
        /// Integer corner quad. As LightAreaToAlgoCTParams fills it, P0 is top-left, P1
        /// bottom-left, P2 bottom-right and P3 top-right; GetLightSourceIndex treats P0–P1 as the
        /// left edge, P2–P3 as the right edge and P1_Y..P0_Y as the vertical span.
        /// </summary>
        public class AwbAlgoLightArea
        {
            public int P0_X;
            public int P0_Y;

            public int P1_X;
            public int P1_Y;

            public int P2_X;
            public int P2_Y;

            public int P3_X;
            public int P3_Y;

            public AwbAlgoLightArea()
            {
                this.P0_X = 0;
                this.P0_Y = 0;

                this.P1_X = 0;
                this.P1_Y = 0;

                this.P2_X = 0;
                this.P2_Y = 0;

                this.P3_X = 0;
                this.P3_Y = 0;
            }
        }

        /// <summary>
        /// Sizes every per-area array; the literal table in m_AwbCalibCT has exactly this many
        /// entries, so the two must change together.
        /// </summary>
        private const int AWB_CT_CURVE_NUM = 10;

        /// <summary>
        /// Index i labels area i, from the hottest (index 0) to the coolest (index 9).
        /// </summary>
        private int[]          m_AwbCalibCT       = new int[] { 20000, 15000, 10000, 6500, 5000, 4000, 3000, 2300, 1500, 1000 };
        /// <summary>
        /// Y is the top edge and Y - Height the bottom edge, so y grows upward here. Being structs,
        /// the entries start as all-zero rectangles without any allocation.
        /// </summary>
        private RectangleF[]   m_AwbCalibLTArea   = new RectangleF[AWB_CT_CURVE_NUM];
        /// <summary>
        /// One control point per area, holding that area's top-left corner; allocated in the
        /// constructor.
        /// </summary>
        private AwbCurveParam[] m_AwbCurveParam = new AwbCurveParam[AWB_CT_CURVE_NUM];
        /// <summary>
        /// Integer corner form of m_AwbCalibLTArea, refreshed only by LightAreaToAlgoCTParams.
        /// </summary>
        private AwbAlgoLightArea[] m_AwbLightArea = new AwbAlgoLightArea[AWB_CT_CURVE_NUM];

        /// <summary>
        /// Split index between the two chains: areas 0..4 stack vertically and areas 5..9 run
        /// horizontally. With the table above, index 5 is the 4000 entry. Area 5 is the joint: its
        /// top meets area 4's bottom and its right edge meets area 6's left edge.
        /// </summary>
        private int m_AwbMidCTIdx = 5;
        /// <summary>
        /// Empties the text that LogMsg appends to.
        /// </summary>
        public  void LogMsgClear()
        {
            this.m_AwbDebugLog = "";
        }
        /// <summary>
        /// Appends one line; the log grows until LogMsgClear is called.
        /// </summary>
        public void LogMsg(string strMsg)
        {
            this.m_AwbDebugLog = this.m_AwbDebugLog + strMsg + Environment.NewLine;
        }

        /// <summary>
        /// Returns the whole accumulated log, one message per line.
        /// </summary>
        public string GetLogMsg()
        {
            return this.m_AwbDebugLog;
        }

        /// <summary>
        /// Builds each integer quad from its rectangle. The casts truncate toward zero and apply to
        /// the computed sum or difference, e.g. Y = 99.5 and Height = 20 give P1_Y = (int)79.5 =
        /// 79, while P0_Y = (int)99.5 = 99.
        /// </summary>
        private void LightAreaToAlgoCTParams()
        {
            // Algo Area <=> Cali Area
            for (int idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
            {
                this.m_AwbLightArea[idx].P0_X = (int)this.m_AwbCalibLTArea[idx].X;
                this.m_AwbLightArea[idx].P0_Y = (int)this.m_AwbCalibLTArea[idx].Y;

                this.m_AwbLightArea[idx].P1_X = (int)this.m_AwbCalibLTArea[idx].X;
                this.m_AwbLightArea[idx].P1_Y = (int)(this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height);

                this.m_AwbLightArea[idx].P2_X = (int)(this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width);
                this.m_AwbLightArea[idx].P2_Y = (int)(this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height);

                this.m_AwbLightArea[idx].P3_X = (int)(this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width);
                this.m_AwbLightArea[idx].P3_Y = (int)this.m_AwbCalibLTArea[idx].Y;
            }
        }

        /// <summary>
        /// Checks that integer rectangles are chained: below the mid index each top must equal the
        /// previous bottom, above it the next left edge must equal this right edge, and the mid
        /// area must meet both conditions. Every failing index is logged, and checking goes on
        /// after a failure so that all of them show up; the result is false if any failed.
        /// </summary>
        private bool CheckLightArea(Rectangle[] pLightArea)
        {
            bool bretcode = true;

            bool bflag = true;
            // Runs from 1 to Length - 2, because the vertical test reads idx - 1 and the
            // horizontal test reads idx + 1; areas 0 and 9 are only checked as neighbours.
            for (int idx = 1; idx < pLightArea.Length - 1; idx++)
            {
                bflag = true;
                if (idx == this.m_AwbMidCTIdx)
                {
                    // Center LightArea is special handling
                    if (pLightArea[idx].Y != (pLightArea[idx - 1].Y - pLightArea[idx - 1].Height))
                    {
                        bretcode = false;
                        bflag = false;
                    }

                    // Same condition as X[idx+1] == X[idx] + Width[idx], written with the width
                    // moved to the other side.
                    if ((pLightArea[idx + 1].X - pLightArea[idx].Width) != pLightArea[idx].X)
                    {
                        bretcode = false;
                        bflag = false;
                    }
                }
                else
                {
                    if (idx < this.m_AwbMidCTIdx)
                    {
                        if (pLightArea[idx].Y != (pLightArea[idx - 1].Y - pLightArea[idx - 1].Height))
                        {
                            bretcode = false;
                            bflag = false;
                        }
                    }
                    else
                    {
                        if (pLightArea[idx + 1].X != (pLightArea[idx].X + pLightArea[idx].Width))
                        {
                            bretcode = false;
                            bflag = false;
                        }
                    }
                }

                if (!bflag)
                {
                    // Logs the failing rectangle as X,Y,Width,Height.
                    this.LogMsg("Error[" + idx + "] : " + pLightArea[idx].X + "," + pLightArea[idx].Y + "," + pLightArea[idx].Width + "," + pLightArea[idx].Height);
                }
            }

            return bretcode;
        }

        /// <summary>
        /// Derives control points and range values from the rectangles. Below the mid index the
        /// range is the width, because the height comes from the next control point. From the mid
        /// index on the range is the height, because the width comes from the next control point.
        /// The last area has no next point, so it stores both: height in slot 9 and width in the
        /// extra slot 10.
        /// </summary>
        private void LightAreaToCTCurveParams()
        {
            // Light Area => Ctrl Point
            this.LogMsg("LightArea to CT Ctrl Point");

            for (int idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
            {
                this.m_AwbCurveParam[idx].CtrlPtX = this.m_AwbCalibLTArea[idx].X;
                this.m_AwbCurveParam[idx].CtrlPtY = this.m_AwbCalibLTArea[idx].Y;
                this.m_AwbCurveParam[idx].ColorTemp = this.m_AwbCalibCT[idx];

                if (idx < this.m_AwbMidCTIdx)
                {
                    // Width is free for vertically stacked areas.
                    this.m_AwbRangeParam[idx] = this.m_AwbCalibLTArea[idx].Width;
                }
                else if (idx == this.m_AwbCalibLTArea.Length - 1)
                {
                    // Slot idx + 1 (10) exists only because m_AwbRangeParam has one more entry
                    // than there are areas.
                    this.m_AwbRangeParam[idx] = this.m_AwbCalibLTArea[idx].Height;
                    this.m_AwbRangeParam[idx + 1] = this.m_AwbCalibLTArea[idx].Width;
                }
                else
                {
                    this.m_AwbRangeParam[idx] = this.m_AwbCalibLTArea[idx].Height;
                }

                // Logs index, colour temperature and control point for each area.
                this.LogMsg("[" + idx + "] : " + this.m_AwbCurveParam[idx].ColorTemp + "," + this.m_AwbCurveParam[idx].CtrlPtX + "," + this.m_AwbCurveParam[idx].CtrlPtY);
            }
        }

        /// <summary>
        /// Rebuilds each rectangle from its control point, its range value and the next control
        /// point, then refreshes the quads. Example: control Y of areas 0 and 1 are 900 and 800, so
        /// area 0 becomes 100 tall no matter what height it had before. Moving one control point
        /// therefore reshapes both its own area and the one before it.
        /// </summary>
        private void CTCurveParamsToLightArea()
        {
            // Ctrl Point => Light Area
            for (int idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
            {
                if (idx < this.m_AwbMidCTIdx)
                {
                    this.m_AwbCalibLTArea[idx].X = this.m_AwbCurveParam[idx].CtrlPtX;
                    this.m_AwbCalibLTArea[idx].Width = this.m_AwbRangeParam[idx];
                    this.m_AwbCalibLTArea[idx].Y = this.m_AwbCurveParam[idx].CtrlPtY;
                    // Reads control point idx + 1, which is at most the mid point here, so the
                    // index stays in range.
                    this.m_AwbCalibLTArea[idx].Height = this.m_AwbCurveParam[idx].CtrlPtY - this.m_AwbCurveParam[idx + 1].CtrlPtY;
                }
                else if (idx == this.m_AwbMidCTIdx)
                {
                    this.m_AwbCalibLTArea[idx].X = this.m_AwbCurveParam[idx].CtrlPtX;
                    // The mid area's width spans to area 6's control X, and its height is its own
                    // range value.
                    this.m_AwbCalibLTArea[idx].Width = this.m_AwbCurveParam[idx + 1].CtrlPtX - this.m_AwbCurveParam[idx].CtrlPtX;
                    this.m_AwbCalibLTArea[idx].Y = this.m_AwbCurveParam[idx].CtrlPtY;
                    this.m_AwbCalibLTArea[idx].Height = this.m_AwbRangeParam[idx];
                }
                else if (idx == this.m_AwbCalibLTArea.Length - 1)
                {
                    // The last area has no neighbour after it, so both sizes come from range slots
                    // 9 and 10.
                    this.m_AwbCalibLTArea[idx].Y = this.m_AwbCurveParam[idx].CtrlPtY;
                    this.m_AwbCalibLTArea[idx].Height = this.m_AwbRangeParam[idx];
                    this.m_AwbCalibLTArea[idx].X = this.m_AwbCurveParam[idx].CtrlPtX;
                    this.m_AwbCalibLTArea[idx].Width = this.m_AwbRangeParam[idx + 1];
                }
                else
                {
                    this.m_AwbCalibLTArea[idx].Y = this.m_AwbCurveParam[idx].CtrlPtY;
                    this.m_AwbCalibLTArea[idx].Height = this.m_AwbRangeParam[idx];
                    this.m_AwbCalibLTArea[idx].X = this.m_AwbCurveParam[idx].CtrlPtX;
                    // Width reaches to the next control X. If that point lies left of this one the
                    // width turns negative, and nothing here rejects that.
                    this.m_AwbCalibLTArea[idx].Width = this.m_AwbCurveParam[idx + 1].CtrlPtX - this.m_AwbCurveParam[idx].CtrlPtX;
                }
            }

            // Algo Area <=> Cali Area
            this.LightAreaToAlgoCTParams();
        }

        /// <summary>
        /// Builds a closed outline around areas nStartIdx..nEndIdx. The forward pass walks the
        /// right side of the vertical stack and then the tops of the horizontal run; the backward
        /// pass returns along the bottoms of the horizontal run and the left side of the stack.
        /// Example with 2..7: the forward pass adds 6 + 1 + 4 = 11 points, the backward pass 4 + 3
        /// + 6 = 13, and the closing copy of the first point makes 25. The range must be non-empty,
        /// since closing the outline reads element 0. The returned string is always empty.
        /// </summary>
        private string GetCTCurveOuter(int nStartIdx, int nEndIdx, ref List<PointF> pCurveBoundary)
        {
            string strRetCode = "";

            float nXval;
            float nYval;
            int iIdx;

            // A null list is replaced and an existing one is reused after clearing, which is why
            // the parameter is passed by ref.
            if (pCurveBoundary == null)
            {
                pCurveBoundary = new List<PointF>();
            }
            else
            {
                pCurveBoundary.Clear();
            }

            // Outward pass in rising index order.
            for (int idx = nStartIdx; idx <= nEndIdx; idx++)
            {
                if (idx < this.m_AwbMidCTIdx)
                {
                    // Right-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Right-down vertex
                    nYval = this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else if (idx == this.m_AwbMidCTIdx)
                {
                    // Right-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else
                {
                    // Left-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Right-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
            }

            // Return pass in falling index order, so the points follow the outline without
            // crossing it.
            for (int idx = nEndIdx; idx >= nStartIdx; idx--)
            {
                iIdx = idx;
                if (iIdx > this.m_AwbMidCTIdx)
                {
                    // Right-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X + this.m_AwbCalibLTArea[iIdx].Width;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y - this.m_AwbCalibLTArea[iIdx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else if (iIdx == this.m_AwbMidCTIdx)
                {
                    // Right-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X + this.m_AwbCalibLTArea[iIdx].Width;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y - this.m_AwbCalibLTArea[iIdx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Up vertex
                    nYval = this.m_AwbCalibLTArea[iIdx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else
                {
                    // Left-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y - this.m_AwbCalibLTArea[iIdx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Up vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
            }

            // Show closed polygon
            pCurveBoundary.Add(pCurveBoundary[0]);

            return strRetCode;
        }

        /// <summary>
        /// Same outline as GetCTCurveOuter, over all ten areas: 19 points forward, 21 back and the
        /// closing copy give 41 points. The returned string is always empty.
        /// </summary>
        public string GetCTCurveBoundary(ref List<PointF> pCurveBoundary)
        {
            string strRetCode = "";

            float nXval;
            float nYval;
            int iIdx;

            if (pCurveBoundary == null)
            {
                pCurveBoundary = new List<PointF>();
            }
            else
            {
                pCurveBoundary.Clear();
            }

            for (int idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
            {
                if (idx < this.m_AwbMidCTIdx)
                {
                    // Right-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Right-down vertex
                    nYval = this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else if (idx == this.m_AwbMidCTIdx)
                {
                    // Right-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else
                {
                    // Left-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Right-up vertex
                    nXval = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    nYval = this.m_AwbCalibLTArea[idx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
            }

            for (int idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
            {
                // Maps the rising loop counter to indices 9 down to 0 for the return pass.
                iIdx = this.m_AwbCalibLTArea.Length - idx - 1;
                if (iIdx > this.m_AwbMidCTIdx)
                {
                    // Right-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X + this.m_AwbCalibLTArea[iIdx].Width;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y - this.m_AwbCalibLTArea[iIdx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else if (iIdx == this.m_AwbMidCTIdx)
                {
                    // Right-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X + this.m_AwbCalibLTArea[iIdx].Width;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y - this.m_AwbCalibLTArea[iIdx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Up vertex
                    nYval = this.m_AwbCalibLTArea[iIdx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
                else
                {
                    // Left-Down vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y - this.m_AwbCalibLTArea[iIdx].Height;
                    pCurveBoundary.Add(new PointF(nXval, nYval));

                    // Left-Up vertex
                    nXval = this.m_AwbCalibLTArea[iIdx].X;
                    nYval = this.m_AwbCalibLTArea[iIdx].Y;
                    pCurveBoundary.Add(new PointF(nXval, nYval));
                }
            }

            // Show closed polygon
            pCurveBoundary.Add(pCurveBoundary[0]);

            return strRetCode;
        }

        /// <summary>
        /// Outlines only the active range held in m_LightStartIdx..m_LightEndIdx, which is 2..7
        /// unless a setter has changed it.
        /// </summary>
        public string GetCTCurveActiveBoundary(ref List<PointF> pCurveBoundary)
        {
            string strRetCode = "";
            strRetCode = this.GetCTCurveOuter(this.m_LightStartIdx, this.m_LightEndIdx, ref pCurveBoundary);

            return strRetCode;
        }

        /// <summary>
        /// Returns the ten control points in index order, i.e. the top-left corners as of the last
        /// conversion.
        /// </summary>
        public string GetCTCurveCtrlPoint(ref List<PointF> pCurveCtrlPt)
        {
            string strRetCode = "";

            if (pCurveCtrlPt == null)
            {
                pCurveCtrlPt = new List<PointF>();
            }
            else
            {
                pCurveCtrlPt.Clear();
            }

            for (int idx = 0; idx < this.m_AwbCurveParam.Length; idx++)
            {
                pCurveCtrlPt.Add(new PointF(this.m_AwbCurveParam[idx].CtrlPtX, this.m_AwbCurveParam[idx].CtrlPtY));
            }

            return strRetCode;
        }

        /// <summary>
        /// Returns one drag handle per area, placed where SetCTParamRangePointByIndex reads it
        /// back. Below the mid index it is the middle of the right edge (the handle's X sets the
        /// width). For the last area it is the bottom-right corner (both sizes). For the others it
        /// is the middle of the bottom edge (the handle's Y sets the height).
        /// </summary>
        public string GetCTCurveRangePoint(ref List<PointF> pCurveCtrlRange)
        {
            string strRetCode = "";

            if (pCurveCtrlRange == null)
            {
                pCurveCtrlRange = new List<PointF>();
            }
            else
            {
                pCurveCtrlRange.Clear();
            }

            float povalX;
            float povalY;

            for (int idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
            {
                if (idx < this.m_AwbMidCTIdx)
                {
                    povalX = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    povalY = this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height / 2.0f;
                    pCurveCtrlRange.Add(new PointF(povalX, povalY));
                }
                else if(idx == this.m_AwbCalibLTArea.Length - 1)
                {
                    povalX = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width;
                    povalY = this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height;
                    pCurveCtrlRange.Add(new PointF(povalX, povalY));
                }
                else
                {
                    povalX = this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width/2.0f;
                    povalY = this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height ;
                    pCurveCtrlRange.Add(new PointF(povalX, povalY));
                }
            }

            return strRetCode;
        }

        /// <summary>
        /// Returns the centre of each rectangle, e.g. X = 100, Width = 40, Y = 500, Height = 60
        /// gives (120, 470).
        /// </summary>
        public string GetCTCurveCenterPoint(ref List<PointF> pCurveCenterPt)
        {
            string strRetCode = "";

            if (pCurveCenterPt == null)
            {
                pCurveCenterPt = new List<PointF>();
            }
            else
            {
                pCurveCenterPt.Clear();
            }

            for (int idx = 0; idx < this.m_AwbCurveParam.Length; idx++)
            {
                pCurveCenterPt.Add(new PointF(this.m_AwbCalibLTArea[idx].X + this.m_AwbCalibLTArea[idx].Width / 2.0f, this.m_AwbCalibLTArea[idx].Y - this.m_AwbCalibLTArea[idx].Height / 2.0f));
            }

            return strRetCode;
        }

        /// <summary>
        /// Validates parsed rectangles before they are stored. Below the mid index the tops must
        /// fall by at least 1 per step; from the mid index on the left edges must rise by at least
        /// 1. Each checked area needs a bottom edge at or above zero and a width and height of at
        /// least 1. The loop stops before the last area, so that one only takes part as the
        /// neighbour of area 8. The first failure ends the check.
        /// </summary>
        private bool CheckApiCTParam(Rectangle[] pLightArea)
        {
            // Parameter checking from API
            bool bretcode = true;
            for (int idx = 0; idx < this.m_AwbCurveParam.Length - 1; idx++)
            {
                if (idx < this.m_AwbMidCTIdx)
                {
                    // With integers, Y[idx] < Y[idx+1] + 1 is the same as Y[idx] <= Y[idx+1];
                    // equal tops are rejected.
                    if (pLightArea[idx].Y < pLightArea[idx + 1].Y + 1)
                    {
                        bretcode = false;
                        break;
                    }
                }
                else
                {
                    if (pLightArea[idx].X > pLightArea[idx + 1].X - 1)
                    {
                        bretcode = false;
                        break;
                    }
                }

                // Y - Height is the bottom edge, so this rejects any area that reaches below zero.
                if (pLightArea[idx].Y < pLightArea[idx].Height)
                {
                    bretcode = false;
                    break;
                }

                if (pLightArea[idx].Width < 1 || pLightArea[idx].Height < 1)
                {
                    bretcode = false;
                    break;
                }
            }
            return bretcode;
        }

        /// <summary>
        /// Per-area free size: width below the mid index, height from it on, plus slot 10 for the
        /// last area's width. Field initializers run before the constructor body wherever the field
        /// is declared.
        /// </summary>
        private float[] m_AwbRangeParam = new float[AWB_CT_CURVE_NUM+1];

        /// <summary>
        /// Copies the rectangles out with truncating casts, e.g. 12.9 becomes 12. Any array the
        /// caller held is replaced.
        /// </summary>
        public void GetCtCurveAreaInit(out Rectangle[] pLightArea)
        {
            pLightArea = null;
            pLightArea = new Rectangle[this.m_AwbCalibLTArea.Length];

            for (int i = 0; i < this.m_AwbCalibLTArea.Length; i++)
            {
                pLightArea[i] = new Rectangle((int)this.m_AwbCalibLTArea[i].X,
                                              (int)this.m_AwbCalibLTArea[i].Y,
                                              (int)this.m_AwbCalibLTArea[i].Width,
                                              (int)this.m_AwbCalibLTArea[i].Height);
            }
        }

        /// <summary>
        /// Copies the rectangles out with away-from-zero rounding, e.g. 12.5 → 13 and -12.5 → -13.
        /// The passed array must not be null and must have ten entries; otherwise false is returned
        /// and the caller's array is left as it was. On success a new array replaces it.
        /// </summary>
        public bool GetCtCurveAreaUpdate(ref Rectangle[] pLightArea)
        {
            bool bRetCode = false;

            if (pLightArea.Length == this.m_AwbCalibLTArea.Length)
            {
                pLightArea = null;
                pLightArea = new Rectangle[this.m_AwbCalibLTArea.Length];

                for (int i = 0; i < this.m_AwbCalibLTArea.Length; i++)
                {
                    pLightArea[i].X = (int)Math.Round(this.m_AwbCalibLTArea[i].X, MidpointRounding.AwayFromZero);
                    pLightArea[i].Y = (int)Math.Round(this.m_AwbCalibLTArea[i].Y, MidpointRounding.AwayFromZero);
                    pLightArea[i].Width = (int)Math.Round(this.m_AwbCalibLTArea[i].Width, MidpointRounding.AwayFromZero);
                    pLightArea[i].Height = (int)Math.Round(this.m_AwbCalibLTArea[i].Height, MidpointRounding.AwayFromZero);
                }

                bRetCode = true;
            }

            return bRetCode;
        }

        /// <summary>
        /// Sets the active range only when 0 &lt;= start &lt;= end &lt; 10, so GetCTCurveOuter
        /// always has at least one area to outline. On a rejected range the old values stay.
        /// </summary>
        public string SetCTStartEndIdx(int nStartIdx, int nEndIdx)
        {
            string retCode = "";

            if (nStartIdx >= 0 && nStartIdx <= nEndIdx && nStartIdx < AWB_CT_CURVE_NUM && nEndIdx < AWB_CT_CURVE_NUM)
            {
                this.m_LightStartIdx = nStartIdx;
                this.m_LightEndIdx = nEndIdx;
            }
            else
            {
                retCode = "index is out of range!!";
            }

            return retCode;
        }

        /// <summary>
        /// Loads ten rectangles from a flat array of 40 ints, each group of four being X, Y, Width,
        /// Height. After CheckApiCTParam passes, the rectangles are stored and the two conversions
        /// rebuild the control points, range values, rectangles and quads. The returned string
        /// names the first check that failed.
        /// </summary>
        public string SetCTParamAPIFormat(int nStartIdx, int nEndIdx, int[] pCtParam)
        {
            string retCode = "";

            int paramCnt = 4;
            System.Drawing.Rectangle[] lightArea = new Rectangle[AWB_CT_CURVE_NUM];
            int idx;

            if (pCtParam != null)
            {
                // The active range is stored before and regardless of the data checks, and it is
                // not range-checked the way SetCTStartEndIdx checks it.
                this.m_LightStartIdx = nStartIdx;
                this.m_LightEndIdx = nEndIdx;

                // Must be exactly 10 × 4 = 40 values.
                if (pCtParam.Length == (this.m_AwbCurveParam.Length * paramCnt))
                {
                    // Parse Ct Area
                    idx = 0;
                    while (idx < pCtParam.Length)
                    {
                        // idx / paramCnt picks the area: values 8..11 fill area 2.
                        lightArea[idx / paramCnt].X = pCtParam[idx];
                        lightArea[idx / paramCnt].Y = pCtParam[idx + 1];
                        lightArea[idx / paramCnt].Width = pCtParam[idx + 2];
                        lightArea[idx / paramCnt].Height = pCtParam[idx + 3];

                        idx = idx + paramCnt;
                    }

                    // On a failed check the stored rectangles stay unchanged.
                    if (this.CheckApiCTParam(lightArea))
                    {
                        // Update Light Area & CT Curve param
                        for (idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
                        {
                            this.m_AwbCalibLTArea[idx].X = lightArea[idx].X;
                            this.m_AwbCalibLTArea[idx].Y = lightArea[idx].Y;
                            this.m_AwbCalibLTArea[idx].Width = lightArea[idx].Width;
                            this.m_AwbCalibLTArea[idx].Height = lightArea[idx].Height;
                        }

                        // Control points are taken from the new rectangles first, and then the
                        // rectangles are rebuilt from them. This snaps every chained edge to the
                        // next control point and refreshes the quads that GetAlgoLightArea hands
                        // out.
                        this.LightAreaToCTCurveParams();
                        this.CTCurveParamsToLightArea();
                    }
                    else
                    {
                        retCode = "param data error!!";
                    }
                }
                else
                {
                    retCode = "param size error!!";
                }
            }
            else
            {
                retCode = "no param data!!";
            }

            return retCode;
        }

        /// <summary>
        /// Inverse of SetCTParamAPIFormat: four ints per area, truncated from the float rectangles,
        /// together with the active range. The returned string is always empty.
        /// </summary>
        public string GetCTParamAPIFormat(out int nStartIdx, out int nEndIdx, out int[] pApiParam)
        {
            string retCode = "";
            int paramCnt = 4;

            pApiParam = new int[this.m_AwbCalibLTArea.Length * paramCnt];

            nStartIdx = this.m_LightStartIdx;
            nEndIdx = this.m_LightEndIdx;
            int idx = 0;
            while (idx < pApiParam.Length)
            {
                pApiParam[idx] = (int)this.m_AwbCalibLTArea[idx / paramCnt].X;
                pApiParam[idx + 1] = (int)this.m_AwbCalibLTArea[idx / paramCnt].Y;
                pApiParam[idx + 2] = (int)this.m_AwbCalibLTArea[idx / paramCnt].Width;
                pApiParam[idx + 3] = (int)this.m_AwbCalibLTArea[idx / paramCnt].Height;

                idx = idx + paramCnt;
            }

            return retCode;
        }

        /// <summary>
        /// Loads ten rectangles from 80 values, each group of eight being the four corners P0..P3
        /// as x,y pairs, in the layout GetCTParamDbgFormat writes. Only P0, P1_Y and P3_X are read;
        /// the other values of each group are ignored. Validation and the rebuild then match
        /// SetCTParamAPIFormat.
        /// </summary>
        public string SetCTParamDbgFormat(int nStartIdx, int nEndIdx, Int64[] pCtParam)
        {
            string retCode = "";

            int paramCnt = 8;
            System.Drawing.Rectangle[] lightArea = new Rectangle[AWB_CT_CURVE_NUM];
            int idx;

            if (pCtParam != null)
            {
                this.m_LightStartIdx = nStartIdx;
                this.m_LightEndIdx = nEndIdx;

                if (pCtParam.Length == (this.m_AwbCurveParam.Length * paramCnt))
                {
                    
                    // Parse Ct Area
                    idx = 0;
                    while (idx < pCtParam.Length)
                    {
                        lightArea[idx / paramCnt].X = (int)pCtParam[idx];
                        lightArea[idx / paramCnt].Y = (int)pCtParam[idx + 1];
                        // Width is top-right X minus top-left X, e.g. P0_X = 100 and P3_X = 160
                        // give 60.
                        lightArea[idx / paramCnt].Width = (int)(pCtParam[idx + 6] - pCtParam[idx]);
                        // Height is top-left Y minus bottom-left Y, e.g. 500 - 420 = 80.
                        lightArea[idx / paramCnt].Height = (int)(pCtParam[idx + 1] - pCtParam[idx + 3]);

                        idx = idx + paramCnt;
                    }

                    if (this.CheckApiCTParam(lightArea))
                    {
                        // Update Light Area & CT Curve param
                        for (idx = 0; idx < this.m_AwbCalibLTArea.Length; idx++)
                        {
                            this.m_AwbCalibLTArea[idx].X = lightArea[idx].X;
                            this.m_AwbCalibLTArea[idx].Y = lightArea[idx].Y;
                            this.m_AwbCalibLTArea[idx].Width = lightArea[idx].Width;
                            this.m_AwbCalibLTArea[idx].Height = lightArea[idx].Height;
                        }

                        this.LightAreaToCTCurveParams();
                        this.CTCurveParamsToLightArea();
                    }
                    else
                    {
                        retCode = "CT Param data error!!";
                    }
                }
                else
                {
                    retCode = "CT Param size error!!";
                }
            }
            else
            {
                retCode = "no CT Param data!!";
            }

            return retCode;
        }

        /// <summary>
        /// Writes each rectangle as four truncated corners in the AwbAlgoLightArea order: top-left,
        /// bottom-left, bottom-right, top-right. The returned string is always empty.
        /// </summary>
        public string GetCTParamDbgFormat(out int nStartIdx, out int nEndIdx, out int[] pApiParam)
        {
            string retCode = "";
            int paramCnt = 8;

            pApiParam = new int[this.m_AwbCalibLTArea.Length * paramCnt];

            nStartIdx = this.m_LightStartIdx;
            nEndIdx = this.m_LightEndIdx;
            int idx = 0;
            while (idx < pApiParam.Length)
            {
                // p0
                pApiParam[idx] = (int)this.m_AwbCalibLTArea[idx / paramCnt].X;
                pApiParam[idx + 1] = (int)this.m_AwbCalibLTArea[idx / paramCnt].Y;

                // p1
                pApiParam[idx + 2] = (int)this.m_AwbCalibLTArea[idx / paramCnt].X ;
                pApiParam[idx + 3] = (int)(this.m_AwbCalibLTArea[idx / paramCnt].Y - this.m_AwbCalibLTArea[idx / paramCnt].Height);

                // p2
                pApiParam[idx + 4] = (int)(this.m_AwbCalibLTArea[idx / paramCnt].X + this.m_AwbCalibLTArea[idx / paramCnt].Width);
                pApiParam[idx + 5] = (int)(this.m_AwbCalibLTArea[idx / paramCnt].Y - this.m_AwbCalibLTArea[idx / paramCnt].Height);

                // p3
                pApiParam[idx + 6] = (int)(this.m_AwbCalibLTArea[idx / paramCnt].X + this.m_AwbCalibLTArea[idx / paramCnt].Width);
                pApiParam[idx + 7] = (int)(this.m_AwbCalibLTArea[idx / paramCnt].Y);

                idx = idx + paramCnt;
            }

            return retCode;
        }

        /// <summary>
        /// Moves one control point and rebuilds everything. Example: raising control point 3 from Y
        /// = 600 to 620 makes area 2 twenty units shorter (its height is Y2 - Y3) and area 3 twenty
        /// units taller (its height is 620 - Y4). No ordering check is made here.
        /// </summary>
        public string SetCTParamCtrlPointByIndex(int idx, System.Drawing.Point pCtrlPt)
        {
            string retCode = "";

            if (idx >= 0 && idx < this.m_AwbCurveParam.Length)
            {
                this.m_AwbCurveParam[idx].CtrlPtX = pCtrlPt.X;
                this.m_AwbCurveParam[idx].CtrlPtY = pCtrlPt.Y;

                this.CTCurveParamsToLightArea();
            }
            else
            {
                retCode = "index error!!";
            }

            return retCode;
        }

        /// <summary>
        /// Same as the Point overload, but with doubles that are cast to int, which truncates
        /// toward zero: 12.9 becomes 12 and -12.9 becomes -12.
        /// </summary>
        public string SetCTParamCtrlPointByIndex(int idx, double nXval, double nYval)
        {
            string retCode = "";

            if (idx >= 0 && idx < this.m_AwbCurveParam.Length)
            {
                this.m_AwbCurveParam[idx].CtrlPtX = (int)nXval + 0;
                this.m_AwbCurveParam[idx].CtrlPtY = (int)nYval + 0;

                this.CTCurveParamsToLightArea();
            }
            else
            {
                retCode = "index error!!";
            }

            return retCode;
        }

        /// <summary>
        /// Applies a dragged range handle from GetCTCurveRangePoint. Below the mid index the width
        /// becomes x minus the control X; for the others the height becomes control Y minus y. The
        /// last area sets both, e.g. control (700, 300) and handle (760, 250) give height 50 and
        /// width 60. Only positive sizes are accepted.
        /// </summary>
        public string SetCTParamRangePointByIndex(int idx, float nXval, float nYval)
        {
            string retCode = "";
            float fTempval1 = 0.0f;
            float fTempval2 = 0.0f;
            bool bflag = false;

            if (idx >= 0 && idx < this.m_AwbCurveParam.Length)
            {
                if (idx < m_AwbMidCTIdx)
                {
                    fTempval1 = nXval - this.m_AwbCurveParam[idx].CtrlPtX ;
                    if (fTempval1 > 0)
                    {
                        this.m_AwbRangeParam[idx] = fTempval1;
                        bflag = true;
                    }
                }
                else if (idx == (this.m_AwbCurveParam.Length - 1))
                {
                    // For the last area a positive height is stored before the width is checked;
                    // if the width then fails, that height stays but no rebuild runs and an error
                    // is returned.
                    fTempval1 = this.m_AwbCurveParam[idx].CtrlPtY- nYval;
                    if (fTempval1 > 0)
                    {
                        this.m_AwbRangeParam[idx] = fTempval1;

                        fTempval2 = nXval - this.m_AwbCurveParam[idx].CtrlPtX;

                        if (fTempval2 > 0)
                        {
                            this.m_AwbRangeParam[idx +1] = fTempval2;
                            bflag = true;
                        }
                    }
                }
                else
                {
                    fTempval1 = this.m_AwbCurveParam[idx].CtrlPtY - nYval ;
                    if (fTempval1 > 0)
                    {
                        this.m_AwbRangeParam[idx] = fTempval1;
                        bflag = true;
                    }
                }

                // The rebuild runs only after an accepted size, so rejected input leaves the
                // rectangles and quads as they were.
                if (bflag)
                {
                    this.CTCurveParamsToLightArea();
                }
                else
                {
                    retCode = "point xy error!!";
                }
            }
            else
            {
                retCode = "index error!!";
            }

            return retCode;
        }


        //--------------- Analyze Functions ----------------
        public int GetLightSourceIndex(AwbUtility.AwbAlgoLightArea[] pAwbArea, int x, int y)
        {
            // Returns the index of the first quad that holds (x, y), or pAwbArea.Length (10 for
            // GetAlgoLightArea output) when none does. Each quad must pass a left-edge test, a
            // right-edge test and an inclusive vertical-span test. Bounds are inclusive, so a
            // point on an edge shared by two neighbours goes to the lower index. Only the quads
            // passed in are read, not instance state.
            int LSValue = pAwbArea.Length;
            int numerator, temp_x;

            for (int i = 0; i < pAwbArea.Length; i++)
            {
                // A vertical left edge needs only a plain comparison.
                if (pAwbArea[i].P0_X == pAwbArea[i].P1_X)
                {
                    if (x < pAwbArea[i].P0_X)
                    {
                        continue;
                    }
                }
                else
                {
                    // A horizontal left edge (same Y, different X) would divide by zero below, so
                    // in that case the left test is skipped.
                    if (pAwbArea[i].P0_Y != pAwbArea[i].P1_Y)
                    {
                        // Slope dx/dy in 1/1024 fixed point, truncated toward zero. Example: P0 =
                        // (100, 500), P1 = (120, 400) give 20 * 1024 / -100 = -204; at y = 450,
                        // (-50 * -204) / 1024 = 9, so the edge is at x = 109 and x = 105 fails.
                        numerator = (pAwbArea[i].P1_X - pAwbArea[i].P0_X) * 1024 / (pAwbArea[i].P1_Y - pAwbArea[i].P0_Y);
                        temp_x = (((((y - pAwbArea[i].P0_Y) * numerator) / 1024)) + pAwbArea[i].P0_X);
                        if (x < temp_x)
                        {
                            continue;
                        }
                    }
                }

                // Right-edge test, mirroring the left one: the point is rejected when it lies
                // beyond P2–P3.
                if (pAwbArea[i].P2_X == pAwbArea[i].P3_X)
                {
                    if (x > pAwbArea[i].P2_X)
                    {
                        continue;
                    }
                }
                else
                {
                    if (pAwbArea[i].P2_Y != pAwbArea[i].P3_Y)
                    {
                        numerator = (pAwbArea[i].P3_X - pAwbArea[i].P2_X) * 1024 / (pAwbArea[i].P3_Y - pAwbArea[i].P2_Y);
                        temp_x = (((((y - pAwbArea[i].P2_Y) * numerator) / 1024)) + pAwbArea[i].P2_X);
                        if (x > temp_x)
                        {
                            continue;
                        }
                    }
                }

                // P1_Y is the bottom and P0_Y the top, so the span check needs P1_Y <= P0_Y.
                if (y >= pAwbArea[i].P1_Y && y <= pAwbArea[i].P0_Y)
                {
                    LSValue = i;
                    break;
                }
            }

            return LSValue;
        }

        /// <summary>
        /// Hands out a fresh copy of every quad, so the caller's changes never reach
        /// m_AwbLightArea. The copy reflects the last rebuild, i.e. the state after the last
        /// successful setter.
        /// </summary>
        public void GetAlgoLightArea(out AwbUtility.AwbAlgoLightArea[] pAwbArea)
        {
            pAwbArea = new AwbUtility.AwbAlgoLightArea[AWB_CT_CURVE_NUM];

            for (int idx = 0; idx < AWB_CT_CURVE_NUM;idx++)
            {
                pAwbArea[idx] = new AwbAlgoLightArea();

                pAwbArea[idx].P0_X = this.m_AwbLightArea[idx].P0_X;
                pAwbArea[idx].P0_Y = this.m_AwbLightArea[idx].P0_Y;

                pAwbArea[idx].P1_X = this.m_AwbLightArea[idx].P1_X;
                pAwbArea[idx].P1_Y = this.m_AwbLightArea[idx].P1_Y;

                pAwbArea[idx].P2_X = this.m_AwbLightArea[idx].P2_X;
                pAwbArea[idx].P2_Y = this.m_AwbLightArea[idx].P2_Y;

                pAwbArea[idx].P3_X = this.m_AwbLightArea[idx].P3_X;
                pAwbArea[idx].P3_Y = this.m_AwbLightArea[idx].P3_Y;
            }
        }

        /// <summary>
        /// Allocates the class-type entries of the curve and quad arrays; the conversion methods
        /// write their fields and would fail on unfilled slots.
        /// </summary>
        public AwbUtility()
        {
            // CT Param
            for (int idx = 0; idx < AWB_CT_CURVE_NUM; idx++)
            {
                m_AwbCurveParam[idx] = new AwbCurveParam();
                m_AwbLightArea[idx] = new AwbAlgoLightArea();
            }
        }

        /// <summary>
        /// Default active range 2..7 covers the table entries 10000 down to 3000.
        /// </summary>
        private int m_LightStartIdx = 2;
        private int m_LightEndIdx = 7;
        private string m_AwbDebugLog = "";
    }
}
