using System;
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
            Assert.True(stmt.DoSQL("UPDATE reasons SET reason = 'Run' WHERE code = 'A01'"));
            Assert.False(stmt.DoSQL("UPDATE reasons SET reason = 'Run' WHERE code = 'X99'"));
            stmt.Add("@code", "A01");
            Assert.True(stmt.DoSQL("SELECT * FROM reasons WHERE code = @code"));
            Assert.Equal("Run", stmt.fetch("reason"));
            // Past the last row there is no current row.
            Assert.False(stmt.dbSkip());
            Assert.Equal(string.Empty, stmt.fetch("reason"));
            Assert.Equal(0, stmt.ifetch("id"));
            Assert.Equal(DateTime.MinValue, stmt.dtfetch("code"));

            Assert.False(stmt.DoSQL("DROP TABLE no_such_table"));
            Assert.Contains("no_such_table", stmt.LastError);
            Assert.True(stmt.DoSQL("SELECT * FROM reasons"));
            Assert.Equal(string.Empty, stmt.LastError);
            stmt.Close();
        }
    }
}
