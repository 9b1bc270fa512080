/*
 * Collects timestamped messages in an in-memory list and appends them to a log file whenever the
 * list is flushed: on request, when maxItems is reached, or from the finalizer. Each constructor
 * sets the options and then calls startMessL, which resolves the file path against the application
 * folder and chooses the output file. With OnePerDay, a day number is added to the file name: the
 * weekday 1-7, or the day of month 1-31 with FullMonth. Names therefore repeat each week or month,
 * and with OverWrite a reused name is deleted when the day changes. A version line heads each new
 * file unless the start message is suppressed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorleRio
{
    // Messages for Logs
    public class MessLog : ArrayList
    {
        /// <summary>
        /// When Count reaches this value, Add writes the whole buffer out; 0 or a negative value
        /// turns automatic flushing off.
        /// </summary>
        public int maxItems = 250; // max saved messaages, 0 for unlimited
        private const string DATEFORMAT = "HH:mm:ss.fff dd/MM/yy";

        private string fLogFileName;
        private string fLogPath;

        /// <summary>
        /// The file actually written; it differs from fLogFileName when OnePerDay adds the day
        /// number.
        /// </summary>
        private string OpenFile;

        private bool OverWrite = false;
        private bool OnePerDay = false;
        /// <summary>
        /// Day number used in the current file name, set only by GetDtFileName; -1 until then, so
        /// the first OnePerDay flush always picks a file.
        /// </summary>
        private int LDayOfWeek = -1;
        private bool AddVersion = true;
        private bool FullMonth = false;

        private bool noStartMsg = false;

        private void startMessL()
        {
            if (fLogFileName.Length == 0)
            {
                fLogFileName = "Messages.log";
            }
            // Names that start with a backslash, or that have a drive colon at index 1 such as
            // "C:\logs\a.log", are kept; "Messages.log" or "logs\a.log" get the application folder
            // put in front.
            if (!fLogFileName.StartsWith("\\") && !(fLogFileName.IndexOf(":") == 1)) // not a relative or full path name
            {
               fLogFileName = ApplicationPath() + fLogFileName;
            }
            fLogFileName = Path.GetFullPath(fLogFileName);
            // fLogPath has to be set here, before GetDtFileName runs below, because that method
            // builds its name from it.
            fLogPath = Path.GetDirectoryName(fLogFileName);

            if (OnePerDay)
            {
                OpenFile = GetDtFileName();
                // With OverWrite, a file of the same name from an earlier day is started afresh.
                if (OverWrite && myFile.Exists(OpenFile) && File.GetLastWriteTime(OpenFile).Date != DateTime.Today) myFile.Delete(OpenFile);
            }
            else
            {
                OpenFile = fLogFileName;
                if ((OverWrite && myFile.Exists(OpenFile))) myFile.Delete(OpenFile);
            }
            // Any error while creating the folder is ignored here; later writes that fail are
            // swallowed in iFlush.
            try
            {
                if (!myDirectory.Exists(Path.GetDirectoryName(OpenFile)))
                {
                    myDirectory.Create(Path.GetDirectoryName(OpenFile));
                }
            }
            catch { }
            if (!noStartMsg)
            {
                this.Add("Start Log");
            }
            // The version header is written only when the start message is enabled, so it comes
            // before "Start Log".
            AddVersion = !noStartMsg;
        }

        public MessLog(string FileName)
        {
            this.fLogFileName = FileName;
            this.OverWrite = true;
            this.OnePerDay = true;
            this.FullMonth = false;
            noStartMsg = false;
            startMessL();
        }

        public MessLog(string FileName, bool noLeadMsg)
        {
            this.fLogFileName = FileName;
            this.OverWrite = true;
            this.OnePerDay = true;
            this.FullMonth = false;
            noStartMsg = noLeadMsg;
            startMessL();
        }

        public MessLog(string FileName, bool OverWr, bool OnePD, bool KeepMonth)
        {
            this.fLogFileName = FileName;
            this.FullMonth = KeepMonth;
            this.OverWrite = OverWr;
            this.OnePerDay = OnePD;
            noStartMsg = false;
            startMessL();
        }

        public MessLog(string FileName, bool OverWr, bool OnePD, bool KeepMonth, bool noLeadMsg)
        {
            this.fLogFileName = FileName;
            this.FullMonth = KeepMonth;
            this.OverWrite = OverWr;
            this.OnePerDay = OnePD;
            noStartMsg = noLeadMsg;
            startMessL();
        }

        /// <summary>
        /// Writes whatever is still buffered when the garbage collector finalises the object,
        /// ending with "End Log" unless the start message was suppressed.
        /// </summary>
        ~MessLog()
        {
            if (!noStartMsg)
            {
                Flush("End Log");
            }
            else
            {
                Flush("");
            }
        }

        // override this find so that the log file is flushed when maxItems is reached
        public override int Add(object mess)
        {
            // Entries are stored as "HH:mm:ss.fff dd/MM/yy - message"; Result is the new index, or
            // 0 once a flush has cleared the list.
            int Result = base.Add(DateTime.Now.ToString(DATEFORMAT) + " - " + mess);
            if (maxItems > 0 && Count >= maxItems)
            {
                iFlush("");
                Result = 0;
            }
            return Result;
        }
        
        // adds a message with formatting args and flushes
        public void Flush(string msg, params object[] args)
        {
            iFlush(String.Format(msg, args));
        }

        // flushes to the internal output file, with out formattig
        public void Flush(string msg)
        {
            iFlush(msg);
        }

        // just flushes to the internal output
        public void Flush()
        {
            iFlush("");
        }

        // hidden method that does the work
        private void iFlush(string msg)
        {
            // With a full list this Add can itself flush; the inner call writes and clears, so
            // Count is 0 here and nothing is written twice.
            if (msg.Length > 0) Add(msg);
            if (Count > 0)
            {
                int newDayOfWeek;


                if (OnePerDay)
                {
                    if (FullMonth)
                    {
                        newDayOfWeek = DateTime.Now.Day;
                    }
                    else
                    {
                        // Gives 1 for Sunday up to 7 for Saturday; on a Wednesday "Messages.log"
                        // becomes "Messages4.log".
                        newDayOfWeek = (int)DateTime.Now.DayOfWeek + 1;
                    }
                    // GetDtFileName updates LDayOfWeek, so the file switch and the delete happen
                    // once per new day.
                    if (LDayOfWeek != newDayOfWeek)
                    {
                        OpenFile = GetDtFileName();
                        if (OverWrite)
                        {
                            if (myFile.Exists(OpenFile)) myFile.Delete(OpenFile);
                            AddVersion = !noStartMsg;
                        }
                    }
                }
                try
                {
                    // OpenOrCreate together with the seek to the end makes every flush append to
                    // what is already in the file.
                    using (FileStream LogFile = new FileStream(OpenFile, FileMode.OpenOrCreate))
                    {
                        using (StreamWriter LogWriter = new StreamWriter(LogFile))
                        {
                            LogFile.Seek(0, SeekOrigin.End);
                            if (AddVersion)
                            {
                                try
                                {
                                    LogWriter.WriteLine(".....................  Version - " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                                }
                                catch { }
                                AddVersion = false;
                            }
                            for (int i = 0; i < Count; i++)
                            {
                                LogWriter.WriteLine(this[i]);
                            }
                            // The list is cleared only after every line is written; if the write
                            // throws, the messages stay buffered for the next flush.
                            Clear();
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public string GetDtFileName()
        {
            string Ext = System.IO.Path.GetExtension(fLogFileName);

            if (FullMonth)
            {
                LDayOfWeek = DateTime.Now.Day;
            }
            else
            {
                LDayOfWeek = (int)DateTime.Now.DayOfWeek + 1;
            }

            return fLogPath + @"\" + System.IO.Path.GetFileNameWithoutExtension(fLogFileName) + LDayOfWeek.ToString() + Ext;
        }

        public static String ApplicationPath()
        {
            string fpn = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;

            int pos = fpn.LastIndexOf("/");
            if (pos >= 0) fpn = fpn.Replace('/', '\\');
            if (fpn.ToLower().StartsWith("file:"))
            {
                fpn = fpn.Substring(5);
                pos = fpn.IndexOf(":");
                if (pos >= 0)
                {
                    fpn = fpn.Substring(pos - 1);
                }
            }

            pos = fpn.LastIndexOf(@"\");
            if (pos == -1)
            {
                fpn = "";
            }
            else
            {
                fpn = fpn.Remove(pos + 1, fpn.Length - pos - 1);
            }
            if (fpn.ToLower().EndsWith(@"\bin\"))
            {
                fpn = fpn.Substring(0, fpn.Length - 4);
            }

            return fpn;
        }
    }
}
