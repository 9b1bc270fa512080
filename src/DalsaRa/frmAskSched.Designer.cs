using DalsaRa;
using NorleRio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
namespace DalsaRa {
   public partial class frmAskSched : Form {
      private IContainer components = null;
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         this.radMakeWorkCenter = new System.Windows.Forms.RadioButton();
         this.radMakeJobNumber = new System.Windows.Forms.RadioButton();
         this.chkMakeNew = new System.Windows.Forms.CheckBox();
         this.btnOk = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.txtStatus = new System.Windows.Forms.TextBox();
         this.statusStrip1 = new System.Windows.Forms.StatusStrip();
         this.lblServiceStatus = new System.Windows.Forms.ToolStripStatusLabel();
         this.tmrStatus = new System.Windows.Forms.Timer(this.components);
         this.serviceController = new System.ServiceProcess.ServiceController();
         this.btnStartStop = new System.Windows.Forms.Button();
         this.chkDontStop = new System.Windows.Forms.CheckBox();
         this.statusStrip1.SuspendLayout();
         this.SuspendLayout();
         // 
         // radMakeWorkCenter
         // 
         this.radMakeWorkCenter.AutoSize = true;
         this.radMakeWorkCenter.Location = new System.Drawing.Point(61, 12);
         this.radMakeWorkCenter.Name = "radMakeWorkCenter";
         this.radMakeWorkCenter.Size = new System.Drawing.Size(174, 17);
         this.radMakeWorkCenter.TabIndex = 0;
         this.radMakeWorkCenter.TabStop = true;
         this.radMakeWorkCenter.Text = "Make Changes by Work Center";
         this.radMakeWorkCenter.UseVisualStyleBackColor = true;
         // 
         // radMakeJobNumber
         // 
         this.radMakeJobNumber.AutoSize = true;
         this.radMakeJobNumber.Location = new System.Drawing.Point(61, 35);
         this.radMakeJobNumber.Name = "radMakeJobNumber";
         this.radMakeJobNumber.Size = new System.Drawing.Size(171, 17);
         this.radMakeJobNumber.TabIndex = 1;
         this.radMakeJobNumber.TabStop = true;
         this.radMakeJobNumber.Text = "Make Changes by Job Number";
         this.radMakeJobNumber.UseVisualStyleBackColor = true;
         // 
         // chkMakeNew
         // 
         this.chkMakeNew.AutoSize = true;
         this.chkMakeNew.Location = new System.Drawing.Point(61, 67);
         this.chkMakeNew.Name = "chkMakeNew";
         this.chkMakeNew.Size = new System.Drawing.Size(194, 17);
         this.chkMakeNew.TabIndex = 2;
         this.chkMakeNew.Text = "Import New Schedule from MoveX?";
         this.chkMakeNew.UseVisualStyleBackColor = true;
         // 
         // btnOk
         // 
         this.btnOk.Location = new System.Drawing.Point(157, 99);
         this.btnOk.Name = "btnOk";
         this.btnOk.Size = new System.Drawing.Size(75, 23);
         this.btnOk.TabIndex = 3;
         this.btnOk.Text = "&Ok";
         this.btnOk.UseVisualStyleBackColor = true;
         this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
         // 
         // btnCancel
         // 
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.btnCancel.Location = new System.Drawing.Point(238, 99);
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size(75, 23);
         this.btnCancel.TabIndex = 4;
         this.btnCancel.Text = "&Cancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         // 
         // txtStatus
         // 
         this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtStatus.Location = new System.Drawing.Point(12, 139);
         this.txtStatus.Multiline = true;
         this.txtStatus.Name = "txtStatus";
         this.txtStatus.Size = new System.Drawing.Size(316, 127);
         this.txtStatus.TabIndex = 5;
         this.txtStatus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtStatus_KeyPress);
         // 
         // statusStrip1
         // 
         this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblServiceStatus});
         this.statusStrip1.Location = new System.Drawing.Point(0, 285);
         this.statusStrip1.Name = "statusStrip1";
         this.statusStrip1.Size = new System.Drawing.Size(341, 22);
         this.statusStrip1.TabIndex = 6;
         this.statusStrip1.Text = "statusStrip1";
         // 
         // lblServiceStatus
         // 
         this.lblServiceStatus.Name = "lblServiceStatus";
         this.lblServiceStatus.Size = new System.Drawing.Size(82, 17);
         this.lblServiceStatus.Text = "Service Status:";
         // 
         // tmrStatus
         // 
         this.tmrStatus.Interval = 1000;
         this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
         // 
         // btnStartStop
         // 
         this.btnStartStop.Location = new System.Drawing.Point(254, 9);
         this.btnStartStop.Name = "btnStartStop";
         this.btnStartStop.Size = new System.Drawing.Size(75, 23);
         this.btnStartStop.TabIndex = 7;
         this.btnStartStop.Text = "Start / Stop";
         this.btnStartStop.UseVisualStyleBackColor = true;
         this.btnStartStop.Visible = false;
         this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
         // 
         // chkDontStop
         // 
         this.chkDontStop.AutoSize = true;
         this.chkDontStop.Location = new System.Drawing.Point(12, 103);
         this.chkDontStop.Name = "chkDontStop";
         this.chkDontStop.Size = new System.Drawing.Size(115, 17);
         this.chkDontStop.TabIndex = 8;
         this.chkDontStop.Text = "Don\'t Stop Service";
         this.chkDontStop.UseVisualStyleBackColor = true;
         // 
         // frmAskSched
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.btnCancel;
         this.ClientSize = new System.Drawing.Size(341, 307);
         this.ControlBox = false;
         this.Controls.Add(this.chkDontStop);
         this.Controls.Add(this.btnStartStop);
         this.Controls.Add(this.statusStrip1);
         this.Controls.Add(this.txtStatus);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOk);
         this.Controls.Add(this.chkMakeNew);
         this.Controls.Add(this.radMakeJobNumber);
         this.Controls.Add(this.radMakeWorkCenter);
         this.Name = "frmAskSched";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Schedule";
         this.Load += new System.EventHandler(this.frmAskSched_Load);
         this.statusStrip1.ResumeLayout(false);
         this.statusStrip1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
      #region MyCode

      private RadioButton radMakeWorkCenter;
      private RadioButton radMakeJobNumber;
      private CheckBox chkMakeNew;
      private Button btnOk;
      private Button btnCancel;
      private TextBox txtStatus;
      private StatusStrip statusStrip1;
      System.Data.SqlClient.SqlDataAdapter dAdapter;
      System.Data.SqlClient.SqlCommand cmdUpdate;
      System.Data.SqlClient.SqlConnection conn;
      BindingSource bSource = new BindingSource();
      DataTable dTable = new DataTable();
      ToolStripStatusLabel lblServiceStatus;
      private Timer tmrStatus;
      private ServiceController serviceController;
      private Button btnStartStop;
      private CheckBox chkDontStop;

      public frmAskSched() {
         InitializeComponent();
      }


      // Admin - Update the work schedule with some data from the routing.
      // put Package back in.
      private void UpdateSchd() {
         SqlStmt routing = new SqlStmt("MainConn");
         SqlStmt upDate = new SqlStmt("MainConn");
         SqlHelper sh = new SqlHelper(SqlHelper.dbType.SqlServer);

         bool more = routing.DoSQL("SELECT workschd.id AS wid, routee.* FROM workschd, routee WHERE workschd.mfg_root = routee.mfg_root and workschd.mfg_proc = routee.mfg_proc");
         while (more) {
            sh.Clear();
            sh.Add("coating", MyConvert.MaxLength(MyConvert.GetText(routing, "COAT"), 4));
            sh.Add("lub", MyConvert.MaxLength(MyConvert.GetText(routing, "LUB"), 4));
            sh.Add("temp", MyConvert.MaxLength(MyConvert.GetText(routing, "TEMP"), 4));
            double d = MyConvert.ToDouble(MyConvert.GetNumbers(routing, "DIA"));
            sh.Add("diameter", d);
            sh.Add("package", MyConvert.MaxLength(MyConvert.GetText(routing, "PKG"), 4));
            sh.Add("tolerance", MyConvert.MaxLength(MyConvert.GetText(routing, "TOL"), 5));
            sh.Add("strand", MyConvert.ToDouble(MyConvert.GetNumbers(routing, "FACT")));
            sh.Add("qty_tot", routing.ifetch("qty_rel"));
            int id = routing.ifetch("wid");
            if (d == 0) {
               MessageBox.Show("id = " + id);
            }
            string update = sh.BuildUpdate("UPDATE workschd", String.Format("WHERE id = {0}", id));
            upDate.DoSQL(update);
            if (upDate.LastError != String.Empty) {
               MessageBox.Show(upDate.LastError);
            }
            more = routing.dbSkip();
         }
         upDate.DoSQL("UPDATE workschd SET strand = 1 WHERE strand = 0");

         upDate.Close();
         routing.Close();
      }

      bool DisplayLastError(SqlStmt stmt) {
         bool res = false;

         if (stmt.LastError != String.Empty) {
            MessageBox.Show("SQL Error: " + stmt.LastError, "SQL Error");
            res = true;
         }
         return res;
      }

      private void ApplyChanges() {
         dAdapter.Update((DataTable)this.bSource.DataSource);

         SqlStmt upDate = new SqlStmt("MainConn");
         upDate.DoSQL("EXEC ApplySchdChanges");
         DisplayLastError(upDate);
         upDate.Close();
         UpdateSchd();
      }

      private void AddStatus(string stat) {
         this.txtStatus.Text += stat;
         this.txtStatus.Text += "\r\n";
         this.txtStatus.SelectionStart = this.txtStatus.Text.Length;
         this.txtStatus.ScrollToCaret();
         txtStatus.Refresh();
         Application.DoEvents();
      }

      private void btnOk_Click(object sender, EventArgs e) {
         Cursor.Current = Cursors.WaitCursor;
         SqlHelper sh = new SqlHelper(SqlHelper.dbType.SqlServer);
         this.txtStatus.Text = String.Empty;
         bool OK = true;
         if (chkMakeNew.Checked) {
            AddStatus("Checking for a new MoveX file");
            string dir = MessLog.ApplicationPath() + "Imported";
            myDirectory.CreateDirectory(dir);
            string[] files = ImportMoveX.CheckForFiles();
            if (files.Length == 0) {
               AddStatus("No new file found.  Run MoveX process first.");
               OK = false;
            }
            else {
               string fileName;
               if (files.Length > 1) {
                  AddStatus("Multiple files found, using the most current");
                  List<string> newFiles = new List<string>();
                  foreach (string file in files) {
                     newFiles.Add(file);
                  }
                  newFiles.Sort();
                  for (int i = 0; i < newFiles.Count - 1; i++) {
                     System.IO.File.Delete(newFiles[i]);
                  }
                  fileName = newFiles[newFiles.Count - 1];
               }
               else {
                  fileName = files[0];
               }
               // mark as imported
               string destName = dir + "\\" + Path.GetFileName(fileName);
               try {
                  AddStatus(String.Format("Copying {0}", fileName));
                  System.IO.File.Copy(fileName, destName, true);
               }
               catch (Exception ex) {
                  AddStatus("Failed copy: " + ex.Message);
                  OK = false;
               }
               if (OK) {
                  try {
                     AddStatus(String.Format("Deleting {0}", fileName));
                     System.IO.File.Delete(fileName);
                  }
                  catch (Exception ex) {
                     AddStatus("Failed file delete: " + ex.Message);
                     OK = false;
                  }
               }
               if (OK) {
                  AddStatus(String.Format("Importing {0}", Path.GetFileName(destName)));
                  string result = ImportMoveX.Import(destName);
                  if (result != String.Empty) {
                     AddStatus(result);
                     OK = false;
                  }
               }
               if (OK) {
                  if (!chkDontStop.Checked) {
                     AddStatus("Stopping Linx/Opto Service");
                     if (serviceController.Status == ServiceControllerStatus.Running) {
                        try {
                           serviceController.Stop();
                        }
                        catch (Exception ex) {
                           AddStatus(ex.Message);
                        }
                     }
                     System.TimeSpan timeOut = new TimeSpan(0, 0, 10);
                     try {
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeOut);
                     }
                     catch (Exception ex) {
                        AddStatus(ex.Message);
                     }
                  }
                  AddStatus("Running CreateMakeSchd");
                  SqlStmt upDate = new SqlStmt("MainConn");
                  upDate.DoSQL("EXEC CreateMakeSchd");
                  if (DisplayLastError(upDate)) OK = false;
                  upDate.Close();
                  if (!chkDontStop.Checked) {
                     AddStatus("Re-starting Linx/Opto Service");
                     try {
                        serviceController.Start();
                     }
                     catch (Exception ex) {
                        AddStatus(ex.Message);
                     }
                  }

               }
            }
         }

         if (OK) {
            frmWorkSchedule schd = new frmWorkSchedule();
            string strCmd;
            if (radMakeJobNumber.Checked) {
               strCmd = "SELECT * FROM makeschd ORDER BY mfg_root, mfg_proc";
            }
            else {
               strCmd = "SELECT * FROM makeschd ORDER BY workcenter, priority, mfg_root";
            }
            conn = new System.Data.SqlClient.SqlConnection(global::DalsaRa.Properties.Settings.Default.MainConn);
            dAdapter = new System.Data.SqlClient.SqlDataAdapter(strCmd, conn);
            cmdUpdate = new System.Data.SqlClient.SqlCommand("UPDATE makeschd SET priority = @Priority WHERE id = @oldId", conn);
            cmdUpdate.Parameters.Add("@Priority", SqlDbType.Int, 8, "Priority");
            SqlParameter parameter = cmdUpdate.Parameters.Add("@oldId", System.Data.SqlDbType.Int, 8, "id");
            parameter.SourceVersion = DataRowVersion.Original;
            dAdapter.UpdateCommand = cmdUpdate;
            dAdapter.Fill(dTable);

            bSource.DataSource = dTable;

            schd.dgvPreview.DataSource = bSource;
            Cursor.Current = Cursors.Default;
            if (schd.ShowDialog() == DialogResult.OK) {
               ApplyChanges();
            }
            this.DialogResult = DialogResult.OK;
         }
         Cursor.Current = Cursors.Default;
      }

      private void listBox1_SelectedIndexChanged(object sender, EventArgs e) {

      }

      private void txtStatus_KeyPress(object sender, KeyPressEventArgs e) {
         e.Handled = true;
      }

      private void frmAskSched_Load(object sender, EventArgs e) {
         try {
            serviceController.MachineName = global::DalsaRa.Properties.Settings.Default.ServiceComputer;
            serviceController.ServiceName = "svcCWService";
            this.tmrStatus.Enabled = true;
         }
         catch (Exception ex) {
            MessageBox.Show(ex.Message);
         }

      }

      private void btnStartStop_Click(object sender, EventArgs e) {
         if (serviceController.Status == ServiceControllerStatus.Running) {
            AddStatus("Stopping service");
            try {
               serviceController.Stop();
            }
            catch (Exception ex) {
               MessageBox.Show("Error trying to stop service: " + ex.Message);
            }
         }
         else if (serviceController.Status == ServiceControllerStatus.Stopped) {
            AddStatus("Starting service");
            try {
               serviceController.Start();
            }
            catch (Exception ex) {
               MessageBox.Show("Error trying to start service: " + ex.Message);
            }
         }
      }

      private void tmrStatus_Tick(object sender, EventArgs e) {
         tmrStatus.Enabled = false;
         try {
            serviceController.Refresh();
            lblServiceStatus.Text = "Service Status: " + serviceController.Status.ToString();
         }
         finally {
            tmrStatus.Enabled = true;
         }
      }
      #endregion
   }
}
