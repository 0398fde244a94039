/*
 * Fits a 3x3 colour correction matrix by searching for the one that brings measured chart patch
 * colours, after a per-channel gamma lookup, closest in CIELab to target values. FindCRS2Minimum
 * drives an NLopt CRS2 global search whose objective, OptimizeCCM, scores each candidate and
 * records the best errors in shared fields. The caller's matrix array receives the result. Other
 * methods apply a matrix, optionally combined with a saturation blend and a fine-tune matrix, to
 * patches (giving Lab) or to bitmaps pixel by pixel, with an optional HSV hue and saturation step.
 * The rest compute white-balance gains from a raw image and collect source patch colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using NLoptNet;


namespace IspUtility
{
    /// <summary>
    /// Holds the calibration inputs, the gamma lookup tables and the error results, which
    /// FindCRS2Minimum and OptimizeCCM share through fields. All matrix methods read a 9-entry
    /// array in row-major order, so entry 3*row+col weights input channel col for output channel
    /// row.
    /// </summary>
    class CcmUtility
    {
        /// <summary>
        /// Number of chart patches used to fit the matrix. It sizes m_pLabError, sets the first
        /// patch index summed for white balance, and sets the default array length in
        /// GetCCMSourceInfo.
        /// </summary>
        const int CCM_CALIB_ROI_NUM = 18;
        /// <summary>
        /// Patch weights are percentages of this base: a weight of 100 leaves a patch's error
        /// unchanged, and 200 doubles it.
        /// </summary>
        const int WEIGHT_BASE = 100;

        /// <summary>
        /// The caller's 9-entry array, kept by reference, so FindCRS2Minimum writes the fitted
        /// matrix straight into it.
        /// </summary>
        public double[] m_ColorMatrix;
        /// <summary>
        /// Measured patch colours that OptimizeCCM corrects. Index i pairs with m_TargetLab[i] and
        /// m_Weight[i], so those arrays must be at least this long.
        /// </summary>
        private RGBColor[] m_SourceRgb;
        private LabColor[] m_TargetLab;
        /// <summary>
        /// Per-patch weight in percent of WEIGHT_BASE, applied to each patch's Lab distance before
        /// averaging.
        /// </summary>
        private int[] m_Weight;
        /// <summary>
        /// Unweighted Lab distance of each of the first 18 patches for the best candidate seen so
        /// far, overwritten whenever OptimizeCCM finds a lower avg+max.
        /// </summary>
        private double[] m_pLabError = new double[CCM_CALIB_ROI_NUM];
        /// <summary>
        /// Weighted maximum patch error of the best candidate. FindCRS2Minimum sets it to the final
        /// reported value.
        /// </summary>
        public double m_LabErrorMax;
        /// <summary>
        /// Weighted average patch error of the best candidate. After FindCRS2Minimum it stays 10000
        /// if the solver gave no result.
        /// </summary>
        public double m_LabErrorAvg;
        /// <summary>
        /// Lowest weighted avg+max seen so far. OptimizeCCM records a candidate only when it beats
        /// this value, so FindCRS2Minimum resets it before each search.
        /// </summary>
        public double m_LabErrorTarget;
        /// <summary>
        /// Gamma lookup table for red, indexed by integer channel value. Outputs are rescaled by
        /// the table's largest entry, so the absolute scale of the entries does not matter.
        /// </summary>
        public int[] m_pGammaR;
        public int[] m_pGammaG;
        public int[] m_pGammaB;

        /// <summary>
        /// Stores every array by reference, not by copy, so later changes by either side are
        /// shared. The three error values are taken from the caller, but FindCRS2Minimum resets
        /// them before it searches.
        /// </summary>
        public CcmUtility(double m_LabErrorMAX, double m_LabErrorAVG, double m_LabErrorTARGET, double[] m_ColorMATRIX, RGBColor[] m_SourceRGB, LabColor[] m_TargetLAB, int[] m_WEIGHT, ref int[] m_pGammar, ref int[] m_pGammag, ref int[] m_pGammab)
        {
            this.m_ColorMatrix = m_ColorMATRIX;
            this.m_LabErrorMax = 0;
            this.m_LabErrorAvg = 0;
            this.m_LabErrorTarget = 0;
            this.m_LabErrorMax = m_LabErrorMAX;
            this.m_LabErrorAvg = m_LabErrorAVG;
            this.m_LabErrorTarget = m_LabErrorTARGET;
            this.m_SourceRgb = m_SourceRGB;
            this.m_TargetLab = m_TargetLAB;
            this.m_Weight = m_WEIGHT;
            this.m_pGammaR = m_pGammar;
            this.m_pGammaG = m_pGammag;
            this.m_pGammaB = m_pGammab;
        }

        /// <summary>
        /// Runs one CRS2 search over six free matrix entries and expands the best point into the
        /// full 9-entry m_ColorMatrix. The errors left in m_LabErrorMax and m_LabErrorAvg come from
        /// the candidates OptimizeCCM recorded during the search.
        /// </summary>
        public void FindCRS2Minimum()
        {

            int n = CCM_CALIB_ROI_NUM + 1;
            n.ToString(); int dimensions = 3;
            // Acceptance threshold for the solver's minimum. It becomes the average error that is
            // reported, so it stays 10000 when no result is accepted.
            double dist = 10000.0;
            double FinalErrorMax = 0.0;
            double[] Lower_bd;
            double[] Upper_bd;
            double[] initVars;
            double error_target;

            // The target must start high so the first evaluation whose avg+max is below 1000 is
            // recorded as the best.
            m_LabErrorMax = 0;
            m_LabErrorAvg = 0;
            m_LabErrorTarget = 1000;


            for (int i = 0; i < 1; i++)
            {
                // Six variables, two free entries per matrix row. 1e-6 and 20000 are passed as the
                // solver's stopping settings.
                using (NLoptSolver solver = new NLoptSolver(NLoptAlgorithm.GN_CRS2_LM, (uint)dimensions * 2, 1e-6, 20000))
                {
                    // Each free coefficient is limited to -3..3. The dependent third entry of a
                    // row can then reach 1-(-3)-(-3)=7 at most and 1-3-3=-5 at least.
                    Lower_bd = new double[] { -3.0, -3.0, -3.0, -3.0, -3.0, -3.0 };
                    Upper_bd = new double[] { 3.0, 3.0, 3.0, 3.0, 3.0, 3.0 };

                    solver.SetLowerBounds(Lower_bd);
                    solver.SetUpperBounds(Upper_bd);
                    solver.SetMinObjective(OptimizeCCM);
                    // Starting point is the identity matrix: row 0 is (1, 0, 1-1-0=0), row 1 is
                    // (0, 1, 0), and row 2 is (1-0-1=0, 0, 1).
                    initVars = new double[] { 1.0, 0.0, 0.0, 1.0, 0.0, 1.0 };
                    // Minimize the function
                    double? minf;
                    // The best point is read back from initVars afterwards, so the solver's final
                    // variables are expected in that array.
                    solver.Optimize(initVars, out minf);

                    error_target = minf.GetValueOrDefault();
                    // A missing minimum, or one not below 10000, leaves m_ColorMatrix untouched
                    // and leaves the reported errors at 0 and 10000.
                    if (minf.HasValue && error_target < dist)
                    {
                        // Each row is built so its three entries sum to 1, which keeps any grey
                        // input (r=g=b) unchanged. This must match the row construction in
                        // OptimizeCCM exactly, or the stored matrix differs from the one scored.
                        m_ColorMatrix[0] = initVars[0];
                        m_ColorMatrix[1] = initVars[1];
                        m_ColorMatrix[2] = 1.0 - initVars[0] - initVars[1];

                        m_ColorMatrix[3] = initVars[2];
                        m_ColorMatrix[4] = initVars[3];
                        m_ColorMatrix[5] = 1.0 - initVars[2] - initVars[3];

                        // The third row's dependent entry is its first column, not its last,
                        // mirroring b_out_temp in OptimizeCCM.
                        m_ColorMatrix[6] = 1.0 - initVars[4] - initVars[5];
                        m_ColorMatrix[7] = initVars[4];
                        m_ColorMatrix[8] = initVars[5];

                        // These come from the best avg+max candidate that OptimizeCCM recorded,
                        // not from a re-evaluation at the returned point.
                        FinalErrorMax = m_LabErrorMax;
                        dist = m_LabErrorAvg;
                    }
                }//for using NLOPT                
            }

            // Publishes the results. With no accepted minimum this gives m_LabErrorMax=0 and
            // m_LabErrorAvg=10000.
            m_LabErrorMax = FinalErrorMax;
            m_LabErrorAvg = dist;
        }

        /// <summary>
        /// Objective for the solver. It corrects every source patch with the six-variable matrix,
        /// applies gamma, converts to Lab, and returns the average weighted Euclidean Lab distance
        /// to the targets. As a side effect, it records the avg, max and per-patch errors whenever
        /// weighted avg+max drops below m_LabErrorTarget.
        /// </summary>
        public double OptimizeCCM(double[] pVariables)
        {
            double distance;
            double sum = 0, Max_err = 0;
            double r_in, g_in, b_in, l_out, a_out, b_out;
            // Holds unweighted distances so m_pLabError can report raw per-patch error independent
            // of the weights.
            double[] errArray = new double[m_SourceRgb.Length];

            for (int i = 0; i < m_SourceRgb.Length; i++)
            {
                r_in = m_SourceRgb[i].R;
                g_in = m_SourceRgb[i].G;
                b_in = m_SourceRgb[i].B;
                l_out = 0;
                a_out = 0;
                b_out = 0;

                // Same row-sum-to-1 layout that FindCRS2Minimum uses to build m_ColorMatrix.
                // Example with pVariables starting (1.2, -0.1, ...) and input (100, 80, 60): r_out
                // = 120 - 8 + (1-1.2+0.1)*60 = 106.
                double r_out = pVariables[0] * r_in + pVariables[1] * g_in + (1.0 - pVariables[0] - pVariables[1]) * b_in;
                double g_out = pVariables[2] * r_in + pVariables[3] * g_in + (1.0 - pVariables[2] - pVariables[3]) * b_in;
                double b_out_temp = (1.0 - pVariables[4] - pVariables[5]) * r_in + pVariables[4] * g_in + pVariables[5] * b_in;

                // apply gamma to out
                double x = 0.0;
                // Corrected values are truncated and clamped to the table range, then rescaled so
                // the table's largest entry maps to 255. Example: entry 512 in a table whose
                // largest entry is 1023 gives 512*255/1023, about 127.6.
                double r_outGamm = RgbApplyGamma(r_out, m_pGammaR);
                double g_outGamm = RgbApplyGamma(g_out, m_pGammaG);
                double b_outGamm = RgbApplyGamma(b_out_temp, m_pGammaB);

                // normalized by max value of gamma
                double r_outGammN = r_outGamm * 255.0 / m_pGammaR.Max();
                double g_outGammN = g_outGamm * 255.0 / m_pGammaG.Max();
                double b_outGammN = b_outGamm * 255.0 / m_pGammaB.Max();

                // ImageAnalysis performs the RGB to Lab conversion. b_out receives Lab b, separate
                // from b_out_temp, the blue channel.
                ImageAnalysis.RGB2CIELab(r_outGammN, g_outGammN, b_outGammN, ref l_out, ref a_out, ref b_out);

                double labL = m_TargetLab[i].L;
                double labA = m_TargetLab[i].a;
                double labB = m_TargetLab[i].b;

                double labLDiff = l_out - labL;
                double labADiff = a_out - labA;
                double labBDiff = b_out - labB;

                // Plain Euclidean distance in L, a and b. Example: differences (3, 4, 0) give 5.
                x = Math.Sqrt(labLDiff * labLDiff + labADiff * labADiff + labBDiff * labBDiff);
                errArray[i] = x;
                // Example: distance 4.0 with weight 150 becomes 4.0*150/100 = 6.0. Both the
                // average and the maximum use weighted values.
                x = x * m_Weight[i] / WEIGHT_BASE;

                sum += x;

                // find max_err
                if (x > Max_err)
                    Max_err = x;
            }

            // cal avg err
            sum = sum / m_SourceRgb.Length;

            // The record uses avg+max, while the solver minimizes only the average that is
            // returned. An empty source set gives 0/0 = NaN, which fails this comparison and is
            // returned as is.
            if (m_LabErrorTarget > (sum + Max_err))
            {
                m_LabErrorMax = Max_err;
                m_LabErrorAvg = sum;
                m_LabErrorTarget = sum + Max_err;
                // Copies 18 entries, the length of m_pLabError, so the source set must hold at
                // least 18 patches whenever a record is made.
                for (int i = 0; i < m_pLabError.Length; i++)
                {
                    m_pLabError[i] = errArray[i];
                }
            }
            // This average, not avg+max, is the value NLopt minimizes.
            distance = sum;
            return distance;
        }

        // gamma input always is from 0 ~ 255
        static private double RgbApplyGamma(double value, int[] pGamma)
        {
            // The cast truncates toward zero, so 200.9 reads entry 200 and -0.7 becomes 0.
            int gammaInd = (int)value;
            // Negative corrected values, possible with negative coefficients, read the first table
            // entry.
            if (gammaInd < 0)
                gammaInd = 0;
            // Values past the table end read the last entry. For a 256-entry table, 300 reads
            // entry 255.
            if (gammaInd >= pGamma.Length)
                gammaInd = pGamma.Length - 1;
            return (pGamma[gammaInd]);
        }

        /// <summary>
        /// Previews a fitted matrix on patches. It applies all nine entries of pVariables as given
        /// (not the six-variable form), then gamma and rescaling as in OptimizeCCM, and converts to
        /// Lab. labData must hold existing objects at least as many as rgbData, because their
        /// fields are overwritten in place.
        /// </summary>
        public void GetColorLabWithCCMGamma(RGBColor[] rgbData, double[] pVariables, LabColor[] labData)
        {
            for (int i = 0; i < rgbData.Length; i++)
            {

                double labL = 0;
                double labA = 0;
                double labB = 0;

                // do ccm
                double r_in = rgbData[i].R;
                double g_in = rgbData[i].G;
                double b_in = rgbData[i].B;

                // Full row-major 3x3 product, so the rows of pVariables need not sum to 1 here.
                double r_out = pVariables[0] * r_in + pVariables[1] * g_in + pVariables[2] * b_in;
                double g_out = pVariables[3] * r_in + pVariables[4] * g_in + pVariables[5] * b_in;
                double b_out = pVariables[6] * r_in + pVariables[7] * g_in + pVariables[8] * b_in;

                // apply gamma to out

                double r_outGamm = RgbApplyGamma(r_out, m_pGammaR);
                double g_outGamm = RgbApplyGamma(g_out, m_pGammaG);
                double b_outGamm = RgbApplyGamma(b_out, m_pGammaB);

                // normalized by max value of gamma
                double r_outGammN = r_outGamm * 255.0 / m_pGammaR.Max();
                double g_outGammN = g_outGamm * 255.0 / m_pGammaG.Max();
                double b_outGammN = b_outGamm * 255.0 / m_pGammaB.Max();

                // Writes into the existing LabColor objects rather than replacing them, so callers
                // holding those objects see the new values.
                ImageAnalysis.RGB2CIELab(r_outGammN, g_outGammN, b_outGammN, ref labL, ref labA, ref labB);
                labData[i].L = labL;
                labData[i].a = labA;
                labData[i].b = labB;
            }
        }

        /// <summary>
        /// Like GetColorLabWithCCMGamma but chains three matrices per patch: the CCM, then a
        /// saturation matrix built from satuRatio, then pFineTuneMatrix. The saturation matrix is
        /// also written into the caller's Sat_Matrix1, which must have at least 9 entries.
        /// </summary>
        public void GetColorFineTuneSaturationLabWithCCMGamma(RGBColor[] rgbData, double[] pVariables, LabColor[] labData, double[] pFineTuneMatrix, double satuRatio, double[] Sat_Matrix1)
        {
            // Every row of the grey matrix holds the same luminance weights. They sum to
            // 0.3086+0.6094+0.082 = 1.0, so applying this matrix gives each channel the same
            // weighted grey.
            double[] Sat_Matrix1_1 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_2 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_3 = new double[] { 0.3086, 0.6094, 0.082 };

            double[] Sat_Matrix2_1 = new double[] { 1.0, 0, 0 };
            double[] Sat_Matrix2_2 = new double[] { 0, 1.0, 0 };
            double[] Sat_Matrix2_3 = new double[] { 0, 0, 1.0 };

            double[] Sat_Matrix3_1 = new double[3];
            double[] Sat_Matrix3_2 = new double[3];
            double[] Sat_Matrix3_3 = new double[3];
            // satuRatio is a percentage blend between the grey matrix and identity: 100 gives
            // identity, 0 gives full grey, and 150 extrapolates. At 150 the red diagonal is
            // 0.3086*(-0.5)+1.5 = 1.3457 and its green neighbour is 0.6094*(-0.5) = -0.3047. Every
            // row still sums to 1, so neutral greys never change.
            double one_Minus_Satu = (100.0 - satuRatio) / 100.0;
            double Satu = satuRatio / 100.0;
            Sat_Matrix3_1[0] = Sat_Matrix1_1[0] * one_Minus_Satu + Sat_Matrix2_1[0] * Satu;
            Sat_Matrix3_1[1] = Sat_Matrix1_1[1] * one_Minus_Satu + Sat_Matrix2_1[1] * Satu;
            Sat_Matrix3_1[2] = Sat_Matrix1_1[2] * one_Minus_Satu + Sat_Matrix2_1[2] * Satu;

            Sat_Matrix3_2[0] = Sat_Matrix1_2[0] * one_Minus_Satu + Sat_Matrix2_2[0] * Satu;
            Sat_Matrix3_2[1] = Sat_Matrix1_2[1] * one_Minus_Satu + Sat_Matrix2_2[1] * Satu;
            Sat_Matrix3_2[2] = Sat_Matrix1_2[2] * one_Minus_Satu + Sat_Matrix2_2[2] * Satu;

            Sat_Matrix3_3[0] = Sat_Matrix1_3[0] * one_Minus_Satu + Sat_Matrix2_3[0] * Satu;
            Sat_Matrix3_3[1] = Sat_Matrix1_3[1] * one_Minus_Satu + Sat_Matrix2_3[1] * Satu;
            Sat_Matrix3_3[2] = Sat_Matrix1_3[2] * one_Minus_Satu + Sat_Matrix2_3[2] * Satu;

            // Row-major copy into the caller's array, which lets the caller read back the
            // saturation matrix actually used.
            Sat_Matrix1[0] = Sat_Matrix3_1[0];
            Sat_Matrix1[1] = Sat_Matrix3_1[1];
            Sat_Matrix1[2] = Sat_Matrix3_1[2];
            Sat_Matrix1[3] = Sat_Matrix3_2[0];
            Sat_Matrix1[4] = Sat_Matrix3_2[1];
            Sat_Matrix1[5] = Sat_Matrix3_2[2];
            Sat_Matrix1[6] = Sat_Matrix3_3[0];
            Sat_Matrix1[7] = Sat_Matrix3_3[1];
            Sat_Matrix1[8] = Sat_Matrix3_3[2];
            for (int i = 0; i < rgbData.Length; i++)
            {

                double labL = 0;
                double labA = 0;
                double labB = 0;

                // do ccm
                double r_in = rgbData[i].R;
                double g_in = rgbData[i].G;
                double b_in = rgbData[i].B;

                // Order matters because matrix products do not commute: the CCM first, then
                // saturation, then fine-tune, the same order that GetFineTuneMatrix folds into one
                // matrix.
                double r_out = pVariables[0] * r_in + pVariables[1] * g_in + pVariables[2] * b_in;
                double g_out = pVariables[3] * r_in + pVariables[4] * g_in + pVariables[5] * b_in;
                double b_out = pVariables[6] * r_in + pVariables[7] * g_in + pVariables[8] * b_in;

                double r_out_tmp;
                r_out_tmp = r_out;
                double g_out_tmp;
                g_out_tmp = g_out;
                double b_out_tmp;
                b_out_tmp = b_out;
                double r_out_tmp1 = (Sat_Matrix1[0] * r_out_tmp + Sat_Matrix1[1] * g_out_tmp + Sat_Matrix1[2] * b_out_tmp);
                double g_out_tmp1 = (Sat_Matrix1[3] * r_out_tmp + Sat_Matrix1[4] * g_out_tmp + Sat_Matrix1[5] * b_out_tmp);
                double b_out_tmp1 = (Sat_Matrix1[6] * r_out_tmp + Sat_Matrix1[7] * g_out_tmp + Sat_Matrix1[8] * b_out_tmp);

                // Fine-tune is applied last, before gamma, on the saturation-adjusted values.
                r_out = (pFineTuneMatrix[0] * r_out_tmp1 + pFineTuneMatrix[1] * g_out_tmp1 + pFineTuneMatrix[2] * b_out_tmp1);
                g_out = (pFineTuneMatrix[3] * r_out_tmp1 + pFineTuneMatrix[4] * g_out_tmp1 + pFineTuneMatrix[5] * b_out_tmp1);
                b_out = (pFineTuneMatrix[6] * r_out_tmp1 + pFineTuneMatrix[7] * g_out_tmp1 + pFineTuneMatrix[8] * b_out_tmp1);
                // apply gamma to out

                double r_outGamm = RgbApplyGamma(r_out, m_pGammaR);
                double g_outGamm = RgbApplyGamma(g_out, m_pGammaG);
                double b_outGamm = RgbApplyGamma(b_out, m_pGammaB);

                // normalized by max value of gamma
                double r_outGammN = r_outGamm * 255.0 / m_pGammaR.Max();
                double g_outGammN = g_outGamm * 255.0 / m_pGammaG.Max();
                double b_outGammN = b_outGamm * 255.0 / m_pGammaB.Max();

                ImageAnalysis.RGB2CIELab(r_outGammN, g_outGammN, b_outGammN, ref labL, ref labA, ref labB);
                labData[i].L = labL;
                labData[i].a = labA;
                labData[i].b = labB;
            }
        }

        /// <summary>
        /// Folds fine-tune, saturation and CCM into one matrix Final = F*S*C, equal to applying C,
        /// then S, then F as GetColorFineTuneSaturationLabWithCCMGamma does per patch. Writes the
        /// saturation matrix into Sat_Matrix1 and the product into Final_Matrix, which both need at
        /// least 9 entries.
        /// </summary>
        public void GetFineTuneMatrix(double[] pVariables, double[] pFineTuneMatrix, double satuRatio, double[] Sat_Matrix1, ref double[] Final_Matrix)
        {
            double[] Sat_Matrix1_1 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_2 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_3 = new double[] { 0.3086, 0.6094, 0.082 };

            double[] Sat_Matrix2_1 = new double[] { 1.0, 0, 0 };
            double[] Sat_Matrix2_2 = new double[] { 0, 1.0, 0 };
            double[] Sat_Matrix2_3 = new double[] { 0, 0, 1.0 };

            double[] Sat_Matrix3_1 = new double[3];
            double[] Sat_Matrix3_2 = new double[3];
            double[] Sat_Matrix3_3 = new double[3];

            double[] Sat_CCM_Matrix = new double[9];

            double one_Minus_Satu = (100.0 - satuRatio) / 100.0;
            double Satu = satuRatio / 100.0;
            Sat_Matrix3_1[0] = Sat_Matrix1_1[0] * one_Minus_Satu + Sat_Matrix2_1[0] * Satu;
            Sat_Matrix3_1[1] = Sat_Matrix1_1[1] * one_Minus_Satu + Sat_Matrix2_1[1] * Satu;
            Sat_Matrix3_1[2] = Sat_Matrix1_1[2] * one_Minus_Satu + Sat_Matrix2_1[2] * Satu;

            Sat_Matrix3_2[0] = Sat_Matrix1_2[0] * one_Minus_Satu + Sat_Matrix2_2[0] * Satu;
            Sat_Matrix3_2[1] = Sat_Matrix1_2[1] * one_Minus_Satu + Sat_Matrix2_2[1] * Satu;
            Sat_Matrix3_2[2] = Sat_Matrix1_2[2] * one_Minus_Satu + Sat_Matrix2_2[2] * Satu;

            Sat_Matrix3_3[0] = Sat_Matrix1_3[0] * one_Minus_Satu + Sat_Matrix2_3[0] * Satu;
            Sat_Matrix3_3[1] = Sat_Matrix1_3[1] * one_Minus_Satu + Sat_Matrix2_3[1] * Satu;
            Sat_Matrix3_3[2] = Sat_Matrix1_3[2] * one_Minus_Satu + Sat_Matrix2_3[2] * Satu;

            Sat_Matrix1[0] = Sat_Matrix3_1[0];
            Sat_Matrix1[1] = Sat_Matrix3_1[1];
            Sat_Matrix1[2] = Sat_Matrix3_1[2];
            Sat_Matrix1[3] = Sat_Matrix3_2[0];
            Sat_Matrix1[4] = Sat_Matrix3_2[1];
            Sat_Matrix1[5] = Sat_Matrix3_2[2];
            Sat_Matrix1[6] = Sat_Matrix3_3[0];
            Sat_Matrix1[7] = Sat_Matrix3_3[1];
            Sat_Matrix1[8] = Sat_Matrix3_3[2];

            double[] Sat_Matrix5 = new double[9];
            // Row-major product F*S: entry [r][c] sums F[r][k]*S[k][c] over k.
            Sat_Matrix5[0] = pFineTuneMatrix[0] * Sat_Matrix1[0] + pFineTuneMatrix[1] * Sat_Matrix1[3] + pFineTuneMatrix[2] * Sat_Matrix1[6];
            Sat_Matrix5[1] = pFineTuneMatrix[0] * Sat_Matrix1[1] + pFineTuneMatrix[1] * Sat_Matrix1[4] + pFineTuneMatrix[2] * Sat_Matrix1[7];
            Sat_Matrix5[2] = pFineTuneMatrix[0] * Sat_Matrix1[2] + pFineTuneMatrix[1] * Sat_Matrix1[5] + pFineTuneMatrix[2] * Sat_Matrix1[8];

            Sat_Matrix5[3] = pFineTuneMatrix[3] * Sat_Matrix1[0] + pFineTuneMatrix[4] * Sat_Matrix1[3] + pFineTuneMatrix[5] * Sat_Matrix1[6];
            Sat_Matrix5[4] = pFineTuneMatrix[3] * Sat_Matrix1[1] + pFineTuneMatrix[4] * Sat_Matrix1[4] + pFineTuneMatrix[5] * Sat_Matrix1[7];
            Sat_Matrix5[5] = pFineTuneMatrix[3] * Sat_Matrix1[2] + pFineTuneMatrix[4] * Sat_Matrix1[5] + pFineTuneMatrix[5] * Sat_Matrix1[8];

            Sat_Matrix5[6] = pFineTuneMatrix[6] * Sat_Matrix1[0] + pFineTuneMatrix[7] * Sat_Matrix1[3] + pFineTuneMatrix[8] * Sat_Matrix1[6];
            Sat_Matrix5[7] = pFineTuneMatrix[6] * Sat_Matrix1[1] + pFineTuneMatrix[7] * Sat_Matrix1[4] + pFineTuneMatrix[8] * Sat_Matrix1[7];
            Sat_Matrix5[8] = pFineTuneMatrix[6] * Sat_Matrix1[2] + pFineTuneMatrix[7] * Sat_Matrix1[5] + pFineTuneMatrix[8] * Sat_Matrix1[8];

            // Multiplies F*S on the right by the CCM, so the CCM is the first matrix to touch the
            // input.
            Sat_CCM_Matrix[0] = Sat_Matrix5[0] * pVariables[0] + Sat_Matrix5[1] * pVariables[3] + Sat_Matrix5[2] * pVariables[6];
            Sat_CCM_Matrix[1] = Sat_Matrix5[0] * pVariables[1] + Sat_Matrix5[1] * pVariables[4] + Sat_Matrix5[2] * pVariables[7];
            Sat_CCM_Matrix[2] = Sat_Matrix5[0] * pVariables[2] + Sat_Matrix5[1] * pVariables[5] + Sat_Matrix5[2] * pVariables[8];

            Sat_CCM_Matrix[3] = Sat_Matrix5[3] * pVariables[0] + Sat_Matrix5[4] * pVariables[3] + Sat_Matrix5[5] * pVariables[6];
            Sat_CCM_Matrix[4] = Sat_Matrix5[3] * pVariables[1] + Sat_Matrix5[4] * pVariables[4] + Sat_Matrix5[5] * pVariables[7];
            Sat_CCM_Matrix[5] = Sat_Matrix5[3] * pVariables[2] + Sat_Matrix5[4] * pVariables[5] + Sat_Matrix5[5] * pVariables[8];

            Sat_CCM_Matrix[6] = Sat_Matrix5[6] * pVariables[0] + Sat_Matrix5[7] * pVariables[3] + Sat_Matrix5[8] * pVariables[6];
            Sat_CCM_Matrix[7] = Sat_Matrix5[6] * pVariables[1] + Sat_Matrix5[7] * pVariables[4] + Sat_Matrix5[8] * pVariables[7];
            Sat_CCM_Matrix[8] = Sat_Matrix5[6] * pVariables[2] + Sat_Matrix5[7] * pVariables[5] + Sat_Matrix5[8] * pVariables[8];

            // Copies element by element into the caller's existing array rather than replacing it.
            for (int no = 0; no < 9; no++)
            {
                Final_Matrix[no] = Sat_CCM_Matrix[no];
            }
        }

        /// <summary>
        /// Renders source into sourceProcessing through the combined F*S*C matrix, the gamma tables
        /// and rescaling to 0..255. sourceProcessing must be at least as wide and tall as source,
        /// since pixels are written at the same coordinates. Sat_Matrix1 receives the saturation
        /// matrix as in GetFineTuneMatrix.
        /// </summary>
        public void GetColor(double[] pVariables, double[] pFineTuneMatrix, double satuRatio, double[] Sat_Matrix1, Bitmap source, Bitmap sourceProcessing)
        {
            double[] Sat_Matrix1_1 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_2 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_3 = new double[] { 0.3086, 0.6094, 0.082 };
            
            double[] Sat_Matrix2_1 = new double[] { 1.0, 0, 0 };
            double[] Sat_Matrix2_2 = new double[] { 0, 1.0, 0 };
            double[] Sat_Matrix2_3 = new double[] { 0, 0, 1.0 };

            double[] Sat_Matrix3_1 = new double[3];
            double[] Sat_Matrix3_2 = new double[3];
            double[] Sat_Matrix3_3 = new double[3];
            
            double[] Sat_Matrix4 = new double[9];
            double[] Sat_Matrix5 = new double[9];
            
            double one_Minus_Satu = (100.0 - satuRatio) / 100.0;
            double Satu = satuRatio / 100.0;
            Sat_Matrix3_1[0] = Sat_Matrix1_1[0] * one_Minus_Satu + Sat_Matrix2_1[0] * Satu;
            Sat_Matrix3_1[1] = Sat_Matrix1_1[1] * one_Minus_Satu + Sat_Matrix2_1[1] * Satu;
            Sat_Matrix3_1[2] = Sat_Matrix1_1[2] * one_Minus_Satu + Sat_Matrix2_1[2] * Satu;

            Sat_Matrix3_2[0] = Sat_Matrix1_2[0] * one_Minus_Satu + Sat_Matrix2_2[0] * Satu;
            Sat_Matrix3_2[1] = Sat_Matrix1_2[1] * one_Minus_Satu + Sat_Matrix2_2[1] * Satu;
            Sat_Matrix3_2[2] = Sat_Matrix1_2[2] * one_Minus_Satu + Sat_Matrix2_2[2] * Satu;

            Sat_Matrix3_3[0] = Sat_Matrix1_3[0] * one_Minus_Satu + Sat_Matrix2_3[0] * Satu;
            Sat_Matrix3_3[1] = Sat_Matrix1_3[1] * one_Minus_Satu + Sat_Matrix2_3[1] * Satu;
            Sat_Matrix3_3[2] = Sat_Matrix1_3[2] * one_Minus_Satu + Sat_Matrix2_3[2] * Satu;

            Sat_Matrix1[0] = Sat_Matrix3_1[0];
            Sat_Matrix1[1] = Sat_Matrix3_1[1];
            Sat_Matrix1[2] = Sat_Matrix3_1[2];
            Sat_Matrix1[3] = Sat_Matrix3_2[0];
            Sat_Matrix1[4] = Sat_Matrix3_2[1];
            Sat_Matrix1[5] = Sat_Matrix3_2[2];
            Sat_Matrix1[6] = Sat_Matrix3_3[0];
            Sat_Matrix1[7] = Sat_Matrix3_3[1];
            Sat_Matrix1[8] = Sat_Matrix3_3[2];
            
            Sat_Matrix5[0] = pFineTuneMatrix[0] * Sat_Matrix1[0] + pFineTuneMatrix[1] * Sat_Matrix1[3] + pFineTuneMatrix[2] * Sat_Matrix1[6];
            Sat_Matrix5[1] = pFineTuneMatrix[0] * Sat_Matrix1[1] + pFineTuneMatrix[1] * Sat_Matrix1[4] + pFineTuneMatrix[2] * Sat_Matrix1[7];
            Sat_Matrix5[2] = pFineTuneMatrix[0] * Sat_Matrix1[2] + pFineTuneMatrix[1] * Sat_Matrix1[5] + pFineTuneMatrix[2] * Sat_Matrix1[8];

            Sat_Matrix5[3] = pFineTuneMatrix[3] * Sat_Matrix1[0] + pFineTuneMatrix[4] * Sat_Matrix1[3] + pFineTuneMatrix[5] * Sat_Matrix1[6];
            Sat_Matrix5[4] = pFineTuneMatrix[3] * Sat_Matrix1[1] + pFineTuneMatrix[4] * Sat_Matrix1[4] + pFineTuneMatrix[5] * Sat_Matrix1[7];
            Sat_Matrix5[5] = pFineTuneMatrix[3] * Sat_Matrix1[2] + pFineTuneMatrix[4] * Sat_Matrix1[5] + pFineTuneMatrix[5] * Sat_Matrix1[8];

            Sat_Matrix5[6] = pFineTuneMatrix[6] * Sat_Matrix1[0] + pFineTuneMatrix[7] * Sat_Matrix1[3] + pFineTuneMatrix[8] * Sat_Matrix1[6];
            Sat_Matrix5[7] = pFineTuneMatrix[6] * Sat_Matrix1[1] + pFineTuneMatrix[7] * Sat_Matrix1[4] + pFineTuneMatrix[8] * Sat_Matrix1[7];
            Sat_Matrix5[8] = pFineTuneMatrix[6] * Sat_Matrix1[2] + pFineTuneMatrix[7] * Sat_Matrix1[5] + pFineTuneMatrix[8] * Sat_Matrix1[8];

            // The combined matrix is built once, so each pixel needs one 3x3 product instead of
            // three.
            Sat_Matrix4[0] = Sat_Matrix5[0] * pVariables[0] + Sat_Matrix5[1] * pVariables[3] + Sat_Matrix5[2] * pVariables[6];
            Sat_Matrix4[1] = Sat_Matrix5[0] * pVariables[1] + Sat_Matrix5[1] * pVariables[4] + Sat_Matrix5[2] * pVariables[7];
            Sat_Matrix4[2] = Sat_Matrix5[0] * pVariables[2] + Sat_Matrix5[1] * pVariables[5] + Sat_Matrix5[2] * pVariables[8];

            Sat_Matrix4[3] = Sat_Matrix5[3] * pVariables[0] + Sat_Matrix5[4] * pVariables[3] + Sat_Matrix5[5] * pVariables[6];
            Sat_Matrix4[4] = Sat_Matrix5[3] * pVariables[1] + Sat_Matrix5[4] * pVariables[4] + Sat_Matrix5[5] * pVariables[7];
            Sat_Matrix4[5] = Sat_Matrix5[3] * pVariables[2] + Sat_Matrix5[4] * pVariables[5] + Sat_Matrix5[5] * pVariables[8];

            Sat_Matrix4[6] = Sat_Matrix5[6] * pVariables[0] + Sat_Matrix5[7] * pVariables[3] + Sat_Matrix5[8] * pVariables[6];
            Sat_Matrix4[7] = Sat_Matrix5[6] * pVariables[1] + Sat_Matrix5[7] * pVariables[4] + Sat_Matrix5[8] * pVariables[7];
            Sat_Matrix4[8] = Sat_Matrix5[6] * pVariables[2] + Sat_Matrix5[7] * pVariables[5] + Sat_Matrix5[8] * pVariables[8];

            // GetPixel and SetPixel are called once per pixel, so the cost grows with width times
            // height.
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    Color color = source.GetPixel(x, y);
                    Double ri = color.R;
                    Double gi = color.G;
                    Double bi = color.B;

                    double r_outtmp1 = Sat_Matrix4[0] * ri + Sat_Matrix4[1] * gi + Sat_Matrix4[2] * bi;
                    double g_outtmp1 = Sat_Matrix4[3] * ri + Sat_Matrix4[4] * gi + Sat_Matrix4[5] * bi;
                    double b_outtmp1 = Sat_Matrix4[6] * ri + Sat_Matrix4[7] * gi + Sat_Matrix4[8] * bi;

                    double r_out, g_out, b_out;

                    // apply gamma to out
                    double r_outGamm = RgbApplyGamma(r_outtmp1, m_pGammaR);
                    double g_outGamm = RgbApplyGamma(g_outtmp1, m_pGammaG);
                    double b_outGamm = RgbApplyGamma(b_outtmp1, m_pGammaB);

                    // normalized by max value of gamma
                    r_out = r_outGamm * 255.0 / m_pGammaR.Max();
                    g_out = g_outGamm * 255.0 / m_pGammaG.Max();
                    b_out = b_outGamm * 255.0 / m_pGammaB.Max();

                    // FromArgb takes alpha 255, truncates the rescaled values, and throws if a
                    // channel falls outside 0..255. That happens only if a gamma table holds
                    // negative entries, since positive entries rescale to at most 255.
                    Color color_processing = Color.FromArgb((int)r_out, (int)g_out, (int)b_out);
                    sourceProcessing.SetPixel(x, y, color_processing);
                }
            }
        }

        /// <summary>
        /// Renders source through the 9-entry CCM and gamma only, with no saturation or fine-tune
        /// matrix. Each pixel is then converted to HSV, its hue is shifted by Hue, its saturation
        /// is scaled by Saturation, and it is converted back with ImageAnalysis.HSV2rgb.
        /// </summary>
        public void GethsvColor(double[] pVariables, Bitmap source, Bitmap sourceProcessing, int Hue, int Saturation)
        {
            double r_out, g_out, b_out;
            double r_out_tmp, g_out_tmp, b_out_tmp;
            double r_outGamm, g_outGamm, b_outGamm;

            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    Color color = source.GetPixel(x, y);
                    Double ri = color.R;
                    Double gi = color.G;
                    Double bi = color.B;

                    // Uses pVariables directly as the full row-major matrix.
                    r_out_tmp = pVariables[0] * ri + pVariables[1] * gi + pVariables[2] * bi;
                    g_out_tmp = pVariables[3] * ri + pVariables[4] * gi + pVariables[5] * bi;
                    b_out_tmp = pVariables[6] * ri + pVariables[7] * gi + pVariables[8] * bi;

                    r_outGamm = RgbApplyGamma(r_out_tmp, m_pGammaR);
                    g_outGamm = RgbApplyGamma(g_out_tmp, m_pGammaG);
                    b_outGamm = RgbApplyGamma(b_out_tmp, m_pGammaB);

                    r_out = r_outGamm * 255.0 / m_pGammaR.Max();
                    g_out = g_outGamm * 255.0 / m_pGammaG.Max();
                    b_out = b_outGamm * 255.0 / m_pGammaB.Max();

                    double uiHue = Hue;
                    double iSaturation = 0;

                    // Hue control scales by 15/16 into degrees. Example: Hue=64 shifts by 60
                    // degrees and Hue=16 by 15.
                    uiHue = uiHue * 15.0 / 16.0;

                    double r_out_tmp2 = 0, g_out_tmp2 = 0, b_out_tmp2 = 0;
                    double cmax;
                    double cmin;
                    double hue = 0;
                    double saturation=0;
                    double value;

                    // The HSV step starts from the CCM and gamma results, scaled to 0..1.
                    r_out = (r_out) / 255.0;
                    g_out = (g_out) / 255.0;
                    b_out = (b_out) / 255.0;

                    // convert the RGB to CMAX, CMIN {0..1}; from RGB to HSV convert
                    cmax = Math.Max(r_out, Math.Max(g_out, b_out));
                    cmin = Math.Min(r_out, Math.Min(g_out, b_out));

                    // hue calculate            
                    if (cmax == cmin)
                        hue = 0.0;
                    else if (((cmax == r_out) && (g_out >= b_out)))
                        hue = 60.0 * (g_out - b_out) / (cmax - cmin) + 0.0;
                    else if (((cmax == r_out) && (g_out < b_out)))
                        hue = 60.0 * (g_out - b_out) / (cmax - cmin) + 360.0;
                    else if (cmax == g_out)
                        hue = 60.0 * (b_out - r_out) / (cmax - cmin) + 120.0;
                    else if (cmax == b_out)
                        hue = 60.0 * (r_out - g_out) / (cmax - cmin) + 240.0;
                    // The red-max branch with g<b adds 360 so hue lands in 0..360. Example: r=1,
                    // g=0, b=0.5 gives 60*(-0.5)+360 = 330, while r=1, g=0.5, b=0 gives 30.
                    hue = (hue) % 360;

                    // saturation calculate
                    if (cmax != 0)
                        saturation = 1 - (cmin) / (cmax);
                    else 
                        saturation = 0;

                    // value calculate
                    value = cmax;

                    // The shifted hue is passed on without another wrap, so it can exceed 360
                    // before HSV2rgb.
                    hue = hue + uiHue;
                    // Saturation is a factor with 64 as unity: 32 halves it, 128 doubles it, and
                    // the product is passed to HSV2rgb as computed.
                    iSaturation = Saturation / 64.0;
                    saturation = saturation * iSaturation;

                    // Value stays at cmax in 0..1. Converting back to a 0..255 range is left to
                    // HSV2rgb, whose output is truncated into the pixel.
                    ImageAnalysis.HSV2rgb(hue, saturation, value, ref r_out_tmp2, ref g_out_tmp2, ref b_out_tmp2);

                    Color color_processing = Color.FromArgb((int)r_out_tmp2, (int)g_out_tmp2, (int)b_out_tmp2);
                    sourceProcessing.SetPixel(x, y, color_processing);
                }
            }
        }

        /// <summary>
        /// Same HSV hue and saturation step as GethsvColor, but the input first passes through the
        /// combined F*S*C matrix that GetColor uses. Sat_Matrix1 receives the saturation matrix.
        /// </summary>
        public void GetHSVColor(double[] pVariables, double[] pFineTuneMatrix, double satuRatio, double[] Sat_Matrix1, Bitmap source, Bitmap sourceProcessing, int Hue, int Saturation)
        {
            double[] Sat_Matrix1_1 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_2 = new double[] { 0.3086, 0.6094, 0.082 };
            double[] Sat_Matrix1_3 = new double[] { 0.3086, 0.6094, 0.082 };

            double[] Sat_Matrix2_1 = new double[] { 1.0, 0, 0 };
            double[] Sat_Matrix2_2 = new double[] { 0, 1.0, 0 };
            double[] Sat_Matrix2_3 = new double[] { 0, 0, 1.0 };

            double[] Sat_Matrix3_1 = new double[3];
            double[] Sat_Matrix3_2 = new double[3];
            double[] Sat_Matrix3_3 = new double[3];

            double[] Sat_Matrix4 = new double[9];
            double[] Sat_Matrix5 = new double[9];

            double one_Minus_Satu = (100.0 - satuRatio) / 100.0;
            double Satu = satuRatio / 100.0;
            Sat_Matrix3_1[0] = Sat_Matrix1_1[0] * one_Minus_Satu + Sat_Matrix2_1[0] * Satu;
            Sat_Matrix3_1[1] = Sat_Matrix1_1[1] * one_Minus_Satu + Sat_Matrix2_1[1] * Satu;
            Sat_Matrix3_1[2] = Sat_Matrix1_1[2] * one_Minus_Satu + Sat_Matrix2_1[2] * Satu;

            Sat_Matrix3_2[0] = Sat_Matrix1_2[0] * one_Minus_Satu + Sat_Matrix2_2[0] * Satu;
            Sat_Matrix3_2[1] = Sat_Matrix1_2[1] * one_Minus_Satu + Sat_Matrix2_2[1] * Satu;
            Sat_Matrix3_2[2] = Sat_Matrix1_2[2] * one_Minus_Satu + Sat_Matrix2_2[2] * Satu;

            Sat_Matrix3_3[0] = Sat_Matrix1_3[0] * one_Minus_Satu + Sat_Matrix2_3[0] * Satu;
            Sat_Matrix3_3[1] = Sat_Matrix1_3[1] * one_Minus_Satu + Sat_Matrix2_3[1] * Satu;
            Sat_Matrix3_3[2] = Sat_Matrix1_3[2] * one_Minus_Satu + Sat_Matrix2_3[2] * Satu;

            Sat_Matrix1[0] = Sat_Matrix3_1[0];
            Sat_Matrix1[1] = Sat_Matrix3_1[1];
            Sat_Matrix1[2] = Sat_Matrix3_1[2];
            Sat_Matrix1[3] = Sat_Matrix3_2[0];
            Sat_Matrix1[4] = Sat_Matrix3_2[1];
            Sat_Matrix1[5] = Sat_Matrix3_2[2];
            Sat_Matrix1[6] = Sat_Matrix3_3[0];
            Sat_Matrix1[7] = Sat_Matrix3_3[1];
            Sat_Matrix1[8] = Sat_Matrix3_3[2];

            Sat_Matrix5[0] = pFineTuneMatrix[0] * Sat_Matrix1[0] + pFineTuneMatrix[1] * Sat_Matrix1[3] + pFineTuneMatrix[2] * Sat_Matrix1[6];
            Sat_Matrix5[1] = pFineTuneMatrix[0] * Sat_Matrix1[1] + pFineTuneMatrix[1] * Sat_Matrix1[4] + pFineTuneMatrix[2] * Sat_Matrix1[7];
            Sat_Matrix5[2] = pFineTuneMatrix[0] * Sat_Matrix1[2] + pFineTuneMatrix[1] * Sat_Matrix1[5] + pFineTuneMatrix[2] * Sat_Matrix1[8];

            Sat_Matrix5[3] = pFineTuneMatrix[3] * Sat_Matrix1[0] + pFineTuneMatrix[4] * Sat_Matrix1[3] + pFineTuneMatrix[5] * Sat_Matrix1[6];
            Sat_Matrix5[4] = pFineTuneMatrix[3] * Sat_Matrix1[1] + pFineTuneMatrix[4] * Sat_Matrix1[4] + pFineTuneMatrix[5] * Sat_Matrix1[7];
            Sat_Matrix5[5] = pFineTuneMatrix[3] * Sat_Matrix1[2] + pFineTuneMatrix[4] * Sat_Matrix1[5] + pFineTuneMatrix[5] * Sat_Matrix1[8];

            Sat_Matrix5[6] = pFineTuneMatrix[6] * Sat_Matrix1[0] + pFineTuneMatrix[7] * Sat_Matrix1[3] + pFineTuneMatrix[8] * Sat_Matrix1[6];
            Sat_Matrix5[7] = pFineTuneMatrix[6] * Sat_Matrix1[1] + pFineTuneMatrix[7] * Sat_Matrix1[4] + pFineTuneMatrix[8] * Sat_Matrix1[7];
            Sat_Matrix5[8] = pFineTuneMatrix[6] * Sat_Matrix1[2] + pFineTuneMatrix[7] * Sat_Matrix1[5] + pFineTuneMatrix[8] * Sat_Matrix1[8];

            // Fine-tune, saturation and CCM folded into one matrix before the pixel loop, as in
            // GetColor.
            Sat_Matrix4[0] = Sat_Matrix5[0] * pVariables[0] + Sat_Matrix5[1] * pVariables[3] + Sat_Matrix5[2] * pVariables[6];
            Sat_Matrix4[1] = Sat_Matrix5[0] * pVariables[1] + Sat_Matrix5[1] * pVariables[4] + Sat_Matrix5[2] * pVariables[7];
            Sat_Matrix4[2] = Sat_Matrix5[0] * pVariables[2] + Sat_Matrix5[1] * pVariables[5] + Sat_Matrix5[2] * pVariables[8];

            Sat_Matrix4[3] = Sat_Matrix5[3] * pVariables[0] + Sat_Matrix5[4] * pVariables[3] + Sat_Matrix5[5] * pVariables[6];
            Sat_Matrix4[4] = Sat_Matrix5[3] * pVariables[1] + Sat_Matrix5[4] * pVariables[4] + Sat_Matrix5[5] * pVariables[7];
            Sat_Matrix4[5] = Sat_Matrix5[3] * pVariables[2] + Sat_Matrix5[4] * pVariables[5] + Sat_Matrix5[5] * pVariables[8];

            Sat_Matrix4[6] = Sat_Matrix5[6] * pVariables[0] + Sat_Matrix5[7] * pVariables[3] + Sat_Matrix5[8] * pVariables[6];
            Sat_Matrix4[7] = Sat_Matrix5[6] * pVariables[1] + Sat_Matrix5[7] * pVariables[4] + Sat_Matrix5[8] * pVariables[7];
            Sat_Matrix4[8] = Sat_Matrix5[6] * pVariables[2] + Sat_Matrix5[7] * pVariables[5] + Sat_Matrix5[8] * pVariables[8];

            double r_out, g_out, b_out;
            double r_out_tmp, g_out_tmp, b_out_tmp;
            double r_outGamm, g_outGamm, b_outGamm;

            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    Color color = source.GetPixel(x, y);
                    Double ri = color.R;
                    Double gi = color.G;
                    Double bi = color.B;

                    // Per-pixel correction with the folded matrix, then gamma lookup and rescaling
                    // to 0..255.
                    r_out_tmp = Sat_Matrix4[0] * ri + Sat_Matrix4[1] * gi + Sat_Matrix4[2] * bi;
                    g_out_tmp = Sat_Matrix4[3] * ri + Sat_Matrix4[4] * gi + Sat_Matrix4[5] * bi;
                    b_out_tmp = Sat_Matrix4[6] * ri + Sat_Matrix4[7] * gi + Sat_Matrix4[8] * bi;

                    r_outGamm = RgbApplyGamma(r_out_tmp, m_pGammaR);
                    g_outGamm = RgbApplyGamma(g_out_tmp, m_pGammaG);
                    b_outGamm = RgbApplyGamma(b_out_tmp, m_pGammaB);

                    r_out = r_outGamm * 255.0 / m_pGammaR.Max();
                    g_out = g_outGamm * 255.0 / m_pGammaG.Max();
                    b_out = b_outGamm * 255.0 / m_pGammaB.Max();

                    double uiHue = Hue;
                    double iSaturation = 0;

                    uiHue = uiHue * 15.0 / 16.0;


                    double r_out_tmp2 = 0, g_out_tmp2 = 0, b_out_tmp2 = 0;
                    double cmax;
                    double cmin;
                    double hue = 0;
                    double saturation = 0;
                    double value;

                    // Scales to 0..1 so cmax, cmin and saturation follow the unit HSV formulas.
                    r_out = (r_out) / 255.0;
                    g_out = (g_out) / 255.0;
                    b_out = (b_out) / 255.0;

                    // convert the RGB to CMAX, CMIN {0..1}; from RGB to HSV convert
                    cmax = Math.Max(r_out, Math.Max(g_out, b_out));
                    cmin = Math.Min(r_out, Math.Min(g_out, b_out));

                    // hue calculate            
                    if (cmax == cmin)
                        hue = 0.0;
                    else if (((cmax == r_out) && (g_out >= b_out)))
                        hue = 60.0 * (g_out - b_out) / (cmax - cmin) + 0.0;
                    else if (((cmax == r_out) && (g_out < b_out)))
                        hue = 60.0 * (g_out - b_out) / (cmax - cmin) + 360.0;
                    else if (cmax == g_out)
                        hue = 60.0 * (b_out - r_out) / (cmax - cmin) + 120.0;
                    else if (cmax == b_out)
                        hue = 60.0 * (r_out - g_out) / (cmax - cmin) + 240.0;
                    hue = (hue) % 360;

                    // saturation calculate
                    if (cmax != 0)
                        saturation = 1 - (cmin) / (cmax);
                    else
                        saturation = 0;

                    // value calculate
                    value = cmax;

                    // Same hue offset and 64-based saturation factor as GethsvColor.
                    hue = hue + uiHue;
                    iSaturation = Saturation / 64.0;
                    saturation = saturation * iSaturation;
                    ImageAnalysis.HSV2rgb(hue, saturation, value, ref r_out_tmp2, ref g_out_tmp2, ref b_out_tmp2);

                    Color color_processing = Color.FromArgb((int)r_out_tmp2, (int)g_out_tmp2, (int)b_out_tmp2);
                    sourceProcessing.SetPixel(x, y, color_processing);
                }
            }
        }

        /// <summary>
        /// Gives the Lab values of patches with gamma applied but no matrix, which serves as an
        /// uncorrected reference. Raw channel values index the gamma tables directly, truncated and
        /// clamped. labData objects must already exist and are overwritten in place.
        /// </summary>
        public void GetColorLabWithGamma(RGBColor[] rgbData, LabColor[] labData)
        {
            for (int i = 0; i < rgbData.Length; i++)
            {
                double labL = 0;
                double labA = 0;
                double labB = 0;

                // apply gamma
                double r_in = (RgbApplyGamma(rgbData[i].R, m_pGammaR));
                double g_in = (RgbApplyGamma(rgbData[i].G, m_pGammaG));
                double b_in = (RgbApplyGamma(rgbData[i].B, m_pGammaB));

                // normalized by max value of gamma
                double r_inGammN = r_in * 255.0 / m_pGammaR.Max();
                double g_inGammN = g_in * 255.0 / m_pGammaG.Max();
                double b_inGammN = b_in * 255.0 / m_pGammaB.Max();

                ImageAnalysis.RGB2CIELab(r_inGammN, g_inGammN, b_inGammN, ref labL, ref labA, ref labB);
                labData[i].L = labL;
                labData[i].a = labA;
                labData[i].b = labB;
            }
        }

        /// <summary>
        /// Calculate white balance gain from the gray patches and re-process the raw image
        /// </summary>
        public string GetRawImageWidthWB(RawImage sInputRaw, Rectangle[] pRectCC, out Bitmap bmpImage)
        {
            // Averages nothing and only sums, because the sums' ratios are all the gains need.
            // Patches from index 18 onward are summed, and each gain is green sum times WBGainBase
            // over that channel's sum. Returns an empty string on success or an error message
            // otherwise.
            ImageAnalysis imageAnalysis = new ImageAnalysis();
            RGBColor[] rgbData;

            double TempGain_R = 0;
            double TempGain_G = 0;
            double TempGain_B = 0;
            int resultR;
            int resultB;

            string sErrorMessage = "";
            // On the gain-error path bmpImage keeps the bitmap taken before white balance. With no
            // raw image it stays null.
            bmpImage = null;
            if (sInputRaw != null)
            {
                bmpImage = sInputRaw.GetBitmap();
                imageAnalysis.SetImageData(bmpImage);
                imageAnalysis.SetSelectRectangle(pRectCC);
                imageAnalysis.GetSelectRectRGB(out rgbData);
                // Starts after the 18 calibration patches. If pRectCC yields 18 rectangles or
                // fewer, the sums stay 0 and the error branch is taken.
                for (int i = CCM_CALIB_ROI_NUM; i < rgbData.Length; i++)
                {
                    TempGain_R = TempGain_R + rgbData[i].R;
                    TempGain_G = TempGain_G + rgbData[i].G;
                    TempGain_B = TempGain_B + rgbData[i].B;
                }
                // The sums are truncated to int for this test, so a red or blue sum below 1 is
                // treated as zero, which prevents a division by zero below.
                if ((int)TempGain_R != 0 && (int)TempGain_B != 0)
                {
                    // Example with sums R=300, G=450, B=600: the red gain is 450/300 = 1.5 times
                    // WBGainBase and the blue gain is 0.75 times, each truncated to int. Green
                    // gets no gain of its own here.
                    resultR = (int)(TempGain_G * RawImage.WBGainBase / TempGain_R);
                    resultB = (int)(TempGain_G * RawImage.WBGainBase / TempGain_B);

                    // The gains are set before the pipeline reruns, and the bitmap is fetched
                    // again afterwards so bmpImage reflects the new balance.
                    sInputRaw.SetWBGain(resultR, resultB);
                    sInputRaw.ProcessPipeline(); //White balance
                    bmpImage = sInputRaw.GetBitmap();
                }
                else
                {
                    sErrorMessage = "Calcaulte WB gain error!!";
                }
            }
            else
            {
                sErrorMessage = "No raw data image!!";
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Get ccm source rgb and lab values
        /// </summary>
        public string GetCCMSourceInfo(Rectangle[] pRectCC, Bitmap m_bmpSource, RGBColor[] m_SourceRgb, LabColor[] m_SourceLab)
        {
            // Reads RGB and Lab averages of each chart rectangle through ImageAnalysis. The
            // parameters m_SourceRgb and m_SourceLab shadow the class fields of the same names, so
            // this method fills the arrays passed in, not the fields.
            ImageAnalysis imageAnalysis = new ImageAnalysis();
            // Calculate source RGB and Lab
            RGBColor[] rgbData;
            LabColor[] labData;
            string sErrorMessage = "";
            if (m_bmpSource != null)
            {
                imageAnalysis.SetImageData(m_bmpSource);
                imageAnalysis.SetSelectRectangle(pRectCC);
                imageAnalysis.GetSelectRectInfo(out rgbData, out labData);

                if (m_SourceRgb == null)
                {
                    m_SourceRgb = new RGBColor[CCM_CALIB_ROI_NUM];
                }
                if (m_SourceLab == null)
                {
                    m_SourceLab = new LabColor[CCM_CALIB_ROI_NUM];
                }

                // Copies as many entries as m_SourceRgb holds, so rgbData, labData and m_SourceLab
                // must have at least that many. New objects are created so the results do not
                // share instances with ImageAnalysis output.
                for (int i = 0; i < m_SourceRgb.Length; i++)
                {
                    m_SourceRgb[i] = new RGBColor(rgbData[i].R, rgbData[i].G, rgbData[i].B);
                    m_SourceLab[i] = new LabColor(labData[i].L, labData[i].a, labData[i].b);
                }
            }
            else
            {
                sErrorMessage = "No image data!!";
            }

            return sErrorMessage;
        }
    }

    /// <summary>
    /// Plain holder for one colour's red, green and blue as doubles, with no range enforced.
    /// </summary>
    public class RGBColor
    {
        public double R;
        public double G;
        public double B;
        public RGBColor(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }
    }
    /// <summary>
    /// Plain holder for one CIELab colour: L, then a and b.
    /// </summary>
    public class LabColor
    {
        public double L;
        public double a;
        public double b;
        public LabColor(double l_value, double a_value, double b_value)
        {
            L = l_value;
            a = a_value;
            b = b_value;
        }
    }
}
