/*
 * Numeric codes for raw image settings, upload kinds and file selection; the first four enums end
 * in a MAX member whose value equals their entry count.
 */
using System.Windows.Forms;

namespace NorraNia
{
    public enum RAW_DATA_TYPE
    {
        RAW_DATA_BAYER = 0,
        RAW_DATA_YUV,
        RAW_DATA_MAX
    };

    public enum BAYER_BIT_WIDTH
    {
        E_PRECISION_8BPP = 0,
        E_PRECISION_10BPP,
        E_PRECISION_12BPP,
        E_PRECISION_14BPP,
        E_PRECISION_16BPP,
        /// <summary>
        /// Equals 5, one past the 16-bit entry.
        /// </summary>
        E_PRECISION_MAX
    };

    public enum BAYER_FORMAT_TYPE
    {
        BAYER_FORMAT_RG = 0,
        BAYER_FORMAT_GR,
        BAYER_FORMAT_BG,
        BAYER_FORMAT_GB,

        /// <summary>
        /// RGBIR members continue numbering at 4, so BAYER_FORMAT_MAX is 12.
        /// </summary>
        RGBIR_R0,
        RGBIR_G0,
        RGBIR_B0,
        RGBIR_G1,
        RGBIR_G2,
        RGBIR_I0,
        RGBIR_G3,
        RGBIR_I1,

        BAYER_FORMAT_MAX
    };

    public enum YUV_FORMAT_TYPE
    {
        YUV_FORMAT_422 = 0,
        YUV_FORMAT_MAX
    };


    public enum UPLOAD_FILE_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so zero matches no member.
        /// </summary>
        CALIBRATION_DATA = 1,
        XML_DATA = 2,
        RAW_DATA = 3,
    }

    public enum RAW_MODE
    {
        RAW_NORMAL = 0,
        RAW_HDR = 1,
    }

    public enum SELECT_FILE_TYPE
    {
        FILE_NORMAL = 0,
        FILE_SHOR_EXPOSURE,
        FILE_LONG_EXPOSURE,
    }

}
