/*
 * Entity mapped to the table alys_adjho_stat_data. Each record carries a source and target OID, a
 * counter id, a stat date and 24 hourly counts, which mapped setters gather into one array. The
 * static finders build a query for a date range, one or more counter ids and the object filter,
 * then load entities through the shared builder. ExistsInAlysTime then looks for activity in the
 * requested hours, or in any hour when none are given. Key joins source and target so that callers
 * can match pairs.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using System.Data.SqlClient;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck
{
    [TableMap("alys_adjho_stat_data", CacheScope.Application)]
    public class AdjHoStatResult
    {
        /// <summary>
        /// Resolved once, when the type is initialised, and shared by all finders.
        /// </summary>
        private readonly static IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        #region Find

        /// <summary>
        /// Loads counter 1 records. EndDate is moved one day forward and compared with LESS, so the
        /// last day counts whole: day 1 to day 3 becomes StatDate &gt;= day 1 and &lt; day 4, given
        /// midnight dates.
        /// </summary>
        public static IList<AdjHoStatResult> FindHoOutAttempts(ObjFilter objFilter, AlysTime alysTime)
        {
            var condition = QueryCondition.Create<AdjHoStatResult>();

            var startDate = alysTime.StartDate;
            var endDate = alysTime.EndDate.AddDays(1);

            condition.AddAndElement("StatDate", ConditionOp.GreatEqual, startDate);
            condition.AddAndElement("StatDate", ConditionOp.LESS, endDate);

            condition.AddAndElement("CounterId", 1);

            // Cloned after the date and counter conditions but before any object id. Every further
            // id's OR branch therefore repeats the date and counter limits.
            var timeExpr = condition.DefaultGroup.Clone();
            addObjFilterToCondition(objFilter, condition, timeExpr);

            IList<AdjHoStatResult> list = Builder.GetList<AdjHoStatResult>(condition);

            return list;
        }

        /// <summary>
        /// Same query as FindHoOutAttempts, but for counter 2.
        /// </summary>
        public static IList<AdjHoStatResult> FindHoOutSuccesses(ObjFilter objFilter, AlysTime alysTime)
        {
            var condition = QueryCondition.Create<AdjHoStatResult>();

            var startDate = alysTime.StartDate;
            var endDate = alysTime.EndDate.AddDays(1);

            condition.AddAndElement("StatDate", ConditionOp.GreatEqual, startDate);
            condition.AddAndElement("StatDate", ConditionOp.LESS, endDate);

            condition.AddAndElement("CounterId", 2);

            var timeExpr = condition.DefaultGroup.Clone();
            addObjFilterToCondition(objFilter, condition, timeExpr);

            IList<AdjHoStatResult> list = Builder.GetList<AdjHoStatResult>(condition);

            return list;
        }

        /// <summary>
        /// Loads counters 1 to 4 together, with the same date range and object filter.
        /// </summary>
        public static IList<AdjHoStatResult> FindInAndOutAttempts(ObjFilter objFilter, AlysTime alysTime)
        {
            var condition = QueryCondition.Create<AdjHoStatResult>();

            var startDate = alysTime.StartDate;
            var endDate = alysTime.EndDate.AddDays(1);

            condition.AddAndElement("StatDate", ConditionOp.GreatEqual, startDate);
            condition.AddAndElement("StatDate", ConditionOp.LESS, endDate);

            condition.AddAndElement("CounterId", ConditionOp.IN, new object[] { 1, 2, 3, 4 });

            var timeExpr = condition.DefaultGroup.Clone();
            addObjFilterToCondition(objFilter, condition, timeExpr);

            IList<AdjHoStatResult> list = Builder.GetList<AdjHoStatResult>(condition);

            return list;
        }

        /// <summary>
        /// Applies only the most specific non-empty level, in the order cell, BTS, BSC, MSC,
        /// district, city. If all are empty, only the date and counter conditions remain.
        /// </summary>
        private static void addObjFilterToCondition(ObjFilter objFilter, QueryCondition condition, ConditionGroup timeExpr)
        {
            if (objFilter.CellOid != null && objFilter.CellOid.Length > 0) {
                addObjFilterIdsToCondition(condition, timeExpr, objFilter.CellOid, "SourceOId");
            }
            else if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0) {
                addObjFilterIdsToCondition(condition, timeExpr, objFilter.BtsOid, "RelatedBts");
            }
            else if (objFilter.BscOid != null && objFilter.BscOid.Length > 0) {
                addObjFilterIdsToCondition(condition, timeExpr, objFilter.BscOid, "RelatedBsc");
            }
            else if (objFilter.MscOid != null && objFilter.MscOid.Length > 0) {
                addObjFilterIdsToCondition(condition, timeExpr, objFilter.MscOid, "RelatedMsc");
            }
            else if (objFilter.DistrictID != null && objFilter.DistrictID.Length > 0)
            {
                addObjFilterIdsToCondition(condition, timeExpr, objFilter.DistrictID, "DistrictId");
            }
            else if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                addObjFilterIdsToCondition(condition, timeExpr, objFilter.CityID, "CityId");
            }
        }

        /// <summary>
        /// The first id is ANDed into the default group. Each later id gets a fresh clone of the
        /// date and counter group plus that id, added as an OR expression. Cells A, B and C give
        /// the default group with A, plus one branch with B and one with C. An empty sequence adds
        /// nothing.
        /// </summary>
        private static void addObjFilterIdsToCondition<T>(QueryCondition condition, ConditionGroup timeExpr,
            IEnumerable<T> idArray, string propertyName)
        {
            int iCount = 0;
            foreach (T arrayCityId in idArray) {
                if (iCount == 0) {
                    condition.AddAndElement(propertyName, arrayCityId);
                }
                else
                {
                    var expr = timeExpr.Clone();
                    expr.Add(propertyName, arrayCityId);
                    condition.AddOrExpression(expr);
                }
                iCount++;
            }
        }

        #endregion

        /// <summary>
        /// When hours are given, it stops at the first item with a positive count in any requested
        /// hour. That item and that hour go into matchedResult and hourIndex. Without hours, it is
        /// true if any item's TotalCount is above zero, and the outputs stay null and -1. An hour
        /// of 24 or more would index past the 24-slot array.
        /// </summary>
        internal static bool ExistsInAlysTime(IEnumerable<AdjHoStatResult> list, AlysTime alysTime,
            out AdjHoStatResult matchedResult, out int hourIndex)
        {
            var bHasClockZero = false;

            hourIndex = -1;
            matchedResult = null;

            if (alysTime.HasHours)
            {
                foreach (AdjHoStatResult item in list)
                {
                    var oneItem = item;
                    foreach (uint hour in alysTime.Hours)
                    {
                        // A null count compares as false, so the null check only makes the rule
                        // explicit.
                        if (oneItem.HourCount[hour] != null && oneItem.HourCount[hour] > 0)
                        {
                            bHasClockZero = true;
                            matchedResult = oneItem;
                            hourIndex = (int) hour;
                            break;
                        }
                    }
                    if (bHasClockZero) {
                        break;
                    }
                }
            }
            else
            {
                // 任意时间
                foreach (AdjHoStatResult item in list)
                {
                    var oneTime = item;
                    if (oneTime.TotalCount > 0)
                    {
                        bHasClockZero = true;
                        break;
                    }
                }
            }

            return bHasClockZero;
        }

        public string Key
        {
            // Adding the char '|' to a string yields text such as "S1|T1"; null OIDs become empty
            // text.
            get { return SourceOId + '|' + TargetOId; }
        }

        #region Property

        private string oid;
        [FieldMap("oid")]
        public string SourceOId
        {
            get { return oid; }
            set { oid = value; }
        }

        private uint cityId;
        [FieldMap]
        public uint CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }

        private uint districtId;
        [FieldMap]
        public uint DistrictId
        {
            get { return districtId; }
            set { districtId = value; }
        }

        private string relatedMsc;
        [FieldMap]
        public string RelatedMsc
        {
            get { return relatedMsc; }
            set { relatedMsc = value; }
        }

        private string relatedBsc;
        [FieldMap]
        public string RelatedBsc
        {
            get { return relatedBsc; }
            set { relatedBsc = value; }
        }

        private string lac;
        [FieldMap("lac")]
        public string Lac
        {
            get { return lac; }
            set { lac = value; }
        }

        private string ci;
        [FieldMap("ci")]
        public string Ci
        {
            get { return ci; }
            set { ci = value; }
        }

        private string tgtOid;
        [FieldMap("tgt_oid")]
        public string TargetOId
        {
            get { return tgtOid; }
            set { tgtOid = value; }
        }

        private int counterId;
        /// <summary>
        /// 1:总切换出尝试次数
        /// </summary>
        [FieldMap("ho_counter_id")]
        public int CounterId
        {
            get { return counterId; }
            set { counterId = value; }
        }

        private DateTime statDate;
        [FieldMap]
        public DateTime StatDate
        {
            get { return statDate; }
            set { statDate = value; }
        }

        /// <summary>
        /// Computed on the first read and cached, with null hours counted as 0. Hours holding 3,
        /// null and 5 give 8. Later reads return the cached value.
        /// </summary>
        private int? totalCount;
        public int TotalCount
        {
            get {
                if (!totalCount.HasValue)
                {
                    totalCount = 0;
                    foreach (var count in hourCount)
                    {
                        totalCount += count ?? 0;
                    }
                    totalCount = totalCount ?? 0;
                }
                return totalCount.Value;
            }
        }

        /// <summary>
        /// One slot per hour, 0 to 23. A slot stays null when the mapped column had no value.
        /// </summary>
        private readonly int?[] hourCount = new int?[24];

        /// <summary>
        /// 切换尝试小时统计
        /// </summary>
        public int?[] HourCount
        {
            get { return hourCount; }
        }

        /// <summary>
        /// Write-only setters let the mapper fill the hour array. H00 to H04 map by their default
        /// names, and the rest name their lowercase column explicitly.
        /// </summary>
        [FieldMap]
        public int? H00
        {
            set { hourCount[0] = value; }
        }

        [FieldMap]
        public int? H01
        {
            set { hourCount[1] = value; }
        }

        [FieldMap]
        public int? H02
        {
            set { hourCount[2] = value; }
        }

        [FieldMap]
        public int? H03
        {
            set { hourCount[3] = value; }
        }

        [FieldMap]
        public int? H04
        {
            set { hourCount[4] = value; }
        }

        [FieldMap("h05")]
        public int? H05
        {
            set { hourCount[5] = value; }
        }

        [FieldMap("h06")]
        public int? H06
        {
            set { hourCount[6] = value; }
        }

        [FieldMap("h07")]
        public int? H07
        {
            set { hourCount[7] = value; }
        }

        [FieldMap("h08")]
        public int? H08
        {
            set { hourCount[8] = value; }
        }

        [FieldMap("h09")]
        public int? H09
        {
            set { hourCount[9] = value; }
        }

        [FieldMap("h10")]
        public int? H10
        {
            set { hourCount[10] = value; }
        }

        [FieldMap("h11")]
        public int? H11
        {
            set { hourCount[11] = value; }
        }

        [FieldMap("h12")]
        public int? H12
        {
            set { hourCount[12] = value; }
        }

        [FieldMap("h13")]
        public int? H13
        {
            set { hourCount[13] = value; }
        }

        [FieldMap("h14")]
        public int? H14
        {
            set { hourCount[14] = value; }
        }

        [FieldMap("h15")]
        public int? H15
        {
            set { hourCount[15] = value; }
        }

        [FieldMap("h16")]
        public int? H16
        {
            set { hourCount[16] = value; }
        }

        [FieldMap("h17")]
        public int? H17
        {
            set { hourCount[17] = value; }
        }

        [FieldMap("h18")]
        public int? H18
        {
            set { hourCount[18] = value; }
        }

        [FieldMap("h19")]
        public int? H19
        {
            set { hourCount[19] = value; }
        }

        [FieldMap("h20")]
        public int? H20
        {
            set { hourCount[20] = value; }
        }

        [FieldMap("h21")]
        public int? H21
        {
            set { hourCount[21] = value; }
        }

        [FieldMap("h22")]
        public int? H22
        {
            set { hourCount[22] = value; }
        }

        [FieldMap("h23")]
        public int? H23
        {
            set { hourCount[23] = value; }
        }
        #endregion
    }
}
