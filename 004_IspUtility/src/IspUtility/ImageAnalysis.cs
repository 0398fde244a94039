/*
 * Measures the average color of rectangular regions of a bitmap, such as the patches of a color
 * checker chart, and converts those averages to CIE Lab, optionally after passing each channel
 * through a lookup table. Callers first store a bitmap with SetImageData and the regions with
 * SetSelectRectangle. The Get methods then read the pixels of each region and average them, one
 * result per region. GetColorLabWithGamma also needs SetGammaRGB to have stored three tables,
 * which RgbApplyGamma indexes with the truncated averages. Static helpers convert between sRGB,
 * Lab and HSV, and GetGammaWithOB builds a linear lookup curve that subtracts a black level
 * offset.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace IspUtility
{
    /// <summary>
    /// Holds one bitmap, one set of regions and one set of gamma tables at a time; each setter
    /// replaces what was stored before, and every Get method reads whatever was set last.
    /// </summary>
    class ImageAnalysis
    {
        #region CCM模块-辅助测试使用

        /// <summary>
        /// Null until SetGammaRGB stores tables; RgbApplyGamma indexes them by the integer part of
        /// a channel average, and GetColorLabWithGamma divides by each table's largest entry.
        /// </summary>
        private int[] m_pGammaR = null;                                            // gamma后红通道色卡RGB均值
        private int[] m_pGammaG = null;                                            // gamma后绿通道色卡RGB均值
        private int[] m_pGammaB = null;                                            // gamma后蓝通道色卡RGB均值

        /********************************************************
        * 名    称：SetGammaRGB                    
        * 功    能：设置gamma值
        * 入口参数：pGmaR-红通道Gamma值数组;pGmaG-绿通道Gamma值数组;pGmaB-蓝通道Gamma值数组
        * 出口参数：无
        * 说    明：无
        * *******************************************************/
        public void SetGammaRGB(int[] pGmaR, int[] pGmaG, int[] pGmaB)
        {
            // All three tables must be non-null; if any is null, the stored tables are left as
            // they were.
            if (pGmaR != null && pGmaG != null && pGmaB != null)
            {
                m_pGammaR = new int[pGmaR.Length];
                m_pGammaG = new int[pGmaG.Length];
                m_pGammaB = new int[pGmaB.Length];
                // The new arrays are allocated before this length check, so when the three lengths
                // differ the stored tables become zero-filled arrays of the input lengths.
                if (m_pGammaR.Length == m_pGammaG.Length && m_pGammaG.Length == m_pGammaB.Length)
                {
                    // Copied element by element, so later edits to the caller's arrays do not
                    // reach the stored tables.
                    for (int i = 0; i < m_pGammaR.Length; i++)
                    {
                        m_pGammaR[i] = pGmaR[i];
                        m_pGammaG[i] = pGmaG[i];
                        m_pGammaB[i] = pGmaB[i];
                    }
                }
            }
        }

        /********************************************************
        * 名    称：SetImageData                    
        * 功    能：设置图像数据
        * 入口参数：bmpImage-位图
        * 出口参数：无
        * 说    明：无
        * *******************************************************/
        public void SetImageData(Bitmap bmpImage)
        {
            // Only the reference is kept, so the bitmap must stay undisposed until the region
            // averages have been read through GetPixel.
            m_SelectImage = bmpImage;
        }

        /********************************************************
        * 名    称：SetSelectRectangle
        * 功    能：把输入区域赋值给ROI区域
        * 入口参数：pRecInput-输入区域
        * 出口参数：true或false-输入区域是否有效
        * 说    明：无
        * *******************************************************/
        public bool SetSelectRectangle(Rectangle[] pRecInput)
        {
            bool bOK = true;
            // A null input returns false and keeps the previous regions.
            if (pRecInput != null)
            {
                // Rectangle is a value type, so this copy is independent of the caller's array;
                // the number of regions here fixes the length of every later result array.
                m_rectSelect = new Rectangle[pRecInput.Length];
                for (int i = 0; i < pRecInput.Length; i++)
                {
                    m_rectSelect[i] = pRecInput[i];
                }
            }
            else
            {
                bOK = false;
            }

            return bOK;
        }

        /********************************************************
        * 名    称：GetSelectRectRGB
        * 功    能：获取ROI区域的RGB均值数据
        * 入口参数：无
        * 出口参数：rgbData-返回给客户端的RGB数据
        * 说    明：无
        * *******************************************************/
        public void GetSelectRectRGB(out RGBColor[] rgbData)
        {
            // One result per stored region; SetImageData must have been called first, because
            // every pixel is read from the stored bitmap.
            rgbData = new RGBColor[m_rectSelect.Length];
            for (int j = 0; j < rgbData.Length; j++)
            {
                double Sum_R = 0;
                double Sum_G = 0;
                double Sum_B = 0;
                int n = 0;
                // Rows run from Y up to but not including Y + Height, and columns likewise from X.
                // Every pixel of every region must lie inside the bitmap, or GetPixel throws.
                for (int i = m_rectSelect[j].Y; i < m_rectSelect[j].Y + m_rectSelect[j].Height; i++)
                {
                    for (int k = m_rectSelect[j].X; k < m_rectSelect[j].X + m_rectSelect[j].Width; k++)
                    {
                        Color color = this.m_SelectImage.GetPixel(k, i);
                        Sum_R += color.R;
                        Sum_G += color.G;
                        Sum_B += color.B;
                        n++;
                    }
                }
                // n equals Width × Height. For example, a 2×2 region with red values 10, 20, 30
                // and 40 averages to 25. For a region with zero area, n is 0 and the double
                // division gives NaN.
                Sum_R /= n;
                Sum_G /= n;
                Sum_B /= n;
                rgbData[j] = new RGBColor(Sum_R, Sum_G, Sum_B);
            }
        }

        /********************************************************
        * 名    称：GetColorMatrixLab
        * 功    能：把RGB数据转换为Lab数据
        * 入口参数：rgbData-RGB数据
        * 出口参数：labData-Lab数据
        * 说    明：无
        * *******************************************************/
        public void GetColorMatrixLab(RGBColor[] rgbData, LabColor[] labData)
        {
            // labData must already hold at least rgbData.Length entries; its fields are
            // overwritten in place and no new array is returned.
            for (int i = 0; i < rgbData.Length; i++)
            {
                double L = 0, a = 0, b = 0;
                RGB2CIELab(rgbData[i].R, rgbData[i].G, rgbData[i].B, ref L, ref a, ref b);
                labData[i].L = L;
                labData[i].a = a;
                labData[i].b = b;
            }
        }

        /********************************************************
        * 名    称：GetColorMatrixInfo
        * 功    能：获取色卡矩阵的RGB和Lab数据
        * 入口参数：无
        * 出口参数：rgbData-RGB;labData-Lab数据
        * 说    明：无
        * *******************************************************/
        public void GetColorMatrixInfo(out RGBColor[] rgbData, out LabColor[] labData)
        {
            // Output lengths come from the stored 18-entry arrays; the loop is bounded by the RGB
            // length, so the Lab array must be at least as long.
            rgbData = new RGBColor[this.m_SelectRgb.Length];
            labData = new LabColor[this.m_SelectLab.Length];
            for (int i = 0; i < this.m_SelectRgb.Length; i++)
            {
                // New objects are built, so the caller cannot change the stored entries through
                // the returned arrays.
                rgbData[i] = new RGBColor(this.m_SelectRgb[i].R, this.m_SelectRgb[i].G, this.m_SelectRgb[i].B);
                labData[i] = new LabColor(this.m_SelectLab[i].L, this.m_SelectLab[i].a, this.m_SelectLab[i].b);
            }
        }

        /********************************************************
        * 名    称：GetSelectRectInfo
        * 功    能：获取ROI区域的RGB，Lab均值数据
        * 入口参数：无
        * 出口参数：rgbData-RGB数据;labData-Lab数据
        * 说    明：无
        * *******************************************************/
        public void GetSelectRectInfo(out RGBColor[] rgbData, out LabColor[] labData)
        {
            rgbData = new RGBColor[this.m_rectSelect.Length];
            // The array created on the line above is replaced by the one GetSelectRectRGB
            // allocates.
            GetSelectRectRGB(out rgbData);
            if (rgbData != null)
            {
                labData = new LabColor[rgbData.Length];
                for (int i = 0; i < rgbData.Length; i++)
                {
                    double L = 0, a = 0, b = 0;
                    RGB2CIELab(rgbData[i].R, rgbData[i].G, rgbData[i].B, ref L, ref a, ref b);
                    labData[i] = new LabColor(L, a, b);
                }
            }
            else
            {
                labData = null;
            }
        }

        /********************************************************
        * 名    称：GetRGB2LabInfo
        * 功    能：获取RGB数据转换后的Lab数据
        * 入口参数：rgbData-RGB数据
        * 出口参数：labData-Lab数据
        * 说    明：无
        * *******************************************************/
        public void GetRGB2LabInfo(RGBColor[] rgbData, out LabColor[] labData)
        {
            // A null input gives a null output instead of throwing.
            if (rgbData != null)
            {
                labData = new LabColor[rgbData.Length];
                for (int i = 0; i < rgbData.Length; i++)
                {
                    double L = 0, a = 0, b = 0;
                    RGB2CIELab(rgbData[i].R, rgbData[i].G, rgbData[i].B, ref L, ref a, ref b);
                    labData[i] = new LabColor(L, a, b);
                }
            }
            else
            {
                labData = null;
            }
        }

        /********************************************************
        * 名    称：GetColorLabWithGamma
        * 功    能：获取gamma后的Lab值
        * 入口参数：无
        * 出口参数：rgbData-RGB数据;labData-Lab数据
        * 说    明：无
        * *******************************************************/
        public void GetColorLabWithGamma(out RGBColor[] rgbData, out LabColor[] labData)
        {
            // Needs both SetSelectRectangle and SetGammaRGB beforehand; the gamma tables are read
            // for every region.
            rgbData = new RGBColor[m_rectSelect.Length];
            GetSelectRectRGB(out rgbData);

            if (rgbData != null)
            {
                labData = new LabColor[rgbData.Length];
                for (int i = 0; i < rgbData.Length; i++)
                {
                    // RGB值按gamma值重新赋值后再计算各通道Lab值
                    double L = 0, a = 0, b = 0;
                    double gammaR = RgbApplyGamma(rgbData[i].R, m_pGammaR);
                    double gammaG = RgbApplyGamma(rgbData[i].G, m_pGammaG);
                    double gammaB = RgbApplyGamma(rgbData[i].B, m_pGammaB);

                    /**********算法参考芯片istTool->VTool->utils_gamma.c->ut_apply_pwl函数,这里是归一化后的输出gamma值也需要归一化*************/
                    double dgammaR = gammaR * 255 / m_pGammaR.Max();
                    double dgammaG = gammaG * 255 / m_pGammaG.Max();
                    double dgammaB = gammaB * 255 / m_pGammaB.Max();

                    RGB2CIELab(dgammaR, dgammaG, dgammaB, ref L, ref a, ref b);
                    labData[i] = new LabColor(L, a, b);
                }
            }
            else
            {
                labData = null;
            }
        }

        /********************************************************
        * 名    称：RgbApplyGamma
        * 功    能：按Gamma值套Gamma模型
        * 入口参数：value-RGB通道值;pGamma-Gamma值
        * 出口参数：无
        * 说    明：无
        * *******************************************************/
        private double RgbApplyGamma(double value, int[] pGamma)
        {
            // The average is truncated, so 127.9 uses entry 127.
            int nValue = (int)value;

            if (nValue < 0)
            {
                nValue = 0;
            }
            // Out-of-range values are clamped to the last entry; with a 256-entry table, a value
            // of 300 reads index 255.
            if (nValue >= pGamma.Length)
            {
                nValue = pGamma.Length - 1;
            }

            return pGamma[nValue];
        }

        /********************************************************
        * 名    称：GetGammaWithOB
        * 功    能：获取用于算法计算的Gamma查找表
        * 入口参数：nSourceMax-输入值最大值;nOutputMax-输出值最大值;nObValue-去OB值;nGammaLength-gamma长度
        * 出口参数：pGammaArray-gamma数组
        * 说    明：无
        * *******************************************************/
        public static void GetGammaWithOB(decimal nSourceMax, decimal nOutputMax, decimal nObValue, int nGammaLength, out Point[] pGammaArray)
        {
            decimal[] fSourceArray = new decimal[nGammaLength];
            pGammaArray = new Point[nGammaLength];

            // nGammaLength must be at least 2 and nSourceMax must differ from nObValue, since
            // decimal division by zero throws. The X values are spaced evenly from 0 to
            // nSourceMax.
            decimal lstep = nSourceMax / (decimal)(fSourceArray.Length - 1);

            //fSourceArray形成数组为均分 如：2100/56 = 37.5
            //nGammaValue形成数组为fSourceArray对应X的Y值，X=0,Y=0;X=37.5,Y=8;X=75,Y=16.2.......X=2100,Y=1023
            for (int i = 0; i < fSourceArray.Length; i++)
            {
                fSourceArray[i] = lstep * i;
                // X is truncated toward zero, so fractional steps such as 37.5 are stored as 37.
                pGammaArray[i].X = (int)fSourceArray[i];
            }
            for (int i = 0; i < pGammaArray.Length; i++)
            {
                // This is a straight line that maps nObValue to 0 and nSourceMax to nOutputMax.
                // With source max 1023, output max 1023, OB 64 and length 4, X = 0, 341, 682, 1023
                // gives Y = 0 (clamped from negative), 295, 659 and 1023.
                pGammaArray[i].Y = (int)((fSourceArray[i] - nObValue) * nOutputMax / (nSourceMax - nObValue));
                // Inputs below the OB value would give negative outputs, so they are clamped to 0;
                // anything at or above nOutputMax is pinned to it.
                if (pGammaArray[i].Y < 0)
                {
                    pGammaArray[i].Y = 0;
                }
                else if (pGammaArray[i].Y >= nOutputMax)
                {
                    pGammaArray[i].Y = (int)nOutputMax;
                }
            }
        }
        #endregion

        #region 计算工具
        /********************************************************
        * 名	  称： 把RGB数据格式转化为CIELab格式
        * 功	  能： 
        * 入口参数：  R-像素点红色分量;G-像素点绿色分量;B-像素点蓝色分量
        * 出口参数：  vL-L值;va-a值;vb-b值
        * 说	  明： 无
        * *******************************************************/
        public static void RGB2CIELab(double R, double G, double B,
            ref double vL, ref double va, ref double vb)
        {
            double fr, fg, fb;

            // Inputs are expected in 0–255 and are normalized to 0–1.
            fr = R / 255;
            fg = G / 255;
            fb = B / 255;

            double x, y, z, fx, fy, fz;

            // sRGB decoding to linear light. The Math.Pow result is cast to float, so this step
            // carries only single precision.
            fr = (fr > 0.04045f) ? (float)(Math.Pow((fr + 0.055f) / 1.055f, 2.4f)) : fr / 12.92f;
            fg = (fg > 0.04045f) ? (float)(Math.Pow((fg + 0.055f) / 1.055f, 2.4f)) : fg / 12.92f;
            fb = (fb > 0.04045f) ? (float)(Math.Pow((fb + 0.055f) / 1.055f, 2.4f)) : fb / 12.92f;

            // Linear sRGB to CIE XYZ with the D65 primaries.
            x = fr * 0.4124f + fg * 0.3576f + fb * 0.1805f;
            y = fr * 0.2126f + fg * 0.7152f + fb * 0.0722f;
            z = fr * 0.0193f + fg * 0.1192f + fb * 0.9505f;

            // Divides by the D65 white point, so pure white becomes x = y = z = 1.
            x /= 0.9505f;
            y /= 1.0f;
            z /= 1.0890f;

            // Convert CIE-XYZ to Lab
            fx = x > 0.008856452f ? Math.Pow(x, 1 / 3.0f) : 7.787037f * x + 16 / 116.0f;
            fy = y > 0.008856452f ? Math.Pow(y, 1 / 3.0f) : 7.787037f * y + 16 / 116.0f;
            fz = z > 0.008856452f ? Math.Pow(z, 1 / 3.0f) : 7.787037f * z + 16 / 116.0f;

            // Each f value is a cube root above the 0.008856 threshold and a linear segment below
            // it. For example, white (255, 255, 255) gives fx = fy = fz = 1, so L = 100, a ≈ 0 and
            // b ≈ 0.
            vL = 116 * fy - 16;
            va = 500 * (fx - fy);
            vb = 200 * (fy - fz);
        }

        /********************************************************
        * 名	  称： 把HSV数据格式转化为RGB格式
	    * 功	  能： H值限制在0-360度范围内，输出的r,g,b限制在0-255范围内
        * 入口参数：  h,S,v
        * 出口参数：  r,g,b
        * 说	  明： 无
        * *******************************************************/
        public static void HSV2rgb(double h, double S, double V, ref double r, ref double g, ref double b)
        {
            //将H值限制在0~360范围内
            double temp_h = h;
            while (temp_h < 0) temp_h += 360;
            while (temp_h >= 360) temp_h -= 360;


            // S and V are expected in 0–1, because the results are scaled by 255 at the end. V of
            // 0 or less gives black regardless of hue.
            if (V <= 0)
            {
                r = g = b = 0;
            }
            else if (S <= 0)
            {
                // With no saturation, all three channels equal V, giving a gray.
                r = g = b = V;
            }
            else
            {
                // Splits the hue into six 60° sectors, and f is the position within the sector.
                // For example, h = 90, S = 1, V = 1 gives i = 1, f = 0.5 and qv = 0.5, so r = 0.5,
                // g = 1 and b = 0, which becomes 127, 255, 0.
                double hf = temp_h / 60.0;
                int i = (int)Math.Floor(hf);
                double f = hf - i;
                double pv = V * (1 - S);
                double qv = V * (1 - S * f);
                double tv = V * (1 - S * (1 - f));
                switch (i)
                {
                    // Red is the dominant color
                    case 0:
                        r = V;
                        g = tv;
                        b = pv;
                        break;
                    // Green is the dominant color
                    case 1:
                        r = qv;
                        g = V;
                        b = pv;
                        break;
                    case 2:
                        r = pv;
                        g = V;
                        b = tv;
                        break;
                    // Blue is the dominant color
                    case 3:
                        r = pv;
                        g = qv;
                        b = V;
                        break;
                    case 4:
                        r = tv;
                        g = pv;
                        b = V;
                        break;
                    // Red is the dominant color
                    case 5:
                        r = V;
                        g = pv;
                        b = qv;
                        break;

                    case 6:
                        // H为360度,i等于6
                        r = V;
                        g = tv;
                        b = pv;
                        break;
                    case -1:
                        // H为负数，i会等于-1
                        r = V;
                        g = pv;
                        b = qv;
                        break;
                    default:
                        r = g = b = V;
                        break;
                }
            }

            // Scaling by 255 truncates toward zero, then Clamp keeps the results in 0–255; any
            // out-of-range S or V is absorbed here.
            r = Clamp((int)(r * 255.0));
            g = Clamp((int)(g * 255.0));
            b = Clamp((int)(b * 255.0));
        }

        /********************************************************
        * 名	  称： Clamp
	    * 功	  能： 把输入值限制在0-255范围内
        * 入口参数：  i-输入值
        * 出口参数：  限制后的值
        * 说	  明： 无
        * *******************************************************/
        public static int Clamp(int i)
        {
            if (i < 0)
            {
                return 0;
            }
            if (i > 255)
            {
                return 255;
            }
            return i;
        }

        /********************************************************
        * 名	  称： 把CIELab数据格式转化为RGB格式
        * 功	  能： 
        * 入口参数：  vL-L值;va-a值;vb-b值
        * 出口参数：  R-像素点红色分量;G-像素点绿色分量;B-像素点蓝色分量
        * 说	  明： 无
        * *******************************************************/
        public static void CIELab2RGB(double vL, double va, double vb, ref double R, ref double G, ref double B)
        {
            double fr, fg, fb;

            // Reverses the Lab formulas to recover the white-normalized f values of X, Y and Z.
            double fy = (vL + 16.0f) / 116.0f;
            double fx = va / 500.0f + fy;
            double fz = fy - vb / 200.0f;

            // Each f value above 0.008856 is cubed; otherwise the linear segment is inverted.
            if (fy > 0.008856f)
            {
                fy = Math.Pow(fy, 3.0f);
            }
            else
            {
                fy = (fy - 16.0f / 116.0f) / 7.787f;
            }
            if (fx > 0.008856f)
            {
                fx = Math.Pow(fx, 3.0f);
            }
            else
            {
                fx = (fx - 16.0f / 116.0f) / 7.787f;
            }
            if (fz > 0.008856f)
            {
                fz = Math.Pow(fz, 3.0f);
            }
            else
            {
                fz = (fz - 16.0f / 116.0f) / 7.787f;
            }

            //X, Y, Z of CCIR 709
            double X = 95.047f;
            double Y = 100.0f;
            double Z = 108.883f;

            // Multiplying by the D65 white point and then dividing by 100 gives XYZ scaled so that
            // white has Y = 1.
            double X1 = X * fx;
            double Y1 = Y * fy;
            double Z1 = Z * fz;

            fy = Y1 / 100;
            fx = X1 / 100;
            fz = Z1 / 100;

            // XYZ to linear sRGB. For L = 100 and a = b = 0, fr comes out ≈ 1.0, so R ≈ 255.
            fr = fx * 3.24060f + fy * -1.53720f + fz * -0.49860f;
            fg = fx * -0.96890f + fy * 1.87580f + fz * 0.04150f;
            fb = fx * 0.05570f + fy * -0.20399f + fz * 1.05700f;

            // Negative linear values are clipped to 0 before the Math.Pow call below, which would
            // otherwise return NaN for fractional powers of negative numbers.
            fr = fr < 0 ? 0 : fr;
            fg = fg < 0 ? 0 : fg;
            fb = fb < 0 ? 0 : fb;

            // sRGB encoding, the inverse of the decoding in RGB2CIELab.
            if (fr > 0.0031308f)
            {
                fr = 1.055f * (Math.Pow(fr, 1.0f / 2.4f)) - 0.055f;
            }
            else
            {
                fr = 12.92f * fr;
            }
            if (fg > 0.0031308f)
            {
                fg = 1.055f * (Math.Pow(fg, 1.0f / 2.4f)) - 0.055f;
            }
            else
            {
                fg = 12.92f * fg;
            }
            if (fb > 0.0031308f)
            {
                fb = 1.055f * (Math.Pow(fb, 1.0f / 2.4f)) - 0.055f;
            }
            else
            {
                fb = 12.92f * fb;
            }

            R = fr * 255;
            G = fg * 255;
            B = fb * 255;

            // Only the upper end needs clipping, since the values were made non-negative earlier;
            // results stay fractional doubles and are not rounded.
            R = R > 255 ? 255 : R;
            G = G > 255 ? 255 : G;
            B = B > 255 ? 255 : B;
        }
        #endregion

        #region 数据
        /// <summary>
        /// Number of patches on the chart; used only to size the default region arrays.
        /// </summary>
        private const int COLOR_CHECKER_ROI_NUM = 24;

        private Bitmap m_SelectImage;

        /// <summary>
        /// Until SetSelectRectangle is called, this holds 24 empty rectangles, whose averages come
        /// out as NaN.
        /// </summary>
        private Rectangle[] m_rectSelect = new Rectangle[COLOR_CHECKER_ROI_NUM];
        private Rectangle[] m_rectTarget = new Rectangle[COLOR_CHECKER_ROI_NUM];
        /// <summary>
        /// GetColorMatrixInfo sizes and fills its outputs from these two 18-entry arrays.
        /// </summary>
        private RGBColor[] m_SelectRgb = new RGBColor[18];
        private LabColor[] m_SelectLab = new LabColor[18];
        #endregion

    }
}
