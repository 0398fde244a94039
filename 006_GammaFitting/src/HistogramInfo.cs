namespace GammaFitting
{
    /// <summary>
    /// Mean, range, standard deviation and signal-to-noise ratio of one channel.
    /// </summary>
    public struct StatisInfo
    {
        public double Mean;
        public double Max;
        public double Min;
        public double Std;
        public double Snr;
    };

    /// <summary>
    /// Histograms and statistics of a region in Y, U, V, R, G and B, from
    /// ImageAnalysis.GetHistogramInfo.
    /// </summary>
    public struct HistogramInfo
    {
        public int TotalPixels;
        public float[] pHistY;
        public float[] pHistU;
        public float[] pHistV;
        public float[] pHistR;
        public float[] pHistG;
        public float[] pHistB;
        public StatisInfo YStatis;
        public StatisInfo UStatis;
        public StatisInfo VStatis;
        public StatisInfo RStatis;
        public StatisInfo GStatis;
        public StatisInfo BStatis;
        public double deltaCMax;
        public double deltaCMin;
        public double deltaCMean;
    };

    /// <summary>
    /// Mean luma and colour of a patch.
    /// </summary>
    public struct YRGB_Color
    {
        public float Y;
        public float R;
        public float G;
        public float B;
    };

    /// <summary>
    /// Mean colour, Lab and deviation of a colour checker patch.
    /// </summary>
    public struct CC_INFO
    {
        public float Y;
        public float R;
        public float G;
        public float B;
        public double L;
        public double a;
        public double b;
        public float Ystd;
        public float Rstd;
        public float Gstd;
        public float Bstd;
    };

    /// <summary>
    /// Mean colour and chroma spread of a grey patch, for white balance checks.
    /// </summary>
    public struct ImAwbBench
    {
        public double AvgR;
        public double AvgG;
        public double AvgB;
        public double DeltaCMax;
        public double DeltaCMin;
        public double DeltaCMean;
    };
}
