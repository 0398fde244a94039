/*
 * Converts colours between 8-bit sRGB, CIE XYZ, CIE L*a*b* and two YCbCr variants, and measures
 * rectangular regions of bitmaps for shading, gamma, colour-checker, white-balance and histogram
 * analysis. The measuring methods read pixels either through Bitmap.GetPixel or from a byte copy
 * taken under LockBits in 24-bit B, G, R order. They write averages, extremes, deviations,
 * histograms and squared a*b* chroma into caller-supplied or newly allocated result structures.
 * Many of these figures are built on RGB2CIELab and RGB2YCbCr, so changing either converter shifts
 * every statistic derived from them. The remaining methods list files, crop a bitmap, pack pixels
 * into integers, write a two-bytes-per-pixel YCbCr file and generate .vdf job files plus a batch
 * script from a text template.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace GammaFitting
{
    /// <summary>
    /// Holds no instance state: every member is a constant or a static method, so callers pass
    /// bitmaps, rectangles and result arrays in and read results back through ref, out or return
    /// values.
    /// </summary>
    class ImageAnalysis
    {
        /// <summary>
        /// The HIST_* constants lay out the per-channel histogram arrays: GetHistogramInfo
        /// allocates HIST_INFO_NUM (261) floats per channel and counts pixels into bins 0 to 255,
        /// leaving the five slots from index 256 to 260 at zero.
        /// </summary>
        public const int HIST_MEAN_IDX = 256;
        public const int HIST_MAX_IDX = 257;
        public const int HIST_MIN_IDX = 258;
        public const int HIST_STD_IDX = 259;
        public const int HIST_SNR_IDX = 260;
        public const int HIST_INFO_NUM = 261;
        /// <summary>
        /// GetColorCheckerInfo always reads this many rectangles and returns this many entries, so
        /// its roiSelect array must hold at least 24.
        /// </summary>
        public const int COLOR_CHCKER_NUM = 24;
        /// <summary>
        /// GetROIHistogramY refuses any histogram array whose length differs from this value.
        /// </summary>
        public const int GREY_SCALE_LEVEL = 256;

        /// <summary>
        /// Decodes an 8-bit sRGB channel to linear light in 0 to 1, using the straight segment at
        /// or below 0.04045 and the 2.4 power curve above it. For example nColor 10 gives 0.0392 /
        /// 12.92, about 0.0030, and nColor 128 gives ((0.502 + 0.055) / 1.055)^2.4, about 0.216.
        /// </summary>
        public static double XYZ_DeGamma(int nColor)
        {
            double temp = nColor / 255.0;
            double value;

            if (temp <= 0.04045f)
            {
                value = temp / 12.92f;
            }
            else
            {
                value = Math.Pow((temp + 0.055f) / 1.055f, 2.4f);
            }

            return value;
        }

        /// <summary>
        /// Applies the sRGB-to-XYZ matrix directly to raw 0 to 255 channel values, without dividing
        /// by 255 or decoding gamma first, so results stay on a 0 to 255 scale: white (255, 255,
        /// 255) gives Y = 255 and X about 242.4.
        /// </summary>
        public static void RGB2XYZ(int R, int G, int B, ref double X, ref double Y, ref double Z)
        {
            X = R * 0.412453f + G * 0.35758f + B * 0.180423f;
            Y = R * 0.212671f + G * 0.71516f + B * 0.072169f;
            Z = R * 0.019334f + G * 0.119193f + B * 0.950227f;
        }

        /// <summary>
        /// Expects XYZ scaled so that white has Y = 1; it divides by the white point (0.9505, 1.0,
        /// 1.089), applies the cube root above 0.008856 and the straight segment 7.787 * t + 16/116
        /// below it, then forms L, a and b. Y = 1 gives L = 100 and Y = 0 gives L = 0, so output of
        /// RGB2XYZ has to be divided by 255 before it fits this range.
        /// </summary>
        public static void XYZ2CIELab(double X, double Y, double Z, ref double vL, ref double va, ref double vb)
        {
            X /= 0.9505f;
            Y /= 1.0f;
            Z /= 1.089f;

            // The cube-root branch is cast to float, so those results keep only single precision
            // even though the variables are double.
            X = (X > 0.008856452f ? (float)Math.Pow(X, 1.0f / 3.0f) : 7.787037f * X + (0.137931034f));
            Y = (Y > 0.008856452f ? (float)Math.Pow(Y, 1.0f / 3.0f) : 7.787037f * Y + (0.137931034f));
            Z = (Z > 0.008856452f ? (float)Math.Pow(Z, 1.0f / 3.0f) : 7.787037f * Z + (0.137931034f));

            vL = 116.0 * Y - 16.0;
            va = 500.0 * (X - Y);
            vb = 200.0 * (Y - Z);
        }

        /// <summary>
        /// Self-contained sRGB to L*a*b* conversion: channels are scaled to 0 to 1, gamma-decoded,
        /// multiplied by a four-digit sRGB matrix, normalized by the white point and passed through
        /// the Lab curve. Black gives (0, 0, 0) and white gives L = 100 with a = b = 0.
        /// GetHistogramInfo, GetColorCheckerInfo and GetAwbBench call it per pixel or per patch.
        /// </summary>
        public static void RGB2CIELab(int R, int G, int B, ref double vL, ref double va, ref double vb)
        {
            double tempR = (double)R / (double)255.0;
            double tempG = (double)G / (double)255.0;
            double tempB = (double)B / (double)255.0;
            double tempX;
            double tempY;
            double tempZ;

            // Each decoded channel is cast to float before being stored back into the double.
            if (tempR > 0.04045f)
                tempR = (float)Math.Pow((tempR + 0.055e0f) / 1.055e0f, 2.4e0f);
            else
                tempR = tempR / 12.92f;

            if (tempG > 0.04045f)
                tempG = (float)Math.Pow((tempG + 0.055e0f) / 1.055e0f, 2.4e0f);
            else
                tempG = tempG / 12.92f;

            if (tempB > 0.04045f)
                tempB = (float)Math.Pow((tempB + 0.055e0f) / 1.055e0f, 2.4e0f);
            else
                tempB = tempB / 12.92f;

            tempX = tempR * 0.4124f + tempG * 0.3576f + tempB * 0.1805f;
            tempY = tempR * 0.2126f + tempG * 0.7152f + tempB * 0.0722f;
            tempZ = tempR * 0.0193f + tempG * 0.1192f + tempB * 0.9505f;

            // These divisors equal the row sums of the matrix above (0.4124 + 0.3576 + 0.1805 =
            // 0.9505, likewise 1.0 and 1.089), so any grey with R = G = B yields equal normalized
            // X, Y and Z and therefore a = b = 0 up to float rounding.
            tempX /= 0.9505f;
            tempY /= 1.0f;
            tempZ /= 1.089f;

            tempX = (tempX > 0.008856452f ? Math.Pow(tempX, 1.0f / 3.0f) : 7.787037f * tempX + (0.137931034f));
            tempY = (tempY > 0.008856452f ? Math.Pow(tempY, 1.0f / 3.0f) : 7.787037f * tempY + (0.137931034f));
            tempZ = (tempZ > 0.008856452f ? Math.Pow(tempZ, 1.0f / 3.0f) : 7.787037f * tempZ + (0.137931034f));

            vL = 116 * tempY - 16;
            va = 500 * (tempX - tempY);
            vb = 200 * (tempY - tempZ);
        }

        /// <summary>
        /// Inverts L*a*b* to 8-bit sRGB as unrounded doubles: forms the three Lab f-values, undoes
        /// the cube curve, scales by the white (95.047, 100, 108.883), applies the
        /// XYZ-to-linear-sRGB matrix, clips, gamma-encodes and multiplies by 255. L = 100, a = b =
        /// 0 gives linear red 3.2406 * 0.95047 - 1.5372 - 0.4986 * 1.08883, about 1.000, so R is
        /// about 255. RGB2CIELab normalizes Z by 1.089 instead of 1.08883, so a round trip need not
        /// return the exact input.
        /// </summary>
        public static void CIELab2RGB(double vL, double va, double vb, ref double R, ref double G, ref double B)
        {
            // P starts as f(Y), tempX as f(X) = a/500 + f(Y), and tempY as f(Z) = f(Y) - b/200;
            // tempY carries the Z term all the way to the matrix below.
            double P = (vL + 16) / 116;
            double tempX = va / 500 + P;
            double tempY = P - vb / 200;

            // Each f-value is cubed when above 0.008856 and otherwise mapped back through the
            // straight segment, (f - 16/116) / 7.787.
            if(P > 0.008856f)
                P = Math.Pow(P, 3);
            else
                P = (P - 0.13793103f) / 7.787f;

            if (tempX > 0.008856f)
                tempX = Math.Pow(tempX, 3);
            else
                tempX = (tempX - 0.13793103f) / 7.787f;

            if (tempY > 0.008856f)
                tempY = Math.Pow(tempY, 3);
            else
                tempY = (tempY - 0.13793103f) / 7.787f;

            //X = Xwhite * tempX       Xwhite = 95.047
            //Y = Ywhite * P           Ywhite = 100
            //Z = Zwhite * tempY       Zwhite = 108.883
            double X = 95.047f * tempX;
            double Y = 100.0 * P;
            double Z = 108.883f * tempY;

            // Dividing by 100 returns X, Y and Z to the 0 to 1 scale the matrix coefficients
            // expect.
            tempX = X / 100;
            P = Y / 100;
            tempY = Z / 100;

            //R =  3.2406 * X - 1.5372 * Y - 0.4986 * Z
            //G = -0.9689 * X + 1.8758 * Y + 0.0415 * Z
            //B =  0.0557 * X - 0.2040 * Y + 1.0570 * Z
            double linR = tempX * 3.2406f + P * -1.5372f + tempY * -0.4986f;
            double linG = tempX * -0.9689f + P * 1.8758f + tempY * 0.0415f;
            double linB = tempX * 0.0557f + P * -0.2040f + tempY * 1.0570f;


            // Negative linear values, which out-of-gamut Lab inputs produce, are clipped here
            // because Math.Pow with a fractional exponent returns NaN for a negative base.
            if (linR < 0)
                linR = 0;
            if (linG < 0)
                linG = 0;
            if (linB < 0)
                linB = 0;

            // sRGB encoding: times 12.92 at or below 0.0031308, otherwise 1.055 * v^(1/2.4) -
            // 0.055.
            if (linR > 0.0031308f)
                linR = 1.055f * Math.Pow(linR, 1 / 2.4f) - 0.055f;
            else
                linR *= 12.92f;

            if (linG > 0.0031308f)
                linG = 1.055f * Math.Pow(linG, 1 / 2.4f) - 0.055f;
            else
                linG *= 12.92f;

            if (linB > 0.0031308f)
                linB = 1.055f * Math.Pow(linB, 1 / 2.4f) - 0.055f;
            else
                linB *= 12.92f;

            // Only the upper bound needs clamping here, since negatives were clipped before
            // encoding; values are left fractional for the caller to round.
            R = linR * 255;
            G = linG * 255;
            B = linB * 255;

            if(R > 255)
                R = 255;
            if(G > 255)
                G = 255;
            if(B > 255)
                B = 255;
        }

        /// <summary>
        /// Full-range YCbCr with BT.601-style weights; each sum is truncated by the int cast and
        /// then clamped to 0 to 255. White (255, 255, 255) gives Y 255, Cb 127 (127.745 truncated)
        /// and Cr 128, and black gives (0, 128, 128).
        /// </summary>
        public static void RGB2YCbCr(int R, int G, int B, ref int Y, ref int U, ref int V)
        {
            double temp_R = R;
            double temp_G = G;
            double temp_B = B;

            Y = (int)(0.299 * temp_R + 0.587 * temp_G + 0.114 * temp_B);
            U = (int)(-0.169 * temp_R - 0.331 * temp_G + 0.499 * temp_B + 128);
            V = (int)(0.499 * temp_R - 0.418 * temp_G - 0.0803 * temp_B + 128);

            // The clamp keeps every output a valid index into the 256-bin histograms of
            // GetHistogramInfo and GetROIHistogramY and a lossless byte for SaveBitmapToYuv.
            Y = (Y < 0) ? 0 : ((Y > 255) ? 255 : Y);
            U = (U < 0) ? 0 : ((U > 255) ? 255 : U);
            V = (V < 0) ? 0 : ((V > 255) ? 255 : V);
        }

        /// <summary>
        /// Integer studio-range conversion: coefficients are scaled by 256, the +128 rounds before
        /// the shift divides by 256, and offsets of 16 and 128 are added. White gives Y = ((220 *
        /// 255 + 128) &gt;&gt; 8) + 16 = 235 and black gives (16, 128, 128). No clamping is
        /// applied.
        /// </summary>
        public static void RGB2YUV2(int R, int G, int B, ref int Y, ref int U, ref int V)
        {
            Y = (((66 * R + 129 * G + 25 * B + 128) >> 8) + 16);
            U = (((-38 * R - 74 * G + 112 * B + 128) >> 8) + 128);
            V = (((112 * R - 94 * G - 18 * B + 128) >> 8) + 128);
        }

        /// <summary>
        /// Inverse of the full-range conversion in fixed point; dividing the weights by 256 gives
        /// multipliers of about 1.402, 0.340, 0.703 and 1.770, and integer division truncates
        /// toward zero before clamping. White from RGB2YCbCr, (255, 127, 128), becomes u = -1, v =
        /// 0, so r = 255, g = 65367 / 256 = 255 and b = 64827 / 256 = 253.
        /// </summary>
        public static void YCbCr2RGB(int y, int u, int v, ref int r, ref int g, ref int b)
        {
            u -= 128;
            v -= 128;

            r = (256 * y + 359 * v) / 256;
            g = (256 * y - 87 * u - 180 * v) / 256;
            b = (256 * y + 453 * u) / 256;

            r = ((r < 0) ? 0 : ((r > 255) ? 255 : r));
            g = ((g < 0) ? 0 : ((g > 255) ? 255 : g));
            b = ((b < 0) ? 0 : ((b > 255) ? 255 : b));
        }

        /// <summary>
        /// For each rectangle, averages luma and R, G, B through GetPixel into pShdInfo, then
        /// expresses every rectangle as a percentage of the middle one (index Length / 2) in
        /// pNormInfo. Both output arrays need at least rectROI.Length elements, and every rectangle
        /// must lie inside the bitmap because GetPixel throws for outside coordinates. With five
        /// rectangles index 2 is the reference, so a luma average of 80 against a reference of 100
        /// is stored as 80.
        /// </summary>
        public static void GetShadingInfo(Bitmap bmpImage, ref Rectangle[] rectROI, ref YRGB_Color[] pShdInfo, ref YRGB_Color[] pNormInfo)
        {
            float valY, valR, valG, valB;

            for (int r = 0; r < rectROI.Length; r++)
            {
                float avgY = 0, avgR = 0, avgG = 0, avgB = 0;
                int count = 0;

                for (int y = rectROI[r].Y; y < rectROI[r].Y + rectROI[r].Height; y++)
                {
                    for (int x = rectROI[r].X; x < rectROI[r].X + rectROI[r].Width; x++)
                    {
                        Color pixel = bmpImage.GetPixel(x, y);
                        // The weights 76, 151 and 29 sum to 256, so the shift by 8 divides by 256
                        // and white maps to exactly 255.
                        int Y = (76 * pixel.R + 151 * pixel.G + 29 * pixel.B) >> 8;

                        avgY += Y;
                        avgR += pixel.R;
                        avgG += pixel.G;
                        avgB += pixel.B;
                        count++;
                    }
                }

                // An empty rectangle leaves count at 0, and the float division then yields NaN for
                // every average.
                avgY /= count;
                avgR /= count;
                avgG /= count;
                avgB /= count;

                pShdInfo[r].Y = avgY;
                pShdInfo[r].R = avgR;
                pShdInfo[r].G = avgG;
                pShdInfo[r].B = avgB;
            }

            // For an even count the reference is the upper of the two middle rectangles, e.g.
            // index 2 of four; a reference average of zero makes the percentages infinite or NaN.
            valY = pShdInfo[rectROI.Length / 2].Y;
            valR = pShdInfo[rectROI.Length / 2].R;
            valG = pShdInfo[rectROI.Length / 2].G;
            valB = pShdInfo[rectROI.Length / 2].B;

            for (int r = 0; r < rectROI.Length; r++)
            {
                pNormInfo[r].Y = pShdInfo[r].Y * 100 / valY;
                pNormInfo[r].R = pShdInfo[r].R * 100 / valR;
                pNormInfo[r].G = pShdInfo[r].G * 100 / valG;
                pNormInfo[r].B = pShdInfo[r].B * 100 / valB;
            }
        }

        /// <summary>
        /// Gathers statistics for one rectangle in two passes of GetPixel reads. The first pass
        /// fills six 256-bin histograms (Y, Cb, Cr from RGB2YCbCr and raw R, G, B), tracks minimum,
        /// maximum and sum per channel, and accumulates squared chroma a*a + b*b from RGB2CIELab.
        /// The second pass needs the finished means to sum squared deviations. A null bitmap
        /// returns a HistogramInfo with TotalPixels 0 and no histogram arrays allocated.
        /// </summary>
        public static void GetHistogramInfo(ref Bitmap bmpImage, Rectangle roiSelect, out HistogramInfo histInfo)
        {
            const int bytesPerPixel = 3;
            const PixelFormat pixelFormat = PixelFormat.Format24bppRgb;

            int sx, ex;
            int sy, ey;
            int count;
            int r, g, b;

            double avgY = 0.0f, avgCb = 0.0f, avgCr = 0.0f;
            double avgR = 0.0f, avgG = 0.0f, avgB = 0.0f;
            double stdY = 0.0f, stdCb = 0.0f, stdCr = 0.0f;
            double stdR = 0.0f, stdG = 0.0f, stdB = 0.0f;
            double snrY = 0.0f, snrCb = 0.0f, snrCr = 0.0f;
            double snrR = 0.0f, snrG = 0.0f, snrB = 0.0f;
            double maxY, minY;
            double maxCb, minCb;
            double maxCr, minCr;
            double maxR, minR;
            double maxG, minG;
            double maxB, minB;
            // minC starts at 10000, so the reported chroma minimum is never above 10000 even when
            // every pixel exceeds it; maxC starts at 0, which every squared chroma reaches or
            // exceeds.
            double maxC = 0.0f, minC = 10000f;
            double deltaCMean = 0.0f;

            // The out parameter is assigned before the null check so that it is set on every
            // return path.
            histInfo = new HistogramInfo();
            if (bmpImage == null)
            {
                histInfo.TotalPixels = 0;
                return;
            }

            byte[] rgbValues = new byte[bmpImage.Width * bmpImage.Height * bytesPerPixel];

            histInfo.pHistY = new float[HIST_INFO_NUM];
            histInfo.pHistU = new float[HIST_INFO_NUM];
            histInfo.pHistV = new float[HIST_INFO_NUM];
            histInfo.pHistR = new float[HIST_INFO_NUM];
            histInfo.pHistG = new float[HIST_INFO_NUM];
            histInfo.pHistB = new float[HIST_INFO_NUM];
            Array.Clear(histInfo.pHistY, 0, histInfo.pHistY.Length);
            Array.Clear(histInfo.pHistU, 0, histInfo.pHistU.Length);
            Array.Clear(histInfo.pHistV, 0, histInfo.pHistV.Length);
            Array.Clear(histInfo.pHistR, 0, histInfo.pHistR.Length);
            Array.Clear(histInfo.pHistG, 0, histInfo.pHistG.Length);
            Array.Clear(histInfo.pHistB, 0, histInfo.pHistB.Length);

            //Copy the pixel data into the rgbValues array
            Rectangle rectImage = new Rectangle(0, 0, bmpImage.Width, bmpImage.Height);
            // LockBits converts to 24 bits per pixel whatever the source format; UnlockBits sits
            // in finally so the bitmap is released even if the copy throws, before the GetPixel
            // loops below read it.
            BitmapData bmpData = bmpImage.LockBits(rectImage, ImageLockMode.ReadOnly, pixelFormat);
            try
            {
                Marshal.Copy(bmpData.Scan0, rgbValues, 0, rgbValues.Length);
            }
            finally
            {
                bmpImage.UnlockBits(bmpData);
            }

            sx = roiSelect.X;
            ex = roiSelect.X + roiSelect.Width;
            sy = roiSelect.Y;
            ey = roiSelect.Y + roiSelect.Height;

            // count is the rectangle's area, which equals the number of pixels the loops visit; a
            // zero-area rectangle makes every mean and deviation below NaN.
            count = roiSelect.Width * roiSelect.Height;

            // Channel values lie in 0 to 255, so starting each minimum at 255 and each maximum at
            // 0 lets the first pixel set both.
            minY = 255;
            maxY = 0;
            minCb = 255;
            maxCb = 0;
            minCr = 255;
            maxCr = 0;
            minR = 255;
            maxR = 0;
            minG = 255;
            maxG = 0;
            minB = 255;
            maxB = 0;


            for (int y = sy; y < ey; y++)
            {
                for (int x = sx; x < ex; x++)
                {
                    // GetPixel throws for coordinates outside the bitmap, so the rectangle must
                    // lie fully inside it.
                    Color pixel = bmpImage.GetPixel(x, y);
                    r = pixel.R;
                    g = pixel.G;
                    b = pixel.B;

                    double tempL = 0, tempA = 0, tempB = 0;
                    double tempChormaC;

                    int Ycen = 0, Cycen = 0, Cvcen = 0;

                    RGB2CIELab(r, g, b, ref tempL, ref tempA, ref tempB);
                    // The chroma value stays squared, not square-rooted: a neutral grey gives 0
                    // and larger values mean more saturated colour.
                    tempChormaC = Math.Pow(tempA, 2) + Math.Pow(tempB, 2);

                    RGB2YCbCr(r, g, b, ref Ycen, ref Cycen, ref Cvcen);

                    // RGB2YCbCr clamps to 0 to 255, so these indices always fall in the first 256
                    // of the 261 slots.
                    histInfo.pHistY[Ycen]++;
                    histInfo.pHistU[Cycen]++;
                    histInfo.pHistV[Cvcen]++;

                    histInfo.pHistR[r]++;
                    histInfo.pHistG[g]++;
                    histInfo.pHistB[b]++;

                    //Y
                    if (Ycen < minY)
                        minY = Ycen;
                    if (Ycen > maxY)
                        maxY = Ycen;
                    avgY += Ycen;

                    //Cb
                    if (Cycen < minCb)
                        minCb = Cycen;
                    if (Cycen > maxCb)
                        maxCb = Cycen;
                    avgCb += Cycen;

                    //Cr
                    if (Cvcen < minCr)
                        minCr = Cvcen;
                    if (Cvcen > maxCr)
                        maxCr = Cvcen;
                    avgCr += Cvcen;

                    //R
                    if (r < minR)
                        minR = r;
                    if (r > maxR)
                        maxR = r;
                    avgR += r;

                    //G
                    if (g < minG)
                        minG = g;
                    if (g > maxG)
                        maxG = g;
                    avgG += g;

                    //B
                    if (b < minB)
                        minB = b;
                    if (b > maxB)
                        maxB = b;
                    avgB += b;

                    //Lab
                    if (tempChormaC < minC)
                        minC = tempChormaC;
                    if (tempChormaC > maxC)
                        maxC = tempChormaC;
                    deltaCMean += tempChormaC;
                }
            }

            histInfo.TotalPixels = count;
            avgY /= count;
            avgCb /= count;
            avgCr /= count;

            avgR /= count;
            avgG /= count;
            avgB /= count;

            deltaCMean /= count;


            //std

            for (int y = sy; y < ey; y++)
            {
                // The YCbCr values are recomputed here because the first pass keeps no per-pixel
                // results, and the deviations need the final means.
                for (int x = sx; x < ex; x++)
                {
                    Color pixel = bmpImage.GetPixel(x, y);
                    int Ycen = 0, Cycen = 0, Cvcen = 0;

                    RGB2YCbCr(pixel.R, pixel.G, pixel.B, ref Ycen, ref Cycen, ref Cvcen);

                    stdY += ((Ycen - avgY) * (Ycen - avgY));
                    stdCb += ((Cycen - avgCb) * (Cycen - avgCb));
                    stdCr += ((Cvcen - avgCr) * (Cvcen - avgCr));

                    stdR += ((pixel.R - avgR) * (pixel.R - avgR));
                    stdG += ((pixel.G - avgG) * (pixel.G - avgG));
                    stdB += ((pixel.B - avgB) * (pixel.B - avgB));
                }
            }

            // Dividing by count rather than count - 1 gives the population standard deviation.
            stdY = Math.Sqrt(stdY / count);
            stdCb = Math.Sqrt(stdCb / count);
            stdCr = Math.Sqrt(stdCr / count);

            stdR = Math.Sqrt(stdR / count);
            stdG = Math.Sqrt(stdG / count);
            stdB = Math.Sqrt(stdB / count);

            //snr

            snrY = Math.Log10(avgY / stdY);
            // Every SNR here, including snrY above, is log10(mean / std) with no decibel factor:
            // mean 100 and std 10 give 1.0. A flat channel has std 0, giving positive infinity, or
            // NaN when its mean is also 0.
            snrCb = Math.Log10(avgCb / stdCb);
            snrCr = Math.Log10(avgCr / stdCr);

            snrR = Math.Log10(avgR / stdR);
            snrG = Math.Log10(avgG / stdG);
            snrB = Math.Log10(avgB / stdB);

            histInfo.YStatis.Mean = avgY;
            histInfo.YStatis.Max = maxY;
            histInfo.YStatis.Min = minY;
            histInfo.YStatis.Std = stdY;
            histInfo.YStatis.Snr = snrY;

            histInfo.UStatis.Mean = avgCb;
            histInfo.UStatis.Max = maxCb;
            histInfo.UStatis.Min = minCb;
            histInfo.UStatis.Std = stdCb;
            histInfo.UStatis.Snr = snrCb;

            histInfo.VStatis.Mean = avgCr;
            histInfo.VStatis.Max = maxCr;
            histInfo.VStatis.Min = minCr;
            histInfo.VStatis.Std = stdCr;
            histInfo.VStatis.Snr = snrCr;

            histInfo.RStatis.Mean = avgR;
            histInfo.RStatis.Max = maxR;
            histInfo.RStatis.Min = minR;
            histInfo.RStatis.Std = stdR;
            histInfo.RStatis.Snr = snrR;

            histInfo.GStatis.Mean = avgG;
            histInfo.GStatis.Max = maxG;
            histInfo.GStatis.Min = minG;
            histInfo.GStatis.Std = stdG;
            histInfo.GStatis.Snr = snrG;

            histInfo.BStatis.Mean = avgB;
            histInfo.BStatis.Max = maxB;
            histInfo.BStatis.Min = minB;
            histInfo.BStatis.Std = stdB;
            histInfo.BStatis.Snr = snrB;

            // The deltaC fields receive the extremes and mean in the same squared-chroma units as
            // tempChormaC.
            histInfo.deltaCMax = maxC;
            histInfo.deltaCMin = minC;
            histInfo.deltaCMean = deltaCMean;
        }
        /// <summary>
        /// Copy the pixel data of bitmap to byte array
        /// </summary>
        /// <param name="bmpImage"></param>
        /// <param name="rgbArray"></param>
        private static void BmpToRgbArray(ref Bitmap bmpImage, out byte[] rgbArray)
        {
            int bytesPerPixel = 3;
            PixelFormat pixelFormat = PixelFormat.Format24bppRgb;

            // Produces a packed copy in B, G, R byte order where pixel (x, y) starts at (y * Width
            // + x) * 3, the layout GetAwbBench and SaveBitmapToYuv index. For a bitmap 3 pixels
            // wide each array row is 9 bytes while Stride is 12, so the per-row copy drops the 3
            // padding bytes.
            BitmapData bmpData = bmpImage.LockBits(new Rectangle(0, 0, bmpImage.Width, bmpImage.Height),
                                 ImageLockMode.ReadOnly, pixelFormat);
            try
            {
                //Copy the pixel data into the rgbValues array
                rgbArray = new byte[bmpImage.Width * bmpImage.Height * bytesPerPixel];
                // Rows are Stride bytes apart in the bitmap and packed at Width*3 in the array.
                for (int row = 0; row < bmpImage.Height; row++)
                {
                    Marshal.Copy(bmpData.Scan0 + row * bmpData.Stride, rgbArray, row * bmpImage.Width * bytesPerPixel, bmpImage.Width * bytesPerPixel);
                }
            }
            catch
            {
                // Any exception during allocation or copying yields a null array instead of
                // propagating; UnlockBits still runs in finally.
                rgbArray = null;
            }
            finally
            {
                bmpImage.UnlockBits(bmpData);
            }
        }
        /*****************************************************************************

            Name: GetROIHistogramY
            Description: Support calculation of only 256 levels now

         *****************************************************************************/
        public static void GetROIHistogramY (ref Bitmap bmpImage, ref Rectangle[] roiSelect, ref ImHistogram histData)
        {
            int sx, ex;
            int sy, ey;
            int r, g, b;
            const PixelFormat pixelFormat = PixelFormat.Format24bppRgb;
            const int bytesPerPixel = 3;

            double avgY = 0.0f, avgU = 0.0f, avgV = 0.0f;
            double maxY = 0, minY = 255;
            double maxU = 0, minU = 255;
            double maxV = 0, minV = 255;

            byte[] rgbValues;
            int index = 0;
            int stride = 0;

            // Requires a non-null pHistArray of exactly 256 entries plus a rectangle array and a
            // bitmap; otherwise TotalPixels is set to 0 and the method returns at once.
            if (histData.pHistArray.Length != GREY_SCALE_LEVEL || roiSelect == null || bmpImage == null)
            {
                histData.TotalPixels = 0;
                return;
            }

            rgbValues = new byte[bmpImage.Width * bmpImage.Height * bytesPerPixel];
            Array.Clear(histData.pHistArray, 0, histData.pHistArray.Length);

            //Copy the pixel data into the rgbValues array
            Rectangle rectImage = new Rectangle(0, 0, bmpImage.Width, bmpImage.Height);
            BitmapData bmpData = bmpImage.LockBits(rectImage, ImageLockMode.ReadOnly, pixelFormat);
            try
            {
                // Rows are Stride bytes apart, padded to a multiple of 4.
                stride = bmpData.Stride;
                // This buffer, sized Stride * Height, replaces the one allocated above, so the
                // whole padded image is present and y * stride + x * 3 addresses any pixel.
                rgbValues = new byte[stride * bmpImage.Height];
                Marshal.Copy(bmpData.Scan0, rgbValues, 0, rgbValues.Length);
            }
            catch
            {
                // A failed allocation or copy also leaves TotalPixels 0; the finally block still
                // unlocks the bitmap before the return completes.
                histData.TotalPixels = 0;
                return;
            }
            finally
            {
                bmpImage.UnlockBits(bmpData);
            }
	
            index = 0;
            histData.TotalPixels = 0;

            // All rectangles feed one shared histogram and TotalPixels sums their areas, so
            // overlapping rectangles count shared pixels twice; two 10 by 10 rectangles give
            // TotalPixels 200.
            for (int i = 0; i < roiSelect.Length; i++)
            {
                sx = roiSelect[i].X;
                ex = roiSelect[i].X + roiSelect[i].Width;
                sy = roiSelect[i].Y;
                ey = roiSelect[i].Y + roiSelect[i].Height;

                histData.TotalPixels += roiSelect[i].Width * roiSelect[i].Height;

                for (int y = sy; y < ey; y++)
                {
                    for (int x = sx; x < ex; x++)
                    {
                        // Bytes are stored B,G,R in Format24bppRgb, hence the reversed offsets.
                        index = y * stride + x * bytesPerPixel;

                        r = rgbValues[index + 2];  //R
                        g = rgbValues[index + 1];  //G
                        b = rgbValues[index]; // b

                        int Y = 0, U = 0, V = 0;
                        RGB2YCbCr(r, g, b, ref Y, ref U, ref V);

                        // Only the luma value from RGB2YCbCr is binned; its clamp to 0 to 255
                        // matches the required 256-entry array.
                        histData.pHistArray[Y]++;

                        //Y
                        if (r < minY)
                            minY = r;
                        if (r > maxY)
                            maxY = r;
                        avgY += r;

                        //Cb
                        if (g < minU)
                            minU = g;
                        if (g > maxU)
                            maxU = g;
                        avgU += g;

                        //Cr
                        if (b < minV)
                            minV = b;
                        if (b > maxV)
                            maxV = b;
                        avgV += b;
                    }
                }
            }

            avgY /= histData.TotalPixels;
            avgU /= histData.TotalPixels;
            avgV /= histData.TotalPixels;

            return;
        }
        /*****************************************************************************

            Name: GetColorCheckerInfo
            Description: Calculate information of color cheker

         *****************************************************************************/

        public static void GetColorCheckerInfo(ref Bitmap bmpImage, Rectangle[] roiSelect, out CC_INFO[] ccInfo)
        {
            // Measures the 24 colour-checker patches: a first pass averages luma and R, G, B per
            // patch with GetPixel and converts the averages to L*a*b*, and a second pass uses
            // those stored averages to compute per-patch standard deviations. Every rectangle must
            // lie inside the bitmap, and an empty rectangle yields NaN averages.
            double valA = 0, valB = 0, valC = 0;

            // A fresh array is allocated on every call, so nothing from the caller's previous
            // ccInfo carries over.
            ccInfo = new CC_INFO[COLOR_CHCKER_NUM];

            for (int j = 0; j < COLOR_CHCKER_NUM; j++)
            {
                float avgY = 0, avgR = 0, avgG = 0, avgB = 0;
                int count = 0;

                for (int y = roiSelect[j].Y; y < roiSelect[j].Y + roiSelect[j].Height; y++)
                {
                    for (int x = roiSelect[j].X; x < roiSelect[j].X + roiSelect[j].Width; x++)
                    {
                        Color pixel = bmpImage.GetPixel(x, y);
                        int Y = (76 * pixel.R + 151 * pixel.G + 29 * pixel.B) >> 8;

                        avgY += Y;
                        avgR += pixel.R;
                        avgG += pixel.G;
                        avgB += pixel.B;
                        count++;
                    }
                }

                avgY /= count;
                avgR /= count;
                avgG /= count;
                avgB /= count;

                ccInfo[j].Y = avgY;
                ccInfo[j].R = avgR;
                ccInfo[j].G = avgG;
                ccInfo[j].B = avgB;

                // The float averages are truncated by the int casts before conversion, e.g. avgR
                // 200.9 becomes 200; valA, valB and valC receive L, a and b in that order.
                RGB2CIELab((int)avgR, (int)avgG, (int)avgB, ref valA, ref valB, ref valC);

                ccInfo[j].L = valA;
                ccInfo[j].a = valB;
                ccInfo[j].b = valC;

            }

            //std
            for (int j = 0; j < COLOR_CHCKER_NUM; j++)
            {
                // Deviations are summed in float against the means stored by the first pass and
                // divided by count, giving the population standard deviation.
                float stdY = 0, stdR = 0, stdG = 0, stdB = 0;
                int count = 0;

                for (int y = roiSelect[j].Y; y < roiSelect[j].Y + roiSelect[j].Height; y++)
                {
                    for (int x = roiSelect[j].X; x < roiSelect[j].X + roiSelect[j].Width; x++)
                    {
                        Color pixel = bmpImage.GetPixel(x, y);
                        int Y = (76 * pixel.R + 151 * pixel.G + 29 * pixel.B) >> 8;

                        stdY += ((ccInfo[j].Y - Y) * (ccInfo[j].Y - Y));
                        stdR += ((ccInfo[j].R - pixel.R) * (ccInfo[j].R - pixel.R));
                        stdG += ((ccInfo[j].G - pixel.G) * (ccInfo[j].G - pixel.G));
                        stdB += ((ccInfo[j].B - pixel.B) * (ccInfo[j].B - pixel.B));

                        count++;
                    }
                }
                ccInfo[j].Ystd = (float)Math.Sqrt(stdY / count);
                ccInfo[j].Rstd = (float)Math.Sqrt(stdR / count);
                ccInfo[j].Gstd = (float)Math.Sqrt(stdG / count);
                ccInfo[j].Bstd = (float)Math.Sqrt(stdB / count);
            }
        }
        /*****************************************************************************

            Name: GetAwbBench
            Description: Get information of average pixel

         *****************************************************************************/
        public static void GetAwbBench(ref Bitmap bmpImage, Rectangle[] roiSelect, out ImAwbBench[] pBenchInfo)
        {
            // Summarizes the first six rectangles for white-balance checks: for each it averages
            // R, G and B from the packed copy made by BmpToRgbArray and records the minimum,
            // maximum and mean of squared chroma a*a + b*b from RGB2CIELab. A null bitmap, null
            // rectangle array or failed copy sets pBenchInfo to null.
            byte[] rgbValues;
            int index = 0;
            int roiIndex = 0;
            const int bytesPerPixel = 3;

            double fPixelMean;

            if (bmpImage == null || roiSelect == null)
            {
                pBenchInfo = null;
                return;
            }

            // Reading from a packed copy avoids one GetPixel call per pixel; the index below
            // depends on its rows being exactly Width * 3 bytes apart.
            BmpToRgbArray(ref bmpImage, out rgbValues);

            if(rgbValues == null)
            {
                pBenchInfo = null;
                return;
            }

            // Always six entries, whatever roiSelect holds, so roiSelect needs at least six
            // rectangles.
            pBenchInfo = new ImAwbBench[6];

            for (int j = 0; j < 6; j++)
            {
                // minC starts at 10001, so the reported minimum never exceeds 10001.
                double minC = 10001, maxC = 0;
                double deltaCMean = 0.0f;
                double avgR = 0.0f, avgG = 0.0f, avgB = 0.0f;
                int totalPixels = 0;
                roiIndex = j;

                for (int y = roiSelect[roiIndex].Y; y < roiSelect[roiIndex].Y + roiSelect[roiIndex].Height; y++)
                {
                    for (int x = roiSelect[roiIndex].X; x < roiSelect[roiIndex].X + roiSelect[roiIndex].Width; x++)
                    {
                        int r0, g0, b0;
                        double valL = 0, valA = 0, valB = 0;

                        // Bytes are B, G, R per pixel, so offset 2 is red and offset 0 is blue.
                        index = (y * bmpImage.Width + x) * bytesPerPixel;

                        r0 = rgbValues[index + 2];  //R
                        g0 = rgbValues[index + 1];  //G
                        b0 = rgbValues[index]; // b

                        RGB2CIELab(r0, g0, b0, ref valL, ref valA, ref valB);
                        fPixelMean = Math.Pow(valA, 2) + Math.Pow(valB, 2);

                        avgR += r0;
                        avgG += g0;
                        avgB += b0;

                        if (fPixelMean < minC)
                            minC = fPixelMean;
                        if (fPixelMean > maxC)
                            maxC = fPixelMean;

                        deltaCMean += fPixelMean;
                        totalPixels++;
                    }
                }

                // An empty rectangle leaves totalPixels at 0, making every average NaN.
                deltaCMean /= totalPixels;
                avgR /= totalPixels;
                avgG /= totalPixels;
                avgB /= totalPixels;

                pBenchInfo[j].AvgR = avgR;
                pBenchInfo[j].AvgG = avgG;
                pBenchInfo[j].AvgB = avgB;

                pBenchInfo[j].DeltaCMax = maxC;
                pBenchInfo[j].DeltaCMin = minC;
                pBenchInfo[j].DeltaCMean = deltaCMean;
            }
        }
        /*****************************************************************************

            Name: GetGammaInfo
            Description: Calculate information of gamma

         *****************************************************************************/
        public static void GetGammaInfo(Bitmap bmpImage, ref Rectangle[] rectROI, ref YRGB_Color[] pGammaInfo)
        {
            // Averages luma and R, G, B in each rectangle the same way GetShadingInfo does,
            // writing into pGammaInfo, which needs at least rectROI.Length elements.
            for (int r = 0; r < rectROI.Length; r++)
            {
                float avgY = 0, avgR = 0, avgG = 0, avgB = 0;
                int count = 0;

                for (int y = rectROI[r].Y; y < rectROI[r].Y + rectROI[r].Height; y++)
                {
                    for (int x = rectROI[r].X; x < rectROI[r].X + rectROI[r].Width; x++)
                    {
                        Color pixel = bmpImage.GetPixel(x, y);
                        int Y = (76 * pixel.R + 151 * pixel.G + 29 * pixel.B) >> 8;

                        avgY += Y;
                        avgR += pixel.R;
                        avgG += pixel.G;
                        avgB += pixel.B;
                        count++;
                    }
                }

                avgY /= count;
                avgR /= count;
                avgG /= count;
                avgB /= count;

                pGammaInfo[r].Y = avgY;
                pGammaInfo[r].R = avgR;
                pGammaInfo[r].G = avgG;
                pGammaInfo[r].B = avgB;
            }

            // Only the first and last rectangles are compared; if the first is brighter the whole
            // pGammaInfo array is reversed, so patches measured at luma 200, 120 and 40 come out
            // as 40, 120, 200. If pGammaInfo is longer than rectROI, the reversal moves the filled
            // entries to its end.
            if (pGammaInfo[0].Y > pGammaInfo[rectROI.Length - 1].Y)
                Array.Reverse(pGammaInfo);
        }

        /// <summary>
        /// Appends the trimmed full paths of files in dirTarget matching searchFile, top level
        /// only; the list is not cleared, so repeated calls accumulate entries.
        /// </summary>
        public static void ListFilesInFolder(ref List<string> fileList, string dirTarget, string searchFile)
        {
            string[] sFilePath = Directory.GetFiles(dirTarget, searchFile); // search flie path and extension
            var length = Convert.ToInt32(sFilePath.Length);
            for (int i = 0; i < length; i++)
            {
                FileInfo fi = new FileInfo(sFilePath[i]);
                // full File name extension
                fileList.Add(sFilePath[i].Trim());
            } // end for
        }
        /// <summary>
        /// Returns null for a zero width or height; otherwise draws the given pixel rectangle of
        /// source at the origin of a new bitmap of the rectangle's size.
        /// </summary>
        public static Bitmap CropImage(Bitmap source, Rectangle section)
        {
            if (section.Width == 0 || section.Height == 0)
                return null;

            // An empty bitmap which will hold the cropped image
            Bitmap bmp = new Bitmap(section.Width, section.Height);

            Graphics g = Graphics.FromImage(bmp);

            // Draw the given area (section) of the source image
            // at location 0,0 on the empty bitmap (bmp)
            g.DrawImage(source, 0, 0, section, GraphicsUnit.Pixel);

            return bmp;
        }

        /// <summary>
        /// Packs each pixel as red &lt;&lt; 16 | green &lt;&lt; 8 | blue into rgbArray at row *
        /// Width + col, so rgbArray needs at least Width * Height entries; R 0x12, G 0x34, B 0x56
        /// becomes 0x123456 with the top byte zero.
        /// </summary>
        public static void GetRGB(Bitmap bmpImage, int[] rgbArray)
        {
            if (bmpImage == null)
                throw new ArgumentNullException("image");
            if (rgbArray == null)
                throw new ArgumentNullException("rgbArray");

            //Copy the pixel data into the rgbValues array
            BitmapData bmpData = bmpImage.LockBits(new Rectangle(0, 0, bmpImage.Width, bmpImage.Height),
                                     ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

            try
            {
                // One Stride-sized buffer is reused for every row, so padding bytes are copied but
                // never read.
                byte[] bmpBuf = new byte[bmpData.Stride];
                for (int row = 0; row < bmpData.Height; row++)
                {
                    Marshal.Copy(bmpData.Scan0 + (row * bmpData.Stride), bmpBuf, 0, bmpData.Stride);
                    for (int col = 0; col < bmpData.Width; col++)
                    {
                        // Bytes are B, G, R within each 3-byte pixel, so offset 2 supplies the red
                        // byte.
                        rgbArray[row * bmpImage.Width + col] = (bmpBuf[(col * 3) + 2] << 16)
                            + (bmpBuf[(col * 3) + 1] << 8)
                            + (bmpBuf[(col * 3) + 0]);
                    }

                }

            }
            finally
            {
                bmpImage.UnlockBits(bmpData);
            }
        }

        /// <summary>
        /// Writes the bitmap as raw packed YCbCr from RGB2YCbCr and returns an empty string on
        /// success or a message on failure. An empty file name or null bitmap returns "No data to
        /// save!" before anything is written.
        /// </summary>
        public static string SaveBitmapToYuv(ref Bitmap bmpImage, string strFileName)
        {
            int R1, R2, G1, G2, B1, B2;
            int Y00 = 0, Cu00 = 0, Cv00 = 0, Y02 = 0, Cu02 = 0, Cv02 = 0;
            const int bytesPerPixel = 3;

            byte[] rgbValues;
            byte[] yuvValues;

            int index = 0;
            int idx = 0;

            string sMsg = "";
            if (strFileName == "" || bmpImage == null)
                return "No data to save!";

            // Size is pixel pairs per row times 4 times the height: width 5 gives 3 pairs, so 12
            // bytes per row.
            yuvValues = new byte[((bmpImage.Width + 1) / 2) * 4 * bmpImage.Height];

            //Copy the pixel data into the rgbValues array, rows packed at Width*3
            BmpToRgbArray(ref bmpImage, out rgbValues);

            index = 0;
            idx = 0;
            for (int y = 0; y < bmpImage.Height; y++)
            {
                // Two pixels are consumed per step; with an odd width the last pixel of a row is
                // paired with itself. Each pair yields 4 bytes: Y0, Cb0, Y1, Cr0, so the output
                // is 2 bytes per pixel. Only the first pixel's chroma is kept.
                for (int x = 0; x < bmpImage.Width; x += 2)
                {
                    index = (y * bmpImage.Width + x) * bytesPerPixel;

                    R1 = rgbValues[index + 2];  //R
                    G1 = rgbValues[index + 1];  //G
                    B1 = rgbValues[index]; // b

                    if (x + 1 < bmpImage.Width)
                        index += bytesPerPixel;
                    R2 = rgbValues[index + 2];  //R
                    G2 = rgbValues[index + 1];  //G
                    B2 = rgbValues[index]; // b

                    RGB2YCbCr(R1, G1, B1, ref Y00, ref Cu00, ref Cv00);
                    RGB2YCbCr(R2, G2, B2, ref Y02, ref Cu02, ref Cv02);


                    yuvValues[idx] = (byte)Y00;
                    yuvValues[idx + 1] = (byte)Cu00;
                    yuvValues[idx + 2] = (byte)Y02;
                    yuvValues[idx + 3] = (byte)Cv00;
                    idx += 4;
                }
            }

            try
            {
                // FileMode.Create replaces any existing file. Failures opening or writing are
                // caught and returned as "Save error!" plus the exception text, while errors in
                // the conversion above lie outside the try and propagate to the caller.
                using (FileStream stream = File.Open(strFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        writer.Write(yuvValues);
                    }
                }
            }
            catch (Exception Ex)
            {
                sMsg = "Save error!" + Environment.NewLine + Ex.ToString();
            }

            return sMsg;
        }

        /// <summary>
        /// Same as ListFilesInFolder with the pattern fixed to *.raw; CreateCmodelVdfFiles builds
        /// its job list from it.
        /// </summary>
        public static void ListFiles(ref List<string> fileList, string dirTarget)
        {
            string[] sFilePath = Directory.GetFiles(dirTarget, "*.raw"); // search flie path and extension
            var length = Convert.ToInt32(sFilePath.Length);
            for (int i = 0; i < length; i++)
            {
                FileInfo fi = new FileInfo(sFilePath[i]);
                // full File name extension
                fileList.Add(sFilePath[i].Trim());
            } // end for
        }

        /// <summary>
        /// Generates one .vdf job file beside each .raw file in strFolder by copying a template and
        /// rewriting three key lines, then writes scenego.bat listing every job and refills
        /// lightList with the job paths. Each .raw file name must end in an underscore followed by
        /// a number, which becomes the job's start index.
        /// </summary>
        public static void CreateCmodelVdfFiles (string strTemplate, string strFolder, ref List<string> lightList)
        {
            List<string> sRawFiles = new List<string>();
            List<string> sTemplate = new List<string>();
            string sSrcTarget="", sDstTarget="", sStartTarget="", sTarget, sLine;
            int idxTerm1 = 0, idxTerm2 = 0, idxTerm3 = 0;
            UInt32 idxStart = 0;
            const string sBinExt = "vdf";

            ListFiles(ref sRawFiles, strFolder);

            using (FileStream fileSrc = File.Open(strTemplate, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader reader = new StreamReader(fileSrc))
                {
                    // The whole template is held in memory so it can be replayed once per .raw
                    // file.
                    while (!reader.EndOfStream)
                        sTemplate.Add(reader.ReadLine());
                }
            }

            sSrcTarget = "";
            sDstTarget = "";
            sStartTarget = "";
            // Only the first ten template lines are searched, so the template must have at least
            // ten lines or indexing throws; if a key occurs more than once among them, its last
            // line wins. The text before the first '=' is kept and "= " appended.
            for (int i=0; i<10; i++)
            {
                if (sTemplate[i].Contains("SRCFilename"))
                {
                    sSrcTarget = sTemplate[i].Split('=')[0] + "= ";
                    idxTerm1 = i;
                }
                if (sTemplate[i].Contains("DSTPath"))
                {
                    sDstTarget = sTemplate[i].Split('=')[0] + "= ";
                    idxTerm2 = i;
                }
                if (sTemplate[i].Contains("StartIdx"))
                {
                    sStartTarget = sTemplate[i].Split('=')[0] + "= ";
                    idxTerm3 = i;
                }
            }

            // If any of the three keys is missing, the method returns before writing any file and
            // leaves lightList untouched.
            if (sSrcTarget.Equals("") || sDstTarget.Equals("") || sStartTarget.Equals(""))
                return;

            foreach (string sPath in sRawFiles)
            {
                sTarget = Path.ChangeExtension(sPath, sBinExt);
                string[] sTemp = Path.GetFileNameWithoutExtension(sTarget).Split('_');
                // The last underscore-separated part of the name is parsed as the start index; a
                // non-numeric part throws FormatException, leaving earlier .vdf files already
                // written.
                idxStart = Convert.ToUInt32(sTemp[sTemp.Length - 1]);

                using (FileStream fileSrc = File.Open(sTarget, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter writer = new StreamWriter(fileSrc))
                    {
                        for (int i = 0; i < sTemplate.Count; i++)
                        {
                            // If two keys share one line, only the first matching branch (source,
                            // then destination, then start index) is written for that line.
                            if(i == idxTerm1)
                            {
                                // The source value drops the suffix built from the index padded to
                                // four digits: folder\scene_0012.raw gives index 12 and the quoted
                                // value folder\scene. With a suffix like _12, padding produces
                                // _0012, nothing is replaced, and the full .vdf path is written.
                                sLine = sSrcTarget + "\"" + sTarget.Replace("_" + idxStart.ToString("D4") + "." + sBinExt, "") + "\"";
                                writer.WriteLine(sLine);
                            }
                            else if (i == idxTerm2)
                            {
                                // The destination is always the Scene_Output folder inside
                                // strFolder.
                                sLine = sDstTarget + "\"" + strFolder + "\\Scene_Output\"";
                                writer.WriteLine(sLine);
                            }
                            else if (i == idxTerm3)
                            {
                                sLine = sStartTarget + idxStart;
                                writer.WriteLine(sLine);
                            }
                            else
                                writer.WriteLine(sTemplate[i]);
                        }
                    }
                }
            }

            // create bat
            sTarget = strFolder + "\\scenego.bat";

            // scenego.bat is overwritten on each call and gets one DS_2D line per .vdf, in the
            // order ListFiles returned the .raw files.
            using (FileStream fileSrc = File.Open(sTarget, FileMode.Create, FileAccess.ReadWrite))
            {
                using (StreamWriter writer = new StreamWriter(fileSrc))
                {
                    foreach (string sPath in sRawFiles)
                    {
                        sLine = "DS_2D \"" + Path.ChangeExtension(sPath, sBinExt) + "\"";
                        writer.WriteLine(sLine);
                    }
                }
            }

            // lightList is cleared and refilled with the same .vdf paths in the same order as the
            // batch file.
            lightList.Clear();
            foreach (string sPath in sRawFiles)
            {
                lightList.Add(Path.ChangeExtension(sPath, sBinExt));
            }
        }
    }
}
