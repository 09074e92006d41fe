/*
 * Drives the host's drop, connection, congestion and handoff report classes through a list of
 * words. The words are a report name, its constructor arguments, a method with its arguments, and
 * optionally further methods after --then. The constructor rebuilds the database and seeds three
 * sectors, S1 to S3, on three sites about 1 km apart, along with their second-day copies, three
 * neighbour rows and five alarms. Helper methods then add first-day hourly counters for cells or
 * sites, and each test compares chosen columns as colon-joined strings. Most expected values are
 * sums or ratios of those counters, traced beside the asserts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RNOP.UIDS.CDMA.Host;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// TCH掉话、拥塞、切换和连接报告：从call以构造参数建报告，再调用其方法（--then 在同一报告上接着调用）
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// The period covers both seeded days: counters sit on the first day, while sector copies
        /// and parameters sit on the second. S2's alarm falls after the period.
        /// </summary>
        private const string Time = "StartDate=2010-06-01;EndDate=2010-06-02";

        /// <summary>
        /// S1 and S3 share PN 10, and the neighbour rows chain S1.1 to S2.1 to S3.1, which the
        /// one-way check follows. The alarms in the period are one on S1, two on site B1 and one on
        /// S3.
        /// </summary>
        public ReportTests()
        {
            TestDatabase.Create();
            // 城市1华为V6：S1在B1站，S2在B2站，S3在B3站，间距约1km；S1的邻区S2、S3，S2的邻区S3（与S1同PN）
            TestDatabase.Execute(
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6)",
                "insert into necur_bts_c (oid, lc_name, city_id, related_bsc, longitude, latitude) values " +
                "('B1','天河站',1,'BSC1',113.30,23.10),('B2','体育中心站',1,'BSC1',113.31,23.10),('B3','石牌站',1,'BSC1',113.32,23.10)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bsc, related_bts, sector_no, vendor_id, version_id, pn, longitude, latitude) values " +
                "('S1','天河1',1,'BSC1','B1',1,1,6,10,113.30,23.10),('S2','体育中心1',1,'BSC1','B2',1,1,6,20,113.31,23.10),('S3','石牌1',1,'BSC1','B3',1,1,6,10,113.32,23.10)",
                "insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bsc, related_bts, vendor_id, version_id, pn, longitude, latitude) " +
                "select oid, '2010-06-02 00:00:00', lc_name, city_id, related_bsc, related_bts, vendor_id, version_id, pn, longitude, latitude from necur_sector_c",
                "insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, city_id, related_bsc, related_sector, related_sector_lcname, carr_freq, pn, adj_no, is_extnbr," +
                " tgt_oid, tgt_city_id, tgt_related_bsc, tgt_related_sector, tgt_related_sector_lcname, tgt_carr_freq, tgt_pn, tgt_vendor_id) values " +
                "('S1.1','2010-06-02 00:00:00',1,'BSC1','S1','天河1',283,10,1,0,'S2.1',1,'BSC1','S2','体育中心1',283,20,1)," +
                "('S1.1','2010-06-02 00:00:00',1,'BSC1','S1','天河1',283,10,2,0,'S3.1',1,'BSC1','S3','石牌1',283,10,1)," +
                "('S2.1','2010-06-02 00:00:00',1,'BSC1','S2','体育中心1',283,20,1,0,'S3.1',1,'BSC1','S3','石牌1',283,10,1)",
                "insert into alm_info (oid, obj_cnname, objlevel, city_id, orig_cause, occur_time, s_hour) values " +
                "('S1','天河1','扇区',1,'驻波比告警','2010-06-01 10:20:00',10),('B1','天河站','基站',1,'传输中断','2010-06-01 10:30:00',10)," +
                "('B1','天河站','基站',1,'传输中断','2010-06-01 11:30:00',11),('S3','石牌1','扇区',1,'驻波比告警','2010-06-01 10:20:00',10)," +
                "('S2','体育中心1','扇区',1,'驻波比告警','2010-06-05 10:20:00',10)");
        }

        // call <报告> <构造参数...> <方法> [参数...] [--then ...]
        private static object Call(params string[] words)
        {
            // The first word and the second word go to the host separately, and the remaining
            // words become the argument list. Splitting constructor arguments, method and --then
            // chains is left to the host.
            return Program.Call(words[0], words[1], words.Skip(2).ToArray());
        }

        // 每行为给定列的值，以":"连接
        private static string[] Rows(object table, params string[] columns)
        {
            // Columns are read by name, so a missing column throws. Every value is written through
            // Text.
            return ((DataTable)table).Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c => Text(r[c])))).ToArray();
        }

        private static string Text(object value)
        {
            // A DateTime becomes its two-digit hour, so start_time compares as 10 or 11. Other
            // values use the invariant culture, so decimals print with a dot, and DBNull prints as
            // an empty string.
            return value is DateTime ? ((DateTime)value).ToString("HH", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static DataTable[] Tables(object result)
        {
            // Flattens a result that is a sequence of DataTables, or a sequence of such sequences,
            // into one array. TOPN and the neighbour traffic results are read this way.
            return ((IEnumerable)result).Cast<object>().SelectMany(o => o is DataTable ? new[] { (DataTable)o } : ((IEnumerable)o).Cast<DataTable>()).ToArray();
        }

        // 华为V6小区小时计数器
        private static void CellCounters(string columns, string values)
        {
            // The column list and the values are spliced into the SQL text, so the values must
            // already be SQL literals, as Hour builds them.
            TestDatabase.Execute("insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, related_bsc, related_bts, start_time, s_hour, " + columns + ") values " + values);
        }

        private static string Hour(string cell, string bts, int hour, string counters)
        {
            // Fills oid, city 1, BSC1, site, first-day start time and s_hour from the hour, then
            // appends the counters. For example, S1, B1, 10 with "6,200,0.03" gives a row at hour
            // 10 with those three counters.
            return string.Format("('{0}',1,'BSC1','{1}','2010-06-01 {2}:00:00',{2},{3})", cell, bts, hour, counters);
        }

        // 掉话次数 TCH发起次数 掉话率：S1两个小时都过门限，S2掉话率不够，S3发起次数不够
        private static void DropCounters()
        {
            // S1 has 6 drops in 200 (3%) at 10h and 2 in 100 (2%) at 11h. S2 has 1 in 150, and S3
            // has 5 in 80.
            CellCounters("F0020, F0014, F0019", string.Join(",", Hour("S1", "B1", 10, "6,200,0.03"), Hour("S1", "B1", 11, "2,100,0.02"),
                Hour("S2", "B2", 10, "1,150,0.0067"), Hour("S3", "B3", 10, "5,80,0.0625")));
        }

        // 呼叫尝试 呼叫建立成功 试呼次数
        private static void ConnectionCounters()
        {
            // S1 has 200 attempts, 180 successes and 150 tries at 10h, and 100, 95 and 80 at 11h.
            // S2 has 300, 297 and 250, and S3 has 40, 30 and 30. Failure is
            // (attempts−successes)/attempts, which gives 10% for S1 at 10h.
            CellCounters("F0001, F0002, F0033", string.Join(",", Hour("S1", "B1", 10, "200,180,150"), Hour("S1", "B1", 11, "100,95,80"),
                Hour("S2", "B2", 10, "300,297,250"), Hour("S3", "B3", 10, "40,30,30")));
        }

        // 切换请求(软+硬) 成功 话务量(含/不含切换) 软切换请求 成功 软切换因子(话音) 软切换成功率 软切换因子 硬切换请求 成功
        private static void SwitchCounters()
        {
            // S1 at 10h has 120 requests and 100 successes, soft 100/90 and hard 20/10. At 11h it
            // has 60/55, soft 50/48 and hard 10/7. S2 has 80/78 with soft 80/78 and no hard
            // handoffs, and S3 has only 5 requests.
            CellCounters("F0012, F0013, F0015, F0016, F0009, F0010, F0035, F0041, F0106, F0007, F0008", string.Join(",",
                Hour("S1", "B1", 10, "120,100,8,6,100,90,1.3,90,1.4,20,10"), Hour("S1", "B1", 11, "60,55,5,4,50,48,1.2,96,1.3,10,7"),
                Hour("S2", "B2", 10, "80,78,6,5,80,78,1.1,97.5,1.2,0,0"), Hour("S3", "B3", 10, "5,3,1,1,5,3,1.0,60,1.0,0,0")));
        }

        // 基站：PP、PP(话音)、PP(数据)、CE,PP和WC、其(数据)、其(话音)、TCH拥塞次数、拥塞率、话务量
        private static void SiteCounters()
        {
            // Summed over B1's two hours: PP 12 (7 voice, 5 data), CE, PP and WC 40 (16 data, 24
            // voice), and TCH congestions 52, with traffic 25 and 20. B2 has no congestion and
            // traffic 12.5, and B3 has traffic 30.
            TestDatabase.Execute("insert into perf_bts_c_hw_v6_3 (oid, city_id, related_bsc, start_time, s_hour, F0116, F0040, F0096, F0113, F0093, F0037, F0046, F0047, F0066) values " +
                "('B1',1,'BSC1','2010-06-01 10:00:00',10, 10,6,4, 30,12,18, 40,2.5,25),('B1',1,'BSC1','2010-06-01 11:00:00',11, 2,1,1, 10,4,6, 12,1,20)," +
                "('B2',1,'BSC1','2010-06-01 10:00:00',10, 0,0,0, 0,0,0, 0,0,12.5),('B3',1,'BSC1','2010-06-01 10:00:00',10, 0,0,0, 1,0,1, 1,0.1,30)");
        }

        [Fact]
        public void TchDropReportGivesTheHourlyDropRateTheCellsOverTheThresholdsAndTheirAlarms()
        {
            DropCounters();

            // The thresholds are a 2% drop rate and 100 attempts per hour.
            object stat = Call("TchDropReport", Time, "CityID=1", "0.02", "100", "GetStatTable");
            // Each Call builds a fresh report, so the whole chain is repeated to reach
            // GetTopNBlock and then AlarmCount.
            object top = Call("TchDropReport", Time, "CityID=1", "0.02", "100", "GetStatTable", "--then", "GetTopNBlock", "5");
            object alarms = Call("TchDropReport", Time, "CityID=1", "0.02", "100", "GetStatTable", "--then", "GetTopNBlock", "5", "--then", "AlarmCount");

            // 10点：(6+1+5)/(200+150+80)=2.79%；11点2/100
            Assert.Equal(new[] { "10:12:430:2.79", "11:2:100:2" }, Rows(stat, "start_time", "MC0060400000020", "MC0060400000014", "tch掉话率"));
            // Only S1 has hours that meet both thresholds. Its two hours sum to 8 drops over 300
            // attempts, which is 2.67%.
            Assert.Equal(new[] { "S1:天河1:8:300:2.67" }, Rows(top, "oid", "lc_name", "MC0060400000020", "MC0060400000014", "tch掉话率"));
            // TOP小区S1及其基站B1的告警
            Assert.Equal(new[] { "2:B1:天河站:传输中断", "1:S1:天河1:驻波比告警" }, Rows(alarms, "出现次数", "对象标识", "对象名", "告警原因"));
        }

        [Fact]
        public void TchConReportGivesTheHourlySetupFailureRateTheCellsOverTheThresholdsAndTheFailureReasonsByVendor()
        {
            ConnectionCounters();
            // The reason counters hold two S1 carriers in one vendor's carrier table and one S3
            // carrier in the other's. They feed the reason tables of GetDropStat.
            TestDatabase.Execute(
                "insert into perf_carr_c_hw_v6_3 (oid, carr_id, related_sector, city_id, related_bsc, related_bts, start_time, s_hour, F8233, F8234) values " +
                "('C11',1,'S1',1,'BSC1','B1','2010-06-01 10:00:00',10,3,2),('C12',2,'S1',1,'BSC1','B1','2010-06-01 10:00:00',10,1,0)",
                "insert into perf_carr1x_c_tortavia_v3_3 (oid, carr_id, related_sector, city_id, related_bsc, related_bts, start_time, s_hour, F0807, F0808) values " +
                "('C31',1,'S3',1,'BSC1','B3','2010-06-01 10:00:00',10,4,6)");
            // The thresholds are 5% and 100, and they are repeated as the arguments of
            // GetStatTable.
            string[] report = { "TchConReport", Time, "CityID=1", "0.05", "100", "GetStatTable", "0.05", "100" };

            object stat = Call(report);
            object top = Call(report.Concat(new[] { "--then", "GetTopNBlock", "5" }).ToArray());
            DataTable[] reasons = (DataTable[])Call(report.Concat(new[] { "--then", "GetDropStat" }).ToArray());

            // 呼叫建立失败率 = (尝试-成功)/尝试：10点 (540-507)/540
            Assert.Equal(new[] { "10:540:507:6.11", "11:100:95:5" }, Rows(stat, "start_time", "MC0060400000001", "MC0060400000002", "呼叫建立失败率"));
            // Only S1 at 10h passes, with 10% failure and 150 tries. Its 11h is at 5% but has only
            // 80 tries, S2 is at 1%, and S3 has only 30 tries.
            Assert.Equal(new[] { "S1:200:180:10" }, Rows(top, "oid", "MC0060400000001", "MC0060400000002", "呼叫建立失败率"));
            // There is one reason table per vendor, named after it, in this order.
            Assert.Equal(new[] { "中兴", "华为" }, reasons.Select(t => t.TableName).ToArray());
            // The first table sums S3's carrier counters, giving 4 and 6.
            Assert.Equal(new[] { "普通呼叫外部中断:4", "普通呼叫拥塞:6" }, Rows(reasons[0], "Name", "Value").Take(2).ToArray());
            // The second table sums S1's two carriers: 3+1=4 and 2+0=2. The first name is compared
            // with its trailing space.
            Assert.Equal(new[] { "A1接口失败次数-CS :4", "分配呼叫资源失败次数-CS:2" }, Rows(reasons[1], "Name", "Value").Take(2).ToArray());
        }

        [Fact]
        public void TchBlockReportSharesTheCongestionsOfTheCellsSiteAndComparesItsTrafficWithTheNeighbourSites()
        {
            SiteCounters();

            // Takes the first table of the site-level statistics for B1, the site of S1.
            DataTable site = ((DataTable[])Call("TchBlockReport", Time, "S1", "GetBtsBlockStat", "[]"))[0];
            // The first table compares the neighbour sites, and the second lists the own site's
            // hourly traffic.
            DataTable[] traffic = Tables(Call("TchBlockReport", Time, "S1", "GeConnectNum", "-"));

            // 比例的分母：PP 12 + CE,PP和WC 40 + TCH拥塞 52
            Assert.Equal(new[] { "PP拥塞次数:12:11.5385%", "PP拥塞次数(话音):7:6.7308%", "PP拥塞次数(数据):5:4.8077%", "CE,PP和WC导致拥塞次数:40:38.4615%",
                "CE,PP和WC导致拥塞次数(数据):16:15.3846%", "CE,PP和WC导致拥塞次数(话音):24:23.0769%", "TCH拥塞次数:52:50%" }, Rows(site, "原因", "次数", "百分比"));
            // 邻区S2、S3所在的站按距离，本站话务量25+20
            Assert.Equal(new[] { "体育中心站:12.5:1.0239:45:32.5", "石牌站:30:2.0479:45:15" },
                Rows(traffic[0], "lc_name", "MC0060300000066", "与本站距离(Km)", "本站话务量", "差值(本站-邻站)"));
            // B1's hourly values 25 and 20 sum to the own-site traffic of 45, which gives
            // differences of 45−12.5=32.5 and 45−30=15.
            Assert.Equal(new[] { "B1:25", "B1:20" }, Rows(traffic[1], "oid", "TCH话务量(含切换)"));
        }

        [Fact]
        public void SwitchInFlowCountsTheAlarmsOfTheCellAndOfItsSite()
        {
            // The count covers S1's own alarm once and site B1's alarm twice. S3's alarm and S2's
            // out-of-period alarm are not counted.
            Assert.Equal(new[] { "2:B1:传输中断", "1:S1:驻波比告警" }, Rows(Call("SwitchInFlow", Time, "S1", "AlarmCount"), "出现次数", "对象标识", "告警原因"));
        }

        [Fact]
        public void TchBlockFlowListsTheSiteCongestionsTheWalshCodeCongestionsOfTheCellAndTheNeighbourSites()
        {
            SiteCounters();
            // S1's cell counters for 10h and 11h: CE, PP and WC 20 and 6, PP 8 and 2, each with
            // voice and data splits.
            CellCounters("F0108, F0111, F0037, F0040, F0088, F0091", string.Join(",", Hour("S1", "B1", 10, "20,8,12,5,8,3"), Hour("S1", "B1", 11, "6,2,4,1,2,1")));

            // The flow takes the cell first and the period second, the reverse of the report
            // constructors.
            object site = Call("TchBlockFlow", "S1", Time, "TchBlock");
            // The WC congestions come out as 20−8=12 at 10h and 6−2=4 at 11h.
            object cell = Call("TchBlockFlow", "S1", Time, "TchWashBlock");
            DataTable[] neighbours = Tables(Call("TchBlockFlow", "S1", Time, "TrafficImBlance"));

            // B1's hourly site values: F0047 gives 2.5 and 1, and F0046 gives 40 and 12.
            Assert.Equal(new[] { "B1:10:2.5:40", "B1:11:1:12" }, Rows(site, "oid", "start_time", "MC0060300000047", "MC0060300000046"));
            // WC导致的拥塞 = CE,PP和WC - PP
            Assert.Equal(new[] { "10:20:8:12", "11:6:2:4" }, Rows(cell, "start_time", "MC0060400000108", "MC0060400000111", "WC导致拥塞次数"));
            // The differences use B1's total traffic of 45: 32.5 against B2 and 15 against B3.
            Assert.Equal(new[] { "体育中心站:32.5", "石牌站:15" }, Rows(neighbours[0], "lc_name", "差值(本站-邻站)"));
        }

        [Fact]
        public void TheNeighbourSitesAreListedWhenTheCellsSiteHasNoTraffic()
        {
            // B1的话务量为空：本站话务量和差值为空
            TestDatabase.Execute("insert into perf_bts_c_hw_v6_3 (oid, city_id, related_bsc, start_time, s_hour, F0066) values " +
                "('B1',1,'BSC1','2010-06-01 10:00:00',10,null),('B2',1,'BSC1','2010-06-01 10:00:00',10,12.5)");

            // B1's traffic is null, so the own-site traffic and the difference are DBNull and
            // print empty. B3 has no counter row in this test, so only B2 is listed.
            Assert.Equal(new[] { "体育中心站::" }, Rows(Tables(Call("TchBlockFlow", "S1", Time, "TrafficImBlance"))[0], "lc_name", "本站话务量", "差值(本站-邻站)"));
            // The report's GeConnectNum must give the same first table as the flow.
            Assert.Equal(new[] { "体育中心站::" }, Rows(Tables(Call("TchBlockReport", Time, "S1", "GeConnectNum", "-"))[0], "lc_name", "本站话务量", "差值(本站-邻站)"));
        }

        [Fact]
        public void TchSwitchReportSumsTheSwitchCountersRanksTheCellsByFailuresAndChecksTheirParameters()
        {
            SwitchCounters();
            // The sector rows give S1 a load threshold of 80 and S2 95 on the second day, and the
            // update sets range 0–90 with advice 80 for that parameter.
            TestDatabase.Execute(
                "insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, city_id, load_threshold) values ('S1','2010-06-02 00:00:00',1,80),('S2','2010-06-02 00:00:00',1,95)",
                "update plat_para_attrdef set health_min='0', health_max='90', advice_value='80' where para_id='MP0260401600028'");
            // An hour counts only with at least 10 requests, so S3's 5 requests are left out.
            string[] report = { "TchSwitchReport", Time, "CityID=1", "10" };

            // The sums come from S1's two hours and S2's hour. Requests are 120+60+80=260 and
            // successes 100+55+78=233. Hard requests are 20+10=30 and hard successes 10+7=17.
            DataTable sums = (DataTable)Call(report.Concat(new[] { "SwitchTableReport" }).ToArray());
            // Top 5 is asked for both soft and hard failures; the result holds the soft table
            // first and the hard table second.
            DataTable[] top = Tables(Call(report.Concat(new[] { "TOPN", "-", "5", "-", "5" }).ToArray()));
            // ParaValueCheck looks at the top cells. S1's 80 is in range and equals the advice, so
            // only S2's 95 is reported.
            object paras = Call(report.Concat(new[] { "TOPN", "-", "5", "-", "5", "--then", "ParaValueCheck" }).ToArray());

            // 请求次数不到10的S3不计
            Assert.Equal(new[] { "切换请求次数(软+硬):260", "切换成功次数(软+硬):233", "切换请求次数(硬切换):30", "切换成功次数(硬切换):17" },
                Rows(sums, "Name", "Value").Where(r => r.StartsWith("切换")).Where(r => !r.Contains("软切换")).ToArray());
            // Soft failures: S1 has (100−90)+(50−48)=12, and S2 has 80−78=2.
            Assert.Equal(new[] { "S1:12", "S2:2" }, Rows(top[0], "oid", "软切换失败次数"));
            // Hard failures: S1 has (20−10)+(10−7)=13. S2 has none, so it is not ranked.
            Assert.Equal(new[] { "S1:13" }, Rows(top[1], "oid", "硬切换失败次数"));
            Assert.Equal(new[] { "S2:负荷门限:95:0-90:80" }, Rows(paras, "OID", "参数名", "当前值", "取值范围", "建议值"));
        }

        [Fact]
        public void TchSwitchFlowGivesTheSwitchRatesOfTheCellAndItsOneWayNeighbours()
        {
            SwitchCounters();

            object hours = Call("TchSwitchFlow", Time, "S1", "HardSoftSwitch");
            object oneWay = Call("TchSwitchFlow", Time, "S1", "OneWayReport");

            // The hard success rate is 10/20=50% at 10h and 7/10=70% at 11h. Soft failures are 10
            // and 2, and hard failures are 10 and 3.
            Assert.Equal(new[] { "10:50:10:10", "11:70:2:3" }, Rows(hours, "start_time", "硬切换成功率(%)", "软切换失败次数", "硬切换失败次数"));
            // S1的邻区S2的邻区S3与S1同PN
            Assert.Equal(new[] { "S1.1:S2.1:S3.1:10" }, Rows(oneWay, "oid", "oid1", "oid2", "pn2"));
        }

        [Fact]
        public void AnHourCountsForTheTopCellsOnlyWhenItMeetsBothThresholds()
        {
            DropCounters();
            ConnectionCounters();

            // 掉话率和发起次数都不低于门限的小时：S1两个小时正好在门限上；S3掉话率高但发起次数不够
            Assert.Equal(new[] { "S1:8:300" }, Rows(Call("TchDropReport", Time, "CityID=1", "0.02", "100", "GetStatTable", "--then", "GetTopNBlock", "5"),
                "oid", "MC0060400000020", "MC0060400000014"));
            // 门限降到80次：S3（6.25%）排在S1之前，TOP1只有S3；S2的0.67%不够
            Assert.Equal(new[] { "S3:6.25" }, Rows(Call("TchDropReport", Time, "CityID=1", "0.02", "80", "GetStatTable", "--then", "GetTopNBlock", "1"),
                "oid", "tch掉话率"));
            // With a threshold of 80 attempts, S3's 5/80=6.25% ranks before S1's 8/300=2.67%. S2's
            // 0.67% stays under 2%.
            Assert.Equal(new[] { "S3:6.25", "S1:2.67" }, Rows(Call("TchDropReport", Time, "CityID=1", "0.02", "80", "GetStatTable", "--then", "GetTopNBlock", "5"),
                "oid", "tch掉话率"));
            // 连接：失败率(尝试-成功)/尝试=5%的S1 11点正好在门限上，但试呼次数80不够100；门限30次时S1两个小时(25/300)和S3的25%都在内
            Assert.Equal(new[] { "S1:200:180" }, Rows(Call("TchConReport", Time, "CityID=1", "0.05", "100", "GetStatTable", "0.05", "100", "--then", "GetTopNBlock", "5"),
                "oid", "MC0060400000001", "MC0060400000002"));
            // With 30 tries, S1 gives (300−275)/300=8.33% and S3 gives (40−30)/40=25%. S2's 1%
            // misses the 5% threshold.
            Assert.Equal(new[] { "S3:25", "S1:8.33" }, Rows(Call("TchConReport", Time, "CityID=1", "0.05", "30", "GetStatTable", "0.05", "30", "--then", "GetTopNBlock", "5"),
                "oid", "呼叫建立失败率"));
        }

        [Fact]
        public void TheSwitchReportCountsTheHoursWithEnoughRequestsAndRanksOnlyTheCellsWithFailures()
        {
            SwitchCounters();

            // 请求次数不少于60：S1 10点和11点、S2；S2的硬切换没有失败，不排
            DataTable[] top = Tables(Call("TchSwitchReport", Time, "CityID=1", "60", "TOPN", "-", "5", "-", "5"));
            // At least 60 requests keeps S1 at 10h (120), S1 at 11h (60, exactly on the limit) and
            // S2 (80).
            Assert.Equal(new[] { "S1:12", "S2:2" }, Rows(top[0], "oid", "软切换失败次数"));
            Assert.Equal(new[] { "S1:13" }, Rows(top[1], "oid", "硬切换失败次数"));
            // 不少于100：只有S1 10点；TOP1
            top = Tables(Call("TchSwitchReport", Time, "CityID=1", "100", "TOPN", "-", "1", "-", "1"));
            // Only S1 at 10h remains, with soft failures 100−90=10 and hard failures 20−10=10.
            Assert.Equal(new[] { "S1:10" }, Rows(top[0], "oid", "软切换失败次数"));
            Assert.Equal(new[] { "S1:10" }, Rows(top[1], "oid", "硬切换失败次数"));
            // 不少于1：S3的2次软切换失败也在内
            top = Tables(Call("TchSwitchReport", Time, "CityID=1", "1", "TOPN", "-", "5", "-", "5"));
            // S3's 5 requests now count, adding 5−3=2 soft failures. The rows are sorted because
            // S2 and S3 tie.
            Assert.Equal(new[] { "S1:12", "S2:2", "S3:2" }, Rows(top[0], "oid", "软切换失败次数").OrderBy(r => r).ToArray());
            // 没有小时够1000次：没有切换表
            Assert.Null(Call("TchSwitchReport", Time, "CityID=1", "1000", "SwitchTableReport"));
        }

        /// <summary>
        /// Only second-day parameter rows are judged. Carrier parameters are reported under the
        /// sector named in related_sector.
        /// </summary>
        [Fact]
        public void AParameterIsReportedOutsideItsHealthRangeOrOffItsAdviceOnTheLastDay()
        {
            // 负荷门限0-90，建议80；干扰门限-10到0，没有建议；切换门限没有范围；华为载频的连接指示间隔1-8（按所属小区）
            TestDatabase.Execute(
                "update plat_para_attrdef set health_min='0', health_max='90', advice_value='80' where para_id='MP0260401600028'",
                "update plat_para_attrdef set health_min='-10', health_max='0' where para_id='MP0260401400013'",
                "update plat_para_attrdef set health_min='1', health_max='8' where para_id='MP0160500500009'",
                "insert into para_sector_1x_c_tortavia_v6 (oid, time_stamp, city_id, load_threshold, interfere_thr, handover_thresh_ec_i) values " +
                "('S1','2010-06-02 00:00:00',1,80,-5,-30),('S2','2010-06-02 00:00:00',1,85,-12,-30),('S3','2010-06-02 00:00:00',1,95,0,-30),('S1','2010-06-01 00:00:00',1,99,-99,-30)",
                "insert into para_carr_1x_c_hw_v6 (oid, time_stamp, city_id, related_sector, carr_id, p_con_interval) values " +
                "('C11','2010-06-02 00:00:00',1,'S1',1,4),('C12','2010-06-02 00:00:00',1,'S1',2,9),('C21','2010-06-02 00:00:00',1,'S2',1,1)");

            // Runs the flow's parameter check once per cell and joins the rows in cell order S1,
            // S2, S3.
            string[] rows = new[] { "S1", "S2", "S3" }.SelectMany(cell => Rows(Call("TchSwitchFlow", Time, cell, "ParaValueCheck"), "OID", "参数名", "当前值")).ToArray();

            // S1：在范围内且等于建议值，不报；06-01的值不看；第二个载频9超出1-8
            // S2：85在范围内但不是建议值80；-12低于-10。S3：95超出范围；0在边界上
            Assert.Equal(new[] { "S1:有效的连接指示间隔:9", "S2:负荷门限:85", "S2:干扰门限:-12", "S3:负荷门限:95" }, rows);
        }

        [Fact]
        public void TheDropReasonsAreLabelledByTheVendorOfTheirTableAndTheirTopNLeavesOutCellsWithoutDrops()
        {
            DropCounters();
            // One vendor's table sums F8608 as 3+1+2=6 and F8609 as 0+0+1=1. The other vendor's
            // table holds S3's 3 and 0.
            TestDatabase.Execute(
                "insert into perf_carr_c_hw_v6_3 (oid, carr_id, related_sector, city_id, related_bsc, related_bts, start_time, s_hour, F8608, F8609) values " +
                "('C11',1,'S1',1,'BSC1','B1','2010-06-01 10:00:00',10,3,0),('C12',2,'S1',1,'BSC1','B1','2010-06-01 10:00:00',10,1,0),('C21',1,'S2',1,'BSC1','B2','2010-06-01 10:00:00',10,2,1)",
                "insert into perf_carr1x_c_tortavia_v3_3 (oid, carr_id, related_sector, city_id, related_bsc, related_bts, start_time, s_hour, F2606, F2607) values " +
                "('C31',1,'S3',1,'BSC1','B3','2010-06-01 10:00:00',10,3,0)");
            // The word list ends with --then, so each call only appends the method and its
            // arguments.
            string[] report = { "TchDropReport", Time, "CityID=1", "0.02", "100", "GetStatTable", "--then" };

            DataTable[] sums = (DataTable[])Call(report.Concat(new[] { "GetDropStat" }).ToArray());
            // The result holds one table per reason, with the top cells of that reason. For the
            // Erasure reason, S1's carriers total 3+1=4, which beats S2's 2. Only S2 has a
            // reverse-frame drop.
            List<DataTable> top = ((IEnumerable<DataTable>)Call(report.Concat(new[] { "GetDropRTopN", "1" }).ToArray())).ToList();

            Assert.Equal(new[] { "中兴", "华为" }, sums.Select(t => t.TableName).ToArray());
            // The system and radio drop values, 3 and 0, come from S3's carrier.
            Assert.Equal(new[] { "系统掉话:3", "无线掉话:0" }, Rows(sums[0], "Name", "Value"));
            Assert.Equal(new[] { "掉话次数(Erasure帧多)-CS-IS95:6", "掉话次数(收不到反向帧)-CS-IS95:1" }, Rows(sums[1], "Name", "Value").Take(2).ToArray());
            // 每个原因的TOP1小区，次数为0或没有的原因没有小区
            Assert.Equal(new[] { "中兴:系统掉话:S3:3", "中兴:无线掉话:", "华为:掉话次数(Erasure帧多)-CS-IS95:S1:4", "华为:掉话次数(收不到反向帧)-CS-IS95:S2:1" },
                top.Take(4).Select(t => t.TableName + ":" + t.Columns[0].Caption + ":" + string.Join(",", Rows(t, "oid", t.Columns[0].ColumnName))).ToArray());
            // The reasons after the first four have no cell with drops, so their tables are empty.
            Assert.All(top.Skip(4), t => Assert.Empty(t.Rows));
        }

        [Fact]
        public void TheCarrierDropsAndSetupFailuresAreSummedByTheFrequencyOfEachCarrier()
        {
            // BSC1华为：载频1为283，载频2为201
            TestDatabase.Execute(
                "insert into necur_bsc_c (oid, lc_name, city_id, vendor_id, version_id) values ('BSC1','天河BSC',1,1,6)",
                "insert into cfg_carrfreq_define (vendor_id, version_id, carr_id, carr_freq, sys_type) values (1,6,1,283,0),(1,6,2,201,0)",
                "insert into perf_carr_c_hw_v6_3 (oid, carr_id, related_sector, city_id, related_bsc, related_bts, start_time, s_hour, F0026, F0001, F0002) values " +
                "('C11',1,'S1',1,'BSC1','B1','2010-06-01 10:00:00',10,3,50,40),('C12',2,'S1',1,'BSC1','B1','2010-06-01 10:00:00',10,1,20,19),('C21',1,'S2',1,'BSC1','B2','2010-06-01 10:00:00',10,2,30,28)");

            // The frequency definition maps carrier 1 to 283 and carrier 2 to 201. Drops are 3+2=5
            // on 283 and 1 on 201. The rows are sorted because their order is not asserted.
            Assert.Equal(new[] { "201:1", "283:5" },
                Rows(Call("TchDropReport", Time, "CityID=1", "0.02", "100", "GetCarrStatTable"), "carr_freq", "TCH掉话次数_语音").OrderBy(r => r).ToArray());
            // Connection failures are F0001−F0002 per carrier: (50−40)+(30−28)=12 on 283 and
            // 20−19=1 on 201.
            Assert.Equal(new[] { "201:1", "283:12" },
                Rows(Call("TchConReport", Time, "CityID=1", "0.05", "100", "GetStatTable", "0.05", "100", "--then", "GetCarrStatTable"), "carr_freq", "连接失败次数").OrderBy(r => r).ToArray());
        }

        [Fact]
        public void TheBlockStatisticsShareEachCauseAmongTheCongestionsAndGiveNoShareWithoutCongestion()
        {
            SiteCounters();
            // S1 has counters at 10h only, with CE, PP and WC 20 and PP 8, which gives the
            // denominator 28. S2's counters are all zero.
            CellCounters("F0108, F0111, F0037, F0040, F0088, F0091", string.Join(",", Hour("S1", "B1", 10, "20,8,12,5,8,3"), Hour("S2", "B2", 10, "0,0,0,0,0,0")));

            // 小区：分母为PP 8 + CE,PP和WC 20
            Assert.Equal(new[] { "PP拥塞次数:8:28.5714%", "PP拥塞次数(话音):5:17.8571%", "PP拥塞次数(数据):3:10.7143%", "CE,PP和WC导致拥塞次数:20:71.4286%",
                "CE,PP和WC导致拥塞次数(数据):8:28.5714%", "CE,PP和WC导致拥塞次数(话音):12:42.8571%" },
                Rows(((DataTable[])Call("TchBlockReport", Time, "S1", "GetSectorBlockStat", "[]"))[0], "原因", "次数", "百分比"));
            // 没有拥塞的小区和站：都是0.00%
            Assert.All(Rows(((DataTable[])Call("TchBlockReport", Time, "S2", "GetSectorBlockStat", "[]"))[0], "百分比"), p => Assert.Equal("0.00%", p));
            // B2's site counters are all zero as well, so every share prints 0.00%.
            Assert.All(Rows(((DataTable[])Call("TchBlockReport", Time, "S2", "GetBtsBlockStat", "[]"))[0], "百分比"), p => Assert.Equal("0.00%", p));
        }
    }
}
