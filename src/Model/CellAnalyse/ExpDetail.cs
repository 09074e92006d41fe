/*
 * Maps rows of mod_expdb_detail, experience entries with scene, cause and solution text identified
 * by an id and a net type, and provides static lookups through a shared entity builder. Lookups
 * either fetch rows by condition, return the whole table or the rows for one net type as an
 * MDataTable, or resolve ids from ExpModuleCfg for a module and a location or category and then
 * fetch the matching entries. Lookups by id keep only net type 3, and Key combines ExpId and
 * NetType into the same id_nettype string that GetExpListByIds uses to index rows.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model.CellAnalyse
{
    [TableMap("mod_expdb_detail", CacheScope.Persistent)]
    public class ExpDetail : IEntityWithKey 
    {
        #region 数据操作

        #region Builder

        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        
        public static IList<ExpDetail> GetAll()
        {
            return Builder.GetList<ExpDetail>(null);
        }

        /// <summary>
        /// 获取经验库MTable
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetDataTable()
        {
            // No condition is passed, so the whole table is loaded and converted into an
            // MDataTable.
            return MDataTable.TableToMTable(Builder.GetSourceDataTable<ExpDetail>(null));
        }

        public static MDataTable GetDataTable(int? netType)
        {
            // A null net type falls back to the unfiltered table instead of filtering on null.
            if (netType == null) return GetDataTable();

            QueryCondition qrycondition = QueryCondition.Create<ExpDetail>();
            qrycondition.AddAndElement("NetType", netType);
            return MDataTable.TableToMTable(Builder.GetSourceDataTable<ExpDetail>(qrycondition));
        }

        public static ExpDetail GetExpById(int? expId)
        {
            //两个id共同查询
            QueryCondition qrycondition = QueryCondition.Create<ExpDetail>();
            // With a null expId no condition is added at all, so the first row of the whole table
            // is returned, or null when the table is empty; with an id, both ExpId and NetType 3
            // must match.
            if (expId != null)
            {
                qrycondition.AddAndElement("ExpId", expId);
                qrycondition.AddAndElement("NetType", 3);
            }
            IList<ExpDetail> list = Builder.GetList<ExpDetail>(qrycondition);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

      
        /// <summary>
        /// Resolves the id through ExpModuleCfg for the module and location, then applies the id
        /// lookup above, including its handling of a null id.
        /// </summary>
        public static ExpDetail GetexpByLocationId(string modName, int? locationId)
        {
            return ExpDetail.GetExpById(ExpModuleCfg.GetExpId(modName,locationId));
        }
        public static IList<ExpDetail> GetExpListByIds(int[] expIds)
        {
            // A null array returns null, while an empty array still loads every row and returns an
            // empty list.
            if (expIds == null) return null;
            IList<ExpDetail> lstOrigin = GetAll();
            Dictionary<string, ExpDetail> Dic_expIds = new Dictionary<string, ExpDetail>();
            IList<ExpDetail> lstResult = new List<ExpDetail>();
            foreach (ExpDetail exp in lstOrigin)
            {
                // Rows are indexed by id and net type; if two rows share a key only the first is
                // kept, and a null ExpId or NetType contributes an empty part to the key.
                string key = exp.ExpId + "_" + exp.NetType;
                if (!Dic_expIds.ContainsKey(key))
                {
                    Dic_expIds.Add(key, exp);
                }
            }
            // Output follows the order of expIds, repeats an id as often as it is requested, and
            // silently skips ids that have no net type 3 row; for example {5, 7, 5} against rows
            // 5_3 and 7_1 gives two copies of entry 5.
            for (int i = 0; i < expIds.Length; i++)
            {
                if (Dic_expIds.ContainsKey(expIds[i] + "_" + 3))//限制1x的经验
                {
                    lstResult.Add(Dic_expIds[expIds[i] + "_" + 3]);
                }
            }
            return lstResult;
        }
        /// <summary>
        /// 通过模块和场景描述获取经验列表，限制1x的经验
        /// </summary>
        /// <param name="modName"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public static IList<ExpDetail> GetExpListByLocationId(string modName, int? locationId)
        {
            // Same as GetExpListByIds once ExpModuleCfg supplies the ids, so a null id array from
            // it yields null.
            return GetExpListByIds(ExpModuleCfg.GetExpIds(modName, locationId));
        }
        public static ExpDetail GetByModuleResult(string moduleKey, int category)
        {
            // The id here is a non-nullable int, so GetExpById always adds its id and net type 3
            // conditions.
            int expId= ExpModuleCfg.GetExpId(moduleKey, category) ;
            return GetExpById(expId);
        }

        #endregion

        #endregion

        #region Model

        private int? exp_id;
        [FieldMap("exp_id")]
        public int? ExpId
        {
            get { return exp_id; }
            set
            {
                // Setters return early on an equal value, so assigning the current value changes
                // nothing; VendorId and VersionId assign unconditionally, with the same visible
                // result.
                if (exp_id == value) return;
                exp_id = value;
            }
        }
        private int? net_type;
        [FieldMap("net_type")]
        public int? NetType
        {
            get { return net_type; }
            set
            {
                if (net_type == value) return;
                net_type = value;
            }
        }
        private DateTime time_stamp;
        [FieldMap("time_stamp")]
        public DateTime TimeStamp
        {
            get { return time_stamp; }
            set
            {
                if (time_stamp == value) return;
                time_stamp = value;
            }
        }
        private string user_name;
        [FieldMap("user_name")]
        public string UserName
        {
            get { return user_name; }
            set
            {
                if (user_name == value) return;
                user_name = value;
            }
        }
        private string service_type;
        [FieldMap("service_type")]
        public string ServiceType
        {
            get { return service_type; }
            set
            {
                if (service_type == value) return;
                service_type = value;
            }
        }
        private int vendor_id;
        [FieldMap("vendor_id")]
        public int VendorId
        {
            get { return vendor_id; }
            set
            {
                vendor_id = value;
            }
        }
        private int version_id;
        [FieldMap("version_id")]
        public int VersionId
        {
            get { return version_id; }
            set
            {
                version_id = value;
            }
        }
        private int category_id;
        [FieldMap("category_id")]
        public int CategoryId
        {
            get { return category_id; }
            set
            {
                if (category_id == value) return;
                category_id = value;
            }
        }
        private int sub_category_id;
        [FieldMap("sub_category_id")]
        public int SubCategoryId
        {
            get { return sub_category_id; }
            set
            {
                if (sub_category_id == value) return;
                sub_category_id = value;
            }
        }
        private int order_id;
        [FieldMap("order_id")]
        public int OrderId
        {
            get { return order_id; }
            set
            {
                if (order_id == value) return;
                order_id = value;
            }
        }
        private int is_valid;
        [FieldMap("is_valid")]
        public int IsValid
        {
            get { return is_valid; }
            set
            {
                if (is_valid == value) return;
                is_valid = value;
            }
        }
        /// <summary>
        /// 适用场景描述
        /// </summary>
        private string scene;
        [FieldMap("scene")]
        public string Scene
        {
            get { return scene; }
            set
            {
                if (scene == value) return;
                scene = value;
            }
        }
        /// <summary>
        /// 原因及机理
        /// </summary>
        private string cause;
        [FieldMap("cause")]
        public string Cause
        {
            get { return cause; }
            set
            {
                if (cause == value) return;
                cause = value;
            }
        }
        /// <summary>
        /// 对策
        /// </summary>
        private string solution;
        [FieldMap("solution")]
        public string Solution
        {
            get { return solution; }
            set
            {
                if (solution == value) return;
                solution = value;
            }
        }
        /// <summary>
        /// 来源
        /// </summary>
        private string source;
        /// <summary>
        /// Unlike the other properties, this one carries no FieldMap attribute.
        /// </summary>
        public string Source
        {
            get { return source; }
            set
            {
                if (source == value) return;
                source = value;
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string remark;
        [FieldMap("remark")]
        public string Remark
        {
            get { return remark; }
            set
            {
                if (remark == value) return;
                remark = value;
            }
        }
        #endregion

        #region IEntityWithKey 成员

        public string Key
        {
            // Built the same way as the keys in GetExpListByIds, so ExpId 12 and NetType 3 give
            // "12_3"; a null part becomes an empty string.
            get { return ExpId + "_" + NetType; }
        }

        #endregion
    }
}
