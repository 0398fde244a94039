/*
 * Holds the demosaic tuning values that RawImage reads on each EdgeAdapt and CrossCheck_v3 call:
 * thresholds and slopes that turn gradient differences into a 0..64 direction weight.
 */
namespace RAWAnalyzer
{
    public class PARAM_DM
    {
        public PARAM_DM()
        {
            dbgEnable = true;
            DVH_SLOPE = 4;
            DVH_THRD = 0;
            NB_SLOPE_M = 4;
            NB_SLOPE_S = 32;
            CPXWEI_SLOPE = 4;
            CPXWEI_THRD = 8;
        }

        public bool dbgEnable { get; set; }

        public int DVH_SLOPE { get; set; }

        public int DVH_THRD { get; set; }

        public int NB_SLOPE_M { get; set; }

        public int NB_SLOPE_S { get; set; }

        public int CPXWEI_SLOPE { get; set; }

        public int CPXWEI_THRD { get; set; }
    }
}
