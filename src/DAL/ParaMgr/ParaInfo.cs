/*
 * Reads parameter metadata for a vendor and version from the database and turns it into lists,
 * hash tables and statistics tables. Queries are built by string concatenation, and quoted text
 * values mostly pass through EscapeSql first. GetParaTableField tells both GetStatDistributeTable
 * overloads which table and column hold a parameter. The GetParaFields overloads scan the full
 * attribute-definition table from PlatParaAttrDef.GetAllTable and key or filter their results by
 * para_id or vgroup_id. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using System.Data;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.PlatTables;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.ParaMgr
{
    class ParaInfo
    {
        /// <summary>
        /// Returns level_id values for a vendor; a null version drops the version_id condition, so
        /// levels of every version are read.
        /// </summary>
        [Obsolete]
        public static List<string> GetParaLevels(string vendor, string version)
        {
            List<string> levels = new List<string>();
            string sql = SqlContent.paraLevelList;
            string where = " where vendor_id='" + EscapeSql(vendor) + "' ";
            if (version != null)
            {
                where += " and version_id='" + EscapeSql(version) + "'";
            }
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql + where);
            foreach (DataRow dr in dt.Rows)
            {
                levels.Add(dr["level_id"].ToString());
            }
            return levels;
        }
        /// <summary>
        /// 获取参数分组
        /// </summary>
        public static List<BaseObject> GetParaGroups(string vendor, string version, string typeLevel)
        {
            // Builds one BaseObject per row from group_name and group_id for the vendor and level;
            // as above, a null version leaves version_id unfiltered.
            List<BaseObject> groups = new List<BaseObject>();
            string sql = SqlContent.paraTypeList;
            string where = " where vendor_id='" + EscapeSql(vendor) + "'  and level_id='" + EscapeSql(typeLevel) + "' ";
            if (version != null)
            {
                where += " and version_id= '" + EscapeSql(version) + "'";
            }

            DataTable dt;
            // The query is repeated until QueryDataTable returns a non-null table, so this call
            // does not return while the helper keeps yielding null.
            do
            {
                dt = AdoNetHelper.Instance.QueryDataTable(sql + where);
            } while (dt == null);
            foreach (DataRow dr in dt.Rows)
            {
                groups.Add(new BaseObject(dr["group_name"].ToString(), dr["group_id"].ToString()));
            }
            return groups;
        }

        /// <summary>
        /// 获取参数分组
        /// </summary>
        public static MDataTable GetParaVGroupTable(int vendor, int version, string typeLevel)
        {
            //获取参数分组相关ID
            MDataTable vgroup_id = new MDataTable();
            // First pass: distinct vgroup rows that own at least one used, valid attribute with a
            // field_ind at this level, vendor and version. vendor and version are ints, so they go
            // into the SQL unquoted.
            string sql = "select distinct a.vgroup_id,a.vgroup_name,a.parent_id  from plat_para_vgroup a," +
                "plat_para_attrdef b  where b.is_used=1 and " +
                " b.field_ind is not null and b.is_valid=1 and a.vgroup_id=b.vgroup_id" +
                " and a.vendor_id=b.vendor_id and a.version_id=b.version_id " +
                " and b.level_id='" + EscapeSql(typeLevel) + "' and b.vendor_id=" + vendor +
                " and b.version_id=" + version + " order by vgroup_id";
            AdoNetHelper.Instance.Fill(sql, vgroup_id);
            //获取父Id
            while (true)
            {
                // Each pass collects parent_id values that are neither 0 nor already a vgroup_id
                // in the table, then requeries with those parents added, and stops once every
                // parent is present or is 0. Example: group 12 has parent 5, and 5 has parent 0;
                // the first pass finds 5, the requery adds row 5, and the second pass finds
                // nothing and breaks.
                List<string> groupIds = new List<string>();
                foreach (DataRow dv in vgroup_id.Rows)
                {
                    string vgroupid = dv["vgroup_id"].ToString();
                    if (groupIds.Contains(vgroupid))
                        continue;
                    groupIds.Add(vgroupid);
                }

                List<string> pId = new List<string>();
                foreach (DataRow dv in vgroup_id.Rows)
                {
                    string parentid = dv["parent_id"].ToString();
                    if (groupIds.Contains(parentid) || parentid == "0")
                        continue;
                    if (pId.Contains(parentid))
                        continue;
                    pId.Add(dv["parent_id"].ToString());
                }
                if (pId.Count == 0)
                    break;
                // Joins the ids with commas: ids 5 and 7 give ",5,7", which becomes "5,7" once the
                // leading comma is cut.
                string pStr = "";
                foreach (string str in pId)
                {
                    pStr = pStr + "," + str;
                }
                pStr = pStr.Substring(1);

                // AND binds tighter than OR in SQL, so the result is the first-pass rows plus the
                // parent groups matched only on a's vgroup_id, vendor_id and version_id.
                sql = "select distinct a.vgroup_id,a.vgroup_name,a.parent_id  from plat_para_vgroup a," +
                "plat_para_attrdef b  where b.is_used=1 and " +
                " b.field_ind is not null and b.is_valid=1 and a.vgroup_id=b.vgroup_id" +
                " and a.vendor_id=b.vendor_id and a.version_id=b.version_id " +
                " and b.level_id='" + EscapeSql(typeLevel) + "' and b.vendor_id=" + vendor +
                " and b.version_id=" + version + " or (a.vgroup_id in(" + pStr + ") " +
                " and a.vendor_id=" + vendor + " and a.version_id=" + version + ") " +
                " order by vgroup_id";

                // A fresh table replaces the previous one, so the next pass inspects only the
                // latest result.
                vgroup_id = new MDataTable();
                AdoNetHelper.Instance.Fill(sql, vgroup_id);
            }
            return vgroup_id;
        }
        /// <summary>
        /// 获取组下参数项
        /// </summary>
        public static List<string> GetParaFields(string groupID)
        {
            // Scans every attribute definition and keeps the para_id values whose vgroup_id text
            // equals groupID; no match gives an empty list.
            List<string> paraFields = new List<string>();
            MDataTable dtPara = PlatParaAttrDef.GetAllTable();
            foreach (DataRow dr in dtPara.Rows)
            {
                if (dr["vgroup_id"].ToString() != groupID)
                    continue;
                paraFields.Add(dr["para_id"].ToString());
            }
            return paraFields;
        }
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="vendorID">厂家id</param>
        /// <param name="versionID">版本id</param>
        /// <param name="levelID">层次</param>
        /// <param name="groupID">分组</param>
        /// <param name="groupMode">分组方式：固定 normal</param>
        /// <returns>参数属性</returns>
        public static List<BaseObject> GetParaFields(int vendorID, int versionID, string levelID, int groupID, int groupMode)
        {
            // groupMode 1 narrows the attribute list by vendor, version and level as well as by
            // group; any other value filters on the group alone. Each ParaId is looked up in the
            // para_id-to-row map from GetParaFields(true), ids missing from that map are skipped,
            // and each result pairs lc_name with para_id. Any exception is written to the console,
            // and the items collected up to that point are returned.
            List<BaseObject> paraFields = new List<BaseObject>();
            try
            {
                MHashtable ht = GetParaFields(true);
                if (groupMode == 1)
                {
                    IList<PlatParaAttrDef> cs = PlatParaAttrDef.GetPlatParaAttrDefList(groupID, vendorID, versionID, levelID);
                    foreach (PlatParaAttrDef c in cs)
                    {
                        DataRow dr = (DataRow)ht[c.ParaId];
                        if (dr == null)
                        {
                            continue;
                        }

                        BaseObject bo = new BaseObject(dr["lc_name"].ToString(), dr["para_id"].ToString());

                        paraFields.Add(bo);
                    }
                }
                else
                {
                    IList<PlatParaAttrDef> cs = PlatParaAttrDef.GetPlatParaAttrDefList(groupID, null, null, null);
                    foreach (PlatParaAttrDef c in cs)
                    {
                        DataRow dr = (DataRow)ht[c.ParaId];
                        if (dr == null)
                        {
                            continue;
                        }
                        BaseObject bo = new BaseObject(dr["lc_name"].ToString(), dr["para_id"].ToString());
                        paraFields.Add(bo);
                    }
                }
            }
            catch (Exception ex)
            { 
                Console.WriteLine(ex.Message); 
            }
            return paraFields;
        }
        /// <summary>
        /// 根据参数名即field_ind(bts,cell)组合查询参数的属性
        /// </summary>
        public static MHashtable GetParaFields() {
            // Maps para_id to a BaseObject of lc_name and field_ind, taking the values from the
            // first row for each id in table order.
            MHashtable paraFields = new MHashtable();
            MDataTable dtPara = PlatParaAttrDef.GetAllTable();
            //当表内参数存在重名时 取几张表的一张即可
            foreach (DataRow dr in dtPara.Rows)
            {
                if (!paraFields.Contains(dr["para_id"]))
                    paraFields.Add(dr["para_id"].ToString(), new BaseObject(ToString(dr["lc_name"]), ToString(dr["field_ind"])));
            }

            return paraFields;
        }
        /// <summary>
        /// 根据参数名即field_ind(bts,cell)组合查询参数的属性
        /// </summary>
        public static MHashtable GetParaFields(int dataType)
        {
            // Works like the parameterless overload, except that the second value is field_ind and
            // data_type joined by a comma: field_ind bts with data_type 2 gives "bts,2".
            MHashtable paraFields = new MHashtable();
            MDataTable dtPara = RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef.GetAllTable();

            foreach (DataRow dr in dtPara.Rows)
            {
                if (!paraFields.Contains(dr["para_id"])) 
                    paraFields.Add(dr["para_id"].ToString(), 
                        new BaseObject(ToString(dr["lc_name"]), 
                                       ToString(dr["field_ind"])+","+ToString(dr["data_type"])));
            }
            return paraFields;
        }
        public static MHashtable GetParaFields(bool bl)
        {
            // Maps para_id to the whole DataRow of its first occurrence so callers can read any
            // column, as GetParaFields(int, int, string, int, int) does.
            MHashtable paraFields = new MHashtable();
            MDataTable dtPara = PlatParaAttrDef.GetAllTable();

            foreach (DataRow dr in dtPara.Rows)
            {
                if (!paraFields.Contains(dr["para_id"]))
                    paraFields.Add(dr["para_id"].ToString(),dr);
            }
            return paraFields;
        }
        /// <summary>
        /// Calls ToString on the value directly; a DBNull cell becomes an empty string.
        /// </summary>
        private static string ToString(object obj)
        {
            return obj.ToString();
        }
        /// <summary>
        /// Doubles each single quote so a value stays inside a quoted SQL literal, e.g. a'b becomes
        /// a''b. Null comes back unchanged, and concatenation then treats it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 获取统计数据
        /// </summary>
        /// <param name="cityID">城市id</param>
        /// <param name="groupID">参数分组id</param>
        /// <param name="paraID">参数id</param>
        /// <param name="paraTime">参数统计时间</param>
        public static MDataTable GetStatDistributeTable(int cityID, string groupID, string paraID, string paraTime)
        {                
            // Uses the first field that GetParaTableField returns for the parameter. It groups
            // that column's values in the parameter's table for one city and time, counting rows
            // with serial_no 0.
            ParaTableInfo pTableInfo = GetParaTableField(paraID);
            string fName =TablesManager.FieldCodeToName(pTableInfo.FieldInfo[0].FieldName);
            string sql = "select "+ fName + " as \"" + pTableInfo.FieldInfo[0].FieldKey + "\" ,count(*) 数量  ";
            sql += "  from " + pTableInfo.TableName + " where serial_no=0   and city_id=" + cityID +
                    "  and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(DateTime.Parse(paraTime));
            sql += " group by "+ fName;
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            if (dt.Rows.Count < 1)
                LogHandle.Info("获取参数分布失败！参考SQL: " + sql);
            // The ratio column is added last, so Columns.Count - 2 points at the count column in
            // both loops below.
            dt.Columns.Add(new DataColumn("所占比例", typeof(double)));
            // Each ratio is a row count divided by the total of all counts: counts 3 and 1 give a
            // total of 4 and ratios 0.75 and 0.25. With no rows neither loop runs, so no division
            // takes place.
            int total = 0;
            foreach (DataRow dr in dt.Rows)
            {
                total += Convert.ToInt32(dr[dt.Columns.Count - 2]);
            }
            double pro = 0;
            foreach (DataRow dr in dt.Rows)
            {
                pro = Convert.ToDouble(dr[dt.Columns.Count - 2]) / Convert.ToDouble(total);
                dr["所占比例"] = pro.ToString();
            }
            MDataTable rstMTable = MDataTable.TableToMTable(dt);
            rstMTable.TableName = "DTStatResult";
            rstMTable.SetupCaptions();
            return rstMTable;
        }

        /// <summary>
        /// 获取统计数据
        /// </summary>
        /// <param name="cityID">城市id</param>
        /// <param name="groupID">参数分组id</param>
        /// <param name="paraID">参数id</param>
        /// <param name="paraTime">参数统计时间</param>
        public static MDataTable GetStatDistributeTable(int cityID, string groupID, string paraID, string paraTime,ObjFilter objFilter)
        {
            try
            {
                // Like the overload above, but also grouped by related_bsc, with the parameter id
                // as the quoted alias of the value column; doubling any double quote keeps the
                // alias inside its quotes.
                ParaTableInfo pTableInfo = GetParaTableField(paraID);
                string sql = "select related_bsc," + TablesManager.FieldCodeToName(pTableInfo.FieldInfo[0].FieldName)+" as \""+paraID.Replace("\"", "\"\"")+"\" , count(*) 数量 ";
                sql = sql + " from " + pTableInfo.TableName + " where serial_no=0 and city_id=" + cityID;
                sql = sql + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(DateTime.Parse(paraTime));
                // A non-empty DistrictID list takes precedence over BscOid. Districts are added
                // only for tables whose name lacks bsc, and for the others no district filter is
                // applied. BscOid values are matched against related_bsc for such tables and
                // against oid for tables whose name contains bsc.
                if (objFilter != null)
                {
                    if (objFilter.DistrictID != null
                        && objFilter.DistrictID.Length > 0)
                    {
                        if (!pTableInfo.TableName.Contains("bsc"))
                        {
                            sql += " and district_id in(";

                            foreach (uint district in objFilter.DistrictID)
                            {
                                sql += district + ",";
                            }
                            // Drops the trailing comma left by the loop: district ids 3 and 4 give
                            // in(3,4).
                            if (sql.EndsWith(","))
                                sql = sql.Substring(0, sql.Length - 1);
                            sql += ")";
                        }

                    }
                    else if (objFilter.BscOid != null
                        && objFilter.BscOid.Length > 0)
                    {
                        sql += " and ";
                        if (!pTableInfo.TableName.Contains("bsc"))
                        {
                            sql += "related_bsc in (";
                        }
                        else
                        {
                            sql += "oid in (";
                        }

                        foreach (string bsc in objFilter.BscOid)
                        {
                            sql += "'" + EscapeSql(bsc) + "',";
                        }
                        if (sql.EndsWith(","))
                            sql = sql.Substring(0, sql.Length - 1);
                        sql += ")";
                    }
                }
                sql = sql + " and time_stamp= " + AdoNetHelper.Instance.GetDateExpression(DateTime.Parse(paraTime)) + " ";
                sql = sql + " group by related_bsc," + TablesManager.FieldCodeToName(pTableInfo.FieldInfo[0].FieldName);
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                dt.Columns.Add(new DataColumn("所占比例", typeof(double)));
                // Ratios are per BSC. Counts are summed by the related_bsc value in column 0, and
                // each row's count is divided by its BSC's sum: counts 2 and 6 under one BSC give
                // 0.25 and 0.75.
                Dictionary<string, int> bscSumDic = new Dictionary<string, int>();

                foreach (DataRow dr in dt.Rows)
                {
                    if (!bscSumDic.ContainsKey(dr[0].ToString()))
                    {
                        bscSumDic.Add(dr[0].ToString(), 0);
                    }
                    bscSumDic[dr[0].ToString()] += Convert.ToInt32(dr[dt.Columns.Count - 2]);
                }

                double pro = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    pro = Convert.ToDouble(dr[dt.Columns.Count - 2]) / bscSumDic[dr[0].ToString()];
                    dr["所占比例"] = pro.ToString();
                }
                if (dt.Rows.Count < 1)
                    LogHandle.Info("获取参数分布失败！参考SQL: " + sql);
                MDataTable rstMTable = MDataTable.CopyFrom(dt);
                rstMTable.TableName = "DTStatResult";
                rstMTable.SetupCaptions();
                return rstMTable;
            }catch(Exception e)
            {
                // Any failure is written to the console and null is returned, so callers must
                // handle a null table.
                Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// 获取参数确定表
        /// </summary>
        public static ParaTableInfo GetParaTableField(string paraID)
        {
            // Each returned row overwrites TableName and replaces FieldInfo with a one-item list,
            // so the last row wins. With no rows, or after an exception, the object comes back
            // with only what was set before that point.
            ParaTableInfo p = new ParaTableInfo();
            try
            {
                string sql = string.Format(SqlContent.paraTableFields, EscapeSql(paraID));
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    p.TableName = dr["table_name"].ToString();
                    ParaTableField f = new ParaTableField(dr["field_ind"].ToString(),
                        dr["lc_name"].ToString());
                    List<ParaTableField> fs = new List<ParaTableField>();
                    fs.Add(f);
                    p.FieldInfo = fs;
                }
            }
            catch (Exception ex)
            { 
                Console.WriteLine(ex.Message); 
            }
            return p;
        }

        public static string GetParaTableName(string paraID)
        {
            // Returns the first row's table_name, or an empty string when the query finds nothing.
            string sql = string.Format(SqlContent.paraTableFields, paraID);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            if (dt.Rows.Count > 0)
                return dt.Rows[0]["table_name"].ToString();
            else
                return "";
        }

		/// <summary>
		/// 获取配置参数的层次
		/// </summary>
		/// <returns>参数层次的哈希表</returns>
		public static MHashtable GetParaLevels()
		{
			// Maps each level_id to its level_name from the level query.
			string sql = SqlContent.paraLevel;
            MHashtable levels = new MHashtable();
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
				levels.Add(dr["level_id"].ToString(),
                    dr["level_name"].ToString());
            }
            return levels;

		}
    }
}
