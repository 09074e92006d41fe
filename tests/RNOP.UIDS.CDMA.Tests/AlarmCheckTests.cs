/*
 * Checks the AlarmCheck module end to end. Each test seeds sectors and alarm history in a freshly
 * created test database, runs a one-module flow over city 1 for one week, and reads that module's
 * result.
 */
using System.Data;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class AlarmCheckTests
    {
        /// <summary>
        /// cells is appended straight after the city in the object filter, so it must start with
        /// ';', as in ";CellOid=S1,S2". The only module run sits at index 0 of ExecutedModules.
        /// </summary>
        private static ResultUnit RunAlarmCheck(string cells)
        {
            ResultsCollection results = Program.Flow(new[] { "AlarmCheck" },
                new[] { "--ObjectFilter", "CityID=1" + cells, "--AnalysisTime", "StartDate=2010-06-01;EndDate=2010-06-07" });
            return results[results.ExecutedModules[0]];
        }

        [Fact]
        public void AlarmsOfTheCellsAndTheirSitesAreCountedAndACellWithoutAlarmsHasNone()
        {
            TestDatabase.Create();
            TestDatabase.Execute(
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts) values ('S1','一',1,'B1'),('S2','二',1,'B1'),('S3','三',1,'B2')",
                "insert into alm_info_history (oid, obj_cnname, vendor, city_id, severity, orig_severity, occur_time) values " +
                "('S1','一','HW',1,1,'紧急','2010-06-01 08:10:00'),('S1','一','HW',1,1,'紧急','2010-06-07 23:00:00')," +
                "('B1','基站','HW',1,2,'重要','2010-06-03 12:00:00'),('S3','三','HW',1,1,'紧急','2010-05-31 23:59:59')");

            // S1 and S2 both belong to site B1. S1's two alarms, on 06-01 and 06-07 23:00, are
            // both counted, so the end date includes its whole day. B1's one alarm is counted for
            // the site. S2 has no alarms of its own and gets no row.
            DataSetResultUnit found = (DataSetResultUnit)RunAlarmCheck(";CellOid=S1,S2");
            Assert.Equal("存在告警的小区明细：", found.ResultDescription);
            DataTable table = found.Content.Tables[0];
            Assert.Equal(new[] { "B1:1", "S1:2" }, table.Rows.Cast<DataRow>()
                .Select(r => r["oid"] + ":" + r["countoforig_severity"]).OrderBy(s => s));

            // S3's only alarm, at 2010-05-31 23:59:59, falls one second before the start date, so
            // nothing is found.
            Assert.Equal("不存在告警", RunAlarmCheck(";CellOid=S3").ResultDescription);
        }
    }
}
