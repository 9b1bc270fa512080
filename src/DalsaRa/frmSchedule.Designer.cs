using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DMT.Grids;
using DalsaRa;


namespace DalsaRa
{
    public partial class frmSchedule : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvPreview = new DMT.Grids.MyDGV();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPreview
            // 
            this.dgvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPreview.Location = new System.Drawing.Point(0, 0);
            this.dgvPreview.Name = "dgvPreview";
            this.dgvPreview.Size = new System.Drawing.Size(494, 213);
            this.dgvPreview.TabIndex = 0;
            // 
            // frmSchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 261);
            this.Controls.Add(this.dgvPreview);
            this.MinimizeBox = false;
            this.Name = "frmSchedule";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Schedule";
            this.Load += new System.EventHandler(this.frmSchedule_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region New Code
        public frmSchedule()
        {
            InitializeComponent();
        }

        MyDGV dgvPreview;

        private void frmSchedule_Load(object sender, EventArgs e)
        {
            System.Data.SqlClient.SqlDataAdapter da =
                new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM schedule", global::DalsaRa.Properties.Settings.Default.MainConn);
            System.Data.DataTable dt = new System.Data.DataTable();
            da.Fill(dt);

            BindingSource bSource = new BindingSource();
            bSource.DataSource = dt;

            dgvPreview.DataSource = bSource;
        }
        #endregion
    }
}
