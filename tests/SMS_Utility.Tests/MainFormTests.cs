/*
 * Drives frmMain through the UiTest helpers. Each test starts the form, selects tree nodes, types
 * into the parameter grid and clicks menu items, while message boxes and file dialogs are answered
 * on a timer. An edit is judged by what the cell holds after it is left. The project test saves to
 * a temporary file, restarts the form and opens the file again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SMS_Utility.Tests
{
    public class MainFormTests : UiTest
    {
        [Fact]
        public void Start_ShowsWindowWithNamedTreeNodes()
        {
            Start();
            // The project is the first root node, and its children are found by Name, which is
            // also what Select searches for.
            TreeNode project = Get<TreeView>(Main, "tvwSysPars").Nodes[0];
            Assert.True(Main.Visible);
            Assert.Equal(new[] { "System", "ComInfo" }, project.Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal(new[] { "COM1", "COM2" }, project.Nodes["ComInfo"].Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.False(Get<ToolStripItem>(Main, "tspDownload").Enabled);
            Assert.False(Get<ToolStripItem>(Main, "tspIOMONITOR").Visible);
        }

        [Fact]
        public void GridEdits_FollowTheRules()
        {
            Start();
            Select("System");
            DataGridView grid = Get<DataGridView>(Main, "dgvParsTable");
            // Column 0 holds the name and column 1 the value, and the message box shows column 2
            // of the current row.
            Assert.Equal(clsPartsInfo.iSystemLen, grid.Rows.Count);
            Assert.True(grid[1, 0].ReadOnly);
            Assert.Equal(Color.Gainsboro, grid[0, 0].Style.BackColor);
            Assert.Equal(grid[2, 0].Value, Get<TextBox>(Main, "txtMsg").Text);

            // A refused entry leaves the previous value: row 1 keeps 1 for 300 and for abc but
            // takes 247, row 4 cuts 40 characters to 32, and row 2 keeps its address when given 33
            // digits.
            Assert.Equal("1", Edit(1, "300"));
            Assert.Equal("1", Edit(1, "abc"));
            Assert.Equal("247", Edit(1, "247"));
            Assert.Equal(new string('a', 32), Edit(4, new string('a', 40)));
            Assert.Equal("1.2.3.4", Edit(2, new string('9', 33)));
            Assert.Equal("127.0.11.22", Edit(7, "10.0.0.1"));
            Assert.Equal("127.0.11.22", Edit(7, "127.1.2"));
            Assert.Equal("127.0.11.22", Edit(7, "127.1.2.300"));
            Assert.Equal("127.1.2.3", Edit(7, "127.1.2.3"));
            // Row 10 sets how row 11 is checked: at 1, 1001 is refused and 1000 is taken; at 2,
            // entering 256 leaves the cell at 0.
            Edit(10, "1");
            Assert.Equal("1", Edit(11, "1001"));
            Assert.Equal("1000", Edit(11, "1000"));
            Edit(10, "2");
            Assert.Equal("0", Edit(11, "256"));

            Select("COM1");
            grid.CurrentCell = grid[1, 0];
            Assert.Equal(new[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" }, ((DataGridViewComboBoxCell)grid[1, 0]).Items.Cast<string>());
            Assert.Equal("19200", Edit(0, "19200"));
            // Moving between nodes shows that each port and the System table keep their own
            // values, with COM2 still at 9600 while COM1 holds 19200.
            Select("COM2");
            Assert.Equal("9600", GridValue(0));
            Select("COM1");
            Assert.Equal("19200", GridValue(0));
            Select("System");
            Assert.Equal("127.1.2.3", GridValue(7));
        }

        [Fact]
        public void Project_SavedAndOpenedAgain()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prj");
            Func<Form, bool> accept = delegate(Form f)     //the file dialog's Open or Save button, after this tick, so that an overwrite question gets answered
            {
                // Returning false leaves the dialog open so the posted click can close it.
                f.BeginInvoke(new Action(f.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick));
                return false;
            };
            try
            {
                Start();
                Select("System");
                Edit(4, "my.apn");
                Select("COM2");
                Edit(3, "2");
                Get<SaveFileDialog>(Main, "sfdSavePrj").FileName = path;
                Assert.Equal(new[] { "The project was saved." }, Click("prjSave", accept));
                Click("tspExit");
                // The file is the three tables written back to back, so its length is the sum of
                // their lengths.
                Assert.Equal(clsPartsInfo.bSystem.Length + clsPartsInfo.bPhoneBook.Length + clsPartsInfo.bAlarmMessage.Length, new FileInfo(path).Length);
                // Dispose closes the form and resets the tables to their defaults, so the APN
                // reads internet again and only opening the file can bring my.apn back.
                Dispose();

                Start();
                Select("System");
                Assert.Equal("internet", GridValue(4));
                Get<OpenFileDialog>(Main, "ofdOpenPrj").FileName = path;
                Click("prjOpen", accept);
                Select("System");
                Assert.Equal("my.apn", GridValue(4));
                Select("COM2");
                Assert.Equal("2", GridValue(3));

                Click("prjNew", f => true);                 //New, its dialog cancelled: the project is closed
                Assert.Empty(Click("prjSave", f => true));   //Save asks for a file; cancelled, nothing happens
                Edit(3, "1");
                Get<SaveFileDialog>(Main, "sfdSavePrj").FileName = path;
                Assert.Equal("The project was saved.", Click("prjSave", accept).Last());     //overwriting the file, as the dialog confirmed
                Click("tspExit");
                // Registers take two bytes each with the high byte first, so the low byte of
                // register 113 is at 2 × 113 + 1 = 227.
                Assert.Equal(1, File.ReadAllBytes(path)[2 * (110 + 3) + 1]);       //COM2 Stop Bits, register 113
            }
            finally { File.Delete(path); }
        }
    }
}
