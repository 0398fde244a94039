/*
 * Holds one raw Bayer frame and turns it into viewable images. OpenFile reads 16-bit samples,
 * rescales them from InputDataBits to OutputDataBits and fills both the original copy and the
 * working buffer. ApplyOB and ApplyWB then edit the working buffer in place for each Bayer colour.
 * ApplyDM or ApplyEZDM reduce it to a 10-bit RGB array, which RGBArrayToBitmap packs into a 24bpp
 * bitmap, while BayerArrayToBitmap and BayerArrayTo16Bitmap render the Bayer buffer itself. Every
 * step reads the geometry and pattern in m_RawType, so set it before OpenFile sizes the buffers
 * and leave it unchanged afterwards.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace GarnoFen
{
    /// <summary>
    /// Buffers are row-major with index Y * Width + X. GetBayerPixelColor decides, pixel by pixel,
    /// which parameter or formula applies.
    /// </summary>
    class RawImage
    {
		const ushort OBC_GAIN_MIN = 0;
		const ushort OBC_GAIN_MAX = 65535;
		const ushort AWB_GAIN_MIN = 1024;
		const ushort AWB_GAIN_MAX = 4095;
		const ushort CONVERT8BITS	= 8;
		const ushort CONVERT10BITS = 10;
        /// <summary>
        /// Written only by OpenFile and left untouched by every processing step here, so it keeps
        /// the rescaled input as it was read.
        /// </summary>
        public ushort[]    m_BayerArrayOri = null;
        /// <summary>
        /// ApplyOB and ApplyWB overwrite this buffer in place, so calling either one twice applies
        /// it twice. Call OpenFile again to start from the input.
        /// </summary>
        public ushort[]    m_BayerArray    = null;
        /// <summary>
        /// Holds one row per pixel and three columns: 0 red, 1 green, 2 blue. After ApplyDM or
        /// ApplyEZDM the values sit on a 10-bit scale.
        /// </summary>
        public ushort[,]   m_RGBArray      = null;
        public Bitmap      m_BmpBayerArray;
        public Bitmap      m_BmpRGBArray;
        public RAWTYPE     m_RawType     = new RAWTYPE(true, RAW_PATTERN.BAYER_RG, 16, 12, 1920, 1080, 1920, 1080, 0, 0, 0, 14, 16, 0, 2, 0, 1024, 0, 2, 0, 2048, 0, 2, 0, 8192, 0, 2, 0) ;
        public PARAM_OB    m_ParamOB     = new PARAM_OB(true, 0, 0, 0, 0);
        /// <summary>
        /// Gains are in 1/1024 units, so 1024 on every channel leaves ApplyWB with no effect.
        /// </summary>
        public PARAM_WB    m_ParamWB     = new PARAM_WB(true, 1024, 1024, 1024, 1024);
        public PARAM_DM    m_ParamDM     = new PARAM_DM(true, 4, 0, 4, 32, 4, 8);

		/// <summary>
		/// GR is always the green that shares a row with red, and GB the green that shares a row
		/// with blue, in every pattern GetBayerPixelColor handles.
		/// </summary>
		public enum BAYER_COLOR:int 
		{
			BAYER_COLOR_R			= 0,
			BAYER_COLOR_GR			= 1,
			BAYER_COLOR_GB			= 2,
			BAYER_COLOR_B			= 3,
        };

		/// <summary>
		/// Subtracts the per-channel black level, then stretches the remaining range back to full
		/// scale. With 12 output bits (max 4095) and R = 64, a pixel of 2000 becomes 1936, then
		/// (1936 * 4095 + 2015) / 4031 = 1966.
		/// </summary>
		public void ApplyOB()
		{
		        // Nothing is done until OpenFile has allocated the buffer.
		        if(m_BayerArray == null)
		        {

				return;
		        }

			int X, Y, nImageBufferPos;

			// Full scale is that of OutputDataBits, to which OpenFile rescaled the buffer.
			int maxOutputDataVal	= (int)(Math.Pow(2, m_RawType.OutputDataBits) - 1);

			for(Y = 0; Y < m_RawType.Height; Y++)
			{
				for(X = 0; X < m_RawType.Width; X++)
				{
					nImageBufferPos	= (Y * m_RawType.Width) + X;
					uint pixel		= (uint)m_BayerArray[nImageBufferPos];
	            			switch(GetBayerPixelColor(X, Y))
	            			{
	            			case BAYER_COLOR.BAYER_COLOR_R:
                                                pixel	= (uint)Math.Max((int)pixel - m_ParamOB.R, 0);
                                                // Adding half the divisor rounds to nearest. The
                                                // long product stops pixel * max from overflowing
                                                // int when full scale is 16 bits (65535 * 65535).
                                                pixel  	= (uint)Math.Min((((long)pixel * maxOutputDataVal + (maxOutputDataVal - m_ParamOB.R)/2) / (maxOutputDataVal - m_ParamOB.R)), maxOutputDataVal);
	                    			break;
	            			case BAYER_COLOR.BAYER_COLOR_GR:
                                                pixel	= (uint)Math.Max((int)pixel - m_ParamOB.GR, 0);
                                                pixel  	= (uint)Math.Min((((long)pixel * maxOutputDataVal + (maxOutputDataVal - m_ParamOB.GR)/2) / (maxOutputDataVal - m_ParamOB.GR)), maxOutputDataVal);
	                    			break;
	            			case BAYER_COLOR.BAYER_COLOR_GB:
                                                pixel	= (uint)Math.Max((int)pixel - m_ParamOB.GB, 0);
                                                pixel  	= (uint)Math.Min((((long)pixel * maxOutputDataVal + (maxOutputDataVal - m_ParamOB.GB)/2) / (maxOutputDataVal - m_ParamOB.GB)), maxOutputDataVal);
	                    			break;
	            			case BAYER_COLOR.BAYER_COLOR_B:
                                                pixel	= (uint)Math.Max((int)pixel - m_ParamOB.B, 0);
                                                pixel  	= (uint)Math.Min((((long)pixel * maxOutputDataVal + (maxOutputDataVal - m_ParamOB.B)/2) / (maxOutputDataVal - m_ParamOB.B)), maxOutputDataVal);
	                    			break;
	            			default:
	                    			break;
	            			}

					// Convert.ToUInt16 throws outside 0..65535. The Min above keeps every result
					// at or below full scale.
					m_BayerArray[nImageBufferPos]	= Convert.ToUInt16(pixel);
				}
			}
		}

		/// <summary>
		/// Applies per-channel gains in 1/1024 units (1024 = 1.0), rounding to nearest and clipping
		/// at the OutputDataBits full scale. Gain 1536 on a pixel of 1000 gives (1536000 + 512) / 1024 = 1500.
		/// </summary>
		public void ApplyWB()
		{

                // As in ApplyOB, a missing buffer makes this a no-op.
                if (m_BayerArray == null)
                {
				return;
                }

			int X, Y, nImageBufferPos;
			int pixel;

			for(Y = 0; Y < m_RawType.Height; Y++)
			{
				for(X = 0; X < m_RawType.Width; X++)
				{
					nImageBufferPos	= (Y * m_RawType.Width) + X;
					pixel			= m_BayerArray[nImageBufferPos];
	            			switch(GetBayerPixelColor(X, Y))
	            			{
	            			case BAYER_COLOR.BAYER_COLOR_R:
                                                // Adding 512 before dividing by 1024 rounds to
                                                // nearest. 1 << OutputDataBits minus 1 is the clip
                                                // level, 4095 for 12 bits.
                                                pixel	= Math.Min(((pixel * m_ParamWB.Rgain + 512) / 1024), (1 << m_RawType.OutputDataBits) - 1);
	                    			break;
	            			case BAYER_COLOR.BAYER_COLOR_GR:
                                                pixel	= Math.Min(((pixel * m_ParamWB.GRgain + 512) / 1024), (1 << m_RawType.OutputDataBits) - 1);
	                    			break;
	            			case BAYER_COLOR.BAYER_COLOR_GB:
                                                pixel	= Math.Min(((pixel * m_ParamWB.GBgain + 512) / 1024), (1 << m_RawType.OutputDataBits) - 1);
	                    			break;
	            			case BAYER_COLOR.BAYER_COLOR_B:
                                                pixel	= Math.Min(((pixel * m_ParamWB.Bgain + 512) / 1024), (1 << m_RawType.OutputDataBits) - 1);
	                    			break;

	            			default:
	                    			break;
	            			}
					m_BayerArray[nImageBufferPos]	= Convert.ToUInt16(pixel);
				}
			}
		}

		/// <summary>
		/// Measures vertical (DV) and horizontal (DH) activity across the window. pix5x5 is indexed
		/// [column offset + 2, row offset + 2], as ApplyDM fills it, so DV sums steps down columns
		/// 1 to 3 and DH sums steps across rows 1 to 3. Samples are quartered before differencing.
		/// The centre line counts twice, with rounding: sums 10, 6 and 8 give (20 + 6 + 8 + 2)
		/// &gt;&gt; 2 = 9.
		/// </summary>
		private void EdgeCheck(int[,] pix5x5, ref int DV_lpf, ref int DH_lpf)
		{
			int DV0, DV1, DV2;
			int DH0, DH1, DH2;
			int DV3, DV4, DV5;
			int DH3, DH4, DH5;

    			DV0 = Math.Abs(pix5x5[2,1] / 4 - pix5x5[2,3] / 4) + Math.Abs(pix5x5[2,0] / 4 - pix5x5[2,2] / 4) + Math.Abs(pix5x5[2,2] / 4 - pix5x5[2,4] / 4);
    			DV1 = Math.Abs(pix5x5[1,1] / 4 - pix5x5[1,3] / 4) + Math.Abs(pix5x5[1,0] / 4 - pix5x5[1,2] / 4) + Math.Abs(pix5x5[1,2] / 4 - pix5x5[1,4] / 4);
    			DV2 = Math.Abs(pix5x5[3,1] / 4 - pix5x5[3,3] / 4) + Math.Abs(pix5x5[3,0] / 4 - pix5x5[3,2] / 4) + Math.Abs(pix5x5[3,2] / 4 - pix5x5[3,4] / 4);

    			DH0 = Math.Abs(pix5x5[1,2] / 4 - pix5x5[3,2] / 4) + Math.Abs(pix5x5[0,2] / 4 - pix5x5[2,2] / 4) + Math.Abs(pix5x5[2,2] / 4 - pix5x5[4,2] / 4);
    			DH1 = Math.Abs(pix5x5[1,1] / 4 - pix5x5[3,1] / 4) + Math.Abs(pix5x5[0,1] / 4 - pix5x5[2,1] / 4) + Math.Abs(pix5x5[2,1] / 4 - pix5x5[4,1] / 4);
    			DH2 = Math.Abs(pix5x5[1,3] / 4 - pix5x5[3,3] / 4) + Math.Abs(pix5x5[0,3] / 4 - pix5x5[2,3] / 4) + Math.Abs(pix5x5[2,3] / 4 - pix5x5[4,3] / 4);

    			DV_lpf = (2 * DV0 + DV1 + DV2 + 2) >> 2;
    			DH_lpf = (2 * DH0 + DH1 + DH2 + 2) >> 2;
		}

		/// <summary>
		/// Blends the four green corrections Ku, Kd, Kl and Kr into one value. Each direction's
		/// edge measure is raised by its own neighbour measure times NB_SLOPE_M/4, less the other
		/// direction's times NB_SLOPE_S/2, floored at 0. The gap between the two measures sets
		/// beta, the weight of the directional average against the four-way average.
		/// </summary>
		private int EdgeAdapt(int[,] pix5x5, int Ku, int Kd, int Kl, int Kr, int x, int y)
		{

			int DVH_SLOPE	= m_ParamDM.DVH_SLOPE;
			int DVH_THRD	= m_ParamDM.DVH_THRD;
			int CPXWEI_SLOPE= m_ParamDM.CPXWEI_SLOPE;
			int CPXWEI_THRD = m_ParamDM.CPXWEI_THRD;
			int NB_SLOPE_M  = m_ParamDM.NB_SLOPE_M;
			int NB_SLOPE_S  = m_ParamDM.NB_SLOPE_S;

			int DV_lpf = 0, DH_lpf = 0;
			int DV_NB = 0,  DH_NB = 0;
			int nDV_pf = 0, nDH_pf = 0;
			int dfDVH = 0, beta = 0;
			int Kmix_wei;
			int Kmix;
			int mixV,mixH,mix;

	  		EdgeCheck(pix5x5, ref DV_lpf, ref DH_lpf);
	  		NeighborCheck(pix5x5, ref DV_NB, ref DH_NB);

			nDV_pf = Math.Max(((DV_NB * NB_SLOPE_M) >> 2) - ((DH_NB * NB_SLOPE_S) >> 1), 0);
			nDH_pf = Math.Max(((DH_NB * NB_SLOPE_M) >> 2) - ((DV_NB * NB_SLOPE_S) >> 1), 0);

			DV_lpf	+= nDV_pf;
            		DH_lpf	+= nDH_pf;

			dfDVH = Math.Abs(DV_lpf- DH_lpf);
			// Gaps up to DVH_THRD count as flat. With DV_lpf 30, DH_lpf 10, DVH_THRD 4 and
			// DVH_SLOPE 4, the gap 20 becomes (20 - 4) * 4 = 64, which is full weight.
			dfDVH = (dfDVH < DVH_THRD) ? 0: (dfDVH - DVH_THRD);
			dfDVH *= DVH_SLOPE;
			beta = (dfDVH > 64) ? 64 : dfDVH;
			Kmix_wei = Math.Min(DV_lpf, DH_lpf);
			Kmix_wei = (Kmix_wei < CPXWEI_THRD) ? 0: (Kmix_wei - CPXWEI_THRD);
			// A busy area in both directions lowers beta. (w * slope + 8) >> 4 is w * slope / 16,
			// rounded: a minimum of 40 with CPXWEI_THRD 32 and slope 4 gives (8 * 4 + 8) >> 4 = 2.
			Kmix_wei = ((Kmix_wei * CPXWEI_SLOPE) + 8) >> 4;
			beta = (beta < Kmix_wei) ? 0: (beta - Kmix_wei);

			mixH = (Kr + Kl + 1) >> 1;
			mixV = (Kd + Ku + 1) >> 1;
			mix  = (Kl + Kr + Kd + Ku + 2) >> 2;

			// Kl and Kr sit left and right, so when vertical activity is larger the left/right
			// average is used, following the direction that changes less.
			Kmix = (DV_lpf > DH_lpf) ? mixH : mixV;
			// beta 64 gives the directional value alone and 0 gives the four-way mean. Adding 32
			// and shifting by 6 divides by 64 with rounding.
			Kmix = ((beta * Kmix) + ((64 - beta) * mix) + 32) >> 6;
    
			return Kmix;
		}

		/// <summary>
		/// Does the same kind of measurement as EdgeCheck, limited to the inner 3x3. DV_NB is the
		/// centre column's vertical step sum plus the mean of the two side columns' sums, and DH_NB
		/// is the same across rows. For example, sums 4, 2 and 4 give 4 + 3 = 7.
		/// </summary>
		private void NeighborCheck(int[,] pix5x5, ref int DV_NB, ref int DH_NB)
		{
            		int DV0, DV1, DV2;
            		int DH0, DH1, DH2;
            		int DV_HLDV1, DV_LRDV1, DH_HLDV1, DH_LRDV1;

    			DV0 = Math.Abs(pix5x5[2,1] / 4 - pix5x5[2,2] / 4) + Math.Abs(pix5x5[2,2] / 4 - pix5x5[2,3] / 4);
    			DV1 = Math.Abs(pix5x5[1,1] / 4 - pix5x5[1,2] / 4) + Math.Abs(pix5x5[1,2] / 4 - pix5x5[1,3] / 4);
    			DV2 = Math.Abs(pix5x5[3,1] / 4 - pix5x5[3,2] / 4) + Math.Abs(pix5x5[3,2] / 4 - pix5x5[3,3] / 4);
    			DV_LRDV1 = (DV1 + DV2) >> 1;

    			DH0 = Math.Abs(pix5x5[1,2] / 4 - pix5x5[2,2] / 4) + Math.Abs(pix5x5[2,2] / 4 - pix5x5[3,2] / 4);
    			DH1 = Math.Abs(pix5x5[1,1] / 4 - pix5x5[2,1] / 4) + Math.Abs(pix5x5[2,1] / 4 - pix5x5[3,1] / 4);
    			DH2 = Math.Abs(pix5x5[1,3] / 4 - pix5x5[2,3] / 4) + Math.Abs(pix5x5[2,3] / 4 - pix5x5[3,3] / 4);
    			DH_HLDV1 = (DH1 + DH2) >> 1;

    			DV_NB = DV0 + DV_LRDV1;
    			DH_NB = DH0 + DH_HLDV1;
		}

		/// <summary>
		/// Estimates the mean of the four direct neighbours of (cur_i, cur_j). The point is clamped
		/// to 1..3 so its 3x3 stays inside the window. The result is blended between a directional
		/// pair and the four-way mean in the same way as EdgeAdapt. The edge and neighbour measures
		/// come from the whole centred window, not from the 3x3.
		/// </summary>
		private int CrossCheck_v3(int[,] pix5x5, int cur_i, int cur_j, int x, int y)
		{
			int DVH_SLOPE	= m_ParamDM.DVH_SLOPE;
			int DVH_THRD	= m_ParamDM.DVH_THRD;
			int CPXWEI_SLOPE= m_ParamDM.CPXWEI_SLOPE;
			int CPXWEI_THRD = m_ParamDM.CPXWEI_THRD;
			int NB_SLOPE_M  = m_ParamDM.NB_SLOPE_M;
			int NB_SLOPE_S  = m_ParamDM.NB_SLOPE_S;

			int cur_i_tmp = (cur_i < 1) ? 1 : ((cur_i > 3) ? 3 : cur_i);
			int cur_j_tmp = (cur_j < 1) ? 1 : ((cur_j > 3) ? 3 : cur_j);
			int[,] pix = new int[3, 3];
			for (int i = -1; i <= 1; i++)
			{
				for (int j = -1; j <= 1; j++)
				{
					pix[i + 1, j + 1] = pix5x5[i + cur_i_tmp, j + cur_j_tmp];
				}
			}

			int mixH, mixV;
			// pix keeps the [column, row] order of pix5x5, so mixH pairs the samples above and
			// below the point and mixV the samples left and right of it.
			mixH = (pix[1, 0] + pix[1, 2] + 1) >> 1;
			mixV = (pix[0, 1] + pix[2, 1] + 1) >> 1;
			int mix; mix = (pix[1, 0] + pix[1, 2] + pix[0, 1] + pix[2, 1] + 2) >> 2;

			int DV_lpf = 0, DH_lpf = 0;
			int DV_NB = 0, DH_NB = 0;
			int nDV_pf, nDH_pf;
			int dfDVH, beta, Kmix_wei, Kmix;

			EdgeCheck(pix5x5, ref DV_lpf, ref DH_lpf);
			NeighborCheck(pix5x5, ref DV_NB, ref DH_NB);

			nDV_pf = Math.Max(((DV_NB * NB_SLOPE_M) >> 2) - ((DH_NB * NB_SLOPE_S) >> 1), 0);
			nDH_pf = Math.Max(((DH_NB * NB_SLOPE_M) >> 2) - ((DV_NB * NB_SLOPE_S) >> 1), 0);

			DV_lpf += nDV_pf;
			DH_lpf += nDH_pf;

			dfDVH = Math.Abs(DV_lpf - DH_lpf);
			dfDVH = (dfDVH < DVH_THRD) ? 0 : (dfDVH - DVH_THRD);
			dfDVH *= DVH_SLOPE;
			beta = (dfDVH > 64) ? 64 : dfDVH;
			Kmix_wei = Math.Min(DV_lpf, DH_lpf);
			Kmix_wei = (Kmix_wei < CPXWEI_THRD) ? 0 : (Kmix_wei - CPXWEI_THRD);
			Kmix_wei = ((Kmix_wei * CPXWEI_SLOPE) + 8) >> 4;
			beta = (beta < Kmix_wei) ? 0 : (beta - Kmix_wei);

			// With more vertical activity the left/right pair is used, as in EdgeAdapt.
			Kmix = (DV_lpf > DH_lpf) ? mixV : mixH;
			Kmix = ((beta * Kmix) + (mix * (64 - beta)) + 32) >> 6;

			return (Kmix);
		}

		/// <summary>
		/// Builds a full RGB pixel from each Bayer sample using a 5x5 neighbourhood scaled to 10
		/// bits. Green sites keep their sample and get red and blue from colour differences at
		/// their four direct neighbours. Red and blue sites first get green from EdgeAdapt, then
		/// the missing colour from the four diagonal neighbours. Results are clamped to 0..1023.
		/// m_RGBArray is replaced even when no Bayer data exists, leaving it all zero.
		/// </summary>
		public void ApplyDM()
		{
			m_RGBArray	= new ushort[ m_RawType.Width * m_RawType.Height, 3];

                if (m_BayerArray != null)
                {
				int X, Y, nImageBufferPos;
                int i, j, pixelPos;
                int[,] pix5x5 = new int[5,5];

				for(Y = 0; Y < m_RawType.Height; Y++)
				{
					for(X = 0; X < m_RawType.Width; X++)
					{
                        nImageBufferPos = (Y * m_RawType.Width) + X;

                        //Get 5x5 pixel data
                        for (j = -2; j <= 2; j++)
                        {
                            for (i = -2; i <= 2; i++)
                            {
                                int width, height;

                                if ((X == 0) || (X == (m_RawType.Width - 1)))
                                {
                                    width = ((X + i) < 0) ? (X - i) : ((((X + i) > (m_RawType.Width - 1))) ? (X - i) : (X + i));
                                }
                                else if ((X == 1) || (X == (m_RawType.Width - 2)))
                                {
                                    width = ((X + i) < 0) ? (X + i + 2) : ((((X + i) > (m_RawType.Width - 1))) ? (X + i - 2) : (X + i));
                                }
                                else
                                {
                                    width = (X + i);
                                }

                                if ((Y == 0) || (Y == (m_RawType.Height - 1)))
                                {
                                    height = ((Y + j) < 0) ? (Y - j) : ((((Y + j) > (m_RawType.Height - 1))) ? (Y - j) : (Y + j));
                                }
                                else if ((Y == 1) || (Y == (m_RawType.Height - 2)))
                                {
                                    height = ((Y + j) < 0) ? (Y + j + 2) : ((((Y + j) > (m_RawType.Height - 1))) ? (Y + j - 2) : (Y + j));
                                }
                                else
                                {
                                    height = (Y + j);
                                }

                                pixelPos = (height * m_RawType.Width) + width;
                                // Shifting by OutputDataBits - 10 puts samples on a 10-bit scale,
                                // so the 12-bit value 4000 becomes 1000, matching the 1023 clamps
                                // below.
                                pix5x5[i + 2, j + 2] = m_BayerArray[pixelPos] >> (m_RawType.OutputDataBits - 10);
                            }
                        }
         	            
						BAYER_COLOR pColor;
						pColor = GetBayerPixelColor(X, Y);

						if((pColor == BAYER_COLOR.BAYER_COLOR_GR) || (pColor == BAYER_COLOR.BAYER_COLOR_GB))
						{
							int k0, k1, k2, k3;
							// Each k is the four-neighbour average at a direct neighbour, which
							// there is green, minus that neighbour's sample. k0 and k1 use the
							// samples above and below, k2 and k3 those left and right.
							k0 = -(pix5x5[2,1] -  CrossCheck_v3(pix5x5, 2, 1, X,Y));
							k1 = -(pix5x5[2,3] -  CrossCheck_v3(pix5x5, 2, 3, X,Y));
							k2 = -(pix5x5[1,2] -  CrossCheck_v3(pix5x5, 1, 2, X,Y));
							k3 = -(pix5x5[3,2] -  CrossCheck_v3(pix5x5, 3, 2, X,Y));
							int	K_hor = (k0 + k1 + 1) >> 1;
							int	K_ver = (k2 + k3 + 1) >> 1;

							int	Chori = Math.Max(Math.Min(pix5x5[2,2]-K_hor,1023),0);
							int	Cvert = Math.Max(Math.Min(pix5x5[2,2]-K_ver,1023),0);

							m_RGBArray[nImageBufferPos, 1] = Convert.ToUInt16(pix5x5[2,2]);
							// A GR site always has blue above and below it and red beside it, so
							// the result from the vertical pair goes to blue. At GB sites the two
							// are swapped.
							if(pColor == BAYER_COLOR.BAYER_COLOR_GR)
							{
									m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(Chori);
									m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(Cvert);
							}
							else
							{
									m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(Cvert);
									m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(Chori);
							}
						}
						else
						{
							int	Ku, Kd, Kl, Kr;
							// Each K is the neighbouring green minus the mean of the centre and
							// the same-colour sample two steps further in that direction. With
							// green above 500, centre 400 and the sample two above 420, Ku = 500 -
							// 410 = 90.
							Ku = (pix5x5[2,1] - ((pix5x5[2,0] + pix5x5[2,2] + 1) >> 1));
							Kd = (pix5x5[2,3] - ((pix5x5[2,2] + pix5x5[2,4] + 1) >> 1));
							Kl = (pix5x5[1,2] - ((pix5x5[0,2] + pix5x5[2,2] + 1) >> 1));
							Kr = (pix5x5[3,2] - ((pix5x5[2,2] + pix5x5[4,2] + 1) >> 1));

							int edge_Kmix;
							edge_Kmix = EdgeAdapt(pix5x5, Ku, Kd, Kl, Kr, X,Y);
							// Adding the blended correction to the centre sample gives green, for
							// example 400 + 90 = 490.
							int	Chor = edge_Kmix + pix5x5[2,2];
							Chor =Math.Max(Math.Min(Chor,1023),0);
							m_RGBArray[nImageBufferPos, 1] = Convert.ToUInt16(Chor);

							int	k0, k1, k2, k3;
							// Each k is the CrossCheck_v3 estimate at a diagonal, which is the
							// green average around it, minus that diagonal's own sample.
							k0 = -(pix5x5[1,1] -  CrossCheck_v3(pix5x5, 1, 1, X,Y));
							k1 = -(pix5x5[3,1] -  CrossCheck_v3(pix5x5, 3, 1, X,Y));
							k2 = -(pix5x5[1,3] -  CrossCheck_v3(pix5x5, 1, 3, X,Y));
							k3 = -(pix5x5[3,3] -  CrossCheck_v3(pix5x5, 3, 3, X,Y));
							// The diagonal neighbours carry the opposite colour. Their four
							// differences are averaged.
							int K_LB = (k0 + k1 + k2 + k3 + 2) >> 2;

							// Subtracting the mean difference from this pixel's green gives the
							// missing colour: green 490 with K_LB 60 gives 430.
							int	C_other = Math.Max(Math.Min((Chor-K_LB),1023),0);
							if(pColor == BAYER_COLOR.BAYER_COLOR_R)
							{
								m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(pix5x5[2,2]);
								m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(C_other);
							}
							else
							{
								m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(C_other);
								m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(pix5x5[2,2]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Demosaics without interpolation. Each pixel keeps its own sample and copies each missing
		/// colour from one fixed neighbour, shifted to 10 bits as in ApplyDM. Red and blue sites
		/// take green from the next pixel and the opposite colour from the one diagonally
		/// down-right. Green sites take the next pixel and the one below. When a forward index
		/// passes the end of the buffer, the mirrored backward index is read instead.
		/// </summary>
		public void ApplyEZDM()
		{
			m_RGBArray	= new ushort[ m_RawType.Width * m_RawType.Height, 3];

                if (m_BayerArray != null)
                {
				int X, Y, nImageBufferPos;
				int pixel;
				for(Y = 0; Y < m_RawType.Height; Y++)
				{
					for(X = 0; X < m_RawType.Width; X++)
					{
						nImageBufferPos	= (Y * m_RawType.Width) + X;
						pixel			= m_BayerArray[nImageBufferPos];
						
						BAYER_COLOR pColor;
						pColor = GetBayerPixelColor(X, Y);
						if((pColor == BAYER_COLOR.BAYER_COLOR_R) || (pColor == BAYER_COLOR.BAYER_COLOR_B))
						{
								int pr = 0 , pg = 0 , pb = 0;
								pr = m_BayerArray[nImageBufferPos];
								// The bound is tested on the flat index, so only pixels at the end
								// of the buffer use the backward neighbour.
								if((nImageBufferPos + 1) < m_RawType.Width * m_RawType.Height)
								{
									pg = m_BayerArray[nImageBufferPos + 1];
								}
								else
								{
									pg = m_BayerArray[nImageBufferPos - 1];
								}
								if(((nImageBufferPos + m_RawType.Width + 1) < m_RawType.Width * m_RawType.Height))
								{
									pb = m_BayerArray[nImageBufferPos + m_RawType.Width + 1];
								}
								else
								{
									pb = m_BayerArray[nImageBufferPos - m_RawType.Width - 1];
								}
	            					// pr holds this site's own sample and pb the diagonal one, so
	            					// at a blue site they are swapped into the red and blue
	            					// columns.
	            					if(pColor == BAYER_COLOR.BAYER_COLOR_R) 
	            					{
									m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(pr >> (m_RawType.OutputDataBits - 10));				
				               		m_RGBArray[nImageBufferPos, 1]= Convert.ToUInt16(pg >> (m_RawType.OutputDataBits - 10));
									m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(pb >> (m_RawType.OutputDataBits - 10));
	            					}
	            					else
	            					{
									m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(pb >> (m_RawType.OutputDataBits - 10));
				               		m_RGBArray[nImageBufferPos, 1]= Convert.ToUInt16(pg >> (m_RawType.OutputDataBits - 10));
									m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(pr >> (m_RawType.OutputDataBits - 10));
	            					}
						}
						else
						{
								int pr = 0 , pg = 0 , pb = 0;

								pg = m_BayerArray[nImageBufferPos];

								if((nImageBufferPos + 1) < m_RawType.Width * m_RawType.Height)
								{
									pr = m_BayerArray[nImageBufferPos + 1];
								}
								else
								{
									pr = m_BayerArray[nImageBufferPos - 1];
								}
								if(((nImageBufferPos + m_RawType.Width) < m_RawType.Width * m_RawType.Height))
								{
									pb = m_BayerArray[nImageBufferPos + m_RawType.Width];
								}
								else
								{
									pb = m_BayerArray[nImageBufferPos - m_RawType.Width];
								}
								
	            					// At GR the next pixel is red and the one below is blue. At GB
	            					// these roles reverse, so the columns are swapped.
	            					if(pColor == BAYER_COLOR.BAYER_COLOR_GR)
	            					{
									m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(pr >> (m_RawType.OutputDataBits - 10));
									m_RGBArray[nImageBufferPos, 1]= Convert.ToUInt16(pg >> (m_RawType.OutputDataBits - 10));
									m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(pb >> (m_RawType.OutputDataBits - 10));
	            					}
	            					else
	            					{
									m_RGBArray[nImageBufferPos, 0]= Convert.ToUInt16(pb >> (m_RawType.OutputDataBits - 10));
									m_RGBArray[nImageBufferPos, 1]= Convert.ToUInt16(pg >> (m_RawType.OutputDataBits - 10));
									m_RGBArray[nImageBufferPos, 2]= Convert.ToUInt16(pr >> (m_RawType.OutputDataBits - 10));
	            					}
						}

					}
				}
			}
		}
		/// <summary>
		/// Sizes both buffers from m_RawType, then reads samples through BinaryReader, which
		/// decodes little-endian 16-bit values, until the file ends or the buffer is full. Extra
		/// data is ignored and a short file leaves trailing zeros. Each sample is scaled by (2^out
		/// - 1)/(2^in - 1): going from 12 to 16 bits, 4095 becomes 65535 and 1000 becomes about
		/// 16003.7, which Convert.ToUInt16 rounds to 16004.
		/// </summary>
		public void OpenFile(string strFileName)
		{
			int nSeek		= 0;
			int nEndSeek		= 0;
			int i			= 0;
			double pixel	        = 0.0;

			m_BayerArrayOri	= new ushort[ m_RawType.Width * m_RawType.Height ];
			m_BayerArray	= new ushort[ m_RawType.Width * m_RawType.Height ];
				
			using(FileStream dmpFile = File.Open(strFileName, FileMode.Open, FileAccess.Read))
			{
	        		nSeek		= 0;
				nEndSeek		= Convert.ToInt32(dmpFile.Length);

			        using(BinaryReader br = new BinaryReader(dmpFile))
			        {
			        	while(nSeek < nEndSeek)
					{
						pixel	= Convert.ToDouble(br.ReadUInt16());
                                                // Samples above the InputDataBits range would scale
                                                // past 65535, and Convert.ToUInt16 throws there, so
                                                // they are clipped first.
                                                pixel   = Math.Min((pixel * ((Math.Pow(2, m_RawType.OutputDataBits) - 1)) / ((Math.Pow(2, m_RawType.InputDataBits) - 1))), 65535);

						m_BayerArrayOri[i]	= Convert.ToUInt16(pixel);
						m_BayerArray[i]		= Convert.ToUInt16(pixel);

						// nSeek counts bytes consumed, two per sample, and is checked against the
						// file length.
						nSeek	+= 2;
						i++;
	
						if(i >= (m_RawType.Width * m_RawType.Height))
						{
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Packs the RGB planes into BGR bytes for 24bpp. The demosaic leaves 10-bit values, so
		/// channels are shifted down by 2.
		/// </summary>
		public void RGBArrayToBitmap()
		{
			int i			= 0;
			// m_RGBArray.Length counts all three channels, so this holds exactly Width * Height *
			// 3 bytes, one packed row after another.
			byte[] buf		= new byte[m_RGBArray.Length];
			byte	pR, pG, pB;

			m_BmpRGBArray	= new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format24bppRgb);
            			System.Array.Clear(buf, 0, buf.Length);
			

			for(int y = 0; y < m_RawType.Height; y++)
			{
				for(int x = 0; x < m_RawType.Width; x++)
				{
					int nImageBufferPos	= (y * m_RawType.Width) + x;
				        // A shift by 2 maps 10-bit values to bytes, so 1023 becomes 255.
				        pR = Convert.ToByte(m_RGBArray[nImageBufferPos, 0] >> (10 - 8));
				        pG = Convert.ToByte(m_RGBArray[nImageBufferPos, 1] >> (10 - 8));
				        pB = Convert.ToByte(m_RGBArray[nImageBufferPos, 2] >> (10 - 8));

					// Format24bppRgb stores each pixel as blue, green, red in memory.
					buf[i]	    = pB;
					buf[i + 1]	= pG;
					buf[i + 2]	= pR;

					i	+= 3;
				}
			}

			BitmapData	imageData;
			imageData	= m_BmpRGBArray.LockBits(new Rectangle(0,0,m_BmpRGBArray.Width,m_BmpRGBArray.Height), ImageLockMode.WriteOnly, m_BmpRGBArray.PixelFormat);
			// Rows are copied one at a time, because GDI+ pads each row to a multiple of 4 bytes.
			for(int y = 0; y < m_RawType.Height; y++)
				System.Runtime.InteropServices.Marshal.Copy(buf, y * m_RawType.Width * 3, imageData.Scan0 + y * imageData.Stride, m_RawType.Width * 3);
			m_BmpRGBArray.UnlockBits(imageData);
		}
        /// <summary>
        /// Renders the Bayer buffer as a false-colour 24bpp image. Each sample, reduced to 8 bits,
        /// goes into the channel of its Bayer colour and the other two stay 0. Both greens go into
        /// the green channel. With 12-bit data, 4000 becomes 4000 &gt;&gt; 4 = 250. Rows are copied
        /// at the bitmap's stride, as in RGBArrayToBitmap.
        /// </summary>
        public void BayerArrayToBitmap()
        {
			int i					= 0;
			BAYER_COLOR pColor  	= BAYER_COLOR.BAYER_COLOR_R;

			m_BmpBayerArray			= new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format24bppRgb);
			byte[] buf			= new byte[m_BayerArray.Length * 3];
			byte pixel			= 0;
            			System.Array.Clear(buf, 0, buf.Length);

			for(int y = 0; y < m_RawType.Height; y++)
			{
				for(int x = 0; x < m_RawType.Width; x++)
				{
					int nImageBufferPos	= (y * m_RawType.Width) + x;
					
					pColor	= GetBayerPixelColor(x, y);

					if(m_RawType.OutputDataBits == 8)
						pixel	= Convert.ToByte(m_BayerArray[nImageBufferPos]);
					else
						pixel	= Convert.ToByte(m_BayerArray[nImageBufferPos] >> (m_RawType.OutputDataBits - 8));

					
					if(pColor == BAYER_COLOR.BAYER_COLOR_R)
					{
						buf[i++]	= 0;
						buf[i++]	= 0;
						buf[i++]	= pixel;
					}
					else if( (pColor == BAYER_COLOR.BAYER_COLOR_GR) || (pColor == BAYER_COLOR.BAYER_COLOR_GB) )
					{
						buf[i++]	= 0;
						buf[i++]	= pixel;
						buf[i++]	= 0;
					}
					else if(pColor == BAYER_COLOR.BAYER_COLOR_B)
					{
						buf[i++]	= pixel;
						buf[i++]	= 0;
						buf[i++]	= 0;
					}
				}
			}

			BitmapData imageData	= m_BmpBayerArray.LockBits(new Rectangle(0, 0, m_BmpBayerArray.Width, m_BmpBayerArray.Height), ImageLockMode.ReadWrite, m_BmpBayerArray.PixelFormat);			
			for(int y = 0; y < m_RawType.Height; y++)
				System.Runtime.InteropServices.Marshal.Copy(buf, y * m_RawType.Width * 3, imageData.Scan0 + y * imageData.Stride, m_RawType.Width * 3);
			m_BmpBayerArray.UnlockBits(imageData);
        }
        /// <summary>
        /// Writes each raw sample into the three channels of a 48bpp bitmap as two little-endian
        /// bytes each, 6 bytes per pixel; rows are copied at the bitmap's stride.
        /// </summary>
        public void BayerArrayTo16Bitmap()
        {
			int i						= 0;

			// This writes to the same field as BayerArrayToBitmap, so whichever of the two runs
			// last decides the bitmap GetBmpBayerArray returns.
			m_BmpBayerArray	    = new Bitmap(m_RawType.Width, m_RawType.Height, PixelFormat.Format48bppRgb);
			byte[] buf			= new byte[m_BayerArray.Length * 6];
			int pixel			= 0;
            			System.Array.Clear(buf, 0, buf.Length);

			for(int y = 0; y < m_RawType.Height; y++)
			{
				for(int x = 0; x < m_RawType.Width; x++)
				{
					int nImageBufferPos	    = (y * m_RawType.Width) + x;
					
					pixel	                = Convert.ToInt32(m_BayerArray[nImageBufferPos]);
					for(int c = 0; c < 3; c++)
					{
						// Low byte first, then high byte. Samples are copied unscaled, so the same
						// value fills all three channels.
						buf[i++]	            = Convert.ToByte(pixel & 0xFF);
						buf[i++]	            = Convert.ToByte(pixel >> 8);
					}
				}
			}

			BitmapData imageData	        = m_BmpBayerArray.LockBits(new Rectangle(0, 0, m_BmpBayerArray.Width, m_BmpBayerArray.Height), ImageLockMode.ReadWrite, m_BmpBayerArray.PixelFormat);			
            		int size                = Math.Abs(imageData.Stride) * imageData.Height;
			for(int y = 0; y < m_RawType.Height; y++)
				System.Runtime.InteropServices.Marshal.Copy(buf, y * m_RawType.Width * 6, imageData.Scan0 + y * imageData.Stride, m_RawType.Width * 6);
			m_BmpBayerArray.UnlockBits(imageData);
        }
		/// <summary>
		/// Finds the colour site from the parity of x and y within the 2x2 tile that Pattern names.
		/// Pattern values other than the three listed first use the GB layout. For example, in
		/// BAYER_RG, (3, 2) has odd x and even y, so it is GR.
		/// </summary>
		public BAYER_COLOR GetBayerPixelColor(int x, int y)
		{
			BAYER_COLOR color = BAYER_COLOR.BAYER_COLOR_R;

            switch(m_RawType.Pattern)
            {
            case RAW_PATTERN.BAYER_RG:
                if (x % 2 == 0 && y % 2 == 0)       color = BAYER_COLOR.BAYER_COLOR_R;
                else if (x % 2 == 1 && y % 2 == 0)  color = BAYER_COLOR.BAYER_COLOR_GR;
                else if (x % 2 == 0 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_GB;
                else if (x % 2 == 1 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_B;
                break;

            case RAW_PATTERN.BAYER_BG:
                if (x % 2 == 0 && y % 2 == 0)       color = BAYER_COLOR.BAYER_COLOR_B;
                else if (x % 2 == 1 && y % 2 == 0)  color = BAYER_COLOR.BAYER_COLOR_GB;
                else if (x % 2 == 0 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_GR;
                else if (x % 2 == 1 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_R;
                break;

            case RAW_PATTERN.BAYER_GR:
                if (x % 2 == 0 && y % 2 == 0)       color = BAYER_COLOR.BAYER_COLOR_GR;
                else if (x % 2 == 1 && y % 2 == 0)  color = BAYER_COLOR.BAYER_COLOR_R;
                else if (x % 2 == 0 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_B;
                else if (x % 2 == 1 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_GB;
                break;

            case RAW_PATTERN.BAYER_GB:
            default:
                if (x % 2 == 0 && y % 2 == 0)       color = BAYER_COLOR.BAYER_COLOR_GB;
                else if (x % 2 == 1 && y % 2 == 0)  color = BAYER_COLOR.BAYER_COLOR_B;
                else if (x % 2 == 0 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_R;
                else if (x % 2 == 1 && y % 2 == 1)  color = BAYER_COLOR.BAYER_COLOR_GR;
                break;
            }

			return color;
		}

		/// <summary>
		/// The getters return the stored references, so callers share these arrays and bitmaps with
		/// this object and see any later change.
		/// </summary>
		public Bitmap GetBmpRGBArray()
		{
			return m_BmpRGBArray;
		}

		public ushort[,] GetRGBArray()
		{
			return m_RGBArray;
		}

		public Bitmap GetBmpBayerArray()
		{
			return m_BmpBayerArray;
		}

		public ushort[] GetBayerArray()
		{
			return m_BayerArray;
		}
    }
}
