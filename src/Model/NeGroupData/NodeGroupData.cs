/*
 * Resolves a network-element group into a table of member elements with oid, lc_name and group_id
 * columns, and stores the polygon outlines used by area groups. GetNeData reads the group's detail
 * row and picks a path by group mode. Mode 1 rewrites a stored filter expression through an XML
 * token config and queries BSC, BTS or sector data. Mode 2 keeps elements whose coordinates fall
 * inside the group's polygons. Any other mode lists the non-group members of the group and all its
 * sub-groups. A second GetNeData overload runs given SQL with an optional static cache keyed by
 * the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Utils.Geography;
using RNOP.UIDS.CustomObjects;
namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    /// <summary>
    /// 网元分组
    /// </summary>
    public class NodeGroupData: IGroupData
    {
        public NodeGroupData() { }
        /// <summary>
        /// 获取网元数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public virtual DataTable GetNeData(string filter)
        {
            // Stays empty only when the group has no detail row; each branch below replaces it,
            // and modes 1 and 2 yield null for a level other than 2, 3 or 4.
            DataTable dt = new DataTable();
            // The id is the text between the first two single quotes. For "group_id='12'" this
            // step leaves "12'" and the next yields "12". With fewer than two quotes, the second
            // Substring throws.
            filter = filter.Substring(filter.IndexOf("'") + 1, filter.Length - filter.IndexOf("'") - 1);
            string group_id = filter.Substring(0, filter.IndexOf("'"));
            List<string> group_mgr = GetGroupMgr(group_id);
            if (group_mgr.Count == 0)
                return dt;
            
            // The detail row gives mode, type, filter expression and city id in that order; only
            // the first row's four values are read, and a non-numeric mode throws.
            if (Int32.Parse(group_mgr[0].Trim()) == 1)
            {
                // The appended text closes the quote that AnalysisFilter leaves open after the
                // last compared value and adds a city condition; its '~' becomes a space there.
                // The group id passed is null, so the added group_id column has no value.
                dt = GetDGroupChild(Convert.ToInt32(group_mgr[1].Trim()), group_mgr[2].Trim() + "'~and~city_id='" + group_mgr[3].Trim() + "'", null);
            }
            else if (Int32.Parse(group_mgr[0].Trim()) == 2)
            {
                // Here the type value is the element level, and the city id narrows the candidates
                // before the polygon test.
                dt = GetAreTable(Convert.ToInt32(group_mgr[1].Trim()), group_id, group_mgr[3].Trim());
            }
            else
            {
                // The IN list holds the group's own id plus every descendant group id, and
                // is_group = 0 keeps only element rows.
                dt = AdoNetHelper.Instance.QueryDataTable("select oid,lc_name,group_id from mod_negroup_info where group_id in (" + GetLevelTable(group_id) + ") and is_group = 0");
            }
            return dt;
        }        


        #region 静态分组处理
        /// <summary>
        /// 静态分组
        /// </summary>
        /// <param name="groupid"></param>
        /// <returns></returns>
        private List<string> GetGroupMgr(string groupid)
        {
            // The id goes through SqlNumber, so non-integer text throws before the query runs;
            // each returned row adds four strings.
            DataTable group_mgr = AdoNetHelper.Instance.QueryDataTable("select group_mode,group_type,filter_exp,city_id from mod_negroup_detail where group_id = " + SqlNumber(groupid));
            List<string> id_exp = new List<string>();
            if (group_mgr != null)
            {
                if (group_mgr.Rows.Count > 0)
                {
                    foreach (DataRow dr in group_mgr.Rows)
                    {
                        id_exp.Add(dr["group_mode"].ToString());
                        id_exp.Add(dr["group_type"].ToString());
                        id_exp.Add(dr["filter_exp"].ToString());
                        id_exp.Add(dr["city_id"].ToString());                        
                    }
                    return id_exp;
                }
            }
            return id_exp;
        }
        private DataTable GetDGroupChild(int level_id, string filter_exp, int? group_id)
        {
            DataTable child_dt;
            // Levels 2, 3 and 4 select BSC, BTS and sector rows, while the config type ids handed
            // to AnalysisFilter run the other way: 2, 1, 0.
            if (level_id == 2)
            {
                AnalysisFilter(2, ref filter_exp);
                child_dt = CBsc.GetSourceDataTableByFilter(filter_exp);
            }
            else if (level_id == 3)
            {
                AnalysisFilter(1, ref filter_exp);
                child_dt = CBts.GetSourceDataTableByFilter(filter_exp);
            }
            else if (level_id == 4)
            {
                AnalysisFilter(0, ref filter_exp);
                child_dt = CSector.GetSourceDataTableByFilter(filter_exp);
            }
            else
            {
                // Any other level returns null instead of a table, and GetNeData passes that null
                // on.
                return null;
            }

            //取出所需字段
            this.ChooseTable(ref child_dt);

            // Every row receives the same group id through the column default.
            DataColumn dc_group_id = new DataColumn("group_id");
            dc_group_id.DefaultValue = group_id;
            child_dt.Columns.Add(dc_group_id);
            return child_dt;
        }

        private void AnalysisFilter(int groupTypeID, ref string filter)
        {
            // The config is read from data\config\negroupcfg.xml under the application's startup
            // folder. Without that file, the filter comes back exactly as given, with its '@'
            // tokens and operators unconverted.
            String appdir = System.Windows.Forms.Application.StartupPath;
            String path = appdir + @"\data\config\negroupcfg.xml";
            DataSet ds = new DataSet();
            try
            {
                if (System.IO.File.Exists(path))
                {
                    ds.ReadXml(path);
                }
                else
                {
                    return;
                }

                // The XML's second table maps, per type id, each token name to the text that
                // replaces "@name".
                DataRow[] paraList = ds.Tables[1].Select(string.Format("typeId={0}", groupTypeID));
                foreach (DataRow dr in paraList)
                {
                    filter = filter.Replace("@" + dr["name"].ToString(), dr["helpStr"].ToString());
                }
                // Order matters: operators are rewritten while spaces still separate them, then
                // all spaces are dropped and '~' becomes the only remaining spaces. Tracing "a ==
                // 5 && b == 6" gives "a =' 5 '~and~ b =' 6" and then "a='5' and b='6", whose last
                // quote the caller closes. Spaces inside substituted help text are dropped too.
                filter = filter.Replace("&&", "'~and~");
                filter = filter.Replace("||", "'~or~");
                filter = filter.Replace("==", "='");
                filter = filter.Replace(" ", "").Replace("~"," ");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// 转化过滤公式
        /// </summary>
        /// <param name="filter_exp"></param>
        /// <returns></returns>
        private string TransformatFilter(string filter_exp)
        {
            // Turns a filter into SQL-style text. '&&' and '||' become and/or, and ' == ' becomes
            // '=' only when written with its surrounding spaces. Each '@' token becomes an aliased
            // column, using the same pairs GetDSql puts in sqlDic.
            filter_exp = filter_exp.Replace("&&", "and");
            filter_exp = filter_exp.Replace("||", "or");
            filter_exp = filter_exp.Replace(" == ", "=");
            filter_exp = filter_exp.Replace("@sectorOid", "a.oid");
            filter_exp = filter_exp.Replace("@vendorID", "a.vendor_id");
            filter_exp = filter_exp.Replace("@vendorName", "b.lcname");
            filter_exp = filter_exp.Replace("@versionID", "a.version_id");
            filter_exp = filter_exp.Replace("@versionName", "c.version_name");
            filter_exp = filter_exp.Replace("@sectorTypeID", "a.sector_type");
            filter_exp = filter_exp.Replace("@sectorTypeName", "a.sector_type");
            filter_exp = filter_exp.Replace("@relatedSiteWorkStateID", "a.work_state");
            filter_exp = filter_exp.Replace("@relatedSiteWorkStateName", "a.work_state");
            filter_exp = filter_exp.Replace("@relatedSiteProjectStateID", "a.project_state");
            filter_exp = filter_exp.Replace("@relatedSiteProjectStateName", "a.project_state");
            filter_exp = filter_exp.Replace("@geoAreaID", "a.geo_area");
            filter_exp = filter_exp.Replace("@geoAreaName", "a.geo_area");
            filter_exp = filter_exp.Replace("@districtId", "a.district_id");
            filter_exp = filter_exp.Replace("@districtName", "d.district_name");
            filter_exp = filter_exp.Replace("@cityId", "a.city_id");
            filter_exp = filter_exp.Replace("@cityName", "e.city_name");
            filter_exp = filter_exp.Replace("@btsOid", "oid");
            filter_exp = filter_exp.Replace("@sectorNumInSite", "sector_num");

            filter_exp = filter_exp.Replace("@sectorNumInBsc", "sector_num");

            return filter_exp;
        }
        /// <summary>
        /// 获取分组及其下级分组的ID列表
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        private string GetLevelTable(string group_id)
        {
            // Loads every group row (is_group = 1) as its oid plus parent group id, then walks the
            // tree downward from the requested group.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable("select oid,group_id from mod_negroup_info where is_group = 1");
            if (dt.Rows.Count <= 0)
            {
                return SqlNumber(group_id);
            }
            StringBuilder cellid = new StringBuilder();
            // The requested group comes first. Each child found is appended and removed from the
            // table, so it is visited once, and then searched for its own children through TRun.
            cellid.Append(SqlNumber(group_id) + ",");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][1].ToString().ToLower().Equals(group_id.ToLower()))
                {
                    cellid.Append(dt.Rows[i][0].ToString() + ",");
                    string id = dt.Rows[i][0].ToString();
                    dt.Rows.RemoveAt(i);
                    TRun(dt, id, ref cellid);
                    // Restarting at row 0 is needed because the removal, and any removals inside
                    // TRun, shifted the remaining rows.
                    i = -1;
                }
            }
            // Drops the trailing comma. For example, group 1 with child 5, whose child is 7, gives
            // "1,5,7". Parent ids are compared as lower-cased text.
            return cellid.ToString().Substring(0, cellid.Length - 1);
        }
        /// <summary>
        /// 递归
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <param name="group_id">分组ID</param>
        /// <param name="strb">StringBuilder</param>
        private void TRun(DataTable dt, string group_id, ref StringBuilder strb)
        {
            // Appends every descendant of group_id depth-first, using the same remove-and-rescan
            // steps; rows removed here are also gone from the caller's table.
            if (dt.Rows.Count == 0)
                return;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][1].ToString().ToLower().Equals(group_id.ToLower()))
                {
                    strb.Append(dt.Rows[i][0].ToString() + ",");
                    string id = dt.Rows[i][0].ToString();
                    dt.Rows.RemoveAt(i);
                    TRun(dt, id, ref strb);
                    i = -1;
                }
            }
        }
        #endregion

        #region 备选器
        /// <summary>
        /// 获取备选区域
        /// </summary>
        /// <param name="level_id">区域类型ID</param>
        /// <param name="group_id">区域编号</param>
        /// <returns></returns>
        private DataTable GetAreTable(int level_id, string group_id, string cityid)
        {
            // City id "0" means no city restriction; any other value becomes city_id='<id>'.
            string filter_exp = string.Empty; 
            if (cityid.Trim() != "0")
                filter_exp = "city_id='" + cityid + "'";
            else
                filter_exp = "";
                
            DataTable nedt;
            if (level_id == 2)
            {
                nedt = CBsc.GetSourceDataTableByFilter(filter_exp);
            }
            else if (level_id == 3)
            {
                nedt = CBts.GetSourceDataTableByFilter(filter_exp);
            }
            else if (level_id == 4)
            {
                nedt = CSector.GetSourceDataTableByFilter(filter_exp);
            }
            else
            {
                return null;
            }
            // Each row holds one polygon's point string, and a group may have several polygons.
            DataTable pointdt = AdoNetHelper.Instance.QueryDataTable("select AREA_POINTS from mod_negroup_areainfo where group_id in (" + SqlNumber(group_id) + ")");//点集
            // Clone copies the column layout only, so matches are collected into an empty table of
            // the same shape.
            DataTable new_cell_dt = nedt.Clone();

            foreach (DataRow dr in pointdt.Rows)
            {
                for (int i = 0; i < nedt.Rows.Count; i++)
                {
                    GeoPoint geopoint;
                    // Rows lacking latitude or longitude are skipped and never reach the result.
                    if (nedt.Rows[i]["latitude"] != DBNull.Value && nedt.Rows[i]["longitude"] != DBNull.Value)
                        geopoint = new GeoPoint(Convert.ToDouble(nedt.Rows[i]["latitude"].ToString().Trim()), Convert.ToDouble(nedt.Rows[i]["longitude"].ToString().Trim()));
                    else
                        continue;
                    // A matching row is moved: imported into the result, removed from the
                    // candidates, and i stepped back, so an element inside two polygons is added
                    // only once.
                    if (GeoUtils.IsPointInsidePolygon(geopoint, GetPList(dr[0].ToString())))
                    {
                        new_cell_dt.ImportRow(nedt.Rows[i]);
                        nedt.Rows.Remove(nedt.Rows[i]);
                        i--;
                    }
                }
            }
            // As on the filter path, only oid and lc_name are kept, and the group id is added as a
            // default-valued column.
            this.ChooseTable(ref new_cell_dt);

            DataColumn dc_group_id = new DataColumn("group_id");
            dc_group_id.DefaultValue = group_id;
            new_cell_dt.Columns.Add(dc_group_id);
            return new_cell_dt;
        }
        /// <summary>
        /// 获取点集
        /// </summary>
        /// <param name="pointstr"></param>
        /// <returns></returns>
        private GeoPoint[] GetPList(string pointstr)
        {
            // Points are separated by ';', and each point is two numbers joined by a comma, with
            // the text after the comma passed first to Add. The array is one slot shorter than the
            // split result, matching a string that ends in ';', whose empty last piece stops the
            // loop.
            string[] str = pointstr.Split(";".ToCharArray());
            GeoPoint[] p_Points = new GeoPoint[str.Length - 1];
            for (int i = 0; i < str.Length; i++)//直线数
            {
                if (string.IsNullOrEmpty(str[i].ToString().Trim()))
                {
                    break;
                }
                int index = str[i].IndexOf(",");
                p_Points[i] = p_Points[i].Add(Convert.ToDouble(str[i].Substring(index + 1, str[i].Length - index - 1)), Convert.ToDouble(str[i].Substring(0, index)));
            }
            return p_Points;
        }
        /// <summary>
        /// 添加点集
        /// </summary>
        /// <param name="points"></param>
        public void InsertPoint(string points, string group_id, string group_name)
        {
            // Replaces the group's polygons: its stored rows are deleted, then one row is inserted
            // per '$'-separated piece.
            try
            {
                //删除原有点集
                AdoNetHelper.Instance.DoExecute(string.Format("delete mod_negroup_areainfo where group_id = {0}", SqlNumber(group_id)));
                //分条线点集
                string[] edit_p = points.Split("$".ToCharArray());
                foreach (string str in edit_p)
                {
                    // Each piece must contain '|': the text before it and the text after it fill
                    // the second and third columns, quote-escaped, and the fourth is left empty.
                    // For example, "x|y" stores "x" and "y"; a piece without '|' makes Substring
                    // throw.
                    AdoNetHelper.Instance.DoExecute(string.Format("insert into mod_negroup_areainfo values({0},'{1}','{2}','{3}')", SqlNumber(group_id), SqlText(str.Substring(0, str.IndexOf("|"))), SqlText(str.Substring(str.IndexOf("|") + 1, str.Length - str.IndexOf("|") - 1)), ""));
                }


            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// 添加点集
        /// </summary>
        /// <param name="sl"></param>
        public void InsertPoint(List<List<string>> sl, string group_id)
        {
            // Same delete-then-insert as the string overload, but each inner list supplies the
            // three text columns directly and must hold at least three items.
            try
            {
                //删除原有点集
                AdoNetHelper.Instance.DoExecute(string.Format("delete mod_negroup_areainfo where group_id = {0}", SqlNumber(group_id)));
                //分条线点集
                foreach (List<string> cll in sl)
                {
                    AdoNetHelper.Instance.DoExecute(string.Format("insert into mod_negroup_areainfo values({0},'{1}','{2}','{3}')", SqlNumber(group_id), SqlText(cll[0].Trim()), SqlText(cll[1].Trim()), SqlText(cll[2].Trim())));
                }


            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        private static string SqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, turning
            // it's into it''s; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            // Parses as a 64-bit integer in invariant culture and prints it back. So "+007"
            // becomes "7", surrounding whitespace is accepted, and non-numeric or out-of-range
            // text throws before any SQL is built.
            return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 获取点集
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        public List<List<string>> GetAreaPoint(string group_id)
        {
            List<List<string>> plist = new List<List<string>>();
            // Returns the second to fourth columns of each row, the positions both InsertPoint
            // overloads fill after the group id.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(string.Format("select * from mod_negroup_areainfo where group_id = {0}", SqlNumber(group_id)));
            foreach (DataRow dr in dt.Rows)
            {
                List<string> temp = new List<string>();
                temp.Add(dr[1].ToString());
                temp.Add(dr[2].ToString());
                temp.Add(dr[3].ToString());
                plist.Add(temp);
            }
            return plist;
        }
        #endregion
        /// <summary>
        /// 保留必须字段
        /// </summary>
        /// <param name="dt"></param>
        private void ChooseTable(ref DataTable dt)
        {
            // Removes every column except oid and lc_name, compared case-insensitively; i steps
            // back after a removal because the next column shifts into the same index.
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName.ToLower().Equals("oid") || dt.Columns[i].ColumnName.ToLower().Equals("lc_name"))
                {
                    continue;
                }
                dt.Columns.Remove(dt.Columns[i]);
                i--;
            }
        }

        /// <summary>
        /// Static cache shared by every instance, mapping SQL text to its loaded table; it is
        /// filled only by GetNeData with isCache true and nothing here removes entries.
        /// </summary>
        public static Dictionary<string, MDataTable> dicTable = new Dictionary<string, MDataTable>();
        private static Dictionary<string, string> sqlDic;

        public void GetDSql()
        {

            // Each call builds a fresh dictionary, so repeated calls don't collide on duplicate
            // keys in Add.
            sqlDic = new Dictionary<string, string>();

            sqlDic.Add("@sectorOid", "a.oid"); // 扇区oid
            sqlDic.Add("@vendorID", "a.vendor_id"); // 厂商标识
            sqlDic.Add("@vendorName", "b.lcname"); // 厂商名称            
            sqlDic.Add("@versionID", "a.version_id"); // 版本标识
            sqlDic.Add("@versionName", "c.version_name"); // 版本名称
            sqlDic.Add("@sectorTypeID", "a.sector_type"); // 扇区小区类型
            sqlDic.Add("@sectorTypeName", "a.sector_type"); // 扇区小区类型
            sqlDic.Add("@relatedSiteWorkStateID", "a.work_state"); // 工作状态
            sqlDic.Add("@relatedSiteWorkStateName", "a.work_state"); // 工作状态
            sqlDic.Add("@relatedSiteProjectStateID", "a.project_state"); // 工程状态
            sqlDic.Add("@relatedSiteProjectStateName", "a.project_state"); // 工程状态
            sqlDic.Add("@geoAreaID", "a.geo_area"); // 地理区域
            sqlDic.Add("@geoAreaName", "a.geo_area"); // 地理区域
            sqlDic.Add("@districtId","a.district_id"); //区县ID
            sqlDic.Add("@districtName", "d.district_name"); // 区县名称
            sqlDic.Add("@cityId", "a.city_id"); // 地市ID
            sqlDic.Add("@cityName", "e.city_name"); // 地市名称
            sqlDic.Add("@btsOid", "oid"); // 基站oid
            sqlDic.Add("@sectorNumInSite", "sector_num"); // 基站内小区数

            sqlDic.Add("@sectorNumInBsc", "sector_num"); // BSC内小区数
        }


        public virtual DataTable GetNeData(string sqlStr, string filter, bool isCache)
        {
            // A leading "and" is removed so a clause written to extend a WHERE can be applied
            // alone; for example, " and city_id=1" becomes " city_id=1".
            if (!String.IsNullOrEmpty(filter))
            {
                if (filter.Trim().StartsWith("and"))
                {
                    filter = filter.Trim().Substring(3);
                }
            }

            // On a hit, the cached table is reused with only the new filter applied, whatever
            // isCache says.
            if (dicTable.ContainsKey(sqlStr))
                return dicTable[sqlStr].Filter(filter);

            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sqlStr, dt);
            // The unfiltered table is cached and a filtered view is returned, so later calls with
            // the same SQL can apply different filters.
            if (isCache)
            {
                dicTable.Add(sqlStr, dt);
            }
            return dt.Filter(filter);
        }
    }
}
