using System;
using System.Windows.Forms;

namespace DalsaRa
{
    /// <summary>
    /// Shows makeschd for editing priorities. The caller sets dgvPreview.DataSource; on OK it saves
    /// the changed priorities. Only the priority column can be edited.
    /// </summary>
    public partial class frmWorkSchedule : Form
    {
        public frmWorkSchedule()
        {
            InitializeComponent();
        }

        private void SetReadOnlyColumns()
        {
            foreach (DataGridViewColumn col in dgvPreview.Columns)
            {
                col.ReadOnly = !string.Equals(col.DataPropertyName, "priority", StringComparison.OrdinalIgnoreCase);
            }
        }

        private void dgvPreview_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            SetReadOnlyColumns();
        }

        private void frmWorkSchedule_Load(object sender, EventArgs e)
        {
            SetReadOnlyColumns();
            dgvPreview.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Pending edits go into the table so the caller's adapter saves them.
            dgvPreview.EndRowEdit();
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            dgvPreview.CancelEdit();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
