namespace DalsaRa
{
  partial class frmMachineReport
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

    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.lblStartDate = new System.Windows.Forms.Label();
      this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
      this.lblEndDate = new System.Windows.Forms.Label();
      this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
      this.lblFirstCenter = new System.Windows.Forms.Label();
      this.txtFirstCenter = new System.Windows.Forms.TextBox();
      this.lblLastCenter = new System.Windows.Forms.Label();
      this.txtLastCenter = new System.Windows.Forms.TextBox();
      this.cboReportType = new System.Windows.Forms.ComboBox();
      this.lblReportType = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.dgvPreview = new DMT.Grids.MyDGV();
      this.chkExport = new System.Windows.Forms.CheckBox();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      ((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).BeginInit();
      this.SuspendLayout();
      // 
      // lblStartDate
      // 
      this.lblStartDate.AutoSize = true;
      this.lblStartDate.Location = new System.Drawing.Point(25, 25);
      this.lblStartDate.Name = "lblStartDate";
      this.lblStartDate.Size = new System.Drawing.Size(55, 13);
      this.lblStartDate.TabIndex = 8;
      this.lblStartDate.Text = "Start Date";
      // 
      // dtpStartDate
      // 
      this.dtpStartDate.Location = new System.Drawing.Point(143, 19);
      this.dtpStartDate.Name = "dtpStartDate";
      this.dtpStartDate.Size = new System.Drawing.Size(200, 20);
      this.dtpStartDate.TabIndex = 9;
      // 
      // lblEndDate
      // 
      this.lblEndDate.AutoSize = true;
      this.lblEndDate.Location = new System.Drawing.Point(25, 51);
      this.lblEndDate.Name = "lblEndDate";
      this.lblEndDate.Size = new System.Drawing.Size(52, 13);
      this.lblEndDate.TabIndex = 10;
      this.lblEndDate.Text = "End Date";
      // 
      // dtpEndDate
      // 
      this.dtpEndDate.Location = new System.Drawing.Point(143, 45);
      this.dtpEndDate.Name = "dtpEndDate";
      this.dtpEndDate.Size = new System.Drawing.Size(200, 20);
      this.dtpEndDate.TabIndex = 11;
      // 
      // lblFirstCenter
      // 
      this.lblFirstCenter.AutoSize = true;
      this.lblFirstCenter.Location = new System.Drawing.Point(25, 74);
      this.lblFirstCenter.Name = "lblFirstCenter";
      this.lblFirstCenter.Size = new System.Drawing.Size(89, 13);
      this.lblFirstCenter.TabIndex = 12;
      this.lblFirstCenter.Text = "First Work Center";
      // 
      // txtFirstCenter
      // 
      this.txtFirstCenter.Location = new System.Drawing.Point(143, 71);
      this.txtFirstCenter.Name = "txtFirstCenter";
      this.txtFirstCenter.Size = new System.Drawing.Size(74, 20);
      this.txtFirstCenter.TabIndex = 13;
      this.txtFirstCenter.Text = "000000";
      // 
      // lblLastCenter
      // 
      this.lblLastCenter.AutoSize = true;
      this.lblLastCenter.Location = new System.Drawing.Point(24, 100);
      this.lblLastCenter.Name = "lblLastCenter";
      this.lblLastCenter.Size = new System.Drawing.Size(90, 13);
      this.lblLastCenter.TabIndex = 14;
      this.lblLastCenter.Text = "Last Work Center";
      // 
      // txtLastCenter
      // 
      this.txtLastCenter.Location = new System.Drawing.Point(143, 97);
      this.txtLastCenter.Name = "txtLastCenter";
      this.txtLastCenter.Size = new System.Drawing.Size(74, 20);
      this.txtLastCenter.TabIndex = 15;
      this.txtLastCenter.Text = "999999";
      // 
      // cboReportType
      // 
      this.cboReportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboReportType.FormattingEnabled = true;
      this.cboReportType.Items.AddRange(new object[] {
            "1- Summary & Update",
            "2- Summary",
            "3- Detail"});
      this.cboReportType.Location = new System.Drawing.Point(143, 123);
      this.cboReportType.Name = "cboReportType";
      this.cboReportType.Size = new System.Drawing.Size(174, 21);
      this.cboReportType.TabIndex = 16;
      // 
      // lblReportType
      // 
      this.lblReportType.AutoSize = true;
      this.lblReportType.Location = new System.Drawing.Point(24, 126);
      this.lblReportType.Name = "lblReportType";
      this.lblReportType.Size = new System.Drawing.Size(66, 13);
      this.lblReportType.TabIndex = 17;
      this.lblReportType.Text = "Report Type";
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(190, 174);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 18;
      this.btnOk.Text = "&Ok";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(271, 174);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 19;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // dgvPreview
      // 
      this.dgvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvPreview.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgvPreview.DefaultCellStyle = dataGridViewCellStyle2;
      this.dgvPreview.Landscape = false;
      this.dgvPreview.Location = new System.Drawing.Point(27, 161);
      this.dgvPreview.Name = "dgvPreview";
      this.dgvPreview.Size = new System.Drawing.Size(26, 36);
      this.dgvPreview.TabIndex = 20;
      this.dgvPreview.Visible = false;
      // 
      // chkExport
      // 
      this.chkExport.AutoSize = true;
      this.chkExport.Location = new System.Drawing.Point(143, 151);
      this.chkExport.Name = "chkExport";
      this.chkExport.Size = new System.Drawing.Size(103, 17);
      this.chkExport.TabIndex = 17;
      this.chkExport.Text = "Export to Excel?";
      this.chkExport.UseVisualStyleBackColor = true;
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.FileName = "report.csv";
      this.saveFileDialog.Filter = "CSV files|*.csv";
      this.saveFileDialog.Title = "Save to Excel";
      // 
      // frmMachineReport
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(358, 209);
      this.Controls.Add(this.chkExport);
      this.Controls.Add(this.dgvPreview);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.lblReportType);
      this.Controls.Add(this.cboReportType);
      this.Controls.Add(this.txtLastCenter);
      this.Controls.Add(this.lblLastCenter);
      this.Controls.Add(this.txtFirstCenter);
      this.Controls.Add(this.lblFirstCenter);
      this.Controls.Add(this.dtpEndDate);
      this.Controls.Add(this.lblEndDate);
      this.Controls.Add(this.dtpStartDate);
      this.Controls.Add(this.lblStartDate);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmMachineReport";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Machine Activty Report";
      this.Load += new System.EventHandler(this.frmMachineReport_Load);
      ((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label lblStartDate;
    private System.Windows.Forms.DateTimePicker dtpStartDate;
    private System.Windows.Forms.Label lblEndDate;
    private System.Windows.Forms.DateTimePicker dtpEndDate;
    private System.Windows.Forms.Label lblFirstCenter;
    private System.Windows.Forms.TextBox txtFirstCenter;
    private System.Windows.Forms.Label lblLastCenter;
    private System.Windows.Forms.TextBox txtLastCenter;
    private System.Windows.Forms.ComboBox cboReportType;
    private System.Windows.Forms.Label lblReportType;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    public DMT.Grids.MyDGV dgvPreview;
    private System.Windows.Forms.CheckBox chkExport;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
  }
}
