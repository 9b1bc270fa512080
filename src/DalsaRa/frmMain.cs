/*
 * Serves as the main admin window, and its menu opens every other tool. On load it puts the
 * running assembly version in the title and restores the saved window geometry. It then checks a
 * configured share for a newer DalsaRa.exe; if one is found, it swaps the file on disk and the
 * program exits. The Employee, Reasons, Shifts and Work Centers items each build a SqlParamAdapter
 * from a SELECT, a list of column parameters and a key WHERE clause, hand it to a modal frmEdit,
 * and save that dialog's geometry afterwards. The Work Schedule report fills the hidden grid from
 * worktemp and prints it.
 */
using NorleRio;
using DMT.Grids;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaRa 
{
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns true only when a newer exe was copied into place. An empty share setting, a
        /// missing file or an equal or older version returns false silently. Any exception is shown
        /// in a message box and also returns false.
        /// </summary>
        private bool CheckForSoftwareUpdate()
        {
            bool bFound = false;
            if (Properties.Settings.Default.NewSoftwareShare != string.Empty)
            {
                string NewSoftware = string.Format("{0}\\DalsaRa.exe",
                    Properties.Settings.Default.NewSoftwareShare);
                if (System.IO.File.Exists(NewSoftware))
                {
                    try
                    {
                        // Current Version
                        Version ThisVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                        // Version of file @ source
                        System.Diagnostics.FileVersionInfo NewVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(NewSoftware);
                        Version FileVersion = new Version(NewVersion.FileVersion);
                        if (ThisVersion < FileVersion)
                        {
                            string myPath = NorleRio.MessLog.ApplicationPath() + "DalsaRa.exe";
                            // The running exe is renamed to .old rather than overwritten, because
                            // File.Copy without overwrite throws when the target already exists.
                            string OldPath = System.IO.Path.ChangeExtension(myPath, ".old");
                            // Clears any earlier .old first, because File.Move throws when its
                            // destination already exists.
                            myFile.Delete(OldPath);
                            System.IO.File.Move(myPath, OldPath);
                            try
                            {
                                System.IO.File.Copy(NewSoftware, myPath);
                            }
                            catch
                            {
                                // Puts the running program back, so the next start still finds it.
                                System.IO.File.Move(OldPath, myPath);
                                // Rethrows to the outer catch, which shows the message and leaves
                                // bFound false.
                                throw;
                            }
                            bFound = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            return bFound;
        }        
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        /// <summary>
        /// The title and geometry are set before the update check, so they still run even when the
        /// check ends the program.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            Text = "CW Admin v" + System.Reflection.Assembly.GetExecutingAssembly().
                GetName().Version.ToString();
            FormState.GeometryFromString(
                Properties.Settings.Default.WindowGeometry, this);
            // Application.Exit is called only after the swap has succeeded; the user is asked to
            // start the program again to load the new file.
            if (CheckForSoftwareUpdate())
            {
                MessageBox.Show("You have a new version of the software.\r\nPlease re-run the DalsaRa program.\r\nThe program will now exit.", "New Software Version");
                Application.Exit();
            }
        }
        /// <summary>
        /// Saves the current geometry on every close, including the Exit menu item, so frmMain_Load
        /// can restore it next time.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.WindowGeometry = FormState.GeometryToString(this);
            Properties.Settings.Default.Save();
        }

        private void symixFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the employee table in the shared frmEdit editor. Unlike the id-keyed tables, the
        /// row key here is the four-character emp_id, and its AddParam call passes true, false
        /// rather than true, true.
        /// </summary>
        private void employeeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEdit frm = new frmEdit();
            frm.Text = "Employee Table";
            FormState.GeometryFromString(Properties.Settings.Default.EmployeeFrm, frm);
            SqlParamAdapter sqlP = new SqlParamAdapter();
            // The SELECT fills the grid, and the parameters added below name the editable columns
            // with their SQL types and sizes.
            sqlP.CreateAdapter("SELECT * FROM employee ORDER BY emp_id",
                new SqlConnection(Properties.Settings.Default.MainConn));
            sqlP.AddParam("dept", SqlDbType.VarChar, 2);
            sqlP.AddParam("plant", SqlDbType.VarChar, 2);
            sqlP.AddParam("first_name", SqlDbType.VarChar, 15);
            sqlP.AddParam("last_name", SqlDbType.VarChar, 15);
            sqlP.AddParam("shift", SqlDbType.VarChar, 2);
            sqlP.AddParam("workcenter", SqlDbType.VarChar, 6);
            sqlP.AddParam("direct", SqlDbType.Bit, 1);
            sqlP.AddParam("stime", SqlDbType.Int, 8);
            sqlP.AddParam("etime", SqlDbType.Int, 8);
            sqlP.AddParam("job_class", SqlDbType.VarChar, 3);
            sqlP.AddParam("date", SqlDbType.DateTime, 8);
            sqlP.AddParam("emp_id", SqlDbType.VarChar, 4, true, false);
            // The WHERE clause must use the same name as the key parameter added just above,
            // @emp_id.
            frm.dgvPreview.DataSource = sqlP.CreateDataSource("employee", 
                "WHERE emp_id = @emp_id");
            frm.sqlParamAdapter = sqlP;
            // ShowDialog blocks until the editor closes, so the geometry saved next is the one the
            // user left it in.
            frm.ShowDialog();
            Properties.Settings.Default.EmployeeFrm = FormState.GeometryToString(frm);
            Properties.Settings.Default.Save();
            frm.Dispose();
            frm = null;
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Follows the same pattern as the employee editor, keyed on the integer id column and
        /// saving its geometry under ReasonFrm.
        /// </summary>
        private void reasonsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEdit frm = new frmEdit();
            frm.Text = "Reasons Table";
            FormState.GeometryFromString(Properties.Settings.Default.ReasonFrm, frm);
            SqlParamAdapter sqlP = new SqlParamAdapter();
            sqlP.CreateAdapter("SELECT * FROM reasons ORDER BY id",
                new SqlConnection(Properties.Settings.Default.MainConn));
            sqlP.AddParam("code", SqlDbType.VarChar, 3);
            sqlP.AddParam("reason", SqlDbType.VarChar, 35);
            sqlP.AddParam("id", SqlDbType.Int, 8, true, true);
            frm.dgvPreview.DataSource = sqlP.CreateDataSource("reasons", 
                "WHERE id = @id");
            frm.sqlParamAdapter = sqlP;
            frm.ShowDialog();
            Properties.Settings.Default.ReasonFrm = FormState.GeometryToString(frm);
            Properties.Settings.Default.Save();
            frm.Dispose();
        }

        private void scheduleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmAskSched frm = new frmAskSched();
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// Follows the same frmEdit pattern for the shifts table, keyed on id; premium and overtime
        /// are passed as decimals.
        /// </summary>
        private void shiftsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEdit frm = new frmEdit();
            frm.Text = "Shifts Table";
            FormState.GeometryFromString(Properties.Settings.Default.ShiftsFrm, frm);
            SqlParamAdapter sqlP = new SqlParamAdapter();
            sqlP.CreateAdapter("SELECT * FROM shifts ORDER BY id",
                new SqlConnection(Properties.Settings.Default.MainConn));
            sqlP.AddParam("shift", SqlDbType.VarChar, 2);
            sqlP.AddParam("descript", SqlDbType.VarChar, 30);
            sqlP.AddParam("stime", SqlDbType.Int, 8);
            sqlP.AddParam("etime", SqlDbType.Int, 8);
            sqlP.AddParam("premium", SqlDbType.Decimal, 8);
            sqlP.AddParam("overtime", SqlDbType.Decimal, 8);
            sqlP.AddParam("id", SqlDbType.Int, 8, true, true);
            frm.dgvPreview.DataSource = sqlP.CreateDataSource("shifts",
                "WHERE id = @id");
            frm.sqlParamAdapter = sqlP;
            frm.ShowDialog();
            Properties.Settings.Default.ShiftsFrm = FormState.GeometryToString(frm);
            Properties.Settings.Default.Save();
            frm.Dispose();
        }

        /// <summary>
        /// Follows the same frmEdit pattern for the workcntr table, keyed on id, with the most
        /// column parameters of the four editors.
        /// </summary>
        private void workCentersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEdit frm = new frmEdit();
            frm.Text = "Work Center Table";
            FormState.GeometryFromString(Properties.Settings.Default.WorkCntrFrm, frm);
            SqlParamAdapter sqlP = new SqlParamAdapter();
            sqlP.CreateAdapter("SELECT * FROM workcntr ORDER BY id",
                new SqlConnection(Properties.Settings.Default.MainConn));
            sqlP.AddParam("workcenter", SqlDbType.VarChar, 6);
            sqlP.AddParam("descript", SqlDbType.VarChar, 15);
            sqlP.AddParam("group_name", SqlDbType.VarChar, 6);
            sqlP.AddParam("costcenter", SqlDbType.VarChar, 2);
            sqlP.AddParam("job_class", SqlDbType.VarChar, 3);
            sqlP.AddParam("direct", SqlDbType.Bit, 1);
            sqlP.AddParam("machine", SqlDbType.VarChar, 6);
            sqlP.AddParam("conversion", SqlDbType.Decimal, 8);
            sqlP.AddParam("mfg_root", SqlDbType.VarChar, 8);
            sqlP.AddParam("mfg_proc", SqlDbType.VarChar, 2);
            sqlP.AddParam("shiftstart", SqlDbType.Int, 8);
            sqlP.AddParam("shiftlen", SqlDbType.Int, 8);
            sqlP.AddParam("id", SqlDbType.Int, 8, true, true);
            frm.dgvPreview.DataSource = sqlP.CreateDataSource("workcntr",
                "WHERE id = @id");
            frm.sqlParamAdapter = sqlP;
            frm.ShowDialog();
            Properties.Settings.Default.WorkCntrFrm = FormState.GeometryToString(frm);
            Properties.Settings.Default.Save();
            frm.Dispose();
        }

        /// <summary>
        /// Both Program items open frmProgram; only the ProgramOpto flag differs, false here and
        /// true for the Opto Board item.
        /// </summary>
        private void linxTerminalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmProgram frm = new frmProgram();
            frm.ProgramOpto = false;
            frm.ShowDialog();
            frm.Dispose();
        }

        private void optoBoardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmProgram frm = new frmProgram();
            frm.ProgramOpto = true;
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// Builds the printable work schedule. Global.MakeWorkTemp(false) is called before worktemp
        /// is queried.
        /// </summary>
        private void workScheduleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Global.MakeWorkTemp(false);
            DataTable matches = new DataTable();
            // Nine text columns are added, and every row added below must supply nine values in
            // this same order.
            matches.Columns.Add("Pri");
            matches.Columns.Add("MO Number");
            matches.Columns.Add("Status");
            matches.Columns.Add("Customer");
            matches.Columns.Add("Due Date");
            matches.Columns.Add("Diameter");            
            matches.Columns.Add("Done");
            matches.Columns.Add("Qty Tot");
            matches.Columns.Add("Comments");

            SqlStmt sql = new SqlStmt("MainConn");
            // Rows with priority 999 are left out. Sorting by workcenter first keeps each
            // workcenter's rows together, which the change check below depends on.
            bool Found = sql.DoSQL("SELECT * FROM worktemp WHERE priority <> " +
                "999 ORDER BY workcenter, priority, " +
                "mfg_root, mfg_proc");
            string sWorkCenter = string.Empty;
            while (Found)
            {
                // A header row is inserted each time the workcenter changes. For example, rows
                // from workcenters A, A, B give: header A, two data rows, header B, one data row.
                if (sWorkCenter != sql.fetch("workcenter"))
                {
                    sWorkCenter = sql.fetch("workcenter");
                    // Header rows carry a dot in Pri and their text in the Customer column, index
                    // 3, which the bolding loop below checks.
                    matches.Rows.Add(new object[] { "·", null, null,
                        string.Format("Data for Workcenter:{0}", sWorkCenter),
                        null, null, null, null, null});
                }
                // MO Number joins root and process with a dot, so "12345" and "10" become
                // "12345.10". Due Date is formatted as MM/dd/yyyy, and comments pass through
                // MaxLength with 34.
                object[] data = new object[]{sql.fetch("priority"),
                    string.Format("{0}.{1}", sql.fetch("mfg_root"), 
                    sql.fetch("mfg_proc")), sql.fetch("status"), 
                    sql.fetch("cust_name"), sql.dtfetch("end_date").ToString("MM/dd/yyyy"),
                    sql.fetch("diameter"),sql.fetch("final_count"),
                    sql.fetch("qty_tot"), MyConvert.MaxLength(sql.fetch("comments"), 
                    34)};
                matches.Rows.Add(data);
                // dbSkip moves to the next row; a false result ends the loop.
                Found = sql.dbSkip();
            }
            sql.Close();
            // This grid is hidden on the form, so binding to it only prepares the data for
            // printing.
            dgvPreviewPrint.DataSource = matches;
            for (int i = 0; i < dgvPreviewPrint.Columns.Count; i++)
            {
                dgvPreviewPrint.Columns[i].HeaderCell.Style.WrapMode = 
                    DataGridViewTriState.False;
            }
            // Workcenter header
            for (int row = 0; row < matches.Rows.Count; row++)
            {
                // Grid rows follow the DataTable rows one for one, so the same index reaches the
                // matching row; the "Data" prefix is what identifies header rows.
                if (dgvPreviewPrint.Rows[row].Cells[3].Value.ToString().StartsWith("Data"))
                {
                    dgvPreviewPrint.Rows[row].Cells[3].Style.Font =
                        new Font("Arial", 10, FontStyle.Bold);
                }
            }
            dgvPreviewPrint.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            dgvPreviewPrint.ResumeLayout();
            // Landscape is set after SetupPrint and before Print, so the report prints in
            // landscape.
            dgvPreviewPrint.SetupPrint("Work Schedule Report", true, true);
            dgvPreviewPrint.Landscape = true;
            dgvPreviewPrint.Print();
        }

        private void machineSummaryReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmMachineReport frm = new frmMachineReport();
            frm.ShowDialog();
            frm.Dispose();
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void productionEntryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmProdEntry frm = new frmProdEntry();
            frm.ShowDialog();
            frm.Dispose();
        }
    }
}
