/*
 * Builds the machine report as a DataTable of text rows from the production rows that stmt is
 * already positioned on, sorted so that rows of one work center, job, date and shift are adjacent.
 * A first pass walks stmt with dbSkip, works out each row's hours from its HHMM start and end
 * times, and closes a group whenever the date, shift, job or work center changes. In detail mode
 * (report 2) that pass writes the row, group, job and work-center total lines straight into the
 * table. Otherwise (report 1) each group goes into rpt3a, and a second pass reads rpt3a back by
 * work center, date and shift to print lines with shift and date totals. In condensed mode the
 * second pass also stores each date's totals in machsumm.
 */
using System;
using System.Data;

using NorleRio;

namespace DalsaRa
{
  partial class frmMachineReport
  {
    /// <summary>
    /// Two-digit-year format used both for the printed dates and inside the break keys of the
    /// second pass.
    /// </summary>
    private const string FOX_DATE_STR = "MM/dd/yy";

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' literal in the SQL strings
    /// below; null stays null.
    /// </summary>
    static string SqlText(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Maps an HHMM start time to a shift: below 800 is P1, above 1600 is P3, and 800 through 1600
    /// inclusive is P2, so 745 gives P1 and 1600 gives P2.
    /// </summary>
    string whatshift(int temp_stime)
    {
      if (temp_stime < 800)
      {
        return "P1";
      }
      if (temp_stime > 1600)
      {
        return "P3";
      }
      return "P2";
    }
    /// <summary>
    /// Turns an HHMM integer into decimal hours: 1330 gives 13 + 30/60 = 13.5, and 2400 gives 24,
    /// which marks the end of the day for times past midnight.
    /// </summary>
    double CalcHrs(int tim)
    {
      int Hours=tim / 100;
      double Minutes=(tim % 100) / 60.0;
      return Hours + Minutes;
    }
    double CalcHrs(SqlStmt stmt, string col)
    {
      return CalcHrs(stmt.ifetch(col));
    }

    private DataTable DoReport(SqlStmt stmt)
    {
      SqlStmt jobe_stmt=new SqlStmt("MainConn");
      SqlStmt route_stmt=new SqlStmt("MainConn");
      SqlStmt outt=new SqlStmt("MainConn");
      DataTable dt=new DataTable();
      dt.Columns.Add("Mach");
      dt.Columns.Add("Job");
      dt.Columns.Add("Date");
      dt.Columns.Add("Shift");
      dt.Columns.Add("Hrs");
      dt.Columns.Add("Setup");
      dt.Columns.Add("Run");
      dt.Columns.Add("Down");
      dt.Columns.Add("Run2");
      dt.Columns.Add("Prod");
      dt.Columns.Add("Setup2");
      dt.Columns.Add("Total");
      dt.Columns.Add("Prod2");
      dt.Columns.Add("Count");
      dt.Columns.Add("StdRun");
      dt.Columns.Add("Eff");
      
      bool condensed=false;
      // SelectedIndex 0 becomes condensed report 1, index 2 becomes detail report 2, and any other
      // index becomes plain report 1.
      int report=cboReportType.SelectedIndex+1;
      switch (report)
      {
        case 1:
          condensed=true;
          report=1;
          break;
        case 3:
          report=2;
          break;
        default:
          report=1;
          break;
      }

      // rpt3a is emptied first, so that the second pass reads only the groups written by this run.
      outt.DoSQL("DELETE FROM rpt3a");
      string curr_wc=stmt.fetch("workcenter");
      string curr_job=stmt.fetch("mfg_root")+stmt.fetch("mfg_proc");
      double hrs=0;
      double run=0;
      double setup=0;
      double weigh=0;
      double prod=0;
      double rset=0;
      double count=0;
      double acount=0;
      double scount=0;
      double total_hrs=0; // first total
      double total_run=0;
      double total_setup=0;
      double total_weigh=0;
      double total_prod=0;
      double total_rset=0;
      double total_count=0;
      double total_acount=0;
      double total_scount=0;
      double mega_hrs=0; // second total
      double mega_run=0;
      double mega_weigh=0;
      double mega_prod=0;
      // Starts at a value that no HHMM start time can equal, so the first A row is never taken as
      // overlapping an earlier one.
      int last_stime=99999;
      int last_etime=0;
      int curr_stime=0;
      string status;
      string curr_print3a="";
      DateTime last_date=DateTime.MinValue;
      bool first_time=true;
      double diameter=0;
      string curr_shift="";
      bool go=true;
      double lbs_hr=0;

      // One slot per table column; after each row is added, a fresh array is made so that the next
      // row starts with every slot null.
      object[] vals = new object[16];
      SqlHelper pg3a=new SqlHelper(SqlHelper.dbType.SqlServer);
      while (go)
      {
        jobe_stmt.DoSQL(String.Format("SELECT * FROM jobe WHERE mfg_root = '{0}'", SqlText(stmt.fetch("mfg_root"))));
        route_stmt.DoSQL(String.Format("SELECT * FROM routee WHERE mfg_root = '{0}' and mfg_proc = '{1}'", SqlText(stmt.fetch("mfg_root")), SqlText(stmt.fetch("mfg_proc"))));
        if (first_time)
        {
          if (report == 2)
          {
            // Detail mode opens each job with a heading row marked "·", holding the work center
            // and its description, the job, customer, alloy, the diameter, PKG and HEAT values
            // from the route, and the ordered quantity.
            dt.Rows.Add("·",String.Format("DATA FOR: {0} {1}",stmt.fetch("workcenter"),stmt.fetch("descript")),
                          String.Format("{0}-{1}", MyConvert.Right(stmt.fetch("mfg_root"),4), stmt.fetch("mfg_proc")), 
                          MyConvert.MaxLength(jobe_stmt.fetch("cust_name"),15), jobe_stmt.fetch("alloy"), MyConvert.ToDouble(MyConvert.GetNumbers(route_stmt, "DIA")),MyConvert.GetText(route_stmt,"PKG"),MyConvert.GetText(route_stmt,"HEAT"),jobe_stmt.fetch("qty_order"));
          }
          first_time=false;
        }
        vals=new object[16];
        if (report == 2)
        {
          // stime and etime are HHMM integers, so the "00:00" format prints 730 as 07:30.
          vals[2]=String.Format("{0} {1}",stmt.dtfetch("sdate").ToString(FOX_DATE_STR),stmt.ifetch("stime").ToString("00:00"));
          vals[3]=String.Format("{0} {1}",stmt.dtfetch("edate").ToString(FOX_DATE_STR),stmt.ifetch("etime").ToString("00:00"));
        }
        double tmp_hrs=0;
        status=stmt.fetch("status");
        // A row with status A and the same start time as the previous A row is counted from that
        // row's end time instead, so that overlapping A rows are not counted twice.
        if (status.StartsWith("A") && last_stime==stmt.ifetch("stime"))
        {
          curr_stime=last_etime;
        }
        else
        {
          curr_stime=stmt.ifetch("stime");
        }
        // A start later than the end crosses midnight: for 2200 to 0200, CalcHrs(2400) -
        // CalcHrs(2200) gives 2 hours, the start becomes 0, and the line below adds 2 more, for 4.
        if (curr_stime>stmt.ifetch("etime"))
        {
          tmp_hrs += CalcHrs(2400) - CalcHrs(curr_stime);
          curr_stime = 0;
        }
        tmp_hrs += CalcHrs(stmt, "etime") - CalcHrs(curr_stime);
        if (status.StartsWith("A"))
        {
          last_stime=stmt.ifetch("stime");
          last_etime=stmt.ifetch("etime");
          run+=tmp_hrs;
        }
        if (report == 2)
        {
          vals[4]=tmp_hrs.ToString("#,##0.00");
          vals[5]=String.Format("{0}-{1}", stmt.fetch("status"), stmt.fetch("reason"));
          dt.Rows.Add(vals);
          vals=new object[16];
        }
        hrs+=tmp_hrs;
        // Statuses starting with S and the status D01 both count as setup, for hours, weight and
        // count alike; statuses starting with A count as running.
        setup=status.StartsWith("S")?(setup+tmp_hrs):setup;
        setup=(status=="D01")?(setup+tmp_hrs):setup;
        double tmp_w=stmt.dfetch("weight");
        weigh+=tmp_w;
        prod=status.StartsWith("A")?(prod+tmp_w):prod;
        rset=status.StartsWith("S")?(rset+tmp_w):rset;
        rset=(status=="D01")?(rset+tmp_w):rset;
        double tmp_c=stmt.dfetch("count");
        count+=tmp_c;
        acount=status.StartsWith("A")?(acount+tmp_c):acount;
        scount=status.StartsWith("S")?(scount+tmp_c):scount;
        scount=(status=="D01")?(scount+tmp_c):scount;
        // The group's identity (date, shift, diameter and lbs per hour) is taken from this row
        // before dbSkip moves stmt on, since after the skip the fetches read the next row.
        curr_stime=stmt.ifetch("stime");
        last_date=stmt.dtfetch("sdate");
        curr_shift=whatshift(curr_stime);
        diameter=MyConvert.ToDouble(MyConvert.GetNumbers(route_stmt, "DIA"));
        lbs_hr=route_stmt.dfetch("hrs_run");
        go=stmt.dbSkip();
        // A break happens on a change of date, shift, job or work center, and after the last
        // row, where the fetches give empty values, so the final group is closed too.
        if (!go || (last_date != stmt.dtfetch("sdate") || curr_shift != whatshift(stmt.ifetch("stime")) || curr_job != stmt.fetch("mfg_root")+stmt.fetch("mfg_proc") || curr_wc != stmt.fetch("workcenter")))
        {
          switch (report)
          {
            case 1:
              pg3a.Clear();
              pg3a.Add("workcenter",curr_wc);
              // The job key is split into the first 8 characters as mfg_root and the next 2 as
              // mfg_proc, so curr_job must be at least 10 characters long.
              pg3a.Add("mfg_root",curr_job.Substring(0,8));
              pg3a.Add("mfg_proc",curr_job.Substring(8,2));
              pg3a.Add("diameter",diameter);
              pg3a.Add("date",last_date);
              pg3a.Add("shift",curr_shift);
              pg3a.Add("hrs",hrs);
              pg3a.Add("run",run);
              pg3a.Add("setup",setup);
              pg3a.Add("tlbs",weigh);
              pg3a.Add("albs",prod);
              pg3a.Add("slbs",rset);
              pg3a.Add("tcount",count);
              pg3a.Add("acount",acount);
              pg3a.Add("scount",scount);
              pg3a.Add("lbs_per_hr",lbs_hr);
              pg3a.Add("wcshort",MyConvert.Right(curr_wc,4));
              string sql=pg3a.BuildInsert("INSERT INTO rpt3a");
              outt.DoSQL(sql);
              break;
            case 2:
              vals[0]="Date "+last_date.ToString(FOX_DATE_STR);
              vals[1]="Shift "+curr_shift;
              vals[2]="Total Hours="+hrs.ToString("#,##0.00");
              vals[3]="Running Time= "+run.ToString("#,##0.00");
              vals[4]="Total Lbs="+weigh.ToString("###,##0");
              vals[5]="Running Lbs="+prod.ToString("###,##0");
              dt.Rows.Add(vals);
              vals=new object[16];
              break;
          }

          // Group sums roll into the job totals and are then reset for the next group.
          total_hrs+=hrs;
          total_run+=run;
          total_setup+=setup;
          total_weigh+=weigh;
          total_prod+=prod;
          total_rset+=rset;
          total_count+=count;
          total_scount+=scount;
          total_acount+=acount;
          hrs=0;
          run=0;
          setup=0;
          weigh=0;
          prod=0;
          rset=0;
          count=0;
          acount=0;
          scount=0;
          
          // When the job or the work center changes, the next row gets a new heading row, and the
          // job totals roll into the work-center totals and are reset.
          if (curr_job != stmt.fetch("mfg_root")+stmt.fetch("mfg_proc") || curr_wc != stmt.fetch("workcenter"))
          {
            first_time=true;

            if (report == 2)
            {
              vals[0]="On M/O <"+MyConvert.Left(curr_job,6)+"-"+MyConvert.Right(curr_job,2)+">";
              vals[1]="Total Hours="+total_hrs.ToString("##,##0.00");
              vals[2]="Running Time="+total_run.ToString("##,##0.00");
              vals[3]="Total Lbs="+total_weigh.ToString("#,###,##0");
              vals[4]="Running Lbs="+total_prod.ToString("#,###,##0");
              dt.Rows.Add(vals);
              vals=new object[16];
              dt.Rows.Add(vals);
            }

            curr_job=stmt.fetch("mfg_root")+stmt.fetch("mfg_proc");

            mega_hrs+=total_hrs;
            mega_run+=total_run;
            total_hrs=0;
            total_run=0;
            total_setup=0;
            total_weigh=0;
            total_prod=0;
            total_rset=0;
            total_count=0;
            total_acount=0;
            total_scount=0;

            // Resets the overlap tracking so that an A row of the next job is never measured
            // against the previous job's end time.
            last_stime=999999;
            last_etime=999999;
            if (curr_wc != stmt.fetch("workcenter"))
            {

              if (report == 2)
              {
                vals[0]="Total Hours on Work Center <"+curr_wc+">="+mega_hrs.ToString("#,##0.00");
                vals[1]="Running Time="+mega_run.ToString("##,##0.00");
                dt.Rows.Add(vals);
                vals=new object[16];
                dt.Rows.Add(vals);
              }
              mega_hrs=0;
              mega_run=0;
              curr_wc=stmt.fetch("workcenter");
            }
          }
        }
      }
      if (report == 1)
      {
        // Second pass for report 1: the rows written to rpt3a come back ordered by work center,
        // date and shift, so each shift's rows, and then each date's rows, are adjacent.
        go=stmt.DoSQL("SELECT * FROM rpt3a ORDER BY workcenter, date, shift");
        curr_wc=stmt.fetch("workcenter");
        // next_print is the date plus work-center key, which closes date totals; curr_print3a adds
        // the shift, which closes shift totals; curr_date and curr_wc2 keep the closing date's
        // keys for machsumm.
        string next_print=stmt.dtfetch("date").ToString(FOX_DATE_STR)+curr_wc;
        curr_print3a=stmt.dtfetch("date").ToString(FOX_DATE_STR)+stmt.fetch("shift")+curr_wc;
        DateTime curr_date=stmt.dtfetch("date");
        string curr_wc2=stmt.fetch("workcenter");

        hrs=0;
        setup=0;
        run=0;
        prod=0;;
        rset=0;
        weigh=0;
        acount=0;
        scount=0;
        count=0;
        mega_hrs=0;
        double mega_setup=0;
        mega_run=0;
        mega_prod=0;
        double mega_rset=0;
        mega_weigh=0;
        double mega_acount=0;
        double mega_scount=0;
        double mega_count=0;
        double mega_stdrun=0;
        double shift_run_pct=0;
        double date_run_pct=0;
        double shift_eff=0;
        double date_eff=0;
        double stdrun=0;
        double pct=0;
        while (go)
        {
          lbs_hr=stmt.dfetch("lbs_per_hr");
          // A missing or zero lbs per hour is taken as 1, so that the divisions by it below never
          // divide by zero.
          if (lbs_hr<=0) lbs_hr=1;
          vals[0]=stmt.fetch("workcenter");
          vals[1]=stmt.fetch("mfg_root")+"-"+stmt.fetch("mfg_proc");
          vals[2]=stmt.dtfetch("date").ToString(FOX_DATE_STR);
          vals[3]=stmt.fetch("shift");
          vals[4]=stmt.fetch("hrs");
          vals[5]=stmt.fetch("setup");
          vals[6]=stmt.fetch("run");
          // Down time is hrs - setup - run, and the next value is run as a percent of the hours
          // that were not setup: hrs 8, setup 2 and run 4.5 give 4.5 / 6 * 100 = 75.0%.
          vals[7]=(stmt.dfetch("hrs")-stmt.dfetch("setup")-stmt.dfetch("run")).ToString("##,##0.00");
          pct=stmt.dfetch("hrs")-stmt.dfetch("setup");
          if (pct>0) pct=stmt.dfetch("run")/pct*100;
          vals[8]=pct.ToString("#,##0.0")+"%";
          vals[9]=stmt.fetch("albs");
          vals[10]=stmt.fetch("slbs");
          vals[11]=stmt.fetch("tlbs");
          vals[12]=stmt.fetch("acount");
          // Standard hours are total pounds over lbs per hour: 1200 lbs at 400 lbs per hour gives
          // 3.00, and with 4 run hours that makes an efficiency of 75.00%.
          vals[13]=(stmt.dfetch("tlbs")/lbs_hr).ToString("##,##0.00");
          // Efficiency is standard hours / run hours, as in the shift and date totals.
          pct=stmt.dfetch("run");
          if (pct>0) pct=(stmt.dfetch("tlbs")/lbs_hr)/pct*100;
          vals[14]=pct.ToString("##,##0.00")+"%";
          dt.Rows.Add(vals);
          vals=new object[16];
          
          hrs+=stmt.dfetch("hrs");
          setup+=stmt.dfetch("setup");
          run+=stmt.dfetch("run");
          prod+=stmt.dfetch("albs");
          rset+=stmt.dfetch("slbs");
          weigh+=stmt.dfetch("tlbs");
          acount+=stmt.dfetch("acount");
          scount+=stmt.dfetch("scount");
          count+=stmt.dfetch("tcount");
          stdrun+=stmt.dfetch("tlbs")/lbs_hr;
          
          go=stmt.dbSkip();
          // The shift key of the next row is compared with the current one; after the last row the
          // fetches give empty values, so the final shift and date are closed too.
          if (curr_print3a!=(stmt.dtfetch("date").ToString(FOX_DATE_STR)+stmt.fetch("shift")+stmt.fetch("workcenter")))
          {
            vals[0]="SHIFT TOTALS";
            vals[4]=hrs.ToString("#,##0.00");
            vals[5]=setup.ToString("#,##0.00");
            vals[6]=run.ToString("#,##0.00");
            vals[7]=(hrs-setup-run).ToString("#,##0.00");
            shift_run_pct=hrs-setup;
            if (shift_run_pct>0) shift_run_pct=run/shift_run_pct*100;
            vals[8]=shift_run_pct.ToString("##0.0")+"%";
           vals[9]=prod.ToString("#,###,##0");
           vals[10]=rset.ToString("#,###,##0");
           vals[11]=weigh.ToString("#,###,##0");
           vals[12]=acount.ToString("#,###,###,##0");
            vals[13]=stdrun.ToString("#,###,##0.00");
            shift_eff=0;
            if (run>0) shift_eff=stdrun/run*100;
            vals[14]=shift_eff.ToString("#,###,#0.00")+"%";
            dt.Rows.Add(vals);
            vals=new object[16];
        
            mega_hrs+=hrs;
            mega_setup+=setup;
            mega_run+=run;
            mega_prod+=prod;
            mega_rset+=rset;
            mega_weigh+=weigh;
            mega_acount+=acount;
            mega_scount+=scount;
            mega_count+=count;
            mega_stdrun+=stdrun;
            
            curr_print3a=stmt.dtfetch("date").ToString(FOX_DATE_STR)+stmt.fetch("shift")+stmt.fetch("workcenter");
            // The date totals close when the date or the work center of the next row differs from
            // next_print; the shift totals added to mega_* above already include the shift just
            // closed.
            if (next_print!=(stmt.dtfetch("date").ToString(FOX_DATE_STR)+stmt.fetch("workcenter")))
            {
              vals[0]="DATE TOTALS";
              vals[4]=mega_hrs.ToString("#,##0.00");
              vals[5]=mega_setup.ToString("#,##0.00");
              vals[6]=mega_run.ToString("#,##0.00");
              vals[7]=(mega_hrs-mega_setup-mega_run).ToString("#,##0.00");
              date_run_pct=mega_hrs-mega_setup;
              if (date_run_pct>0) date_run_pct=mega_run/date_run_pct*100;
              vals[8]=date_run_pct.ToString("##0.0")+"%";
              vals[9]=mega_prod.ToString("#,###,##0");
              vals[10]=mega_rset.ToString("#,###,##0");
              vals[11]=mega_weigh.ToString("#,###,##0");
              vals[12]=mega_acount.ToString("#,###,###,##0");
              vals[13]=mega_stdrun.ToString("#,###,##0.00");
              date_eff=0;
              if (mega_run>0) date_eff=mega_stdrun/mega_run*100;
              vals[14]=date_eff.ToString("###,##0.00")+"%";
              dt.Rows.Add(vals);
              vals=new object[16];

              if (condensed)
              {
                pg3a.Clear();
                pg3a.Add("workcenter",curr_wc2);
                pg3a.Add("date", curr_date);
                pg3a.Add("hrs",mega_hrs);
                pg3a.Add("run",mega_run);
                pg3a.Add("setup",mega_setup);
                pg3a.Add("tlbs",mega_weigh);
                pg3a.Add("albs",mega_prod);
                pg3a.Add("slbs",mega_rset);
                pg3a.Add("tcount",mega_count);
                pg3a.Add("acount",mega_acount);
                pg3a.Add("scount",mega_scount);
                pg3a.Add("stdrun",mega_stdrun);
                string sql = "";
                // A machsumm row for this work center and date is updated when the select finds
                // one and inserted otherwise, with the date written as yyyy-MM-dd in both the
                // lookup and the update's WHERE.
                if (outt.DoSQL(String.Format("SELECT date FROM machsumm WHERE workcenter = '{0}' and date = {{ '{1}'}}", SqlText(curr_wc2), curr_date.ToString("yyyy-MM-dd"))))
                {
                  sql=pg3a.BuildUpdate("UPDATE machsumm",String.Format("WHERE workcenter = '{0}' and date = {{ '{1}'}}", SqlText(curr_wc2), curr_date.ToString("yyyy-MM-dd")));
                }
                else
                {
                  sql=pg3a.BuildInsert("INSERT INTO machsumm");
                }
                outt.DoSQL(sql);
              }
              mega_hrs=0;
              mega_setup=0;
              mega_run=0;
              mega_prod=0;;
              mega_rset=0;
              mega_weigh=0;
              mega_acount=0;
              mega_scount=0;
              mega_count=0;
              mega_stdrun=0;
              next_print=stmt.dtfetch("date").ToString(FOX_DATE_STR)+stmt.fetch("workcenter");
              curr_date=stmt.dtfetch("date");
              curr_wc2=stmt.fetch("workcenter");
            }
            // vals is empty at this point, so this adds a blank row between work centers.
            if (curr_wc!=stmt.fetch("workcenter"))
            {
              dt.Rows.Add(vals);
            }
            curr_wc=stmt.fetch("workcenter");
            hrs=0;
            setup=0;
            run=0;
            prod=0;
            rset=0;
            weigh=0;
            acount=0;
            scount=0;
            count=0;
            stdrun=0;
          }
        }
      }
      // The three extra statements are closed; stmt is left open.
      jobe_stmt.Close();
      route_stmt.Close();
      outt.Close();
      return dt;
    }
  }
}
