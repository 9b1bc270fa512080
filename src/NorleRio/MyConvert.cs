using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data;

namespace NorleRio
{
    public static class myConvert
    {
        /// <summary>
        /// Convert an object to string
        /// </summary>
        /// <param name="o"></param>
        /// <returns>empty string if error</returns>
        public static string ToString(object o)
        {
            return ToString(o, string.Empty);
        }
        /// <summary>
        /// Convert an object to string
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">string to return if conversion fails</param>
        /// <returns>the default string if error ocurrs</returns>
        public static string ToString(object o, string def)
        {
            // Convert.ToString yields an empty string for null and for DBNull, so def comes back
            // only when the value's own conversion throws.
            try { return Convert.ToString(o); }
            catch { return def; }
        }
        /// <summary>
        /// convert an object to boolean
        /// </summary>
        /// <param name="o"></param>
        /// <returns>False if error occurs</returns>
        public static bool ToBoolean(object o)
        {
            return ToBoolean(o, false);
        }
        /// <summary>
        /// convert an object to boolean
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if conversion fails</param>
        /// <returns>the default value if an error occurs</returns>
        public static bool ToBoolean(object o, bool def)
        {
            try
            {
                if (o == null || (o is DBNull)) return def;
                // bool.TryParse accepts only 'true' or 'false' in any case, so '1' or 'yes' return
                // def. A char can never spell either word, so it always returns def. Numbers go
                // through Convert, where any non-zero value is true.
                if (o is string || o is char)
                {
                    bool val;
                    if (!bool.TryParse(o is char ? ((char)o).ToString() : (string)o, out val))
                        val = def;
                    return val;
                }
                // A DateTime has no boolean meaning, so it returns def directly.
                if (o is DateTime) return def;
                return Convert.ToBoolean(o);
            }
            catch
            {
                return def;
            }
        }
        /// <summary>
        /// convert an object to double
        /// </summary>
        /// <param name="o"></param>
        /// <returns>0 if an error occurs</returns>
        public static double ToDouble(object o)
        {
            return ToDouble(o, 0.0);
        }
        /// <summary>
        /// convert an object to double
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if conversion fails</param>
        /// <returns>the default value if an error ocurrs</returns>
        public static double ToDouble(object o, double def)
        {
            try
            {
                if (o == null || (o is DBNull)) return def;
                // Text parses with the current culture. Under a culture where ',' separates
                // thousands, '1,5' reads as 15; where ',' is the decimal mark, it reads as 1.5.
                if (o is string || o is char)
                {
                    double val;
                    if (!double.TryParse(o is char ? ((char)o).ToString() : (string)o, out val))
                        val = def;
                    return val;
                }
                // A DateTime becomes whole milliseconds since DateTime.MinValue, divided in long
                // arithmetic before widening. ToDateTime(double) adds them back. For example,
                // MinValue plus one day gives 86400000.
                if (o is DateTime) return ((DateTime)o).Ticks / TimeSpan.TicksPerMillisecond;
                return Convert.ToDouble(o);
            }
            catch
            {
                return def;
            }
        }
        /// <summary>
        /// convert an object to int
        /// </summary>
        /// <param name="o"></param>
        /// <returns>0 if an error occurs</returns>
        public static int ToInt(object o)
        {
            return ToInt32(o,0);
        }
        /// <summary>
        /// convert an object to int
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if conversion fails</param>
        /// <returns>the default value if an error ocurrs</returns>
        public static int ToInt(object o, int def)
        {
            return ToInt32(o,def);
        }
        /// <summary>
        /// convert an object to int
        /// </summary>
        /// <param name="o"></param>
        /// <returns>0 if an error occurs</returns>
        public static int ToInt32(object o)
        {
            return ToInt32(o, 0);
        }
        /// <summary>
        /// convert an object to int
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if conversion fails</param>
        /// <returns>the default value if an error ocurrs</returns>
        public static int ToInt32(object o, int def)
        {
            try
            {
                if (o == null || (o is DBNull)) return def;
                // int.TryParse takes whole numbers only, so '12.5' returns def here, whereas
                // MyConvert.ToInt32 returns 0.
                if (o is string || o is char)
                {
                    int val;
                    if (!int.TryParse(o is char ? ((char)o).ToString() : (string)o, out val))
                        val = def;
                    return val;
                }
                if (o is bool) return ((bool)o) ? 1 : 0;
                // Dates convert to whole minutes since DateTime.MinValue; ToDateTime(int) reverses
                // this. A date past an int of minutes gives def.
                if (o is DateTime) return checked((int)(((DateTime)o).Ticks / TimeSpan.TicksPerMinute));
                // Doubles outside the int range clamp to its ends instead of failing. Inside the
                // range, Convert rounds to the nearest integer with ties to even, so 2.5 gives 2
                // and 3.5 gives 4. NaN passes both tests, makes Convert throw, and returns def.
                if (o is double)
                {
                    if ((double)o >= int.MaxValue) return int.MaxValue;
                    if ((double)o <= int.MinValue) return int.MinValue;
                }
                return Convert.ToInt32(o);
            }
            catch
            {
                return def;
            }
        }
        /// <summary>
        /// convert object to Int64
        /// </summary>
        /// <param name="o"></param>
        /// <returns>0 if fails</returns>
        public static long ToInt64(object o)
        {
            return ToInt64(o, 0L);
        }
        /// <summary>
        /// convert object to Int64
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if fails</param>
        /// <returns></returns>
        public static long ToInt64(object o, long def)
        {
            try
            {
                if (o == null || (o is DBNull)) return def;
                if (o is string || o is char)
                {
                    long val;
                    if (!long.TryParse(o is char ? ((char)o).ToString() : (string)o, out val))
                        val = def;
                    return val;
                }
                if (o is bool) return ((bool)o) ? 1L : 0L;
                // No checked is needed here because the minute count of every DateTime fits in a
                // long.
                if (o is DateTime) return ((DateTime)o).Ticks / TimeSpan.TicksPerMinute;
                if (o is double)
                {
                    // Clamps as ToInt32 does. long.MaxValue converts to 2^63 as a double, so a
                    // double of exactly 2^63 clamps instead of overflowing.
                    if ((double)o >= long.MaxValue) return long.MaxValue;
                    if ((double)o <= long.MinValue) return long.MinValue;
                }
                return Convert.ToInt64(o);
            }
            catch
            {
                return def;
            }
        }
        /// <summary>
        /// convert an object to DateTime
        /// </summary>
        /// <param name="o"></param>
        /// <returns>DateTime.MinValue if fails</returns>
        public static DateTime ToDateTime(object o)
        {
            return ToDateTime(o, DateTime.MinValue, string.Empty);
        }
        /// <summary>
        /// convert an object to DateTime
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if fails</param>
        /// <returns>default value if fails</returns>
        public static DateTime ToDateTime(object o, DateTime def)
        {
            return ToDateTime(o, def, string.Empty);
        }
        /// <summary>
        /// convert an object to a DateTime
        /// </summary>
        /// <param name="o"></param>
        /// <param name="def">value to return if fails</param>
        /// <param name="fmt">date format</param>
        /// <returns>default value if fails</returns>
        public static DateTime ToDateTime(object o, DateTime def, string fmt)
        {
            try
            {
                if (o == null || (o is DBNull)) return def;
                if (o is string)
                {
                    DateTime dt;
                    if (!string.IsNullOrEmpty(fmt))
                    {
                        // With a format, the text must match it exactly apart from extra white
                        // space. NoCurrentDateDefault makes a time-only format such as 'HH:mm'
                        // land on 1 Jan 0001 instead of today's date.
                        DateTimeStyles styles = DateTimeStyles.AllowInnerWhite |
                            DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                            DateTimeStyles.NoCurrentDateDefault;
                        if (!DateTime.TryParseExact((string)o, fmt, null, styles, out dt))
                            dt = def;
                    }
                    else if (!DateTime.TryParse((string)o, out dt))
                        dt = def;
                    return dt;
                }
                if (o is double)
                {
                    DateTime dt = DateTime.MinValue;
                    return dt.AddMilliseconds((double)o);
                }
                if (o is int)
                {
                    DateTime dt = DateTime.MinValue;
                    return dt.AddMinutes((int)o);
                }
                if (o is DateTime) return (DateTime)o;
                return def;
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// Returns the value only when it already is a byte array. Any other type fails the cast
        /// and gives null, and so does null.
        /// </summary>
        public static byte[] ToByteArray(object o)
        {
            try
            {
                if (o != null)
                    return (byte[])o;
                return null;
            }
            catch
            {
                return null;
            }
        }
        public static int StrToIntDef(string s, int def)
        {
            return myConvert.ToInt32(s, def);
        }
        public static double StrToFloatDef(string s, double def)
        {
            return myConvert.ToDouble(s, def);
        }
        /// <summary>
        /// Without a format, parsing follows the current culture. Both overloads return
        /// DateTime.MinValue on failure, so MinValue is the failure signal.
        /// </summary>
        public static DateTime StrToDate(string s)
        {
            return ToDateTime(s, DateTime.MinValue, string.Empty);
        }
        public static DateTime StrToDate(string s, string fmt)
        {
            return ToDateTime(s, DateTime.MinValue, fmt);
        }

        /// <summary>
        /// Writes two upper-case hex digits per byte, so {0x0A, 0xFF} gives '0AFF'. abData must not
        /// be null.
        /// </summary>
        public static string ByteArrayToString(Byte[] abData)
        {
            StringBuilder sb = new StringBuilder(abData.Length*2);
            for (int i = 0; i < abData.Length; i++)
                sb.AppendFormat("{0:X2}", abData[i]);
            return sb.ToString();
        }
        /// <summary>
        /// The first array holds the column names, and each later array holds one row's values in
        /// that column order. A null table gives an empty array with no header row.
        /// </summary>
        public static string[][] DataTableToStringArray(DataTable dt)
        {
            List<string[]> rows = new List<string[]>();
            if (dt != null)
            {
                List<string> flds = new List<string>();
                foreach (System.Data.DataColumn dc in dt.Columns)
                    flds.Add(dc.ColumnName);
                rows.Add(flds.ToArray());//fields in 1st row
                List<string> lst = new List<string>();
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // lst is reused for every row, but ToArray copies it before the next Clear, so
                    // earlier rows are not overwritten.
                    lst.Clear();
                    foreach (string f in flds)
                    {
                        try
                        {
                            // DBNull values become empty strings through ToString. A value whose
                            // ToString throws is stored as the exception message, so the row keeps
                            // its length.
                            if (dr[f] != null)
                            {
                                try { lst.Add(dr[f].ToString()); }
                                catch (Exception ex) { lst.Add(ex.Message); }
                            }
                            else lst.Add("");
                        }
                        catch { }
                    }
                    rows.Add(lst.ToArray());
                }
            }
            return rows.ToArray();
        }
    }

