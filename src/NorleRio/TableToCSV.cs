/*
 * Writes a DataTable as CSV: a header line of quoted column captions, then one line per row with
 * every value quoted and embedded quotes doubled.
 */
using System;
using System.IO;
using System.Data;

namespace NorleRio
{
    class TableToCSV
    {
        private static string FixCSVField(string field)
        {
            // Replace every single '"' in the string to '""'
            return field.Replace("\"", "\"\"");
        }
        public static void Export(DataTable table, string fileName)
        {
            // The StreamWriter(string) constructor replaces any existing file and writes UTF-8.
            StreamWriter rows = new StreamWriter(fileName);
            string line = string.Empty;

            foreach (DataColumn col in table.Columns)
            {
                if (line.Length > 0) line += ",";
                line += string.Format("\"{0}\"", col.Caption);
            }
            rows.WriteLine(line);

            foreach (DataRow row in table.Rows)
            {
                line = string.Empty;
                // A DBNull value is written as an empty quoted field, since its ToString is empty.
                for (int LCV = 0; LCV < table.Columns.Count; LCV++)
                {
                    if (LCV > 0)
                    {
                        line += ",";
                    }
                    // Embedded quotes in values are doubled.
                    line += string.Format("\"{0}\"", FixCSVField(row[LCV].ToString()));
                }
                rows.WriteLine(line);
            }
            rows.Close();
        }
    }
}
