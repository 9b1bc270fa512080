/*
 * Rebuilds the jobe and routee tables from a pipe-delimited text file and keeps the routee
 * quantity counters across the rebuild. Import first copies the routee quantities into oldroutee
 * and empties both tables. It then reads each table's column list through GetDataDefs and maps
 * every H or D line onto that list by position, cleaning certain values on the way. Each mapped
 * line becomes an INSERT built with SqlHelper and run through SqlStmt. Last, a joined UPDATE
 * copies the saved quantities back. CheckForFiles lists the candidate input files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleRio;
using System.IO;

namespace DalsaRa
{
    class ImportMoveX
    {
        /// <summary>
        /// One column of a table's schema as GetDataDefs reads it: the lower-cased name, the
        /// database type name, and an octet length that stays 0 when the schema row gives no
        /// integer length.
        /// </summary>
        public class DataDef
        {
            public string ColumnName;
            public string DataType;
            public int Length;
        }
        /// <summary>
        /// Returns the columns in the order the schema rows come back. Import maps the n-th field
        /// of a file line to the n-th entry, so this order is the file layout. With ignoreId, the
        /// column named id (in any case) is left out, so the file carries no value for it.
        /// </summary>
        public static List<DataDef> GetDataDefs(SqlStmt stmt, string tableName, bool ignoreId)
        {
            System.Data.DataTable schemaTable = stmt.Conn.GetSchema(tableName);
            List<DataDef> result = new List<DataDef>();
            string s;
            DataDef def;
            foreach (System.Data.DataRow row in schemaTable.Rows)
            {
                s = ((string)row["COLUMN_NAME"]).ToLower();
                if (s!="id" || !ignoreId)
                {
                    def = new DataDef();
                    def.ColumnName = s;
                    def.DataType = (string)row["DATA_TYPE"];
                    def.Length = 0;
                    // The cast throws when the length is DBNull or not an int, and the empty catch
                    // leaves Length at 0.
                    try { def.Length = (int)row["CHARACTER_OCTET_LENGTH"]; }
                    catch { }
                    result.Add(def);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns an empty string on success and otherwise a message. A later message replaces an
        /// earlier one, and this returned text is the only failure report.
        /// </summary>
        public static string Import(string fileName)
        {
            string result = string.Empty;
            SqlHelper helper = new SqlHelper(SqlHelper.dbType.SqlServer);
            SqlStmt stmt = new SqlStmt("MainConn");

            #region Backup Routee QTYs & empty the files
            // oldroutee is rebuilt from routee before routee and jobe are emptied, so the quantity
            // counters survive for the UPDATE after the read loop. Deleting first would leave
            // nothing to copy.
            stmt.DoSQL("DROP TABLE oldroutee");
            stmt.DoSQL("SELECT mfg_root, mfg_proc, workcenter, qty_done, qty_in, qty_out " +
                "into oldroutee FROM routee");
            stmt.DoSQL("DELETE FROM routee");
            stmt.DoSQL("DELETE FROM jobe");
            int i = 1;
            // A SQL error at this point is recorded in result but does not stop the import, and a
            // later message can replace it.
            if (stmt.LastError != string.Empty) result = "SQL Error: " + stmt.LastError;
            #endregion
            #region get some section lengths and other indexes to protect data
            FileStream fs = null;
            List<DataDef> jobeds = GetDataDefs(stmt, "jobe", true);
            List<DataDef> routeds = GetDataDefs(stmt, "routee", true);
            #endregion
            try
            {
                string s;
                string[] data;
                #region Read the import file
                // FileShare.None holds the file exclusively while it is read. If another process
                // has it open, the constructor throws and the catch below returns "Error
                // importing".
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                StreamReader sr = new StreamReader(fs);
                while ((s = sr.ReadLine()) != null)
                {
                    // Every forward slash in the line becomes a backslash before splitting, so no
                    // stored field keeps a '/'.
                    s = s.Replace('/', '\\');
                    // Lines starting with H become jobe rows and lines starting with D become
                    // routee rows. Any other line is skipped and does not advance i.
                    if (s.StartsWith("H") || s.StartsWith("D"))
                    {
                        data = s.Substring(1).Split('|');
                        bool isHead = s.StartsWith("H");
                        int tableDefCount;
                        if (isHead)
                            tableDefCount = jobeds.Count;
                        else
                            tableDefCount = routeds.Count;
                        // A line may carry fewer fields than the table has columns, and the
                        // missing trailing columns are left out of the insert. More fields than
                        // columns stops the whole read with a message.
                        if (data.Length > tableDefCount)
                        {
                            result = string.Format("Line {0}: Error sql column count is {1} and data is {2}",
                                i, tableDefCount, data.Length);
                            break;
                        }
                        helper.Clear();
                        bool deleted = false;
                        int j;
                        DataDef def;
                        for (j = 0; j < data.Length; j++)
                        {
                            #region prepare values
                            if (isHead)
                                def = jobeds[j];
                            else
                                def = routeds[j];
                            // Date fields are read untrimmed as yyyyMMdd, so '20240315' becomes 15
                            // Mar 2024. ParseLongDate gives DateTime.MinValue for anything it
                            // cannot read.
                            if (def.DataType == "datetime")
                                helper.Add(def.ColumnName, MyConvert.ParseLongDate(data[j]));
                            else
                            {
                                #region special cleaning
                                // Int columns pass through a double and are truncated toward zero,
                                // so '12.7' stores 12 and text that does not parse stores 0.
                                s = data[j].Trim();
                                //trim numbers to int (changing from string to float)
                                if (def.DataType == "int")
                                    helper.Add(def.ColumnName, (int)MyConvert.ToDouble(s));
                                else
                                {
                                    switch (def.ColumnName)
                                    {
                                        // mfg_root is left-padded with zeros to 8 characters, so
                                        // '1234' becomes '00001234'. Longer values are kept whole.
                                        case "mfg_root":
                                            s = s.PadLeft(8, '0');
                                            break;
                                        // mfg_proc keeps its last two characters: '0010' becomes
                                        // '10', and '5' becomes ' 5' because Right pads with
                                        // spaces.
                                        case "mfg_proc":
                                            s = MyConvert.Right(s, 2);
                                            break;
                                        // A workcenter that reads as 0 (including '0', '000000'
                                        // and non-integer text) is mapped to '009699' when it
                                        // starts with INSP; otherwise the record is built but not
                                        // inserted. A non-zero value is zero-padded to 6 and cut
                                        // to its first 6 characters, so '42' becomes '000042'.
                                        case "workcenter":
                                            if (MyConvert.ToInt32(s) == 0)
                                            {
                                                if (s.StartsWith("INSP"))
                                                    s = "009699";//make insp == QC stuff
                                                else
                                                {//it is a bogus workcenter, skip the insert
                                                    deleted = true;
                                                }
                                            }
                                            else
                                                s = MyConvert.MaxLength(s.PadLeft(6, '0'), 6);
                                            break;
                                    }
                                    helper.Add(def.ColumnName, s);
                                }
                                #endregion
                            }
                            #endregion
                        }
                        #region add blank fields if route
                        // Route rows always get the four quantity columns set to 0 here. The real
                        // counts are copied back from oldroutee after the loop.
                        if (!isHead)
                        {
                            helper.Add("qty_tot", 0);
                            helper.Add("qty_done", 0);
                            helper.Add("qty_in", 0);
                            helper.Add("qty_out", 0);
                        }
                        #endregion
                        #region put together parts and do query
                        if (isHead)
                            s = helper.BuildInsert("INSERT INTO jobe");
                        else
                            s = helper.BuildInsert("INSERT INTO routee");
                        // A record flagged by the workcenter rule has its statement built but not
                        // executed, and it still advances i.
                        if (!deleted)
                            stmt.DoSQL(s);
                        deleted = false;
                        // An insert error stops reading, and result gets the failing statement
                        // plus the error text. The quantity UPDATE below still runs for the rows
                        // already inserted.
                        if (stmt.LastError != string.Empty)
                        {
                            result = s + "\r\n";
                            result += string.Format("Line {0}: Insert failed: {1}", i, stmt.LastError);
                            break;
                        }
                        i++;
                        #endregion
                    }
                }
                // Restores quantities by matching mfg_root and mfg_proc against the snapshot, and
                // qty_tot takes the row's own qty_rel. Routes with no match keep the zeros set
                // during insert.
                stmt.DoSQL("UPDATE routee SET routee.qty_tot = routee.qty_rel, routee.qty_done = oldroutee.qty_done, " +
                    "routee.qty_in = oldroutee.qty_in, routee.qty_out = oldroutee.qty_out " +
                    "FROM routee, oldroutee WHERE routee.mfg_root = oldroutee.mfg_root and " +
                    "routee.mfg_proc = oldroutee.mfg_proc");
                #endregion
            }
            catch (Exception ex)
            {
                result = "Error importing: " + ex.Message;
            }
            finally
            {
                #region free memory, close the sql connection, close the file
                // Runs on success and failure alike. It closes the statement and the file stream,
                // and closing fs releases the exclusive lock.
                jobeds.Clear();
                routeds.Clear();
                stmt.Close();
                if (fs != null)
                    fs.Close();
                #endregion
            }
            return result;
        }
        /// <summary>
        /// Lists the .txt files in the configured folder. myDirectory.GetFiles returns an empty
        /// array when the folder is missing or cannot be read.
        /// </summary>
        public static string[] CheckForFiles()
        {
            return myDirectory.GetFiles(Properties.Settings.Default.MovexFilePath, "*.txt");
        }
    }
}
