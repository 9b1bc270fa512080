/*
 * Tests the table editor opened from the main form's menu. Each test first resets one table to a
 * few known rows, then edits the DataTable bound behind the editor's grid, adding, changing or
 * deleting rows, and presses Save. Finally it reads the table back to check what was stored.
 */
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace DalsaRa.Tests
{
    public class EditTableTests : ProgramTest
    {
        /// <summary>
        /// Gets the grid's rows through its BindingSource, so changes made to this DataTable are
        /// the ones the editor's Save button has to write.
        /// </summary>
        static DataTable Table(frmEdit frm)
        {
            return (DataTable)((BindingSource)frm.dgvPreview.DataSource).DataSource;
        }

        [Fact]
        public void ReasonsEditorSavesAddedChangedAndDeletedRows()
        {
            Db.Run("DELETE FROM reasons",
                "INSERT INTO reasons (code, reason) VALUES ('A01', 'Running')",
                "INSERT INTO reasons (code, reason) VALUES ('D01', 'Setup')");
            frmMain main = new frmMain();
            var others = Ui.Modal<frmEdit>(() => Ui.Click(main, "reasonsToolStripMenuItem_Click"), frm =>
            {
                Assert.Equal("Reasons Table", frm.Text);
                DataTable t = Table(frm);
                Assert.Equal(2, t.Rows.Count);
                // One row is changed, one is deleted and one is added before a single save, so the
                // save has to carry an update, a delete and an insert together.
                t.Rows[0]["reason"] = "Run";
                t.Rows[1].Delete();
                DataRow added = t.NewRow();
                added["code"] = "S01";
                added["reason"] = "Scrap";
                t.Rows.Add(added);
                Ui.Press(frm, "btnSave");
            });
            Assert.Empty(others);
            DataTable rows = Db.Rows("SELECT code, reason FROM reasons ORDER BY code");
            // D01 is gone, A01 holds the new reason and S01 is the added row, so all three kinds
            // of change were stored.
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal(new object[] { "A01", "Run" }, rows.Rows[0].ItemArray);
            Assert.Equal(new object[] { "S01", "Scrap" }, rows.Rows[1].ItemArray);
        }

        /// <summary>
        /// Employees are keyed by emp_id, not by an identity; a row the database refuses (a second
        /// employee 0007) is shown as an error.
        /// </summary>
        [Fact]
        public void EmployeeEditorSavesByEmpIdAndShowsWhatTheDatabaseRefuses()
        {
            Db.Run("DELETE FROM employee",
                "INSERT INTO employee (emp_id, first_name, last_name, direct, stime) VALUES ('0007', 'Ann', 'Lee', 1, 700)");
            frmMain main = new frmMain();
            var others = Ui.Modal<frmEdit>(() => Ui.Click(main, "employeeToolStripMenuItem_Click"), frm =>
            {
                DataTable t = Table(frm);
                t.Rows[0]["last_name"] = "Long";
                t.Rows[0]["stime"] = 800;
                // This first save stores the new last name and time. The twin added next repeats
                // emp_id 0007 and is saved on its own.
                Ui.Press(frm, "btnSave");
                DataRow twin = t.NewRow();
                twin["emp_id"] = "0007";
                t.Rows.Add(twin);
                Ui.Press(frm, "btnSave");
            });
            Assert.Single(others);
            DataTable rows = Db.Rows("SELECT emp_id, first_name, last_name, direct, stime FROM employee");
            // The row still holds the first save's Long and 800 after the refused twin, and
            // direct, inserted as 1, reads back as true.
            Assert.Equal(new object[] { "0007", "Ann", "Long", true, 800 }, rows.Rows[0].ItemArray);
        }
    }
}
