/*
 * Declares two plain data holders. One is a set of distinct byte codes, one per calibration item.
 * The other is a control record of byte and ushort fields that a plugin reads: chip and CFA
 * settings, grid size and limits, image size and clip window, colour temperature, and
 * decompression ranges with their coefficients.
 */
namespace GarnoFen
{
    /// <summary>
    /// Holds no instance data. Its constants are the byte codes 0 to 5, each naming one calibration
    /// item, for use wherever an item is chosen by number.
    /// </summary>
    public struct CALI_ITEM
    {
        public const byte nCALI_ITEM_FPN = 0;
        public const byte nCALI_ITEM_OBC = 1;
        public const byte nCALI_ITEM_AWB = 2;
        public const byte nCALI_ITEM_LSC = 3;
        public const byte nCALI_ITEM_ALSC = 4;
        public const byte nCALI_ITEM_SDC = 5;   // Sensor DPC
    };

    /// <summary>
    /// All byte fields come first, then all ushort fields. A struct's default layout is sequential,
    /// so this order fixes the field offsets, and reordering fields would change the struct's
    /// marshalled binary form.
    /// </summary>
    public struct ALSC_PLUGIN_CTRL
    {
        public byte uChipID;
        public byte uCfaType;
        public byte uCfaPrecision;
        public byte uDumpCaliData;      //Dump calibration data as raw
        public byte uKeepCaliData;      //Backup calibration data
        public byte uCTNumber;          //Color temperature number
        public byte uTargetId;
        public byte uGridX;
        public byte uGridY;
        public byte uGridXMax;
        public byte uGridYMax;
        public byte uDumpALSCResult;
        public byte uDeltaMode;
        public byte uDeltaModeAdvEnable;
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
        /// <summary>
        /// Decompression is described by four ranges. The first three each carry three coefficients
        /// and a range bound. The fourth carries only its three coefficients.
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
    }
}
