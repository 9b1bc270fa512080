using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace NorleRio
{
    /// <summary>
    /// A form's position, size and maximized state as one string, "x,y,width,height,maximized",
    /// for keeping in the user settings.
    /// </summary>
    public static class FormState
    {
        public static string GeometryToString(Form frm)
        {
            // A maximized form keeps the bounds it goes back to.
            Rectangle r = frm.WindowState == FormWindowState.Normal ? frm.Bounds : frm.RestoreBounds;
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}",
                r.X, r.Y, r.Width, r.Height, frm.WindowState == FormWindowState.Maximized ? 1 : 0);
        }
        /// <summary>
        /// An empty or unreadable string leaves the form as it is.
        /// </summary>
        public static void GeometryFromString(string geometry, Form frm)
        {
            string[] parts = (geometry ?? string.Empty).Split(',');
            if (parts.Length != 5)
                return;
            int[] v = new int[5];
            for (int i = 0; i < 5; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out v[i]))
                    return;
            }
            frm.StartPosition = FormStartPosition.Manual;
            frm.Bounds = new Rectangle(v[0], v[1], v[2], v[3]);
            if (v[4] == 1)
                frm.WindowState = FormWindowState.Maximized;
        }
    }
}
