/*
 * Checks the MoveX import and the Edit > Schedule path that uses it. A MoveX file holds one
 * pipe-separated H record per job and D records per route step; Import maps their fields by
 * position into jobe and routee and returns an empty string on success or an error text that names
 * the line. Prepare empties the MoveX folder and the schedule tables, then seeds one routee row
 * whose done, in and out quantities the import has to keep. The schedule tests run the ask
 * dialog's OK handler, which moves the file to Imported and rebuilds workschd. The last test
 * blocks that move and checks that nothing is imported.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using NorleRio;
using Xunit;

namespace DalsaRa.Tests
{
    public class ScheduleTests : ProgramTest
    {
        /// <summary>
        /// The file ends with a blank line.
        /// </summary>
        const string MoveX =
            "H1234|ACME WIRE|CU|5000|20241231\n" +
            "D1234|10|42|5000|100|250|DIA: 0.125|FACT: 3|LUB: OIL|PKG: REEL\n" +
            "D1234|20|INSP|5000|0|0|DIA: 0.125\n" +
            "D1234|30|BOGUS|100|0|0|DIA: 0.1\n\n";

        /// <summary>
        /// Writes into the configured MoveX folder, which is the same folder Prepare clears.
        /// </summary>
        static string WriteMoveX(string name, string text)
        {
            string file = Path.Combine(Properties.Settings.Default.MovexFilePath, name);
            File.WriteAllText(file, text);
            return file;
        }

        static void Prepare()
        {
            string dir = Properties.Settings.Default.MovexFilePath;
            Directory.CreateDirectory(dir);
            // Clearing leftover files keeps files from earlier tests out of the scheduling import.
            foreach (string f in Directory.GetFiles(dir))
                File.Delete(f);
            // The seeded route 00001234 op 10 carries qty_done 77, qty_in 5 and qty_out 3, which
            // the import must keep.
            Db.Run("DELETE FROM jobe", "DELETE FROM routee", "DELETE FROM workschd", "DELETE FROM makeschd",
                "INSERT INTO routee (mfg_root, mfg_proc, workcenter, qty_rel, qty_done, qty_in, qty_out) VALUES ('00001234', '10', '000042', 1, 77, 5, 3)");
        }

        [Fact]
        public void ImportMapsFieldsByColumnOrderAndKeepsRouteQuantities()
        {
            Prepare();
            string file = WriteMoveX("import.txt", MoveX);
            // The empty result means no error was reported, yet routee ends up with two rows, so
            // the D record with work center BOGUS does not produce a route.
            Assert.Equal(string.Empty, ImportMoveX.Import(file));

            DataTable jobe = Db.Rows("SELECT mfg_root, cust_name, alloy, qty_order, end_date FROM jobe");
            // "H1234" becomes mfg_root "00001234": the record letter is dropped and the number is
            // padded to eight digits. "20241231" is read as year, month and day.
            Assert.Equal(new object[] { "00001234", "ACME WIRE", "CU", 5000, new DateTime(2024, 12, 31) }, jobe.Rows[0].ItemArray);
            DataTable routee = Db.Rows("SELECT mfg_proc, workcenter, qty_rel, qty_comp, hrs_run, rtext1, rtext2, qty_tot, qty_done, qty_in, qty_out FROM routee ORDER BY mfg_proc");
            Assert.Equal(2, routee.Rows.Count);
            // The fields go into the columns in order: op 10, center 42 stored as 000042, quantity
            // 5000, completed 100, hours 250, then the two texts. qty_tot repeats 5000, and 77, 5
            // and 3 come from the old route row.
            Assert.Equal(new object[] { "10", "000042", 5000, 100, 250m, "DIA: 0.125", "FACT: 3", 5000, 77, 5, 3 }, routee.Rows[0].ItemArray);
            // An INSP work center is the QC center; a route without an old one keeps zeros.
            Assert.Equal(new object[] { "20", "009699", 5000, 0, 0m, "DIA: 0.125", DBNull.Value, 0, 0, 0, 0 }, routee.Rows[1].ItemArray);
        }

        [Fact]
        public void ImportReportsTheRecordThatDoesNotFit()
        {
            Prepare();
            string file = WriteMoveX("toomany.txt", "H1|A|B|1|20240101\nH2|A|B|1|20240101|extra\n");
            Assert.Equal("Line 2: Error sql column count is 5 and data is 6", ImportMoveX.Import(file));
            file = WriteMoveX("toolong.txt", "H1|A customer name longer than 25|B|1|20240101\n");
            string result = ImportMoveX.Import(file);
            Assert.StartsWith("INSERT INTO jobe", result);
            Assert.Contains("Line 1: Insert failed: ", result);
        }

        /// <summary>
        /// Edit > Schedule with an import: the file is moved to Imported, the schedule rebuilt,
        /// the priority changed in the schedule window is applied, and the routing texts fill in
        /// the rest.
        /// </summary>
        [Fact]
        public void ScheduleImportsRebuildsAndAppliesChangedPriorities()
        {
            Prepare();
            // The old schedule has 00001234/10 with priority 7, status R and count 500, plus a row
            // for 00009999, which has no imported route and is gone after the rebuild.
            Db.Run("INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, status, act_count) VALUES ('000042', 7, '00001234', '10', 'R', 500)",
                "INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, act_count) VALUES ('000042', 1, '00009999', '10', 9)");
            string file = WriteMoveX("movex.txt", MoveX);
            // ApplicationPath is joined directly with "Imported\\", so it is expected to end in a
            // path separator.
            string imported = MessLog.ApplicationPath() + "Imported\\movex.txt";
            File.Delete(imported);

            frmAskSched ask = new frmAskSched();
            Ui.Field<CheckBox>(ask, "chkMakeNew").Checked = true;
            Ui.Field<CheckBox>(ask, "chkDontStop").Checked = true;
            Ui.Field<RadioButton>(ask, "radMakeWorkCenter").Checked = true;
            var others = Ui.Modal<frmWorkSchedule>(() => Ui.Click(ask, "btnOk_Click"), schd =>
            {
                DataTable t = (DataTable)((BindingSource)schd.dgvPreview.DataSource).DataSource;
                // The window lists the two routes created by the import.
                Assert.Equal(2, t.Rows.Count);
                DataRow row = t.Select("mfg_proc = '10'")[0];
                // A priority of 7 shows that the old schedule row's value carries into the rebuilt
                // schedule until the user changes it here.
                Assert.Equal(7, row["priority"]);
                row["priority"] = 5;
                Ui.Press(schd, "btnOk");
            });
            Assert.Empty(others);
            Assert.False(File.Exists(file));
            Assert.True(File.Exists(imported));

            DataTable w = Db.Rows("SELECT workcenter, priority, status, act_count, diameter, strand, lub, package, qty_tot FROM workschd ORDER BY mfg_proc");
            Assert.Equal(2, w.Rows.Count);
            // Priority 5 comes from the window edit, status R and count 500 are kept from the old
            // row, and diameter, strand, lub and package are read from the DIA:, FACT:, LUB: and
            // PKG: texts.
            Assert.Equal(new object[] { "000042", 5, "R", 500m, 0.125m, 3m, "OIL", "REEL", 5000 }, w.Rows[0].ItemArray);
            // The INSP route has only a DIA: text, so strand falls back to 1, lub and package to
            // empty, and priority and count to 0.
            Assert.Equal(new object[] { "009699", 0, "", 0m, 0.125m, 1m, "", "", 5000 }, w.Rows[1].ItemArray);
        }

        /// <summary>
        /// The archive folder can't be made (a file stands in its place): the MoveX file stays
        /// where it was and nothing is imported.
        /// </summary>
        [Fact]
        public void ScheduleKeepsTheMoveXFileItCannotArchive()
        {
            Prepare();
            string file = WriteMoveX("movex.txt", MoveX);
            string archive = MessLog.ApplicationPath() + "Imported";
            if (Directory.Exists(archive))
                Directory.Delete(archive, true);
            // A plain file named Imported prevents a folder of that name from being created.
            File.WriteAllText(archive, string.Empty);
            try
            {
                frmAskSched ask = new frmAskSched();
                Ui.Field<CheckBox>(ask, "chkMakeNew").Checked = true;
                Ui.Field<CheckBox>(ask, "chkDontStop").Checked = true;
                Ui.Click(ask, "btnOk_Click");
                // The failure is reported in the status box, and both the source file and the old
                // route quantity of 77 stay unchanged.
                Assert.Contains("Failed copy", Ui.Field<TextBox>(ask, "txtStatus").Text);
                Assert.True(File.Exists(file));
                Assert.Equal(77, Db.Rows("SELECT qty_done FROM routee").Rows[0][0]);
            }
            finally
            {
                // Removing the blocking file lets later tests create the archive folder.
                File.Delete(archive);
            }
        }
    }
}
