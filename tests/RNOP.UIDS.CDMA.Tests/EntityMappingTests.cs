/*
 * Checks that the attribute-mapped entity builder turns database rows into typed objects. The
 * constructor creates and fills the current and dated history tables for OrmCell and the OrmUser
 * table, then fetches IEntityBuilder from the service locator. Each test reads those rows back as
 * lists, single entities, dictionaries or a raw DataTable. It filters and sorts them with
 * conditions and sort specs built from property names or SQL text. The default builder reads
 * necur_ormcell_c, while a builder obtained for a date reads the ne_ormcell_c rows stamped on that
 * day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using Xunit;

namespace RNOP.UIDS.CDMA.Tests
{
    public class EntityMappingTests
    {
        // 网元表名：当前数据在necur_ormcell_c，按日期的历史数据在ne_ormcell_c
        [TableMap("ormcell_c", CacheScope.ByDate)]
        private class OrmCell : IEntityWithKey
        {
            /// <summary>
            /// No public constructor is needed: the builder still produces OrmCell instances in
            /// every test below.
            /// </summary>
            private OrmCell()
            {
            }

            [FieldMap] public string Oid { get; set; }
            [FieldMap("lc_name")] public string Name { get; set; }
            /// <summary>
            /// A FieldMap without a name maps to the snake-case column, so CityId reads city_id and
            /// BirthDate reads birth_date, as the column list checked in ConditionsAndSort shows.
            /// </summary>
            [FieldMap] public int CityId { get; set; }
            /// <summary>
            /// is_indoor stores 1 or 0; IntToBool turns c1's 1 into true and c2's 0 into false.
            /// </summary>
            [FieldMap(ConvertMethod = ConvertMethods.IntToBool)] public bool IsIndoor { get; set; }
            /// <summary>
            /// Nullable, so c2's null birth_date reads back as null.
            /// </summary>
            [FieldMap] public DateTime? BirthDate { get; set; }
            /// <summary>
            /// Key has no FieldMap, so no column is selected for it; GetDictionary uses its value
            /// as the dictionary key.
            /// </summary>
            public string Key { get { return Oid; } }
        }

        [TableMap("orm_user", CacheScope.None)]
        private class OrmUser : IEntityWithKey
        {
            /// <summary>
            /// With IsKey set, GetOne&lt;OrmUser&gt;("u1") matches the user_id column instead of
            /// going through the Key property.
            /// </summary>
            [FieldMap(IsKey = true)] public string UserId { get; set; }
            [FieldMap] public DateTime ExpireDate { get; set; }
            /// <summary>
            /// u1's null allowed_usages stays null and u2's 5 comes back as 5.
            /// </summary>
            [FieldMap] public int? AllowedUsages { get; set; }
            public string Key { get { return "not used: UserId is the key column"; } }
        }

        private readonly IEntityBuilder builder;

        /// <summary>
        /// Runs before every test, as xUnit builds a fresh instance of the class for each one.
        /// </summary>
        public EntityMappingTests()
        {
            TestDatabase.Create();
            // time_stamp has no mapped property, so GetSourceDataTable leaves it out; the dated
            // builder still picks history rows by it, c1's old row stamped 06-01 and c9 stamped
            // 06-02.
            const string cells = " (oid text, lc_name text, city_id integer, is_indoor integer, birth_date datetime, time_stamp datetime)";
            // The doubled quote in 'B''s楼' is SQL escaping, so the stored name is B's楼.
            TestDatabase.Execute("create table necur_ormcell_c" + cells, "create table ne_ormcell_c" + cells,
                "create table orm_user (user_id text, expire_date datetime, allowed_usages integer)",
                "insert into necur_ormcell_c values ('c1', 'A1路口', 1, 1, '2010-06-01 08:00:00', '2010-06-07 00:00:00')",
                "insert into necur_ormcell_c values ('c2', 'B''s楼', 1, 0, null, '2010-06-07 00:00:00')",
                "insert into necur_ormcell_c values ('c3', 'A2广场', 2, 0, '2010-06-05 00:00:00', '2010-06-07 00:00:00')",
                "insert into ne_ormcell_c values ('c1', '旧名', 1, 0, null, '2010-06-01 00:00:00')",
                "insert into ne_ormcell_c values ('c9', '已拆', 1, 0, null, '2010-06-02 00:00:00')",
                "insert into orm_user values ('u1', '2010-12-31 23:59:59', null)",
                "insert into orm_user values ('u2', '2011-01-31 00:00:00', 5)");
            builder = ServiceLocator.GetInstance<IEntityBuilder>();
        }

        [Fact]
        public void RowsBecomeEntities()
        {
            // City 1 holds c1 and c2, while c3 is city 2; sorting by Oid fixes the order the
            // indexes below rely on.
            IList<OrmCell> list = builder.GetList<OrmCell>(QueryCondition.Create<OrmCell>("CityId", 1), SortSpec.Create<OrmCell>("Oid"));
            Assert.Equal(new[] { "c1", "c2" }, list.Select(c => c.Oid));
            Assert.Equal("A1路口", list[0].Name);
            Assert.True(list[0].IsIndoor);
            Assert.False(list[1].IsIndoor);
            Assert.Equal(new DateTime(2010, 6, 1, 8, 0, 0), list[0].BirthDate);
            Assert.Null(list[1].BirthDate);

            // 没有IsKey列时按IEntityWithKey.Key查找；有IsKey列时按该列查询
            Assert.Equal("B's楼", builder.GetOne<OrmCell>("c2").Name);
            // c9 exists only in the history table, so the default builder finds nothing and
            // returns null.
            Assert.Null(builder.GetOne<OrmCell>("c9"));
            OrmUser user = builder.GetOne<OrmUser>("u1");
            Assert.Equal(new DateTime(2010, 12, 31, 23, 59, 59), user.ExpireDate);
            Assert.Null(user.AllowedUsages);
            Assert.Equal(5, builder.GetOne<OrmUser>("u2").AllowedUsages);
            // A null condition returns all three current cells; the keys are sorted because the
            // dictionary's order is not part of the check.
            Assert.Equal(new[] { "c1", "c2", "c3" }, builder.GetDictionary<OrmCell>(null).Keys.OrderBy(k => k));
        }

        [Fact]
        public void ConditionsAndSort()
        {
            QueryCondition condition = QueryCondition.Create<OrmCell>();
            condition.AddAndElement("CityId", ConditionOp.In, new object[] { 1, 2 });
            // The interval includes 06-01 and excludes 06-05: c1 (06-01 08:00) passes, c3 (exactly
            // 06-05) and c2 (null) do not.
            condition.AddAndElement("BirthDate", ConditionOp.CloseOpenInterval,
                new object[] { new DateTime(2010, 6, 1), new DateTime(2010, 6, 5) });
            Assert.Equal(new[] { "c1" }, builder.GetList<OrmCell>(condition).Select(c => c.Oid));

            SortSpec byName = SortSpec.Create<OrmCell>("Name", SortOrder.Desc);
            // Text conditions use the database column lc_name, whereas Create takes property names
            // such as Name.
            condition = QueryCondition.CreateFromText<OrmCell>("lc_name like 'A%'");
            // Only A1路口 and A2广场 match; descending name order puts c3 before c1.
            Assert.Equal(new[] { "c3", "c1" }, builder.GetList<OrmCell>(condition, byName).Select(c => c.Oid));

            condition = QueryCondition.Create<OrmCell>("IsIndoor", ConditionOp.Equal, false);
            // The OR group widens IsIndoor = false: indoor c1 comes in by its Oid, and c9 matches
            // no current row. Descending by name gives B's楼, A2广场, A1路口, that is c2, c3, c1.
            condition.AddOrExpression("Oid", "c1").Add("Oid", "c9");
            Assert.Equal(new[] { "c2", "c3", "c1" }, builder.GetList<OrmCell>(condition, byName).Select(c => c.Oid));

            // 数据表的列为库中的列名，只选映射的列
            DataTable table = builder.GetSourceDataTable<OrmCell>(QueryCondition.Create<OrmCell>("Name", "B's楼"));
            // The property-name condition on Name matches the apostrophe value, and only the five
            // mapped columns come back, named as in the database.
            Assert.Equal("oid,lc_name,city_id,is_indoor,birth_date",
                string.Join(",", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            Assert.Equal("c2", table.Rows.Cast<DataRow>().Single()["oid"]);
        }

        [Fact]
        public void InputParametersOfAParameterGroupAreFoundByGroupAndByParameter()
        {
            TestDatabase.Execute("create table plat_para_group_inparam (group_id integer, para_id text, order_id integer)",
                "insert into plat_para_group_inparam values (10, 'P1', 2), (10, 'P2', 1), (11, 'P1', 1)");
            // Rows come back in order_id order: group 10 lists P2 (1) before P1 (2), and P1's
            // groups list 11 (1) before 10 (2).
            Assert.Equal(new[] { "P2", "P1" }, ELVOLIX.UIDS.CDMA.Model.BaseData.PlatParaGroupInparam.GetList(10, null).Select(p => p.ParaId));
            Assert.Equal(new[] { 11, 10 }, ELVOLIX.UIDS.CDMA.Model.BaseData.PlatParaGroupInparam.GetList(null, "P1").Select(p => p.GroupId));
        }

        [Fact]
        public void BuilderWithDateReadsTheHistoryOfThatDay()
        {
            // The 15:00 time does not matter: this builder reads ne_ormcell_c rows stamped 06-01,
            // so city 1 yields only c1 with its old name.
            IEntityBuilder june1 = ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(new DateTime(2010, 6, 1, 15, 0, 0));
            OrmCell cell = june1.GetList<OrmCell>(QueryCondition.Create<OrmCell>("CityId", 1)).Single();
            Assert.Equal("旧名", cell.Name);
            // c9 is stamped 06-02, so the 06-01 builder does not see it while the 06-02 builder
            // does.
            Assert.Null(june1.GetOne<OrmCell>("c9"));
            IEntityBuilder june2 = ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(new DateTime(2010, 6, 2));
            Assert.Equal("已拆", june2.GetOne<OrmCell>("c9").Name);
        }
    }
}
