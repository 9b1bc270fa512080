namespace DalsaRa
{
	partial class frmMain
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem employeeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reasonsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem scheduleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem shiftsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem workCentersToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reportsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem machineSummaryReportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem programToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem linxTerminalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optoBoardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem workScheduleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem productionEntryToolStripMenuItem;
		public DMT.Grids.MyDGV dgvPreviewPrint;		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.employeeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reasonsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.scheduleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shiftsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.workCentersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.machineSummaryReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.workScheduleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.productionEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.programToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.linxTerminalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optoBoardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dgvPreviewPrint = new DMT.Grids.MyDGV();
			this.menuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPreviewPrint)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.reportsToolStripMenuItem,
            this.programToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(749, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.employeeToolStripMenuItem,
            this.reasonsToolStripMenuItem,
            this.scheduleToolStripMenuItem,
            this.shiftsToolStripMenuItem,
            this.workCentersToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "Edit";
			this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
			// 
			// employeeToolStripMenuItem
			// 
			this.employeeToolStripMenuItem.Name = "employeeToolStripMenuItem";
			this.employeeToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.employeeToolStripMenuItem.Text = "Employee";
			this.employeeToolStripMenuItem.Click += new System.EventHandler(this.employeeToolStripMenuItem_Click);
			// 
			// reasonsToolStripMenuItem
			// 
			this.reasonsToolStripMenuItem.Name = "reasonsToolStripMenuItem";
			this.reasonsToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.reasonsToolStripMenuItem.Text = "Reasons";
			this.reasonsToolStripMenuItem.Click += new System.EventHandler(this.reasonsToolStripMenuItem_Click);
			// 
			// scheduleToolStripMenuItem
			// 
			this.scheduleToolStripMenuItem.Name = "scheduleToolStripMenuItem";
			this.scheduleToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.scheduleToolStripMenuItem.Text = "Schedule";
			this.scheduleToolStripMenuItem.Click += new System.EventHandler(this.scheduleToolStripMenuItem_Click);
			// 
			// shiftsToolStripMenuItem
			// 
			this.shiftsToolStripMenuItem.Name = "shiftsToolStripMenuItem";
			this.shiftsToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.shiftsToolStripMenuItem.Text = "Shifts";
			this.shiftsToolStripMenuItem.Click += new System.EventHandler(this.shiftsToolStripMenuItem_Click);
			// 
			// workCentersToolStripMenuItem
			// 
			this.workCentersToolStripMenuItem.Name = "workCentersToolStripMenuItem";
			this.workCentersToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.workCentersToolStripMenuItem.Text = "Work Centers";
			this.workCentersToolStripMenuItem.Click += new System.EventHandler(this.workCentersToolStripMenuItem_Click);
			// 
			// reportsToolStripMenuItem
			// 
			this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.machineSummaryReportToolStripMenuItem,
            this.workScheduleToolStripMenuItem,
            this.productionEntryToolStripMenuItem});
			this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
			this.reportsToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
			this.reportsToolStripMenuItem.Text = "Reports";
			// 
			// machineSummaryReportToolStripMenuItem
			// 
			this.machineSummaryReportToolStripMenuItem.Name = "machineSummaryReportToolStripMenuItem";
			this.machineSummaryReportToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.machineSummaryReportToolStripMenuItem.Text = "Machine Activity Report";
			this.machineSummaryReportToolStripMenuItem.Click += new System.EventHandler(this.machineSummaryReportToolStripMenuItem_Click);
			// 
			// workScheduleToolStripMenuItem
			// 
			this.workScheduleToolStripMenuItem.Name = "workScheduleToolStripMenuItem";
			this.workScheduleToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.workScheduleToolStripMenuItem.Text = "Work Schedule";
			this.workScheduleToolStripMenuItem.Click += new System.EventHandler(this.workScheduleToolStripMenuItem_Click);
			// 
			// productionEntryToolStripMenuItem
			// 
			this.productionEntryToolStripMenuItem.Name = "productionEntryToolStripMenuItem";
			this.productionEntryToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.productionEntryToolStripMenuItem.Text = "Production Entry";
			this.productionEntryToolStripMenuItem.Click += new System.EventHandler(this.productionEntryToolStripMenuItem_Click);
			// 
			// programToolStripMenuItem
			// 
			this.programToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.linxTerminalToolStripMenuItem,
            this.optoBoardToolStripMenuItem});
			this.programToolStripMenuItem.Name = "programToolStripMenuItem";
			this.programToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
			this.programToolStripMenuItem.Text = "Program";
			// 
			// linxTerminalToolStripMenuItem
			// 
			this.linxTerminalToolStripMenuItem.Name = "linxTerminalToolStripMenuItem";
			this.linxTerminalToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.linxTerminalToolStripMenuItem.Text = "Linx Terminal";
			this.linxTerminalToolStripMenuItem.Click += new System.EventHandler(this.linxTerminalToolStripMenuItem_Click);
			// 
			// optoBoardToolStripMenuItem
			// 
			this.optoBoardToolStripMenuItem.Name = "optoBoardToolStripMenuItem";
			this.optoBoardToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
			this.optoBoardToolStripMenuItem.Text = "Opto Board";
			this.optoBoardToolStripMenuItem.Click += new System.EventHandler(this.optoBoardToolStripMenuItem_Click);
			// 
			// dgvPreviewPrint
			// 
			this.dgvPreviewPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvPreviewPrint.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvPreviewPrint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvPreviewPrint.DefaultCellStyle = dataGridViewCellStyle4;
			this.dgvPreviewPrint.Landscape = false;
			this.dgvPreviewPrint.Location = new System.Drawing.Point(43, 54);
			this.dgvPreviewPrint.Name = "dgvPreviewPrint";
			this.dgvPreviewPrint.Size = new System.Drawing.Size(26, 26);
			this.dgvPreviewPrint.TabIndex = 9;
			this.dgvPreviewPrint.Visible = false;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(749, 461);
			this.Controls.Add(this.dgvPreviewPrint);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CW Admin";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPreviewPrint)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

    }
}
