/*
 * Wraps a DataRow so fields can be read by name or index as strings, numbers, booleans or dates
 * without exceptions. A missing column or absent row reads as null, which the myConvert calls turn
 * into their defaults. The typed fetch methods go through ofetch, which checks the column first. A
 * lazily filled list of lower-cased column names serves name-to-index lookups, and FormatCheck
 * fits a date format to the stored text before parsing.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace NorleRio
{
    public class myDataRow
    {
        DataRow dr = null;
        /// <summary>
        /// Filled on first use by drGetFieldList and only while empty. It therefore keeps the first
        /// table's columns even if DataRow is later set to a row of another table.
        /// </summary>
        List<string> fdrFields = new List<string>();//used for field name to column lookup
        /// <summary>
        /// create myDataRow with null DataRow
        /// </summary>
        public myDataRow() { }
        /// <summary>
        /// create myDataRow using existing DataRow
        /// </summary>
        /// <param name="pdr"></param>
        public myDataRow(DataRow pdr)
        {
            dr = pdr;
        }
        /// <summary>
        /// return DataRow object
        /// </summary>
        public DataRow DataRow
        {
            get { return dr; }
            set { dr = value; }
        }

        public bool ColumnExists(string field)
        {
            bool result = false;
            if ((dr != null) && (dr.Table != null)) result = dr.Table.Columns.Contains(field);
            return result;
        }
        public bool ColumnExists(int col)
        {
            bool result = false;
            // Negative indexes and indexes at or past the column count give false, so ofetch never
            // indexes out of range.
            if ((col >= 0) && (dr != null) && (dr.Table != null)) result = dr.Table.Columns.Count > col;
            return result;
        }
        public object ofetch(string field)
        {
            if (ColumnExists(field)) return dr[field];
            return null;
        }
        public object ofetch(int dc)
        {
            if (ColumnExists(dc)) return dr[dc];
            return null;
        }
        /// <summary>
        /// Trailing spaces are removed, which strips padding from fixed-width text. A missing
        /// column gives an empty string.
        /// </summary>
        public string fetch(int dc)
        {
            return myConvert.ToString(ofetch(dc)).TrimEnd();
        }
        public string fetch(string dn)
        {
            return myConvert.ToString(ofetch(dn)).TrimEnd();
        }
        public string sfetch(string dn)
        {
            return fetch(dn);
        }
        public bool bfetch(string dn)
        {
            return myConvert.ToBoolean(ofetch(dn));
        }
        public double dfetch(string dn)
        {
            return myConvert.ToDouble(ofetch(dn));
        }
        /// <summary>
        /// Returns true only when the stored value is a boxed double. A decimal or float column
        /// returns false with d = 0, even though dfetch(dn) would convert it.
        /// </summary>
        public bool dfetch(string dn, out double d)
        {
            d = 0d;
            bool result = false;
            try
            {
                object o = ofetch(dn);
                if ((o != null) && (o is double))
                {
                    d = (double)o;
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        public int ifetch(int dc)
        {
            return myConvert.ToInt32(ofetch(dc));
        }
        public int ifetch(string dn)
        {
            return myConvert.ToInt32(ofetch(dn));
        }
        /// <summary>
        /// Any non-null value goes through Convert.ToInt32. '12' succeeds, while '12.5' and DBNull
        /// throw and return false. A double such as 2.5 rounds to even, giving 2.
        /// </summary>
        public bool ifetch(string dn, out int i)
        {
            i = 0;
            bool result = false;
            try
            {
                object o = ofetch(dn);
                if (o != null)
                {
                    i = Convert.ToInt32(o);
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Returns the string with passed characters removed
        /// </summary>
        /// <param name="s">the string to remove from</param>
        /// <param name="chars">all the characters to remove</param>
        /// <returns>the cleaned string</returns>
        public static string RemoveChars(string s, string chars)
        {
            string result = s;
            // Each character of chars is removed wherever it occurs, so ('a-b/c', '-/') gives
            // 'abc'.
            for (int i = 0; i < chars.Length; i++)
            {
                result = result.Replace(chars.Substring(i, 1), string.Empty);
            }
            return result;
        }
        /// <summary>
        /// Counts by the length lost on removal, so (':', '10:30:00') gives 2.
        /// </summary>
        public static int CountChars(string ch, string s)
        {
            return s.Length - s.Replace(ch, string.Empty).Length;
        }
        /// <summary>
        /// If s holds upper-case AM or PM but pfmt has no tt, ' tt' is appended and H becomes h. If
        /// pfmt has tt but s has neither, tt is removed and h becomes H. A colon-count mismatch
        /// then drops ':ss' (or ':s'), or inserts ':s' before the last space, or at the end when no
        /// space follows the last colon. For example, 'MM/dd/yyyy hh:mm:ss tt' with '03/15/2024
        /// 14:05' becomes 'MM/dd/yyyy HH:mm'.
        /// </summary>
        private string FormatCheck(string s, string pfmt)
        {
            string result = pfmt;
            try
            {
                //look for "AM" or "PM" in string
                bool ampm = s.Contains("AM") || s.Contains("PM");
                if (result.Contains("tt"))
                {
                    if (!ampm)
                    {
                        string x = " tt";
                        if (!result.Contains(x)) x = "tt";
                        result = result.Replace(x, string.Empty).Replace("h", "H");
                    }
                }
                else if (ampm)
                {
                    result += " tt";
                    result = result.Replace("H", "h");
                }
                int nf = CountChars(":", result);
                int ns = CountChars(":", s);
                if (nf != ns)
                {
                    int m0 = result.LastIndexOf(":");
                    int m1 = result.LastIndexOf(" ");
                    if (m0 > m1) m1 = result.Length;
                    if (nf > ns)
                    {
                        string x = ":ss";
                        if (!result.Contains(x)) x = ":s";
                        result = result.Replace(x, string.Empty);
                    }
                    else result = result.Substring(0, m1) + ":s" + result.Substring(m1);
                }
            }
            catch { }
            return result;
        }

        public DateTime dtfetch(string dn)
        {
            return myConvert.ToDateTime(ofetch(dn));
        }
        /// <summary>
        /// Returns true whenever no exception occurs. Text that does not match the format still
        /// yields true with dt = DateTime.MinValue, so that value is the parse-failure signal.
        /// </summary>
        public bool dtfetch(string dn, string fmt, out System.DateTime dt)
        {
            dt = System.DateTime.MinValue;
            bool result = false;
            try
            {
                string s = sfetch(dn);
                fmt = FormatCheck(s, fmt);
                dt = myConvert.StrToDate(s, fmt.TrimEnd());
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }
        private void drGetFieldList()
        {
            try
            {
                // Builds the name list only when it is empty and a row is set.
                if (fdrFields.Count < 1 && dr != null)
                {
                    DataTable t = dr.Table;
                    if (t != null)
                    foreach (DataColumn c in t.Columns)
                        fdrFields.Add(c.ColumnName.ToLower());
                }
            }
            catch { }
        }
        /// <summary>
        /// Matches case-insensitively against the cached names and returns -1 when the name is
        /// unknown or no row is set.
        /// </summary>
        public int drFieldToColumn(string field)
        {
            drGetFieldList();
            return fdrFields.IndexOf(field.ToLower());
        }
        public bool drColumn(int c)
        {
            drGetFieldList();
            return ((c >= 0) && (c < fdrFields.Count));
        }
    }
}
