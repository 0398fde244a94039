/*
 * Plain value structs that bundle the settings for reading a raw image and for each processing
 * stage: one describes the raw layout (pattern, bit depth, size), and the others hold per-channel
 * values, gains, thresholds or block and sample counts. Each constructor only copies its arguments
 * into the fields, with no checks. Because these are structs, assigning one copies it, so editing
 * the copy leaves the source unchanged.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using RAW_PATTERN = RAWAnalyzer.RAW_PATTERN;

namespace AwbAnalyzerCombo {
    public struct RAWTYPE {
        public bool Enable;
        /// <summary>
        /// This uses the pattern type aliased from RAWAnalyzer at the top, so it shares that type
        /// rather than defining its own.
        /// </summary>
        public RAW_PATTERN Pattern;
        public int DataBits;
        public int Width;
        public int Height;
        /// <summary>
        /// A default-constructed RAWTYPE has Enable false and zero bits, width and height.
        /// </summary>
        public RAWTYPE(bool Enable, RAW_PATTERN Pattern, int DataBits, int Width, int Height) {
            this.Enable = Enable;
            this.Pattern = Pattern;
            this.DataBits = DataBits;
            this.Width = Width;
            this.Height = Height;
        }
    }

    public struct PARAM_OB {
        public bool Enable;
        /// <summary>
        /// There is one value per channel, and GR and GB are kept as separate entries.
        /// </summary>
        public int R;
        public int GR;
        public int GB;
        public int B;
        public PARAM_OB(bool Enable, int R, int GR, int GB, int B) {
            this.Enable = Enable;
            this.R  = R;
            this.GR = GR;
            this.GB = GB;
            this.B  = B;
        }

    }
    public struct PARAM_WB {
        public bool Enable;
        /// <summary>
        /// The gains are indexed by the same four channels as PARAM_OB.
        /// </summary>
        public int Rgain;
        public int GRgain;
        public int GBgain;
        public int Bgain;
        public PARAM_WB(bool Enable, int Rgain, int GRgain, int GBgain, int Bgain) {
            this.Enable = Enable;
            this.Rgain  = Rgain;
            this.GRgain = GRgain;
            this.GBgain = GBgain;
            this.Bgain  = Bgain;
        }
    }
    public struct PARAM_DM {
        public bool Enable;
        public int DVH_SLOPE;
        public int DVH_THRD;
        public int CPXWEI_SLOPE;
        public int CPXWEI_THRD;
        public int NB_SLOPE_M;
        public int NB_SLOPE_S;
        public PARAM_DM(bool Enable, int DVH_SLOPE, int DVH_THRD, int CPXWEI_SLOPE, int CPXWEI_THRD, int NB_SLOPE_M, int NB_SLOPE_S) {
            this.Enable        = Enable;
            this.DVH_SLOPE     = DVH_SLOPE;
            this.DVH_THRD      = DVH_THRD;
            this.CPXWEI_SLOPE  = CPXWEI_SLOPE;
            this.CPXWEI_THRD   = CPXWEI_THRD;
            this.NB_SLOPE_M    = NB_SLOPE_M;
            this.NB_SLOPE_S    = NB_SLOPE_S;
        }
    }
    /// <summary>
    /// Unlike the other parameter structs, this one has no Enable flag.
    /// </summary>
    public struct PARAM_AWB {
        public int BlkValidX;
        public int BlkValidY;
        public int SampleX;
        public int SampleY;
        public PARAM_AWB(int BlkValidX, int BlkValidY, int SampleX, int SampleY) {
            this.BlkValidX = BlkValidX;
            this.BlkValidY = BlkValidY;
            this.SampleX   = SampleX;
            this.SampleY   = SampleY;
        }
    }
}
