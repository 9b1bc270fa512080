using System;
using System.Linq;

namespace NorleRio
{
    class MyConvert
    {
        /// <summary>
        /// Keeps the last len characters, or left-pads with spaces to len: Right("7", 2) gives "
        /// 7".
        /// </summary>
        public static string Right(string s, int len)
        {
            if (s.Length > len) return s.Substring(s.Length - len);
            return s.PadLeft(len);
        }
        /// <summary>
        /// Keeps the first len characters, or right-pads with spaces to len.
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
        public static int HrMin(DateTime dt)
        {
            // Encodes time as HHmm in an int: 14:05 gives 1405.
            return (dt.Hour * 100) + dt.Minute;
        }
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
        public static TimeSpan HrMinToTS(int hrmin)
        {
            // Splits HHmm back: 1405 gives 14 h 5 min. Minutes over 59 roll into hours through
            // TimeSpan.
            int hr = hrmin / 100;
            int min = hrmin % 100;
            return new TimeSpan(hr, min, 0);
        }
        public static DateTime ParseFoxDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                // Expects MM?DD?YY with two-digit years in the 2000s: "03/15/24" gives 2024-03-15.
                // Bad text gives DateTime.MinValue.
                result = new DateTime(ToInt32(dt.Substring(6, 2)) + 2000, ToInt32(dt.Substring(0, 2)), ToInt32(dt.Substring(3, 2)));
            }
            catch { }
            return result;
        }
        public static DateTime ParseLongDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                // Expects yyyyMMdd: "20240315" gives 2024-03-15.
                result = new DateTime(ToInt32(dt.Substring(0, 4)), ToInt32(dt.Substring(4, 2)), ToInt32(dt.Substring(6, 2)));
            }
            catch { }
            return result;
        }
        public static DateTime ParseDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                // Expects yyMMdd in the 2000s: "240315" gives 2024-03-15.
                result = new DateTime(ToInt32(dt.Substring(0, 2)) + 2000, ToInt32(dt.Substring(2, 2)), ToInt32(dt.Substring(4, 2)));
            }
            catch { }
            return result;
        }
        public static double CalcWeight(double cnt, double conv, double strand)
        {
            // Example: 500 count × 2.0 conversion / 1000 × 3 strands gives 3.0.
            return (cnt * conv / 1000.0) * strand;
        }
        public static double CalcWeight(double cnt, SqlStmt stmtCnv, SqlStmt stmtStrnd)
        {
            return CalcWeight(cnt, stmtCnv.dfetch("conversion"), stmtStrnd.dfetch("strand"));
        }
        public static string GetCTimeStr(DateTime dt)
        {
            return string.Format("{0}00", dt.ToString("HHmm"));
        }
        public static string GetCTimeStr(int hrmin)
        {
            // Pads HHmm to four digits and appends seconds: 905 gives "090500".
            return string.Format("{0:0000}00", hrmin);
        }
        public static string MaxLength(string s, int len)
        {
            if (s.Length > len)
                return s.Substring(0, len);
            return s;
        }
        #region Get Text
        public static string GetText(SqlStmt rstmt, string text)
        {
            // Searches rtext1 to rtext10 in order, and the first field containing text wins. text
            // is compared against uppercased data, so it must be passed in uppercase.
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
        public static string strip(string flddata)
        {
            int index;
            if ((index = flddata.IndexOf(":")) != -1)
                return flddata.Substring(index + 1).Trim();
            return flddata.Trim();
        }
        /// <summary>
        /// Takes the text after the first colon and returns the first run of digits and dots: "Qty:
        /// ab 12.5kg" gives "12.5".
        /// </summary>
        public static string stripNum(string flddata)
        {
            int index;
            if ((index = flddata.IndexOf(":")) != -1)
            {
                string s = flddata.Substring(index + 1).Trim();
                string result = string.Empty;
                bool had = false;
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
