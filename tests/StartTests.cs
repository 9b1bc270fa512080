/*
 * Checks the main window: its caption, restoring and saving its bounds through the WindowGeometry
 * setting, File > Exit, and the software update check against the NewSoftwareShare folder.
 * Settings come from the test configuration through ProgramTest.LoadSettings; the geometry test
 * reloads them after closing the window to read the value the program saved.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalsaRa.Properties;
using Xunit;

namespace DalsaRa.Tests
{
    public class StartTests : ProgramTest
    {
        [Fact]
        public void MainWindowComesBackWhereItWasClosed()
        {
            // The value gives x, y, width and height, followed by a last field set to 0.
            Settings.Default.WindowGeometry = "40,50,600,420,0";
            frmMain main = new frmMain();
            main.Show();
            Application.DoEvents();
            // The caption carries the assembly version, 1.0.0.0.
            Assert.Equal("CW Admin v1.0.0.0", main.Text);
            Assert.Equal(new Rectangle(40, 50, 600, 420), main.Bounds);

            main.Bounds = new Rectangle(70, 80, 640, 480);
            main.Close();
            // After the reload, the expected value is the moved bounds, which shows that closing
            // the window saved them.
            Settings.Default.Reload();
            LoadSettings();
            Assert.Equal("70,80,640,480,0", Settings.Default.WindowGeometry);
        }

        [Fact]
        public void FileExitEndsTheProgram()
        {
            frmMain main = new frmMain();
            main.Show();
            Application.DoEvents();
            // The handler is called directly, as a menu click would call it.
            Ui.Click(main, "exitToolStripMenuItem_Click");
            Application.DoEvents();
            Assert.False(main.Visible);
        }

        /// <summary>
        /// A newer DalsaRa.exe in NewSoftwareShare replaces this one, which is kept as DalsaRa.old;
        /// one of the same version is left alone.
        /// </summary>
        [Fact]
        public void UpdateCheckReplacesTheProgramOnlyWithANewerOne()
        {
            string share = Settings.Default.NewSoftwareShare;
            Directory.CreateDirectory(share);
            string exe = typeof(frmMain).Assembly.Location;
            string old = Path.ChangeExtension(exe, ".old");
            byte[] mine = File.ReadAllBytes(exe);
            frmMain main = new frmMain();
            try
            {
                File.Copy(exe, Path.Combine(share, "DalsaRa.exe"), true);
                // A copy with the same version returns false and leaves no .old file.
                Assert.False((bool)Ui.Call(main, "CheckForSoftwareUpdate"));
                Assert.False(File.Exists(old));

                // xunit.assert.dll carries file version 2.9.3, newer than 1.0.0.0.
                string newer = typeof(Assert).Assembly.Location;
                File.Copy(newer, Path.Combine(share, "DalsaRa.exe"), true);
                // A newer file returns true, replaces the running program's bytes, and keeps the
                // previous bytes in the .old file.
                Assert.True((bool)Ui.Call(main, "CheckForSoftwareUpdate"));
                Assert.Equal(File.ReadAllBytes(newer), File.ReadAllBytes(exe));
                Assert.Equal(mine, File.ReadAllBytes(old));
            }
            finally
            {
                // Restoring the program bytes and removing both copies lets later tests run the
                // unchanged program.
                File.WriteAllBytes(exe, mine);
                File.Delete(old);
                File.Delete(Path.Combine(share, "DalsaRa.exe"));
                main.Dispose();
            }
        }
    }
}
