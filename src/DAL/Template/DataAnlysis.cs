/*
 * Static data-access helpers for analysis templates. GetInitData turns a Region's vendor, district
 * and network-element id lists into a DataSet of three tables of display names and ids, and uses
 * GetIElementData to pick the name lookup for the region's level. GetTemplateData hands the query
 * to GroupQuery, and both GetTopNData and GetVIPData start from its result. GetTopNData ranks rows
 * by one column and keeps the top N, either over the whole table or within each start_time slice.
 * GetVIPData tags each row with a group label from the static vipGroupMap, which FillGroupMap
 * fills from the region's "label@id" entries. Both pass their final table through
 * GroupQuery.TableFormat with the model's element table name.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;

using RNOP.UIDS.DAL;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.CDMA.DAL.Template;
using RNOP.UIDS.CDMA.Model;


using RNOP.UIDS.Utils.Logger;
using log4net;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.Template
{
    /// <summary>
    /// Holds no instance state: every member is static, and the only mutable shared state is
    /// vipGroupMap.
    /// </summary>
    public class DataAnlysis
    {
        #region 初始化数据集
        /// <summary>
        /// Builds tables named Vendor, District and ne, in that order, each with a display-name
        /// column followed by an id column. Any exception inside is logged, and null is returned
        /// instead of a partly built DataSet.
        /// </summary>
        public static DataSet GetInitData(Region region)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable("Vendor");
                dt.Columns.Add(new DataColumn("VendorName", typeof(string)));
                dt.Columns.Add(new DataColumn("VendorID", typeof(string)));
                RNOP.UIDS.Model.Share.BaseData.Vendor vendor;
                RNOP.UIDS.Model.Share.BaseData.District district;
                // Empty vendor ids are skipped, and so are ids that GetVendor cannot resolve. Each
                // row keeps the id string exactly as given.
                foreach (string str in region.vendors)
                {
                    if (string.IsNullOrEmpty(str))
                        continue;
                    vendor = RNOP.UIDS.DAL.Share.BaseData.CityData.GetVendor(str);
                    if (vendor == null) continue;
                    dt.Rows.Add(new object[] { vendor.VendorName, str });
                }
                ds.Tables.Add(dt);
                dt = new DataTable("District");
                dt.Columns.Add(new DataColumn("DistrictName", typeof(string)));
                dt.Columns.Add(new DataColumn("DistrictID", typeof(string)));
                foreach (string str in region.districtList)
                {
                    district = RNOP.UIDS.DAL.Share.BaseData.CityData.GetDistrict(str);
                    if (district == null) continue;
                    // The display name puts the district's city in brackets first, so city A with
                    // district B gives "[A]B". The id column takes DistrictId from the lookup, not
                    // the input string.
                    dt.Rows.Add(new object[] { "[" + district.RelatedCity.CityName + "]" + district.DistrictName, district.DistrictId });
                }
                ds.Tables.Add(dt);
                dt = new DataTable("ne");
                dt.Columns.Add(new DataColumn("Name", typeof(string)));
                dt.Columns.Add(new DataColumn("ID", typeof(string)));
                IElementData data;
                // When the level has no mapping, data is null and the loop below adds no rows, so
                // the ne table ends up empty.
                data = GetIElementData(region.currentLevel);
                string[] sp;
                string id;
                string dd;
                foreach (string str in region.netElements)
                {
                    if (data != null)
                    {
                        // Entries are either a bare id or "label@id". For "G1@123" the row name is
                        // "[G1]" followed by GetName for 123. For "123", or for an entry with two
                        // or more @ such as "a@b@c", the whole string is passed as the id with no
                        // prefix. The ID column always keeps the original entry.
                        sp = str.Split(new string[] { "@" }, StringSplitOptions.None);
                        if (sp.Length == 2)
                        {
                            dd = sp[0];
                            id = sp[1];
                        }
                        else
                        {
                            dd = "";
                            id = str;
                        }
                        dt.Rows.Add(new object[] { (string.IsNullOrEmpty(dd) ? "" : "[" + dd + "]") + data.GetName(new object[] { id }), str });
                    }
                }
                ds.Tables.Add(dt);
                return ds;
            }
            catch (Exception ex)
            {
                logger.Error("RNOP.UIDS.DAL.GSM.Template.DataAnlysis[GetInitData]----" + ex.Message, ex);
                return null;
            }
        }
        #endregion
        #region 获得元素映射
        /// <summary>
        /// Maps a level to the element-name lookup used by GetInitData. Levels not listed return
        /// null, which callers must check for.
        /// </summary>
        public static IElementData GetIElementData(string levelName)
        {
            IElementData data = null;
            // The match ignores case, so "bts" and "L00603" both give BtsTrans, and "cell" and
            // "sector" both give SectorTrans.
            switch (levelName.ToUpper())
            {
                case "L00601":
                case "MSC":
                    data = new MscTrans();
                    break;
                case "L00602":
                case "BSC":
                    data = new BscTrans();
                    break;
                case "L00603":
                case "BTS":
                    data = new BtsTrans();
                    break;
                case "L00604":
                case "CELL":
                case "SECTOR":
                    data = new SectorTrans();
                    break;
                case "L00605":
                case "CARR":
                    data = new CarrTrans();
                    break;
            }
            return data;
        }
        #endregion

        #region 为模板提供数据接口组

        #region 获得模板数据

        /// <summary>
        /// 获得模板数据，依据不同区域取不同制式小区中参与计算的性能指标数据
        /// </summary>		
        /// <param name="_as">分析模型</param>
        /// <param name="region">区域(包括区域级别，区域范围列表，厂家列表,BSC列表,CITY列表)</param>
        /// <param name="perfExpressionStruct">性能计算表达式</param>
        /// <param name="fieldsResult">结果字段</param>
        /// <param name="time">时间</param>
        /// <param name="addGroupRow">是否添加汇总行</param>
        /// <param name="perfDataGrading">性能数据判断</param>
        /// <returns>
        /// 模板数据，返回FillAnlyseMultiDim方法可直接调用的数据集
        /// </returns>
        public static MDataTable GetTemplateData(AnalysisModle _as, Region region, PerfExpression perfExpressionStruct, RNOP.UIDS.CDMA.Model.Template.Result fieldsResult, AlysTime time,Boolean addGroupRow, string perfDataGrading)
        {
            // Pass-through only; grouping, formula evaluation and grading all happen in
            // GroupQuery.GetTemplateData.
            return GroupQuery.GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time,addGroupRow, perfDataGrading);
        }
        #endregion

        #region 获得TopNANA数据
        /// <summary>
        /// 取Top排序数据
        /// </summary>
        /// <param name="topnColumns">排序依据列</param>
        /// <param name="_as">分析模型</param>
        /// <param name="region">分析区域</param>
        /// <param name="fieldsResult">分析结果列</param>
        /// <param name="perfExpressionStruct">参与计算的公式结构</param>
        /// <param name="time">时间</param>
        /// <param name="groupType">分组度</param>
        /// <param name="order">ASC-升，DESC-降</param>
        /// <param name="n">N值</param>
        /// <param name="considerSameValue">与第N项相同值是否算在内</param>
        /// <param name="addGroupRow">是否添加汇总行</param>
        /// <param name="perfDataGrading">性能数据判断</param>
        /// <returns></returns>
        public static MDataTable GetTopNData(string topnColumns, AnalysisModle _as, Region region, RNOP.UIDS.CDMA.Model.Template.Result fieldsResult, PerfExpression perfExpressionStruct, AlysTime time, int groupType, string order, int n, bool considerSameValue, bool addGroupRow, string perfDataGrading)
        {
            MDataTable dt = GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time, addGroupRow, perfDataGrading);
            MDataTable dt2 = null;
            // groupType 1 ranks across the whole table at once; any other value ranks separately
            // within each start_time.
            if (groupType == 1) //整网
            {
                dt2 = BuildTopnResult(groupType, fieldsResult, dt, topnColumns, order, n, considerSameValue);
            }
            else
            {
                // Distinct start_time values are sorted so that each slice's top rows are appended
                // in time order. The first slice's result becomes dt2, and later slices are merged
                // into it unless BuildTopnResult gives a table with no columns.
                MDataTable times = dt.Group("start_time");
                if (times != null)
                {
                    // When grouping by time yields no rows, the unranked table is returned as is.
                    // If Group returns null, dt2 stays null and that null is what TableFormat
                    // receives.
                    if (times.Rows.Count > 0)
                    {
                        times = times.Sort("start_time");
                        MDataTable tmp;
                        MDataTable tmp2;
                        foreach (DataRow t in times.Rows)
                        {
                            // The value is quoted in the filter expression, so each slice holds
                            // only the rows with exactly that start_time.
                            tmp = dt.Filter(string.Format("start_time='{0}'", t[0]));
                            if (dt2 == null)
                            {
                                dt2 = BuildTopnResult(groupType, fieldsResult, tmp, topnColumns, order, n, considerSameValue);
                            }
                            else
                            {
                                tmp2 = BuildTopnResult(groupType, fieldsResult, tmp, topnColumns, order, n, considerSameValue);
                                if (tmp2 != null)
                                    if (tmp2.Columns.Count > 0)
                                        dt2.Merge(tmp2);
                            }
                        }
                    }
                    else
                    {
                        //数据全为空时
                        dt2 = dt;
                    }
                }
            }
            //dt2里有需由GroupQuery的FormatGroupData方法才能处理的数据，在返回前做一次FormatGroupData
            return GroupQuery.TableFormat(dt2, _as.ElementTtablename);
        }

        /// <summary>
        /// 根据排序按要求取指定数据集结果
        /// </summary>
        /// <param name="fieldsResult"></param>
        /// <param name="source"></param>
        /// <param name="topnColumns"></param>
        /// <param name="order"></param>
        /// <param name="n"></param>
        /// <param name="considerSameValue"></param>
        /// <returns></returns>
        private static MDataTable BuildTopnResult(int groupType, RNOP.UIDS.CDMA.Model.Template.Result fieldsResult, MDataTable source, string topnColumns, string order, int n, bool considerSameValue)
        {
            // For the whole-network case the table is re-aggregated before ranking, using the
            // select and group-by lists built below.
            if (groupType == 1) //整网
            {
                string selectResult = "";
                string groupBy = "";
                // A display field "x|sum" adds "sum(x) x" to the select list, but only if x is a
                // column of source. Fields without exactly one '|' are ignored.
                foreach (string df in fieldsResult.displayFields)
                {
                    string tmp = df;
                    string[] t1 = tmp.Split('|');
                    if (t1.Length == 2)
                    {
                        if (source.Columns.Contains(t1[0].Trim()))
                        {
                            selectResult += t1[1] + "(" + t1[0] + ") " + t1[0] + ",";
                        }
                    }
                }
                if (selectResult.EndsWith(",")) selectResult = selectResult.Substring(0, selectResult.Length - 1);
                // Only element fields ending in "|group" whose column exists become group-by
                // columns; for example "city|group" adds city.
                foreach (string tt in fieldsResult.elementFields)
                {
                    string tmp = tt;
                    if (tmp.EndsWith("|group"))
                    {
                        string[] t2 = tmp.Split('|');
                        if (source.Columns.Contains(t2[0].Trim())) groupBy += t2[0] + ",";
                    }
                }
                if (groupBy.EndsWith(",")) groupBy = groupBy.Substring(0, groupBy.Length - 1);
                // The grouped select runs only when both lists are non-empty.
                // GroupQuery.GroupResult is applied in either case.
                if (!string.IsNullOrEmpty(selectResult) && !string.IsNullOrEmpty(groupBy))
                    source = source.SelectGroupByInto("topn", groupBy + "," + selectResult, "", groupBy);
                GroupQuery gq = new GroupQuery(source);
                source = gq.GroupResult(fieldsResult);
            }

            // The result starts as an empty copy of source's columns. A topnColumns name that is
            // not in the table therefore yields an empty table with the right schema.
            MDataTable toNDate = source.Clone();
            if (toNDate.Columns.Contains(topnColumns))
            {
                // order is appended verbatim as the sort direction, for example "ASC" or "DESC".
                source = source.Sort(topnColumns + " " + order);

                Hashtable hashTable = new Hashtable();
                int ncounter = 0;
                foreach (DataRow row in source.Rows)
                {
                    // n of 0 or -1 means no limit. Sorted DESC values 9, 8, 8, 7 with n = 2 stop
                    // at the second 8 when considerSameValue is false, giving 9 and 8. When it is
                    // true the second 8 ties with a value already kept and is added, and 7 stops
                    // the loop, giving 9, 8, 8.
                    if (ncounter >= n && n != -1 && n != 0 && (considerSameValue == false || hashTable.Contains(row[topnColumns].ToString()) == false))
                    {
                        break;
                    }
                    string sValue = row[topnColumns].ToString();
                    // With considerSameValue true, ncounter counts distinct values, so ties never
                    // use up N. With it false, every added row counts.
                    if (hashTable.Contains(sValue) == false || considerSameValue == false)
                    {
                        toNDate.Rows.Add(row.ItemArray);

                        if (hashTable.Contains(sValue) == false)
                            hashTable.Add(sValue, sValue);
                        ncounter++;
                    }
                    else
                    {
                        toNDate.Rows.Add(row.ItemArray);
                    }
                }
            }
            return toNDate;
        }
        #endregion

        #region VIP
        /// <summary>
        /// Maps sector oid to the label before the @ in each "label@id" entry of
        /// region.netElements. Entries without exactly one @ are skipped. Level names here are
        /// compared case-sensitively, unlike GetIElementData.
        /// </summary>
        public static void FillGroupMap(Region region)
        {
            if (vipGroupMap == null) vipGroupMap = new Hashtable();
            if (region.currentLevel == "BTS")
            {
                for (int i = 0; i < region.netElements.Count; i++)
                {
                    string[] k = region.netElements[i].Split('@');
                    if (k.Length == 2)
                    {
                        MDataTable dt = null;
                        if (dt != null)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (!vipGroupMap.Contains(dr["oid"])) vipGroupMap.Add(dr["oid"].ToString(), k[0]);
                            }
                        }
                    }
                }
            }
            if (region.currentLevel == "BSC")
            {
                for (int i = 0; i < region.netElements.Count; i++)
                {
                    string[] k = region.netElements[i].Split('@');
                    if (k.Length == 2)
                    {
                        MDataTable dt = null;
                        // For a BSC entry, the id after @ is looked up as a CBsc, and every sector
                        // that FindSectors returns for it gets the label.
                        CBsc bsc = CBsc.GetById(k[1]);
                        dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(bsc);
                        if (dt != null)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (!vipGroupMap.Contains(dr["oid"])) vipGroupMap.Add(dr["oid"].ToString(), k[0]);
                            }
                        }
                    }
                }
            }
            if (region.currentLevel == "MSC")
            {
                for (int i = 0; i < region.netElements.Count; i++)
                {
                    string[] k = region.netElements[i].Split('@');
                    if (k.Length == 2)
                    {
                        // For an MSC entry, a filter restricted to that single MSC oid selects the
                        // sectors to label.
                        RNOP.UIDS.Share.Model.ObjFilterShare of = new RNOP.UIDS.Share.Model.ObjFilterShare();
                        of.MscOid = new string[] { k[1] };
                        MDataTable dt = null;
                        dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(of);
                        if (dt != null)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (!vipGroupMap.Contains(dr["oid"])) vipGroupMap.Add(dr["oid"].ToString(), k[0]);
                            }
                        }
                    }
                }
            }
            // At cell or sector level the id after @ is itself the sector oid, so no lookup is
            // needed.
            if (region.currentLevel == "CELL" || region.currentLevel == "Sector")
            {
                for (int i = 0; i < region.netElements.Count; i++)
                {
                    string[] k = region.netElements[i].Split('@');
                    if (k.Length == 2)
                    {
                        // If the same sector appears twice, the first label stays.
                        if (!vipGroupMap.Contains(k[1])) vipGroupMap.Add(k[1], k[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Sector oid to group label, rebuilt on every GetVIPData call.
        /// </summary>
        private static Hashtable vipGroupMap;
        /// <summary>
        /// Guards vipGroupMap for GetVIPData.
        /// </summary>
        private static readonly object vipGroupMapLock = new object();
        public static MDataTable GetVIPData(AnalysisModle _as, Region region, PerfExpression perfExpressionStruct, RNOP.UIDS.CDMA.Model.Template.Result fieldsResult, AlysTime time, Boolean addGroupRow, string perfDataGrading)
        {
            // The lock keeps the clear, refill and read of the shared static map together within
            // one call, so concurrent GetVIPData calls do not interleave their labels.
            lock (vipGroupMapLock)
            {
                // Clearing first stops labels from an earlier region from tagging this region's
                // rows.
                if (vipGroupMap != null) vipGroupMap.Clear();
                FillGroupMap(region);
                MDataTable dt = GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time, addGroupRow, perfDataGrading);
                if (dt != null)
                {
                    // Rows whose oid has no label leave the new VIP分组 column empty.
                    dt.Columns.Add(new DataColumn("VIP分组"));
                    foreach (DataRow row in dt.Rows)
                    {
                        if (vipGroupMap.Contains(row["oid"].ToString()))
                        {
                            row["VIP分组"] = vipGroupMap[row["oid"]];
                        }
                    }
                }
                return GroupQuery.TableFormat(dt, _as.ElementTtablename);
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Shared by every method in the class; GetInitData uses it to log exceptions it catches.
        /// </summary>
        private static readonly ILog logger = Logger.GetLogger(typeof(DataAnlysis));

        
    

    
    }
}
