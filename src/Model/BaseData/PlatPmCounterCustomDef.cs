/*
 * Reads custom counter definitions from plat_pm_counter_def, with no caching, using the Builder
 * inherited from PlatPmCounterDef. Each lookup is tied to the current login user's name through
 * EquipName. The list overloads all go through InternalGetPlatPmDefList, where null arguments mean
 * no filter and fixed conditions keep only valid, used rows with a field index and counter type 3,
 * sorted by CounterId.
 */
namespace RNOP.UIDS.CDMA.Model.BaseData
{
    using RNOP.Framework;
    using RNOP.UIDS.CustomObjects.Mapper;
    using RNOP.UIDS.Model.Share.BaseData;
    using System;
    using System.Collections.Generic;
    using System.Data;

    [TableMap("plat_pm_counter_def", CacheScope.None)]
    public class PlatPmCounterCustomDef : PlatPmCounterDef
    {
        public static PlatPmCounterDef GetById(string counterId)
        {
            // Queries by CounterId alone and checks ownership afterwards: only the first row is
            // examined, and if its EquipName differs from the current user's name the result is
            // null. No row also gives null.
            QueryCondition condition = QueryCondition.Create<PlatPmCounterCustomDef>("CounterId", counterId);
            IList<PlatPmCounterCustomDef> list = PlatPmCounterDef.Builder.GetList<PlatPmCounterCustomDef>(condition);
            PlatPmCounterDef item = null;
            if ((list != null) && (list.Count > 0))
            {
                item = list[0];
                if ((item == null) || (item.EquipName != RunTime.CurrentLoginUser.UserName))
                {
                    return null;
                }
            }
            return item;
        }

        public static DataRow GetDataRowById(string counterId)
        {
            QueryCondition condition = QueryCondition.Create<PlatPmCounterCustomDef>("CounterId", counterId);
            // Unlike GetById, ownership is a query condition here, so a row owned by another user
            // is not returned; an empty or null table gives null.
            condition.AddAndElement("EquipName", ConditionOp.EQUAL, RunTime.CurrentLoginUser.UserName);
            DataTable table = PlatPmCounterDef.Builder.GetDataTable<PlatPmCounterCustomDef>(condition);
            if ((table != null) && (table.Rows.Count != 0))
            {
                return table.Rows[0];
            }
            return null;
        }

        public static IList<PlatPmCounterDef> GetAll()
        {
            // No group, vendor, version or level filter; the user and fixed conditions still
            // apply.
            return InternalGetPlatPmDefList(null, null, null, null);
        }

        public static IList<PlatPmCounterDef> GetPlatPmDefList(int vGroupId, string levelId)
        {
            return InternalGetPlatPmDefList(vGroupId, null, null, levelId);
        }

        public static IList<PlatPmCounterDef> GetPlatPmDefList(int? vGroupId, int vendorId, int versionId, string levelId)
        {
            return InternalGetPlatPmDefList(vGroupId, vendorId, versionId, levelId);
        }

        private static IList<PlatPmCounterDef> InternalGetPlatPmDefList(int? vGroupId, int? vendorId, int? versionId, string levelId)
        {
            // Each argument with a value adds an AND equality, and an empty levelId adds none.
            QueryCondition condition = QueryCondition.Create<PlatPmCounterCustomDef>();
            if (vGroupId.HasValue)
            {
                condition.AddAndElement("VGroupId", ConditionOp.EQUAL, vGroupId);
            }
            if (vendorId.HasValue)
            {
                condition.AddAndElement("VendorId", ConditionOp.EQUAL, vendorId);
            }
            if (versionId.HasValue)
            {
                condition.AddAndElement("VersionId", ConditionOp.EQUAL, versionId);
            }
            if (!string.IsNullOrEmpty(levelId))
            {
                condition.AddAndElement("LevelId", ConditionOp.EQUAL, levelId);
            }
            condition.AddAndElement("EquipName", ConditionOp.EQUAL, RunTime.CurrentLoginUser.UserName);
            condition.AddAndElement("IsValid", ConditionOp.EQUAL, 1);
            condition.AddAndElement("FieldInd", ConditionOp.IS_NOT_NULL, null);
            condition.AddAndElement("IsUsed", ConditionOp.EQUAL, 1);
            condition.AddAndElement("CounterType", ConditionOp.EQUAL, 3);
            SortSpec spec = SortSpec.Create<PlatPmCounterCustomDef>("CounterId");
            IList<PlatPmCounterCustomDef> list = PlatPmCounterDef.Builder.GetList<PlatPmCounterCustomDef>(condition, spec);
            // A null list from the builder is passed on as null rather than as an empty list.
            if (list == null)
            {
                return null;
            }
            // Copied into a base-type list because IList is invariant, so
            // IList<PlatPmCounterCustomDef> cannot be returned as IList<PlatPmCounterDef>.
            IList<PlatPmCounterDef> list2 = new List<PlatPmCounterDef>(list.Count);
            foreach (PlatPmCounterCustomDef def in list)
            {
                list2.Add(def);
            }
            return list2;
        }

        /// <summary>
        /// Filters by vendor and version with no group filter.
        /// </summary>
        public static IList<PlatPmCounterDef> GetPlatPmDefList(int vendorId, int versionId, string levelId)
        {
            return InternalGetPlatPmDefList(null, vendorId, versionId, levelId);
        }
    }
}