    class MyConvert
    {
        /// <summary>
        /// Returns the last len characters, or pads on the left with spaces to len: ('0010', 2)
        /// gives '10' and ('5', 2) gives ' 5'.
        /// </summary>
        public static string Right(string s, int len)
        {
            if (s.Length > len) return s.Substring(s.Length - len);
            return s.PadLeft(len);
        }
        /// <summary>
        /// Returns the first len characters, or pads on the right with spaces, so ('AB', 4) gives
        /// 'AB  '.
        /// </summary>
        public static string Left(string s, int len)
        {
            if (s.Length > len) return s.Substring(0, len);
            return s.PadRight(len);
        }
        public static double ToDouble(string s)
        {
            double result = 0.0;
            try
            {
                result = Convert.ToDouble(s);
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Only whole-number text converts. '12.5', 'INSP' and an empty string all return 0, which
        /// cannot be told apart from a real 0.
        /// </summary>
        public static int ToInt32(string s)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(s);
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Packs the time of day as hours*100+minutes, so 14:05 gives 1405.
        /// </summary>
        public static int HrMin(DateTime dt)
        {
            return (dt.Hour * 100) + dt.Minute;
        }
        /// <summary>
        /// Reads two digit pairs, so '0930' gives 930. Input shorter than four characters throws in
        /// Substring and returns 0, and a non-numeric pair counts as 0.
        /// </summary>
        public static int HrMin(string time)//expecting 4 chars HHmm
        {
            int i = 0;
            try
            {
                i = (ToInt32(time.Substring(0, 2)) * 100) + ToInt32(time.Substring(2, 2));
            }
            catch
            {
            }
            return i;
        }
        /// <summary>
        /// Reverses HrMin, so 1405 gives 14:05:00. TimeSpan carries surplus minutes into hours, so
        /// 975 gives 10:15:00.
        /// </summary>
        public static TimeSpan HrMinToTS(int hrmin)
        {
            int hr = hrmin / 100;
            int min = hrmin % 100;
            return new TimeSpan(hr, min, 0);
        }
        /// <summary>
        /// Reads the month from characters 0-1, the day from 3-4 and a two-digit year from 6-7
        /// taken as 20yy, so '03/15/24' gives 15 Mar 2024. Separators are not checked, and any
        /// invalid part yields DateTime.MinValue.
        /// </summary>
        public static DateTime ParseFoxDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                result = new DateTime(ToInt32(dt.Substring(6, 2)) + 2000, ToInt32(dt.Substring(0, 2)), ToInt32(dt.Substring(3, 2)));
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Reads yyyyMMdd from the first eight characters, so '20240315' gives 15 Mar 2024.
        /// Characters after them are ignored, and bad or short input yields DateTime.MinValue.
        /// </summary>
        public static DateTime ParseLongDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                result = new DateTime(ToInt32(dt.Substring(0, 4)), ToInt32(dt.Substring(4, 2)), ToInt32(dt.Substring(6, 2)));
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Reads yyMMdd as 20yy, so '240315' gives 15 Mar 2024. A failure yields DateTime.MinValue.
        /// </summary>
        public static DateTime ParseDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                result = new DateTime(ToInt32(dt.Substring(0, 2)) + 2000, ToInt32(dt.Substring(2, 2)), ToInt32(dt.Substring(4, 2)));
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Computes cnt times conv per thousand, times strand, so (500, 2.0, 3) gives 3.0.
        /// </summary>
        public static double CalcWeight(double cnt, double conv, double strand)
        {
            return (cnt * conv / 1000.0) * strand;
        }
        /// <summary>
        /// Takes conv from the 'conversion' field of one statement and strand from the 'strand'
        /// field of another.
        /// </summary>
        public static double CalcWeight(double cnt, SqlStmt stmtCnv, SqlStmt stmtStrnd)
        {
            return CalcWeight(cnt, stmtCnv.dfetch("conversion"), stmtStrnd.dfetch("strand"));
        }
        /// <summary>
        /// Formats a 24-hour HHmm followed by '00' seconds, so 14:05 gives '140500'.
        /// </summary>
        public static string GetCTimeStr(DateTime dt)
        {
            return string.Format("{0}00", dt.ToString("HHmm"));
        }
        /// <summary>
        /// Zero-pads an HrMin value to four digits before the '00', so 905 gives '090500'.
        /// </summary>
        public static string GetCTimeStr(int hrmin)
        {
            return string.Format("{0:0000}00", hrmin);
        }
        /// <summary>
        /// Keeps the first len characters, so truncation drops the right end: ('1234567', 6) gives
        /// '123456'.
        /// </summary>
        public static string MaxLength(string s, int len)
        {
            if (s.Length > len)
                return s.Substring(0, len);
            return s;
        }
        #region Get Text
        /// <summary>
        /// Searches rtext1 to rtext10 in order and uses the first field that contains text. Only
        /// the field is upper-cased, so text must be passed in upper case to match. The result is
        /// whatever follows the first colon after the match, trimmed, so 'Lot No: 123 A' with 'LOT'
        /// gives '123 A'.
        /// </summary>
        public static string GetText(SqlStmt rstmt, string text)
        {
            for (int i = 1; i <= 10; i++)
            {
                string s = rstmt.fetch("rtext" + i.ToString());
                if (s.ToUpper().Contains(text))
                {
                    int index = s.ToUpper().IndexOf(text);
                    return strip(s.Substring(index));
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Searches as GetText does, but keeps only the first run of digits and dots after the
        /// colon, so 'Wt: about 12.5 kg' with 'WT' gives '12.5'.
        /// </summary>
        public static string GetNumbers(SqlStmt rstmt, string text)
        {
            for (int i = 1; i <= 10; i++)
            {
                string s = rstmt.fetch("rtext" + i.ToString());
                if (s.ToUpper().Contains(text))
                {
                    int index = s.ToUpper().IndexOf(text);
                    return stripNum(s.Substring(index));
                }
            }
            return string.Empty;
        }
        #endregion
        #region strip functions
        /// <summary>
        /// Without a colon, the whole string is returned trimmed.
        /// </summary>
        public static string strip(string flddata)
        {
            int index;
            if ((index = flddata.IndexOf(":")) != -1)
                return flddata.Substring(index + 1).Trim();
            return flddata.Trim();
        }
        public static string stripNum(string flddata)
        {
            int index;
            if ((index = flddata.IndexOf(":")) != -1)
            {
                string s = flddata.Substring(index + 1).Trim();
                string result = string.Empty;
                bool had = false;
                // Characters before the first digit or dot are skipped. Once one is seen, the run
                // ends at the next other character. No digit or dot gives an empty string, and
                // without a colon the trimmed input is returned unfiltered.
                foreach (char c in s)
                {
                    if (had)
                    {
                        if (c == '.' || (c >= '0' && c <= '9'))
                            result += c;
                        else break;
                    }
                    else if (c == '.' || (c >= '0' && c <= '9'))
                    {
                        had = true;
                        result += c;
                    }
                }
                return result;
            }
            return flddata.Trim();
        }
        #endregion
    }
}
