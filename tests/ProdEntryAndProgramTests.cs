/*
 * Drives the production entry and device programming windows through their menu handlers and
 * checks the results outside the forms. The first test seeds workdata, opens the entry window
 * modally, picks a date and work center, edits one row and adds another in the bound table, then
 * saves and reads the rows back from the database. The second test uses a loopback TCP listener as
 * the device, points the program window at it and at a temp file, and compares what the listener
 * receives with the file's lines. Both tests expect no message box while the dialog is open.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace DalsaRa.Tests
{
    public class ProdEntryAndProgramTests : ProgramTest
    {
        [Fact]
        public void ProductionEntryKeepsTheRecordsOfOneWorkCenterAndDay()
        {
            // Each seeded row differs from the others in one key, so only the first matches both
            // work center 000042 and 5 March, and the grid should show exactly one row.
            Db.Run("DELETE FROM workdata",
                "INSERT INTO workdata (workcenter, sdate, stime, status) VALUES ('000042', '2024-03-05 00:00:00', 600, 'A')",
                "INSERT INTO workdata (workcenter, sdate, stime, status) VALUES ('000042', '2024-03-06 00:00:00', 600, 'A')",
                "INSERT INTO workdata (workcenter, sdate, stime, status) VALUES ('000043', '2024-03-05 00:00:00', 600, 'A')");
            frmMain main = new frmMain();
            var others = Ui.Modal<frmProdEntry>(() => Ui.Click(main, "productionEntryToolStripMenuItem_Click"), frm =>
            {
                Ui.Field<DateTimePicker>(frm, "dtpDate").Value = new DateTime(2024, 3, 5);
                // The test types "42" without leading zeros and still expects the stored '000042'
                // row to be found.
                Ui.Field<TextBox>(frm, "txtWorkCenter").Text = "42";
                Ui.Press(frm, "btnShow");
                // The grid is bound through a BindingSource to a DataTable, so editing that table
                // takes the place of typing into the cells.
                DataTable t = (DataTable)((BindingSource)Ui.Field<DataGridView>(frm, "dgvPreview").DataSource).DataSource;
                Assert.Equal(1, t.Rows.Count);
                t.Rows[0]["status"] = "S";
                // The added row sets no workcenter or sdate, yet the query below finds it under
                // 000042 and 5 March, so Save must supply those values from the form.
                DataRow added = t.NewRow();
                added["stime"] = 700;
                added["etime"] = 800;
                added["status"] = "A";
                added["weight"] = 12.5m;
                t.Rows.Add(added);
                Ui.Press(frm, "btnSave");
            });
            Assert.Empty(others);
            DataTable rows = Db.Rows("SELECT workcenter, sdate, stime, status, weight FROM workdata WHERE workcenter = '000042' AND sdate = '2024-03-05 00:00:00' ORDER BY stime");
            // The seeded row never had a weight, so it comes back as DBNull; status "S" shows that
            // the edit to an existing row was written.
            Assert.Equal(new object[] { "000042", new DateTime(2024, 3, 5), 600, "S", DBNull.Value }, rows.Rows[0].ItemArray);
            Assert.Equal(new object[] { "000042", new DateTime(2024, 3, 5), 700, "A", 12.5m }, rows.Rows[1].ItemArray);
        }

        [Fact]
        public void ProgramSendsTheFileToTheDeviceLineByLine()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to
            // fill the address box.
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            // ReadToEnd returns only after the program closes its connection, so the result holds
            // everything that was sent.
            Task<string> received = Task.Run(() =>
            {
                using (TcpClient c = device.AcceptTcpClient())
                    return new StreamReader(c.GetStream()).ReadToEnd();
            });
            string program = Path.GetTempFileName();
            File.WriteAllLines(program, new[] { "10 PRINT", "20 GOTO 10", "30 END" });
            frmMain main = new frmMain();
            var others = Ui.Modal<frmProgram>(() => Ui.Click(main, "optoBoardToolStripMenuItem_Click"), frm =>
            {
                Assert.Equal("Program Opto Board", frm.Text);
                Ui.Field<TextBox>(frm, "txtAddress").Text = "127.0.0.1:" + ((IPEndPoint)device.LocalEndpoint).Port;
                Ui.Field<TextBox>(frm, "txtFile").Text = program;
                Ui.Press(frm, "btnProgram");
                // The status label is expected to mention 3, which is the number of lines in the
                // file.
                Assert.Contains("3", Ui.Field<Label>(frm, "lblStatus").Text);
            });
            Assert.Empty(others);
            // The five-second bound makes a program that never closes the connection fail the test
            // instead of hanging it.
            Assert.True(received.Wait(5000));
            // Removing carriage returns lets both CRLF and LF line endings pass; the trailing
            // empty element shows that the last line was also ended by a newline.
            Assert.Equal(new[] { "10 PRINT", "20 GOTO 10", "30 END", "" }, received.Result.Replace("\r", "").Split('\n'));
            device.Stop();
        }
    }
}
