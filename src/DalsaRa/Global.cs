/*
 * Rebuilds the worktemp table as a copy of workschd rows with the job end date, customer name and
 * three count columns added, then folds the counts of priority-999 rows into it. SQL walks the 999
 * rows while SQL2 runs each lookup and update. A 999 row whose work center belongs to another
 * group adds its converted count to the group's row and then is deleted. Closing passes convert
 * any remaining act_count, copy qty_comp from routee and set qty_diff.
 */
using System;
using System.Windows.Forms;

using NorleRio;

namespace DalsaRa
{
    class Global
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; null is
        /// returned unchanged.
        /// </summary>
        private static string Esc(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        public static void MakeWorkTemp(bool no999)
        {
            SqlStmt SQL = new SqlStmt("MainConn");
            SqlStmt SQL2 = new SqlStmt("MainConn");

            // SELECT INTO at the next steps needs the table to be absent, so the old one is
            // dropped first.
            SQL.DoSQL("DROP TABLE worktemp");
            string where = string.Empty;
            if(no999) where = " WHERE workschd.priority <> 999";
            SQL.DoSQL("SELECT id, workcenter, priority, mfg_root, mfg_proc, status, diameter, act_count, strand, qty_tot, comments, lub INTO worktemp FROM workschd" + where);
            SQL.DoSQL("ALTER TABLE worktemp ADD end_date DATETIME");
            SQL.DoSQL("ALTER TABLE worktemp ADD cust_name VARCHAR(25)");
            SQL.DoSQL("UPDATE worktemp SET end_date = jobe.end_date, worktemp.cust_name = jobe.cust_name FROM worktemp INNER JOIN jobe ON worktemp.mfg_root = jobe.mfg_root");
            SQL.DoSQL("ALTER TABLE worktemp ADD final_count DECIMAL(19,0)");
            SQL.DoSQL("ALTER TABLE worktemp ADD qty_comp DECIMAL(19,0)");
            SQL.DoSQL("ALTER TABLE worktemp ADD qty_diff DECIMAL(19,0)");
            // Every count starts at zero so later additions do not meet NULL.
            SQL.DoSQL("UPDATE worktemp SET final_count = 0");
            bool found = SQL.DoSQL("SELECT * FROM workschd WHERE priority = 999");
            while (found)
            {
                if (SQL2.DoSQL(string.Format("SELECT * FROM workcntr WHERE workcenter = '{0}' and group_name <> workcenter", Esc(SQL.fetch("workcenter")))))
                {
                    // Conversion and group name are read now because the next DoSQL on SQL2
                    // replaces its current row. Example: act_count 5000, conversion 2 and strand 3
                    // give 5000 * 2 / 1000 * 3 = 30.
                    double conv = SQL2.dfetch("conversion");
                    double count = SQL.dfetch("act_count");
                    double qty = count * conv / 1000.0 * SQL.dfetch("strand");
                    string gname = SQL2.fetch("group_name");
                    // Zeroing act_count keeps the closing conversion pass from counting this
                    // quantity a second time.
                    if (SQL2.DoSQL(string.Format("UPDATE worktemp SET final_count = final_count + {0}, act_count = 0 WHERE workcenter = '{1}' and mfg_root = '{2}' and mfg_proc = '{3}'",
                        qty, Esc(gname), Esc(SQL.fetch("mfg_root")), Esc(SQL.fetch("mfg_proc")))))
                    {
                        if (SQL2.DoSQL(string.Format("SELECT qty_done FROM routee WHERE mfg_root = '{0}' and mfg_proc = '{1}'", Esc(SQL.fetch("mfg_root")), Esc(SQL.fetch("mfg_proc")))))
                        {
                            // Setting lub to 'PP' means routee's qty_done is added to a group row
                            // only once, even when several 999 rows share that group.
                            SQL2.DoSQL(string.Format("UPDATE worktemp SET lub = 'PP', final_count = final_count + {0} WHERE (lub IS NULL or lub <> 'PP') and workcenter = '{1}' and mfg_root = '{2}' and mfg_proc = '{3}'",
                            SQL2.dfetch("qty_done"), Esc(gname), Esc(SQL.fetch("mfg_root")), Esc(SQL.fetch("mfg_proc"))));
                        }
                        // Once its count has been moved to the group row, the 999 row's own entry
                        // is removed.
                        SQL2.DoSQL(string.Format("DELETE FROM worktemp WHERE workcenter = '{0}' and mfg_root = '{1}' and mfg_proc = '{2}'",
                            Esc(SQL.fetch("workcenter")), Esc(SQL.fetch("mfg_root")), Esc(SQL.fetch("mfg_proc"))));
                    }
                    else
                        SQL2.DoSQL(string.Format("UPDATE worktemp SET final_count = {0}, act_count = 0 WHERE workcenter = '{1}' and mfg_root = '{2}' and mfg_proc = '{3}'",
                        qty, Esc(SQL.fetch("workcenter")), Esc(SQL.fetch("mfg_root")), Esc(SQL.fetch("mfg_proc"))));
                    
                }
                found = SQL.dbSkip();
            }
            SQL2.DoSQL("UPDATE worktemp SET worktemp.qty_comp = routee.qty_comp FROM worktemp, routee WHERE worktemp.mfg_root = routee.mfg_root and worktemp.mfg_proc = routee.mfg_proc");
            // Converts whatever act_count is left; rows handled in the loop already have act_count
            // zero.
            SQL2.DoSQL("UPDATE worktemp SET final_count = final_count + (act_count * wc.conversion / 1000.0 * wt.strand) FROM worktemp wt, workcntr wc WHERE wt.workcenter = wc.workcenter");
            // qty_diff stays NULL where no routee row supplied qty_comp.
            SQL2.DoSQL("UPDATE worktemp SET qty_diff = final_count - qty_comp");
            SQL.Close();
            SQL2.Close();
        }
    }
}
