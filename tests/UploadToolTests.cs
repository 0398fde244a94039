/*
 * Tests small IQTool forms: the colour picker against a solid window under the cursor, and two
 * upload forms against a simulated board whose entries are files in board.Folder. FormNorraNia
 * joins raw files into one upload, writes the frame size and format to 0x3201 and sets the
 * injection switch in 0x3202. FormDalriZa uploads either a file or a typed byte list under an
 * entry ending in the selected file-type index. Open answers message boxes and shows a form
 * connected to chip I5, while Click and TypeAndSend drive its buttons and text box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibComm;
using Xunit;

namespace Tests
{
    public class UploadToolTests
    {
        [Fact]
        public void ColorPickerShowsTheColourUnderTheCursor()
        {
            // A borderless single-colour window covers screen x 0 to 400 and y 0 to 300, and the
            // picker sits at x 500, so the cursor at (200, 150) is over the coloured window rather
            // than the picker.
            using (Form colour = new Form { BackColor = Color.FromArgb(200, 100, 50), FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(0, 0, 400, 300) })
            using (Form picker = IQTool.Program.CreateForm("FormColorPicker", null, ChipID.I5))
            {
                colour.Show();
                picker.StartPosition = FormStartPosition.Manual;
                picker.Location = new Point(500, 0);
                picker.Show();
                Cursor.Position = new Point(200, 150);
                // The picker samples on its own schedule, so red is polled until it reads 200.
                Assert.True(Ui.Until(() => Board.Find<Label>(picker, "labelR").Text == "R : 200"), Board.Find<Label>(picker, "labelR").Text);
                Assert.Equal("G : 100", Board.Find<Label>(picker, "labelG").Text);
                // A flat colour has zero spread, and 53.63 is the sRGB/D65 L* of 200, 100, 50,
                // whose relative luminance is about 0.216.
                Assert.Equal("std : 0.00", Board.Find<Label>(picker, "labelStdB").Text);
                Assert.Equal("L* : 53.63", Board.Find<Label>(picker, "labelL").Text);
            }
        }
    
        private static Form Open(string form, Board board, CONNECT_MODE mode)
        {
            Ui.AnswerMessageBoxes();
            Form opened = IQTool.Program.CreateForm(form, new IQComm(board.Folder, mode, ChipID.I5), ChipID.I5);
            opened.Show();
            return opened;
        }

        private static void Click(Form form, string button)
        {
            // PerformClick does nothing on a disabled button, so the button is enabled first,
            // whatever the form's own state.
            Board.Find<Button>(form, button).Enabled = true;
            Board.Find<Button>(form, button).PerformClick();
        }

        private static void SetRawFrame(Form form, int type, int format, int bits)
        {
            Board.Find<ComboBox>(form, "RawDataTypeComboBox").SelectedIndex = type;
            Board.Find<ComboBox>(form, "RawFormatComboBox").SelectedIndex = format;
            Board.Find<ComboBox>(form, "BayerBitWidthComboBox").SelectedIndex = bits;
            // The frame size is fixed at 64 × 32, so the width and height words in 0x3201 are
            // known.
            Board.Find<NumericUpDown>(form, "RawImageWidthNumericUpDown").Value = 64;
            Board.Find<NumericUpDown>(form, "RawImageHeightNumericUpDown").Value = 32;
        }

        [Fact]
        public void NorraNiaInjectsRawFilesIntoTheBoard()
        {
            using (Board board = new Board())
            using (Form form = Open("FormNorraNia", board, CONNECT_MODE.CONNECT_MODE_ETHERNET))
            {
                string first = Path.Combine(board.Folder, "a.raw"), second = Path.Combine(board.Folder, "b.raw");
                File.WriteAllBytes(first, new byte[] { 1, 2, 3 });
                File.WriteAllBytes(second, new byte[] { 4, 5 });
                SetRawFrame(form, 0, 1, 1);
                Board.Find<RadioButton>(form, "NormalRadioButton").Checked = true;
                Board.Find<TextBox>(form, "FilePathTextBox").Text = first + ";" + second;
                Click(form, "StartInjectRawButton");
                Assert.True(Ui.Until(() => File.Exists(board["upload_CAMERA_CMD_TYPE_FWUPDATE_3"])));
                // Files named in the path box, separated by ';', are uploaded back to back in
                // order.
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, board.Read("upload_CAMERA_CMD_TYPE_FWUPDATE_3"));
                // 64 x 32, frame format 20 + 10BPP (1) * 12 + BAYER GR (1) = 33; switch on.
                Assert.Equal(new uint[] { 64, 32, 33 }, Enumerable.Range(0, 3).Select(i => BitConverter.ToUInt32(board.Read("0x3201"), 4 * i)));
                Assert.Equal(1u, BitConverter.ToUInt32(board.Read("0x3202"), 0));
                Assert.True(Ui.Until(() => Board.Find<Button>(form, "StopInjectRawButton").Enabled));
                Board.Find<Button>(form, "StopInjectRawButton").PerformClick();
                // Stop becomes enabled once injection runs; clicking it clears the switch word to
                // zero.
                Assert.True(Ui.Until(() => board.Read("0x3202").SequenceEqual(new byte[4])));
            }
        }

        [Fact]
        public void NorraNiaFrameFormatAndFailedUploadsLeaveTheSwitchOff()
        {
            using (Board board = new Board())
            using (Form form = Open("FormNorraNia", board, CONNECT_MODE.CONNECT_MODE_ETHERNET))
            {
                string file = Path.Combine(board.Folder, "a.yuv");
                File.WriteAllBytes(file, new byte[] { 9 });
                SetRawFrame(form, 1, 0, 4);
                Board.Find<RadioButton>(form, "NormalRadioButton").Checked = true;
                Board.Find<TextBox>(form, "FilePathTextBox").Text = file;
                Click(form, "StartInjectRawButton");
                Assert.True(Ui.Until(() => File.Exists(board["upload_CAMERA_CMD_TYPE_FWUPDATE_3"])));
                // With the second data type, first format and fifth bit width, the frame format
                // word is 0.
                Assert.Equal(0u, BitConverter.ToUInt32(board.Read("0x3201"), 8));

                // Short/long exposure with the long file missing: the upload fails and the switch
                // goes off again.
                Board.Find<RadioButton>(form, "HdrRadioButton").Checked = true;
                Board.Find<TextBox>(form, "ShortExposureTextBox").Text = file;
                Board.Find<TextBox>(form, "LongExpoureTextBox").Text = Path.Combine(board.Folder, "missing.yuv");
                Click(form, "StartInjectRawButton");
                // The failure shows only as a captured message, so the message is polled for.
                Assert.True(Ui.Until(() => Ui.Messages.Contains("Upload Raw Data Fail.")));
                Assert.Equal(0u, BitConverter.ToUInt32(board.Read("0x3202"), 0));
            }
        }

        private static void TypeAndSend(Form form, string values)
        {
            TextBox box = Board.Find<TextBox>(form, "FilePathTextBox");
            // Return is pressed in the box before sending; this is where the typed list gets
            // rewritten, as DalriZaUploadsFilesAndByteLists shows.
            box.Text = values;
            Ui.Press(box, Keys.Return);
            Board.Find<Button>(form, "RunUploadFileButton").PerformClick();
        }

        [Fact]
        public void DalriZaUploadsFilesAndByteLists()
        {
            using (Board board = new Board())
            using (Form form = Open("FormDalriZa", board, CONNECT_MODE.USB))
            {
                string file = Path.Combine(board.Folder, "table.bin");
                File.WriteAllBytes(file, new byte[] { 7, 8, 9, 10 });
                Board.Find<ComboBox>(form, "FileTypeComboBox").SelectedIndex = 1;
                Board.Find<TextBox>(form, "FilePathTextBox").Text = file;
                Click(form, "RunUploadFileButton");
                // File type 1 sends the file's bytes unchanged.
                Assert.Equal(new byte[] { 7, 8, 9, 10 }, board.Read("upload_CUST_CMD_UPLOAD_1"));

                Board.Find<ComboBox>(form, "FileTypeComboBox").SelectedIndex = 3;
                TypeAndSend(form, "300, 7,1");
                // Values above 255 become 255, and the box is rewritten without spaces.
                Assert.Equal(new byte[] { 255, 7, 1 }, board.Read("upload_CUST_CMD_UPLOAD_3"));
                Assert.Equal("255,7,1", Board.Find<TextBox>(form, "FilePathTextBox").Text);
            }
        }

        [Fact]
        public void DalriZaByteListParsing()
        {
            using (Board board = new Board())
            using (Form form = Open("FormDalriZa", board, CONNECT_MODE.USB))
            {
                Board.Find<ComboBox>(form, "FileTypeComboBox").SelectedIndex = 3;
                TypeAndSend(form, "5");
                // Sending the rewritten text of "5" again still yields the single byte 5.
                TypeAndSend(form, Board.Find<TextBox>(form, "FilePathTextBox").Text);
                Assert.Equal(new byte[] { 5 }, board.Read("upload_CUST_CMD_UPLOAD_3"));
                File.Delete(board["upload_CUST_CMD_UPLOAD_3"]);
                // A space separator, a trailing comma and an empty list each leave a format error
                // in the status label and upload nothing, so the deleted entry stays absent.
                foreach (string bad in new[] { "1 2", "1,2,", "" })
                {
                    TypeAndSend(form, bad);
                    Assert.StartsWith("Variable Structure Transmission - Input string was not in a correct format", form.Controls.OfType<StatusStrip>().Single().Items["UploadDataSizeStatusLabel"].Text);
                }
                Assert.False(File.Exists(board["upload_CUST_CMD_UPLOAD_3"]));
            }
        }
    }
}
