/*
 * Tests the rate-control form FormElvaRo against a simulated board whose registers are files in
 * board.Folder, holding 32-bit words in BitConverter's byte order. Register 0x3102 holds the
 * encoder channel. Register 0x3103 holds the rate-control attributes, whose first word selects the
 * mode layout, and 0x3104 holds that mode's parameters. Each test seeds a board with CbrBoard and
 * opens the form with message boxes answered automatically. It then drives Read, Write, the mode
 * combo, the page tree or the channel box, and checks controls, log text and register contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibComm;
using Xunit;

namespace Tests
{
    public class ElvaRoTests
    {
        private static byte[] Words(params int[] words)
        {
            return words.SelectMany(BitConverter.GetBytes).ToArray();
        }

        /// <summary>
        /// Turns groups of 4 bytes back into ints, ignoring any trailing partial group.
        /// </summary>
        private static int[] Words(byte[] bytes)
        {
            return Enumerable.Range(0, bytes.Length / 4).Select(i => BitConverter.ToInt32(bytes, 4 * i)).ToArray();
        }

        private static Form Open(Board board)
        {
            // Message boxes are answered before the form is created, so none raised during
            // construction or later blocks the test.
            Ui.AnswerMessageBoxes();
            Form form = IQTool.Program.CreateForm("FormElvaRo", new IQComm(board.Folder, CONNECT_MODE.USB_MODE, ChipID.I5), ChipID.I5);
            form.Show();
            return form;
        }

        private static decimal Value(Form form, string tag)
        {
            return Board.Find<NumericUpDown>(form, tag).Value;
        }

        private static string Text(Form form, string label)
        {
            return Board.Find<Label>(form, label).Text;
        }

        /// <summary>
        /// A channel-0 board in H264 CBR: attributes Gop 60, StatTime 0, 30/1 fps, 8 Mbit/s,
        /// fluctuation 0; parameters MaxQp 48, MinQp 12, MaxIQp 48, MinIQp 12.
        /// </summary>
        private static Board CbrBoard()
        {
            // Leading attribute word 1 reads as H264_CBR; parameter words 3, 4, 6 and 7 carry
            // MaxQp, MinQp, MaxIQp and MinIQp.
            Board board = new Board();
            board.Write("0x3102", Words(0));
            board.Write("0x3103", Words(1, 60, 0, 30, 1, 8000000, 0, 0));
            board.Write("0x3104", Words(0, 0, 0, 48, 12, 0, 48, 12, 0, 0));
            return board;
        }

        [Fact]
        public void ReadShowsTheBoardsRateControl()
        {
            using (Board board = CbrBoard())
            using (Form form = Open(board))
            {
                // Once shown, the pages' container and the page tree fill the form.
                Control pages = Board.Find<Control>(form, "RightContentPanel"), tree = Board.Find<TreeView>(form, "treePageItem");
                // Layout settles after Show, so sizes are polled until the panel exceeds 500 × 300
                // and the tree is taller than 300.
                Assert.True(Ui.Until(() => pages.Width > 500 && pages.Height > 300 && tree.Height > 300), pages.Size + " " + tree.Size);
                Board.Find<Button>(form, "ReadButton").PerformClick();
                Assert.Equal(8000000, Value(form, "BitRate"));
                Assert.Equal(60, Value(form, "Gop"));
                Assert.Equal(48, Value(form, "RcParamMaxIQp"));
                Assert.Equal("VENC_ATTR_H264_CBR", Text(form, "DataTitleLabel"));
                Assert.Equal("VENC_PARAM_H264_CBR", Text(form, "RcParamTitleLabel"));
                Assert.Equal("H264", Text(form, "TitleLabel"));
                Assert.Equal("Rc Mode: H264_CBR", Board.Find<StatusStrip>(form, "statusInfoStrip").Items["CurStripStatusLabel"].Text);
                // The log must start with the parameter read line, followed by the attribute read
                // line.
                Assert.StartsWith("Read RcParam Success." + Environment.NewLine + "Read RcAttr Success.", Board.Find<TextBox>(form, "LogTextBox").Text);
            }
        }

        [Fact]
        public void WriteSendsTheEditedValuesToTheBoard()
        {
            using (Board board = CbrBoard())
            using (Form form = Open(board))
            {
                Board.Find<Button>(form, "ReadButton").PerformClick();
                Board.Find<NumericUpDown>(form, "BitRate").Value = 4000000;
                Board.Find<NumericUpDown>(form, "RcParamMinQp").Value = 20;
                Board.Find<Button>(form, "WriteButton").PerformClick();
                // Write changes only the edited words: BitRate is attribute word 5 and MinQp is
                // parameter word 4.
                Assert.Equal(new[] { 1, 60, 0, 30, 1, 4000000, 0, 0 }, Words(board.Read("0x3103")));
                Assert.Equal(new[] { 0, 0, 0, 48, 20, 0, 48, 12, 0, 0 }, Words(board.Read("0x3104")));
                // A bogus value followed by Read shows that Read takes its values from the board,
                // not from the controls.
                Board.Find<NumericUpDown>(form, "BitRate").Value = 1000;
                Board.Find<Button>(form, "ReadButton").PerformClick();
                Assert.Equal(4000000, Value(form, "BitRate"));
                Assert.Equal(20, Value(form, "RcParamMinQp"));
            }
        }

        [Fact]
        public void VencChannelIsReadAndSent()
        {
            using (Board board = CbrBoard())
            {
                board.Write("0x3102", Words(2));
                using (Form form = Open(board))
                {
                    // The channel is read from 0x3102 when the form opens, and changing the box
                    // writes it back at once.
                    Assert.Equal(2, Value(form, "VencChnNumericUpDown"));
                    Board.Find<NumericUpDown>(form, "VencChnNumericUpDown").Value = 3;
                    Assert.Equal(new[] { 3 }, Words(board.Read("0x3102")));
                }
            }
        }

        [Fact]
        public void ModeComboTreeAndCollapse()
        {
            using (Board board = CbrBoard())
            using (Form form = Open(board))
            {
                ComboBox combo = Board.Find<ComboBox>(form, "RcModeComboBox");
                // Choosing a mode in the combo switches the attribute layout without a read.
                combo.SelectedItem = "H264VBR";
                Assert.Equal("VENC_ATTR_H264_VBR", Text(form, "DataTitleLabel"));
                Assert.Equal(12, Value(form, "MinQp"));

                TreeView tree = Board.Find<TreeView>(form, "treePageItem");
                tree.ExpandAll();
                // After ExpandAll, the second child of the first node is H265CBR; clicking its
                // centre selects that mode in the combo.
                System.Drawing.Rectangle h265 = tree.Nodes[0].Nodes[1].Bounds;
                Ui.Mouse(tree, "OnMouseClick", h265.X + h265.Width / 2, h265.Y + h265.Height / 2);
                Assert.Equal("H265CBR", combo.SelectedItem);
                Assert.Equal("VENC_ATTR_H265_CBR", Text(form, "DataTitleLabel"));
                // Blank tree space holds no node.
                Ui.Mouse(tree, "OnMouseClick", 5, tree.Height - 5);

                // The collapse and expand buttons hide and show the tree's panel of
                // splitContainerItem.
                Board.Find<Button>(form, "btnPageItemCollapse").PerformClick();
                Assert.True(Board.Find<SplitContainer>(form, "splitContainerItem").Panel1Collapsed);
                Board.Find<Button>(form, "btnPageItemExpand").PerformClick();
                Assert.False(Board.Find<SplitContainer>(form, "splitContainerItem").Panel1Collapsed);
            }
        }

        [Fact]
        public void EachModeReadsItsOwnLayout()
        {
            using (Board board = CbrBoard())
            using (Form form = Open(board))
            {
                Button read = Board.Find<Button>(form, "ReadButton");
                // Mode 2 layout: attribute words 3, 5, 6 and 7 are SrcFrmRateNum, BitRate, MaxQp
                // and MinQp; parameter words 0, 2, 4, 5 and 7 are ThrdI, RowQpDelta, ChangePos,
                // MaxIQp and MaxIPProp.
                board.Write("0x3103", Words(2, 30, 1, 25, 1, 2000000, 40, 20, 0));
                board.Write("0x3104", Words(10, 20, 2, 3, 70, 45, 15, 5, 0));
                read.PerformClick();
                Assert.Equal(new decimal[] { 25, 2000000, 40, 20, 10, 2, 70, 45, 5 }, new[] { "SrcFrmRateNum", "BitRate", "MaxQp", "MinQp", "RcParamThrdI", "RcParamRowQpDelta", "RcParamChangePos", "RcParamMaxIQp", "RcParamMaxIPProp" }.Select(tag => Value(form, tag)));

                // Mode 5 reads as H264_AVBR: attribute words 5 and 6 are MaxBitRate and MaxQp;
                // parameter words 5, 7, 8, 9 and 12 are MinIQp, MaxIQp, MaxISize, MaxPSize and
                // MotionSensitivity.
                board.Write("0x3103", Words(5, 30, 1, 25, 1, 3000000, 44, 22, 0));
                board.Write("0x3104", Words(0, 0, 0, 1, 80, 16, 5, 46, 100000, 90000, 10, 40, 30, 0));
                read.PerformClick();
                Assert.Equal("VENC_ATTR_H264_AVBR", Text(form, "DataTitleLabel"));
                Assert.Equal(new decimal[] { 3000000, 44, 16, 46, 100000, 90000, 30 }, new[] { "MaxBitRate", "MaxQp", "RcParamMinIQp", "RcParamMaxIQp", "RcParamMaxISize", "RcParamMaxPSize", "RcParamMotionSensitivity" }.Select(tag => Value(form, tag)));

                // Mode 10 reads as H265_FIXQP, with Gop, IQp and PQp at words 1, 4 and 5 and no
                // parameter controls.
                board.Write("0x3103", Words(10, 50, 25, 1, 30, 32, 0));
                read.PerformClick();
                Assert.Equal("VENC_ATTR_H265_FIXQP", Text(form, "DataTitleLabel"));
                Assert.Equal(new decimal[] { 50, 30, 32 }, new[] { "Gop", "IQp", "PQp" }.Select(tag => Value(form, tag)));
                Assert.Empty(Board.Find<TableLayoutPanel>(form, "RcParamTableLayoutPanel").Controls);
            }
        }

        [Fact]
        public void WriteChecksTheCodecAndTheReply()
        {
            using (Board board = CbrBoard())
            using (Form form = Open(board))
            {
                // Writing an H265 mode while the board holds H264 is refused with a log line, and
                // the attribute register keeps its eight words.
                Board.Find<ComboBox>(form, "RcModeComboBox").SelectedItem = "H265CBR";
                Board.Find<Button>(form, "WriteButton").PerformClick();
                Assert.StartsWith("Current PipeLine Encode Type Not Match!", Board.Find<TextBox>(form, "LogTextBox").Text);
                Assert.Equal(8, Words(board.Read("0x3103")).Length);

                // With the attribute register file removed, Write logs that the channel is not
                // created and leaves both buttons enabled.
                File.Delete(board["0x3103"]);
                Board.Find<Button>(form, "WriteButton").PerformClick();
                Assert.StartsWith("Current Channel Not Create.", Board.Find<TextBox>(form, "LogTextBox").Text);
                Assert.True(Board.Find<Button>(form, "WriteButton").Enabled && Board.Find<Button>(form, "ReadButton").Enabled);
            }
        }

        [Fact]
        public void DisconnectedBoardDisablesReadAndWrite()
        {
            Ui.AnswerMessageBoxes();
            // An IQComm built without arguments is not connected, so Read and Write start disabled
            // and changing the channel only raises the not-connected message.
            using (Form form = IQTool.Program.CreateForm("FormElvaRo", new IQComm(), ChipID.I5))
            {
                form.Show();
                Assert.False(Board.Find<Button>(form, "ReadButton").Enabled || Board.Find<Button>(form, "WriteButton").Enabled);
                Board.Find<NumericUpDown>(form, "VencChnNumericUpDown").Value = 1;
                Assert.Equal(new[] { "Current status: It's not connected." }, Ui.Messages);
            }
        }
    }
}
