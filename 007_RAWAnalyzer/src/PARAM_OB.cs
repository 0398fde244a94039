/*
 * Holds per-channel black levels that RawImage.ApplyOB subtracts, in OutputDataBits units; at the
 * default zeros ApplyOB leaves samples unchanged.
 */
namespace RAWAnalyzer
{
    public class PARAM_OB
    {
        public PARAM_OB ()
        {
            dbgEnable = true;
            R = 0;
            GR = 0;
            GB = 0;
            B = 0;
        }

        public bool dbgEnable { get; set; }

        public int R { get; set; }

        public int GR { get; set; }

        public int GB { get; set; }

        public int B { get; set; }
    }
}
