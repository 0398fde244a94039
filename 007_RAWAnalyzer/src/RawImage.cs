/*
 * Runs a raw Bayer frame through a small image pipeline and renders it for display. OpenFile reads
 * 16-bit little-endian samples, rescales them from InputDataBits to OutputDataBits, and fills both
 * m_BayerArrayOri and the working m_BayerArray. ApplyOB and ApplyWB rewrite m_BayerArray in place.
 * ApplyDM or the simpler ApplyEZDM then turn it into m_RGBArray, with three 10-bit channels per
 * pixel. The bitmap methods pack either array into a GDI+ Bitmap, and RGBArrayToBitmap needs a
 * demosaic to have run first. GetBayerPixelColor maps a coordinate to its colour under
 * m_RawType.Pattern and is shared by every stage, so m_RawType must describe the frame before
 * OpenFile and stay that way.
 */
using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace RAWAnalyzer
{
    class RawImage
    {
        /// <summary>
        /// Channel of one site: GR is the green that shares a row with red, and GB the green that
        /// shares a row with blue, as GetBayerPixelColor assigns them.
        /// </summary>
        public enum BAYER_COLOR {
            BAYER_COLOR_R = 0,
            BAYER_COLOR_GR = 1,
            BAYER_COLOR_GB = 2,
            BAYER_COLOR_B = 3
        };

        private const UInt16 OBC_GAIN_MIN   = 0;
        /// <summary>
        /// OpenFile caps rescaled samples at this value, the UInt16 maximum, before converting them
        /// to UInt16.
        /// </summary>
        private const UInt16 OBC_GAIN_MAX   = 65535;
        private const UInt16 AWB_GAIN_MIN   = 1024;
        private const UInt16 AWB_GAIN_MAX   = 4095;
        /// <summary>
        /// RGBArrayToBitmap shifts by the difference of these two, 2, to turn 10-bit channels into
        /// bytes.
        /// </summary>
        private const UInt16 CONVERT8BITS   = 8;
        private const UInt16 CONVERT10BITS  = 10;

        /// <summary>
        /// Copy of the loaded samples; of the methods here only OpenFile writes it, so it keeps the
        /// data from before correction.
        /// </summary>
        public UInt16[] m_BayerArrayOri;
        /// <summary>
        /// Working samples, row-major at j * Width + i, in OutputDataBits; ApplyOB and ApplyWB
        /// overwrite it in place, so running either twice applies it twice.
        /// </summary>
        public UInt16[] m_BayerArray;
        /// <summary>
        /// One row per pixel, with the same index as the Bayer arrays, and columns 0, 1, 2 for R,
        /// G, B.
        /// </summary>
        public UInt16[,] m_RGBArray;

        public Bitmap m_BmpBayerArray;
        public Bitmap m_BmpRGBArray;

        /// <summary>
        /// Frame layout read by every method; OpenFile sizes both Bayer arrays from Width * Height
        /// at call time, so set this before loading.
        /// </summary>
        public RAWTYPE m_RawType = new RAWTYPE();
        /// <summary>
        /// The tuning objects are read on every call, so a changed value takes effect on the next
        /// ApplyOB, ApplyWB or ApplyDM without reloading.
        /// </summary>
        public PARAM_OB m_ParamOB = new PARAM_OB();
        public PARAM_WB m_ParamWB = new PARAM_WB();
        public PARAM_DM m_ParamDM = new PARAM_DM();

        /// <summary>
        /// Subtracts each channel's black level, then stretches the rest back to full scale: out =
        /// (val - ob) * max / (max - ob), rounded and capped at max. The samples and the black
        /// levels are in OutputDataBits, the scale OpenFile gives. With max 4095 and ob 64, a value
        /// of 2112 becomes 2048 and then (2048*4095 + 2015) / 4031 = 2081.
        /// </summary>
        public void ApplyOB()
        {
            // Does nothing until OpenFile has allocated the array.
            if (m_BayerArray != null)
            {
                int tmp;
                int max_val;
                BAYER_COLOR coloridx;
                uint val;

                // Full-scale code for OutputDataBits, e.g. 2^16 - 1 = 65535.
                max_val = (int)(Math.Pow(2, m_RawType.OutputDataBits) - 1);

                for (var j = 0; j < m_RawType.Height; j++)
                {
                    for (var i = 0; i < m_RawType.Width; i++)
                    {
                        tmp = j * m_RawType.Width + i;
                        val = m_BayerArray[tmp];
                        coloridx = GetBayerPixelColor(i, j);

                        switch (coloridx)
                        {
                            case BAYER_COLOR.BAYER_COLOR_R:
                                // val is uint and the level is int, so C# does this subtraction in
                                // long; a sample below the black level goes negative and Math.Max
                                // clamps it to 0 rather than wrapping.
                                val = (uint)Math.Max(val - m_ParamOB.R, 0);
                                // The product is also long, so 65535 * 65535 fits, and adding half
                                // the divisor rounds to nearest; a sample at full scale stays at
                                // full scale, since (max - ob) * max / (max - ob) = max.
                                val = (uint)Math.Min(((val * max_val) + (max_val - m_ParamOB.R) / 2) / (max_val - m_ParamOB.R), max_val);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GR:
                                val = (uint)Math.Max(val - m_ParamOB.GR, 0);
                                val = (uint)Math.Min(((val * max_val) + (max_val - m_ParamOB.GR) / 2) / (max_val - m_ParamOB.GR), max_val);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GB:
                                val = (uint)Math.Max(val - m_ParamOB.GB, 0);
                                val = (uint)Math.Min(((val * max_val) + (max_val - m_ParamOB.GB) / 2) / (max_val - m_ParamOB.GB), max_val);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_B:
                                val = (uint)Math.Max(val - m_ParamOB.B, 0);
                                val = (uint)Math.Min(((val * max_val) + (max_val - m_ParamOB.B) / 2) / (max_val - m_ParamOB.B), max_val);
                                break;
                        }

                        // The result is at most max_val, which fits UInt16 for OutputDataBits up
                        // to 16.
                        m_BayerArray[tmp] = Convert.ToUInt16(val);
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies each site by its channel gain in 10-bit fixed point, where 1024 = 1.0. Adding
        /// 512 rounds to nearest, and results are capped at the OutputDataBits full scale. For
        /// example, 1000 with gain 1536 gives (1536000 + 512) / 1024 = 1500.
        /// </summary>
        public void ApplyWB()
        {
            if (m_BayerArray != null)
            {
                BAYER_COLOR coloridx;
                int idx;
                int val;
                // Same full scale as in ApplyOB, computed with a shift.
                int max_val = (1 << m_RawType.OutputDataBits) - 1;

                for (var j = 0; j < m_RawType.Height; j++)
                {
                    for (var i = 0; i < m_RawType.Width; i++)
                    {
                        idx = j * m_RawType.Width + i;
                        val = m_BayerArray[idx];
                        coloridx = GetBayerPixelColor(i, j);

                        switch (coloridx)
                        {
                            case BAYER_COLOR.BAYER_COLOR_R:
                                // Products stay in int, since a 16-bit sample times a gain of 4095
                                // is about 2.7e8; a gain below 1024 darkens, e.g. 1000 * 512 gives
                                // (512000 + 512) / 1024 = 500.
                                val = Math.Min(((val * m_ParamWB.Rgain) + 512) / 1024, max_val);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GR:
                                val = Math.Min(((val * m_ParamWB.GRgain) + 512) / 1024, max_val);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_GB:
                                val = Math.Min(((val * m_ParamWB.GBgain) + 512) / 1024, max_val);
                                break;

                            case BAYER_COLOR.BAYER_COLOR_B:
                                val = Math.Min(((val * m_ParamWB.Bgain) + 512) / 1024, max_val);
                                break;
                        }
                        m_BayerArray[idx] = Convert.ToUInt16(val);
                    }
                }
            }
        }

        /// <summary>
        /// Measures vertical (DV_lpf) and horizontal (DH_lpf) variation in the 5x5 window, whose
        /// first index is the column and second the row. Each difference pairs two sites two apart,
        /// which share a Bayer colour. DV_lpf sums vertical steps in the centre column and the two
        /// beside it. DH_lpf sums horizontal steps in the centre row and the rows beside it.
        /// Samples are quartered before differencing.
        /// </summary>
        private void EdgeCheck(int[,] pix5x5, ref int DV_lpf, ref int DH_lpf)
        {
            int diff_up   = Math.Abs(pix5x5[2, 1] / 4 - pix5x5[2, 3] / 4) + Math.Abs(pix5x5[2, 0] / 4 - pix5x5[2, 2] / 4) + Math.Abs(pix5x5[2, 2] / 4 - pix5x5[2, 4] / 4);
            int diff_mid  = Math.Abs(pix5x5[1, 1] / 4 - pix5x5[1, 3] / 4) + Math.Abs(pix5x5[1, 0] / 4 - pix5x5[1, 2] / 4) + Math.Abs(pix5x5[1, 2] / 4 - pix5x5[1, 4] / 4);
            int diff_down = Math.Abs(pix5x5[3, 1] / 4 - pix5x5[3, 3] / 4) + Math.Abs(pix5x5[3, 0] / 4 - pix5x5[3, 2] / 4) + Math.Abs(pix5x5[3, 2] / 4 - pix5x5[3, 4] / 4);
            int diff_left = Math.Abs(pix5x5[1, 2] / 4 - pix5x5[3, 2] / 4) + Math.Abs(pix5x5[0, 2] / 4 - pix5x5[2, 2] / 4) + Math.Abs(pix5x5[2, 2] / 4 - pix5x5[4, 2] / 4);
            int diff_mid1 = Math.Abs(pix5x5[1, 1] / 4 - pix5x5[3, 1] / 4) + Math.Abs(pix5x5[0, 1] / 4 - pix5x5[2, 1] / 4) + Math.Abs(pix5x5[2, 1] / 4 - pix5x5[4, 1] / 4);
            int diff_right= Math.Abs(pix5x5[1, 3] / 4 - pix5x5[3, 3] / 4) + Math.Abs(pix5x5[0, 3] / 4 - pix5x5[2, 3] / 4) + Math.Abs(pix5x5[2, 3] / 4 - pix5x5[4, 3] / 4);

            // + binds tighter than >>, so this is (2 * centre line + side + side + 2) >> 2, a
            // rounded 2:1:1 mean; vertical stripes have no vertical steps and give DV_lpf 0 with a
            // positive DH_lpf.
            DV_lpf = 2 * diff_up   + diff_mid               + diff_down  + 2 >> 2;
            DH_lpf = 2 * diff_left + diff_mid1              + diff_right + 2 >> 2;
        }

        /// <summary>
        /// Estimates green minus the centre colour at a red or blue site from the four differences
        /// ApplyDM passes in. The result is a blend out of 64. The weight grows with how much one
        /// direction's variation exceeds the other's and goes to the pair along the smoother
        /// direction. The rest goes to the mean of all four.
        /// </summary>
        private int EdgeAdapt(int[,] pix5x5, int Ku, int Kd, int Kl, int Kr, int x, int y)
        {
            int DVH_SLOPE = m_ParamDM.DVH_SLOPE;
            int DVH_THRD = m_ParamDM.DVH_THRD; 
            int CPXWEI_SLOPE = m_ParamDM.CPXWEI_SLOPE;
            int CPXWEI_THRD  = m_ParamDM.CPXWEI_THRD;
            int NB_SLOPE_M   = m_ParamDM.NB_SLOPE_M;
            int NB_SLOPE_S = m_ParamDM.NB_SLOPE_S;
            int DV_lpf=0, DH_lpf=0, DV_NB=0, DH_NB=0;
            int diff, delta, H_edge, V_edge;
            int Clp;
            int Apl_V,Apl_H,Apl_VH;
            int Kavg;

            EdgeCheck(pix5x5, ref DV_lpf, ref DH_lpf);
            NeighborCheck(pix5x5, ref DV_NB, ref DH_NB);
            // Adjacent-site variation from NeighborCheck adds to a direction only when it clearly
            // outweighs the other: with the defaults M = 4 and S = 32 this is DV_NB - 16 * DH_NB,
            // so DV_NB 40 and DH_NB 2 add 8.
            DV_lpf += Math.Max(((DV_NB * NB_SLOPE_M) >> 2) - ((DH_NB * NB_SLOPE_S) >> 1), 0);
            DH_lpf += Math.Max(((DH_NB * NB_SLOPE_M) >> 2) - ((DV_NB * NB_SLOPE_S) >> 1), 0);

            diff = Math.Abs(DV_lpf - DH_lpf);
            // Directional weight in 0..64: with the defaults (threshold 0, slope 4) a gap of 16 or
            // more between the two variations gives the full 64.
            delta = (diff<DVH_THRD)? 0:(diff-DVH_THRD);
            delta = (delta * DVH_SLOPE);
            V_edge = (delta >64) ? 64 : delta;

            // Where both directions vary the weight is reduced: a smaller variation of 40 with the
            // defaults gives ((40 - 8) * 4 + 8) >> 4 = 8 taken off.
            Clp =  Math.Min( DV_lpf, DH_lpf);
            Clp = (Clp < CPXWEI_THRD) ? 0 : (Clp - CPXWEI_THRD);
            Clp = ((Clp * CPXWEI_SLOPE) + 8) >> 4;
            V_edge = ((V_edge < Clp) ? 0 : (V_edge - Clp));

            Apl_V = (Kd + Ku + 1) >> 1;
            Apl_H = (Kr + Kl + 1) >> 1;
            Apl_VH= (Kl + Kr + Kd + Ku + 2) >> 2;
            
            // When vertical variation is larger the left/right pair is used, so the estimate runs
            // along the direction that changes less.
            H_edge=(DV_lpf>DH_lpf)? Apl_H:Apl_V;

		    // Rounded blend, e.g. Ku 10, Kd 14, Kl -2, Kr 2, vertical variation larger and weight
		    // 48 give Apl_H 0, Apl_VH 26 >> 2 = 6, and (0 + 16 * 6 + 32) >> 6 = 2.
		    Kavg = ((V_edge*H_edge)+((64-V_edge)*Apl_VH)+32) >> 6 ;
            return (Kavg);
        }

        /// <summary>
        /// Like EdgeCheck but on steps between adjacent sites, which differ in colour, inside the
        /// inner 3x3. DV_NB is the vertical steps of the centre column plus the mean of the two
        /// columns beside it. DH_NB is the same for horizontal steps along the centre row and the
        /// rows beside it.
        /// </summary>
        private void NeighborCheck (int[,] pix5x5, ref int DV_NB, ref int DH_NB)
        {
            int diff_v1, diff_v2, diff_v3;
            int diff_v;
            int diff_h1, diff_h3;
            int diff_h;

            diff_v2 = Math.Abs(pix5x5[2, 1] / 4- pix5x5[2, 2] / 4) + Math.Abs(pix5x5[2, 2] / 4 - pix5x5[2, 3] / 4);
            diff_h1 = Math.Abs(pix5x5[1, 1] / 4 - pix5x5[1, 2] / 4) + Math.Abs(pix5x5[1, 2] / 4 - pix5x5[1, 3] / 4);
            diff_h3 = Math.Abs(pix5x5[3, 1] / 4 - pix5x5[3, 2] / 4) + Math.Abs(pix5x5[3, 2] / 4 - pix5x5[3, 3] / 4);
            diff_v = (diff_h1 + diff_h3) >> 1;

            // diff_h1 is reused here for the horizontal steps along the centre row.
            diff_h1 = Math.Abs(pix5x5[1, 2] / 4 - pix5x5[2, 2] / 4) + Math.Abs(pix5x5[2, 2] / 4 - pix5x5[3, 2] / 4);
            diff_v1 = Math.Abs(pix5x5[1, 1] / 4 - pix5x5[2, 1] / 4) + Math.Abs(pix5x5[2, 1] / 4 - pix5x5[3, 1] / 4);
            diff_v3 = Math.Abs(pix5x5[1, 3] / 4 - pix5x5[2, 3] / 4) + Math.Abs(pix5x5[2, 3] / 4 - pix5x5[3, 3] / 4);
            diff_h = (diff_v1 + diff_v3) >> 1;

            DV_NB = diff_v2 + diff_v; 
            DH_NB = diff_h1 + diff_h; 

        }

        /// <summary>
        /// Estimates green at site (cur_i, cur_j) of the window by blending its four direct
        /// neighbours. In every call from ApplyDM that site is red or blue, so those neighbours are
        /// green. The direction weight comes from EdgeCheck and NeighborCheck on the whole window,
        /// not on the chosen site. So every call for one centre pixel uses the same weight, and
        /// only the neighbour values differ.
        /// </summary>
        private int CrossCheck_v3(int[,] pix5x5, int cur_i, int cur_j, int x, int y) {
            int DVH_SLOPE    = m_ParamDM.DVH_SLOPE;
            int DVH_THRD     = m_ParamDM.DVH_THRD;
            int CPXWEI_SLOPE = m_ParamDM.CPXWEI_SLOPE;
            int CPXWEI_THRD  = m_ParamDM.CPXWEI_THRD;
            int NB_SLOPE_M   = m_ParamDM.NB_SLOPE_M;
            int NB_SLOPE_S   = m_ParamDM.NB_SLOPE_S;

            // Clamps the site to 1..3 so its 3x3 stays inside the 5x5; every call from ApplyDM
            // already passes values in that range.
            int i_out        = (cur_i < 1) ? 1 : ((cur_i > 3) ? 3 : cur_i);
            int j_out        = (cur_j < 1) ? 1 : ((cur_j > 3) ? 3 : cur_j);

            int[,] pix3x3   = new int[3, 3];
            int Inv1, Inv2, apl_a, apl_para;
            int delta_g;
            int DV_lpf=0, DH_lpf=0, DV_NB=0, DH_NB=0;
            int Rh, GEh;
            int G2b_edge, G3br_edge;

            for(int j=-1;j<=1;j++)
            {
                for(int i=-1;i<=1;i++)
                {
                    // Keeps the [column, row] order of pix5x5: pix3x3[1,0] and [1,2] are above and
                    // below the site, and [0,1] and [2,1] are left and right of it.
                    pix3x3[j+1, i+1] = pix5x5[j+i_out, i+j_out];
                }
            }

            G2b_edge = ((pix3x3[1, 0] + pix3x3[1, 2] + 1) >> 1);
            G3br_edge = ((pix3x3[0, 1] + pix3x3[2, 1] + 1) >> 1);
            apl_a = ((pix3x3[1, 0] + pix3x3[1, 2] + pix3x3[0, 1] + pix3x3[2, 1] + 2) >> 2);

            EdgeCheck(pix5x5, ref DV_lpf, ref DH_lpf);
            NeighborCheck(pix5x5, ref DV_NB, ref DH_NB);

            DV_lpf += Math.Max(((DV_NB * NB_SLOPE_M) >> 2) - ((DH_NB * NB_SLOPE_S) >> 1), 0);
            DH_lpf += Math.Max(((DH_NB * NB_SLOPE_M) >> 2) - ((DV_NB * NB_SLOPE_S) >> 1), 0);

            Inv1 = Math.Abs(DV_lpf - DH_lpf);
            delta_g = (Inv1 < DVH_THRD) ? 0 : (Inv1 - DVH_THRD);
            delta_g = (delta_g * DVH_SLOPE);
            Rh  = (delta_g > 64) ? 64 : delta_g;

            Inv2 = Math.Min(DV_lpf, DH_lpf);
            Inv2 = ((Inv2 < CPXWEI_THRD) ? 0 : (Inv2 - CPXWEI_THRD));
            Inv2 = (Inv2 * CPXWEI_SLOPE + 8) >> 4;

            Rh = ((Rh < Inv2) ? 0 : (Rh - Inv2));

            // As in EdgeAdapt, larger vertical variation selects the left/right pair.
            GEh = ((DV_lpf > DH_lpf) ? G3br_edge : G2b_edge);
            // (Rh * pair + (64 - Rh) * four-mean + 32) >> 6; at Rh 0 this is the plain rounded
            // mean of the four neighbours.
            apl_para = ((Rh * GEh) + ((64 - Rh) * apl_a) + 32) >> 6;

            return apl_para;
        }

        /// <summary>
        /// Edge-aware demosaic. For each pixel it builds a mirrored 5x5 window of 10-bit samples
        /// and keeps the site's own colour. The other two colours are estimated from
        /// green-minus-colour differences that CrossCheck_v3 and EdgeAdapt weight toward the
        /// direction of lesser variation.
        /// </summary>
        public void ApplyDM()
        {
            // Allocated before the null check, so without loaded data the result is all zeros at
            // the current frame size.
            m_RGBArray = new UInt16[m_RawType.Width * m_RawType.Height, 3];
            if (m_BayerArray != null)
            {
                int idx, tmp;
                BAYER_COLOR coloridx;

                for (var j = 0; j < m_RawType.Height; j++)
                {
                    for (var i = 0; i < m_RawType.Width; i++)
                    {
                        int m, n;
                        int[,] pix5x5 = new int[5, 5];

                        idx = j * m_RawType.Width + i;
                        for (m = -2; m <= 2; m++)
                        {
                            for (n = -2; n <= 2; n++)
                            {
                                // Offsets past an edge are mirrored in a way that keeps parity, so
                                // a padded site has the same Bayer colour as the one it replaces:
                                // at i = 0 offset -2 reads column 2 and -1 reads column 1, at i =
                                // 1 offset -2 reads column 1; rows are handled the same way.
                                int cc, rr;

                                //Mirror padding
                                if( (i == 0) || (i == (m_RawType.Width-1)))
                                {
                                    //cc position
                                    cc = ((i + m) < 0) ? (i - m) : ((i + m) > (m_RawType.Width-1)) ? (i - m) : (i + m);
                                }
                                else if( (i == 1) || (i == (m_RawType.Width-2)))
                                {
                                    //cc position
                                    cc = ((i + m) < 0) ? (i + m + 2) : ((i + m) > (m_RawType.Width-1)) ? (i + m - 2) : (i + m);
                                }
                                else
                                {
                                    cc = i + m;
                                }

                                if( (j == 0) || (j == (m_RawType.Height -1)))
                                {
                                    //rr position
                                    rr = ((j + n) < 0) ? (j - n) : ((j + n) > (m_RawType.Height -1)) ? (j - n) : (j + n);
                                }
                                else if( (j == 1) || (j == (m_RawType.Height - 2)))
                                {
                                    //rr position
                                    rr = ((j + n) < 0) ? (j + n + 2) : ((j + n) > (m_RawType.Height -1)) ? (j + n - 2) : (j + n);
                                }
                                else
                                {
                                    rr = j + n;
                                }


                                tmp = (rr * m_RawType.Width) + cc;
                                // The window is indexed [column offset + 2, row offset + 2], so
                                // [2,1] is the site above the centre and [1,2] the one to its
                                // left; samples drop to 10 bits, e.g. 16-bit 40000 >> 6 = 625.
                                pix5x5[m + 2, n + 2] = m_BayerArray[tmp] >> (m_RawType.OutputDataBits - 10);
                            }
                        }
                        coloridx = GetBayerPixelColor(i, j);
                        // Green site: green is the sample itself, and red and blue come from the
                        // neighbour pairs above/below and left/right.
                        if ((coloridx == BAYER_COLOR.BAYER_COLOR_GR) || (coloridx == BAYER_COLOR.BAYER_COLOR_GB))
                        {
                            //G edge detect a
                            int delta_G2b = -(pix5x5[2, 1] - CrossCheck_v3(pix5x5, 2, 1  , i, j));
                            int delta_G3b = -(pix5x5[2, 3] - CrossCheck_v3(pix5x5, 2, 3  , i, j));
                            int delta_R1b = -(pix5x5[1, 2] - CrossCheck_v3(pix5x5, 1, 2  , i, j));
                            int delta_R3b = -(pix5x5[3, 2] - CrossCheck_v3(pix5x5, 3, 2  , i, j));

                            // Each delta is the green estimated at a neighbouring site minus that
                            // site's sample; the first two are the pair above and below, the last
                            // two the pair left and right.
                            int delta_r = (delta_R1b + delta_R3b + 1) >> 1;
                            int delta_g = (delta_G2b + delta_G3b + 1) >> 1;

                            // Centre green minus the pair's mean difference gives that pair's
                            // colour at the centre, clamped to 10 bits: green 500 with differences
                            // 20 and 21 gives (41 + 1) >> 1 = 21 and so 479.
                            int _g = Math.Max(Math.Min((pix5x5[2, 2] - delta_g), 1023), 0);
                            int _r = Math.Max(Math.Min((pix5x5[2, 2] - delta_r), 1023), 0);

                            m_RGBArray[idx, 1] = Convert.ToUInt16(pix5x5[2,2]);
                            // In every pattern a GR site has red to its left and right and blue
                            // above and below; on a GB site they swap, so _g and _r trade
                            // channels.
                            if (coloridx == BAYER_COLOR.BAYER_COLOR_GR)
                            {
                                m_RGBArray[idx, 2] = Convert.ToUInt16(_g);
                                m_RGBArray[idx, 0] = Convert.ToUInt16(_r);
                            }
                            else
                            {
                                m_RGBArray[idx, 2] = Convert.ToUInt16(_r);
                                m_RGBArray[idx, 0] = Convert.ToUInt16(_g);
                            }

                        }
                        else
                        {
                            //interpolate G
                            int Kd, Ku, Kl, Kr;
                            // Each K is the green sample beside the centre minus the rounded mean
                            // of the centre colour on either side of it: green 520 above, with 400
                            // two rows up and 410 at the centre, gives Ku = 520 - 405 = 115.
                            int apl_para;

                            //gradient identity
                            Ku = (pix5x5[2, 1] - ((pix5x5[2, 0] + pix5x5[2, 2] + 1) >> 1));
                            Kd = (pix5x5[2, 3] - ((pix5x5[2, 2] + pix5x5[2, 4] + 1) >> 1));
                            Kl = (pix5x5[1, 2] - ((pix5x5[0, 2] + pix5x5[2, 2] + 1) >> 1));
                            Kr = (pix5x5[3, 2] - ((pix5x5[2, 2] + pix5x5[4, 2] + 1) >> 1));

                            apl_para = EdgeAdapt(pix5x5, Ku, Kd, Kl, Kr, i, j);
                            // EdgeAdapt returns green minus the centre colour, so adding the
                            // centre sample gives green there, then clamped to 0..1023.
                            apl_para += pix5x5[2, 2];
                            apl_para = Math.Max(Math.Min(apl_para, 1023), 0);
                            m_RGBArray[idx, 1] = Convert.ToUInt16(apl_para);

                            //R B interpolation
                            int k_B7,k_B9,k_B1,k_B3;
                            int delta_avg;
                            int rb_interp;

                            // The diagonal sites hold the opposite colour (blue around a red site,
                            // red around a blue one); each k is the green estimated there minus
                            // that sample.
                            k_B7 = -(pix5x5[1, 1] - CrossCheck_v3(pix5x5, 1, 1, i, j));
                            k_B9 = -(pix5x5[3, 1] - CrossCheck_v3(pix5x5, 3, 1, i, j));
                            k_B1 = -(pix5x5[1, 3] - CrossCheck_v3(pix5x5, 1, 3, i, j));
                            k_B3 = -(pix5x5[3, 3] - CrossCheck_v3(pix5x5, 3, 3, i, j));
                            // The four terms are 10-bit values, so their rounded mean is a divide
                            // by 4.
                            delta_avg = (k_B7 + k_B9 + k_B1 + k_B3 + 2) >> 2;
                            // The centre green just found, minus the mean difference, gives the
                            // opposite colour at the centre.
                            rb_interp = Math.Max(Math.Min(apl_para - delta_avg, 1023), 0);

                            // A red site keeps its own sample as R and gets the estimate as B; a
                            // blue site keeps its sample as B and gets the estimate as R.
                            if( coloridx == BAYER_COLOR.BAYER_COLOR_R)
                            {
                                m_RGBArray[idx, 0] = Convert.ToUInt16(pix5x5[2, 2]); //R from Bayer
                                m_RGBArray[idx, 2] = Convert.ToUInt16(rb_interp); //B center point and interpolate
                            }
                            else
                            {
                                m_RGBArray[idx, 0] = Convert.ToUInt16(rb_interp);
                                m_RGBArray[idx, 2] = Convert.ToUInt16(pix5x5[2, 2]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fast demosaic without interpolation: each pixel copies its missing colours from the
        /// nearest sites to its right and below, and all three are shifted down to 10 bits.
        /// </summary>
        public void ApplyEZDM()
        {
            m_RGBArray = new UInt16[m_RawType.Width * m_RawType.Height, 3];
            if (m_BayerArray != null)
            {
                int idx;
                BAYER_COLOR coloridx;

                for (var j = 0; j < m_RawType.Height; j++)
                {
                    for (var i = 0; i < m_RawType.Width; i++)
                    {
                        idx = j * m_RawType.Width + i;

                        coloridx = GetBayerPixelColor(i, j);
                        // Red or blue site: the right neighbour supplies green and the lower-right
                        // diagonal the opposite colour; near the end of the array the left and
                        // upper-left sites are used instead.
                        if ((coloridx == BAYER_COLOR.BAYER_COLOR_R) || (coloridx == BAYER_COLOR.BAYER_COLOR_B))
                        {
                            int val1, val2, val3;

                            val1 = m_BayerArray[idx];
                            if (idx + 1 < m_RawType.Width * m_RawType.Height)
                            {
                                val2 = m_BayerArray[idx + 1];
                            }
                            else
                            {
                                val2 = m_BayerArray[idx - 1];
                            }

                            if (idx + m_RawType.Width + 1 < m_RawType.Width * m_RawType.Height)
                            {
                                val3 = m_BayerArray[idx + m_RawType.Width + 1];
                            }
                            else
                            {
                                val3 = m_BayerArray[idx - m_RawType.Width - 1];
                            }

                            if (coloridx == BAYER_COLOR.BAYER_COLOR_R)
                            {
                                m_RGBArray[idx, 0] = Convert.ToUInt16(val1 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 1] = Convert.ToUInt16(val2 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 2] = Convert.ToUInt16(val3 >> (m_RawType.OutputDataBits - 10));
                            }
                            else
                            {
                                m_RGBArray[idx, 0] = Convert.ToUInt16(val3 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 1] = Convert.ToUInt16(val2 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 2] = Convert.ToUInt16(val1 >> (m_RawType.OutputDataBits - 10));
                            }
                        }
                        else
                        {
                            // Green site: the right neighbour and the one below supply the other
                            // two colours, with left and above as the fallbacks at the end of the
                            // array.
                            int val1, val2, val3;

                            val2 = m_BayerArray[idx];
                            if (idx + 1 < m_RawType.Width * m_RawType.Height)
                            {
                                val1 = m_BayerArray[idx + 1];
                            }
                            else
                            {
                                val1 = m_BayerArray[idx - 1];
                            }
                            if (idx + m_RawType.Width < m_RawType.Width * m_RawType.Height)
                            {
                                val3 = m_BayerArray[idx + m_RawType.Width];
                            }
                            else
                            {
                                val3 = m_BayerArray[idx - m_RawType.Width];
                            }

                            // On a GR site the right neighbour is red and the one below blue; on
                            // GB they swap.
                            if (coloridx == BAYER_COLOR.BAYER_COLOR_GR)
                            {
                                m_RGBArray[idx, 0] = Convert.ToUInt16(val1 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 1] = Convert.ToUInt16(val2 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 2] = Convert.ToUInt16(val3 >> (m_RawType.OutputDataBits - 10));
                            }
                            else
                            {
                                m_RGBArray[idx, 0] = Convert.ToUInt16(val3 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 1] = Convert.ToUInt16(val2 >> (m_RawType.OutputDataBits - 10));
                                m_RGBArray[idx, 2] = Convert.ToUInt16(val1 >> (m_RawType.OutputDataBits - 10));
                            }

                        }

                    }
                }
            }
        }

        /// <summary>
        /// Reads samples as 16-bit little-endian values, BinaryReader's order, rescales each from
        /// InputDataBits to OutputDataBits and stores it in both arrays. Reading stops after Width
        /// * Height samples or at the end of the file. A shorter file leaves the remaining sites at
        /// 0, and bytes past the frame are ignored.
        /// </summary>
        public void OpenFile(String strFileName)
        {
            int readlen = 0;
            int idx = 0;
            int length;
            double val = 0.0;

            // Both arrays are reallocated on every call, so references taken earlier keep the old
            // frame.
            m_BayerArrayOri = new UInt16[m_RawType.Width * m_RawType.Height];
            m_BayerArray = new UInt16[m_RawType.Width * m_RawType.Height];

            using (FileStream f = File.Open(strFileName, FileMode.Open, FileAccess.Read))
            using (BinaryReader b = new BinaryReader(f))
            {
                length = Convert.ToInt32(f.Length);
                while (readlen < length)
                {
                    val = b.ReadUInt16();
                    // Scales by the ratio of full scales: with 12 bits in and 16 out, 4095 becomes
                    // 65535 and 1000 becomes 16003.66, which Convert.ToUInt16 rounds to 16004;
                    // results over 65535 are capped.
                    val = Math.Min(val * (Math.Pow(2, m_RawType.OutputDataBits) - 1) / (Math.Pow(2, m_RawType.InputDataBits) - 1), OBC_GAIN_MAX);
                    m_BayerArrayOri[idx] = Convert.ToUInt16(val);
                    m_BayerArray[idx] = Convert.ToUInt16(val);
                    readlen += 2;
                    idx += 1;
                    if (idx >= m_RawType.Width * m_RawType.Height)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Packs m_RGBArray, which the demosaic leaves in 10 bits, into a 24-bit preview.
        /// </summary>
        public void RGBArrayToBitmap()
        {
            int idx = 0;
            // m_RGBArray.Length counts all three channels, so this holds exactly 3 bytes per pixel
            // with no row padding.
            byte[] Tmp = new byte[m_RGBArray.Length];
            m_BmpRGBArray = new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format24bppRgb);

            byte R, G, B;
            Array.Clear(Tmp, 0, Tmp.Length);
            for (var j = 0; j < m_RawType.Height; j++)
            {
                for (var i = 0; i < m_RawType.Width; i++)
                {
                    idx = j * m_RawType.Width + i;

                    //data order for bitmap will be B, G, R
                    R = Convert.ToByte(m_RGBArray[idx, 0] >> (CONVERT10BITS - CONVERT8BITS));
                    // Each channel must be at most 1023 or the shifted value exceeds a byte and
                    // Convert.ToByte throws; ApplyDM clamps its output to that range.
                    G = Convert.ToByte(m_RGBArray[idx, 1] >> (CONVERT10BITS - CONVERT8BITS));
                    B = Convert.ToByte(m_RGBArray[idx, 2] >> (CONVERT10BITS - CONVERT8BITS));

                    Tmp[idx*3+0] = B;
                    Tmp[idx*3+1] = G;
                    Tmp[idx*3+2] = R;
                }
            }

            BitmapData data = m_BmpRGBArray.LockBits(
                                    new Rectangle(0, 0, m_BmpRGBArray.Width, m_BmpRGBArray.Height), 
                                    ImageLockMode.WriteOnly, 
                                    m_BmpRGBArray.PixelFormat);
            // GDI+ pads each row to a multiple of 4 bytes, so the rows are copied one at a time.
            for (var j = 0; j < m_RawType.Height; j++)
            {
                // E.g. width 1918 has 5754 bytes of pixels in a 5756-byte row; the source offset
                // uses the packed width and the destination adds the Stride.
                System.Runtime.InteropServices.Marshal.Copy(Tmp, j * m_RawType.Width * 3, data.Scan0 + j * data.Stride, m_RawType.Width * 3);
            }
            m_BmpRGBArray.UnlockBits(data);

        }

        /// <summary>
        /// Shows the mosaic as coloured dots. Each site writes its value into its own channel only,
        /// so a flat grey scene shows a red/green/blue grid. Rows are copied as in
        /// RGBArrayToBitmap.
        /// </summary>
        public void BayerArrayToBitmap()
        {
            int idx = 0;
            BAYER_COLOR coloridx = BAYER_COLOR.BAYER_COLOR_R;

            m_BmpBayerArray = new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format24bppRgb);

            // Three bytes per site, packed without row padding as in RGBArrayToBitmap.
            byte[] Tmp = new byte[(m_BayerArray.Length * 3)];
            byte val = 0;

            Array.Clear(Tmp, 0, Tmp.Length);
            for (var j = 0; j < m_RawType.Height; j++)
            {
                for (var i = 0; i < m_RawType.Width; i++)
                {
                    idx = j * m_RawType.Width + i;
                    coloridx = GetBayerPixelColor(i, j);
                    // 8-bit output is used as is; deeper data keeps its top 8 bits, e.g. 16-bit
                    // 40000 >> 8 = 156.
                    if (m_RawType.OutputDataBits == 8)
                    {
                        val = Convert.ToByte(m_BayerArray[idx]);
                    }
                    else
                    {
                        val = Convert.ToByte(m_BayerArray[idx] >> (m_RawType.OutputDataBits - CONVERT8BITS));
                    }

                    // Bytes go B, G, R, so a red site fills the third byte of its pixel and a blue
                    // site the first.
                    if (coloridx == BAYER_COLOR.BAYER_COLOR_R)
                    {
                        Tmp[idx * 3 + 0] = 0;
                        Tmp[idx * 3 + 1] = 0;
                        Tmp[idx * 3 + 2] = val;
                    }
                    else if( (coloridx == BAYER_COLOR.BAYER_COLOR_GR) || (coloridx == BAYER_COLOR.BAYER_COLOR_GB))
                    {
                        Tmp[idx * 3 + 0] = 0;
                        Tmp[idx * 3 + 1] = val;
                        Tmp[idx * 3 + 2] = 0;
                    }
                    else if (coloridx == BAYER_COLOR.BAYER_COLOR_B)
                    {
                        Tmp[idx * 3 + 0] = val;
                        Tmp[idx * 3 + 1] = 0;
                        Tmp[idx * 3 + 2] = 0;
                    }
                }
            }

            BitmapData data = m_BmpBayerArray.LockBits(
                                    new Rectangle(0, 0, m_BmpBayerArray.Width, m_BmpBayerArray.Height),
                                    ImageLockMode.ReadWrite,
                                    m_BmpBayerArray.PixelFormat);
            for (var j = 0; j < m_RawType.Height; j++)
            {
                System.Runtime.InteropServices.Marshal.Copy(Tmp, j * m_RawType.Width * 3, data.Scan0 + j * data.Stride, m_RawType.Width * 3);
            }
            m_BmpBayerArray.UnlockBits(data);

        }

        /// <summary>
        /// Writes each sample as a little-endian 16-bit value, low byte first, into all three
        /// channels of a 48-bit-per-pixel bitmap. Rows are copied as in RGBArrayToBitmap.
        /// </summary>
        public void BayerArrayTo16Bitmap()
        {
            int idx = 0;

            m_BmpBayerArray = new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format48bppRgb);

            // Six bytes per pixel: three channels of two bytes each.
            byte[] Tmp = new byte[(m_BayerArray.Length * 6)];
            int val = 0;

            Array.Clear(Tmp, 0, Tmp.Length);
            for (var j = 0; j < m_RawType.Height; j++)
            {
                for (var i = 0; i < m_RawType.Width; i++)
                {
                    idx = j * m_RawType.Width + i;
                    
                    val = Convert.ToInt32(m_BayerArray[idx]);

                    for (var c = 0; c < 3; c++)
                    {
                        Tmp[idx * 6 + c * 2 + 0] = Convert.ToByte(val & 0xFF);
                        // The high byte comes second, so e.g. 0x1234 is written as 34 12 in each
                        // channel.
                        Tmp[idx * 6 + c * 2 + 1] = Convert.ToByte(val >> 8);
                    }

                }
            }

            BitmapData data = m_BmpBayerArray.LockBits(
                                   new Rectangle(0, 0, m_BmpBayerArray.Width, m_BmpBayerArray.Height),
                                   ImageLockMode.ReadWrite,
                                   m_BmpBayerArray.PixelFormat);

            for (var j = 0; j < m_RawType.Height; j++)
            {
                // Each row holds Width * 6 bytes of pixels, so for an odd width the Stride adds 2
                // bytes of padding.
                System.Runtime.InteropServices.Marshal.Copy(Tmp, j * m_RawType.Width * 6, data.Scan0 + j * data.Stride, m_RawType.Width * 6);
            }
            m_BmpBayerArray.UnlockBits(data);

        }

        /// <summary>
        /// Picks the colour from the parity of x and y, with the pattern naming the top-left 2x2
        /// tile row by row; e.g. (3, 2) under BAYER_GR is an odd column on an even row, so R.
        /// </summary>
        public BAYER_COLOR GetBayerPixelColor(int x, int y)
        {
            //Get the pixel color based on the bayer pattern and x, y values
            //(0, 0) is top-left corner
            BAYER_COLOR outColor = BAYER_COLOR.BAYER_COLOR_R;

            switch (m_RawType.Pattern)
            {
                case RAW_PATTERN.BAYER_RG:
                    //RG
                    //GB
                    if( (x % 2 == 0) && (y % 2 == 0) )
                    {
                        //even row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    else if( (x % 2 == 1) && (y % 2 == 0) )
                    {
                        //even row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    else if( (x % 2 == 0) && (y % 2 == 1) )
                    {
                        //odd row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    else if( (x % 2 == 1) && (y % 2 == 1) )
                    {
                        //odd row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    break;
                case RAW_PATTERN.BAYER_BG:
                    //BG
                    //GR
                    if ((x % 2 == 0) && (y % 2 == 0))
                    {
                        //even row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    else if ((x % 2 == 1) && (y % 2 == 0))
                    {
                        //even row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    else if ((x % 2 == 0) && (y % 2 == 1))
                    {
                        //odd row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    else if ((x % 2 == 1) && (y % 2 == 1))
                    {
                        //odd row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    break;
                case RAW_PATTERN.BAYER_GR:
                    //GR
                    //BG
                    if ((x % 2 == 0) && (y % 2 == 0))
                    {
                        //even row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    else if ((x % 2 == 1) && (y % 2 == 0))
                    {
                        //even row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    else if ((x % 2 == 0) && (y % 2 == 1))
                    {
                        //odd row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    else if ((x % 2 == 1) && (y % 2 == 1))
                    {
                        //odd row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    break;
                case RAW_PATTERN.BAYER_GB:
                // Pattern values outside the named ones also get the GB layout.
                default:
                    //GB
                    //RG
                    if ((x % 2 == 0) && (y % 2 == 0))
                    {
                        //even row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_GB;
                    }
                    else if ((x % 2 == 1) && (y % 2 == 0))
                    {
                        //even row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_B;
                    }
                    else if ((x % 2 == 0) && (y % 2 == 1))
                    {
                        //odd row and even column
                        outColor = BAYER_COLOR.BAYER_COLOR_R;
                    }
                    else if ((x % 2 == 1) && (y % 2 == 1))
                    {
                        //odd row and odd column
                        outColor = BAYER_COLOR.BAYER_COLOR_GR;
                    }
                    break;
            }
            return outColor;
        }

        /// <summary>
        /// Returns the field's bitmap itself; RGBArrayToBitmap creates a new one on each call.
        /// </summary>
        public Bitmap GetBmpRGBArray()
        {
            return this.m_BmpRGBArray;
        }

        /// <summary>
        /// Returns the field's array itself; ApplyDM and ApplyEZDM allocate a new one on each run,
        /// so a reference held from before keeps the earlier result.
        /// </summary>
        public UInt16[,] GetRGBArray()
        {
            return this.m_RGBArray;
        }

        /// <summary>
        /// BayerArrayToBitmap and BayerArrayTo16Bitmap both assign this field, so it holds the
        /// output of whichever ran last.
        /// </summary>
        public Bitmap GetBmpBayerArray()
        {
            return this.m_BmpBayerArray;
        }

        /// <summary>
        /// Returns the working array itself, which ApplyOB and ApplyWB change in place until
        /// OpenFile replaces it with a new one.
        /// </summary>
        public UInt16[] GetBayerArray()
        {
            return this.m_BayerArray;
        }
        
    }
}
