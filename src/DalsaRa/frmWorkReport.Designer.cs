namespace DalsaRa
{
    partial class frmWorkReport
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

        private void InitializeComponent()
        {
            this.dgvPreviewPrint = new DMT.Grids.MyDGV();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPreviewPrint)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPreviewPrint
            // 
            this.dgvPreviewPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPreviewPrint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPreviewPrint.Location = new System.Drawing.Point(42, 32);
            this.dgvPreviewPrint.Name = "dgvPreviewPrint";
            this.dgvPreviewPrint.Size = new System.Drawing.Size(26, 26);
            this.dgvPreviewPrint.TabIndex = 8;
            this.dgvPreviewPrint.Visible = false;
            // 
            // frmWorkReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 314);
            this.Controls.Add(this.dgvPreviewPrint);
            this.MinimizeBox = false;
            this.Name = "frmWorkReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Work Schedule Report";
            this.Load += new System.EventHandler(this.frmWorkReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPreviewPrint)).EndInit();
            this.ResumeLayout(false);
        }

        public DMT.Grids.MyDGV dgvPreviewPrint;
    }
}
