/*
 * Maps rows of table mod_expdb_modulecfg to entities read through an IEntityBuilder resolved once
 * from ServiceLocator. GetAll returns the builder's unfiltered list. GetExpId and GetExpIds build
 * a QueryCondition from an optional model name and location number and return the ExpId of the
 * first match or of all matches. Key joins the four identifying fields into one string.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL;


namespace RNOP.UIDS.CDMA.Model.CellAnalyse
{
    [TableMap("mod_expdb_modulecfg", CacheScope.Persistent)]
    public class ExpModuleCfg : IEntityWithKey
    {
        /// <summary>
        /// Resolved when the type is first used, so an IEntityBuilder must be registered in
        /// ServiceLocator before any static member here is touched.
        /// </summary>
        static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        public static IList<ExpModuleCfg> GetAll()
        {
            return Builder.GetList<ExpModuleCfg>(null);
        }


        /// <summary>
        /// Returns the ExpId of the first row the builder returns, or -1 when the list is null or
        /// empty.
        /// </summary>
        public static int GetExpId(string modelName, int? locationId)
        {
            QueryCondition qc = QueryCondition.Create<ExpModuleCfg>();
            if (modelName != null)
            {
                // The same modelName is matched against both ModName and SubModName.
                qc.AddAndElement("ModName", modelName);
                qc.AddAndElement("SubModName", modelName);
            }
            // A null locationId adds no location element; with both arguments null the condition
            // has no elements at all.
            if (locationId.HasValue)
            {
                qc.AddAndElement("LocationNo", locationId);
            }
            IList<ExpModuleCfg> dt = Builder.GetList<ExpModuleCfg>(qc);
            if (dt != null && dt.Count > 0)
            {
                return dt[0].ExpId;
            }
            else return -1;
        }
        /// <summary>
        /// Runs the same query as GetExpId but copies every row's ExpId in list order, returning
        /// null rather than an empty array when nothing matches.
        /// </summary>
        public static int[] GetExpIds(string modelName, int? locationId)
        {
            QueryCondition qc = QueryCondition.Create<ExpModuleCfg>();
            if (modelName != null)
            {
                qc.AddAndElement("ModName", modelName);
                qc.AddAndElement("SubModName", modelName);
            }
            if (locationId.HasValue)
            {
                qc.AddAndElement("LocationNo", locationId);
            }
            IList<ExpModuleCfg>dt = Builder.GetList<ExpModuleCfg>(qc);
            if (dt != null && dt.Count > 0)
            {
                int[] expIds = new int[dt.Count];
                for (int i = 0; i < dt.Count; i++)
                {
                    expIds[i]=dt[i].ExpId;
                }
                return expIds;
            }
            else return null;
        }

        /// <summary>
        /// ModName
        /// </summary>
        string mod_name;
        [FieldMap("mod_name")]
        public string ModName
        {
            get { return mod_name; }
            set
            {
                if (mod_name == value) return;
                mod_name = value;
            }
        }

        /// <summary>
        /// SubModName
        /// </summary>
        string sub_mod_name;
        [FieldMap("sub_mod_name")]
        public string SubModName
        {
            get { return sub_mod_name; }
            set
            {
                if (sub_mod_name == value) return;
                sub_mod_name = value;
            }
        }
        /// <summary>
        /// LocationNo
        /// </summary>
        int location_no;
        [FieldMap("location_no")]
        public int LocationNo
        {
            get { return location_no; }
            set
            {
                if (location_no == value) return;
                location_no = value;
            }
        }
        /// <summary>
        /// ExpId
        /// </summary>
        int exp_id;
        [FieldMap("exp_id")]
        public int ExpId
        {
            get { return exp_id; }
            set
            {
                if (exp_id == value) return;
                exp_id = value;
            }
        }
        /// <summary>
        /// OrderId
        /// </summary>
        int order_id;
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
        /// <summary>
        /// DispType
        /// </summary>
        int disp_type;
        [FieldMap("disp_type")]
        public int DispType
        {
            get { return disp_type; }
            set
            {
                if (disp_type == value) return;
                disp_type = value;
            }
        }
        /// <summary>
        /// Remark
        /// </summary>
        string remark;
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


        /// <summary>
        /// Built as ModName_SubModName_LocationNo_ExpId, for example "A_B_3_7"; a null name
        /// contributes empty text, giving "_B_3_7".
        /// </summary>
        public string Key
        {
            get { return ModName + "_" + SubModName + "_" + LocationNo+"_"+ExpId; }
        }
    }
}
