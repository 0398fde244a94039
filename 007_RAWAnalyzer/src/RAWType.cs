/*
 * Describes the raw frame layout RawImage works from: which colours make up the top-left 2x2 tile,
 * the frame size, and the sample depth in the file and after rescaling.
 */
namespace RAWAnalyzer
{
    public enum RAW_PATTERN
    {
        BAYER_RG = 0,
        BAYER_GR = 1,
        BAYER_BG = 2,
        BAYER_GB = 3,
    }

    public class RAWTYPE
    {
        public RAWTYPE()
        {
            dbgEnable = true;
            Pattern = RAW_PATTERN.BAYER_RG;
            OutputDataBits = 16;
            InputDataBits = 12;
            Width = 1920;
            Height = 1080;
        }

        public bool dbgEnable { get; set; }

        public RAW_PATTERN Pattern { get; set; }

        public int OutputDataBits { get; set; }

        public int InputDataBits { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

    }
}
