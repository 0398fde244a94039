/*
 * Sends data to the board through the shared static IQComm. The user picks one of four data types,
 * then either chooses a file in a dialog or types a comma-separated list of numbers, and the bytes
 * go out as one UploadPacket call. InitializeButtonStatus alone sets the layout and which controls
 * are enabled, from the connection state and the selected type; the constructors, a type change
 * and a cancelled file dialog all run it. The Run button is the gate: a confirmed file choice or
 * Enter in number mode enables it, and any text change in number mode disables it again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LibComm;

namespace DalriZa
{
    /// <summary>
    /// PrilaVo - User upload tool sample code
    /// </summary>
    public partial class FormDalriZa : Form
    {
        /// <summary>
        /// Connect JaldeBex EVB by iqcomm
        /// </summary>
        static IQComm m_IQComm = null;
        /// <summary>
        /// Static like m_IQComm, so values set by the second constructor stay for every later form,
        /// including one built with the parameterless constructor, which does not reset them.
        /// </summary>
        static ChipID m_ChipID = ChipID.SSC8528;
        static ApiVersion m_ApiVersion = ApiVersion.v2;
        const bool CHECK_CONNECT_STATUS = true;
        const String UPLOADFILE_FORM_NAME = "PrilaVo - Upload File Tool (Sample) - Ver 1.0";
        /// <summary>
        /// The size or N/A is appended straight after this prefix, so 1024 bytes shows as "Upload
        /// Data Size : 1024Bytes.".
        /// </summary>
        const String UPLOADFILE_STATUS_BAR = "Upload Data Size : ";

        /// <summary>
        /// The default selection is index 1, the binary file entry in CUST_UPLOADFILE_TYPE_NAME;
        /// the second constructor uses the literal 1 instead of this field.
        /// </summary>
        static int UPLOAD_FILE_CURRENT_TYPE_INDEX = 1;
        /// <summary>
        /// The position of each name is cast to UPLOAD_FILE_CMD_TYPE and sent as the upload
        /// sub-type, so the order must follow that enum's numbering.
        /// </summary>
        static String[] CUST_UPLOADFILE_TYPE_NAME = new String[]
        { "IQ API - Xml File", "IQ API - Binary File", "FW - Image File" , "Variable Structure" };

        /// <summary>
        /// Constructor - without IQComm
        /// </summary>
        public FormDalriZa()
        {
            // The controls must exist before items are added. Setting SelectedIndex raises
            // SelectedIndexChanged, which runs InitializeButtonStatus once before the explicit
            // call below.
            InitializeComponent();
            for (int i = 0; i < CUST_UPLOADFILE_TYPE_NAME.Length; i++)
            {
                FileTypeComboBox.Items.Add(CUST_UPLOADFILE_TYPE_NAME[i]);
            }
            FileTypeComboBox.SelectedIndex = UPLOAD_FILE_CURRENT_TYPE_INDEX;
            this.Text = UPLOADFILE_FORM_NAME;
            InitializeButtonStatus();
        }
    
        /// <summary>
        /// Constructor - with inputting iqcomm
        /// </summary>
        /// <param name="iqcomm"></param>
        public FormDalriZa(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            InitializeComponent();
            // The connection is stored before SelectedIndex is set, so the InitializeButtonStatus
            // run that SelectedIndexChanged triggers already sees it.
            m_IQComm = iqcomm;
            m_ChipID = id;
            m_ApiVersion = version;
            for (int i = 0; i < CUST_UPLOADFILE_TYPE_NAME.Length; i++)
            {
                FileTypeComboBox.Items.Add(CUST_UPLOADFILE_TYPE_NAME[i]);
            }
            FileTypeComboBox.SelectedIndex = 1;
            this.Text = UPLOADFILE_FORM_NAME;
            InitializeButtonStatus();
        }

        /// <summary>
        /// Initalize whole buttons status.
        /// </summary>
        private void InitializeButtonStatus()
        {
            // Three states decide what is enabled: no IQComm object, an object that is not
            // connected, and a connected one. Run always starts disabled here, and only the
            // connected branch enables the type list, the box and, for file types, the file
            // button.
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    this.FileTypeComboBox.Enabled = true;
                    this.FilePathTextBox.Enabled = true;
                    this.RunUploadFileButton.Enabled = false;
                    this.ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Success.";
                    this.UploadDataSizeStatusLabel.Text = UPLOADFILE_STATUS_BAR + "N/A";
                    // For the three file types the box becomes a read-only, multi-line path
                    // display holding a prompt. For the variable type it becomes an editable
                    // single line, and the label moves up to sit beside it. Changing Text here
                    // raises TextChanged, which in variable mode disables Run again.
                    UPLOAD_FILE_CMD_TYPE fileTypeComboBox_Index = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
                    switch (fileTypeComboBox_Index)
                    {
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                            this.SelectFilePathButton.Enabled = true;
                            this.FilePathLabel.Text = "Select File Path : ";
                            this.FilePathTextBox.Text = "Select the upload file path.";
                            this.FilePathTextBox.ReadOnly = true;
                            this.FilePathTextBox.Multiline = true;
                            this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
                            this.FilePathLabel.Location = new System.Drawing.Point(12, 76);
                            break;
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_NUM_STRUCT:
                            this.SelectFilePathButton.Enabled = false;
                            this.FilePathLabel.Text = "Input Variable : ";
                            this.FilePathTextBox.Text = "";
                            this.FilePathTextBox.ReadOnly = false;
                            this.FilePathTextBox.Multiline = false;
                            this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
                            this.FilePathLabel.Location = new System.Drawing.Point(12, 54);
                            break;
                    }
                }
                else
                {
                    // Not connected: the type list and the box are disabled, so nothing can be
                    // chosen or typed, but the layout still follows the selected type.
                    this.FileTypeComboBox.Enabled = false;
                    this.FilePathTextBox.Enabled = false;
                    this.RunUploadFileButton.Enabled = false;
                    this.ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Not connect.";
                    this.UploadDataSizeStatusLabel.Text = UPLOADFILE_STATUS_BAR + "N/A";
                    UPLOAD_FILE_CMD_TYPE fileTypeComboBox_Index = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
                    switch (fileTypeComboBox_Index)
                    {
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                            this.SelectFilePathButton.Enabled = false;
                            this.FilePathLabel.Text = "Select File Path : ";
                            this.FilePathTextBox.Text = "Select the upload file path.";
                            this.FilePathTextBox.ReadOnly = true;
                            this.FilePathTextBox.Multiline = true;
                            this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
                            this.FilePathLabel.Location = new System.Drawing.Point(12, 76);
                            break;
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_NUM_STRUCT:
                            this.SelectFilePathButton.Enabled = false;
                            this.FilePathLabel.Text = "Input Variable : ";
                            this.FilePathTextBox.Text = "";
                            this.FilePathTextBox.ReadOnly = false;
                            this.FilePathTextBox.Multiline = false;
                            this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
                            this.FilePathLabel.Location = new System.Drawing.Point(12, 54);
                            break;
                    }
                }
            }
            else
            {
                // No IQComm object, as with the parameterless constructor when no earlier form set
                // one; this gives the same locked state as the disconnected branch with a
                // different status text.
                this.FileTypeComboBox.Enabled = false;
                this.FilePathTextBox.Enabled = false;
                this.RunUploadFileButton.Enabled = false;
                this.ConnectStatusLabel.Text = "JaldeBex EVB - Connect Status : Object is not declared.";
                this.UploadDataSizeStatusLabel.Text = UPLOADFILE_STATUS_BAR + "N/A";
                UPLOAD_FILE_CMD_TYPE fileTypeComboBox_Index = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
                switch (fileTypeComboBox_Index)
                {
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                        this.SelectFilePathButton.Enabled = false;
                        this.FilePathLabel.Text = "Select File Path : ";
                        this.FilePathTextBox.Text = "Select the upload file path.";
                        this.FilePathTextBox.ReadOnly = true;
                        this.FilePathTextBox.Multiline = true;
                        this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
                        this.FilePathLabel.Location = new System.Drawing.Point(12, 76);
                        break;
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_NUM_STRUCT:
                        this.SelectFilePathButton.Enabled = false;
                        this.FilePathLabel.Text = "Input Variable : ";
                        this.FilePathTextBox.Text = "";
                        this.FilePathTextBox.ReadOnly = false;
                        this.FilePathTextBox.Multiline = false;
                        this.FilePathTextBox.Location = new System.Drawing.Point(150, 54);
                        this.FilePathLabel.Location = new System.Drawing.Point(12, 54);
                        break;
                }
            }
        }

        /// <summary>
        /// By changing current transmission file type.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any type change resets the layout, the prompt text and Run, so a path or numbers
            // entered for the previous type are discarded.
            InitializeButtonStatus();
        }

        /// <summary>
        /// To select current upload file path.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectFilePathButton_Click(object sender, EventArgs e)
        {
            // The filter follows the selected type: .xml, .bin, or all files for the image type
            // and any other index.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = Application.StartupPath;
            UPLOAD_FILE_CMD_TYPE fileTypeComboBox_Index = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
            switch (fileTypeComboBox_Index)
            {
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                    fileDialog.Filter = "Param. file (*.xml)|*.xml";
                    break;
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                    fileDialog.Filter = "Binary file (*.bin)|*.bin";
                    break;
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                    fileDialog.Filter = "All files (*.*)|*.*";
                    break;
                default:
                    fileDialog.Filter = "All files (*.*)|*.*";
                    break;
            }
            // On OK, Run is enabled before the path is written; TextChanged ignores the file
            // types, so Run stays enabled. On cancel, InitializeButtonStatus restores the prompt
            // and disables Run, which drops any path chosen earlier.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                this.RunUploadFileButton.Enabled = true;
                this.FilePathTextBox.Text = fileDialog.FileName;
            }
            else
            {
                InitializeButtonStatus();
            }
        }

        /// <summary>
        /// Check IQ comm and upload selected file process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunUploadFileButton_Click(object sender, EventArgs e)
        {
            // The connection is rechecked at click time rather than taken from the enabled state
            // of the buttons; each failure only writes to the status label and the console.
            if (m_IQComm != null)
            {
                if (m_IQComm.IsConnected())
                {
                    // Each uploading branch replaces SendBuf and iDataByte before UploadPacket, so
                    // this one-byte array is never sent.
                    byte[] SendBuf = new byte[1];
                    int iDataByte = 0;
                    UPLOAD_FILE_CMD_TYPE fileTypeComboBox_Index = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
                    switch (fileTypeComboBox_Index)
                    {
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                            {
                                try
                                {
                                    // Reads the whole file into memory and sends it as one packet,
                                    // with its length as the byte count. A missing or locked file
                                    // raises an IOException subtype, which is reported in the
                                    // label; exceptions of other types are not caught here.
                                    using (BinaryReader br = new BinaryReader(File.Open(this.FilePathTextBox.Text, FileMode.Open, FileAccess.Read)))
                                    {
                                        iDataByte = (int)(br.BaseStream.Length);
                                        SendBuf = br.ReadBytes(iDataByte);
                                    }

                                    Console.WriteLine("Open file successed. data size = " + iDataByte + " !");
                                    this.UploadDataSizeStatusLabel.Text = UPLOADFILE_STATUS_BAR + iDataByte.ToString() + "Bytes.";

                                    // The selected combo index goes along as the sub-type of the
                                    // CUST_CMD_UPLOAD command.
                                    m_IQComm.UploadPacket(CAMERA_CMD_TYPE.CUST_CMD_UPLOAD, (uint)this.FileTypeComboBox.SelectedIndex, SendBuf, iDataByte);
                                }
                                catch (IOException ex)
                                {
                                    Console.WriteLine("Open file failed - " + ex.Message.ToString());
                                    this.UploadDataSizeStatusLabel.Text = "Open file failed - " + ex.Message.ToString() + ".";
                                }
                            }
                            break;
                        case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_NUM_STRUCT:
                            {
                                try
                                {
                                    // Splits on runs of commas only. Spaces stay in the pieces,
                                    // and Convert.ToInt32 accepts surrounding spaces, so "1,,2, 3"
                                    // gives "1", "2", " 3", sent as the three bytes 1, 2, 3.
                                    string resplit = @"[,]+|[,]+([\s]+)";
                                    // An empty box or a trailing comma leaves an empty piece, and
                                    // a piece with '.' such as "1.5" also fails to convert. The
                                    // catch below then reports it, and the box may already be
                                    // partly rewritten: "5," fails on its second piece after the
                                    // box was set to "5,".
                                    string[] result_text = Regex.Split(this.FilePathTextBox.Text.ToString(), resplit);

                                    // One byte per piece; this count is both the length passed to
                                    // UploadPacket and the size shown in the label.
                                    iDataByte = result_text.Length;
                                    SendBuf = new byte[iDataByte];
                                    for (int i = 0; i < iDataByte; i++)
                                    {
                                        int tmp_value;
                                        tmp_value = (int)Convert.ToInt32(result_text[i]);
                                        // Only the upper end is clamped. A negative value makes
                                        // byte.Parse below throw an OverflowException, as does a
                                        // number beyond int range in Convert.ToInt32, and both
                                        // land in the catch.
                                        if (tmp_value > 255)
                                        {
                                            tmp_value = 255;
                                        }
                               
                                        SendBuf[i] = byte.Parse(tmp_value.ToString());
                                        // Rewrites the box with the clamped values, so "300, 7"
                                        // becomes "255,7", and "5" stays "5". Each rewrite raises
                                        // TextChanged, which disables Run again, so every resend
                                        // needs a fresh Enter.
                                        if (i == 0)
                                            this.FilePathTextBox.Text = tmp_value.ToString() + (iDataByte > 1 ? "," : "");
                                        else if (i == iDataByte - 1)
                                            this.FilePathTextBox.Text = this.FilePathTextBox.Text + tmp_value.ToString();
                                        else
                                            this.FilePathTextBox.Text = this.FilePathTextBox.Text + tmp_value.ToString() + ",";
                                    }

                                    this.UploadDataSizeStatusLabel.Text = UPLOADFILE_STATUS_BAR + iDataByte.ToString() + "Bytes.";

                                    m_IQComm.UploadPacket(CAMERA_CMD_TYPE.CUST_CMD_UPLOAD, (uint)this.FileTypeComboBox.SelectedIndex, SendBuf, iDataByte);
                                }
                                catch (Exception ex)
                                {
                                    // Any failed piece skips the upload entirely; the label shows
                                    // the exception message.
                                    Console.WriteLine("Variable Structure Transmission - " + ex.Message.ToString());
                                    this.UploadDataSizeStatusLabel.Text = "Variable Structure Transmission - " + ex.Message.ToString() + ".";
                                }
                            }
                            break;
                        // Reached for an index that matches none of the four cases, such as -1
                        // when nothing is selected; nothing is sent.
                        default:
                            Console.WriteLine("Not support transmission format.");
                            this.UploadDataSizeStatusLabel.Text = "Not support transmission format.";
                            return;
                    }
                }
                else
                {
                    Console.WriteLine("Please check the EVB connect status.");
                    this.UploadDataSizeStatusLabel.Text = "Please check the EVB connect status.";
                }
            }
            else
            {
                Console.WriteLine("Current EVB status is disconnect.");
                this.UploadDataSizeStatusLabel.Text = "Current EVB status is disconnect.";
            }
        }

        /// <summary>
        /// In variable mode any edit, whether typed or written back by the upload, disables Run, so
        /// numbers must be confirmed with Enter before the next send. File types leave Run to the
        /// file dialog.
        /// </summary>
        private void FilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            UPLOAD_FILE_CMD_TYPE FileTypeComboBoxCheck = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
            switch (FileTypeComboBoxCheck)
            {
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                    break;
                case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_NUM_STRUCT:
                    {
                        this.RunUploadFileButton.Enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Enter enables Run only in variable mode, and the text is not checked here; bad input
        /// shows up only when Run parses it.
        /// </summary>
        private void FilePathTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                UPLOAD_FILE_CMD_TYPE FileTypeComboBoxCheck = (UPLOAD_FILE_CMD_TYPE)this.FileTypeComboBox.SelectedIndex;
                switch (FileTypeComboBoxCheck)
                {
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_XML_FILE:
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_BIN_FILE:
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_IMG_FILE:
                        break;
                    case UPLOAD_FILE_CMD_TYPE.CUST_CMD_UPLOAD_NUM_STRUCT:
                        {
                            this.RunUploadFileButton.Enabled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Allows digits, backspace (8), space, comma and period, and swallows any other character,
        /// including '-' and Enter's '\r'. PreviewKeyDown runs before this, so Enter still enables
        /// Run. Keys that produce no character, such as Delete or the arrows, never reach this
        /// handler.
        /// </summary>
        private void FilePathTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar == 8) || (e.KeyChar == ' ') || (e.KeyChar == ',') || (e.KeyChar == '.'))
                e.Handled = false;
            else
                e.Handled = true;
        }
    }
}
