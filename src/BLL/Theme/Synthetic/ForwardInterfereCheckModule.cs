/*
 * Module registered under ModuleKey that checks the filter's cities for forward interference. For
 * each city, and for each vendor of that city, it runs a vendor-specific ForwardInterfereQuery and
 * merges all returned rows into one table. The result type is 2 when that table ends with any row
 * and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;

using Ralvitor.RNOP.Common.Jobs;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme.ForwardInterfereCheck;
using RNOP.UIDS.Utils.Background;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// 前向干扰检查模块。
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ForwardInterfereCheckModule.ModuleKey)]
    public class ForwardInterfereCheckModule : AbstractModule<AnalysisContext>
    {
        /// <summary>
        /// 本模块的惟一键值。
        /// </summary>
        public const string ModuleKey = "ForwardInterfereCheck";
        /// <summary>
        /// 本模块在界面中显示的名称。
        /// </summary>
        public const string DisplayName = "前向干扰检查";
        /// <summary>
        /// 本模块在界面中所处的组名称。
        /// </summary>
        public const string GroupName = "干扰分析";
        /// <summary>
        /// 本模块在界面中的描述文字。
        /// </summary>
        public const string Description = "检查指定时间内指定网元是否有前向干扰。";

        /// <summary>
        /// 本模块在界面中的图标资源。
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// 本模块输出的分类列表。
        /// </summary>
        public static string[] ResultCategories = new string[]
      {
        "不存在前向干扰",
        "存在前向干扰"
      };

        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Description, null, ResultCategories);

        public ForwardInterfereCheckModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {

        }


        public override ResultUnit DoExecute()
        {
            int resultType = 1;
            DataSet ds = new DataSet();
            DataTable dt = new DataTable("前向干扰");
            ds.Tables.Add(dt);
            // Default result: type 1 with an empty table, returned as is when there is no context
            // or no city id.
            ResultUnit returnRu = new DataSetResultUnit(ModuleInfo, resultType, ds);
            if (Context == null) return returnRu;
            ObjFilter objfilter = Context.ObjectFilter;

            if (objfilter == null || objfilter.CityID == null || objfilter.CityID.Length == 0) return returnRu;

            foreach (uint cityint in objfilter.CityID)
            {
                // City ids are stored unsigned; the cast gives the int that the vendor lookup and
                // the query take.
                int cityid = (int)cityint;                
                IList<CityVendor> civendorList = CityVendor.GetCityVendorList(cityid);
                if (civendorList == null || civendorList.Count==0) continue;
                foreach (CityVendor civendor in civendorList)
                {                   
                    ForwardInterfereQuery forquery = ForwardInterfereQuery.Create(civendor.VendorId);
                    // When Create returns null for a vendor, that vendor is skipped.
                    if (forquery == null) continue;
                    // The Ecio change threshold comes from configuration and is converted to
                    // double on every call.
                    MDataTable mdt = forquery.ForwardInterfereCheck(cityid, objfilter, Context.CarrFreq, Context.AnalysisTime, Convert.ToDouble(Config.Get("EcioChangeThreshold")), new BackgroundProcessWrapper());
                    if(mdt!=null)
                    {
                        // Merge appends each vendor's rows to the same table; e.g. 0 rows from one
                        // vendor and 3 from another leave 3 rows and result type 2.
                        ds.Tables[0].Merge(mdt);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Once set to 2, the type never goes back to 1.
                            resultType = 2;
                        }
                    }
                }
            }       
            
            // Rebuilt because the result type is fixed when the unit is constructed.
            returnRu = new DataSetResultUnit(ModuleInfo, resultType, ds);
           
            return returnRu;
        }
    }
}
