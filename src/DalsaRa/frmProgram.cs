using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace DalsaRa
{
    /// <summary>
    /// Sends a program file, line by line, to a Linx terminal or, with ProgramOpto, an Opto board
    /// over TCP.
    /// </summary>
    public partial class frmProgram : Form
    {
        /// <summary>True for the Opto board, false for the Linx terminal. Set before ShowDialog.</summary>
        public bool ProgramOpto;

        private const int ConnectTimeoutMs = 5000;

        public frmProgram()
        {
            InitializeComponent();
        }

        private void frmProgram_Load(object sender, EventArgs e)
        {
            this.Text = ProgramOpto ? "Program Opto Board" : "Program Linx Terminal";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (txtFile.Text.Length > 0)
            {
                openFileDialog.FileName = txtFile.Text;
            }
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = openFileDialog.FileName;
            }
        }

        private void btnProgram_Click(object sender, EventArgs e)
        {
            lblStatus.Text = string.Empty;
            string address = txtAddress.Text.Trim();
            int colon = address.LastIndexOf(':');
            int port;
            if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port) || port <= 0 || port > 65535)
            {
                ShowError("The address must be host:port, e.g. 127.0.0.1:9100");
                return;
            }
            string host = address.Substring(0, colon);
            if (!File.Exists(txtFile.Text))
            {
                ShowError("Program file not found: " + txtFile.Text);
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            btnProgram.Enabled = false;
            int sent = 0;
            try
            {
                string[] lines = File.ReadAllLines(txtFile.Text);
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult connect = client.BeginConnect(host, port, null, null);
                    if (!connect.AsyncWaitHandle.WaitOne(ConnectTimeoutMs))
                    {
                        throw new TimeoutException("No answer from " + address);
                    }
                    client.EndConnect(connect);
                    using (NetworkStream stream = client.GetStream())
                    using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII))
                    {
                        writer.NewLine = "\r\n";
                        foreach (string line in lines)
                        {
                            writer.WriteLine(line);
                            writer.Flush();
                            sent++;
                        }
                    }
                }
                lblStatus.Text = string.Format("Sent {0} lines", sent);
            }
            catch (Exception ex)
            {
                ShowError(sent == 0 ? ex.Message : string.Format("Sent {0} lines, then: {1}", sent, ex.Message));
            }
            finally
            {
                btnProgram.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }

        private void ShowError(string message)
        {
            lblStatus.Text = message;
            MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
