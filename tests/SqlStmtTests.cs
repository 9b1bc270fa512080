/*
 * Checks the SqlStmt wrapper, SqlHelper's WHERE builder, and how myDataRow and myConvert read
 * dates. DoSQL returns whether a statement affected or returned rows and records failures in
 * LastError instead of throwing. The current row it leaves is read by fetch, ifetch and dtfetch,
 * which return defaults once there is no current row. SqlHelper collects column and value pairs,
 * each with an optional comparison, and joins them with "and" after a given keyword.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using NorleRio;
using Xunit;

namespace DalsaRa.Tests
{
    public class SqlStmtTests : ProgramTest
    {
        [Fact]
        public void DoSqlTellsRowsFromNoneAndErrorsWithoutThrowing()
        {
            Db.Run("DELETE FROM reasons", "INSERT INTO reasons (code, reason) VALUES ('A01', 'Running')");
            SqlStmt stmt = new SqlStmt("MainConn");
            // The UPDATE changes one row, so the result is true; the next one matches no row and
            // returns false.
            Assert.True(stmt.DoSQL("UPDATE reasons SET reason = 'Run' WHERE code = 'A01'"));
            Assert.False(stmt.DoSQL("UPDATE reasons SET reason = 'Run' WHERE code = 'X99'"));
            // The parameter added here is bound into the next DoSQL call.
            stmt.Add("@code", "A01");
            Assert.True(stmt.DoSQL("SELECT * FROM reasons WHERE code = @code"));
            Assert.Equal("Run", stmt.fetch("reason"));
            // Past the last row there is no current row.
            Assert.False(stmt.dbSkip());
            Assert.Equal(string.Empty, stmt.fetch("reason"));
            Assert.Equal(0, stmt.ifetch("id"));
            Assert.Equal(DateTime.MinValue, stmt.dtfetch("code"));

            // The failing statement returns false instead of throwing, and its message names the
            // table.
            Assert.False(stmt.DoSQL("DROP TABLE no_such_table"));
            Assert.Contains("no_such_table", stmt.LastError);
            Assert.True(stmt.DoSQL("SELECT * FROM reasons"));
            // The next successful call clears the previous error.
            Assert.Equal(string.Empty, stmt.LastError);
            stmt.Close();
        }

        [Fact]
        public void SqlHelperComparesTheColumnItAddedAndWritesNumbersWithAPoint()
        {
            SqlHelper h = new SqlHelper();
            h.Add("workcenter", "000042");
            // Add returns a handle to the pair it added, so SetCompare changes only the sdate
            // comparison from "=" to ">=".
            h.SetCompare(h.Add("sdate", "2024-03-04"), ">=");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under German culture 2.5 would be formatted as "2,5"; the expected "hrs=2.5"
            // requires a decimal point whatever the thread culture is, and the finally block
            // restores that culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                h.Add("hrs", 2.5);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("WHERE workcenter='000042' and sdate>='2024-03-04' and hrs=2.5", h.BuildWhere("WHERE"));
        }

        /// <summary>
        /// The hour field follows whether the text has AM or PM; a date past an int of minutes
        /// gives the default.
        /// </summary>
        [Fact]
        public void DateTextIsReadWithTheHourFieldItNeeds()
        {
            DataTable t = new DataTable();
            t.Columns.Add("pm");
            t.Columns.Add("day");
            t.Rows.Add("08:30:15 PM", "14:30");
            myDataRow row = new myDataRow(t.Rows[0]);
            DateTime dt;
            // The text carries PM but the pattern uses HH, and it still reads as 20:30:15; the
            // next case reads "14:30" under an hh and tt pattern as 14:30. So the hour field
            // follows the text, not the pattern.
            Assert.True(row.dtfetch("pm", "HH:mm:ss", out dt));
            Assert.Equal(new DateTime(1, 1, 1, 20, 30, 15), dt);
            Assert.True(row.dtfetch("day", "hh:mm tt", out dt));
            Assert.Equal(new DateTime(1, 1, 1, 14, 30, 0), dt);
            // DateTime.MaxValue expressed in minutes exceeds the int range, so the default of -1
            // comes back.
            Assert.Equal(-1, myConvert.ToInt32(DateTime.MaxValue, -1));
        }
    }
}
