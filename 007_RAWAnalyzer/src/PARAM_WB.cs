/*
 * Holds per-channel gains for RawImage.ApplyWB in fixed point where 1024 means 1.0, so the
 * defaults leave every sample unchanged.
 */
namespace RAWAnalyzer
{
    public class PARAM_WB
    {
        public PARAM_WB()
        {
            dbgEnable = true;
            Rgain = 1024;
            GRgain = 1024;
            GBgain = 1024;
            Bgain = 1024;
        }

        public bool dbgEnable { get; set; }

        public int Rgain { get; set; }

        public int GRgain { get; set; }

        public int GBgain { get; set; }

        public int Bgain { get; set; }
    }
}
