/*
 * Loads a raw Bayer frame of 16-bit words, runs it through per-channel black-level subtraction,
 * per-channel gains and one of two demosaic routines, then turns the result into a 24-bit bitmap
 * and a 128×90 grid of averaged colours. State is shared through public fields. OpenFile fills
 * m_BayerArrayOri and m_BayerArray. ApplyOB rewrites m_BayerArray in place and snapshots it into
 * m_BayerArrayAfterOB, ApplyWB scales m_BayerArray further, and ApplyDM or ApplyEZDM write
 * m_RGBArray, which RGBArrayToBitmap then reads. GetAwbStatisticsData reads only the post-OB
 * snapshot. Every stage asks GetBayerPixelColor which of the four colour sites a pixel is.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using RAW_PATTERN = RAWAnalyzer.RAW_PATTERN;

namespace AwbAnalyzerCombo
{
    internal class ClassRawImage
    {
        /// <summary>
        /// Names the four colour sites of a 2x2 Bayer cell. The two green sites are kept apart so
        /// that offsets, gains and demosaic rules can treat the green on the red row and the green
        /// on the blue row separately.
        /// </summary>
        public enum BAYER_COLOR
        {
            BAYER_COLOR_R = 0,
            BAYER_COLOR_GR = 1,
            BAYER_COLOR_GB = 2,
            BAYER_COLOR_B = 3
        }

        /// <summary>
        /// Samples exactly as loaded and rescaled by OpenFile. No later stage writes to this array.
        /// </summary>
        public ushort[] m_BayerArrayOri;
        /// <summary>
        /// Working Bayer plane in row-major order, index = y * Width + x. ApplyOB and ApplyWB both
        /// overwrite it in place, so each call works on the output of the previous one.
        /// </summary>
        public ushort[] m_BayerArray;
        /// <summary>
        /// Copy of the plane taken right after ApplyOB. ApplyWB does not change it, so the AWB
        /// statistics always see black-corrected data without gains.
        /// </summary>
        public ushort[] m_BayerArrayAfterOB;

        /// <summary>
        /// Demosaiced output with one row per pixel (row-major) and columns 0, 1 and 2 holding R, G
        /// and B. Both demosaic routines store 12-bit values, which RGBArrayToBitmap expects.
        /// </summary>
        public ushort[,] m_RGBArray;
        public Bitmap m_BmpRGBArray;
        /// <summary>
        /// Bit depth of the working samples. Max values are 2^bits - 1, the demosaic shifts and the
        /// statistics shift are all derived from it, and with the default 16 the demosaic reads the
        /// window samples shifted right by 6.
        /// </summary>
        public int m_PipelineBits = 16;

        /// <summary>
        /// Fixed-point unit for white-balance gains, where 1024 means ×1. A gain of 1536 therefore
        /// scales a sample by 1.5.
        /// </summary>
        private const int AWB_GAIN_BASE = 1024;
        /// <summary>
        /// Size of the statistics grid in blocks. The step between block origins is the image size
        /// divided by these, e.g. 1920/128 = 15 and 1080/90 = 12.
        /// </summary>
        private const int AWB_STATIS_WIDTH = 128;
        private const int AWB_STATIS_HEIGHT = 90;

        public RAWTYPE m_RawType = new RAWTYPE(true, RAW_PATTERN.BAYER_RG, 16, 1920, 1080);

        public PARAM_OB m_ParamOB = new PARAM_OB(true, 0, 0, 0, 0);

        public PARAM_WB m_ParamWB = new PARAM_WB(true, 1024, 1024, 1024, 1024);

        public PARAM_DM m_ParamDM = new PARAM_DM(true, 4, 0, 4, 32, 4, 8);

        public PARAM_AWB m_ParamAWB = new PARAM_AWB(4, 2, 1, 1);

        /// <summary>
        /// Subtracts a per-channel black offset from every sample and stretches the remainder back
        /// to the full range, so that the offset maps to 0 and Max still maps to Max. The channel
        /// is chosen per pixel from the Bayer phase. The result is written both to the working
        /// plane and to the snapshot that the statistics read.
        /// </summary>
        public void ApplyOB()
        {
            long tmp;
            int i, j;
            long Max;  // 2 ^ m_PipelineBits - 1
            BAYER_COLOR curColor;
            long R = m_ParamOB.R;
            long GR = m_ParamOB.GR;
            long GB = m_ParamOB.GB;
            long B = m_ParamOB.B;
            // Max is the full-scale value for the pipeline depth, e.g. 65535 for 16 bits. Each
            // offset must stay below it, because Max minus the offset is the divisor used below.
            Max = Convert.ToInt64(Math.Pow(2, Convert.ToInt16(m_PipelineBits)) - 1);

            // The snapshot is allocated before the null check. When no frame is loaded, it stays
            // an all-zero array of Width*Height.
            m_BayerArrayAfterOB = new ushort[m_RawType.Width * m_RawType.Height];
            if (m_BayerArray != null)
            {
                for (j = 0; j < m_RawType.Height; ++j)
                {
                    for (i = 0; i < m_RawType.Width; ++i)
                    {
                        int nselIndex = j * m_RawType.Width + i;

                        tmp = m_BayerArray[nselIndex];
                        curColor = GetBayerPixelColor(i, j);
                        switch (curColor)
                        {
                            case BAYER_COLOR.BAYER_COLOR_R:
                                tmp = Math.Max(tmp - R, 0);
                                // Rounded rescale of (sample - R) from the range [0, Max-R] to [0,
                                // Max]. Example with Max=65535 and R=4096: a sample of 5000 gives
                                // 904, then (904*65535 + 30719) / 61439 = 964, and a sample of
                                // 65535 stays 65535.
                                tmp = Math.Min(((tmp * Max + (Max - R) / 2) / (Max - R)), Max);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GR:
                                tmp = Math.Max(tmp - GR, 0);
                                tmp = Math.Min(((tmp * Max + (Max - GR) / 2) / (Max - GR)), Max);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GB:
                                tmp = Math.Max(tmp - GB, 0);
                                tmp = Math.Min(((tmp * Max + (Max - GB) / 2) / (Max - GB)), Max);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_B:
                                tmp = Math.Max(tmp - B, 0);
                                tmp = Math.Min(((tmp * Max + (Max - B) / 2) / (Max - B)), Max);
                                break;
                        }

                        // Writing back to m_BayerArray means a second call subtracts the offsets
                        // again from data that is already corrected.
                        m_BayerArray[nselIndex] = Convert.ToUInt16(tmp);
                        m_BayerArrayAfterOB[nselIndex] = Convert.ToUInt16(tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies each sample by the gain of its Bayer channel, using 1024 as unity, rounds,
        /// and clamps to the pipeline maximum. The work is done in place on m_BayerArray, so
        /// repeated calls compound the gains. The OB snapshot is left untouched.
        /// </summary>
        public void ApplyWB(int Rgain, int GRgain, int GBgain, int Bgain)
        {
            int tmp;
            int i, j;
            int Max;  // 2 ^ m_PipelineBits - 1
            BAYER_COLOR curColor;

            Max = Convert.ToInt32(Math.Pow(2, Convert.ToInt16(m_PipelineBits))) - 1;

            if (m_BayerArray != null)
            {
                for (j = 0; j < m_RawType.Height; ++j)
                {
                    for (i = 0; i < m_RawType.Width; ++i)
                    {
                        int nselIndex = j * m_RawType.Width + i;

                        tmp = m_BayerArray[nselIndex];
                        curColor = GetBayerPixelColor(i, j);
                        switch (curColor)
                        {
                            case BAYER_COLOR.BAYER_COLOR_R:
                                // Rounded fixed-point multiply. Example: a sample of 1000 with a
                                // gain of 1536 gives (1536000 + 512) / 1024 = 1500. A gain of 0
                                // zeroes the channel, and the Min keeps boosted highlights at Max.
                                tmp = Math.Min((tmp * Rgain + AWB_GAIN_BASE / 2) / AWB_GAIN_BASE, Max);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GR:
                                tmp = Math.Min((tmp * GRgain + AWB_GAIN_BASE / 2) / AWB_GAIN_BASE, Max);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GB:
                                tmp = Math.Min((tmp * GBgain + AWB_GAIN_BASE / 2) / AWB_GAIN_BASE, Max);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_B:
                                tmp = Math.Min((tmp * Bgain + AWB_GAIN_BASE / 2) / AWB_GAIN_BASE, Max);
                                break;
                        }

                        m_BayerArray[nselIndex] = Convert.ToUInt16(tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Measures gradient strength in the 5x5 window. The window is indexed [x offset + 2, y
        /// offset + 2], so DV sums absolute differences along the second index and DH sums them
        /// along the first. Each sum covers the centre line and the two lines next to it, comparing
        /// samples two apart, which have the same colour. Every sample is divided by 4 first, which
        /// keeps the differences on an 8-bit scale when the input is 10-bit.
        /// </summary>
        private void EdgeCheck(int[,] pix5x5, ref int DV_lpf, ref int DH_lpf)
        {
            int dv0 = Math.Abs((pix5x5[2, 1] / 4) - (pix5x5[2, 3] / 4)) + Math.Abs((pix5x5[2, 0] / 4) - (pix5x5[2, 2] / 4)) + Math.Abs((pix5x5[2, 2] / 4) - (pix5x5[2, 4] / 4));
            int dv1 = Math.Abs((pix5x5[1, 1] / 4) - (pix5x5[1, 3] / 4)) + Math.Abs((pix5x5[1, 0] / 4) - (pix5x5[1, 2] / 4)) + Math.Abs((pix5x5[1, 2] / 4) - (pix5x5[1, 4] / 4));
            int dv2 = Math.Abs((pix5x5[3, 1] / 4) - (pix5x5[3, 3] / 4)) + Math.Abs((pix5x5[3, 0] / 4) - (pix5x5[3, 2] / 4)) + Math.Abs((pix5x5[3, 2] / 4) - (pix5x5[3, 4] / 4));
            int dh0 = Math.Abs((pix5x5[1, 2] / 4) - (pix5x5[3, 2] / 4)) + Math.Abs((pix5x5[0, 2] / 4) - (pix5x5[2, 2] / 4)) + Math.Abs((pix5x5[2, 2] / 4) - (pix5x5[4, 2] / 4));
            int dh1 = Math.Abs((pix5x5[1, 1] / 4) - (pix5x5[3, 1] / 4)) + Math.Abs((pix5x5[0, 1] / 4) - (pix5x5[2, 1] / 4)) + Math.Abs((pix5x5[2, 1] / 4) - (pix5x5[4, 1] / 4));
            int dh2 = Math.Abs((pix5x5[1, 3] / 4) - (pix5x5[3, 3] / 4)) + Math.Abs((pix5x5[0, 3] / 4) - (pix5x5[2, 3] / 4)) + Math.Abs((pix5x5[2, 3] / 4) - (pix5x5[4, 3] / 4));

            // Rounded 2:1:1 weighted average that favours the centre line. Example: dv0=10, dv1=6,
            // dv2=8 gives (20 + 6 + 8 + 2) >> 2 = 9.
            DV_lpf = ((2 * dv0) + dv1 + dv2 + 2) >> 2;
            DH_lpf = ((2 * dh0) + dh1 + dh2 + 2) >> 2;
        }

        /// <summary>
        /// Returns a correction that ApplyDM adds to a red or blue centre sample to estimate green
        /// there. The four K arguments are colour differences measured on each side of the centre.
        /// The method blends a directional average with the plain four-way average, and the blend
        /// weight HVw (0..64) grows with how much stronger the gradient is in one direction than in
        /// the other. The x and y arguments do not enter the computation.
        /// </summary>
        private int EdgeAdapt(int[,] pix5x5, int Ku, int Kd, int Kl, int Kr, int x, int y)
        {
            int DVH_SLOPE = m_ParamDM.DVH_SLOPE;
            int DVH_THRD = m_ParamDM.DVH_THRD;
            int CPXWEI_SLOPE = m_ParamDM.CPXWEI_SLOPE;
            int CPXWEI_THRD = m_ParamDM.CPXWEI_THRD;
            int NBSLOPE_M = m_ParamDM.NB_SLOPE_M;
            int NBSLOPE_S = m_ParamDM.NB_SLOPE_S;

            int DV_lpf = 0, DH_lpf = 0;
            int DV_NB = 0, DH_NB = 0;
            int DV = 0;
            int HVw = 0, w = 0;
            int Kt, Kb;
            int K;

            /// Step 3: Edge Detection (Strength and Orientation)
            EdgeCheck(pix5x5, ref DV_lpf, ref DH_lpf);
            /// Step 4: Flat Detection(Strength)
            NeighborCheck(pix5x5, ref DV_NB, ref DH_NB);
            /// Step 5: Edge Detection in less detailed area
            DV_lpf = DV_lpf + (Math.Max(((DV_NB * NBSLOPE_M) >> 2) - ((DH_NB * NBSLOPE_S) >> 1), 0));
            // Step 5 raises each direction's strength by its adjacent-sample score, scaled by
            // NB_SLOPE_M/4, minus the other direction's score scaled by NB_SLOPE_S/2, floored at
            // zero. This lets directionality still register where the two-apart gradients alone
            // are weak.
            DH_lpf = DH_lpf + (Math.Max(((DH_NB * NBSLOPE_M) >> 2) - ((DV_NB * NBSLOPE_S) >> 1), 0));

            /// Step 6: Alpha Map
            DV = Math.Abs(DV_lpf - DH_lpf);
            // HVw is the excess of the directional difference over DVH_THRD, times DVH_SLOPE,
            // capped at 64, which means fully directional. Example with DVH_THRD=4 and
            // DVH_SLOPE=4: DV_lpf=30 and DH_lpf=10 give DV=20, then 16*4 = 64.
            HVw = (DV < DVH_THRD) ? 0 : DV - DVH_THRD;
            HVw = HVw * DVH_SLOPE;
            HVw = (HVw > 64) ? 64 : HVw;

            // w is a penalty taken from the weaker of the two strengths. When both directions are
            // busy, the area is treated as textured rather than as a clean edge, and HVw is
            // lowered, flooring at 0. Example with CPXWEI_THRD=8 and CPXWEI_SLOPE=16: min 10 gives
            // 2, then (32 + 8) >> 4 = 2, and HVw becomes 62.
            w = Math.Min(DH_lpf, DV_lpf);
            w = (w < CPXWEI_THRD) ? 0 : w - CPXWEI_THRD;
            w = (w * CPXWEI_SLOPE + 8) >> 4;
            HVw = (HVw < w) ? 0 : HVw - w;

            // Kt averages the differences taken along the window's second index, and Kb averages
            // those along the first. K is the rounded mean of all four.
            Kt = (Kd + Ku + 1) >> 1;
            Kb = (Kr + Kl + 1) >> 1;
            K = (Kl + Kr + Kd + Ku + 2) >> 2;
            // When the second-index gradient is larger, the estimate uses Kb, taken along the
            // first index where there is less change, and the reverse holds for Kt. Example with
            // HVw=62, Kb=20 and K=12: (1240 + 24 + 32) >> 6 = 20.
            return (((HVw * ((DV_lpf > DH_lpf) ? Kb : Kt)) + ((64 - HVw) * K) + 32) >> 6);
        }
        /// <summary>
        /// Like EdgeCheck, but compares adjacent samples, which belong to different colours. The
        /// centre line counts in full and the two side lines are averaged, so DV_NB and DH_NB
        /// measure fine detail along the second and first window index.
        /// </summary>
        private void NeighborCheck(int[,] pix5x5, ref int DV_NB, ref int DH_NB)
        {
            int flatBorder1 = Math.Abs((pix5x5[2, 1] / 4) - (pix5x5[2, 2] / 4)) + Math.Abs((pix5x5[2, 2] / 4) - (pix5x5[2, 3] / 4));
            int flatBorder2 = Math.Abs((pix5x5[1, 1] / 4) - (pix5x5[1, 2] / 4)) + Math.Abs((pix5x5[1, 2] / 4) - (pix5x5[1, 3] / 4));
            int flatBorder3 = Math.Abs((pix5x5[3, 1] / 4) - (pix5x5[3, 2] / 4)) + Math.Abs((pix5x5[3, 2] / 4) - (pix5x5[3, 3] / 4));
            int flatBorder = (flatBorder2 + flatBorder3) >> 1;

            int noFlatBorder1 = Math.Abs((pix5x5[1, 2] / 4) - (pix5x5[2, 2] / 4)) + Math.Abs((pix5x5[2, 2] / 4) - (pix5x5[3, 2] / 4));
            int noFlatBorder2 = Math.Abs((pix5x5[1, 1] / 4) - (pix5x5[2, 1] / 4)) + Math.Abs((pix5x5[2, 1] / 4) - (pix5x5[3, 1] / 4));
            int noFlatBorder3 = Math.Abs((pix5x5[1, 3] / 4) - (pix5x5[2, 3] / 4)) + Math.Abs((pix5x5[2, 3] / 4) - (pix5x5[3, 3] / 4));
            int noFlatBorder = (noFlatBorder2 + noFlatBorder3) >> 1;

            // DV_NB pairs with DV_lpf and DH_NB pairs with DH_lpf, both along the same index,
            // which is what Step 5 in the callers relies on.
            DV_NB = flatBorder1 + flatBorder;
            DH_NB = noFlatBorder1 + noFlatBorder;
        }

        /// <summary>
        /// Estimates the centre pixel's colour (green in every call from ApplyDM) at one of the
        /// window's neighbour positions. It interpolates from the four samples that touch that
        /// position. The direction weights are still computed from the whole 5x5 window around the
        /// current pixel, so every call made for one pixel shares the same HVw and only the
        /// interpolated values differ.
        /// </summary>
        private int CrossCheck_v3(int[,] pix5x5, int cur_i, int cur_j, int x, int y)
        {
            int DVH_SLOPE = m_ParamDM.DVH_SLOPE;
            int DVH_THRD = m_ParamDM.DVH_THRD;
            int CPXWEI_SLOPE = m_ParamDM.CPXWEI_SLOPE;
            int CPXWEI_THRD = m_ParamDM.CPXWEI_THRD;
            int NBSLOPE_M = m_ParamDM.NB_SLOPE_M;
            int NBSLOPE_S = m_ParamDM.NB_SLOPE_S;
            int CURI, CURJ;
            int[,] pix3x3 = new int[3, 3];
            int top, down, left;

            int DV_lpf = 0, DH_lpf = 0;
            int DV_NB = 0, DH_NB = 0;
            int DV;
            int HVw, w;
            int Kt, Kb;
            int K;

            /*
            DV ^
               |
             u |
               |
               +-------->
                       DH
            */
            /// Cross-check
            CURI = (cur_i < 1) ? 1 : ((cur_i > 3) ? 3 : cur_i);
            // Clamping to 1..3 keeps the 3x3 sub-window inside the 5x5 window. The calls from
            // ApplyDM already use positions in that range, so the clamp leaves them unchanged.
            CURJ = (cur_j < 1) ? 1 : ((cur_j > 3) ? 3 : cur_j);
            /// Window
            /// i-1, j-1  i-1, j  i, j-1
            /// i,   j-1  i,   j  i, j+1
            /// i+1, j-1  i+1, j  i, j+1

            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    // pix3x3[1,1] is the chosen neighbour, and the other eight entries are the
                    // samples around it in the same [first, second] index order as pix5x5.
                    pix3x3[i + 1, j + 1] = pix5x5[i + CURI, j + CURJ];
                }
            }

            /// Inter G at R/ G
            /// Inter R/B at B/R
            top = (pix3x3[1, 0] + pix3x3[1, 2] + 1) >> 1;
            // top averages the two samples beside the neighbour along the second index, down
            // averages the two along the first index, and left averages all four. These take the
            // roles of Kt, Kb and K from EdgeAdapt.
            down = (pix3x3[0, 1] + pix3x3[2, 1] + 1) >> 1;
            left = (pix3x3[1, 0] + pix3x3[1, 2] + pix3x3[0, 1] + pix3x3[2, 1] + 2) >> 2;

            /// Step 3: Edge Detection (Strength and Orientation)
            EdgeCheck(pix5x5, ref DV_lpf, ref DH_lpf);

            /// Step 4: Flat Detection(Strength)
            NeighborCheck(pix5x5, ref DV_NB, ref DH_NB);

            /// Step 5: Edge Detection in less detailed area
            DV_lpf = DV_lpf + (Math.Max(((DV_NB * NBSLOPE_M) >> 2) - ((DH_NB * NBSLOPE_S) >> 1), 0));
            DH_lpf = DH_lpf + (Math.Max(((DH_NB * NBSLOPE_M) >> 2) - ((DV_NB * NBSLOPE_S) >> 1), 0));

            /// Step 6: Alpha Map
            DV = Math.Abs(DV_lpf - DH_lpf);
            HVw = (DV < DVH_THRD) ? 0 : DV - DVH_THRD;
            HVw = HVw * DVH_SLOPE;
            HVw = (HVw > 64) ? 64 : HVw;

            w = Math.Min(DH_lpf, DV_lpf);
            w = (w < CPXWEI_THRD) ? 0 : w - CPXWEI_THRD;
            w = (w * CPXWEI_SLOPE + 8) >> 4;
            HVw = (HVw < w) ? 0 : HVw - w;
            Kt = top;
            Kb = down;
            K = left;
            // Same blend as EdgeAdapt, with interpolated values in place of colour differences.
            // The larger the directional weight, the more the result follows the pair of samples
            // along the smoother direction.
            return (((HVw * ((DV_lpf > DH_lpf) ? Kb : Kt)) + ((64 - HVw) * K) + 32) >> 6);
        }

        /// <summary>
        /// Edge-adaptive demosaic. For each pixel it gathers a 5x5 window from the working plane,
        /// with the borders mirrored, and keeps the native sample. Green at red or blue sites comes
        /// from EdgeAdapt. The other colours come from colour differences: green is estimated at
        /// the neighbours with CrossCheck_v3, the difference from each neighbour's own sample is
        /// averaged, and that average is subtracted from the centre's green. The whole loop works
        /// at 10 bits and stores the results at 12 bits.
        /// </summary>
        public void ApplyDM()
        {
            // Allocated before the null check. Without a loaded frame, the bitmap stage sees an
            // all-black image.
            m_RGBArray = new ushort[m_RawType.Width * m_RawType.Height, 3];
            if (m_BayerArray != null)
            {
                int i, j;
                int[,] pix5x5 = new int[5, 5];
                BAYER_COLOR curColor;
                for (j = 0; j < m_RawType.Height; ++j)
                {
                    for (i = 0; i < m_RawType.Width; ++i)
                    {
                        int myid1, myid2, nselIndex;

                        nselIndex = j * m_RawType.Width + i;
                        for (myid1 = -2; myid1 <= 2; myid1++)
                        {
                            for (myid2 = -2; myid2 <= 2; myid2++)
                            {
                                int nXIndex;
                                // At the first and last column, out-of-range offsets are mirrored
                                // about the pixel, which keeps the Bayer phase of each offset.
                                // Example at i=0: offset -2 reads x=2 and offset -1 reads x=1.
                                if (i == 0 || i == (m_RawType.Width - 1))
                                {
                                    nXIndex = ((i + myid1) < 0) ? i - myid1 : (((i + myid1) > (m_RawType.Width - 1)) ? i - myid1 : i + myid1);
                                }
                                else if (i == 1 || i == (m_RawType.Width - 2))
                                {
                                    // One column in from an edge, the single offset that falls
                                    // outside is shifted by 2 so that its parity is kept. Example
                                    // at i=1: offset -2 would be x=-1 and instead reads x=1.
                                    nXIndex = ((i + myid1) < 0) ? i + myid1 + 2 : (((i + myid1) > (m_RawType.Width - 1)) ? i + myid1 - 2 : i + myid1);
                                }
                                else
                                {
                                    nXIndex = i + myid1;
                                }

                                int nYIndex;
                                if (j == 0 || j == (m_RawType.Height - 1))
                                {
                                    nYIndex = ((j + myid2) < 0) ? j - myid2 : (((j + myid2) > (m_RawType.Height - 1)) ? j - myid2 : j + myid2);
                                }
                                else if (j == 1 || j == (m_RawType.Height - 2))
                                {
                                    nYIndex = ((j + myid2) < 0) ? j + myid2 + 2 : (((j + myid2) > (m_RawType.Height - 1)) ? j + myid2 - 2 : j + myid2);
                                }
                                else
                                {
                                    nYIndex = j + myid2;
                                }
                                // The vertical index is mirrored in the same way, so every window
                                // position maps to a valid in-frame sample of the same Bayer
                                // colour as the unmirrored position.
                                int nCaculIndex = nYIndex * m_RawType.Width + nXIndex;
                                // Window samples are shifted down to a 10-bit range before
                                // filtering, which is where the 1023 clamps below come from; the
                                // results are stored shifted up by 2, as the 12 bits that
                                // RGBArrayToBitmap reads.
                                pix5x5[myid1 + 2, myid2 + 2] = m_BayerArray[nCaculIndex] >> (m_PipelineBits - 10);
                            }
                        }
                        curColor = GetBayerPixelColor(i, j);

                        // Green site. The neighbours along the second index and those along the
                        // first index carry the two different chroma colours.
                        if (curColor == BAYER_COLOR.BAYER_COLOR_GR || curColor == BAYER_COLOR.BAYER_COLOR_GB)
                        {
                            // CrossCheck_v3 estimates green at each neighbour, so each delta is
                            // that neighbour's green estimate minus its own chroma sample.
                            int deltaG1 = -(pix5x5[2, 1] - CrossCheck_v3(pix5x5, 2, 1, i, j));
                            int deltG2 = -(pix5x5[2, 3] - CrossCheck_v3(pix5x5, 2, 3, i, j));
                            int deltaG3 = -(pix5x5[1, 2] - CrossCheck_v3(pix5x5, 1, 2, i, j));
                            int deltaG4 = -(pix5x5[3, 2] - CrossCheck_v3(pix5x5, 3, 2, i, j));
                            int deltaGAvgA = (deltaG1 + deltG2 + 1) >> 1;
                            int deltaGAvgB = (deltaG3 + deltaG4 + 1) >> 1;
                            // Subtracting the average green-minus-chroma difference from the
                            // centre green gives the chroma at the centre, clamped to 10 bits.
                            // pixBou1 comes from the neighbours along the second index and pixBou2
                            // from those along the first.
                            int pixBou1 = Math.Max(Math.Min(pix5x5[2, 2] - (deltaGAvgA), 1023), 0);
                            int pixBou2 = Math.Max(Math.Min(pix5x5[2, 2] - (deltaGAvgB), 1023), 0);

                            m_RGBArray[nselIndex, 1] = Convert.ToUInt16(pix5x5[2, 2] << 2);
                            // On a green site in a red row, the first-index neighbours are red, so
                            // pixBou2 goes to R and pixBou1 to B. On the other green site, the
                            // assignment is swapped.
                            if (curColor == BAYER_COLOR.BAYER_COLOR_GR)
                            {
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixBou1 << 2);
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixBou2 << 2);
                            }
                            else
                            {
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixBou2 << 2);
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixBou1 << 2);
                            }
                        }
                        else
                        {
                            // Each delta is an adjacent green sample minus the average of the two
                            // same-colour samples around it, which gives a local
                            // green-minus-chroma estimate on each of the four sides.
                            int deltaH1 = pix5x5[2, 1] - ((pix5x5[2, 0] + pix5x5[2, 2] + 1) >> 1);
                            int deltaH2 = pix5x5[2, 3] - ((pix5x5[2, 2] + pix5x5[2, 4] + 1) >> 1);
                            int deltaV1 = pix5x5[1, 2] - ((pix5x5[0, 2] + pix5x5[2, 2] + 1) >> 1);
                            int deltaV2 = pix5x5[3, 2] - ((pix5x5[2, 2] + pix5x5[4, 2] + 1) >> 1);

                            // Green at the centre is the native sample plus the edge-weighted
                            // difference, clamped to 0..1023 before it is stored at 12 bits.
                            int pixEdge = EdgeAdapt(pix5x5, deltaH1, deltaH2, deltaV1, deltaV2, i, j) + pix5x5[2, 2];

                            pixEdge = Math.Max(Math.Min(pixEdge, 1023), 0);
                            m_RGBArray[nselIndex, 1] = Convert.ToUInt16(pixEdge << 2);

                            // The diagonal neighbours carry the opposite chroma (blue around red,
                            // red around blue), and each one gets a green estimate from its four
                            // adjacent greens.
                            int deltaG1 = -(pix5x5[1, 1] - CrossCheck_v3(pix5x5, 1, 1, i, j));
                            int deltG2 = -(pix5x5[3, 1] - CrossCheck_v3(pix5x5, 3, 1, i, j));
                            int deltaG3 = -(pix5x5[1, 3] - CrossCheck_v3(pix5x5, 1, 3, i, j));
                            int deltaG4 = -(pix5x5[3, 3] - CrossCheck_v3(pix5x5, 3, 3, i, j));
                            int deltaGAvg = (deltaG1 + deltG2 + deltaG3 + deltaG4 + 2) >> 2;
                            // The opposite chroma at the centre is the interpolated green minus
                            // the average diagonal difference, clamped to 10 bits.
                            int pixBou = Math.Max(Math.Min(pixEdge - deltaGAvg, 1023), 0);

                            if (curColor == BAYER_COLOR.BAYER_COLOR_R)
                            {
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pix5x5[2, 2] << 2);
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixBou << 2);
                            }
                            else
                            {
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixBou << 2);
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pix5x5[2, 2] << 2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Simple demosaic that fills each pixel's RGB by copying samples from its 2x2 cell without
        /// interpolation. The native colour comes from the pixel itself, and the others come from
        /// the pixel to the right and the one below or diagonally below-right. Values are read at
        /// full pipeline depth and shifted to 12 bits.
        /// </summary>
        public void ApplyEZDM()
        {
            m_RGBArray = new ushort[m_RawType.Width * m_RawType.Height, 3];
            if (m_BayerArray != null)
            {
                int i, j;
                BAYER_COLOR curColor;

                for (j = 0; j < m_RawType.Height; ++j)
                {
                    for (i = 0; i < m_RawType.Width; ++i)
                    {
                        int nselIndex = j * m_RawType.Width + i;
                        int pixCur = m_BayerArray[nselIndex];
                        curColor = GetBayerPixelColor(i, j);

                        if (curColor == BAYER_COLOR.BAYER_COLOR_R || curColor == BAYER_COLOR.BAYER_COLOR_B)
                        {
                            int pixH, pixV, pixD;
                            pixH = m_BayerArray[nselIndex];
                            // Neighbour positions are computed on the flat array. When the forward
                            // position lies past the end of the array, the mirrored position
                            // behind the pixel is used instead.
                            if ((nselIndex + 1) < m_RawType.Width * m_RawType.Height)
                            {
                                pixV = m_BayerArray[nselIndex + 1];
                            }
                            else
                            {
                                pixV = m_BayerArray[nselIndex - 1];
                            }
                            if ((nselIndex + m_RawType.Width + 1) < (m_RawType.Width * m_RawType.Height))
                            {
                                pixD = m_BayerArray[nselIndex + m_RawType.Width + 1];
                            }
                            else
                            {
                                pixD = m_BayerArray[nselIndex - m_RawType.Width - 1];
                            }

                            // At a red site, the right neighbour is green and the below-right
                            // neighbour is blue. At a blue site these roles mirror, so pixD
                            // supplies red.
                            if (curColor == BAYER_COLOR.BAYER_COLOR_R)
                            {
                                // The shift reduces the pipeline bits to 12 bits.
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixH >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 1] = Convert.ToUInt16(pixV >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixD >> (m_PipelineBits - 12));
                            }
                            else
                            {
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixD >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 1] = Convert.ToUInt16(pixV >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixH >> (m_PipelineBits - 12));
                            }
                        }
                        else
                        {
                            // At a green site the pixel supplies G, the right neighbour supplies
                            // the chroma of its own row, and the pixel directly below supplies the
                            // other chroma.
                            int pixH, pixV, pixD;
                            pixV = m_BayerArray[nselIndex];
                            if ((nselIndex + 1) < m_RawType.Width * m_RawType.Height)
                            {
                                pixH = m_BayerArray[nselIndex + 1];
                            }
                            else
                            {
                                pixH = m_BayerArray[nselIndex - 1];
                            }
                            // Only the pixel directly below is used here, because at a green site
                            // it already has the other chroma colour.
                            if ((nselIndex + m_RawType.Width) < (m_RawType.Width * m_RawType.Height))
                            {
                                pixD = m_BayerArray[nselIndex + m_RawType.Width];
                            }
                            else
                            {
                                pixD = m_BayerArray[nselIndex - m_RawType.Width];
                            }

                            // In a red row, the right neighbour is red and the one below is blue.
                            // In a blue row, right is blue and below is red.
                            if (curColor == BAYER_COLOR.BAYER_COLOR_GR)
                            {
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixH >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 1] = Convert.ToUInt16(pixV >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixD >> (m_PipelineBits - 12));
                            }
                            else
                            {
                                m_RGBArray[nselIndex, 0] = Convert.ToUInt16(pixD >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 1] = Convert.ToUInt16(pixV >> (m_PipelineBits - 12));
                                m_RGBArray[nselIndex, 2] = Convert.ToUInt16(pixH >> (m_PipelineBits - 12));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a headerless raw file as consecutive 16-bit samples, rescales each from
        /// m_RawType.DataBits to the pipeline depth, and fills both the untouched copy and the
        /// working plane. Any corrections applied earlier are discarded. A file shorter than
        /// Width*Height samples leaves the remaining pixels at 0. A file with an odd trailing byte
        /// makes ReadUInt16 throw EndOfStreamException to the caller.
        /// </summary>
        public void OpenFile(string strFileName)
        {
            int i = 0, idw = 0, nSize;
            double redata = 0;
            int m_AdjMax = Convert.ToInt32(Math.Pow(2, Convert.ToInt16(m_PipelineBits))) - 1;

            // Both arrays are replaced on every load. Sizes come from m_RawType, so it must
            // describe the file before this call.
            m_BayerArrayOri = new ushort[m_RawType.Width * m_RawType.Height];
            m_BayerArray = new ushort[m_RawType.Width * m_RawType.Height];
            using (System.IO.FileStream vfs = System.IO.File.Open(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                using (System.IO.BinaryReader vbr = new System.IO.BinaryReader(vfs))
                {
                    nSize = Convert.ToInt32(vfs.Length);
                    // i counts bytes consumed and idw counts samples written. The loop stops at
                    // the end of the file or once the frame is full.
                    while (i < nSize)
                    {
                        redata = vbr.ReadUInt16();

                        // The sample is rescaled from DataBits to m_PipelineBits and then clamped
                        // to the m_PipelineBits maximum. When both are 16, the factor is 1. The file
                        // is read as little-endian 16-bit words, two bytes per pixel.
                        redata = Math.Min(redata * (Convert.ToDouble(Math.Pow(2, Convert.ToInt16(m_PipelineBits)) - 1)) / (Convert.ToDouble(Math.Pow(2, Convert.ToInt16(m_RawType.DataBits))) - 1D), m_AdjMax);

                        // Convert.ToUInt16 rounds to the nearest integer rather than truncating.
                        // Example with 10-bit data and 16-bit pipeline: 512 scales to 32799.53 and
                        // is stored as 32800.
                        m_BayerArrayOri[idw] = Convert.ToUInt16(redata);
                        m_BayerArray[idw] = Convert.ToUInt16(redata);
                        i = i + 2;
                        idw++;

                        // Bytes after the first Width*Height samples are ignored.
                        if (idw >= m_RawType.Width * m_RawType.Height)
                        {
                            vfs.Close();
                            vbr.Close();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the 12-bit m_RGBArray into a new 24-bit bitmap by dropping 4 low bits per
        /// channel. The pixels are packed into a tightly packed buffer first and copied row by row
        /// into the locked bitmap memory.
        /// </summary>
        public void RGBArrayToBitmap()
        {
            int pocet = 0;
            // m_RGBArray.Length counts all elements of the [pixels, 3] array, so the buffer holds
            // exactly three bytes per pixel.
            byte[] myByte = new byte[m_RGBArray.Length];
            m_BmpRGBArray = new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format24bppRgb);

            Array.Clear(myByte, 0, myByte.Length);
            for (int rPocet = 0; rPocet < m_RawType.Height; rPocet++)
            {
                for (int cPocet = 0; cPocet < m_RawType.Width; cPocet++)
                {
                    int currentPosi = rPocet * m_RawType.Width + cPocet;
                    // Inputs above 4095 would not fit in a byte after the shift, and
                    // Convert.ToByte throws OverflowException for them. Both demosaic routines
                    // store values at most 4095.
                    byte red = Convert.ToByte(m_RGBArray[currentPosi, 0] >> 4);
                    byte green = Convert.ToByte(m_RGBArray[currentPosi, 1] >> 4);
                    byte blue = Convert.ToByte(m_RGBArray[currentPosi, 2] >> 4);

                    // Format24bppRgb stores each pixel in memory in blue, green, red order, hence
                    // the reversed writes.
                    myByte[pocet] = blue;
                    myByte[pocet + 1] = green;
                    myByte[pocet + 2] = red;
                    pocet += 3;
                }
            }
            BitmapData bmData = m_BmpRGBArray.LockBits(new Rectangle(0, 0, m_BmpRGBArray.Width, m_BmpRGBArray.Height), ImageLockMode.WriteOnly, m_BmpRGBArray.PixelFormat);
            int rowBytes = m_RawType.Width * 3;
            for (int row = 0; row < m_RawType.Height; row++)
            {
                // Rows are copied one at a time because GDI+ pads each row to a 4-byte Stride.
                // Example: width 1921 needs 5763 bytes per row, but the stride is 5764.
                Marshal.Copy(myByte, row * rowBytes, bmData.Scan0 + row * bmData.Stride, rowBytes);
            }
            m_BmpRGBArray.UnlockBits(bmData);
        }

        /// <summary>
        /// Maps a pixel coordinate to its colour site from the parity of x and y under the
        /// configured pattern. Only the 2x2 phase matters, so any coordinate works. Example:
        /// BAYER_RG at (3, 0) gives GR.
        /// </summary>
        protected BAYER_COLOR GetBayerPixelColor(int x, int y)
        {
            BAYER_COLOR bayer_color = BAYER_COLOR.BAYER_COLOR_R;

            switch (m_RawType.Pattern)
            {
                case RAW_PATTERN.BAYER_RG:
                    if (x % 2 == 0 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    else if (x % 2 == 1 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    else if (x % 2 == 0 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    else if (x % 2 == 1 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    break;

                case RAW_PATTERN.BAYER_BG:
                    if (x % 2 == 0 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    else if (x % 2 == 1 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    else if (x % 2 == 0 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    else if (x % 2 == 1 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    break;

                case RAW_PATTERN.BAYER_GR:
                    if (x % 2 == 0 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    else if (x % 2 == 1 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    else if (x % 2 == 0 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    else if (x % 2 == 1 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    break;

                case RAW_PATTERN.BAYER_GB:
                // Unrecognised pattern values fall through to the BAYER_GB layout.
                default:
                    if (x % 2 == 0 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    else if (x % 2 == 1 && y % 2 == 0)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    else if (x % 2 == 0 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    else if (x % 2 == 1 && y % 2 == 1)
                    {
                        bayer_color = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    break;
            }

            return (bayer_color);
        }

        /// <summary>
        /// Returns the field's array reference itself, so changes made by the caller are seen by
        /// later stages.
        /// </summary>
        public ushort[] GetBayerArray()
        {
            return (m_BayerArray);
        }

        public Bitmap GetBmpRGBArray()
        {
            return (m_BmpRGBArray);
        }

        /// <summary>
        /// Fills a 128×90 row-major grid of colours for AWB analysis from the post-OB snapshot, so
        /// ApplyOB must have run first. Block origins are spaced evenly across the frame. Each
        /// block averages an nBlkValidX × nBlkValidY area from its origin and scales the result to
        /// 8 bits per channel. An empty string means success, and otherwise the string carries the
        /// error text.
        /// </summary>
        public string GetAwbStatisticsData(int nBlkValidX, int nBlkValidY,
                                           out Color[] pStatistics,
                                           out int nBlknumX, out int nBlknumY)
        {
            int RValue = 0;
            int Gvalue = 0;
            int GRValue = 0;
            int GBValue = 0;
            int BValue = 0;
            int rawIdx = 0;
            int statIdx = 0;
            int nSkipStepX, nSkipStepY, shiftBits;
            int nBlkWidth, nBlkHeight;
            BAYER_COLOR eCFAColor;
            int nBlockWidth, nBlockHeight;
            String strErrorMsg = String.Empty;

            pStatistics = null;
            nBlknumX = 0;
            nBlknumY = 0;

            // Without an OB snapshot or a positive frame size, no grid is produced and the out
            // values stay null or 0.
            if (m_RawType.Width <= 0 ||
                m_RawType.Height <= 0 ||
                m_BayerArrayAfterOB == null)
            {
                strErrorMsg += ("Get awb statistics error!!" + Environment.NewLine + "image size error");
                return (strErrorMsg);
            }

            try
            {
                // The integer division means any remainder rows or columns at the right or bottom
                // are never sampled. An image narrower than 128 gives a step of 0 and zero loop
                // passes, which leaves a grid of default colours.
                nSkipStepX = m_RawType.Width / AWB_STATIS_WIDTH;
                nSkipStepY = m_RawType.Height / AWB_STATIS_HEIGHT;
                nBlockWidth = nBlkValidX;
                nBlockHeight = nBlkValidY;
                nBlkHeight = nSkipStepY * AWB_STATIS_HEIGHT;
                nBlkWidth = nSkipStepX * AWB_STATIS_WIDTH;

                nBlknumX = AWB_STATIS_WIDTH;
                nBlknumY = AWB_STATIS_HEIGHT;

                // Example: at 16 bits, averages are shifted right by 8 to fit 0..255. Below 8 bits
                // they are shifted left instead.
                shiftBits = m_PipelineBits - 8;
                pStatistics = new Color[nBlknumX * nBlknumY];

                // The loop visits exactly 128 × 90 origins, matching the grid size, so statIdx
                // never exceeds the array.
                for (int y = 0; y < nBlkHeight; y += nSkipStepY)
                {
                    for (int x = 0; x < nBlkWidth; x += nSkipStepX)
                    {
                        rawIdx = (y) * m_RawType.Width + x;
                        eCFAColor = GetBayerPixelColor(x, y);
                        // The start colour is passed because origins can fall on any Bayer phase
                        // when the step is odd (15 at 1920 wide), and the callee uses it to tell
                        // which sample in each 2x2 cell is which.
                        GetAwbStatisticsValidData(rawIdx, eCFAColor, nBlockWidth, nBlockHeight,
                                                  ref RValue, ref GRValue, ref GBValue, ref BValue);

                        // The two green averages are merged with rounding into one G value.
                        Gvalue = (GRValue + GBValue + 1) >> 1;

                        if (shiftBits >= 0)
                        {
                            RValue >>= shiftBits;
                            Gvalue >>= shiftBits;
                            BValue >>= shiftBits;
                        }
                        else
                        {
                            RValue <<= -shiftBits;
                            Gvalue <<= -shiftBits;
                            BValue <<= -shiftBits;
                        }

                        // Color.FromArgb throws ArgumentException for any component outside
                        // 0..255. The catch below turns that, or any other exception, into the
                        // returned message and leaves the grid partly filled.
                        pStatistics[statIdx] = Color.FromArgb(RValue, Gvalue, BValue);
                        statIdx++;
                    }
                }

            }
            catch (Exception ex)
            {
                strErrorMsg += ("Get awb statistics error!!" + Environment.NewLine + ex.Message);
            }

            return (strErrorMsg);
        }

        /// <summary>
        /// Averages each Bayer channel over a block starting at rawIdx, stepping through it in 2x2
        /// cells. The four samples of each cell are sent to R, Gr, Gb and B according to the colour
        /// at the block's top-left corner. n counts cells, so each output is a per-channel mean.
        /// Example: a 4×4 block holds 4 cells. If an index runs past the array, the catch leaves
        /// the ref outputs as they were on entry.
        /// </summary>
        public void GetAwbStatisticsValidData(int rawIdx, BAYER_COLOR eCFAColor,
                                              int nBlkValidX, int nBlkValidY,
                                              ref int Rvalue, ref int Grvalue,
                                              ref int Gbvalue, ref int Bvalue)
        {
            int r, c;
            int n = 0;
            int Rtemp = 0, Grtemp = 0, Gbtemp = 0, Btemp = 0;
            int rawIdxBase = rawIdx;

            try
            {
                // Both loops step by 2, so an odd size rounds up to whole cells. Example: 5
                // columns read cells at 0, 2 and 4, six columns in all.
                for (r = 0; r < nBlkValidY; r += 2)
                {
                    rawIdx = rawIdxBase;
                    for (c = 0; c < nBlkValidX; )
                    {
                        // Every cell starts on the same Bayer phase as the block origin, so one
                        // switch on the origin colour gives the right assignment for every cell.
                        switch (eCFAColor)
                        {
                            case BAYER_COLOR.BAYER_COLOR_R:
                                Rtemp += m_BayerArrayAfterOB[rawIdx];
                                Grtemp += (m_BayerArrayAfterOB[rawIdx + 1]);
                                Gbtemp += (m_BayerArrayAfterOB[rawIdx +
                                                         m_RawType.Width]);
                                Btemp += (m_BayerArrayAfterOB[rawIdx +
                                                       m_RawType.Width + 1]);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_B:
                                Btemp += m_BayerArrayAfterOB[rawIdx];
                                Gbtemp += (m_BayerArrayAfterOB[rawIdx + 1]);
                                Grtemp += (m_BayerArrayAfterOB[rawIdx +
                                                       m_RawType.Width]);
                                Rtemp += (m_BayerArrayAfterOB[rawIdx +
                                                        m_RawType.Width + 1]);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GB:
                                Gbtemp += m_BayerArrayAfterOB[rawIdx];
                                Btemp += (m_BayerArrayAfterOB[rawIdx + 1]);
                                Rtemp += (m_BayerArrayAfterOB[rawIdx +
                                                        m_RawType.Width]);
                                Grtemp += (m_BayerArrayAfterOB[rawIdx +
                                                       m_RawType.Width + 1]);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GR:
                                Grtemp += m_BayerArrayAfterOB[rawIdx];
                                Rtemp += (m_BayerArrayAfterOB[rawIdx + 1]);
                                Btemp += (m_BayerArrayAfterOB[rawIdx +
                                                       m_RawType.Width]);
                                Gbtemp += (m_BayerArrayAfterOB[rawIdx +
                                                        m_RawType.Width + 1]);
                                break;
                        }
                        n++;
                        rawIdx += 2;
                        c += 2;
                    }
                    rawIdxBase += m_RawType.Width * 2;
                }

                // A zero or negative block size leaves n at 0, and all four outputs are then set
                // to 0 instead of dividing.
                if (n > 0)
                {
                    Rvalue = (Rtemp / n);
                    Grvalue = (Grtemp / n);
                    Gbvalue = (Gbtemp / n);
                    Bvalue = (Btemp / n);
                }
                else
                {
                    Rvalue = 0;
                    Grvalue = 0;
                    Gbvalue = 0;
                    Bvalue = 0;
                }
            }
            catch (Exception ex)
            {
                // The exception text is stored in a local only, so the caller gets no indication
                // of the failure.
                string tmp = ex.Message;
            }
        }
    }
}
