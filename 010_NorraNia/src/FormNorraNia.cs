/*
 * Drives a window that sends raw Bayer or YUV image files to a board through LibComm.IQComm. The
 * user picks a data type, pixel format, bit width and frame size, then either one set of files
 * (normal mode) or a short- and long-exposure file pair. InitializeButtonStatus decides which
 * controls are usable from the connection state and the static RawMode. Start copies the control
 * values into a RawSetting on the UI thread and hands it to a worker thread, which sends the frame
 * description, switches injection on and uploads the file bytes; Stop switches injection off on
 * another worker. Workers reach controls only through BeginInvoke wrappers, and the comm object,
 * mode and file selector are static, so every instance of the form shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace NorraNia
{
    public partial class FormNorraNia : Form
    {
        //Const define.
        private const string FILE_SELECT_BOX_NAME = "Select the upload file path.";
        /// <summary>
        /// These three placeholder texts are written back into the path boxes on every reset.
        /// FilePathTextBox_TextChanged compares the path box against FILE_SELECT_BOX_NAME to tell
        /// whether a real selection has been made.
        /// </summary>
        private const string FILE_SHORT_EXPOSURE_NAME = "Select the Short Exposure file path.";
        private const string FILE_LONG_EXPOSURE_NAME = "Select the Long Exposure file path.";
        private const string UPLOADFILE_FORM_NAME = "PrilaVo - Raw Data Tool - Ver 1.0";
        private const string UPLOADFILE_STATUS_BAR = "Upload Data Size : ";
        /// <summary>
        /// These delegate types let ChangeStatus and ChangeButtonStatus pass typed arguments to
        /// BeginInvoke, so that worker threads can ask the UI thread to update the status bar and
        /// buttons.
        /// </summary>
        private delegate void UpdateStatusInfoHandle(string str1);
        private delegate void UpdateButtonStatusHandle(bool startButtonEnable, bool stopButtonEnable, bool selectFileEnable);

        //Member data
        private static LibComm.IQComm m_IQComm = null;
        /// <summary>
        /// These are default values that only the three-argument constructor replaces. Because they
        /// are static, a later form built with the parameterless constructor keeps whatever an
        /// earlier instance stored.
        /// </summary>
        private static LibComm.ChipID m_ChipID = LibComm.ChipID.CHIP_ID_C5;
        private static LibComm.ApiVersion m_ApiVersion = LibComm.ApiVersion.API_VERSION_9;

        /// <summary>
        /// These two constants feed CalculatePixelFormat. PIXEL_BAYERID_MAX equals the 12 entries
        /// of BAYER_FORMAT_NAME, so each bit width owns one block of 12 consecutive codes that
        /// starts at FRAME_RGB_BAYER_BASE.
        /// </summary>
        static uint FRAME_RGB_BAYER_BASE = 20;
        static uint PIXEL_BAYERID_MAX = 12;

        /// <summary>
        /// FileSelectType tells SelectFilePathButton_Click which box receives the chosen file: 0 is
        /// the main path box, 1 the short-exposure box and 2 the long-exposure box. It is set by
        /// clicking a box or by changing the mode radio buttons.
        /// </summary>
        static uint FileSelectType = 0;
        /// <summary>
        /// RawMode is 0 for normal mode and 1 for short/long exposure. It decides where Start reads
        /// the path from and which controls InitializeButtonStatus enables. Because it is static, a
        /// new form opens in the mode the last one left.
        /// </summary>
        static uint RawMode = 0;

        //Raw format define
        static int RAW_DATA_CURRENT_TYPE_INDEX = 0;
        /// <summary>
        /// Each position in this array is cast to RAW_DATA_TYPE wherever the code reads
        /// RawDataTypeComboBox.SelectedIndex, so this order has to match the enum's values.
        /// </summary>
        static string[] RAW_DATA_TYPE_NAME = new string[] { "Bayer Format", "Yuv Format" };
        static string[] YUV_FORMAT_NAME = new string[] { "YUV422 YUYV" };
        /// <summary>
        /// The index of each name is the format number that CalculatePixelFormat adds to the Bayer
        /// code. Reordering or inserting names changes the codes sent to the board.
        /// </summary>
        static string[] BAYER_FORMAT_NAME = new string[] { "BAYER RG", "BAYER GR", "BAYER BG", "BAYER_GB",
                                                         "RGBIR_R0","RGBIR_G0","RGBIR_B0","RGBIR_G1","RGBIR_G2",
                                                         "RGBIR_I0","RGBIR_G3","RGBIR_I1"};
        /// <summary>
        /// The selected index, from 0 to 4, becomes bayer_bit in CalculatePixelFormat. It is used
        /// as an index, not as the number of bits.
        /// </summary>
        static string[] BAYER_BIT_MODE_NAME = new string[] { "8BPP", "10BPP", "12BPP", "14BPP", "16BPP" };

        /// <summary>
        /// This constructor does not set m_IQComm, so it works with whatever the static field
        /// already holds. When that is null, every control except the Select button ends up
        /// disabled or reset.
        /// </summary>
        public FormNorraNia()
        {
            InitializeComponent();

            //Initialize type combox
            for (int i = 0; i < RAW_DATA_TYPE_NAME.Length; i++)
            {
                RawDataTypeComboBox.Items.Add(RAW_DATA_TYPE_NAME[i]);
            }

            // Changing the selection from -1 to 0 raises SelectedIndexChanged, which already runs
            // InitializeButtonStatus once. That first run happens before the bit-width list is
            // filled.
            RawDataTypeComboBox.SelectedIndex = RAW_DATA_CURRENT_TYPE_INDEX;

            //Initialize bit width format
            for (int i = 0; i < BAYER_BIT_MODE_NAME.Length; i++)
            {
                BayerBitWidthComboBox.Items.Add(BAYER_BIT_MODE_NAME[i]);
            }

            // The bit width is chosen only after the type selection has triggered
            // InitializeButtonStatus. The explicit InitializeButtonStatus call below then runs
            // with every list filled.
            BayerBitWidthComboBox.SelectedIndex = 0;

            //Set form text
            this.Text = UPLOADFILE_FORM_NAME;

            //Initialize control status
            InitializeButtonStatus();
        }

        /// <summary>
        /// The three values are stored in static fields before any control logic runs.
        /// InitializeButtonStatus, which the type selection triggers, can then see the comm object
        /// and its connection state.
        /// </summary>
        public FormNorraNia(LibComm.IQComm iqcomm, LibComm.ChipID id, LibComm.ApiVersion version)
        {
            InitializeComponent();

            m_IQComm = iqcomm;
            m_ChipID = id;
            m_ApiVersion = version;

            //Initialize type combox
            for (int i = 0; i < RAW_DATA_TYPE_NAME.Length; i++)
            {
                RawDataTypeComboBox.Items.Add(RAW_DATA_TYPE_NAME[i]);
            }

            RawDataTypeComboBox.SelectedIndex = RAW_DATA_CURRENT_TYPE_INDEX;

            //Initialize bit width format
            for (int i = 0; i < BAYER_BIT_MODE_NAME.Length; i++)
            {
                BayerBitWidthComboBox.Items.Add(BAYER_BIT_MODE_NAME[i]);
            }

            BayerBitWidthComboBox.SelectedIndex = 0;

            //Set form text
            this.Text = UPLOADFILE_FORM_NAME;

            //Initialize control status
            InitializeButtonStatus();
        }

        /// <summary>
        /// The format list is rebuilt so that its indices line up with the chosen type's name
        /// table. Selecting item 0 means the format resets to the first entry every time the list
        /// is rebuilt. A type outside the two cases leaves the list untouched.
        /// </summary>
        private void SetRawFormatByType(RAW_DATA_TYPE type)
        {
           switch (type)
            {
                case RAW_DATA_TYPE.RAW_DATA_BAYER:
                    {
                        // The list is cleared before refilling it, so that repeated calls do not
                        // append duplicate entries.
                        RawFormatComboBox.Items.Clear();
                        for(int i=0; i< BAYER_FORMAT_NAME.Length; i++)
                        {
                            RawFormatComboBox.Items.Add(BAYER_FORMAT_NAME[i]);
                        } 
                        
                        RawFormatComboBox.SelectedIndex = 0;
                        break;
                    }
                case RAW_DATA_TYPE.RAW_DATA_YUV:
                    {
                        RawFormatComboBox.Items.Clear();
                        for (int i = 0; i < YUV_FORMAT_NAME.Length; i++)
                        {
                            RawFormatComboBox.Items.Add(YUV_FORMAT_NAME[i]);
                        }

                        RawFormatComboBox.SelectedIndex = 0;
                        break;
                    }
            }
        }

        /// <summary>
        /// This method brings the controls into one of three states: the comm object is missing, it
        /// is present but not connected, or it is connected. Each branch resets the three path
        /// boxes to their placeholders. Only the connected branch keeps the mode stored in RawMode,
        /// refills the format list and enables the Select button.
        /// </summary>
        private void InitializeButtonStatus()
        {
            // Setting Checked on a radio button below raises its CheckedChanged handler when the
            // value changes. That handler resets the path texts and RawMode/FileSelectType again.
            if (m_IQComm != null)
            {
                //Check JaldeBexEVB status
                if (m_IQComm.IsConnected())
                {
                    //Reset form enable status
                    RawDataTypeComboBox.Enabled = true;
                    RawFormatComboBox.Enabled = true;
                    RawImageWidthNumericUpDown.Enabled = true;
                    RawImageHeightNumericUpDown.Enabled = true;
                    StartInjectRawButton.Enabled = false;

                    // In the connected state the previous RawMode is kept by re-checking its radio
                    // button, instead of forcing normal mode as the other two branches do.
                    if (RawMode == 0)
                    {
                        FilePathTextBox.Enabled = true;
                        NormalRadioButton.Checked = true;
                        
                        ShortExposureFileLabel.Enabled = false;
                        ShortExposureTextBox.Enabled = false;
                        LongExposureFileLabel.Enabled = false;
                        LongExpoureTextBox.Enabled = false;

                    }
                    else
                    {
                        FilePathTextBox.Enabled = false;
                        HdrRadioButton.Checked = true;

                        ShortExposureFileLabel.Enabled = true;
                        ShortExposureTextBox.Enabled = true;
                        LongExposureFileLabel.Enabled = true;
                        LongExpoureTextBox.Enabled = true;
                    }

                    
                    //Reset default textbox value
                    FilePathTextBox.Text = FILE_SELECT_BOX_NAME;
                    // Rewriting FilePathTextBox with the placeholder raises TextChanged when the
                    // text differs. In normal mode that disables Start and Stop until a file is
                    // chosen again.
                    ShortExposureTextBox.Text = FILE_SHORT_EXPOSURE_NAME;
                    LongExpoureTextBox.Text = FILE_LONG_EXPOSURE_NAME;

                    ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Success.";
                    UploadDataSizeStatusLabel.Text = "Upload Data Size : N/A";

                    // Only the Bayer case enables the bit-width controls, because
                    // CalculatePixelFormat uses bayer_bit for Bayer data only. A SelectedIndex
                    // that matches no case leaves the Select button and the format list as they
                    // were.
                    switch ((RAW_DATA_TYPE)RawDataTypeComboBox.SelectedIndex)
                    {
                        case RAW_DATA_TYPE.RAW_DATA_BAYER:
                            {
                                SelectFilePathButton.Enabled = true;
                                FilePathTextBox.ReadOnly = true;
                                FilePathTextBox.Multiline = true;

                                BayerBitWidthLabel.Enabled = true;
                                BayerBitWidthComboBox.Enabled = true;

                                SetRawFormatByType(RAW_DATA_TYPE.RAW_DATA_BAYER);
                                break; 
                            }
                        case RAW_DATA_TYPE.RAW_DATA_YUV:
                            {
                                SelectFilePathButton.Enabled = true;
                                FilePathTextBox.ReadOnly = true;
                                FilePathTextBox.Multiline = true;

                                BayerBitWidthLabel.Enabled = false;
                                BayerBitWidthComboBox.Enabled = false;

                                SetRawFormatByType(RAW_DATA_TYPE.RAW_DATA_YUV);
                                break;
                            }
                    }


                }
                else
                {
                    // While not connected, Select, Start and Stop are all disabled. Forcing
                    // NormalRadioButton runs its handler, which sets RawMode and FileSelectType
                    // back to 0.
                    RawDataTypeComboBox.Enabled = false;
                    RawFormatComboBox.Enabled = false;
                    BayerBitWidthComboBox.Enabled = false;
                    RawImageWidthNumericUpDown.Enabled = false;
                    RawImageHeightNumericUpDown.Enabled = false;

                    FilePathTextBox.Enabled = false;
                    StartInjectRawButton.Enabled = false;
                    StopInjectRawButton.Enabled = false;

                    NormalRadioButton.Checked = true;
                    ShortExposureFileLabel.Enabled = false;
                    ShortExposureTextBox.Enabled = false;
                    LongExposureFileLabel.Enabled = false;
                    LongExpoureTextBox.Enabled = false;

                    //Reset default textbox value
                    FilePathTextBox.Text = FILE_SELECT_BOX_NAME;
                    ShortExposureTextBox.Text = FILE_SHORT_EXPOSURE_NAME;
                    LongExpoureTextBox.Text = FILE_LONG_EXPOSURE_NAME;

                    ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Not connect.";
                    UploadDataSizeStatusLabel.Text = "Upload Data Size : N/A";

                    switch ((RAW_DATA_TYPE)RawDataTypeComboBox.SelectedIndex)
                    {
                        case RAW_DATA_TYPE.RAW_DATA_BAYER:
                        case RAW_DATA_TYPE.RAW_DATA_YUV:
                            {
                                SelectFilePathButton.Enabled = false;
                                FilePathTextBox.ReadOnly = true;
                                FilePathTextBox.Multiline = true;
                                break;
                            }
                    }
                }
            }
            else 
            {
                // This branch is the same as the not-connected one, except that the Stop button's
                // state is left as it was and the status text is different.
                RawDataTypeComboBox.Enabled = false;
                RawFormatComboBox.Enabled    = false;
                BayerBitWidthComboBox.Enabled   = false;
                RawImageWidthNumericUpDown.Enabled = false;
                RawImageHeightNumericUpDown.Enabled = false;

                NormalRadioButton.Checked = true;
                ShortExposureFileLabel.Enabled = false;
                ShortExposureTextBox.Enabled = false;
                LongExposureFileLabel.Enabled = false;
                LongExpoureTextBox.Enabled = false;

                FilePathTextBox.Enabled = false;
                StartInjectRawButton.Enabled = false;

                //Reset default textbox value
                FilePathTextBox.Text = FILE_SELECT_BOX_NAME;
                ShortExposureTextBox.Text = FILE_SHORT_EXPOSURE_NAME;
                LongExpoureTextBox.Text = FILE_LONG_EXPOSURE_NAME;

                ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Object is not declared.";
                UploadDataSizeStatusLabel.Text = "Upload Data Size : N/A";

                switch ((RAW_DATA_TYPE)RawDataTypeComboBox.SelectedIndex)
                {
                    case RAW_DATA_TYPE.RAW_DATA_BAYER:
                    case RAW_DATA_TYPE.RAW_DATA_YUV:
                        {
                            SelectFilePathButton.Enabled = false;
                            FilePathTextBox.ReadOnly = true;
                            FilePathTextBox.Multiline = true;
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// One dialog serves all three path boxes; FileSelectType decides which box the result goes
        /// to. A cancelled dialog resets the form through InitializeButtonStatus, which throws away
        /// every path chosen so far.
        /// </summary>
        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {

            OpenFileDialog ofd = new OpenFileDialog();
            // Multiple selection only matters in normal mode. In short/long mode only
            // ofd.FileName, the first selected file, is kept.
            ofd.Multiselect = true;//Allow multiple file to be selected

            ofd.InitialDirectory = System.Windows.Forms.Application.StartupPath;

            //Setup file type filter.
            switch ((RAW_DATA_TYPE)RawDataTypeComboBox.SelectedIndex)
            {
                case RAW_DATA_TYPE.RAW_DATA_BAYER:
                    {
                        ofd.Filter = "Param. file (*.raw)|*.raw";
                        break;
                    }
                case RAW_DATA_TYPE.RAW_DATA_YUV:
                    {
                        ofd.Filter = "Binary file (*.yuv)|*.yuv";
                        break;
                    }
                default:
                    {
                        ofd.Filter = "All files (*.*)|*.*";
                        break;
                    }
            }

            // Start is enabled as soon as the dialog returns OK, whichever box ends up receiving
            // the path.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                StartInjectRawButton.Enabled = true;
                if(NormalRadioButton.Checked)
                {
                    if (FileSelectType == 0)
                    {
                        // The selected names are joined with ';' and no trailing separator;
                        // UploadRawFile later splits the text on the same character. For example,
                        // a.raw and b.raw become "a.raw;b.raw".
                        int count = ofd.FileNames.Length;
                        int i = 1;
                        //Update select raw file path to textbox.
                        FilePathTextBox.Text = "";
                        foreach (String file in ofd.FileNames)
                        {
                            FilePathTextBox.Text += file;
                            if (i < count) { FilePathTextBox.Text += ";"; }
                            i++;
                        }
                    }
                }else if(HdrRadioButton.Checked)
                {
                    // FileSelectType is 1 after switching to short/long mode, so the first pick
                    // fills the short box unless the long box was clicked first.
                    if (FileSelectType == 1)
                    {
                        //Full file name
                        ShortExposureTextBox.Text = ofd.FileName;
                    }
                    else if (FileSelectType == 2)
                    {
                        //Full file name
                        LongExpoureTextBox.Text = ofd.FileName;
                    }
                }
              
            }
            else
            {
                // Cancelling the dialog restores placeholders and control states, including the
                // Start button that may have been enabled by an earlier selection.
                InitializeButtonStatus();
            }
        }

        /// <summary>
        /// In normal mode the Start button tracks whether the path box holds a real selection. In
        /// short/long mode this handler changes nothing, because those boxes set no text-change
        /// handler.
        /// </summary>
        private void FilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            //Check select file status.
            switch ((RAW_DATA_TYPE)RawDataTypeComboBox.SelectedIndex)
            {
                case RAW_DATA_TYPE.RAW_DATA_BAYER:
                case RAW_DATA_TYPE.RAW_DATA_YUV:
                    {
                        // RawMode is read as it is at the moment the text changes. The radio
                        // handlers reset the text before they update RawMode, so during a mode
                        // switch this check still sees the previous mode.
                        if(RawMode == 0)
                        {
                            if (FilePathTextBox.Text.Equals(FILE_SELECT_BOX_NAME))
                            {
                                StartInjectRawButton.Enabled = false;
                                StopInjectRawButton.Enabled = false;
                            }
                            else
                            {
                                StartInjectRawButton.Enabled = true;
                            }
                        }                         
                        break;
                    }
               default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Switching between Bayer and YUV goes through the full reset, so paths and the format
        /// list are rebuilt for the new type.
        /// </summary>
        private void RawDataTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitializeButtonStatus();
        }

        /// <summary>
        /// The result is the frame-format word sent in WriteRawInfo. For YUV, and for any unknown
        /// type, the result is always 0. The parameter fromat is a format index from the format
        /// list.
        /// </summary>
        private uint CalculatePixelFormat(uint type, uint fromat,uint bayer_bit)
        {
            uint frame_format = 0;

            if (type == (uint)RAW_DATA_TYPE.RAW_DATA_BAYER)
            {
                // Worked example: 12BPP (bit index 2) with BAYER GR (format 1) gives 20 + 2 * 12 +
                // 1 = 45. Bit indices 0 to 4 and format indices 0 to 11 give codes from 20 to 79.
                frame_format = FRAME_RGB_BAYER_BASE + bayer_bit * PIXEL_BAYERID_MAX + fromat;
            }else if (type == (uint)RAW_DATA_TYPE.RAW_DATA_YUV)
            {
                // The format index is cast to YUV_FORMAT_TYPE, but both the matching case and the
                // fall-through leave frame_format at 0.
                YUV_FORMAT_TYPE yuv_format = (YUV_FORMAT_TYPE)fromat;
                if(yuv_format == YUV_FORMAT_TYPE.YUV_FORMAT_422)
                {
                    frame_format = 0;
                }
              }

            return frame_format;
        }
        /// <summary>
        /// This method builds the 12-byte switch command and returns 0 on success or -1 on any
        /// failure or exception. It is called from worker threads and from FormClosed. Over USB it
        /// shows a message box and reports success without sending anything.
        /// </summary>
        private int SendInjectRawSwitch(Boolean on_off)
        {
            Int32 iRet = 0;
            Int32 offset = 0;
            UInt16 socket_num = 1;
            Int32 flash_addr = 0;
            Byte[] cmdByte = null;
            Byte[] tmpByte = null;
            UInt16 sub_cmd = 0x3202;
            UInt32 data_len = 8;
            LibComm.IQ_CMD_RESPONSE_S pIQCmdResponse;
            pIQCmdResponse.ResCode = LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_INIT;

            // The buffer size is 8 header bytes plus one Int32 parameter, 12 bytes in total. The
            // layout is sub_cmd (2 bytes), socket_num (2 bytes), flash_addr (4 bytes) and
            // cmd_param (4 bytes), each packed in the machine's byte order by BitConverter.
            UInt32 buffer_size = (UInt32)data_len + (UInt32)sizeof(Int32);
            UInt32 cmd_param = 0;

            if(on_off == true)
            {
                cmd_param = 1;
            }
            else
            {
                cmd_param = 0;
            }

            try
            {
                cmdByte = new Byte[buffer_size];
                tmpByte = BitConverter.GetBytes(sub_cmd);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, 0, tmpByte.Length);
                offset += tmpByte.Length;
                tmpByte = BitConverter.GetBytes(socket_num);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;
                tmpByte = BitConverter.GetBytes(flash_addr);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;
                tmpByte = BitConverter.GetBytes(cmd_param);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;

                // If the connect mode is neither USB nor Ethernet, nothing is sent. ResCode then
                // keeps its INIT value, so the check below returns -1.
                if (m_IQComm.ConnectMode == LibComm.CONNECT_MODE.CONNECT_MODE_USB)
                {
                    pIQCmdResponse.ResCode = LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS;
                    MessageBox.Show("USB Does not support  InjectRawSwitch");
                }
                else if (m_IQComm.ConnectMode == LibComm.CONNECT_MODE.CONNECT_MODE_ETHERNET)
                {
                    pIQCmdResponse = m_IQComm.SendApiPacket(LibComm.CAMERA_CMD_TYPE.CAMERA_CMD_TYPE_SET, cmdByte, cmdByte.Length);
                }

                if (pIQCmdResponse.ResCode != LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS)
                {
                    iRet = -1;
                }
            }
            catch (Exception)
            {
                // Any exception is reduced to -1, including one raised because m_IQComm is null,
                // so callers only see the return code.
                iRet = -1;
            }

            return iRet;
        }

        /// <summary>
        /// This method sends the 0x3201 command describing the frame, with width, height and the
        /// computed format code after the same 8-byte header as the switch command.
        /// SetRawToBoardTask calls it first, before injection is switched on. On a failed response
        /// it also posts a status message.
        /// </summary>
        private int WriteRawInfo(RawSetting rawsetting)
        {
            Int32 iRet = 0;
            Int32 offset = 0;
            UInt16 socket_num = 1;
            Int32 flash_addr = 0;
            Byte[] cmdByte = null;
            Byte[] tmpByte = null;
            UInt16 sub_cmd = 0x3201;
            UInt32 data_len = 8;
            LibComm.IQ_CMD_RESPONSE_S pIQCmdResponse;
            pIQCmdResponse.ResCode = LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_INIT;

            // The 12 extra bytes hold width, height and frame format as 4-byte values, which gives
            // a 20-byte buffer. If a field came out wider than 4 bytes, BlockCopy would throw and
            // the method would return -1.
            UInt32 buffer_size = (UInt32)data_len + 12 /*Raw Information*/;

            try
            {
                cmdByte = new Byte[buffer_size];
                tmpByte = BitConverter.GetBytes(sub_cmd);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, 0, tmpByte.Length);
                offset += tmpByte.Length;
                tmpByte = BitConverter.GetBytes(socket_num);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;
                tmpByte = BitConverter.GetBytes(flash_addr);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;

                // The type, format and bit indices come straight from the combo boxes'
                // SelectedIndex values captured in StartInjectRawButton_Click.
                UInt32 frame_format = CalculatePixelFormat(rawsetting.RawType, rawsetting.RawFormat, rawsetting.RawBayerBit);

                //Width size
                tmpByte = BitConverter.GetBytes(rawsetting.RawWidth);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;
                //Height size
                tmpByte = BitConverter.GetBytes(rawsetting.RawHeight);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;
                //Frame format
                tmpByte = BitConverter.GetBytes(frame_format);
                System.Buffer.BlockCopy(tmpByte, 0, cmdByte, offset, tmpByte.Length);
                offset += tmpByte.Length;

                if (m_IQComm.ConnectMode == LibComm.CONNECT_MODE.CONNECT_MODE_USB)
                {
                    MessageBox.Show("USB Does not support  WriteRawInfo");
                    pIQCmdResponse.ResCode = LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS;
                }
                else if (m_IQComm.ConnectMode == LibComm.CONNECT_MODE.CONNECT_MODE_ETHERNET)
                {
                    pIQCmdResponse = m_IQComm.SendApiPacket(LibComm.CAMERA_CMD_TYPE.CAMERA_CMD_TYPE_SET, cmdByte, cmdByte.Length);
                }

                if (pIQCmdResponse.ResCode != LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS)
                {
                    ChangeStatus("Write Raw Data Info Fail.");
                    iRet = -1;
                }
            }
            catch (Exception)
            {
                iRet = -1;
            }

            return iRet;
        }

        /// <summary>
        /// This method reads every path in the ';'-separated list, concatenates their bytes in list
        /// order and sends them in one UploadPacket call. In short/long mode that means the
        /// short-exposure bytes come first and the long-exposure bytes follow. It returns 0 on
        /// success and -1 otherwise.
        /// </summary>
        private int UploadRawFile(uint type, String rawPath)
        {
            Int32 iRet = 0;
            BinaryReader objBinaryReader = null;
            int nTotalSize = 0;
            String[] spstr;
            LibComm.IQ_CMD_RESPONSE_S pIQCmdResponse;

            pIQCmdResponse.ResCode = LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_INIT;

            // Types other than Bayer and YUV are rejected before any file is opened.
            if ((type != (uint)RAW_DATA_TYPE.RAW_DATA_BAYER) && (type != (uint)RAW_DATA_TYPE.RAW_DATA_YUV))
            {
                ChangeStatus("Not support transmission format.");
                return -1;
            }

            try
            {
                // Each file is opened twice: once to add up the sizes and once to copy the bytes.
                // The sizes are summed into an int.
                spstr = rawPath.Split(';');
                int count = spstr.Length;

                //1. Calculate for Total raw data size.
                for (int index = 0; index < count; index++)
                {
                    objBinaryReader = new BinaryReader(File.Open(spstr[index], FileMode.Open, FileAccess.Read));
                    nTotalSize += (int)objBinaryReader.BaseStream.Length;
                    objBinaryReader.Close();
                }

                //2. Store all data into temp array.
                int nOffset = 0;
                // Example: files of 100 and 200 bytes give a 300-byte buffer, with the second file
                // copied starting at offset 100.
                byte[] uploadfileByte = new byte[nTotalSize];
                for (int arrCount = 0; arrCount < count; arrCount++)
                {
                    int nsize = 0;

                    objBinaryReader = new BinaryReader(File.Open(spstr[arrCount], FileMode.Open, FileAccess.Read));

                    nsize = (int)objBinaryReader.BaseStream.Length;
                    objBinaryReader.ReadBytes(nsize).CopyTo(uploadfileByte, nOffset);

                    nOffset += nsize;
                    objBinaryReader.Close();
                }

                //3. Upload All RAW data to board.
                pIQCmdResponse = m_IQComm.UploadPacket(LibComm.CAMERA_CMD_TYPE.CAMERA_CMD_TYPE_FWUPDATE, 3, uploadfileByte, nTotalSize);

                // The upload is sent with CAMERA_CMD_TYPE_FWUPDATE and the value 3, and its
                // response code decides success. A successful upload reports the total byte count
                // in the status bar.
                if (pIQCmdResponse.ResCode != LibComm.IQ_RESPONSE_CODE_E.IQ_RESPONSE_CODE_SUCCESS)
                {
                    ChangeStatus("Upload Raw File Fail.");
                    iRet = -1;
                }
                else
                {
                    ChangeStatus(UPLOADFILE_STATUS_BAR + nTotalSize.ToString() + "Bytes.");
                }
            }
            catch (IOException ex)
            {
                // Only IOException is handled here, which includes files that are not found. Other
                // exceptions leave the method.
                iRet = -1;
                ChangeStatus("Open file failed - " + ex.Message.ToString() + ".");
            }

            return iRet;
        }

        /// <summary>
        /// All control values are read here on the UI thread, because the worker thread must not
        /// touch controls. Start and the mode radio buttons are disabled until the worker
        /// re-enables them through ChangeButtonStatus.
        /// </summary>
        private void StartInjectRawButton_Click(object sender, EventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    StartInjectRawButton.Enabled = false;
                    NormalRadioButton.Enabled = false;
                    HdrRadioButton.Enabled = false;

                    // The width and height boxes are limited to 0 to 9999, so the
                    // decimal-to-UInt32 casts always fit.
                    UInt32 width = (UInt32)RawImageWidthNumericUpDown.Value;
                    UInt32 height = (UInt32)RawImageHeightNumericUpDown.Value;
                    UInt32 type = (UInt32)RawDataTypeComboBox.SelectedIndex;
                    UInt32 bayerBit = (UInt32)BayerBitWidthComboBox.SelectedIndex;
                    UInt32 format = (UInt32)RawFormatComboBox.SelectedIndex;
                    String rawPath;

                    // In short/long mode the two paths are joined with ';', so UploadRawFile
                    // handles them as a two-file list with the short file first.
                    if (RawMode == 0)
                    {
                        rawPath = FilePathTextBox.Text;
                    }
                    else
                    {
                        rawPath = ShortExposureTextBox.Text + ";" + LongExpoureTextBox.Text;
                    }

                    RawSetting rawSetting = new RawSetting(width, height, type, format, bayerBit, rawPath);

                    //Start new background thread
                    Thread UploadRawTask = new Thread(new ParameterizedThreadStart(SetRawToBoardTask));
                    // The thread is started without being kept or joined; its results reach the UI
                    // only through ChangeStatus and ChangeButtonStatus.
                    UploadRawTask.Start(rawSetting);

                }
                else
                {
                    //Not device connect.
                    UploadDataSizeStatusLabel.Text = "Please check the EVB connect status.";
                    ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Not connect.";
                }
            }
            else 
            {
                UploadDataSizeStatusLabel.Text = "Current EVB status is disconnect.";
            }
        }

        private void StopInjectRawButton_Click(object sender, EventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    // Stop is disabled at once so that it cannot be pressed twice. StopRawTask
                    // re-enables Start and Select only after the switch-off succeeds.
                    StopInjectRawButton.Enabled = false;

                    //Start new background thread
                    Thread stopRawThread = new Thread(new ThreadStart(StopRawTask));
                    stopRawThread.Start();
                }
                else
                {
                    //Not device connect.
                    UploadDataSizeStatusLabel.Text = "Please check the EVB connect status.";
                    ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Not connect.";
                }
            }
            else
            {
                UploadDataSizeStatusLabel.Text = "Current EVB status is disconnect.";
            }
        }

        /// <summary>
        /// When the form closes while connected, the switch-off command is sent synchronously and
        /// its result is not checked. In the other cases only the labels change, and the window is
        /// already closing.
        /// </summary>
        private void FormNorraNia_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                   SendInjectRawSwitch(false);
                }
                else
                {
                    //Not device connect.
                    UploadDataSizeStatusLabel.Text = "Please check the EVB connect status.";
                    ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Not connect.";
                }
            }
            else
            {
                UploadDataSizeStatusLabel.Text = "Current EVB status is disconnect.";
            }
        }

        //Update information on the UI
        private void UpdateStatusInfo(String param1)
        {
            UploadDataSizeStatusLabel.Text = param1;
        }

        /// <summary>
        /// BeginInvoke queues UpdateStatusInfo on the UI thread and returns at once, so the label
        /// may change after the caller has already moved on.
        /// </summary>
        private void ChangeStatus(String strResult)
        {
            try
            {
                // BeginInvoke throws InvalidOperationException when the form has no window handle,
                // which is why that exception is caught.
                this.BeginInvoke(new UpdateStatusInfoHandle(UpdateStatusInfo), strResult);
            }
            catch (InvalidOperationException)
            {
                // The form has been closed, so there is no status bar left to update.
            }
        }

        //Update Button enable status
        private void UpdateButtonStatus(bool startButtonEnable, bool stopButtonEnable, bool selectFileEnable)
        {
            // This runs on the UI thread through ChangeButtonStatus. The mode radio buttons follow
            // the Start button, so the mode can be changed only while Start is enabled.
            StartInjectRawButton.Enabled = startButtonEnable;
            StopInjectRawButton.Enabled = stopButtonEnable;
            SelectFilePathButton.Enabled = selectFileEnable;

            if (startButtonEnable)
            {
                NormalRadioButton.Enabled = true;
                HdrRadioButton.Enabled = true;
            }
            else
            {
                NormalRadioButton.Enabled = false;
                HdrRadioButton.Enabled = false;
            }
        }

        /// <summary>
        /// Workers call this instead of UpdateButtonStatus because only the UI thread may change
        /// control states. The three flags are passed on unchanged.
        /// </summary>
        private void ChangeButtonStatus(bool startButtonEnable, bool stopButtonEnable, bool selectFileEnable)
        {
            try
            {
                this.BeginInvoke(new UpdateButtonStatusHandle(UpdateButtonStatus), startButtonEnable, stopButtonEnable, selectFileEnable);
            }
            catch (InvalidOperationException)
            {
                // The form has been closed, so there are no buttons left to update.
            }
        }

        /// <summary>
        /// This runs on a worker thread started by Start, and the order matters: first describe the
        /// frame, then switch injection on, then upload the data.
        /// </summary>
        private void SetRawToBoardTask(object objList)
        {
            RawSetting rawSetting = (RawSetting)objList;
            // When the frame description fails, only Stop is left enabled. The user must press
            // Stop, which turns the switch off and brings back Start and Select.
            if (WriteRawInfo(rawSetting) != 0)
            {
               ChangeButtonStatus(false, true, false);
                MessageBox.Show("Set Raw Data Info Fail.");
                return;
            }

            // If the switch cannot be turned on, the UI ends in the same state as above, with only
            // Stop enabled.
            if (SendInjectRawSwitch(true) != 0)
            {
               ChangeButtonStatus(false, true, false);
                MessageBox.Show("Set Start Switch Fail.");
                return;
            }

            // The status text is posted before the upload, and UploadRawFile overwrites it with
            // the byte count or an error.
            ChangeStatus("Uploading Raw File.");
            if (UploadRawFile(rawSetting.RawType, rawSetting.RawPath) != 0)
            {
                // Nothing was injected, so the switch goes off again.
                SendInjectRawSwitch(false);
               // After a failed upload the switch has already been turned off, so Start and Select
               // are enabled again, but Stop is not.
               ChangeButtonStatus(true, false, true);
                MessageBox.Show("Upload Raw Data Fail.");
                return;
            }

              // After a successful upload injection stays on, and only Stop is enabled to end it.
              ChangeButtonStatus(false, true, false);
        }

        /// <summary>
        /// This runs on the worker thread started by Stop. If the switch-off fails it shows a
        /// message and returns without changing any buttons.
        /// </summary>
        private void StopRawTask()
        {
            if (SendInjectRawSwitch(false) != 0)
            {
                MessageBox.Show("Set Start Switch Fail.");
                return;
            }

            ChangeStatus("Stop Upload Raw File.");
            // Start and Select are enabled again only after the board has accepted the switch-off.
            ChangeButtonStatus(true, false, true);
  
        }

        /// <summary>
        /// Only the radio button that became checked does the work; the one being unchecked does
        /// nothing. The path texts are reset before RawMode and FileSelectType change, so a later
        /// start always uses the mode selected here.
        /// </summary>
        private void NormalRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.NormalRadioButton.Checked)
            {
                FilePathTextBox.Enabled = true;
                ShortExposureFileLabel.Enabled = false;
                ShortExposureTextBox.Enabled = false;
                LongExposureFileLabel.Enabled = false;
                LongExpoureTextBox.Enabled = false;

                //Reset default textbox value
                FilePathTextBox.Text = FILE_SELECT_BOX_NAME;
                ShortExposureTextBox.Text = FILE_SHORT_EXPOSURE_NAME;
                LongExpoureTextBox.Text = FILE_LONG_EXPOSURE_NAME;

                // The next file chosen goes to the main path box, and Start reads its path from
                // FilePathTextBox.
                RawMode = 0;
                FileSelectType = 0;
            }
        }

        /// <summary>
        /// Switching to short/long mode disables the main path box and clears any earlier
        /// selection, so both exposure files must be chosen again.
        /// </summary>
        private void HdrRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.HdrRadioButton.Checked)
            {
                FilePathTextBox.Enabled = false;
                ShortExposureFileLabel.Enabled = true;
                ShortExposureTextBox.Enabled = true;
                LongExposureFileLabel.Enabled = true;
                LongExpoureTextBox.Enabled = true;

                //Reset default textbox value
                FilePathTextBox.Text = FILE_SELECT_BOX_NAME;
                ShortExposureTextBox.Text = FILE_SHORT_EXPOSURE_NAME;
                LongExpoureTextBox.Text = FILE_LONG_EXPOSURE_NAME;

                RawMode = 1;
                // The short-exposure box is the default target of the next file chosen.
                FileSelectType = 1;
            }
        }

        /// <summary>
        /// Clicking a box only records it as the target of the next file chosen; the file itself is
        /// picked with the Select button.
        /// </summary>
        private void ShortExposureTextBox_MouseClick(object sender, MouseEventArgs e)
        {
           
            FileSelectType = 1;
        }

        /// <summary>
        /// This makes the long-exposure box the target of the next file chosen.
        /// </summary>
        private void LongExpoureTextBox_MouseClick(object sender, MouseEventArgs e)
        {
            
            FileSelectType = 2;
        }

        /// <summary>
        /// This makes the main path box the target, the only target normal mode uses.
        /// </summary>
        private void FilePathTextBox_MouseClick(object sender, MouseEventArgs e)
        {
            
            FileSelectType = 0;
        }

        }
}
