/*
 * Reads and writes a video encoder's rate-control settings over an IQComm link, picking the USB,
 * UART or Ethernet call by the link's connect mode. A tree click or a combo change picks a
 * rate-control mode and rebuilds two tables of numeric inputs from item lists that SettingParser
 * fills; editing an input writes the new value back into the matching list. Read fetches the
 * attribute packet and then the parameter packet, strips their header and rebuilds both pages from
 * device data. Write first checks that the device's current codec matches the combo, then turns
 * the lists into byte packets and sends them. FIXQP modes have no parameter page, so Read and
 * Write both stop after the attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LibComm;
using ElvaRo;

namespace ElvaRo
{

    public partial class FormElvaRo : Form
    {
        /// <summary>
        /// Byte count of the prefix before the first data word in received payloads, and of the
        /// prefix the Write methods build: a 2-byte API id, a 2-byte version_pre and a 4-byte
        /// version_current, 2 + 2 + 4 = 8.
        /// </summary>
        private int header_size = 8;
        /// <summary>
        /// The API ids are used both to request packets and as the first two bytes of outgoing
        /// payloads; vencChannelApiId carries the channel number.
        /// </summary>
        private short vencChannelApiId = 0x3102;
        private short RcControlApiId = 0x3103;
        private short RcParammlApiId = 0x3104;
        /// <summary>
        /// Replaced by the caller's link in the second constructor; the parameterless constructor
        /// keeps this unconnected default.
        /// </summary>
        private IQComm m_IQComm = new IQComm();
        /// <summary>
        /// Read once from application settings; GuiSetLayout subtracts it from each width and
        /// height so child controls stay inside their parents' borders.
        /// </summary>
        private int m_GuiBorderWidth = Properties.Settings.Default.GuiBorderWidth;
        private TableLayoutPanel table = new TableLayoutPanel();
        /// <summary>
        /// Shared by the page builders, the ValueChanged handlers and the Write methods. List order
        /// is both the row order on screen and the word order in the sent payload, so these stay in
        /// step.
        /// </summary>
        private List<GuiItem> RcAttrItemList = new List<GuiItem>();
        private List<GuiItem> RcParamItemList = new List<GuiItem>();
        private SettingParser m_settingParser = new SettingParser();

        public FormElvaRo()
        {
            InitializeComponent();
            TreeViewInit();
            RcModeComboxInit();
        }

        /// <summary>
        /// InitializeComponent must run before the two init calls, because they fill the tree and
        /// combo it creates. m_IQComm is assigned first so the connection check below uses the
        /// caller's link.
        /// </summary>
        public FormElvaRo(IQComm iqcomm, ChipID id, ApiVersion version)
        {
            m_IQComm = iqcomm;
            InitializeComponent();

            TreeViewInit();
            RcModeComboxInit();

            if (m_IQComm.IsConnected())
            {
                this.ReadButton.Enabled = true;
                this.WriteButton.Enabled = true;
                // Setting the channel spinner from the device raises its ValueChanged only if the
                // value differs, and that handler sends the channel straight back.
                GetChannelIDByAPI();
            }
            else
            {
                // Without a link, Read and Write stay off, so their packet code is never reached
                // from this form.
                this.ReadButton.Enabled = false;
                this.WriteButton.Enabled = false;
            }
        }

        /// <summary>
        /// The root is left without a Name so that treePageItem_MouseClick ignores it. Only the
        /// H264 and H265 children carry names, and image index 1 marks them.
        /// </summary>
        private void TreeViewInit()
        {
            TreeNode root = new TreeNode("Bitrate");
            root.ImageIndex = 0;
            this.treePageItem.Nodes.Add(root);

            // Create node H264...
            TreeNode H264 = new TreeNode("H264");
            H264.Name = "H264";
            H264.ImageIndex = 1;
            H264.SelectedImageIndex = 1;
            root.Nodes.Add(H264);

            // Create node H265...
            TreeNode H265 = new TreeNode("H265");
            H265.Name = "H265";
            H265.ImageIndex = 1;
            H265.SelectedImageIndex = 1;
            root.Nodes.Add(H265);
        }

        /// <summary>
        /// Item order is a contract: changeRcModeType selects by these positions, such as 2 for
        /// H264AVBR and 3 for H264FIXQP, and GetRcModeByName matches these exact strings.
        /// </summary>
        private void RcModeComboxInit()
        {
            this.RcModeComboBox.Items.Add("H264CBR");
            this.RcModeComboBox.Items.Add("H264VBR");
            this.RcModeComboBox.Items.Add("H264AVBR");
            this.RcModeComboBox.Items.Add("H264FIXQP");
            this.RcModeComboBox.Items.Add("H265CBR");
            this.RcModeComboBox.Items.Add("H265VBR");
            this.RcModeComboBox.Items.Add("H265AVBR");
            this.RcModeComboBox.Items.Add("H265FIXQP");
            this.RcModeComboBox.Text = "H264CBR";
        }

        /// <summary>
        /// Exactly one of the two arrow buttons is visible and enabled at a time, so the user can
        /// always undo the collapse. Collapsing Panel1 widens Panel2, which is why the layout is
        /// redone afterwards.
        /// </summary>
        private void GuiPageItemCollapse(bool bCollapse)
        {
            if (bCollapse)
            {
                this.splitContainerItem.Panel1Collapsed = true;
                this.btnPageItemExpand.Enabled = true;
                this.btnPageItemExpand.Visible = true;
                this.btnPageItemCollapse.Enabled = false;
                this.btnPageItemCollapse.Visible = false;

            }
            else
            {
                this.splitContainerItem.Panel1Collapsed = false;

                this.btnPageItemExpand.Enabled = false;
                this.btnPageItemExpand.Visible = false;
                this.btnPageItemCollapse.Enabled = true;
                this.btnPageItemCollapse.Visible = true;
            }

            GuiSetLayout();
        }

        private void GuiSetLayout()
        {
            // A zero client size (such as while minimized) would produce negative sizes below, so
            // layout is skipped until the form has a real area.
            if (this.ClientSize.Width == 0 || this.ClientSize.Height == 0)
            {
                return;
            }

            this.splitContainerItem.Width = this.ClientSize.Width - (m_GuiBorderWidth);
            this.splitContainerItem.Height = this.ClientSize.Height - (m_GuiBorderWidth);
            this.RightContentPanel.Width = this.splitContainerItem.Panel2.Width - (m_GuiBorderWidth);
            // The right side is stacked from the top: settings bar, content panel, log box. The
            // content panel gets what is left. With the designer's 45-pixel bar and 58-pixel log,
            // a 538-pixel Panel2 gives 435 minus the border width.
            this.RightContentPanel.Height = this.splitContainerItem.Panel2.Height - this.SettingTitlePanel.Height - this.LogTextBox.Height - (m_GuiBorderWidth);

            this.SettingTitlePanel.Width = this.splitContainerItem.Panel2.Width - (m_GuiBorderWidth);

            this.treePageItem.Height = this.splitContainerItem.Panel1.Height - (m_GuiBorderWidth);

            int x = this.RightContentPanel.Location.X;
            int y = this.RightContentPanel.Location.Y;
            this.LogTextBox.Width = this.splitContainerItem.Panel2.Width - (m_GuiBorderWidth);
            // The log box is placed directly under the content panel using the height just
            // computed, so this must come after the content panel is resized.
            this.LogTextBox.Location = new Point(x, y + this.RightContentPanel.Height);
        }

        private void btnPageItemCollapse_Click_1(object sender, EventArgs e)
        {
            GuiPageItemCollapse(true);
        }

        private void btnPageItemExpand_Click(object sender, EventArgs e)
        {
            GuiPageItemCollapse(false);
        }

        /// <summary>
        /// Also wired to the form's Shown event, so the first layout happens once the real client
        /// size is known.
        /// </summary>
        private void FormPrilaVoSample_SizeChanged(object sender, EventArgs e)
        {
            GuiSetLayout();
        }

        private void treePageItem_MouseClick(object sender, MouseEventArgs e)
        {
            // MouseClick gives client coordinates, which is what GetNodeAt expects; clicks on
            // empty tree space return null.
            TreeNode node = treePageItem.GetNodeAt(new Point(e.X, e.Y));

            // The root node has no Name, and blank space has no node, so clicking them does
            // nothing. Any named node other than H264 opens the H265 page.
            if (node != null && !string.IsNullOrEmpty(node.Name))
            {
                // The node name (H264 or H265) becomes the page title, matching the codec prefix
                // that ReadButton_Click writes there.
                TitleLabel.Text = node.Name;
                string rcMode;
                if (node.Name == "H264")
                {
                    rcMode = "H264CBR";
                }
                else
                {
                    rcMode = "H265CBR";
                }
                // Write takes its mode from the combo, so it follows the page.
                RcModeComboBox.SelectedItem = rcMode;
                // Setting SelectedItem above also raises RcModeComboBox_SelectedIndexChanged when
                // the index actually changes, so the page can be rebuilt there as well as here.
                ChangeSettingPage(rcMode);
            }
        }

        /// <summary>
        /// Raised by user picks and by code that changes the selection, such as the tree click
        /// handler and changeRcModeType when called with changeType true.
        /// </summary>
        private void RcModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeSettingPage(RcModeComboBox.SelectedItem.ToString());
        }

        private void ChangeSettingPage(string rcMode)
        {
            // Unknown names fall back to H264CBR inside GetRcModeByName, so this cast always gets
            // one of the eight modes.
            RC_MODE_TYPE type = (RC_MODE_TYPE)GetRcModeByName(rcMode);
            ShowRcParamGui(type);
            // Passing false retitles the tables without touching the combo, which keeps this call
            // from raising the combo's SelectedIndexChanged again.
            changeRcModeType(false, type);
            // A null buffer asks the parser for lists without device data; Read later calls the
            // same methods with the received payload.
            ShowRcAttrPage(type, null);
            ShowRcParamPage(type, null);
        }

        /// <summary>
        /// DoubleBuffered is protected on Control, so it is set on the form through reflection.
        /// This runs on every paint of the attribute table, not only once.
        /// </summary>
        private void DataSheetTableLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
            //Turn on double buffering
            this.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this, true, null);
        }

        /// <summary>
        /// The index mirrors the combo order from RcModeComboxInit. For example, RC_MODE_H265FIXQP
        /// gives index 7, which is "H265FIXQP", and the titles become VENC_ATTR_H265_FIXQP and
        /// VENC_PARAM_H265_FIXQP.
        /// </summary>
        private void changeRcModeType(bool changeType, RC_MODE_TYPE type)
        {
            int index = 0;
            string modeName = getEncodeAndRcMode(type);

            switch (type) // RC attr type
            {
                case RC_MODE_TYPE.RC_MODE_H264CBR: // RC_MODE_H264CBR:
                    index = 0;
                    break;
                case RC_MODE_TYPE.RC_MODE_H264VBR: // RC_MODE_H264_VBR:
                    index = 1;
                    break;
                case RC_MODE_TYPE.RC_MODE_H264FIXQP: // RC_MODE_H264_FIXQP:
                    index = 3;
                    break;
                case RC_MODE_TYPE.RC_MODE_H264AVBR: // RC_MODE_H264_AVBR:
                    index = 2;
                    break;
                case RC_MODE_TYPE.RC_MODE_H265CBR: // RC_MODE_H265_CBR:
                    index = 4;
                    break;
                case RC_MODE_TYPE.RC_MODE_H265VBR: // RC_MODE_H265_VBR
                    index = 5;
                    break;
                case RC_MODE_TYPE.RC_MODE_H265FIXQP: // RC_MODE_H265_FIXQP
                    index = 7;
                    break;
                case RC_MODE_TYPE.RC_MODE_H265AVBR: // RC_MODE_H265_AVBR
                    index = 6;
                    break;
                // An unlisted mode keeps index 0. getEncodeAndRcMode then returns an empty name,
                // so the titles end in a bare underscore.
                default:
                    break;
            }

            if (changeType)
            {
                // ReadButton_Click passes true to bring the combo in line with the device's mode.
                // Changing SelectedIndex raises SelectedIndexChanged, which rebuilds both pages
                // without device data.
                this.RcModeComboBox.SelectedIndex = index;
            }

            DataTitleLabel.Text = "VENC_ATTR_" + modeName;
            RcParamTitleLabel.Text = "VENC_PARAM_" + modeName;
        }

        private void changeStatusInfo(RC_MODE_TYPE type)
        {
            string strInfo;
            string modeName = getEncodeAndRcMode(type);
            strInfo = "Rc Mode: " + modeName;

            // The label is assigned only when the text differs; the text reads like "Rc Mode:
            // H264_VBR".
            if (strInfo != CurStripStatusLabel.Text)
            {
                CurStripStatusLabel.Text = strInfo;
            }
        }

        /// <summary>
        /// Rebuilds the attribute table from scratch, so it is called after each change of
        /// RcAttrItemList. Controls flow left to right through two columns, so a label and its
        /// spinner share a row only if every item is a numericUpDown. An item of any other type
        /// adds just a label, and the next label then takes the empty cell.
        /// </summary>
        private void GenerateGuiPage(List<GuiItem> guiItemList)
        {
            this.DataSheetTableLayoutPanel.Controls.Clear();
            this.DataSheetTableLayoutPanel.ColumnStyles.Clear();
            this.DataSheetTableLayoutPanel.RowStyles.Clear();
            this.DataSheetTableLayoutPanel.AutoScroll = true;
            this.DataSheetTableLayoutPanel.BackColor = Color.White;
            this.DataSheetTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.DataSheetTableLayoutPanel.ColumnCount = 2;

            int rowHeigh = 30;
            // Each row is 30 pixels plus 10 spare. Five items give 160, and DataPanel grows to 160
            // + 47 for the title strip, or 207.
            int allHeigh = (guiItemList.Count * rowHeigh + 10);
            this.DataPanel.Height = allHeigh + this.panel1.Height;
            this.DataSheetTableLayoutPanel.Height = allHeigh;

            this.DataSheetTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, this.DataSheetTableLayoutPanel.Width * 0.4F));
            this.DataSheetTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, this.DataSheetTableLayoutPanel.Width * 0.6F));
            // The second column's style value (panel width × 0.6) is reused as the spinner's pixel
            // width. With the designer's 317-pixel table that is 190.2, truncated to 190. The
            // left/right anchor then stretches the spinner to its cell.
            float width = this.DataSheetTableLayoutPanel.ColumnStyles[1].Width;

            for (int i = 0; i < guiItemList.Count; i++)
            {
                this.DataSheetTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeigh));

                Label newLabel = new Label();
                newLabel.AutoSize = true;
                newLabel.Text = guiItemList[i].Text;
                newLabel.BackColor = Color.LightGray;
                newLabel.Anchor = AnchorStyles.Right | AnchorStyles.Left;
                this.DataSheetTableLayoutPanel.Controls.Add(newLabel);

                if (guiItemList[i].GuiType == "numericUpDown")
                {
                    var newNumericUpDown = new NumericUpDown();
                    // The control's Name holds the item's Tag; the ValueChanged handler uses it to
                    // find the item to update.
                    newNumericUpDown.Name = guiItemList[i].Tag;
                    newNumericUpDown.Maximum = new decimal(new int[] { guiItemList[i].MaxValue, 0, 0, 0 });
                    newNumericUpDown.Minimum = new decimal(new int[] { guiItemList[i].MinValue, 0, 0, 0 });
                    newNumericUpDown.Width = (int)width;
                    newNumericUpDown.Height = rowHeigh;
                    // The value is set before ValueChanged is hooked up, so filling the page does
                    // not write back into the list. It must lie between the bounds set above, or
                    // NumericUpDown throws.
                    newNumericUpDown.Value = guiItemList[i].DataValue;
                    newNumericUpDown.Anchor = AnchorStyles.Right | AnchorStyles.Left;
                    newNumericUpDown.ValueChanged += numericUpDown_ValueChanged;
                    // Hooked so that the wheel cannot change a value while the user scrolls over
                    // the page.
                    newNumericUpDown.MouseWheel += RcAttrNumericUpDown_MouseWheel;
                    this.DataSheetTableLayoutPanel.RowStyles[i].Height = rowHeigh;
                    this.DataSheetTableLayoutPanel.Controls.Add(newNumericUpDown);
                }
            }
        }

        /// <summary>
        /// Same row-by-row build as GenerateGuiPage for the parameter table, with 28-pixel rows, an
        /// extra 10 pixels of height and support for negative bounds.
        /// </summary>
        private void GenerateRcParamGuiPage(List<GuiItem> guiItemList)
        {
            this.RcParamTableLayoutPanel.Controls.Clear();
            this.RcParamTableLayoutPanel.ColumnStyles.Clear();
            this.RcParamTableLayoutPanel.RowStyles.Clear();
            this.RcParamTableLayoutPanel.AutoScroll = true;
            this.RcParamTableLayoutPanel.BackColor = Color.White;
            this.RcParamTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.RcParamTableLayoutPanel.ColumnCount = 2;

            int rowHeigh = 28;
            int allHeigh = (guiItemList.Count * rowHeigh + 10);
            this.RcParamPanel.Height = allHeigh + this.panel2.Height + 10 ;
            this.RcParamTableLayoutPanel.Height = allHeigh + 10;

            this.RcParamTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, this.RcParamTableLayoutPanel.Width * 0.4F));
            this.RcParamTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, this.RcParamTableLayoutPanel.Width * 0.6F));
            float width = this.RcParamTableLayoutPanel.ColumnStyles[1].Width;

            for (int i = 0; i < guiItemList.Count; i++)
            {
                this.RcParamTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeigh));

                Label newLabel = new Label();
                newLabel.AutoSize = true;
                newLabel.Text = guiItemList[i].Text;
                newLabel.BackColor = Color.LightGray;
                newLabel.Anchor = AnchorStyles.Right | AnchorStyles.Left;
                this.RcParamTableLayoutPanel.Controls.Add(newLabel);

                if (guiItemList[i].GuiType == "numericUpDown")
                {
                    var newNumericUpDown = new NumericUpDown();
                    newNumericUpDown.Name = guiItemList[i].Tag;

                    if (guiItemList[i].MaxValue < 0)
                    {
                        int tempVal = Math.Abs(guiItemList[i].MaxValue);
                        // A decimal built from int parts stores its sign in the flags word.
                        // int.MinValue sets just the sign bit, so a MaxValue of -10 becomes
                        // magnitude 10 with a minus sign, that is -10.
                        newNumericUpDown.Maximum = new decimal(new int[] { tempVal, 0, 0, int.MinValue });
                    }
                    else
                    {
                        newNumericUpDown.Maximum = new decimal(new int[] { guiItemList[i].MaxValue, 0, 0, 0 });
                    }

                    if (guiItemList[i].MinValue < 0)
                    {
                        int tempVal = Math.Abs(guiItemList[i].MinValue);
                        newNumericUpDown.Minimum = new decimal(new int[] { tempVal, 0, 0, int.MinValue });
                    }
                    else
                    {
                        newNumericUpDown.Minimum = new decimal(new int[] { guiItemList[i].MinValue, 0, 0, 0 });
                    }
                    newNumericUpDown.Width = (int)width;
                    newNumericUpDown.Height = rowHeigh;
                    // Assigned before the ValueChanged subscription for the same reason as on the
                    // attribute page: building the page must not rewrite RcParamItemList.
                    newNumericUpDown.Value = guiItemList[i].DataValue;
                    newNumericUpDown.Anchor = AnchorStyles.Right | AnchorStyles.Left;
                    newNumericUpDown.ValueChanged += RcParamNumericUpDown_ValueChanged;
                    newNumericUpDown.MouseWheel += RcParamNumericUpDown_MouseWheel;
                    this.RcParamTableLayoutPanel.RowStyles[i].Height = rowHeigh;
                    this.RcParamTableLayoutPanel.Controls.Add(newNumericUpDown);
                }
            }
        }

        /// <summary>
        /// Copies an edited attribute value, as its decimal string, into the RcAttrItemList item
        /// whose tag matches the control's Name. WriteRcAttr sends whatever those items then hold.
        /// </summary>
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown temp = (NumericUpDown)sender;
            string tag = temp.Name;
            String value = temp.Value.ToString();
            m_settingParser.UpdateItemValue(RcAttrItemList, tag, value);
        }

        /// <summary>
        /// The same as numericUpDown_ValueChanged, but it updates RcParamItemList, which
        /// WriteRcParam sends.
        /// </summary>
        private void RcParamNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown temp = (NumericUpDown)sender;
            string tag = temp.Name;
            String value = temp.Value.ToString();
            m_settingParser.UpdateItemValue(RcParamItemList, tag, value);
        }

        /// <summary>
        /// Marking the wheel event handled stops NumericUpDown from stepping its value, so
        /// scrolling over the table leaves values unchanged.
        /// </summary>
        private void RcParamNumericUpDown_MouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
            if (handledArgs != null)
            {
                handledArgs.Handled = true;
            }
        }

        private void RcAttrNumericUpDown_MouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
            if (handledArgs != null)
            {
                handledArgs.Handled = true;
            }
        }

        /// <summary>
        /// The list is cleared first so the parser refills it rather than appending. The buffer is
        /// either null or a received payload with its 8-byte header removed.
        /// </summary>
        private void ShowRcAttrPage(RC_MODE_TYPE type, byte[] buffer)
        {
            RcAttrItemList.Clear();
            m_settingParser.getRcAttrSettingList(type, RcAttrItemList, buffer);
            GenerateGuiPage(RcAttrItemList);

        }

        private void ShowRcParamPage(RC_MODE_TYPE type, byte[] buffer)
        {
            RcParamItemList.Clear();
            m_settingParser.getRcParamSettingList(type, RcParamItemList, buffer);
            GenerateRcParamGuiPage(RcParamItemList);
        }

        /// <summary>
        /// Reads the channel packet. The USB path also takes a 100-byte scratch buffer; the other
        /// paths only return the payload.
        /// </summary>
        private void GetChannelIDByAPI()
        {
            byte[] Payload = null;
            byte[] buffer = new byte[100];
            int length = 0;

            CONNECT_MODE mode = m_IQComm.ConnectMode;
            if (mode == CONNECT_MODE.USB_MODE)
            {
                length = m_IQComm.ReceiveUSBInitialApiPacket(vencChannelApiId, buffer, out Payload);
            }
            else if (mode == CONNECT_MODE.UART_MODE)
            {
                length = m_IQComm.ReceiveUartApiPacket(vencChannelApiId, out Payload);
            }
            else //ETHERNET_MODE
            {
                length = m_IQComm.ReceiveApiPacket(vencChannelApiId, out Payload);
            }

            // A positive length means a reply arrived; its first word after the 8-byte header is
            // the current channel number.
            if (length > 0)
            {
                UInt32 currentVencChannel = BitConverter.ToUInt32(Payload, header_size);
                VencChnNumericUpDown.Value = currentVencChannel;
            }
        }

        /// <summary>
        /// Builds the channel packet even when there is no link, but sends it only over a connected
        /// link, using the transport-specific send call. This also runs when GetChannelIDByAPI
        /// changes the spinner.
        /// </summary>
        private void VencChnNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            IQ_CMD_RESPONSE_S rsp = new IQ_CMD_RESPONSE_S();
            // The spinner's designer range is 0 to 3, so the ushort cast and the int array never
            // lose the value.
            ushort channel = (ushort)VencChnNumericUpDown.Value;
            int[] param = { channel };
            byte[] Payload;

            CONNECT_MODE mode = m_IQComm.ConnectMode;
            Payload = PacketParser.GetApiBufferByDataArray(this.vencChannelApiId, param);

            if (m_IQComm.IsConnected())
            {
                if (mode == CONNECT_MODE.USB_MODE)
                {
                    rsp = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
                else if (mode == CONNECT_MODE.UART_MODE)
                {
                    rsp = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
                else //ETHERNET_MODE
                {
                    rsp = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
            }
            else
            {
                MessageBox.Show("Current status: It's not connected.");
            }
        }

        /// <summary>
        /// Maps the combo's text to the enum and returns it as an int. For example, "H265AVBR"
        /// gives RC_MODE_H265AVBR. Any other string, including an empty one, falls through to
        /// H264CBR.
        /// </summary>
        private int GetRcModeByName(string name)
        {
            RC_MODE_TYPE RcModeType = RC_MODE_TYPE.RC_MODE_H264CBR;
            switch (name)
            {
                case "H264CBR": RcModeType = RC_MODE_TYPE.RC_MODE_H264CBR; break;
                case "H264VBR": RcModeType = RC_MODE_TYPE.RC_MODE_H264VBR; break;
                case "H264AVBR": RcModeType = RC_MODE_TYPE.RC_MODE_H264AVBR; break;
                case "H264FIXQP": RcModeType = RC_MODE_TYPE.RC_MODE_H264FIXQP; break;
                case "H265CBR": RcModeType = RC_MODE_TYPE.RC_MODE_H265CBR; break;
                case "H265VBR": RcModeType = RC_MODE_TYPE.RC_MODE_H265VBR; break;
                case "H265AVBR": RcModeType = RC_MODE_TYPE.RC_MODE_H265AVBR; break;
                case "H265FIXQP": RcModeType = RC_MODE_TYPE.RC_MODE_H265FIXQP; break;
                default:
                    break;
            }

            return (int)RcModeType;
        }

        /// <summary>
        /// Names take the form codec_mode with exactly one underscore, so callers split on '_' and
        /// use part 0 as the codec. An unknown mode returns "", which splits into one part, so
        /// callers skip their codec logic.
        /// </summary>
        private string getEncodeAndRcMode(RC_MODE_TYPE type)
        {
            string modeName = "H264_CBR";

            switch (type) // RC attr type
            {
                case RC_MODE_TYPE.RC_MODE_H264CBR: // RC_MODE_H264CBR:
                    modeName = "H264_CBR";
                    break;
                case RC_MODE_TYPE.RC_MODE_H264VBR: // RC_MODE_H264_VBR:
                    modeName = "H264_VBR";
                    break;
                case RC_MODE_TYPE.RC_MODE_H264FIXQP: // RC_MODE_H264_FIXQP:
                    modeName = "H264_FIXQP";
                    break;
                case RC_MODE_TYPE.RC_MODE_H264AVBR: // RC_MODE_H264_AVBR:
                    modeName = "H264_AVBR";
                    break;
                case RC_MODE_TYPE.RC_MODE_H265CBR: // RC_MODE_H265_CBR:
                    modeName = "H265_CBR";
                    break;
                case RC_MODE_TYPE.RC_MODE_H265VBR: // RC_MODE_H265_VBR
                    modeName = "H265_VBR";
                    break;
                case RC_MODE_TYPE.RC_MODE_H265FIXQP: // RC_MODE_H265_FIXQP
                    modeName = "H265_FIXQP";
                    break;
                case RC_MODE_TYPE.RC_MODE_H265AVBR: // RC_MODE_H265_AVBR
                    modeName = "H265_AVBR";
                    break;
                default:
                    modeName = "";
                    break;
            }

            return modeName;
        }

        /// <summary>
        /// Disables both buttons for the whole exchange and re-enables them on each way out. It
        /// reads the attribute packet first, because its mode word decides which pages to show and
        /// whether a parameter packet is read at all.
        /// </summary>
        private void ReadButton_Click(object sender, EventArgs e)
        {
            string strInfo = "";
            UInt32 RC_MODE = 1;
            int length = 0;
            byte[] Payload = null;
            byte[] Payload1 = null;
            byte[] buffer = new byte[100];

            CONNECT_MODE mode = m_IQComm.ConnectMode;
            ChangeCpmpentStatus(false, false);
            //RcAttr 
            if (mode == CONNECT_MODE.USB_MODE)
            {
                length = m_IQComm.ReceiveUSBInitialApiPacket(RcControlApiId, buffer, out Payload);
            }
            else if (mode == CONNECT_MODE.UART_MODE)
            {
                length = m_IQComm.ReceiveUartApiPacket(RcControlApiId, out Payload);
            }
            else //ETHERNET_MODE
            {
                length = m_IQComm.ReceiveApiPacket(RcControlApiId, out Payload);
            }

            if (length > 0)//ACK
            {
                // The mode word sits right after the header; it needs a payload of at least 12
                // bytes.
                RC_MODE = BitConverter.ToUInt32(Payload, header_size);

                string[] strTag = getEncodeAndRcMode((RC_MODE_TYPE)RC_MODE).Split('_');
                if (strTag.Length == 2)
                {
                    // Sets the title to the codec only, such as H265 from H265_VBR, the same way a
                    // tree click does.
                    TitleLabel.Text = strTag[0];
                }
                IEnumerable<byte> buf = Payload.Skip(header_size);
                // Drops the header so the parser's buffer starts at the mode word.
                Payload = buf.ToArray();

                // This must come before ShowRcAttrPage. Changing the combo here rebuilds the pages
                // without device data through SelectedIndexChanged, and the next call then
                // replaces that with the received values.
                changeRcModeType(true, (RC_MODE_TYPE)RC_MODE);
                ShowRcAttrPage((RC_MODE_TYPE)RC_MODE, Payload);
                changeStatusInfo((RC_MODE_TYPE)RC_MODE);
                strInfo = "Read RcAttr Success.";
                MsgLog(strInfo);
            }
            else
            {
                // Any reply of zero length is reported as the channel not existing, and the
                // parameter read is skipped.
                strInfo = "Current Channel Not Create.";
                MsgLog(strInfo);
                ChangeCpmpentStatus(true, true);
                return;
            }

            //FIXQP NO RcParamPage
            RC_MODE_TYPE type = (RC_MODE_TYPE)((int)RC_MODE);
            if (type == RC_MODE_TYPE.RC_MODE_H264FIXQP || type == RC_MODE_TYPE.RC_MODE_H265FIXQP)
            {
                // For FIXQP the parameter panel was already hidden by ChangeSettingPage through
                // the combo change, so there is nothing more to read.
                ChangeCpmpentStatus(true, true);
                return;
            }

            //RcParam
            length = 0;
            if (mode == CONNECT_MODE.USB_MODE)
            {
                length = m_IQComm.ReceiveUSBInitialApiPacket(RcParammlApiId, buffer, out Payload1);
            }
            else if (mode == CONNECT_MODE.UART_MODE)
            {
                length = m_IQComm.ReceiveUartApiPacket(RcParammlApiId, out Payload1);
            }
            else //ETHERNET_MODE
            {
                length = m_IQComm.ReceiveApiPacket(RcParammlApiId, out Payload1);
            }

            if (length > 0)//ACK
            {
                int u32RcMode = BitConverter.ToInt32(Payload1, header_size);
                int version_pre = BitConverter.ToInt32(Payload1, header_size + 12);
                IEnumerable<byte> buf = Payload1.Skip(header_size);
                // The same header strip as for the attributes. The page is built with the mode
                // from the attribute packet, not the one inside this packet.
                Payload1 = buf.ToArray();
                ShowRcParamPage((RC_MODE_TYPE)RC_MODE, Payload1);
                strInfo = "Read RcParam Success.";
                MsgLog(strInfo);
            }
            else
            {
                strInfo = "Current Channel Not Create.";
                MsgLog(strInfo);
            }

            // Reached after either outcome of the parameter read, so the buttons are always
            // re-enabled.
            ChangeCpmpentStatus(true, true);
        }

        //read or write data ,button can use
        private void ChangeCpmpentStatus(bool readEnable, bool writeEnbale)
        {
            ReadButton.Enabled = readEnable;
            WriteButton.Enabled = writeEnbale;
        }

        /// <summary>
        /// Reads the device's current attribute packet only to learn its codec, then refuses to
        /// write a mode of the other codec. It writes the attributes, and the parameters only if
        /// that succeeds and the mode is not FIXQP.
        /// </summary>
        private void WriteButton_Click(object sender, EventArgs e)
        {
            string strInfo = "";
            ChangeCpmpentStatus(false, false);

            int rcMode = GetRcModeByName(RcModeComboBox.SelectedItem.ToString());
            byte[] Payload = null;
            byte[] buffer = new byte[100];

            CONNECT_MODE mode = m_IQComm.ConnectMode;
            if (mode == CONNECT_MODE.USB_MODE)
            {
                m_IQComm.ReceiveUSBInitialApiPacket(RcControlApiId, buffer, out Payload);
            }
            else if (mode == CONNECT_MODE.UART_MODE)
            {
                m_IQComm.ReceiveUartApiPacket(RcControlApiId, out Payload);
            }
            else //ETHERNET_MODE
            {
                m_IQComm.ReceiveApiPacket(RcControlApiId, out Payload);
            }
            // Only a missing payload counts as failure here; the length returned by the read is
            // ignored.
            if (Payload == null)
            {
                MsgLog("Current Channel Not Create.");
                ChangeCpmpentStatus(true, true);
                return;
            }
            UInt32 type = BitConverter.ToUInt32(Payload, header_size);
            string encodeType = getEncodeAndRcMode((RC_MODE_TYPE)type);

            //RcAttr
            string rcModeString = RcModeComboBox.SelectedItem.ToString();
            string[] strTag = encodeType.Split('_');
            // For example, if the device reports H265_VBR, part 0 is "H265", and a combo value of
            // "H264CBR" does not contain it, so nothing is sent. An empty name from an unknown
            // mode skips this check.
            if (strTag.Length == 2)
            {
                if (!rcModeString.Contains(strTag[0]))
                {
                    strInfo = "Current PipeLine Encode Type Not Match!";
                    MsgLog(strInfo);
                    ChangeCpmpentStatus(true, true);
                    return;
                }
            }
            // A nonzero result means a NAK or an exception, already logged by WriteRcAttr;
            // parameters are not sent after a failed attribute write.
            if (WriteRcAttr(rcMode) != 0)
            {
                ChangeCpmpentStatus(true, true);
                return;
            }

            //RcParam
            if (rcModeString.Contains("FIXQP"))
            {
                ChangeCpmpentStatus(true, true);
                return;
            }
            // The result is not checked, since WriteRcParam logs its own outcome and the buttons
            // are re-enabled either way.
            WriteRcParam(rcMode);
            ChangeCpmpentStatus(true, true);
        }

        /// <summary>
        /// Packs the attribute list into one payload in the machine's byte order: API id,
        /// version_pre, version_current, the rcMode word, each item's value, then a zero length
        /// word. It returns 0 on ACK and -1 on NAK or any exception.
        /// </summary>
        private int WriteRcAttr(int rcMode)
        {
            int ret = 0;
            int index = 0;
            short version_pre = 1;
            int version_current = 0;

            IQ_CMD_RESPONSE_S rsp;
            rsp.ResCode = IQ_RESPONSE_CODE_E.NAK;

            byte[] Payload = null;
            byte[] buffer = null;
            string strInfo = "";
            // The 8-byte prefix plus four bytes each for the mode word, the items and the trailing
            // word. Six items give 8 + 8 × 4 = 40 bytes, assuming each DataValue converts to four
            // bytes.
            int totalLenth = header_size + (RcAttrItemList.Count() + 2) * 4;
            try
            {
                Payload = new byte[totalLenth];
                buffer = BitConverter.GetBytes(RcControlApiId);
                Buffer.BlockCopy(buffer, 0, Payload, 0, buffer.Length);
                index += buffer.Length;

                buffer = BitConverter.GetBytes(version_pre);
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                buffer = BitConverter.GetBytes(version_current);
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                buffer = BitConverter.GetBytes(rcMode);
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                foreach (GuiItem item in RcAttrItemList)
                {
                    buffer = BitConverter.GetBytes(item.DataValue);
                    Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                    index += buffer.Length;
                }

                // A zero trailing word, named in the inline comment as the API's parameter byte
                // length.
                buffer = BitConverter.GetBytes((int)0); // APIParamsByteLen
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                //send RcAttr data 
                CONNECT_MODE mode = m_IQComm.ConnectMode;
                if (mode == CONNECT_MODE.USB_MODE)
                {
                    rsp = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
                else if (mode == CONNECT_MODE.UART_MODE)
                {
                    rsp = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
                else //ETHERNET_MODE
                {
                    rsp = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }

                // Anything other than ACK, including a send that reports NAK, is a failure, and
                // the caller then stops before the parameter write.
                if (rsp.ResCode != IQ_RESPONSE_CODE_E.ACK)
                {
                    strInfo = "Set RcAttr Fail!";
                    ret = -1;
                }
                else
                {
                    strInfo = "Write RcAttr Success!";
                }

                MsgLog(strInfo);
            }
            catch (Exception ex)
            {
                // Exceptions from packing or sending are logged by message and turned into -1, so
                // the caller's buttons are still restored.
                strInfo = ex.Message;
                MsgLog(strInfo);
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// Builds the parameter packet like WriteRcAttr but without a mode word after the 8-byte
        /// prefix. The items follow directly, then the zero trailing word.
        /// </summary>
        private int WriteRcParam(int rcMode)
        {
            int ret = 0;
            int index = 0;
            short version_pre = 1;
            int version_current = 0;

            IQ_CMD_RESPONSE_S rsp;
            rsp.ResCode = IQ_RESPONSE_CODE_E.NAK;

            byte[] Payload = null;
            byte[] buffer = null;
            string strInfo = "";
            // With no mode word only one extra word is counted. Five items give 8 + 6 × 4 = 32
            // bytes.
            int totalLenth = header_size + (RcParamItemList.Count() + 1) * 4;
            try
            {
                Payload = new byte[totalLenth];
                buffer = BitConverter.GetBytes(RcParammlApiId);
                Buffer.BlockCopy(buffer, 0, Payload, 0, buffer.Length);
                index += buffer.Length;

                buffer = BitConverter.GetBytes(version_pre);
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                buffer = BitConverter.GetBytes(version_current);
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                foreach (GuiItem item in RcParamItemList)
                {
                    buffer = BitConverter.GetBytes(item.DataValue);
                    Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                    index += buffer.Length;
                }

                buffer = BitConverter.GetBytes((int)0); // APIParamsByteLen
                Buffer.BlockCopy(buffer, 0, Payload, index, buffer.Length);
                index += buffer.Length;

                //send RcParam data 
                CONNECT_MODE mode = m_IQComm.ConnectMode;
                if (mode == CONNECT_MODE.USB_MODE)
                {
                    rsp = m_IQComm.SendUSBApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
                else if (mode == CONNECT_MODE.UART_MODE)
                {
                    rsp = m_IQComm.SendUartApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }
                else //ETHERNET_MODE
                {
                    rsp = m_IQComm.SendApiPacket(CAMERA_CMD_TYPE.IQ_CMD_SET_SYSTEM_API_IN, Payload, Payload.Length);
                }

                if (rsp.ResCode != IQ_RESPONSE_CODE_E.ACK)
                {
                    strInfo = "Set RcParam Fail!";
                    ret = -1;
                }
                else
                {
                    strInfo = "Write RcParam Success!";
                }

                MsgLog(strInfo);
            }
            catch (Exception ex)
            {
                strInfo = ex.Message;
                MsgLog(strInfo);
                ret = -1;
            }

            return ret;
        }
        /// <summary>
        /// Paints the whole label column gray, so the cells behind the auto-sized gray labels match
        /// them.
        /// </summary>
        private void DataSheetTableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0)
            {
                Graphics g = e.Graphics;
                Rectangle r = e.CellBounds;
                g.FillRectangle(Brushes.LightGray, r);
            }
        }

        private void RcParamTableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0)
            {
                Graphics g = e.Graphics;
                Rectangle r = e.CellBounds;
                g.FillRectangle(Brushes.LightGray, r);
            }
        }
        /// <summary>
        /// Puts each new message first, so the newest line is at the top of the log box.
        /// </summary>
        public void MsgLog(string strMsg)
        {
            LogTextBox.Text = strMsg + Environment.NewLine + LogTextBox.Text;
        }

        /// <summary>
        /// FIXQP modes have no parameter block, so the panel is hidden for them; Read and Write
        /// skip that block for the same modes.
        /// </summary>
        private void ShowRcParamGui(RC_MODE_TYPE type)
        {
            if (type == RC_MODE_TYPE.RC_MODE_H264FIXQP || type == RC_MODE_TYPE.RC_MODE_H265FIXQP)
            {
                RcParamPanel.Visible = false;
            }
            else
            {
                RcParamPanel.Visible = true;
            }
        }
    }
}
