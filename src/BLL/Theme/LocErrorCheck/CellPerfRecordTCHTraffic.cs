/*
 * Maps rows of a sector performance table to objects and offers three static queries over them
 * that differ only in the metric tests they add. Each query bounds StartTime to the whole analysis
 * period, optionally adds one statistics hour and its metric tests, clones that group as timeExpr,
 * and hands both to addObjFilterToCondition. That method narrows the query by the most specific
 * object level present in the filter. addObjFilterIdsToCondition puts the first id on the main
 * condition and each further id in an OR expression built from a copy of timeExpr, so every id is
 * tested with the same time and metric tests. The shared Builder runs the condition and returns
 * the mapped list.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.BaseData;
using System.IO;

namespace RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck
{
    /// <summary>
    /// 获取小区性能记录的流量值之类的？
    /// </summary>
    [TableMap("perf_sector_1x_c_3", RNOP.UIDS.CustomObjects.Mapper.CacheScope.ForProvider)]
    public class CellPerfRecordTCHTraffic
    {
        /// <summary>
        /// Shared by all queries of the class and resolved once from the service locator when the
        /// type is first used.
        /// </summary>
        private static readonly IEntityBuilder Builder
           = ServiceLocator.GetInstance<IEntityBuilder>();



        /// <summary>
        /// 查询有流量值的小区
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public static IList<CellPerfRecordTCHTraffic> FindHaveTraffic(ObjFilter objFilter, AlysTime alysTime)
        {
            QueryCondition condition = QueryCondition.Create<CellPerfRecordTCHTraffic>();
            DateTime beginTime = alysTime.StartDate;
            // The upper bound is exclusive and one day past EndDate, so the whole last day counts:
            // for date-only values, a period from the 1st to the 3rd selects start times from the
            // 1st up to, but not including, the 4th.
            DateTime endTime = alysTime.EndDate.AddDays(1);
            condition.AddAndElement("StartTime", ConditionOp.Geq, beginTime);
            condition.AddAndElement("StartTime", ConditionOp.Less, endTime);
            // An hour filter is added only when exactly one hour is given; with two or more hours,
            // or none, every hour in the period is returned.
            if (alysTime.Hours != null)
            {
                if (alysTime.Hours.Length == 1)
                    condition.AddAndElement("StatHour", alysTime.Hours[0]);
            }
            // Keeps only records whose traffic value is present.
            condition.AddAndElement("Traffic", ConditionOp.NotNull, 0);

            // Cloned after the time, hour and metric tests and before any object id is added, so
            // the copies used for further ids hold those tests without an id.
            ConditionGroup timeExpr = condition.DefaultGroup.Clone();
            addObjFilterToCondition(objFilter, condition, timeExpr);

            IList<CellPerfRecordTCHTraffic> records
                = Builder.GetList<CellPerfRecordTCHTraffic>(condition);
            return records;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static IList<CellPerfRecordTCHTraffic> PerformCheck(
            ObjFilter objFilter, AlysTime alysTime)
        {
            QueryCondition condition = QueryCondition.Create<CellPerfRecordTCHTraffic>();
            DateTime beginTime = alysTime.StartDate;
            DateTime endTime = alysTime.EndDate.AddDays(1);
            condition.AddAndElement("StartTime", ConditionOp.Geq, beginTime);
            condition.AddAndElement("StartTime", ConditionOp.Less, endTime);
            if (alysTime.Hours != null)
            {
                if (alysTime.Hours.Length == 1)
                    condition.AddAndElement("StatHour", alysTime.Hours[0]);
            }
            // Unlike FindHaveTraffic, Traffic is not tested here; a record needs a SwitchCount
            // above zero and a present TrafficSwitch.
            condition.AddAndElement("SwitchCount", ConditionOp.Greater, 0);
            condition.AddAndElement("TrafficSwitch", ConditionOp.NotNull, 0); 
                      
            ConditionGroup timeExpr = condition.DefaultGroup.Clone();
            addObjFilterToCondition(objFilter, condition, timeExpr);

            IList<CellPerfRecordTCHTraffic> records
                = Builder.GetList<CellPerfRecordTCHTraffic>(condition);
            return records;
        }




        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static IList<CellPerfRecordTCHTraffic> PerformCheck1(
            ObjFilter objFilter, AlysTime alysTime)
        {
            QueryCondition condition = QueryCondition.Create<CellPerfRecordTCHTraffic>();
            DateTime beginTime = alysTime.StartDate;
            DateTime endTime = alysTime.EndDate.AddDays(1);
            condition.AddAndElement("StartTime", ConditionOp.Geq, beginTime);
            condition.AddAndElement("StartTime", ConditionOp.Less, endTime);
            if (alysTime.Hours != null)
            {
                if (alysTime.Hours.Length == 1)
                    condition.AddAndElement("StatHour", alysTime.Hours[0]);
            }
            // Here SwitchCount only has to be present, while SwitchSuccessCount must be above
            // zero, so cells with switches but no successful one are left out.
            condition.AddAndElement("SwitchCount", ConditionOp.NotNull, 0);
            condition.AddAndElement("SwitchSuccessCount", ConditionOp.Greater, 0);

            ConditionGroup timeExpr = condition.DefaultGroup.Clone();
            addObjFilterToCondition(objFilter, condition, timeExpr);

            IList<CellPerfRecordTCHTraffic> records
                = Builder.GetList<CellPerfRecordTCHTraffic>(condition);
            return records;
        }



        #region 过滤对象
        /// <summary>
        /// 为对象过滤器增加数据
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="condition"></param>
        private static void addObjFilterToCondition(ObjFilter objFilter,
            QueryCondition condition, ConditionGroup timeExpr)
        {
            // Only the most specific non-empty level is applied, in the order cell, BTS, BSC, MSC,
            // district, city; a filter with both cell and city ids filters by cell only, and one
            // with no ids adds no object condition at all.
            if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
            {
                addObjFilterIdsToCondition<string>(
                    condition, timeExpr, objFilter.CellOid, "Oid");
            }
            else if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
            {
                addObjFilterIdsToCondition<string>(
                    condition, timeExpr, objFilter.BtsOid, "RelatedBts");
            }
            else if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
            {
                addObjFilterIdsToCondition<string>(
                    condition, timeExpr, objFilter.BscOid, "RelatedBsc");
            }
            else if (objFilter.MscOid != null && objFilter.MscOid.Length > 0)
            {
                addObjFilterIdsToCondition<string>(
                    condition, timeExpr, objFilter.MscOid, "RelatedMsc");
            }
            else if (objFilter.DistrictID != null && objFilter.DistrictID.Length > 0)
            {
                addObjFilterIdsToCondition<uint>(
                    condition, timeExpr, objFilter.DistrictID, "DistrictId");
            }
            else if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                addObjFilterIdsToCondition<uint>(
                    condition, timeExpr, objFilter.CityID, "CityId");
            }
        }

        /// <summary>
        /// With ids A, B and C, A is added to the main condition, and B and C each go into their
        /// own OR expression made of a copy of timeExpr plus that id. An empty id list adds
        /// nothing.
        /// </summary>
        private static void addObjFilterIdsToCondition<T>(QueryCondition condition, ConditionGroup timeExpr,
            IEnumerable<T> idArray, string propertyName)
        {
            int i = 0;
            foreach (T item in idArray)
            {
                // The first id goes on the main condition, which already holds the time and metric
                // tests, so it needs no copy of timeExpr.
                if (i == 0)
                {
                    condition.AddAndElement(propertyName, item);
                }
                else
                {
                    ConditionGroup tempExpr = timeExpr.Clone();
                    tempExpr.Add(propertyName, item);
                    condition.AddOrExpression(tempExpr);
                }

                i++;
            }
        }
        #endregion

        /// <summary>
        /// 性能范型KEY
        /// </summary>
        [FieldMap("oid")]
        public string Oid
        {
            get { return oid; }
            set { oid = value; }
        }

        [FieldMap("city_id")]
        public int CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }

        [FieldMap("district_id")]
        public int DistrictId
        {
            get { return districtId; }
            set { districtId = value; }
        }

        [FieldMap("related_msc")]
        public string RelatedMsc
        {
            get { return relatedMsc; }
            set { relatedMsc = value; }
        }

        [FieldMap("related_bsc")]
        public string RelatedBsc
        {
            get { return relatedBsc; }
            set { relatedBsc = value; }
        }

        [FieldMap("related_bts", IncludeInSelect = false)]
        public string RelatedBts
        {
            // Named only in conditions, such as the BTS filter; it is marked not to be selected,
            // has no setter, and reading it throws.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Explicitly selected; every query bounds this column by the analysis period.
        /// </summary>
        [FieldMap("start_time", IncludeInSelect = true)]
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        [FieldMap("s_hour", IncludeInSelect = false)]
        public int StatHour
        {
            // Named only by the single-hour condition; like RelatedBts it is not selected and
            // reading it throws.
            get { throw new NotSupportedException(); }
        }

        [FieldMap("F0023")]
        public Nullable<float> Traffic
        {
            // Nullable, so a missing traffic value stays null instead of becoming zero.
            get { return traffic; }
            set { traffic = value; }
        }

        [FieldMap("F0119")]
        public double SwitchCount
        {
            get { return switchCount; }
            set { switchCount = value; }
        }

        [FieldMap("F0022")]
        public double TrafficSwitch
        {
            get { return trafficSwitch; }
            set { trafficSwitch = value; }
        }

        [FieldMap("F0120")]
        public double SwitchSuccessCount
        {
            get { return switchSuccessCount; }
            set { switchSuccessCount = value; }
        }

        [FieldMap("F0121")]
        public double SwitchSuccessRate
        {
            get { return switchSuccessRate; }
            set { switchSuccessRate = value; }
        }
        /// <summary>
        /// Backing fields filled through the property setters; RelatedBts and StatHour have none.
        /// </summary>
        private string oid;
        private int cityId;
        private int districtId;
        private string relatedMsc;
        private string relatedBsc;
        private DateTime startTime;
        private Nullable<float> traffic;
        private double switchCount;
        private double trafficSwitch;
        private double switchSuccessCount;
        private double switchSuccessRate;
    }


}
