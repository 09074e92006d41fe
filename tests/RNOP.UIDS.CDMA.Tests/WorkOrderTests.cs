/*
 * Exercises the work-order, blind-point, problem-sector, file, hot-point type and platform
 * services through Program.Call, which takes a service name, a method name and string arguments; a
 * "--then" argument applies a further member to the returned value. Create rebuilds the database
 * with two cities before each test adds its own rows. The helpers wrap complaint intake with the
 * shared column spec, turn conditions into a brace list and format result columns for comparison.
 * Order numbers combine the city abbreviation, the current yyyyMMdd and a per-city sequence, so
 * expected numbers are built from Today.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 工单（IWorkOrder：投诉工单、派发工单、接口服务）、盲点（IBlind）、问题小区（IProblemSector）、工单文件（ISCWorkFileMgr）、
    /// 热点类型，以及系统服务：网元（INetworkElements、ICellData、ITablesManager）、平台状态、指标分类、频点
    /// </summary>
    public class WorkOrderTests
    {
        /// <summary>
        /// 投诉工单601的输入字段：编码的字段之外按db_field_name入库
        /// </summary>
        private const string Columns = "ServiceInputColumns={FieldName=src_main_sn;DbFieldName=src_main_sn;DataType=1}," +
            "{FieldName=first_recept_time;DbFieldName=first_recept_time;DataType=4},{FieldName=reponse_duration;DbFieldName=reponse_duration;DataType=2}," +
            "{FieldName=complaint_desc;DbFieldName=complaint_desc;DataType=1}";

        /// <summary>
        /// Read once when the class is first used. Expected order numbers and file folders embed
        /// this stamp.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyyMMdd");

        /// <summary>
        /// 地市1杭州（HZ）、2宁波（NB），两个测试中相同（工单的地市表只读一次）
        /// </summary>
        private static void Create(params string[] statements)
        {
            // The statements run after the two cities exist, so fixtures can refer to them.
            TestDatabase.Create();
            TestDatabase.Execute("insert into cfg_city (city_id, city_name, province_id, ab_name) values (1,'杭州',33,'HZ'),(2,'宁波',33,'NB')");
            TestDatabase.Execute(statements);
        }

        private static object Call(string service, string method, params string[] args)
        {
            // Exceptions from the called method reach the tests wrapped in
            // TargetInvocationException, which the assertions unwrap through InnerException.
            return Program.Call(service, method, args);
        }

        private static IDictionary<string, object> Complaint(string content)
        {
            // The content is wrapped in braces after ServiceID=601 and followed by the Columns
            // spec. "--then ServiceContent" returns the reply dictionary with return_code,
            // rnop_main_sn and is_repeat_recept.
            return (IDictionary<string, object>)Call("IWorkOrder", "AddNewComplaintOrder", "ServiceID=601;ServiceContent={" + content + "};" + Columns, "--then", "ServiceContent");
        }

        private static DataTable Orders(string method, params string[] conditions)
        {
            // Each condition is wrapped in braces and the conditions are joined by commas, giving
            // "{column=...},{column=...}". All conditions must hold, as the combined queries in
            // the last test show.
            return (DataTable)Call("IWorkOrder", method, string.Join(",", conditions.Select(c => "{" + c + "}")));
        }

        private static string[] Column(DataTable table, string name)
        {
            // Dates are cut to the minute, so expected strings need no seconds. Convert.ToString
            // turns a DBNull cell into "", which is how unset columns are asserted.
            return table.Rows.Cast<DataRow>().Select(r => r[name] is DateTime ? ((DateTime)r[name]).ToString("yyyy-MM-dd HH:mm") : Convert.ToString(r[name])).ToArray();
        }

        private static ActionResult Result(object value)
        {
            return (ActionResult)value;
        }

        [Fact]
        public void ComplaintOrdersAreReceivedOnceQueriedSuspendedAndCountedByDay()
        {
            Create();
            // The first order of each city gets sequence 1, so the HZ and NB numbers both end in
            // "-1".
            IDictionary<string, object> hz = Complaint("src_main_sn=ZJ1;belonged_city=HZ;first_recept_time=2010-06-01 08:00:00;reponse_duration=24;urgent_flag=3;service_option=108;complaint_category=1339;complaint_desc=室内信号弱");
            IDictionary<string, object> nb = Complaint("src_main_sn=ZJ2;belonged_city=NB;first_recept_time=2010-06-02 09:30:00;reponse_duration=48;urgent_flag=1;service_option=1;complaint_category=50;complaint_desc=掉话");
            Assert.Equal(new object[] { 0, "ZJ1", "HZ-" + Today + "-1", "杭州", "NO" }, new[] { "return_code", "src_main_sn", "rnop_main_sn", "belonged_city", "is_repeat_recept" }.Select(k => hz[k]));
            Assert.Equal("NB-" + Today + "-1", nb["rnop_main_sn"]);
            // Resending source number ZJ1 returns the existing order number with YES and stores no
            // second row; the city 1 query below finds only ZJ1.
            IDictionary<string, object> again = Complaint("src_main_sn=ZJ1;belonged_city=HZ;first_recept_time=2010-06-01 08:00:00;reponse_duration=24");
            Assert.Equal(new object[] { "HZ-" + Today + "-1", "YES" }, new[] { "rnop_main_sn", "is_repeat_recept" }.Select(k => again[k]));
            // WZ is not a city in cfg_city, so the reply carries error code 55 and the error text
            // names that city.
            string error = (string)Call("IWorkOrder", "AddNewComplaintOrder", "ServiceID=601;ServiceContent={src_main_sn=ZJ3;belonged_city=WZ;first_recept_time=2010-06-01;reponse_duration=1};" + Columns, "--then", "ConvertToXML");
            Assert.Contains("<error_code>55</error_code>", error);
            Assert.Contains("温州", error);

            DataTable orders = Orders("GetOrigOrderInfo", "column=city_id;op=EqualTo;value=1");
            Assert.Equal(new[] { "ZJ1" }, Column(orders, "src_main_sn"));
            // Codes are stored converted: urgent flag 3 reads as the urgent label, service 108
            // becomes 2 and category 1339 becomes 103. latest_reponse_time is the receipt time
            // plus reponse_duration hours, so 08:00 plus 24 gives 08:00 the next day. Process
            // status starts at 1.
            Assert.Equal(new[] { "紧急", "2", "103", "室内信号弱", "2010-06-02 08:00", "1" },
                new[] { "urgent_flag", "service_option", "complaint_category", "complaint_desc", "latest_reponse_time", "cur_process_status" }.Select(c => Column(orders, c)[0]));

            // Service 603 with approve_suspend_result=YES sets suspend status 3 on the NB order
            // and stores the permitted start and stop times.
            IDictionary<string, object> approved = (IDictionary<string, object>)Call("IWorkOrder", "UpdateOrder", "603",
                "ServiceID=603;ServiceContent={rnop_main_sn=NB-" + Today + "-1;approve_suspend_result=YES;permit_start_time=2010-06-05;permit_stop_time=2010-06-10};ServiceInputColumns=[]",
                "--then", "ServiceContent");
            Assert.Equal(0, approved["return_code"]);
            orders = Orders("GetOrigOrderInfo", "column=city_id;op=EqualTo;value=2");
            Assert.Equal(new[] { "3", "2010-06-05 00:00", "2010-06-10 00:00" }, new[] { "cur_suspend_status", "permit_start_time", "permit_stop_time" }.Select(c => Column(orders, c)[0]));

            DateTime today = DateTime.Today;
            string[] days = { today.AddDays(-1).ToString("yyyy-MM-dd"), today.AddDays(1).ToString("yyyy-MM-dd") };
            // Days are counted from when the order was stored, not from its receipt time.
            // Yesterday has 0 and today has 1, even though first_recept_time is much earlier and
            // ZJ1 was sent twice.
            IDictionary<DateTime, int> states = (IDictionary<DateTime, int>)Call("IWorkOrder", "GetComplaintDaysOfState", "1", days[0], days[1]);
            Assert.Equal(new[] { 0, 1 }, new[] { today.AddDays(-1), today }.Select(d => states[d]));
            Assert.True((bool)Call("IWorkOrder", "UpdateComplaintOrder", "HZ-" + Today + "-1", "cur_process_status=2;solve_person=赵六"));
            Assert.False((bool)Call("IWorkOrder", "UpdateComplaintOrder", "HZ-19990101-1", "cur_process_status=2"));
            states = (IDictionary<DateTime, int>)Call("IWorkOrder", "GetComplaintDaysOfState", "1", days[0], days[1]);
            // After process status 2 is set, the entry for today reads 2.
            Assert.Equal(2, states[today]);
        }

        [Fact]
        public void DispatchedOrdersAreAddedAndFinished()
        {
            Create();
            // city_name is accepted as the abbreviation here and as the full city name in the next
            // order.
            Assert.True((bool)Call("IWorkOrder", "AddNewDipatchOrderInfo",
                "ServiceContent={city_name=HZ;wf_type_id=2;wf_context_id=201;severity=2;order_cause=投诉处理;order_desc=天线下倾调整;req_person=张三;approve_nop_person=李四;source_id=HZ-1;first_recept_time=2010-06-01 08:00:00}",
                "is_related_compliant=1;is_update_db=0;related_compliant_sn=HZ-1;related_sector_oid_list=S1,S2"));
            Assert.True((bool)Call("IWorkOrder", "AddNewDipatchOrderInfo",
                "ServiceContent={city_name=宁波;wf_type_id=3;wf_context_id=301;severity=3;order_cause=日常监控;order_desc=DT测试;req_person=王五;source_id=X1;first_recept_time=2010-06-02}",
                "is_related_compliant=0;is_update_db=0"));
            // Without req_person the add returns false and stores nothing, so HZ still holds only
            // one order.
            Assert.False((bool)Call("IWorkOrder", "AddNewDipatchOrderInfo",
                "ServiceContent={city_name=HZ;wf_type_id=2;wf_context_id=201;severity=1;order_cause=无人;order_desc=缺少申请人;source_id=X2;first_recept_time=2010-06-02}",
                "is_related_compliant=0;is_update_db=0"));

            // Service 602 finishes the order named by rnop_wf_sn: process status becomes 3,
            // sender_main_sn is kept as ext_sys_sn and solve_remark as finish_remark.
            IDictionary<string, object> finished = (IDictionary<string, object>)Call("IWorkOrder", "UpdateOrder", "602",
                "ServiceID=602;ServiceContent={rnop_wf_sn=HZ-" + Today + "-1;sender_main_sn=EXT1;solve_remark=已调整};ServiceInputColumns={FieldName=rnop_wf_sn;IsMandatory=1}",
                "--then", "ServiceContent");
            Assert.Equal(0, finished["return_code"]);
            // rnop_wf_sn is marked IsMandatory=1, so leaving it out returns error_code 1 with the
            // missing field named.
            IDictionary<string, object> refused = (IDictionary<string, object>)Call("IWorkOrder", "UpdateOrder", "602",
                "ServiceID=602;ServiceContent={sender_main_sn=EXT2};ServiceInputColumns={FieldName=rnop_wf_sn;IsMandatory=1}", "--then", "ServiceContent");
            Assert.Equal(new object[] { 1, "没有找到关键字段：rnop_wf_sn" }, new[] { "error_code", "error_message" }.Select(k => refused[k]));

            // GreaterThan 0 on city_id selects both cities. Severity 2 reads as urgent and 3 as
            // severe, and approve_nop_person becomes receive_person. The NB order has no approver
            // and was never finished, so its receive_person, ext_sys_sn and finish_remark are
            // empty and its status is 1.
            DataTable orders = Orders("GetDipatchOrderInfo", "column=city_id;op=GreaterThan;value=0");
            Assert.Equal(new[] { "HZ-" + Today + "-1", "NB-" + Today + "-1" }, Column(orders, "wf_sn"));
            Assert.Equal(new[] { "紧急", "严重" }, Column(orders, "severity"));
            Assert.Equal(new[] { "李四", "" }, Column(orders, "receive_person"));
            Assert.Equal(new[] { "3", "1" }, Column(orders, "cur_process_status"));
            Assert.Equal(new[] { "EXT1", "" }, Column(orders, "ext_sys_sn"));
            Assert.Equal(new[] { "已调整", "" }, Column(orders, "finish_remark"));

            string[] days = { DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") };
            Assert.Equal(2, ((IDictionary<DateTime, int>)Call("IWorkOrder", "GetDipatchDaysOfState", "1", days[0], days[1]))[DateTime.Today]);
            Assert.Equal(1, ((IDictionary<DateTime, int>)Call("IWorkOrder", "GetDipatchDaysOfState", "2", days[0], days[1]))[DateTime.Today]);
        }

        [Fact]
        public void ComplaintsWithBlindSpotsPersonsAndTheInterfaceLogAreRecorded()
        {
            // Four users in two departments. The last column differs for one of them, yet
            // GetPersonList still returns all three users of that department.
            Create("insert into plat_user values ('zhangsan','张三','网优中心',1),('lisi','李四','网优中心',1),('wangwu','王五','工程部',1),('zhaoliu','赵六','网优中心',2)");
            string item = "accept_date=2010-06-01 09:00:00;handle_date=2010-06-02 10:00:00;ts_problem_date=2010-05-31 20:00:00;ts_phenomenon=无信号;" +
                "ts_imsi_code=460030912345678;ts_clog_code=13300001234;service_type=语音;ts_user_name=陈先生;linkman=陈先生;linktel=13300001234;ts_level=3;" +
                "user_type=;ts_detail=地下车库无信号;ts_local_net=杭州;ts_work_type=网络;ts_addr_type=1;ts_area=西湖区;ts_addr=文三路1号;longitude=120.13;" +
                "latitude=30.27;handle_result=已建室分;reason_type=2;handle_detail=解决;call_type=主叫;blind_addr=文三路1号地下车库;scene_test_info=RSSI -110";
            // Both items go in one ServiceContentList; the second differs only in ts_level and
            // call_type.
            string xml = (string)Call("IWorkOrder", "AddComplaintData", "ServiceID=604;ServiceContentList={" + item + "},{" + item.Replace("ts_level=3", "ts_level=5").Replace("call_type=主叫", "call_type=被叫") + "}", "--then", "ConvertToXML");
            Assert.Contains("<return_code>0</return_code>", xml);
            DataTable complaints = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.QueryDataTable("select ts_id, ts_level, call_type, import_user from ts_info order by ts_id");
            // ts_id starts at 0. Levels 3 and 5 are stored as 2 and 3, and the two call types as 1
            // and 2.
            Assert.Equal(new[] { "0", "1" }, Column(complaints, "ts_id"));
            Assert.Equal(new[] { "2", "3" }, Column(complaints, "ts_level"));
            Assert.Equal(new[] { "1", "2" }, Column(complaints, "call_type"));

            Assert.Equal(new[] { "工程部", "网优中心" }, (IList<string>)Call("IWorkOrder", "GetDeptList", "1"));
            Assert.Equal(new[] { "李四", "张三", "赵六" }, ((IList<BaseObject>)Call("IWorkOrder", "GetPersonList", "网优中心")).Select(p => p.ObjectName));
            Assert.Equal("宁波", Call("IWorkOrder", "GetCityNameByZJZDCity", "NB"));
            // Reads cfg_app_config, the same key that the file test below redirects into a
            // temporary folder.
            Assert.Equal("data/scwork", Call("IWorkOrder", "GetAppValue", "ScWorkFIleFtpRoot"));
            // The arguments are positional. invoke_time is parsed from the ISO text, and the input
            // and return strings are stored as given.
            Assert.True((bool)Call("IWorkOrder", "AddLog", "33", "2010-06-01T08:00", "120", "ZJZD", "4", "1", "601", "0", "<in/>", "<out/>", ""));
            DataTable log = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.QueryDataTable("select in_service_id, is_success, input_para_str, invoke_time from wf_web_service_log");
            Assert.Equal(new[] { "601", "1", "<in/>", "2010-06-01 08:00" }, new[] { "in_service_id", "is_success", "input_para_str", "invoke_time" }.Select(c => Column(log, c)[0]));
            // 超过1024字的返回文本续存于扩展列
            string output = new string('x', 1500);
            Assert.True((bool)Call("IWorkOrder", "AddLog", "33", "2010-06-01T09:00", "120", "ZJZD", "4", "1", "601", "0", "<in/>", output, ""));
            // SQL "||" concatenation rebuilds the text from the two columns, showing that the
            // split loses no characters.
            log = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.QueryDataTable("select return_str || return_str_extend1 as r from wf_web_service_log where return_str_extend1 is not null");
            Assert.Equal(new[] { output }, Column(log, "r"));
        }

        [Fact]
        public void BlindPointsAreAddedWithTheirSectorsAndFoundBySector()
        {
            // The rows for S1 and S3 carry 5 and 2, which GetBlindData later reports as
            // sector_topn_times for the points on those sectors.
            Create("insert into wf_blind_sector_rel_active values (1,1,'S1',5),(1,2,'S3',2),(2,1,'S21',1)");
            // An empty table starts numbering at 1.
            Assert.Equal(1, Call("IBlind", "GetNewSn"));
            string point = "AddDate=2010-06-01;CityId=1;CityName=杭州;AreaName=西湖区;TownName=文新街道;DetailAdress=文三路1号;Longitude=120.13;Latitude=30.27;" +
                "EnvType=住宅区;InOrOutDoor=室内;Is1xBlind=是;IsDoblind=否;IsPlaned=否;BlindSectors=";
            string sector = "{AddDate=2010-06-01;BlindPointSn=1;BlindCityId=1;BlindDetailAdress=文三路1号;RelatedSectorOid=S1;RelatedSectorLcname=文三1;AddCauseId=4;AddCauseRemark=投诉}";
            // The sector list follows BlindSectors= directly; point 1 gets S1 and a copy edited to
            // S2.
            Assert.True(Result(Call("IBlind", "AddBlindPoint", "PointSn=1;" + point + sector + "," + sector.Replace("S1", "S2").Replace("文三1", "文三2"))).IsSuccess);
            Assert.True(Result(Call("IBlind", "AddBlindPoint", "PointSn=2;" + point.Replace("文三路1号", "良渚文化村").Replace("室内", "室外") +
                sector.Replace("BlindPointSn=1", "BlindPointSn=2").Replace("S1", "S3").Replace("AddCauseId=4", "AddCauseId=1"))).IsSuccess);
            // PointSn=0 with an empty "[]" sector list is refused with the numbering message and
            // stores nothing, so the next number is 3.
            Assert.Equal("添加失败，失败原因：盲点编号获取失败。", Result(Call("IBlind", "AddBlindPoint", "PointSn=0;" + point + "[]")).Message);
            Assert.Equal(3, Call("IBlind", "GetNewSn"));

            // A city 1 lookup of S2, S3 and S9 returns one row per matched sector, carrying its
            // point's fields; S9 matches nothing.
            DataTable found = (DataTable)Call("IBlind", "ExistBlindSector", "1", "S2,S3,S9");
            Assert.Equal(new[] { "1", "2" }, Column(found, "point_sn"));
            Assert.Equal(new[] { "S2", "S3" }, Column(found, "related_sector_oid"));
            Assert.Equal(new[] { "室内", "室外" }, Column(found, "in_or_out_door"));
            Assert.Equal(new[] { "4", "1" }, Column(found, "add_cause_id"));
            // The city filter applies: S1 belongs to a city 1 point, so a city 2 lookup finds
            // nothing.
            Assert.Empty(((DataTable)Call("IBlind", "ExistBlindSector", "2", "S1")).Rows);

            DataTable points = (DataTable)Call("IBlind", "GetBlindData");
            Assert.Equal(new[] { "1", "2" }, Column(points, "point_sn"));
            Assert.Equal(new[] { "5", "2" }, Column(points, "sector_topn_times"));
            // 地址中的单引号照原样保存
            Assert.True(Result(Call("IBlind", "AddBlindPoint", "PointSn=3;" + point.Replace("文三路1号", "D'Arcy路1号") + "[]")).IsSuccess);
        }

        [Fact]
        public void ProblemSectorsAreAddedCountedCancelledAndDeleted()
        {
            Create();
            Assert.Equal("添加问题小区成功", Result(Call("IProblemSector", "AddProblemSectorActive",
                "CityId=1;CityName=杭州;SectorOid=S1;SectorLcname=文三1;RelatedBsc=BSC1;AddCauseId=1;AddCauseRemark=掉话TOP;AddStartTime=2010-06-01T08:00;AddLatestTime=2010-06-01T08:00")).Message);
            Assert.True(Result(Call("IProblemSector", "AddProblemSectorActive", "CityId=1;SectorOid=S2;SectorLcname=文三2;AddCauseId=4;AddStartTime=2010-06-02T09:00")).IsSuccess);
            // Re-adding S1 creates no row. add_count goes to 2 and add_start_time stays, while
            // add_latest_time and add_cause_remark take the new values.
            Assert.Equal("问题小区已存在，累计新增次数", Result(Call("IProblemSector", "AddProblemSectorActive",
                "CityId=1;SectorOid=S1;AddCauseId=2;AddCauseRemark=日常监控;AddLatestTime=2010-06-05T10:00")).Message);

            DataTable active = (DataTable)Call("IProblemSector", "ExistProblemSector", "1", "S1,S2,S3");
            Assert.Equal(new[] { "S1", "S2" }, Column(active, "sector_oid"));
            Assert.Equal(new[] { "2", "1" }, Column(active, "add_count"));
            Assert.Equal(new[] { "2010-06-01 08:00", "2010-06-05 10:00" }, new[] { "add_start_time", "add_latest_time" }.Select(c => Column(active, c)[0]));
            Assert.Equal("日常监控", Column(active, "add_cause_remark")[0]);

            // Cancelling removes S2 from the active list; cancelling an unknown sector reports
            // failure.
            Assert.True(Result(Call("IProblemSector", "CancelProblemSectorActive", "1", "S2", "已解决")).IsSuccess);
            Assert.False(Result(Call("IProblemSector", "CancelProblemSectorActive", "1", "S9", "已解决")).IsSuccess);
            Assert.Equal(new[] { "S1" }, Column((DataTable)Call("IProblemSector", "ExistProblemSector", "1", "S1,S2"), "sector_oid"));
            // Deleting the history succeeds once for the cancelled S2 and fails when repeated.
            Assert.True(Result(Call("IProblemSector", "DeleteProblemSectorHistory", "1", "S2")).IsSuccess);
            Assert.False(Result(Call("IProblemSector", "DeleteProblemSectorHistory", "1", "S2")).IsSuccess);
            Assert.True(Result(Call("IProblemSector", "DeleteProblemSectorActive", "1", "S1")).IsSuccess);
            Assert.Empty(((DataTable)Call("IProblemSector", "ExistProblemSector", "1", "S1,S2")).Rows);
        }

        [Fact]
        public void WorkOrderFilesAreUploadedListedDownloadedAndDeleted()
        {
            // A GUID-named temporary folder holds the two source files, the server tree and the
            // download target.
            string root = Path.Combine(Path.GetTempPath(), "rnop-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "方案A.doc"), "A");
            File.WriteAllText(Path.Combine(root, "附图.jpg"), "B");
            // The FTP root key is pointed at root/server, which is where AddFiles stores the
            // files.
            Create("update cfg_app_config set app_value='" + root + "/server' where app_key='ScWorkFIleFtpRoot'");
            Assert.Equal(new[] { "优化方案", "测试报告", "其它" }, (string[])Call("ISCWorkFileMgr", "GetFileTypes"));
            // File paths are passed comma-separated, and ReturnObject lists the stored file names
            // in the same form.
            ActionResult added = Result(Call("ISCWorkFileMgr", "AddFiles", "1", "优化方案", "文三路室分", root + "/方案A.doc," + root + "/附图.jpg"));
            Assert.Equal("方案A.doc,附图.jpg", added.ReturnObject);
            // The record is numbered like an order, HZ-today-1, and its files are stored under
            // server/HZ/yyyyMM/dd for the current time.
            string sn = "HZ-" + Today + "-1", folder = root + "/server/HZ/" + DateTime.Now.ToString("yyyyMM") + "/" + DateTime.Now.ToString("dd");
            Assert.True(File.Exists(folder + "/附图.jpg"));

            // Province 33 comes from cfg_city, user_name is the account running the test, and
            // download_count starts at 0.
            DataTable files = (DataTable)Call("ISCWorkFileMgr", "GetFileInfo", "1", "优化方案", DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"), "");
            Assert.Equal(new[] { sn, "33", "方案A.doc,附图.jpg", folder, Environment.UserName, "0" },
                new[] { "wf_sn", "province_id", "file_list", "file_path", "user_name", "download_count" }.Select(c => Column(files, c)[0]));
            // The other file type matches nothing, even with DateTime.MinValue dates. The later
            // call with "-1", "" and MinValue dates does return the record, so those values widen
            // the search.
            Assert.Empty(((DataTable)Call("ISCWorkFileMgr", "GetFileInfo", "1", "测试报告", "0001-01-01", "0001-01-01", "")).Rows);

            // GetFiles copies the file into the target folder and raises download_count to 1.
            Assert.True(Result(Call("ISCWorkFileMgr", "GetFiles", sn, "方案A.doc", root + "/download")).IsSuccess);
            Assert.Equal("A", File.ReadAllText(root + "/download/方案A.doc"));
            // After the image is removed, one file is left and ReturnObject is 1. Deleting the
            // last file with "[]" gives 0 and removes the record.
            Assert.Equal(1, Result(Call("ISCWorkFileMgr", "DeleteFiles", sn, "附图.jpg", "方案A.doc")).ReturnObject);
            files = (DataTable)Call("ISCWorkFileMgr", "GetFileInfo", "-1", "", "0001-01-01", "0001-01-01", "");
            Assert.Equal(new[] { "方案A.doc", "1" }, new[] { "file_list", "download_count" }.Select(c => Column(files, c)[0]));
            Assert.False(File.Exists(folder + "/附图.jpg"));
            Assert.Equal(0, Result(Call("ISCWorkFileMgr", "DeleteFiles", sn, "方案A.doc", "[]")).ReturnObject);
            Assert.Empty(((DataTable)Call("ISCWorkFileMgr", "GetFileInfo", "-1", "", "0001-01-01", "0001-01-01", "")).Rows);
            // With the record gone there is nothing to fetch, and the call throws with this
            // message.
            Assert.Equal("没有需要下载的文件", Assert.Throws<TargetInvocationException>(() => Call("ISCWorkFileMgr", "GetFiles", sn, "方案A.doc", root)).InnerException.Message);
            Directory.Delete(root, true);
        }

        [Fact]
        public void HotPointTypesAreListedUnderTheirParents()
        {
            // The type 1 rows form a tree: HP01 with parent 0, and two children with parent 10
            // inserted as 12 before 11. Type 2 holds a single road row.
            Create("insert into mod_work_test_type values (1,10,'HP01','商业区',0,1,null),(1,12,'HP0102','写字楼',10,3,null),(1,11,'HP0101','购物中心',10,2,null),(2,20,'RT01','道路',0,1,null)");
            // Without an argument, the list holds type 1 only, with the parent first and the
            // children in the order 11 then 12.
            Assert.Equal(new[] { "商业区", "购物中心", "写字楼" }, ((IList<ModWorkTestType>)Call("ModWorkTestType", "GetHotPointTypesList")).Select(t => t.TypeName));
            Assert.Equal(new[] { 11, 12 }, ((IList<ModWorkTestType>)Call("ModWorkTestType", "GetHotPointTypesList", "10")).Select(t => t.TypeId));
            // The road name belongs to type 2, so no hot-point type is found.
            Assert.Empty((IList<ModWorkTestType>)Call("ModWorkTestType", "GetHotPointType", "道路"));
        }

        [Fact]
        public void NetworkElementsNameTheirTablesAndElements()
        {
            Create("insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc) values ('S1','文三1',1,'B1','BSC1'),('S2','文三2',1,'B1','BSC1'),('S21','江东1',2,'B21','BSC21')",
                "insert into necur_bts_c (oid, lc_name, city_id) values ('B1','文三站',1)", "insert into necur_bsc_c (oid, lc_name, city_id) values ('BSC1','杭州BSC1',1)");
            // Properties are read through their getter method names.
            Assert.Equal(new[] { "CDMA", "sector_c", "perf_sector_c_3" }, new[] { "NetworkTypeName", "CellTableName", "CellPerfTableName" }.Select(p => Call("INetworkElements", "get_" + p)));
            Assert.Equal("文三2", Call("INetworkElements", "GetElementData", "CELL", "--then", "GetName", "S2"));
            // A level code is accepted as well as a type name; this one looks up B1 in
            // necur_bts_c.
            Assert.Equal("文三站", Call("INetworkElements", "GetElementData", "L00603", "--then", "GetName", "B1"));
            Assert.Equal("杭州BSC1", Call("INetworkElements", "GetElementData", "BSC", "--then", "GetName", "BSC1"));
            // An unknown element type is rejected with ArgumentException.
            Assert.IsType<ArgumentException>(Assert.Throws<TargetInvocationException>(() => Call("INetworkElements", "DataSynchronization", "XYZ", "true")).InnerException);
            // Only city 1 cells come back; S21 is in city 2.
            Assert.Equal(new[] { "S1", "S2" }, Column((DataTable)Call("ICellData", "FindCells", "CityID=1"), "oid"));
            // Every column name gets the alias prefix, while quoted text and the in-list are left
            // untouched.
            Assert.Equal("a.city_id=1 and a.related_bts in ('B1') and a.lc_name like '文三%'", Call("ITablesManager", "FormatFilter", "city_id=1 and related_bts in ('B1') and lc_name like '文三%'", "a"));
            // The numeric code is padded to four digits after F, so 12 becomes F0012.
            Assert.Equal("F0012", Call("ITablesManager", "FieldCodeToName", "12"));
        }

        [Fact]
        public void PlatformStateGivesTheLatestDataOfEachCity()
        {
            // Only city 1 has a cfg_city_vendor row, so it is the single city returned, even
            // though cities 2 and 3 exist and city 2 has later performance data.
            Create("insert into cfg_city (city_id, city_name) values (3,'温州')", "insert into cfg_vendor values (1,'华为')", "insert into cfg_vendor_version values (1,6,'V6')",
                "insert into cfg_city_vendor values (1,1,6)", "insert into cdl_cfg_table_citymapping values (1,1)",
                "insert into plat_vendor_table (vendor_id, version_id, level_id, cdl_table, service_type) values (1,6,'L00604','cdl_raw_do_[cityId]_hwv6',1)",
                "create table cdl_raw_1x_1_hwv6 (call_start_time datetime)", "insert into cdl_raw_1x_1_hwv6 values ('2010-06-03 23:10:00'),('2010-06-02 08:00:00')",
                "insert into perf_sector_1x_c_hw_v6_3 (oid, city_id, start_time, s_hour) values ('S1',1,'2010-06-02 10:00:00',10),('S21',2,'2010-06-04 10:00:00',10)",
                "insert into para_sector_1x_c_hw_v6 (oid, city_id, time_stamp) values ('S1',1,'2010-06-01 00:00:00')");
            IList<PlatCurrentInfo> state = (IList<PlatCurrentInfo>)Call("PlatCurrentInfo", "GetInfo");
            PlatCurrentInfo city = Assert.Single(state);
            Assert.Equal(new object[] { "杭州", "华为", "V6" }, new object[] { city.CityName, city.VendorName, city.VersionName });
            // The parameter and performance times are the latest city 1 rows. The key ending $1
            // has no data and gives DateTime.MinValue.
            Assert.Equal(new DateTime(2010, 6, 1), city.ParaLastTime["L00604$0"]);
            Assert.Equal(new DateTime(2010, 6, 2, 10, 0, 0), city.PerfLastTime["L00604$0"]);
            Assert.Equal(DateTime.MinValue, city.PerfLastTime["L00604$1"]);
            // The 1x time is the later of the two rows in the created table. No table is created
            // for the DO name registered in plat_vendor_table, and its time is MinValue.
            Assert.Equal(new DateTime(2010, 6, 3, 23, 10, 0), city.CdlLastTime1x);
            Assert.Equal(DateTime.MinValue, city.CdlLastTimeDo);
        }

        [Fact]
        public void KpiGroupsAndCarrierFrequenciesAreListed()
        {
            Create("insert into plat_pm_counter_vgroup (vgroup_id, vgroup_name, parent_id, vendor_id, version_id, level_id, service_type) values " +
                "(1,'话务类',0,1,6,'L00604',0),(2,'掉话类',1,1,6,'L00604',0),(3,'EV-DO话务',0,1,6,'L00604',1),(4,'邻区话务',0,1,6,'L00607',3),(5,'话务',0,2,3,'L00604',0)",
                "insert into cfg_city_vendor values (1,1,6),(2,2,3)", "insert into necur_omc_c (oid, lc_name, vendor_id, city_list) values ('OMC1','杭州OMC',1,'1'),('OMC2','宁波OMC',2,'2'),('OMC3','湖州OMC',2,'12')",
                "insert into cfg_carrfreq_define values (1,6,1,283,0,'OMC1','BSC1',1),(1,6,2,201,0,'OMC1','BSC1',1),(1,6,3,242,1,'OMC1','BSC1',1),(2,3,1,283,0,'OMC2','BSC21',2),(2,3,2,160,0,'OMC2','BSC21',2),(2,3,3,37,0,'OMC3','BSC31',12)");
            // Vendor 1 version 6 returns groups 1 to 4 and leaves out vendor 2's group 5.
            Assert.Equal(new[] { 1, 2, 3, 4 }, ((IList<PlatPmCounterVGroup>)Call("PlatPmCounterVGroup", "GetPlatPmCounterVGroupList", "1", "6")).Select(g => g.VGroupId));
            // A third argument of 0 keeps only the groups with parent 0.
            Assert.Equal(new[] { 1, 3, 4 }, ((IList<PlatPmCounterVGroup>)Call("PlatPmCounterVGroup", "GetPlatPmCounterVGroupList", "1", "6", "0")).Select(g => g.VGroupId));
            // With "-" in the middle positions, a last argument of 3 returns groups of service
            // types 0 and 3, while 1 returns group 3 alone.
            Assert.Equal(new[] { 1, 2, 4 }, ((IList<PlatPmCounterVGroup>)Call("PlatPmCounterVGroup", "GetPlatPmCounterVGroupList", "1", "6", "-", "-", "-", "3")).Select(g => g.VGroupId));
            Assert.Equal(new[] { 3 }, ((IList<PlatPmCounterVGroup>)Call("PlatPmCounterVGroup", "GetPlatPmCounterVGroupList", "1", "6", "-", "-", "-", "1")).Select(g => g.VGroupId));
            Assert.Equal("掉话类", Call("PlatPmCounterVGroup", "GetCounterName", "2"));

            // The distinct frequencies of vendor 1 come back sorted and comma-joined.
            Assert.Equal("201,242,283", Call("CfgCarrFreqDefine", "GetCarrFreqLists", "1", "6", "-"));
            // The "0" argument leaves out 242, whose fifth column is 1. The rest come back sorted,
            // although 283 was inserted first.
            Assert.Equal(new[] { 201, 283 }, ((IList<CfgCarrFreqDefine>)Call("CfgCarrFreqDefine", "GetCarrFreqsByCity", "1", "-", "0")).Select(c => c.CarrFreq));
            Assert.Equal(new[] { 201, 242, 283 }, ((IList<CfgCarrFreqDefine>)Call("CfgCarrFreqDefine", "Find", "1")).Select(c => c.CarrFreq));
            // The row with 12 in its last column is not taken for city 2, so the city match is not
            // by substring; these rows keep insertion order.
            Assert.Equal(new[] { 283, 160 }, ((IList<CarrfreqDefine>)Call("CarrfreqDefine", "Find", "2")).Select(c => c.CarrFreq));
        }

        [Fact]
        public void OrderCodesAreTranslatedBothWaysAndUnknownCodesKept()
        {
            Create();
            // Keys are looked up per code group, so the same key 3 reads differently under
            // WfTypeId and CurSuspendStatus.
            Assert.Equal("长期信号弱/不稳定", Call("OrderCodeFormat", "GetValueByKey", "103", "ComplaintCategory"));
            Assert.Equal("测试检查类工单", Call("OrderCodeFormat", "GetValueByKey", "3", "WfTypeId"));
            Assert.Equal("通过挂起申请", Call("OrderCodeFormat", "GetValueByKey", "3", "CurSuspendStatus"));
            Assert.Equal("4", Call("OrderCodeFormat", "GetKeyByValue", "投诉处理", "AddCauseId"));
            Assert.Equal("2", Call("OrderCodeFormat", "GetKeyByValue", "疑难小区未解决", "CueFinishStatus"));
            // An unknown key, or an unknown value, is returned unchanged rather than failing.
            Assert.Equal("1339", Call("OrderCodeFormat", "GetValueByKey", "1339", "ComplaintCategory"));
            Assert.Equal("已解决", Call("OrderCodeFormat", "GetKeyByValue", "已解决", "FinishType"));

            // 投诉工单系统的编码入库时转为网优平台的编码：服务分类1、108、103、17为1至4，其他为77；投诉类型不认识的为7722；紧急程度1、2、3为一般、重要、紧急
            Complaint("src_main_sn=C1;belonged_city=HZ;first_recept_time=2010-06-01;reponse_duration=1;urgent_flag=2;service_option=103;complaint_category=2741");
            // belonged_city also accepts the full city name, and a text urgent flag is kept as
            // given.
            Complaint("src_main_sn=C2;belonged_city=杭州;first_recept_time=2010-06-01;reponse_duration=1;urgent_flag=一般;service_option=5;complaint_category=9999");
            Complaint("src_main_sn=C3;belonged_city=HZ;first_recept_time=2010-06-01;reponse_duration=1;urgent_flag=1;service_option=17;complaint_category=1613");
            DataTable orders = Orders("GetOrigOrderInfo", "column=src_main_sn;op=Like;value=C");
            Assert.Equal(new[] { "C1", "C2", "C3" }, Column(orders, "src_main_sn"));
            // Numbers continue within a city and day, from 1 to 3.
            Assert.Equal(new[] { "HZ-" + Today + "-1", "HZ-" + Today + "-2", "HZ-" + Today + "-3" }, Column(orders, "wf_sn"));
            Assert.Equal(new[] { "重要", "一般", "一般" }, Column(orders, "urgent_flag"));
            Assert.Equal(new[] { "3", "77", "4" }, Column(orders, "service_option"));
            Assert.Equal(new[] { "104", "7722", "401" }, Column(orders, "complaint_category"));
            // 数据类型为6的字段入库为空，工单照样入库
            Call("IWorkOrder", "AddNewComplaintOrder", "ServiceID=601;ServiceContent={src_main_sn=C4;belonged_city=HZ;first_recept_time=2010-06-01;reponse_duration=1;complaint_desc=附件};" + Columns.Replace("complaint_desc;DataType=1", "complaint_desc;DataType=6"));
            Assert.Equal(new[] { "" }, Column(Orders("GetOrigOrderInfo", "column=src_main_sn;op=EqualTo;value=C4"), "complaint_desc"));

            // 派发工单的严重程度：2为紧急、3为严重，其他为一般
            foreach (string severity in new[] { "1", "2", "3", "4" })
                Call("IWorkOrder", "AddNewDipatchOrderInfo", "ServiceContent={city_name=HZ;wf_type_id=1;wf_context_id=101;severity=" + severity +
                    ";order_cause=建设;order_desc=新站;req_person=张三;source_id=" + severity + ";first_recept_time=2010-06-01}", "is_related_compliant=0;is_update_db=0");
            Assert.Equal(new[] { "一般", "紧急", "严重", "一般" }, Column(Orders("GetDipatchOrderInfo", "column=city_id;op=EqualTo;value=1"), "severity"));
        }

        [Fact]
        public void OrderConditionsSelectByOperatorIntervalAndText()
        {
            Create();
            // Days 01 to 03 give receipt times at 08:00, response durations of 1 to 3 and a
            // description containing an apostrophe.
            foreach (string day in new[] { "01", "02", "03" })
                Complaint("src_main_sn=Z" + day + ";belonged_city=HZ;first_recept_time=2010-06-" + day + " 08:00:00;reponse_duration=" + day + ";complaint_desc=O'Brien " + day);
            Func<string[], string[]> select = conditions => Column(Orders("GetOrigOrderInfo", conditions), "src_main_sn");
            // The range ends are the first and third receipt times, so the four interval kinds
            // differ only in whether Z01 and Z03 are included.
            const string Range = "column=first_recept_time;value=2010-06-01 08:00:00;value2=2010-06-03 08:00:00;op=";
            Assert.Equal(new[] { "Z01", "Z02", "Z03" }, select(new[] { Range + "ClosedInterval" }));
            // Open excludes both ends and leaves Z02; OpenClose drops the lower end and CloseOpen
            // the upper end.
            Assert.Equal(new[] { "Z02" }, select(new[] { Range + "OpenInterval" }));
            Assert.Equal(new[] { "Z02", "Z03" }, select(new[] { Range + "OpenCloseInterval" }));
            Assert.Equal(new[] { "Z01", "Z02" }, select(new[] { Range + "CloseOpenInterval" }));
            Assert.Equal(new[] { "Z01", "Z03" }, select(new[] { "column=src_main_sn;op=NotEqualTo;value=Z02" }));
            Assert.Equal(new[] { "Z02", "Z03" }, select(new[] { "column=reponse_duration;op=GreaterOrEqualTo;value=2" }));
            Assert.Equal(new[] { "Z03" }, select(new[] { "column=reponse_duration;op=GreaterThan;value=2", "column=city_id;op=EqualTo;value=1" }));
            // The apostrophe is matched as plain text.
            Assert.Equal(new[] { "Z01" }, select(new[] { "column=complaint_desc;op=Like;value=O'Brien 01" }));
            // Like matches part of the text, so "Brien" finds all three orders before the duration
            // limit keeps Z01 and Z02.
            Assert.Equal(new[] { "Z01", "Z02" }, select(new[] { "column=reponse_duration;op=LessOrEqualTo;value=2", "column=complaint_desc;op=Like;value=Brien" }));
            // strFilter passes a raw condition in place of a column and an operator.
            Assert.Equal(new[] { "Z02" }, select(new[] { "strFilter=reponse_duration=2" }));
        }
    }
}
