/*
 * Shows the workdata rows for one work center and day in an editable grid and writes the grid's
 * changes back to the database. The Show button calls ShowRows, which pads the work center and
 * builds a SqlParamAdapter holding the select query and a parameter per column. ShowRows binds the
 * grid to the resulting table and keeps the adapter in a field. Save runs only once a load has
 * succeeded, because it goes through that stored adapter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using NorleRio;

namespace DalsaRa
{
    /// <summary>
    /// Production entry: the workdata rows of one work center and day, which the Machine Activity
    /// Report reads, shown for adding, changing and deleting.
    /// </summary>
    public partial class frmProdEntry : Form
    {
        private SqlParamAdapter sqlParamAdapter;

        public frmProdEntry()
        {
            InitializeComponent();
        }

        private void frmProdEntry_Load(object sender, EventArgs e)
        {
            dtpDate.Value = DateTime.Today;
        }

        /// <summary>
        /// Loads the rows of the chosen work center and date. New rows take that work center and date.
        /// </summary>
        private void ShowRows()
        {
            // Padded to six digits as the Machine Activity Report pads them.
            string workCenter = txtWorkCenter.Text.Trim().PadLeft(6, '0');
            txtWorkCenter.Text = workCenter;
            // Date drops any time of day the picker holds, since the query matches sdate by
            // equality.
            DateTime date = dtpDate.Value.Date;

            try
            {
                SqlParamAdapter sqlP = new SqlParamAdapter();
                SqlDataAdapter adapter = sqlP.CreateAdapter(
                    "SELECT * FROM workdata WHERE workcenter = @workcenter and sdate = @sdate ORDER BY stime",
                    new SqlConnection(Properties.Settings.Default.MainConn));
                // These two fill the select's filter; the AddParam calls that follow describe the
                // table's columns for CreateDataSource.
                adapter.SelectCommand.Parameters.Add("@workcenter", SqlDbType.VarChar, 6).Value = workCenter;
                adapter.SelectCommand.Parameters.Add("@sdate", SqlDbType.DateTime).Value = date;
                sqlP.AddParam("workcenter", SqlDbType.VarChar, 6);
                sqlP.AddParam("descript", SqlDbType.VarChar, 15);
                sqlP.AddParam("mfg_root", SqlDbType.VarChar, 8);
                sqlP.AddParam("mfg_proc", SqlDbType.VarChar, 2);
                sqlP.AddParam("sdate", SqlDbType.DateTime, 8);
                sqlP.AddParam("stime", SqlDbType.Int, 8);
                sqlP.AddParam("edate", SqlDbType.DateTime, 8);
                sqlP.AddParam("etime", SqlDbType.Int, 8);
                sqlP.AddParam("status", SqlDbType.VarChar, 3);
                sqlP.AddParam("reason", SqlDbType.VarChar, 3);
                sqlP.AddParam("weight", SqlDbType.Decimal, 12);
                sqlP.AddParam("count", SqlDbType.Int, 8);
                sqlP.AddParam("id", SqlDbType.Int, 8, true, true);
                // The WHERE clause names @id, the parameter added last.
                BindingSource bs = sqlP.CreateDataSource("workdata", "WHERE id = @id");

                DataTable table = (DataTable)bs.DataSource;
                table.Columns["workcenter"].DefaultValue = workCenter;
                table.Columns["sdate"].DefaultValue = date;

                dgvPreview.DataSource = bs;
                if (dgvPreview.Columns.Contains("id"))
                {
                    // The id column is left for the database to fill.
                    dgvPreview.Columns["id"].ReadOnly = true;
                }
                // Stored only after every step above succeeded, so a failed load leaves the
                // previous adapter and rows in place for Save.
                sqlParamAdapter = sqlP;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Production Entry", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            ShowRows();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Save before any successful Show does nothing.
            if (sqlParamAdapter == null)
            {
                return;
            }
            try
            {
                // Called on the grid before Save, so that a row still being edited is included.
                dgvPreview.EndRowEdit();
                sqlParamAdapter.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Skips the reload, so the rows that failed to save stay in the grid.
                return;
            }
            // Reloaded so added rows get the ids the database gave them.
            ShowRows();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
