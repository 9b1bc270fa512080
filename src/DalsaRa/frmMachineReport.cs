/*
 * Collects a date range, a work-center range and a report type, then on Ok rebuilds the scratch
 * table rpt3 from the workdata rows inside those ranges and reads it back sorted. The rows pass
 * through DoReport into the hidden grid dgvPreview, which is printed or, if the export box is
 * ticked, saved as a CSV file the user picks. The load handler presets the last seven days.
 */
using System;
using NorleRio;
using System.Data;
using System.Windows.Forms;
using DMT.Grids;

namespace DalsaRa
{
  public partial class frmMachineReport : Form
  {
    public frmMachineReport()
    {
      InitializeComponent();
    }

    private void btnOk_Click(object sender, EventArgs e)
    {      
      #region LOGIC
      // Zero-padding makes the text comparison on workcenter match numeric order, so "7" becomes
      // "000007"; longer input is not cut.
      string firstCenter = txtFirstCenter.Text.PadLeft(6, '0');
      string lastCenter;
      // An empty last center means no upper limit.
      if (txtLastCenter.Text.Length == 0)
      {
        lastCenter = "999999";
      }
      else
      {
        lastCenter = txtLastCenter.Text.PadLeft(6, '0');
      }

      if (cboReportType.SelectedIndex == -1)
      {
        MessageBox.Show("Please select a report type", "Invalid Report Type", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      btnOk.Enabled = false;
      btnCancel.Enabled = false;
      SqlStmt stmt = new SqlStmt("MainConn");
      // The doubled braces survive String.Format as literal {d '...'} date escapes.
      string sqlCmd = "SELECT * INTO rpt3 FROM workdata WHERE (sdate >= {{d '{0}'}} and sdate <= {{d '{1}'}}) ";
      sqlCmd += " and (workcenter >= '{2}' and workcenter <= '{3}') ";
      sqlCmd += " and sdate IS NOT NULL and edate IS NOT NULL";
      // SELECT INTO creates rpt3, so the copy from an earlier run is dropped first.
      stmt.DoSQL("DROP TABLE rpt3");
      sqlCmd = String.Format(sqlCmd, dtpStartDate.Value.ToString("yyyy-MM-dd"), dtpEndDate.Value.ToString("yyyy-MM-dd"), SqlText(firstCenter), SqlText(lastCenter));
      stmt.DoSQL(sqlCmd);
      stmt.DoSQL("CREATE INDEX rpt3_rpt ON rpt3(workcenter, mfg_root, mfg_proc, sdate, stime)");

      
      // This sort order matches the index columns.
      bool go = stmt.DoSQL("SELECT * FROM rpt3 ORDER BY workcenter, mfg_root, mfg_proc, sdate, stime");
      if (!go)
      {
        MessageBox.Show("No data found for this date range", "Invalid Dates", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      else
      {
        DataTable results = DoReport(stmt);
        dgvPreview.Landscape = true;
        dgvPreview.DataSource = results;
        // Columns from index 4 on are right-aligned; the first four stay left-aligned.
        for (int col = 4; col < results.Columns.Count; col++)
        {
          dgvPreview.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }
        dgvPreview.CellBorderStyle = DataGridViewCellBorderStyle.None;
        this.Hide();
        stmt.Close();
        stmt = null;
        if (chkExport.Checked)
        {
          if (saveFileDialog.ShowDialog() == DialogResult.OK)
          {
            TableToCSV.Export(results, saveFileDialog.FileName);
          }
        }
        else
        {
          string period="Machine Activity Summary Report For " + dtpStartDate.Value.ToString(FOX_DATE_STR) + " to " + dtpEndDate.Value.ToString(FOX_DATE_STR);
          dgvPreview.SetupPrint(period, true, false);
          dgvPreview.Print();
        }
        this.DialogResult = DialogResult.OK;
      }
      // On success stmt was already closed and set to null, so this closes it only on the no-data
      // path.
      if (stmt != null) stmt.Close();
      btnOk.Enabled = true;
      btnCancel.Enabled = true;
      #endregion
    }

    private void frmMachineReport_Load(object sender, EventArgs e)
    {
      dtpStartDate.Value = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0));
      dtpEndDate.Value = DateTime.Now;
    }
  }
}
