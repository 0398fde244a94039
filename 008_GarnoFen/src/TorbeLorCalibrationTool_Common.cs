/*
 * Declares the raw Bayer pattern codes, the calibration return codes and two plain structs that
 * carry OBC and LSC plugin settings across a native interop boundary. Both structs use sequential
 * layout, so their field order and widths fix the byte layout that the native side reads, and
 * reordering or retyping any field changes that layout.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarnoFen
{
    /// <summary>
    /// Only BAYER_RG is set explicitly; the rest follow in order, so RG=0, GR=1, BG=2 and GB=3, and
    /// reordering the members renumbers them.
    /// </summary>
    public enum RAW_PATTERN
    {
        BAYER_RG = 0,
        BAYER_GR,
        BAYER_BG,
        BAYER_GB,
    };

    /// <summary>
    /// A struct used only as a holder for integer constants, with 0 for success and -1 for failure.
    /// </summary>
    public struct CALI_RETURN_CODE
    {
        public const int SUCCESS = 0;
        public const int FAIL = -1;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct OBC_PLUGIN_CTRL
    {
        /*common*/
        public byte uChipID;
        public byte uCfaType;
        public byte uCfaPrecision; //0~2:8~10bits
        public byte uDumpCaliData;
        public byte uKeepCaliData;

        public byte uGainIndex;
        public byte uAutoAssignValue;
        /// <summary>
        /// Marshalled inline as exactly 9 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public byte[] uWeightTable;

        /// <summary>
        /// With these three, the byte fields take 5+2+9+3 = 19 bytes, so default alignment inserts
        /// one padding byte before the first ushort at offset 20.
        /// </summary>
        public byte uDecomp_enable;
        public byte uDecomp_input_bits;
        public byte uDecomp_output_bits;
        /*common margin*/

        public ushort u2ImageWidth;
        public ushort u2ImageHeight;
        public ushort u2ImageClipX;
        public ushort u2ImageClipY;
        public ushort u2ImageClipWidth;
        public ushort u2ImageClipHeight;

        public ushort u2TargetValue;

        /// <summary>
        /// Ranges 0 to 2 each carry three factors and a bound, while range 3 carries only its three
        /// factors and no bound.
        /// </summary>
        public ushort u2Decomp_range0_f0;
        public ushort u2Decomp_range0_f1;
        public ushort u2Decomp_range0_f2;
        public ushort u2Decomp_range0;
        public ushort u2Decomp_range1_f0;
        public ushort u2Decomp_range1_f1;
        public ushort u2Decomp_range1_f2;
        public ushort u2Decomp_range1;
        public ushort u2Decomp_range2_f0;
        public ushort u2Decomp_range2_f1;
        public ushort u2Decomp_range2_f2;
        public ushort u2Decomp_range2;
        public ushort u2Decomp_range3_f0;
        public ushort u2Decomp_range3_f1;
        public ushort u2Decomp_range3_f2;
    };

    /// <summary>
    /// Its 18 leading byte fields end on an even offset, so the ushorts follow at offset 18 with no
    /// padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct LSC_PLUGIN_CTRL
    {
        public byte uChipID;
        public byte uCfaType;
        public byte uCfaPrecision; //0~2:8~10bits
        public byte uDumpCaliData;
        public byte uKeepCaliData;

        public byte uCTNumber;
        public byte uTargetId;
        public byte uTableSize; //16:16*16,17:17*17,22:22*22,33:33*33
        public byte uSegmentLength; // 0:unit+interpolation
        public byte uIntervalShift;
        public byte uInOrientation; //0:clockwise, 1:zigzag, 2:tangential
        public byte uAutoSearchCenter; //1:auto_search_center, 0:specify_center
        public byte uDumpLSCResult;
        public byte uShowDebugInfo;
        public byte uRatioTableAdvEn;//0:scaling down/up(old), 1: use aug management, new
        public byte uDecomp_enable;
        public byte uDecomp_input_bits;
        public byte uDecomp_output_bits;

        public ushort u2ImageWidth;
        public ushort u2ImageHeight;
        public ushort u2ImageClipX;
        public ushort u2ImageClipY;
        public ushort u2ImageClipWidth;
        public ushort u2ImageClipHeight;

        public ushort u2ColorTemperature;

        public ushort u2InputCenterX;
        public ushort u2InputCenterY;

        public ushort u2RatioThreshold;

        /// <summary>
        /// The same four-range layout as in OBC_PLUGIN_CTRL, again with no bound for range 3.
        /// </summary>
        public ushort u2Decomp_range0_f0;
        public ushort u2Decomp_range0_f1;
        public ushort u2Decomp_range0_f2;
        public ushort u2Decomp_range0;
        public ushort u2Decomp_range1_f0;
        public ushort u2Decomp_range1_f1;
        public ushort u2Decomp_range1_f2;
        public ushort u2Decomp_range1;
        public ushort u2Decomp_range2_f0;
        public ushort u2Decomp_range2_f1;
        public ushort u2Decomp_range2_f2;
        public ushort u2Decomp_range2;
        public ushort u2Decomp_range3_f0;
        public ushort u2Decomp_range3_f1;
        public ushort u2Decomp_range3_f2;
    };
}
