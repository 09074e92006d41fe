/*
 * Maps rows of the cdl_cfg_assign_msisdn table, each holding a Min range and a number range tied
 * to an Ndc, city and province. Two static GetCMinList overloads query it through one shared
 * builder. One finds rows whose Min range contains a given value. The other splits a number string
 * into an Ndc and a four-digit segment, then finds rows whose number range contains that segment.
 * Both return every row when their argument is null (or, for the string, empty), because no
 * condition is then added.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model
{
    /// <summary>
    /// MIN实体
    /// </summary>
    [TableMap("cdl_cfg_assign_msisdn", CacheScope.IgnoreState)]
    public class CMin
    {
        private static readonly IEntityBuilder Builder
            = ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// 获取CMin实体列表
        /// </summary>
        /// <param name="min">Min</param>
        /// <returns>CMin实体列表</returns>
        public static IList<CMin> GetCMinList(int? min)
        {
            QueryCondition c = QueryCondition.Create<CMin>();
            if (min.HasValue)
            {
                // The range test is inclusive: a row matches when MinStart <= min <= MinEnd. With
                // min 500, a row spanning 100 to 500 matches and a row starting at 501 does not.
                c.AddAndElement("MinStart", ConditionOp.LessOrEqual, min);
                c.AddAndElement("MinEnd", ConditionOp.GreaterOrEqual, min);
            }
            return Builder.GetList<CMin>(c);
        }
        /// <summary>
        /// 获取CMin实体列表
        /// </summary>
        /// <param name="number">号码</param>
        /// <returns>CMin实体列表</returns>
        public static IList<CMin> GetCMinList(string number)
        {
            QueryCondition c = QueryCondition.Create<CMin>();
            if (!string.IsNullOrEmpty(number))
            {
                // The number needs at least seven characters, all digits in positions 0 to 6;
                // otherwise Substring or int.Parse throws. The first three characters are parsed
                // as an integer, so leading zeros drop: for 0121234567 the Ndc compared is 12.
                c.AddAndElement("Ndc", ConditionOp.Equals, int.Parse(number.Substring(0, 3)));
                // Characters 3 to 6 form the segment, which is tested inclusively against
                // MsisdnStart and MsisdnEnd. For 1234567890 the Ndc is 123 and the segment is
                // 4567; everything after the seventh character is ignored.
                c.AddAndElement("MsisdnStart", ConditionOp.LessOrEqual, int.Parse(number.Substring(3, 4)));
                c.AddAndElement("MsisdnEnd", ConditionOp.GreaterOrEqual, int.Parse(number.Substring(3, 4)));
            }
            return Builder.GetList<CMin>(c);
        }
        /// <summary>
        /// 获取CMin表的数据表
        /// </summary>
        /// <returns>数据表</returns>
        public static MDataTable GetCMinTable()
        {
            return null;
        }
        int? minEnd;
        /// <summary>
        /// Min结束值
        /// </summary>
        [FieldMap("min_end")]
        public int? MinEnd
        {
            get { return minEnd; }
            set { minEnd = value; }
        }
        int? msisdnEnd;
        /// <summary>
        /// 号码结束值
        /// </summary>
        [FieldMap("msisdn_end")]
        public int? MsisdnEnd
        {
            get { return msisdnEnd; }
            set { msisdnEnd = value; }
        }
        int? minStart;
        /// <summary>
        /// Min开始值
        /// </summary>
        [FieldMap("min_start")]
        public int? MinStart
        {
            get { return minStart; }
            set { minStart = value; }
        }
        int? msisdnStart;
        /// <summary>
        /// 号码开始值
        /// </summary>
        [FieldMap("msisdn_start")]
        public int? MsisdnStart
        {
            get { return msisdnStart; }
            set { msisdnStart = value; }
        }
        int? ndc;
        /// <summary>
        /// 编码(最小为000)
        /// </summary>
        [FieldMap("ndc")]
        public int? Ndc
        {
            // Held as an integer, so a code written 012 is stored as 12, which matches how the
            // string overload parses it.
            get { return ndc; }
            set { ndc = value; }
        }
        string cityName;
        /// <summary>
        /// 城市
        /// </summary>
        [FieldMap("city_name")]
        public string CityName
        {
            get { return cityName; }
            set { cityName = value; }
        }
        string provName;
        /// <summary>
        /// 省
        /// </summary>
        [FieldMap("prov_name")]
        public string ProvName
        {
            get { return provName; }
            set { provName = value; }
        }
    }
}
