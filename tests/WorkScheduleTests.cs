/*
 * Checks Global.MakeWorkTemp, which builds worktemp from workschd, routee, workcntr and jobe, and
 * the work schedule report printed from the main menu. Prepare sets up group 42 with sub centers
 * 43 and 45 at conversion 2000, plus the lone center 44 at conversion 1000, with matching
 * schedule, route and job rows. The fold tests read worktemp directly. The report test drives the
 * print preview and inspects the main form's preview grid, which holds a heading row for each work
 * center followed by its data rows.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DalsaRa.Tests
{
    public class WorkScheduleTests : ProgramTest
    {
        /// <summary>
        /// Work centers 43 and 45 are subs of group 42 (conversion 2000); 44 stands alone
        /// (conversion 1000).
        /// </summary>
        static void Prepare()
        {
            Db.Run("DELETE FROM workcntr", "DELETE FROM workschd", "DELETE FROM routee", "DELETE FROM jobe",
                "INSERT INTO workcntr (workcenter, group_name, conversion) VALUES ('000042', '000042', 2000)",
                "INSERT INTO workcntr (workcenter, group_name, conversion) VALUES ('000043', '000042', 2000)",
                "INSERT INTO workcntr (workcenter, group_name, conversion) VALUES ('000045', '000042', 2000)",
                "INSERT INTO workcntr (workcenter, group_name, conversion) VALUES ('000044', '000044', 1000)",
                "INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, status, act_count, strand, lub, diameter) VALUES ('000042', 1, '00001234', '10', 'R', 100, 3, 'OIL', 0.125)",
                "INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, act_count, strand, lub) VALUES ('000043', 999, '00001234', '10', 500, 3, 'OIL')",
                "INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, act_count, strand, lub) VALUES ('000045', 999, '00001234', '10', 100, 3, 'OIL')",
                "INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, act_count, strand, lub) VALUES ('000044', 2, '00005678', '20', 10, 2, '')",
                "INSERT INTO routee (mfg_root, mfg_proc, workcenter, qty_comp, qty_done) VALUES ('00001234', '10', '000042', 1000, 40)",
                "INSERT INTO routee (mfg_root, mfg_proc, workcenter, qty_comp, qty_done) VALUES ('00005678', '20', '000044', 5, 0)",
                "INSERT INTO jobe (mfg_root, cust_name, end_date) VALUES ('00001234', 'ACME WIRE', '2024-12-31 00:00:00')");
        }

        /// <summary>
        /// Each sub's count folds into its group row as count * conversion / 1000 * strand
        /// (500 * 2 * 3 + 100 * 2 * 3), the job's qty_done is added once, the sub rows go.
        /// </summary>
        [Fact]
        public void SubWorkCentersFoldIntoTheirGroupRow()
        {
            Prepare();
            Global.MakeWorkTemp(false);
            DataTable t = Db.Rows("SELECT workcenter, final_count, qty_comp, qty_diff, cust_name FROM worktemp ORDER BY workcenter");
            Assert.Equal(2, t.Rows.Count);
            // The sum is 500 * 2000 / 1000 * 3 = 3000, plus 100 * 2 * 3 = 600, plus qty_done 40,
            // giving 3640. The group row's own count of 100 is not in the total. qty_diff is 3640
            // - 1000 = 2640, and the customer comes from jobe.
            Assert.Equal(new object[] { "000042", 3640m, 1000m, 2640m, "ACME WIRE" }, t.Rows[0].ItemArray);
            // Counts left in act_count are converted at the end: 10 * 1 * 2.
            Assert.Equal(new object[] { "000044", 20m, 5m, 15m, System.DBNull.Value }, t.Rows[1].ItemArray);
        }

        /// <summary>
        /// A group row without a lub still takes the job's qty_done; a sub whose group row is
        /// missing keeps its own converted count, counted once.
        /// </summary>
        [Fact]
        public void FoldAddsQtyDoneToAGroupRowWithoutLubAndCountsALoneSubOnce()
        {
            Prepare();
            // The group row loses its lub, and a sub row for job 00007777 is added that has no
            // group row of its own.
            Db.Run("UPDATE workschd SET lub = NULL WHERE workcenter = '000042'",
                "INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, act_count, strand) VALUES ('000045', 999, '00007777', '10', 50, 1)");
            Global.MakeWorkTemp(false);
            DataTable t = Db.Rows("SELECT workcenter, final_count FROM worktemp ORDER BY workcenter");
            // The total stays 3640, so a missing lub does not stop qty_done from being added.
            Assert.Equal(new object[] { "000042", 3640m }, t.Rows[0].ItemArray);
            // 50 * 2000 / 1000 * 1 = 100, counted once. The row index is 2 because the rows are
            // ordered 000042, 000044, 000045.
            Assert.Equal(new object[] { "000045", 100m }, t.Rows[2].ItemArray);
        }

        [Fact]
        public void WorkScheduleReportPrintsOneBlockPerWorkCenter()
        {
            Prepare();
            frmMain main = new frmMain();
            var others = Ui.Modal<PrintPreviewDialog>(() => Ui.Click(main, "workScheduleToolStripMenuItem_Click"), preview =>
            {
                // Row 0 is the heading for center 42, row 1 is its data row, and row 2 is the
                // heading for center 44.
                DataGridViewRowCollection rows = main.dgvPreviewPrint.Rows;
                Assert.Equal("Data for Workcenter:000042", rows[0].Cells[3].Value);
                Assert.True(rows[0].Cells[3].Style.Font.Bold);
                // The row holds priority, root.proc, status, customer, end date, the diameter to
                // four places, and the folded count 3640, all as text, with two blank columns
                // last.
                Assert.Equal(new object[] { "1", "00001234.10", "R", "ACME WIRE", "12/31/2024", "0.1250", "3640", "", "" },
                    ((DataRowView)rows[1].DataBoundItem).Row.ItemArray);
                Assert.Equal("Data for Workcenter:000044", rows[2].Cells[3].Value);
                // The report is expected to print in landscape.
                Assert.True(main.dgvPreviewPrint.Landscape);
            });
            Assert.Empty(others);
        }
    }
}
