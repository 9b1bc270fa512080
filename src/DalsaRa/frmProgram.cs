/*
 * Reads a text file and sends its lines over one TCP connection to the host and port typed as
 * host:port. Each line is ended with CR LF, encoded as ASCII and flushed on its own. The status
 * label then shows how many lines went out. On failure, the count is shown with the error in the
 * label and a message box.
 */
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

        public frmProgram()
        {
            InitializeComponent();
        }

        private void frmProgram_Load(object sender, EventArgs e)
        {
            // Set at Load, so ProgramOpto must be assigned before the form is shown; ShowError
            // also uses this title as its caption.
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
            Cursor.Current = Cursors.WaitCursor;
            int sent = 0;
            try
            {
                // The address is host:port, e.g. 127.0.0.1:9100.
                string address = txtAddress.Text.Trim();
                int colon = address.LastIndexOf(':');
                // The file is read before connecting, so a missing file fails without opening a
                // connection.
                string[] lines = File.ReadAllLines(txtFile.Text);
                using (TcpClient client = new TcpClient(address.Substring(0, Math.Max(colon, 0)), int.Parse(address.Substring(colon + 1))))
                using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII))
                {
                    // Encoding.ASCII writes any non-ASCII character as '?'.
                    writer.NewLine = "\r\n";
                    foreach (string line in lines)
                    {
                        writer.WriteLine(line);
                        // Flushing each line means sent counts lines already handed to the network
                        // stream.
                        writer.Flush();
                        sent++;
                    }
                }
                lblStatus.Text = string.Format("Sent {0} lines", sent);
            }
            catch (Exception ex)
            {
                ShowError(sent == 0 ? ex.Message : string.Format("Sent {0} lines, then: {1}", sent, ex.Message));
            }
            // Reached after both success and error, since the catch does not rethrow.
            Cursor.Current = Cursors.Default;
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
