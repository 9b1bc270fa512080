using System;
using System.Windows.Forms;
using NorleRio;

namespace DalsaRa
{
    /// <summary>
    /// Edits one table. The caller sets dgvPreview.DataSource and sqlParamAdapter (whose
    /// CreateDataSource gave that source) before ShowDialog; Save writes the added, changed and
    /// deleted rows.
    /// </summary>
    public partial class frmEdit : Form
    {
        public SqlParamAdapter sqlParamAdapter;

        public frmEdit()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (sqlParamAdapter == null)
            {
                return;
            }
            try
            {
                dgvPreview.EndRowEdit();
                sqlParamAdapter.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
