using System.Collections.Generic;
using System.Drawing;
using static AwbAnalyzer.FormAwbAnalyzer;

namespace AwbAnalyzerCombo
{
    public enum AwbAlgMode
    {
        e_AWB_ALG_GRAYWORLD = 0,
        e_AWB_ALG_NORMAL = 1,
        e_AWB_ALG_BALANCE = 2
    }

    public enum AwbExposureType
    {
        E_AWB_LONG_EXPOSURE = 0,
        E_AWB_SHORT_EXPOSURE = 1,
        E_AWB_BOTH_EXPOSURE = 2
    }

    /// <summary>
    /// Corners in R/G x B/G space: 0 top-left, 1 bottom-left, 2 bottom-right, 3 top-right.
    /// </summary>
    public struct AwbLightArea
    {
        public Point[] AreaXY;
    }

    /// <summary>
    /// Per area: the gains that bring its centre back to grey (1024 = 1.0) and their difference,
    /// the colour-temperature lookup's axis.
    /// </summary>
    public struct AwbCTCurve
    {
        public int[] Rgain;
        public int[] Bgain;
        public int[] RBgainDiff;
    }

    /// <summary>
    /// Count and channel sums of every block in range, whatever its area.
    /// </summary>
    public struct GrayWorldInfo
    {
        public int Count;
        public long SumR;
        public long SumG;
        public long SumB;

        public GrayWorldInfo(int count, long sumR, long sumG, long sumB)
        {
            Count = count;
            SumR = sumR;
            SumG = sumG;
            SumB = sumB;
        }
    }

    /// <summary>
    /// The Width x Height block statistics of each exposure, row by row.
    /// </summary>
    public class AwbStatisRGB
    {
        public List<AwbStatisColor> LongExposureStatis = new List<AwbStatisColor>();
        public List<AwbStatisColor> ShortExposureStatis = new List<AwbStatisColor>();
        public int Width;
        public int Height;
    }

    /// <summary>
    /// One statistics block: its ratios (scaled by 100), colour, area (255 before counting) and
    /// whether it is in range.
    /// </summary>
    public class AwbAlgoBlock
    {
        public int RGratio;
        public int BGratio;
        public int R;
        public int G;
        public int B;
        public int LightIndex;
        public bool OK;

        public AwbAlgoBlock(int rg, int bg, int r, int g, int b, int x, int y, int lightIndex, bool ok)
        {
            RGratio = rg;
            BGratio = bg;
            R = r;
            G = g;
            B = b;
            LightIndex = lightIndex;
            OK = ok;
        }
    }

    public class AwbAlgoStatis
    {
        public List<AwbAlgoBlock> AlgoLongExposureBlock = new List<AwbAlgoBlock>();
        public List<AwbAlgoBlock> AlgoShortExposureBlock = new List<AwbAlgoBlock>();
    }

    public class AwbAreaStatis
    {
        public List<PointF> AwbAreaLongExposureStatis = new List<PointF>();
        public List<PointF> AwbAreaShortExposureStatis = new List<PointF>();
    }
}
