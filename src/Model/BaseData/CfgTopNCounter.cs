/*
 * Maps rows of the cfg_topn_counter table to CfgTopNCounter objects whose Key is the counter id,
 * and offers two static lookups through one shared entity builder. GetCounterListAtSectorLevel
 * filters on a fixed level id, the validity flag and a set of range values, and returns the rows
 * ordered by OrderId. GetCounterById fetches a single row by key. The builder is resolved from the
 * service locator when the class is first used, so an IEntityBuilder must be registered before
 * either lookup runs.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// Topn的计数器设置
    /// </summary>
    [TableMap("cfg_topn_counter", CacheScope.IgnoreDate)]
    public class CfgTopNCounter:IEntityWithKey
    {
        /// <summary>
        /// Get method of Counter_Id Key
        /// </summary>
        public string Key
        {
            get
            {
                // Key and CounterId share the counterId field, so changing CounterId also changes
                // the key that identifies this row.
                return this.counterId;
            }
        }
        private string counterId;
        /// <summary>
        /// 计数器编号
        /// </summary>
        [FieldMap("Counter_Id")]
        public string CounterId
        {
            get { return counterId; }
            set { counterId = value; }
        }
        private string counterName;
        /// <summary>
        /// 计数器名称
        /// </summary>
        [FieldMap("Counter_Name")]
        public string CounterName
        {
            get { return counterName; }
            set { counterName = value; }
        }
        private string levelId;
        /// <summary>
        /// 统计等级ID
        /// </summary>
        [FieldMap("Level_Id")]
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }
        private int topnNum;
        /// <summary>
        /// TOPN数量上限
        /// </summary>
        [FieldMap("Topn_Num")]
        public int TopnNum
        {
            get { return topnNum; }
            set { topnNum = value; }
        }
        private string topnType;
        /// <summary>
        /// TOPN类型
        /// </summary>
        [FieldMap("Topn_Type")]
        public string TopnType
        {
            get { return topnType; }
            set { topnType = value; }
        }
        private int topnRange;
        /// <summary>
        /// 排序范围
        /// </summary>
        [FieldMap("Topn_Range")]
        public int TopnRange
        {
            get { return topnRange; }
            set { topnRange = value; }
        }
        private string topnGP;
        [FieldMap("Topn_GP")]
        public string TopnGP
        {
            get { return topnGP; }
            set { topnGP = value; }
        }
        private string tableName;
        /// <summary>
        /// 计数器对应原表名称
        /// </summary>
        [FieldMap("Table_Name")]
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }
        private int isValid;
        /// <summary>
        /// 计数器是否有效
        /// </summary>
        [FieldMap("Is_Valid")]
        public int IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }
        private int orderId;
        /// <summary>
        /// 排序码
        /// </summary>
        [FieldMap("Order_Id")]
        public int OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }
        /// <summary>
        /// Static readonly, so both lookups share the same builder for as long as the class is
        /// loaded.
        /// </summary>
        private static readonly IEntityBuilder Builder
            = RNOP.Framework.ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// 获得topn列表数据
        /// </summary>
        /// <returns>IList</returns>
        public static IList<CfgTopNCounter> GetCounterListAtSectorLevel(bool isProvince)
        {
            QueryCondition c = QueryCondition.Create<CfgTopNCounter>();
            // Only rows at this one fixed level and with IsValid exactly 1 are returned; any other
            // IsValid value is excluded.
            c.AddAndElement("LevelId", ConditionOp.Equals, "L00604");
            c.AddAndElement("IsValid", ConditionOp.Equals, 1);
            // TopnRange must be 0 or the scope value. With isProvince true the set is {0, 1}, and
            // with false it is {0, 2}, so rows with range 0 appear in both results.
            int topnRange = 1;
            if (!isProvince)
            {
                topnRange = 2;
            }
            c.AddAndElement("TopnRange", ConditionOp.In, new object[] { 0, topnRange });
            // Sorting on OrderId sets the order of the returned list; rows that share an OrderId
            // have no order defined here.
            SortSpec sort = SortSpec.Create<CfgTopNCounter>("OrderId");
            return Builder.GetList<CfgTopNCounter>(c, sort);
        }
        /// <summary>
        /// 根据计数器ID得到计数器对象
        /// </summary>
        /// <param name="counterId">计数器ID</param>
        /// <returns></returns>
        public static CfgTopNCounter GetCounterById(string counterId)
        {
            // Looks the counter up by key, which is the same value Key returns; the result for an
            // unknown id is whatever the builder's GetOne gives.
            return Builder.GetOne<CfgTopNCounter>(counterId);
        }
    }
}
