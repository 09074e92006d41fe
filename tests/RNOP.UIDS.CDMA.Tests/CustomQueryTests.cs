/*
 * Exercises the custom query, performance template, GIS and cell drill-down services through
 * Program.Call against a seeded database. The constructor fills cities, districts, one vendor,
 * three sectors in both the current and the time-stamped tables, and hourly sector performance
 * rows that most tests query. InsertTemplates adds the saved area, expression and result templates
 * that the template tests read back. Rows prints DateTime cells as their hour so start times
 * compare as "10" or "11". Error strips reflection wrappers so a service's own message can be
 * asserted. A few tests build model objects directly and call TemplateQuery or CommonGis without
 * the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using RNOP.UIDS.CDMA.BLL.Template;
using RNOP.UIDS.CDMA.Host;
using RNOP.UIDS.CDMA.Model.GISKpi;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.CustomObjects;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    /// <summary>
    /// 自定义查询及其模板、性能查询模板、GIS地图数据、小区分析
    /// </summary>
    public class CustomQueryTests
    {
        public CustomQueryTests()
        {
            TestDatabase.Create();
            // The ne_sector_c copy stamps every current sector with the query day so that
            // time-stamped lookups for that day find them. Traffic and drops by sector and hour
            // are: S1 at 10h 5.5/3 and at 11h 4.5/1, S2 at 10h 2/0, and S3 at 10h 9/9.
            TestDatabase.Execute(
                "insert into cfg_city (city_id, city_name) values (1,'广州'),(2,'深圳')",
                "insert into cfg_district values (11, '天河区', 1), (12, '越秀区', 1)",
                "insert into cfg_vendor (vendor_id, lc_name) values (1,'华为')",
                "insert into cfg_city_vendor (city_id, vendor_id, version_id) values (1,1,6)",
                "insert into necur_sector_c (oid, lc_name, city_id, related_bts, related_bsc, vendor_id, version_id, pn) values " +
                "('S1','天河1',1,'B1','BSC1',1,6,10),('S2','天河2',1,'B1','BSC1',1,6,20),('S3','越秀1',1,'B2','BSC1',1,6,30)",
                "insert into ne_sector_c (oid, time_stamp, lc_name, city_id, related_bts, related_bsc, vendor_id, version_id, pn) " +
                "select oid, '2010-06-01 00:00:00', lc_name, city_id, related_bts, related_bsc, vendor_id, version_id, pn from necur_sector_c",
                // 话务量F0016、掉话次数F0020
                "insert into perf_sector_1x_c_hw_v6_3 (oid, lc_name, city_id, start_time, s_hour, F0016, F0020) values " +
                "('S1','天河1',1,'2010-06-01 10:00:00',10,5.5,3),('S1','天河1',1,'2010-06-01 11:00:00',11,4.5,1)," +
                "('S2','天河2',1,'2010-06-01 10:00:00',10,2,0),('S3','越秀1',1,'2010-06-01 10:00:00',10,9,9)");
        }

        private static object Call(string service, string method, params string[] args)
        {
            return Program.Call(service, method, args);
        }

        // 每行为给定列的值，以":"连接
        private static string[] Rows(DataTable table, params string[] columns)
        {
            // DateTime cells become their two-digit hour. Other values go through
            // Convert.ToString, which prints DBNull as an empty string.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(":", columns.Select(c =>
                r[c] is DateTime ? ((DateTime)r[c]).ToString("HH") : Convert.ToString(r[c])))).ToArray();
        }

        private static Exception Error(Action action)
        {
            // Returns null when nothing is thrown. Otherwise it peels off every
            // TargetInvocationException layer from the reflective call, so the message checked is
            // the service's own.
            Exception ex = Record.Exception(action);
            while (ex is TargetInvocationException)
                ex = ex.InnerException;
            return ex;
        }

        [Fact]
        public void CustomQueryGivesCountersAndAttributesOfTheCellsThatPassTheConditionsAndKeepsTemplates()
        {
            // pn must be registered in plat_entity for ne_sector_c before it can be selected or
            // filtered on.
            TestDatabase.Execute("insert into plat_entity values ('ne_sector_c','pn','PN',1)");
            // The conditions are drops > 0 and pn < 30. S1 (pn 10, drops 3 and 1) passes in both
            // hours, S2 fails with 0 drops, and S3 fails with pn 30. Only S1's two hourly rows
            // come back.
            DataTable table = (DataTable)Call("IQuery", "GetData", "MC0060400000016,pn", "2010-06-01", "StartDate=2010-06-01;EndDate=2010-06-01",
                "CityID=1;CellOid=S1,S2,S3", "FieldCode=MC0060400000020;FilterString=>;FilterValue=0;NextLogic=and,FieldCode=pn;FilterString=<;FilterValue=30;NextLogic=", "ne_sector_c");
            Assert.Equal(new[] { "S1:10:5.5:10", "S1:11:4.5:10" }, Rows(table, "oid", "start_time", "MC0060400000016", "pn"));
            Assert.Equal("TCH话务量(不含切换)(话音)", table.Columns["MC0060400000016"].Caption);
            // 报表的计数器（呼叫建立成功次数F0002）也按数值过滤
            TestDatabase.Execute("update perf_sector_1x_c_hw_v6_3 set F0002 = F0020");
            // With F0002 copied from drops, >= 1 keeps S1 at 10h and 11h and S3, and leaves out S2
            // at 0.
            Assert.Equal(new[] { "S1:10", "S1:11", "S3:10" }, Rows((DataTable)Call("IQuery", "GetData", "MC0060400000002", "2010-06-01", "StartDate=2010-06-01;EndDate=2010-06-01",
                "CityID=1;CellOid=S1,S2,S3", "FieldCode=MC0060400000002;FilterString=>=;FilterValue=1;NextLogic=", "ne_sector_c"), "oid", "start_time"));

            // The first saved template gets id 1, as the final listing shows; the delete below
            // removes the second.
            Call("IQuery", "AddQueryTemplate", "TemplateName=掉话;VendorId=1;VersionId=6;LevelID=L00604;NeFields=pn;PerfFields=MC0060400000016,MC0060400000020;ParaFields=[];Conditions=[];UserName=" + Environment.UserName + ";IsShare=0;TemplateTheme=1;Remark=");
            Call("IQuery", "AddQueryTemplate", "TemplateName=共享;VendorId=1;VersionId=6;LevelID=L00604;NeFields=pn;PerfFields=[];ParaFields=[];Conditions=[];UserName=other;IsShare=1;TemplateTheme=1;Remark=");
            Call("IQuery", "AddQueryTemplate", "TemplateName=他人;VendorId=1;VersionId=6;LevelID=L00604;NeFields=pn;PerfFields=[];ParaFields=[];Conditions=[];UserName=other;IsShare=0;TemplateTheme=1;Remark=");
            // After the shared template 2 is deleted, only the current user's template 1 is
            // listed, because template 3 is private to another user.
            Assert.True((bool)Call("IQuery", "DeleteQueryTemplate", "2"));
            var templates = ((IEnumerable)Call("IQuery", "GetQueryTemplate", "1", "6", "-", "L00604")).Cast<RNOP.UIDS.Model.Share.CustomQuery.CustomQueryTemplate>().ToList();
            Assert.Equal(new[] { "1:掉话:MC0060400000016,MC0060400000020" }, templates.Select(t => t.TemplateId + ":" + t.TemplateName + ":" + string.Join(",", t.PerfFields)));
        }

        [Fact]
        public void CustomQueryConditionsAreCheckedAndJoined()
        {
            TestDatabase.Execute("insert into plat_entity values ('ne_sector_c','pn','PN',1),('ne_sector_c','related_bts','所属基站',2)");
            // Every query selects related_bts and pn for all three sectors and varies only the
            // condition string.
            Func<string, string[]> query = conditions => Rows((DataTable)Call("IQuery", "GetData", "related_bts,pn", "2010-06-01", "-", "CityID=1;CellOid=S1,S2,S3", conditions, "ne_sector_c"), "oid");
            Assert.Equal(new[] { "S1", "S2" }, query("FieldCode=related_bts;FilterString=like;FilterValue=B1;NextLogic="));
            Assert.Equal(new[] { "S3" }, query("FieldCode=related_bts;FilterString=not like;FilterValue=B1;NextLogic="));
            // pn 10 < 15 keeps S1 and pn 30 >= 30 keeps S3; S2's 20 fails both.
            Assert.Equal(new[] { "S1", "S3" }, query("FieldCode=pn;FilterString=<;FilterValue=15;NextLogic=or,FieldCode=pn;FilterString=>=;FilterValue=30;NextLogic="));
            // 最后一个条件也带着逻辑操作符
            Assert.Equal(new[] { "S1" }, query("FieldCode=pn;FilterString=<;FilterValue=15;NextLogic=and"));
            // A trailing "and" or "or" on the last condition is ignored, giving the same S1 as
            // with no logic word.
            Assert.Equal(new[] { "S1" }, query("FieldCode=pn;FilterString=<;FilterValue=15;NextLogic=or"));
            // Each condition part is checked before the query runs. A non-numeric value, an
            // operator outside the accepted set, a field not registered in plat_entity (lac) and a
            // logic word such as xor each raise their own message.
            Assert.Equal("过滤条件值不是有效的数字，请重新输入。", Error(() => query("FieldCode=pn;FilterString=>;FilterValue=1 or 1=1;NextLogic=")).Message);
            Assert.Equal("过滤条件操作符无效，请重新选择。", Error(() => query("FieldCode=pn;FilterString=> 0 or pn;FilterValue=1;NextLogic=")).Message);
            Assert.Equal("过滤条件字段无效，请重新选择。", Error(() => query("FieldCode=lac;FilterString=like;FilterValue=1;NextLogic=")).Message);
            Assert.Equal("过滤条件逻辑操作符无效，请重新选择。", Error(() => query("FieldCode=pn;FilterString=>;FilterValue=1;NextLogic=xor")).Message);
        }

        private static void InsertTemplates()
        {
            // Two analysis models, sector and site, whose nearea lists are name^column pairs
            // joined by "$". Area template 1 covers S1 and S2. Expression template 1 holds
            // ExpressionText. Result template 1 lists summed traffic and drops, a colour rule for
            // drops above 2 and a descending sort on drops. Of the three template headers, 1 and 2
            // belong to another user and 3 to the current user.
            TestDatabase.Execute(
                "insert into mod_pmq_analysis_modle (modle_type, pm_tablename, element_tablename, element_pm_constraints, default_element_fields, order_gui, nearea_fieldlist, level_id) values " +
                "('小区性能','perf_sector_1x_c_hw_v6_3','ne_sector_c','oid','oid,lc_name',2,'city^city_id$district^district_id$cellID^oid','L00604')," +
                "('基站性能','perf_bts_1x_c_hw_v6_3','ne_bts_c','oid','oid,lc_name',1,'city^city_id$btsID^oid','L00603')",
                "insert into mod_pmq_nearea_list_info values (1,'天河小区','other','2010-06-01 00:00:00','','0','小区性能','','','11','1','S1,S2','L00604','1')",
                "insert into mod_pmq_guide_info values (1,'掉话多','other','2010-06-01 00:00:00','','0','小区性能','','','" + ExpressionText + "')",
                "insert into mod_pmq_result_info values (1,'话务掉话','other','2010-06-01 00:00:00','','0','小区性能','',''," +
                "'MC0060400000016|sum,MC0060400000020|sum$F$oid,lc_name','field^MC0060400000020#F#displayColor^-65536#F#statType^sum#F#operatorType^>#F#operatorValue^2','MC0060400000020^desc')",
                "insert into mod_pmq_info values (1,'掉话小区',0,1,'other','2010-06-01 00:00:00',1,1,1,'','小区性能',1,'')," +
                "(2,'他人私有',0,0,'other','2010-06-01 00:00:00',1,-1,-1,'','小区性能',0,'')," +
                "(3,'我的模板',1,0,'" + Environment.UserName + "','2010-06-02 00:00:00',1,1,-1,'','小区性能',0,'')");
        }

        /// <summary>
        /// Groups are split by "$F$", and a group's header is split from its conditions by "&amp;".
        /// Conditions are split by "#F#", and each item is key^value pairs joined by commas. E1
        /// holds two conditions and E2 one, and each group's last condition has an empty nextlogic.
        /// </summary>
        private const string ExpressionText = "expressionsign^E1,expressiondes^掉话,expressionvalue^1,nextlogic^and&field^MC0060400000020,operatorstring^>,operatorvalue^1,nextlogic^and" +
            "#F#field^MC0060400000016,operatorstring^>,operatorvalue^2,nextlogic^$F$expressionsign^E2,expressiondes^话务,expressionvalue^2,nextlogic^&field^MC0060400000016,operatorstring^>=,operatorvalue^10,nextlogic^";

        [Fact]
        public void TemplatesAreTheUsersOwnAndThePublishedWithTheirAreaExpressionAndResult()
        {
            InsertTemplates();
            // Only the current user's template 3 and the other user's template 1 are returned;
            // template 2, private to another user, is left out.
            var templates = ((IEnumerable)Call("ITemplateQuery", "GetTemplates")).Cast<ITemplateQuery>().ToList();
            Assert.Equal(new[] { "我的模板", "掉话小区" }, templates.Select(t => t.TemplateName).OrderBy(n => n, StringComparer.Ordinal));
            // Create loads template 1 together with its area, expression and result templates, so
            // all three names come from the rows InsertTemplates adds.
            ITemplateQuery template = (ITemplateQuery)Call("ITemplateQueryFactory", "Create", "1");
            Assert.Equal("天河小区:掉话多:话务掉话", template.CurrentArea.ModlName + ":" + template.CurrentExpression.ModlName + ":" + template.CurrentResult.ModlName);
            Assert.Equal(new[] { "S1", "S2" }, template.CurrentArea.CurrentRegion.netElements);
            Assert.Equal(new[] { "小区性能", "基站性能" }, ((IEnumerable)Call("ITemplateQuery", "GetAnalysisModle")).Cast<AnalysisModle>().Select(m => m.ModleType));
            // The list "city^city_id$district^district_id$cellID^oid" is parsed into named fields,
            // so cellID maps to the oid column.
            Assert.Equal("oid", ((AnalysisModle)Call("ITemplateQuery", "GetAnalysisModle", "小区性能")).NeareaFieldlist.cellID);
            // The given city becomes the root with parent -1, and its districts from cfg_district
            // hang beneath it.
            DataTable tree = (DataTable)Call("ITemplateQuery", "GetDTTree", "Area", "CityId=1;CityName=广州");
            Assert.Equal(new[] { "1:广州:-1", "11:天河区:1", "12:越秀区:1" }, Rows(tree, "nodeid", "nodetext", "parentid"));
            // Type 5 has no default template configured, which raises this message instead of
            // returning null.
            Assert.Equal("对不起，您还没有配置改类型的默认模板，请配置相关类型的模板并指定为默认模板后再执行当前操作。", Error(() => Call("ITemplateQuery", "GetDefaultTemplate", "5")).Message);
        }

        [Fact]
        public void ExpressionTemplateTextIsReadIntoGroupsOfConditionsAndSavedAsTheSameText()
        {
            InsertTemplates();
            IExpressions expression = (IExpressions)Call("ITemplateQuery", "GetExpression", "1");
            ExpressionStruct[] groups = expression.CurrentExpressionStruct.expressionStruct;
            Assert.Equal(new[] { "E1:掉话:and", "E2:话务:" }, groups.Select(g => g.expressionSign + ":" + g.expressionDes + ":" + g.nextLogic));
            Assert.Equal(new[] { "MC0060400000020>1and", "MC0060400000016>2" }, groups[0].perfES.Select(p => p.field + p.operatorString + p.operatorValue + p.nextLogic));
            Assert.Equal(new[] { "MC0060400000016>=10" }, groups[1].perfES.Select(p => p.field + p.operatorString + p.operatorValue + p.nextLogic));

            // GetExpression is followed through "--then" by setting ModlId to -1, renaming the
            // copy and saving it. The save adds a new row with id 2 whose text equals the
            // original, so the text survives the read-and-write round trip.
            Assert.True((bool)Call("ITemplateQuery", "GetExpression", "1", "--then", "set_ModlId", "-1", "--then", "set_ModlName", "副本", "--then", "Save"));
            DataTable saved = AdoNetHelper().QueryDataTable("select guide_modl_id, expression_structs from mod_pmq_guide_info where guide_modl_name='副本'");
            Assert.Equal(new[] { "2:" + ExpressionText }, Rows(saved, "guide_modl_id", "expression_structs"));
            // 各模板为独立的对象
            Assert.Equal(new[] { "掉话多", "副本" }, ((IEnumerable)Call("ITemplateQuery", "GetExpressions", "ModleType=小区性能")).Cast<IExpressions>().Select(e => e.ModlName));
            // 没有条件的组也读出
            TestDatabase.Execute("insert into mod_pmq_guide_info values (3,'空组','other','2010-06-01 00:00:00','','0','小区性能','','','expressionsign^E3,expressiondes^空,expressionvalue^3,nextlogic^')");
            // A group with no "&" part is still read, as one group without conditions.
            ExpressionStruct empty = ((IExpressions)Call("ITemplateQuery", "GetExpression", "3")).CurrentExpressionStruct.expressionStruct.Single();
            Assert.Equal("E3:空:3", empty.expressionSign + ":" + empty.expressionDes + ":" + empty.expressionValue);
        }

        private static RNOP.UIDS.DAL.Share.AdoNetHelper AdoNetHelper()
        {
            return RNOP.UIDS.DAL.Share.AdoNetHelper.Instance;
        }

        [Fact]
        public void ResultTemplateTextGivesTheFieldsSortsAndColoursAndIsSavedAsTheSameText()
        {
            InsertTemplates();
            IResultObject result = (IResultObject)Call("ITemplateQuery", "GetResultObject", "1");
            Result fields = result.CurrentFieldsResult;
            // Display fields come from the text before "$F$" and element fields from the text
            // after it. "MC0060400000020^desc" gives one descending sort.
            Assert.Equal(new[] { "MC0060400000016|sum", "MC0060400000020|sum" }, fields.displayFields);
            Assert.Equal(new[] { "oid", "lc_name" }, fields.elementFields);
            Assert.Equal(new[] { "MC0060400000020:desc" }, fields.sortsFields.Select(s => s.SortFieldValue + ":" + s.SortType));
            // displayColor^-65536 is read as an ARGB integer, which equals Color.Red's value.
            Assert.Equal(Color.Red.ToArgb(), fields.customFieldSet.Single().displayColor.ToArgb());

            result.ModlId = "-1";
            // ModlId -1 makes Save add a second row, and its stored texts match the original
            // column for column.
            Assert.True(result.Save());
            DataTable saved = AdoNetHelper().QueryDataTable("select display_fields, sorts_fields, custom_fields from mod_pmq_result_info order by result_modl_id");
            Assert.Equal(saved.Rows[0].ItemArray, saved.Rows[1].ItemArray);
        }

        [Fact]
        public void TemplateTopNTakesTheCellsEqualToTheNthWhenAsked()
        {
            InsertTemplates();
            // S1、S3在10点的掉话次数都是9：Top1算上与第1项相同的值时两个都在
            TestDatabase.Execute("update perf_sector_1x_c_hw_v6_3 set F0020 = 9 where oid = 'S1' and s_hour = 10");
            // The region and result fields are built directly instead of being read from an area
            // template.
            var region = new RNOP.UIDS.CDMA.Model.Template.Region { currentLevel = "L00604", netElements = new List<string> { "S1", "S2", "S3" } };
            Result result = ((IResultObject)Call("ITemplateQuery", "GetResultObject", "1")).CurrentFieldsResult;
            // The final flag decides whether cells tied with the Nth value are also returned. S1
            // at 10h and S3 both have 9 drops, so with the flag both come back, and without it
            // only one does.
            Func<bool, string[]> top = same => Rows(TemplateQuery.GetTopNData("MC0060400000020", "小区性能", region, result, null,
                new AlysTime(new DateTime(2010, 6, 1), new DateTime(2010, 6, 1)), 1, "desc", 1, same), "oid", "MC0060400000020");
            Assert.Equal(new[] { "S1:9", "S3:9" }, top(true).OrderBy(r => r));
            Assert.Single(top(false));
        }

        [Fact]
        public void TemplateConditionsLeaveOutACounterWithoutDefinition()
        {
            InsertTemplates();
            // 掉话次数>1且一个没有定义的指标：没有定义的条件不算
            PerfExpression expression = new PerfExpression { expressionStruct = new[] { new ExpressionStruct { nextLogic = "", perfES = new[] {
                new PerfExpStruct { field = "MC0060400000020", operatorString = ">", operatorValue = "1", nextLogic = "and" },
                new PerfExpStruct { field = "MC0000000000000", operatorString = ">", operatorValue = "0", nextLogic = "" } } } } };
            var region = new RNOP.UIDS.CDMA.Model.Template.Region { currentLevel = "L00604", netElements = new List<string> { "S1", "S2", "S3" } };
            Result result = ((IResultObject)Call("ITemplateQuery", "GetResultObject", "1")).CurrentFieldsResult;
            // The undefined counter's condition is dropped, leaving only drops > 1. S1 at 10h (3)
            // and S3 (9) pass, while S1 at 11h has 1 and S2 has 0.
            Assert.Equal(new[] { "S1:3", "S3:9" }, Rows(TemplateQuery.GetTemplateData("小区性能", region, expression, result,
                new AlysTime(new DateTime(2010, 6, 1), new DateTime(2010, 6, 1))), "oid", "MC0060400000020").OrderBy(r => r));
        }

        [Fact]
        public void TemplateConditionsWithACustomCounterLeaveOutTheHoursWhoseCounterIsEmpty()
        {
            InsertTemplates();
            // 自定义指标为话务量的两倍；S2的话务量和掉话次数为空：两倍话务量>10或掉话次数>1
            TestDatabase.Execute("insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, level_id, counter_type, service_type, equip_name, formula, is_used, is_valid) values " +
                "('MC0060499999001',1,6,'perf_sector_1x_c_hw_v6','两倍话务量','L00604',3,1,'" + Environment.UserName + "','[MC0060400000016]*2',1,1)",
                "update perf_sector_1x_c_hw_v6_3 set F0016 = null, F0020 = null where oid = 'S2'");
            PerfExpression expression = new PerfExpression { expressionStruct = new[] { new ExpressionStruct { nextLogic = "", perfES = new[] {
                new PerfExpStruct { field = "MC0060499999001", operatorString = ">", operatorValue = "10", nextLogic = "or" },
                new PerfExpStruct { field = "MC0060400000020", operatorString = ">", operatorValue = "1", nextLogic = "" } } } } };
            var region = new RNOP.UIDS.CDMA.Model.Template.Region { currentLevel = "L00604", netElements = new List<string> { "S1", "S2", "S3" } };
            Result result = ((IResultObject)Call("ITemplateQuery", "GetResultObject", "1")).CurrentFieldsResult;
            // S1 at 10h has 5.5 × 2 = 11 > 10 and passes. S1 at 11h has 9 and 1 drop and fails
            // both conditions. S3 has 18 > 10 and passes. S2's null values leave its hour out
            // despite the "or".
            Assert.Equal(new[] { "S1:3", "S3:9" }, Rows(TemplateQuery.GetTemplateData("小区性能", region, expression, result,
                new AlysTime(new DateTime(2010, 6, 1), new DateTime(2010, 6, 1))), "oid", "MC0060400000020").OrderBy(r => r));
        }

        [Fact]
        public void TopNResultsAreOfTheTasksOfTheUsersCitiesOrOfTheWholeProvince()
        {
            // 用户的地市为1、2：地市列表12的任务不在其中，0为全省
            TestDatabase.Execute("insert into wf_top_temp_def values (1,'小区')",
                "insert into wf_top_task_cfg values (1,1,'other','1'),(2,1,'other','12'),(3,1,'other','0'),(4,1,'other','2,3')",
                "insert into wf_top_ne_result (top_date, task_id, oid, rang_inst_detail, top_n, is_question) values " +
                "('2010-06-01 00:00:00',1,'S1','a',1,0),('2010-06-01 00:00:00',2,'S12','a',1,0),('2010-06-01 00:00:00',3,'S0','a',1,0),('2010-06-01 00:00:00',4,'S2','a',1,0)");
            // Task 1 (city 1), task 3 ("0", whole province) and task 4 ("2,3", holding city 2)
            // qualify. Task 2's "12" is not matched on its digits. The calls with and without the
            // leading "1" return the same tasks.
            Assert.Equal(new[] { "1", "3", "4" }, Rows((DataTable)Call("ITemplateQuery", "GetTOPNResult", "1", "2010-06-01", "2010-06-02", "0"), "task_id"));
            Assert.Equal(new[] { "1", "3", "4" }, Rows((DataTable)Call("ITemplateQuery", "GetTOPNResult", "2010-06-01", "2010-06-02", "0"), "task_id"));
        }

        [Fact]
        public void CellColourIsTheColourOfTheFirstConditionTheValuePasses()
        {
            // MC1's rules in list order are [1,5] inclusive, (5,10) exclusive and >= 10; MC2 has
            // the half-open range [0,1).
            List<CustomField> fields = new List<CustomField>
            {
                new CustomField { field = "MC1", operatorType = "[ ]", operatorValue = "1,5", displayColor = Color.Green },
                new CustomField { field = "MC1", operatorType = "( )", operatorValue = "5,10", displayColor = Color.Yellow },
                new CustomField { field = "MC1", operatorType = ">=", operatorValue = "10", displayColor = Color.Red },
                new CustomField { field = "MC2", operatorType = "[ )", operatorValue = "0,1", displayColor = Color.Blue }
            };
            Func<string, string, Color> colour = (field, text) => TemplateQuery.GetCellColor(field, text, fields);
            // Rules are tried in list order and the first one passed gives the colour, so 5 falls
            // in [1,5] and is green.
            Assert.Equal(Color.Green, colour("MC1", "1"));
            Assert.Equal(Color.Green, colour("MC1", "5"));
            Assert.Equal(Color.Yellow, colour("MC1", "7.5"));
            Assert.Equal(Color.Red, colour("MC1", "10"));
            // When no rule is passed the colour is White: 0.5 is below every MC1 range, 1 is
            // outside MC2's [0,1), and an empty value or an unlisted field also gives White.
            Assert.Equal(Color.White, colour("MC1", "0.5"));
            Assert.Equal(Color.White, colour("MC2", "1"));
            Assert.Equal(Color.White, colour("MC1", ""));
            Assert.Equal(Color.White, colour("MC3", "2"));
        }

        [Fact]
        public void GisMapDataOfTheCityItsCellsCountersThemeParametersAndKpiTemplates()
        {
            // Repeater R2 belongs to city 2 and stays off city 1's map. Parameter F0001 holds each
            // sector's PN for the theme data.
            TestDatabase.Execute(
                "insert into ne_repeater_c (oid, time_stamp, serial_no, lc_name, city_id, cover_model, related_sector, pn, longitude, latitude) values " +
                "('R1','2010-06-01 00:00:00',0,'天河直放站',1,'光纤','S1',10,113.33,23.14),('R2','2010-06-01 00:00:00',0,'福田直放站',2,'无线','S21',40,114.05,22.54)",
                "insert into ne_indoor_c (oid, time_stamp, serial_no, lc_name, city_id, related_sector, pn) values ('I1','2010-06-01 00:00:00',0,'天河城室分',1,'S2',20)",
                "insert into mod_common_paraview (view_para_id, vendor_id, version_id, level_id, table_name, column_name) values (1,1,6,'L00604','para_sector_1x_c_hw_v6','F0001')",
                "insert into mod_commongis_themepara values (1,'PN',1,1,1),(2,'T_ADD',2,0,2)",
                "insert into para_sector_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, lc_name, F0001) values ('S1','2010-06-01 00:00:00',0,1,'天河1',10),('S3','2010-06-01 00:00:00',0,1,'越秀1',30)");
            Assert.Equal(new[] { "R1:S1:光纤" }, Rows((DataTable)Call("ICommonGis", "GetRepeaterMapData", "1", "2010-06-01"), "oid", "relatedSector", "coverModel"));
            Assert.Equal(new[] { "I1:S2" }, Rows((DataTable)Call("ICommonGis", "GetIndoorMapData", "1", "2010-06-01"), "oid", "relatedSector"));
            // The sums cover S1's two hours and S2's one. Traffic is 5.5 + 4.5 + 2 = 12, averaging
            // 12 / 3 = 4. Drops are 3 + 1 + 0 = 4, averaging 4 / 3 ≈ 1.3333.
            DataTable stat = (DataTable)Call("ICommonGis", "GetPerfStatData", "S1,S2", "MC0060400000016,MC0060400000020", "1,2", "StartDate=2010-06-01;EndDate=2010-06-01");
            Assert.Equal(new[] { "TCH话务量(不含切换)(话音):12:4", "TCH掉话次数:4:1.3333" }, Rows(stat, "counterName", "statValueSum", "statValueAvg"));
            // S1 at 11h (1) and S2 (0) fall in range 1; S1 at 10h (3) and S3 (9) fall in range 2.
            // The rows are sorted because their order is not part of the check.
            DataTable ranges = (DataTable)Call("ICommonGis", "GetSKpiRangeData", "CityID=1;CellOid=S1,S2,S3", "MC0060400000020",
                "RangeID=1;MinValue=0;MaxValue=2,RangeID=2;MinValue=2;MaxValue=10", "StartDate=2010-06-01;EndDate=2010-06-01");
            Assert.Equal(new[] { "1:S1:1", "1:S2:0", "2:S1:3", "2:S3:9" }, Rows(ranges, "rangeID", "oid", "MC0060400000020").OrderBy(r => r));
            Assert.Equal(new[] { "1:PN" }, Rows((DataTable)Call("ICommonGis", "GetGisThemePara"), "themeParaID", "themeParaName"));
            Assert.Equal(new[] { "S1:天河1:10", "S3:越秀1:30" }, Rows((DataTable)Call("ICommonGis", "GetThemeParaData", "CityID=1", "1", "2010-06-01"), "oid", "lcName", "F0001"));

            // u1's template has two ranges. A second template for u2 is added so the per-user
            // listing can be seen to leave it out.
            Call("ICommonGis", "AddSKpiTemplate", "TemplateName=掉话门限;CounterID=MC0060400000020;CounterName=TCH掉话次数;RangeNum=2;UserID=u1;IsSystem=0",
                "RangeID=1;ColorValue=-16711936;MinValue=0;MaxValue=2,RangeID=2;ColorValue=-65536;MinValue=2;MaxValue=10");
            Call("ICommonGis", "AddSKpiTemplate", "TemplateName=他人门限;CounterID=MC0060400000016;CounterName=TCH话务量;RangeNum=1;UserID=u2;IsSystem=0", "RangeID=1;ColorValue=-1;MinValue=0;MaxValue=9");
            Assert.Equal(new[] { "1:掉话门限" }, Rows((DataTable)Call("ICommonGis", "GetSKpiTemplate", "u1"), "templateID", "templateName"));
            Assert.Equal(new[] { "1:0:2", "2:2:10" }, Rows((DataTable)Call("ICommonGis", "GetSKpiTempRange", "1"), "rangeID", "minValue", "maxValue"));
            // Updating an id with no template (9) yields a failure ActionResult rather than an
            // exception.
            Assert.Equal("修改失败！", ((ActionResult)Call("ICommonGis", "UpdateSKpiTemplate", "TemplateID=9;TemplateName=x;CounterID=MC0060400000020;CounterName=x;RangeNum=0;UserID=u1;IsSystem=0", "[]")).Message);
        }

        [Fact]
        public void KpiRangesIncludeTheirMinimumAndTheLastAlsoItsMaximum()
        {
            // The rows start with rangeID 0 and an empty name; GetSKpiRangeData overwrites each
            // row's range in place and fills lcName from the sector data.
            MDataTable values = new MDataTable();
            values.Columns.Add("rangeID", typeof(int));
            values.Columns.Add("lcName");
            values.Columns.Add("oid");
            values.Columns.Add("value");
            foreach (string value in new[] { "0", "1.999", "2", "10", "10.5", "-1" })
                values.Rows.Add(0, "", "S1", value);
            KpiRange[] ranges = { new KpiRange { RangeID = 1, MinValue = 0, MaxValue = 2 }, new KpiRange { RangeID = 2, MinValue = 2, MaxValue = 10 } };
            new BLL.GIS.CommonGis().GetSKpiRangeData(values, ranges);
            // Each range includes its minimum, so 2 goes to range 2, not range 1. Only the last
            // range also includes its maximum, so 10 is in range 2. Values 10.5 and -1 fit no
            // range and get -1.
            Assert.Equal(new[] { "1", "2", "2", "2", "-1", "-1" }, Rows(values, "rangeID"));
            Assert.Equal("天河1", values.Rows[0]["lcName"]);
        }

        [Fact]
        public void ThemeTableOfSitesGivesTheirCellsUnderTheKeyField()
        {
            TestDatabase.Execute("insert into necur_bts_c (oid, lc_name, city_id) values ('B1','天河站',1),('B2','越秀站',1)");
            DataTable sites = new DataTable();
            sites.Columns.Add("btsOid");
            sites.Columns.Add("value");
            sites.Rows.Add("B1", "5");
            sites.Rows.Add("B2", "7");
            // Each site row is repeated for every sector whose related_bts is that site, with the
            // sector oid written under the key column. B1 gives S1 and S2 with 5, and B2 gives S3
            // with 7.
            Assert.Equal(new[] { "S1:5", "S2:5", "S3:7" }, Rows(new BLL.GIS.CommonGis().ThemeTableFormat(sites, "btsOid", "value"), "btsOid", "value").OrderBy(r => r));
        }

        [Fact]
        public void CellDrillDownGivesTheConfigNeighboursTheirPerformanceTheTrendAndTheAlarms()
        {
            // S1 has neighbours S2 and S3. A second performance table holds the neighbours'
            // values. There are alarms on S1, its site B1, and S3.
            TestDatabase.Execute(
                "insert into para_adjcarrsf_1x_c_hw_v6 (oid, time_stamp, serial_no, city_id, related_sector, carr_freq, pn, tgt_oid, tgt_related_sector, tgt_related_bts, tgt_carr_freq, tgt_pn) values " +
                "('S1.1','2010-06-01 00:00:00',0,1,'S1',283,10,'S2.1','S2','B1',283,20),('S1.1','2010-06-01 00:00:00',0,1,'S1',283,10,'S3.1','S3','B2',283,30)",
                "insert into perf_sector_c_3 (oid, city_id, start_time, s_hour, F0016, F0020) values " +
                "('S2',1,'2010-06-01 10:00:00',10,2,0),('S3',1,'2010-06-01 10:00:00',10,9,9),('S1',1,'2010-06-01 10:00:00',10,5.5,3)",
                "insert into alm_info (oid, obj_cnname, vendor, city_id, severity, orig_severity, occur_time) values " +
                "('S1','天河1','HW',1,1,'紧急','2010-06-01 08:10:00'),('B1','天河站','HW',1,2,'重要','2010-06-01 12:00:00'),('S3','越秀1','HW',1,1,'紧急','2010-06-01 09:00:00')");
            const string day = "StartDate=2010-06-01;EndDate=2010-06-01";
            Assert.Equal(new[] { "S1:天河1:10" }, Rows((DataTable)Call("ICellAlys", "GetCellConfig", "S1", "2010-06-01"), "oid", "lc_name", "pn"));
            Assert.Equal(new[] { "S2.1:20", "S3.1:30" }, Rows((DataTable)Call("ICellAlys", "GetAdjCellPara", "S1", "2010-06-01"), "tgt_oid", "tgt_pn"));
            // Neighbour performance lists S2 and S3 only, not S1 itself.
            Assert.Equal(new[] { "S2:天河2:2:0", "S3:越秀1:9:9" }, Rows((DataTable)Call("ICellAlys", "GetAdjCellPerf", "S1", day), "oid", "lc_name", "MC0060400000016", "MC0060400000020"));
            // The trend includes hour 11, which only perf_sector_1x_c_hw_v6_3 holds for S1, so it
            // is read from that table and not from perf_sector_c_3.
            Assert.Equal(new[] { "10:5.5:3", "11:4.5:1" }, Rows((DataTable)Call("ICellAlys", "CellCounterTrend", "S1", day), "start_time", "MC0060400000016", "MC0060400000020"));
            // Only the alarms of S1 and of its site B1 are given; S3's alarm, on another site, is
            // not.
            Assert.Equal(new[] { "S1:紧急", "B1:重要" }, Rows((DataTable)Call("ICellAlys", "CellSectorInfo", "S1", day), "oid", "orig_severity"));
            // An unknown oid raises an exception rather than giving an empty table.
            Assert.Equal("没有找到指定OID对应的小区对象", Error(() => Call("ICommonGis", "GetNeBaseData", "S9", "L00604", "2010-06-01")).Message);
        }

        [Fact]
        public void AreaTrafficBalanceComparesTheSitesWithinTheDistanceOfTheSector()
        {
            // B2 is 0.005° east of S1, about 0.005 × 111.3 km × cos 23.14° ≈ 0.51 km, so it is
            // within 2 km. B0 at 113.500, 23.300 is about 25 km away. The cfgdata row picks F0016
            // as the counter and names its result column.
            TestDatabase.Execute(
                "insert into necur_bts_c (oid, lc_name, city_id, longitude, latitude) values ('B0','从化站',1,113.500,23.300),('B1','天河站',1,113.330,23.140),('B2','越秀站',1,113.335,23.140)",
                "update necur_sector_c set longitude=113.330, latitude=23.140 where oid='S1'",
                "create table perf_bts_c_3 (oid text, city_id integer, start_time datetime, s_hour integer, F0016 real)",
                "insert into perf_bts_c_3 values ('B0',1,'2010-06-01 10:00:00',10,1),('B1',1,'2010-06-01 10:00:00',10,5),('B2',1,'2010-06-01 10:00:00',10,7)",
                "insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values ('SectorTrafficPoise','F0016','话务量',1,1)");
            // S1 两公里内的基站B1、B2（B0在25公里外）
            Assert.Equal(new[] { "B1:5", "B2:7" }, Rows((DataTable)Call("ICellAlys", "SectorTrafficPoiseCheck", "S1", "StartDate=2010-06-01;EndDate=2010-06-01", "2"), "bts_oid", "话务量"));
        }
    }
}
