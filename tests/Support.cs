using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using NorleRio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalsaRa.Tests
{
    /// <summary>
    /// The tests' base: inside the test runner's AppDomain, Mono's settings reader doesn't find
    /// the test assembly's config, so it gets the applicationSettings the program reads from it.
    /// </summary>
    public abstract class ProgramTest
    {
        static ProgramTest()
        {
            LoadSettings();
        }

        protected static void LoadSettings()
        {
            ClientSettingsSection section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/DalsaRa.Properties.Settings");
            foreach (SettingElement setting in section.Settings)
                Properties.Settings.Default[setting.Name] = setting.Value.ValueXml.InnerText;
        }
    }

    /// <summary>
    /// The test database: the SQL Server stand-in that run.sh starts on a fresh file.
    /// </summary>
    static class Db
    {
        public static void Run(params string[] statements)
        {
            SqlStmt stmt = new SqlStmt("MainConn");
            foreach (string sql in statements)
            {
                stmt.DoSQL(sql);
                Assert.True(stmt.LastError == string.Empty, sql + ": " + stmt.LastError);
            }
            stmt.Close();
        }

        public static DataTable Rows(string sql)
        {
            DataTable table = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(sql, Properties.Settings.Default.MainConn))
            {
                da.Fill(table);
            }
            return table;
        }
    }

    /// <summary>
    /// Drives the program's forms the way a user's clicks do.
    /// </summary>
    static class Ui
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Members).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, Members).Invoke(owner, args);
        }

        /// <summary>
        /// What a click on a menu item or a button of a form that is not shown runs.
        /// </summary>
        public static void Click(object owner, string handler)
        {
            Call(owner, handler, null, EventArgs.Empty);
        }

        public static void Press(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// Runs open, which shows a modal T, and hands the dialog to drive from a timer in its
        /// message loop; T is closed afterwards if drive left it open. Returns the captions of
        /// the other dialogs (message boxes) that came up meanwhile; they are closed.
        /// </summary>
        public static List<string> Modal<T>(Action open, Action<T> drive) where T : Form
        {
            List<string> others = new List<string>();
            Exception failure = null;
            bool driven = false;
            // Two timers: Mono doesn't tick a timer again while its own Tick runs, so the one that
            // closes message boxes keeps going while the other drives T.
            Timer driver = new Timer();
            Timer watcher = new Timer();
            driver.Interval = watcher.Interval = 200;
            driver.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible && !driven)
                    {
                        driven = true;
                        try { drive((T)f); }
                        catch (Exception ex) { failure = ex; }
                        if (f.Visible) f.Close();
                        return;
                    }
                }
            };
            watcher.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Visible && f.Modal && !(f is T))
                    {
                        others.Add(f.Text);
                        f.Close();
                        return;
                    }
                }
            };
            driver.Start();
            watcher.Start();
            try
            {
                open();
            }
            finally
            {
                driver.Dispose();
                watcher.Dispose();
            }
            if (failure != null)
                throw new Exception("Driving " + typeof(T).Name + " failed", failure);
            Assert.True(driven, typeof(T).Name + " was not shown; other dialogs: " + string.Join(", ", others));
            return others;
        }
    }
}
