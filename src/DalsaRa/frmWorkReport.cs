/*
 * Form that builds its designer layout in the constructor and attaches a Load handler with an
 * empty body.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using DMT.Grids;

namespace DalsaRa
{
    public partial class frmWorkReport : Form
    {

        public frmWorkReport()
        {
            InitializeComponent();
        }

        private void frmWorkReport_Load(object sender, EventArgs e)
        {
        }
    }
}
