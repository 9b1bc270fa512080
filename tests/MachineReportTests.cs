/*
 * Tests the machine report form on one prepared day of work for work center 42. Prepare clears the
 * report tables and fills job, routing and work records. Report sets the report type in the combo
 * box, passes an ordered workdata statement to DoReport and returns the table it builds. The tests
 * then check the shift, date and job totals, the rows stored for the day, the CSV export and the
 * shift boundaries.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using NorleRio;
using Xunit;

namespace DalsaRa.Tests
{
    public class MachineReportTests : ProgramTest
    {
        /// <summary>
        /// One day of work center 42 on job 00001234.10 (100 lbs an hour): setup (S, then D01),
        /// two chained "A" rows starting at 07:30, then a run from 22:00 across midnight.
        /// </summary>
        static void Prepare()
        {
            Db.Run("DELETE FROM workdata", "DELETE FROM rpt3a", "DELETE FROM machsumm", "DELETE FROM jobe", "DELETE FROM routee",
                "INSERT INTO jobe (mfg_root, cust_name, alloy, qty_order) VALUES ('00001234', 'ACME WIRE', 'CU', 5000)",
                "INSERT INTO routee (mfg_root, mfg_proc, workcenter, hrs_run, rtext1) VALUES ('00001234', '10', '000042', 100, 'DIA: 0.125')");
            string row = "INSERT INTO workdata (workcenter, descript, mfg_root, mfg_proc, sdate, stime, edate, etime, status, reason, weight, count) " +
                "VALUES ('000042', '12\" Drawer', '00001234', '10', '2024-03-04 00:00:00', {0}, '{1} 00:00:00', {2}, '{3}', '{4}', {5}, {6})";
            Db.Run(string.Format(row, 600, "2024-03-04", 700, "S", "01", 20, 2),
                string.Format(row, 700, "2024-03-04", 730, "D01", "", 0, 0),
                string.Format(row, 730, "2024-03-04", 800, "A", "", 50, 5),
                string.Format(row, 730, "2024-03-04", 830, "A", "", 50, 5),
                string.Format(row, 2200, "2024-03-05", 200, "A", "", 400, 40));
        }

        static frmMachineReport Form(int type)
        {
            frmMachineReport frm = new frmMachineReport();
            // Report type n is combo index n - 1. The tests use 1 for summary and update, 2 for
            // summary alone and 3 for detail.
            Ui.Field<ComboBox>(frm, "cboReportType").SelectedIndex = type - 1;
            return frm;
        }

        static DataTable Report(int type)
        {
            SqlStmt stmt = new SqlStmt("MainConn");
            // Sorting last by id keeps the two "A" rows that both start at 07:30 in the order they
            // were inserted.
            Assert.True(stmt.DoSQL("SELECT * FROM workdata ORDER BY workcenter, mfg_root, mfg_proc, sdate, stime, id"));
            DataTable dt = (DataTable)Ui.Call(Form(type), "DoReport", stmt);
            stmt.Close();
            return dt;
        }

        static string[] Cells(DataRow row, params int[] cols)
        {
            return Array.ConvertAll(cols, c => row[c].ToString());
        }

        [Fact]
        public void ReportPrintsTheSummaryOfTheChosenDaysAndWorkCenters()
        {
            Prepare();
            frmMachineReport frm = Form(1);
            Ui.Field<DateTimePicker>(frm, "dtpStartDate").Value = new DateTime(2024, 3, 1);
            Ui.Field<DateTimePicker>(frm, "dtpEndDate").Value = new DateTime(2024, 3, 7);
            Ui.Field<TextBox>(frm, "txtFirstCenter").Text = "42";
            Ui.Field<TextBox>(frm, "txtLastCenter").Text = "42";
            DataTable shown = null;
            var others = Ui.Modal<PrintPreviewDialog>(() => Ui.Click(frm, "btnOk_Click"), preview =>
            {
                shown = (DataTable)frm.dgvPreview.DataSource;
            });
            Assert.Empty(others);
            Assert.Equal(6, shown.Rows.Count);
            Assert.Equal(new[] { "000042", "00001234-10", "03/04/24", "P1", "2.50", "1.50", "1.00" }, Cells(shown.Rows[0], 0, 1, 2, 3, 4, 5, 6));
            Assert.Equal("DATE TOTALS", shown.Rows[4][0]);

            Ui.Field<DateTimePicker>(frm, "dtpStartDate").Value = new DateTime(2025, 3, 1);
            Ui.Field<DateTimePicker>(frm, "dtpEndDate").Value = new DateTime(2025, 3, 7);
            // With no prepared work in March 2025, pressing OK gives a box titled Invalid Dates
            // instead of a preview.
            Ui.Modal<Form>(() => Ui.Click(frm, "btnOk_Click"), box => Assert.Equal("Invalid Dates", box.Text));
        }

        [Fact]
        public void SummaryAndUpdateTotalsShiftsAndDaysAndStoresTheDay()
        {
            Prepare();
            DataTable dt = Report(1);
            Assert.Equal(6, dt.Rows.Count);
            // Hours, setup (S and D01), run (the chained "A" row counts from 08:00), down, run %,
            // lbs run, setup, total, count run, standard hours, efficiency.
            Assert.Equal(new[] { "P1", "2.50", "1.50", "1.00", "0.00", "100.0%", "100.00", "20.00", "120.00", "10", "1.20", "120.00%" },
                Cells(dt.Rows[0], 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14));
            Assert.Equal(new[] { "SHIFT TOTALS", "2.50", "100.0%", "1.20", "120.00%" }, Cells(dt.Rows[1], 0, 4, 8, 13, 14));
            // 22:00 to 02:00 is four hours of the third shift.
            Assert.Equal(new[] { "P3", "4.00", "0.00", "4.00", "100.0%", "4.00", "100.00%" }, Cells(dt.Rows[2], 3, 4, 5, 6, 8, 13, 14));
            // The day adds both shifts: 2.50 + 4.00 = 6.50 hours. The 520 lbs give 5.20 standard
            // hours, and 5.20 / 5.00 run hours = 104%.
            Assert.Equal(new[] { "DATE TOTALS", "6.50", "1.50", "5.00", "0.00", "100.0%", "500", "20", "520", "50", "5.20", "104.00%" },
                Cells(dt.Rows[4], 0, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14));

            // There are two rpt3a rows, as many as the shifts with work (P1 and P3).
            Assert.Equal(2, Db.Rows("SELECT * FROM rpt3a").Rows.Count);
            DataTable day = Db.Rows("SELECT workcenter, date, hrs, run, setup, tlbs, acount, stdrun FROM machsumm");
            // The one machsumm row for the day carries the same figures as the DATE TOTALS row.
            Assert.Equal(new object[] { "000042", new DateTime(2024, 3, 4), 6.5m, 5m, 1.5m, 520m, 50m, 5.2m }, day.Rows[0].ItemArray);

            string csv = Path.GetTempFileName();
            TableToCSV.Export(dt, csv);
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal("\"Mach\",\"Job\",\"Date\",\"Shift\",\"Hrs\",\"Setup\",\"Run\",\"Down\",\"Run2\",\"Prod\",\"Setup2\",\"Total\",\"Prod2\",\"Count\",\"StdRun\",\"Eff\"", lines[0]);
            // The file has a header line plus the report's six rows.
            Assert.Equal(7, lines.Length);
            Assert.StartsWith("\"DATE TOTALS\",\"\",\"\",\"\",\"6.50\"", lines[5]);
        }

        [Fact]
        public void SummaryAloneStoresNothing()
        {
            Prepare();
            Assert.Equal("DATE TOTALS", Report(2).Rows[4][0]);
            Assert.Equal(0, Db.Rows("SELECT * FROM machsumm").Rows.Count);
        }

        [Fact]
        public void DetailListsEachRecordWithShiftJobAndWorkCenterTotals()
        {
            Prepare();
            DataTable dt = Report(3);
            Assert.Equal(new[] { "·", "DATA FOR: 000042 12\" Drawer", "1234-10", "ACME WIRE", "CU", "0.125" }, Cells(dt.Rows[0], 0, 1, 2, 3, 4, 5));
            Assert.Equal(new[] { "03/04/24 06:00", "03/04/24 07:00", "1.00", "S-01" }, Cells(dt.Rows[1], 2, 3, 4, 5));
            // Row 4 is the second "A" record, which is 0.50 hours because it counts from 08:00,
            // not from its 07:30 start.
            Assert.Equal("0.50", dt.Rows[4][4]);
            Assert.Equal(new[] { "Date 03/04/24", "Shift P1", "Total Hours=2.50", "Running Time= 1.00", "Total Lbs=120", "Running Lbs=100" },
                Cells(dt.Rows[5], 0, 1, 2, 3, 4, 5));
            Assert.Equal(new[] { "03/04/24 22:00", "03/05/24 02:00", "4.00" }, Cells(dt.Rows[6], 2, 3, 4));
            Assert.Equal(new[] { "Shift P3", "Total Hours=4.00" }, Cells(dt.Rows[7], 1, 2));
            Assert.Equal(new[] { "On M/O <000012-10>", "Total Hours=6.50", "Running Time=5.00" }, Cells(dt.Rows[8], 0, 1, 2));
            Assert.Equal(new[] { "Total Hours on Work Center <000042>=6.50", "Running Time=5.00" }, Cells(dt.Rows[10], 0, 1));
            Assert.Equal(12, dt.Rows.Count);

            // Exported to CSV, the description's quote is doubled.
            string csv = Path.GetTempFileName();
            TableToCSV.Export(dt, csv);
            Assert.StartsWith("\"·\",\"DATA FOR: 000042 12\"\" Drawer\",\"1234-10\"", File.ReadAllLines(csv)[1]);
        }

        [Fact]
        public void ShiftsSplitAtEightAndSixteenHundred()
        {
            frmMachineReport frm = new frmMachineReport();
            // 800 already belongs to P2 and 1600 still does, so P1 ends before 08:00 and P3 starts
            // after 16:00.
            Assert.Equal(new[] { "P1", "P2", "P2", "P3" },
                Array.ConvertAll(new[] { 759, 800, 1600, 1601 }, t => (string)Ui.Call(frm, "whatshift", t)));
        }
    }
}
