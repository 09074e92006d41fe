/*
 * Builds radio-resource statistics tables from the configuration table
 * mod_radioresstat_cfg_resinfo, whose rows hold a resource name and, in s_comment, a SQL template
 * for counting that resource. The counting methods fill each template with a grouping column
 * chosen from the statistic level ID and a WHERE suffix that limits the date and the object IDs.
 * They run each query and pivot the results into a DataTable with one row per object and one
 * integer column per resource. GetLevelId and GetNeId turn an ObjFilter into the quoted IN list
 * and the plain ID array used for that suffix and for zero-filling empty results. GetFilter builds
 * the OR-based condition for the direct query on alys_radiores_stat_data. GetResInfo caches a map
 * from resource id to field in a static field on first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using log4net;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Utils;
using RNOP.UIDS.CDMA.Model.Conditions;
using System.Collections;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// Every member is static, so all callers in the process share the single hashResInfo cache.
    /// </summary>
    class RadioResStatQuery
    {
        /// <summary>
        /// GetResInfo fills this on its first call and it is never cleared, so later changes to the
        /// resource configuration table are not seen; keys are res_id text and values are
        /// BaseObjects built from res_name and field_name.
        /// </summary>
        private static MHashtable hashResInfo;
        #region GetLevelState
        public static List<BaseObject> GetStatLevels()
        {
            // Returns the selectable statistic levels as BaseObjects built from each configuration
            // item's ItemText and ItemValue, in the order that Find returns them.
            List<BaseObject> levels = new List<BaseObject>();
            // The lookup passes name/value pairs: ModName RadioResStat and IsValid 1.
            var commCfgDatas = ModCommCfgData.Find("ModName", "RadioResStat", "IsValid", 1);
                        foreach (ModCommCfgData commCfgData in commCfgDatas)
            {
                BaseObject member = new BaseObject(commCfgData.ItemText, commCfgData.ItemValue);
                levels.Add(member);
            }
            return levels;
        }
        #endregion

        #region GetStatResInfo 获取统计资源清单
        /// <summary>
        /// 获取统计资源清单，oracle
        /// </summary>
        /// <returns></returns>
        public static DataTable GetStatResInfo()
        {
            // Returns only rows with is_valid=1, unlike GetResInfo, which reads every row of the
            // same table.
            DataTable dtRes = AdoNetHelper.Instance.QueryDataTable("select res_id, res_name,parent_id,field_name from mod_radioresstat_cfg_resinfo where is_valid=1");
            return dtRes;
        }
        #endregion

        #region GetResStatTable 获取统计表格
        public static DataTable GetResStatTable(string[] oids, string statLevelID, DateTime statDate, IJobProgressListener jobProgressListener)
        {
            // Counts each configured resource per object for one date, for objects given directly
            // as oids. The result has the name and date columns, then one int column per resource
            // name, and one row per distinct grouping value.
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("对象名称");
            dtResult.Columns.Add("统计日期");
            // Each selected s_comment is a format string that becomes that resource's counting
            // query.
            string inSql = "select res_name,s_comment from mod_radioresstat_cfg_resinfo t where  s_comment is not null or s_comment<>''";
            DataTable dtRes = AdoNetHelper.Instance.QueryDataTable(inSql);
            // Columns are added before any query runs, so every resource has a column even if its
            // counts never arrive; a repeated res_name makes Columns.Add throw
            // DuplicateNameException.
            foreach (DataRow rd in dtRes.Rows)
            {
                if (rd["res_name"] == DBNull.Value)
                {
                    continue;
                }
                dtResult.Columns.Add(rd["res_name"].ToString(), typeof(int));
            }
            // Maps the grouping value's text to its result row, so counts for later resources land
            // on the row already created for the same object.
            Hashtable hashData = new Hashtable();
            foreach (DataRow drRes in dtRes.Rows)
            {
                // Resources without a template are skipped, which leaves their column DBNull in
                // every result row.
                if (drRes["res_name"]==DBNull.Value||drRes["s_comment"]==DBNull.Value)
                {
                    continue;
                }
                string resName = drRes["res_name"].ToString();
                // The listener is optional; a null listener skips progress messages.
                if (jobProgressListener != null)
                {
                    jobProgressListener.ReportWorkProgress("正在统计" + resName + "数量");
                }
                string resUsed = drRes["s_comment"].ToString();
                string levelKey = null;
                // The level ID picks the column the query groups on and the key of each result
                // row. L00690, L00691, L00692 and L00602 select city_id, district_id, vendor_id
                // and related_bsc; every other ID, including unknown ones, selects oid.
                switch (statLevelID)
                {
                    case "L00690": levelKey = "city_id"; break;
                    case "L00691": levelKey = "district_id"; break;
                    case "L00692": levelKey = "vendor_id"; break;
                    case "L00601": levelKey = "oid"; break;//msc
                    case "L00602": levelKey = "related_bsc"; break;//bsc
                    case "L00604": levelKey = "oid"; break;
                    default: levelKey = "oid"; break;
                }
  
                // Placeholder {0} receives the grouping column and {1} a suffix limiting
                // time_stamp to statDate and the grouping column to the quoted oids. For L00690
                // and oids {"5","7"} the suffix reads " and time_stamp=<date expression> and
                // city_id in ('5','7')". The query must return columns named levelKey and
                // count(*), because both are read by name below.
                resUsed = string.Format(resUsed, levelKey, " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(statDate) + " and " + levelKey + " in (" + GetIDString(oids) + ")");

                DataTable dt = AdoNetHelper.Instance.QueryDataTable(resUsed);

                string resKey = drRes["res_name"].ToString();
                // An empty result is replaced by one zero-count row per requested oid, so every
                // requested object still gets a row; a repeated oid makes Dictionary.Add throw
                // ArgumentException.
                if (dt.Rows.Count == 0)
                {

                    Dictionary<string, int> dictObj = new Dictionary<string, int>();
                    for (int i = 0; i < oids.Length; i++)
                    {
                        dictObj.Add(oids[i], 0);
                    }
                    dt = new DataTable();
                    dt.Columns.Add(levelKey);
                    dt.Columns.Add("count(*)");
                    foreach (KeyValuePair<string, int> kvp in dictObj)
                    {
                        DataRow drNew = dt.NewRow();
                        drNew[levelKey] = kvp.Key;
                        drNew["count(*)"] = kvp.Value;
                        dt.Rows.Add(drNew);
                    }


                }
                // The first resource seen for an object creates its row and sets the count, date
                // and name; later resources overwrite only their own column and rewrite the date
                // and name with the same values.
                foreach (DataRow drNew in dt.Rows)
                {
                    DataRow drResult;
                    if (hashData.Contains(drNew[levelKey].ToString()))
                    {
                        drResult = hashData[drNew[levelKey].ToString()] as DataRow;
                    }
                    else
                    {
                        drResult = dtResult.NewRow();
                        hashData.Add(drNew[levelKey].ToString(), drResult);
                        drResult[resKey] = drNew["count(*)"] == null ? 0 : drNew["count(*)"];
                        // The date is stored as yyyy-MM-dd text in the untyped date column.
                        drResult["统计日期"] = statDate.ToString("yyyy-MM-dd");
                        // The display name comes from DataTrans.GetName for the level and the
                        // grouping value.
                        drResult["对象名称"] = DataTrans.GetName(statLevelID, drNew[levelKey].ToString());
                        dtResult.Rows.Add(drResult);
                        continue;
                    }

                    drResult[resKey] = drNew["count(*)"] == null ? 0 : drNew["count(*)"];
                    drResult["统计日期"] = statDate.ToString("yyyy-MM-dd");
                    drResult["对象名称"] = DataTrans.GetName(statLevelID, drNew[levelKey].ToString());
                }
            }
                        return dtResult;
        }
        #endregion

        #region GetIDString
        /// <summary>
        /// 对象列表转字符串
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string GetIDString(string[] ids)
        {
            // Joins ids into a quoted, comma-separated SQL list with single quotes doubled:
            // {"a","b'c"} builds ",'a','b''c'", and Substring(1) drops the leading comma to give
            // "'a','b''c'". An empty array leaves an empty string, on which Substring(1) throws
            // ArgumentOutOfRangeException.
            string Idstring = "";
            for (int i = 0; i < ids.Length; i++)
            {
                Idstring = Idstring + ",'" + EscapeSql(ids[i]) + "'";
            }
            return Idstring.Substring(1);
        }

        /// <summary>
        /// 对象列表转字符串
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string GetIDString(uint[] ids)
        {
            // Joins the same way as the string overload but quotes numbers without escaping: {3,
            // 12} gives "'3','12'"; an empty array also throws on Substring(1).
            string Idstring = "";
            for (int i = 0; i < ids.Length; i++)
            {
                Idstring = Idstring + ",'" + ids[i] + "'";
            }
            return Idstring.Substring(1);
        }

        /// <summary>
        /// 对象列表转字符串
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string GetIDString(int[] ids)
        {
            // This overload is used for res_id lists: {1, 2} becomes "'1','2'", so the IN list
            // compares against quoted literals.
            string Idstring = "";
            for (int i = 0; i < ids.Length; i++)
            {
                Idstring = Idstring + ",'" + ids[i] + "'";
            }
            return Idstring.Substring(1);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, turning it's
        /// into it''s; null stays null, and string concatenation by callers then treats it as empty
        /// text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region GetResChangeTable 按时间统计
        /// <summary>
        /// 按时间统计（基于精细化数据统计）
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="statLevelID"></param>
        /// <param name="resIDs"></param>
        /// <param name="statDate"></param>
        /// <param name="change">{0 变化前值、1变化后值、2变化量}</param>
        /// <returns></returns>
        public static DataTable GetResChangeTable(ObjFilter objFilter, string statLevelID, int[] resIDs, DateTime statDate, int change)
        {
            // Builds the column list for the chosen resources from the cached resource map; change
            // 0 gives the wide per-resource layout, and any other value gives plain field names.
            string sRes = GetRes(resIDs, change);

			// Selects one row per object from the precomputed statistics table for the given date
			// and level, filtered by GetFilter's condition and ordered by oid.
			string strSql = "select oid,lc_name,level_id," + sRes + " from alys_radiores_stat_data " +
							" where time_stamp=" + AdoNetHelper.Instance.GetDateExpression(statDate) + " and level_id='" + EscapeSql(statLevelID) + "'" +
							" and " + GetFilter(objFilter) + " order by oid ";

            DataTable dt = AdoNetHelper.Instance.QueryDataTable(strSql);
            return dt;
        }
        #endregion

        #region GetResChangeTable 按天统计
        /// <summary>
        /// 按天统计
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="statLevelID"></param>
        /// <param name="resIDs"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DataTable GetResChangeTable(ObjFilter objFilter, string statLevelID, int[] resIDs, System.DateTime dateTime,IJobProgressListener jobProgressListener)
        {
            // Uses the same pivot as GetResStatTable, but for the resources in resIDs and for
            // objects taken from objFilter. GetLevelId supplies the IN list and GetNeId the ids
            // for zero-filling; both use the same precedence, so the two agree.
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("对象名称");
            dtResult.Columns.Add("统计日期");

            // res_id values are matched as quoted literals from GetIDString(int[]); an empty
            // resIDs throws before any query runs.
            string inSql = "select res_name,s_comment from mod_radioresstat_cfg_resinfo t where  res_id in(" + GetIDString(resIDs) + ")";

            DataTable dtRes = AdoNetHelper.Instance.QueryDataTable(inSql);

            foreach (DataRow rd in dtRes.Rows)
            {
                if (rd["res_name"] == DBNull.Value)
                {
                    continue;
                }
                dtResult.Columns.Add(rd["res_name"].ToString(), typeof(int));
            }

            Hashtable hashData = new Hashtable();
            foreach (DataRow drRes in dtRes.Rows)
            {
                if (drRes["res_name"]==DBNull.Value||drRes["s_comment"]==DBNull.Value)
                {
                    continue;
                }
                string resName = drRes["res_name"].ToString();
                if (jobProgressListener!=null)
                {
                    jobProgressListener.ReportWorkProgress("正在统计" + dateTime.ToShortDateString() + resName + "数量");
                }
                string resUsed = drRes["s_comment"].ToString();
                string levelKey =null;
                switch (statLevelID)
                {
                    case "L00690": levelKey = "city_id"; break;
                    case "L00691": levelKey = "district_id"; break;
                    case "L00692": levelKey = "vendor_id"; break;
                    case "L00601": levelKey = "oid"; break;//msc
                    case "L00602": levelKey = "related_bsc"; break;//bsc
                    case "L00604": levelKey = "oid"; break;
                    default: levelKey = "oid"; break;
                }

                // The suffix limits rows to dateTime and to the objects chosen from objFilter;
                // when the filter sets none of the id arrays, GetLevelId returns null and the IN
                // list is left empty.
                resUsed = string.Format(resUsed, levelKey, " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dateTime) + " and " + levelKey + " in (" + GetLevelId(objFilter) + ")");
                // The listener is passed to the query helper as well as used for the per-resource
                // message.
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(resUsed, jobProgressListener);


                // When the query returns no rows, one zero row is created for each id returned by
                // GetNeId.
                if (dt.Rows.Count == 0)
                {
                    string[] oids = GetNeId(objFilter);

                    Dictionary<string, int> dictObj = new Dictionary<string, int>();
                    for (int i = 0; i < GetNeId(objFilter).Length; i++)
                    {
                        dictObj.Add(GetNeId(objFilter)[i], 0);

                    }
                    dt = new DataTable();
                    dt.Columns.Add(levelKey);
                    dt.Columns.Add("count(*)");
                    foreach (KeyValuePair<string, int> kvp in dictObj)
                    {
                        DataRow drNew = dt.NewRow();
                        drNew[levelKey] = kvp.Key;
                        drNew["count(*)"] = kvp.Value;
                        dt.Rows.Add(drNew);
                    }


                }
                string resKey = drRes["res_name"].ToString();

                // Rows are merged by grouping value as in GetResStatTable, giving one row per
                // object with each resource's count in its own column.
                foreach (DataRow drNew in dt.Rows)
                {
                    DataRow drResult;
                    if (hashData.Contains(drNew[levelKey].ToString()))
                    {
                        drResult = hashData[drNew[levelKey].ToString()] as DataRow;
                    }
                    else
                    {
                        drResult = dtResult.NewRow();
                        hashData.Add(drNew[levelKey].ToString(), drResult);
                        drResult[resKey] = drNew["count(*)"] == null ? 0 : drNew["count(*)"];
                        drResult["统计日期"] = dateTime.ToString("yyyy-MM-dd");
                        drResult["对象名称"] = DataTrans.GetName(statLevelID, drNew[levelKey].ToString());
                        dtResult.Rows.Add(drResult);
                        continue;
                    }

                    drResult[resKey] = drNew["count(*)"] == null ? 0 : drNew["count(*)"];
                    drResult["统计日期"] = dateTime.ToString("yyyy-MM-dd");
                    drResult["对象名称"] = DataTrans.GetName(statLevelID, drNew[levelKey].ToString());
                }
            }
            return dtResult;
        }


        /// <summary>
        /// 得到资源拼接语句
        /// </summary>
        /// <param name="resIDs">资源id</param>
        /// <param name="change">0变化前值、1变化后值、2变化量</param>
        /// <returns></returns>
        private static string GetRes(int[] resIDs,int change)
        {
            // Builds the select-list fragment for GetResChangeTable. For change 0, each resource
            // adds its id aliased resID<i>, its field aliased <field>A, and two empty-string
            // columns <field>B and <field>Def. For example, resIDs {7}, whose cached ObjectKey is
            // CELL_NUM, at index 0 yields "7 resID0,CELL_NUM as CELL_NUMA ,'' CELL_NUMB ,''
            // CELL_NUMDef". Any other change value lists only the field names.
            string sRes = "";
            try
            {

               

                MHashtable mhashResInfo = GetResInfo();
                for (int i = 0; i < resIDs.Length; i++)
                {
                    // Looks the entry up by res_id text, the key format GetResInfo uses; the
                    // entry's ObjectKey becomes the column name.
                    BaseObject bo = (BaseObject)mhashResInfo[resIDs[i].ToString()];
                    string sRess = bo.ObjectKey.ToString();

                    if (change == 0)
                    {
                        sRes += "," + resIDs[i] + " resID" + i + "," + sRess + " as " + sRess + "A ,'' " + sRess + "B ,'' " + sRess + "Def";
                    }
                    else
                    {
                        sRes += "," + sRess;
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure inside the loop stops adding resources; the message goes to the
                // console and the fragment built so far is still returned.
                Console.WriteLine(ex.Message);
            }
            // Drops the leading comma; if nothing was added the string is empty, and Substring(1)
            // throws ArgumentOutOfRangeException outside the try.
            return sRes.Substring(1);





        }




        #endregion

        #region GetChangeDetailTable 变化详细信息
        /// <summary>
        /// 变化详细信息
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="statLevelID"></param>
        /// <param name="resID"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static MHashtable GetChangeDetailTable(ObjFilter objFilter, string statLevelID, int resID, DateTime dateTime)
        {
            // Returns a map from oid to lc_name for the objects in the counter table tied to resID
            // on the given date. CounterData.GetTableName supplies the table as ObjectName and a
            // ready WHERE condition as ObjectKey, and CounterData.GetFilter adds the object
            // restriction.
            MHashtable htheObj = new MHashtable();
            try
            {
                BaseObject boTable = CounterData.GetTableName(resID);
                string strSql = "select oid,lc_name from " + boTable.ObjectName + " where " + boTable.ObjectKey + " and " + CounterData.GetFilter(objFilter) + " and time_stamp=" +
                                AdoNetHelper.Instance.GetDateExpression(dateTime);

                DataTable dt = AdoNetHelper.Instance.QueryDataTable(strSql);

                foreach (DataRow drObj in dt.Rows)
                {
                    htheObj.Add(drObj["oid"].ToString(), drObj["lc_name"].ToString());
                }




            }
            catch (Exception ex)
            {
                // Any failure is printed to the console and the entries gathered so far are
                // returned, so callers cannot tell a partial map from a complete one.
                Console.WriteLine(ex.Message);
            }
            return htheObj;

        }
        #endregion

        #region GetChangeTrendTable 变化趋势表格
        public static DataTable GetChangeTrendTable(ObjFilter objFilter, string statLevelID, int[] resIDs, DateTime startDate, DateTime endDate, IJobProgressListener jobProgressListener)
        {
            // Builds the same per-object pivot as the daily GetResChangeTable for each day from
            // startDate on, and stacks all days in one table where each row carries its own date.
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("对象名称");
            dtResult.Columns.Add("统计日期");

            string inSql = "select res_name,s_comment from mod_radioresstat_cfg_resinfo t where  res_id in(" + GetIDString(resIDs) + ")";

            DataTable dtRes = AdoNetHelper.Instance.QueryDataTable(inSql);

            foreach (DataRow rd in dtRes.Rows)
            {
                if (rd["res_name"] == DBNull.Value)
                {
                    continue;
                }
                dtResult.Columns.Add(rd["res_name"].ToString(), typeof(int));
            }
            // The day count is the absolute whole-day gap plus one: 00:00 on day 1 to 00:00 on day
            // 3 is 2 days, giving 3 iterations. Partial days are truncated, and because Duration
            // makes the gap positive, an endDate before startDate still walks forward from
            // startDate.
            TimeSpan ts = new TimeSpan(endDate.Ticks);
            TimeSpan ts1 = new TimeSpan(startDate.Ticks);
            TimeSpan ts2 = ts.Subtract(ts1);
            TimeSpan ts3 = ts2.Duration();
            int days = ts3.Days;
            days = days + 1;
            for (int d = 0; d < days; d++)
            {


                DateTime dt1 = startDate.AddDays(d);
                // A fresh map each day keys rows by object within that day only; a shared map
                // would fold different days into one row.
                Hashtable hashData = new Hashtable();

                // Clone copies the columns but no rows, giving each day its own table with the
                // same schema.
                DataTable dtResult1 = dtResult.Clone();

                foreach (DataRow drRes in dtRes.Rows)
                {
                    if (drRes["res_name"]==DBNull.Value||drRes["s_comment"]==DBNull.Value)
                    {
                        continue;
                    }
                    string resName = drRes["res_name"].ToString();
                    if (jobProgressListener != null)
                    {
                        jobProgressListener.ReportWorkProgress("正在统计" + dt1.ToShortDateString() + resName + "数量");
                    }
                    string resUsed = drRes["s_comment"].ToString();
                    string levelKey = null;
                    switch (statLevelID)
                    {
                        case "L00690": levelKey = "city_id"; break;
                        case "L00691": levelKey = "district_id"; break;
                        case "L00692": levelKey = "vendor_id"; break;
                        case "L00601": levelKey = "oid"; break;//msc
                        case "L00602": levelKey = "related_bsc"; break;//bsc
                        case "L00604": levelKey = "oid"; break;
                        default: levelKey = "oid"; break;
                    }

                    // Each day's query uses that day's date expression; the rest of the suffix
                    // matches the daily overload.
                    resUsed = string.Format(resUsed, levelKey, " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(dt1) + " and " + levelKey + " in (" + GetLevelId(objFilter) + ")");
                    DataTable dt = AdoNetHelper.Instance.QueryDataTable(resUsed, jobProgressListener);



                    if (dt.Rows.Count == 0)
                    {
                        string[] oids = GetNeId(objFilter);
                        Dictionary<string, int> dictObj = new Dictionary<string, int>();
                        for (int i = 0; i < GetNeId(objFilter).Length; i++)
                        {
                            dictObj.Add(GetNeId(objFilter)[i], 0);

                        }
                        dt = new DataTable();
                        dt.Columns.Add(levelKey);
                        dt.Columns.Add("count(*)");
                        foreach (KeyValuePair<string, int> kvp in dictObj)
                        {
                            DataRow drNew = dt.NewRow();
                            drNew[levelKey] = kvp.Key;
                            drNew["count(*)"] = kvp.Value;
                            dt.Rows.Add(drNew);
                        }


                    }
                    string resKey = drRes["res_name"].ToString();

                    foreach (DataRow drNew in dt.Rows)
                    {
                        DataRow drResult;
                        if (hashData.Contains(drNew[levelKey].ToString()))
                        {
                            drResult = hashData[drNew[levelKey].ToString()] as DataRow;
                        }
                        else
                        {
                            drResult = dtResult1.NewRow();
                            hashData.Add(drNew[levelKey].ToString(), drResult);
                            drResult[resKey] = drNew["count(*)"] == null ? 0 : drNew["count(*)"];
                            drResult["统计日期"] = dt1.ToString("yyyy-MM-dd");
                            drResult["对象名称"] = DataTrans.GetName(statLevelID, drNew[levelKey].ToString());
                            dtResult1.Rows.Add(drResult);
                            continue;
                        }

                        drResult[resKey] = drNew["count(*)"] == null ? 0 : drNew["count(*)"];
                        drResult["统计日期"] = dt1.ToString("yyyy-MM-dd");
                        drResult["对象名称"] = DataTrans.GetName(statLevelID, drNew[levelKey].ToString());
                    }

                }

                // These tables have no primary key, so Merge appends each day's rows after earlier
                // days and the output stays grouped by day in ascending order.
                dtResult.Merge(dtResult1);
            }
            return dtResult;
        }

        #endregion



        #region GetFilter  对象类型,objFilter
        public static string GetFilter(ObjFilter objFilter)
        {
            // Starts with the always-true 1=1 so each set filter can be appended with "and"; null
            // arrays add nothing.
            string filter = " 1=1 ";

            if (objFilter.CityID != null)
            {
                string cityID = "";
                for (int i = 0; i < objFilter.CityID.Length; i++)
                {
                    // City ids are appended unquoted and compared with city_id; the other arrays
                    // are quoted and compared with oid.
                    cityID = cityID + "or city_id=" + objFilter.CityID[i] + " ";
                }

                // Substring(2) drops the leading "or": ids {5, 7} build "or city_id=5 or city_id=7
                // " and produce " and ( city_id=5 or city_id=7 )". An empty but non-null array
                // leaves an empty string, and Substring(2) throws.
                filter = filter + " and (" + cityID.Substring(2) + ")";
            }

            if (objFilter.DistrictID != null)
            {
                string districtID = "";
                for (int i = 0; i < objFilter.DistrictID.Length; i++)
                {
                    districtID = districtID + "or oid='" + objFilter.DistrictID[i] + "' ";
                }

                filter = filter + " and (" + districtID.Substring(2) + ")";
            }
            if (objFilter.GeoAreaID != null)
            {
                string geoAreaID = "";
                for (int i = 0; i < objFilter.GeoAreaID.Length; i++)
                {
                    geoAreaID = geoAreaID + "or oid='" + objFilter.GeoAreaID[i] + "' ";
                }

                filter = filter + " and (" + geoAreaID.Substring(2) + ")";
            }
            if (objFilter.VendorID != null)
            {
                string vendorID = "";
                for (int i = 0; i < objFilter.VendorID.Length; i++)
                {
                    vendorID = vendorID + "or oid='" + objFilter.VendorID[i] + "' ";
                }

                filter = filter + " and (" + vendorID.Substring(2) + ")";
            }
            if (objFilter.MscOid != null)
            {
                string mscOid = "";
                for (int i = 0; i < objFilter.MscOid.Length; i++)
                {
                    // MSC and BSC oids pass through EscapeSql before quoting; district, geo-area
                    // and vendor ids are inserted as their plain text.
                    mscOid = mscOid + "or oid='" + EscapeSql(objFilter.MscOid[i]) + "' ";
                }

                filter = filter + " and (" + mscOid.Substring(2) + ")";
            }
            if (objFilter.BscOid != null)
            {
                string bscID = "";
                for (int i = 0; i < objFilter.BscOid.Length; i++)
                {
                    bscID = bscID + "or oid='" + EscapeSql(objFilter.BscOid[i]) + "' ";
                }

                filter = filter + " and (" + bscID.Substring(2) + ")";
            }

            return filter;
        }
        #endregion

        #region GetLevelId 获取对象集id，拼接in语句
        public static string GetLevelId(ObjFilter objFilter)
        {
            // Only one filter array contributes, because each later non-null array replaces the
            // earlier result. Precedence is CellOid, then BscOid, MscOid, VendorID, GeoAreaID and
            // DistrictID; CityID is used only when none of those is set. Returns null when no
            // array is set.
            string ids = null;
            if (objFilter.DistrictID != null)
            {
                ids = GetIDString(objFilter.DistrictID);
            }
            if (objFilter.GeoAreaID != null)
            {
                ids = GetIDString(objFilter.GeoAreaID);
            }
            if (objFilter.VendorID != null)
            {
                ids = GetIDString(objFilter.VendorID);
            }
            if (objFilter.MscOid != null)
            {
                ids = GetIDString(objFilter.MscOid);
            }
            if (objFilter.BscOid != null)
            {
                ids = GetIDString(objFilter.BscOid);
            }
            if (objFilter.CellOid != null)
            {
                ids = GetIDString(objFilter.CellOid);
            }
            if (objFilter.CityID != null && ids == null)
            {
                ids = GetIDString(objFilter.CityID);
            }

            return ids;
        }

        public static string[] GetNeId(ObjFilter objFilter)
        {
            // Uses the same precedence as GetLevelId, so these unquoted ids match its quoted IN
            // list; each id is converted with ToString, and null is returned when no array is set.
            string[] ids = null;
            if (objFilter.DistrictID != null)
            {
                ids = new string[objFilter.DistrictID.Length];
                for (int i = 0; i < objFilter.DistrictID.Length; i++)
                {
                    ids[i] = objFilter.DistrictID[i].ToString();
                }
            }
            if (objFilter.GeoAreaID != null)
            {
                ids = new string[objFilter.GeoAreaID.Length];
                for (int i = 0; i < objFilter.GeoAreaID.Length; i++)
                {
                    ids[i] = objFilter.GeoAreaID[i].ToString();
                }
            }
            if (objFilter.VendorID != null)
            {
                ids = new string[objFilter.VendorID.Length];
                for (int i = 0; i < objFilter.VendorID.Length; i++)
                {
                    ids[i] = objFilter.VendorID[i].ToString();
                }
            }
            if (objFilter.MscOid != null)
            {
                ids = new string[objFilter.MscOid.Length];
                for (int i = 0; i < objFilter.MscOid.Length; i++)
                {
                    ids[i] = objFilter.MscOid[i].ToString();
                }
            }
            if (objFilter.BscOid != null)
            {
                ids = new string[objFilter.BscOid.Length];
                for (int i = 0; i < objFilter.BscOid.Length; i++)
                {
                    ids[i] = objFilter.BscOid[i].ToString();
                }
            }
            if (objFilter.CellOid != null)
            {
                ids = new string[objFilter.CellOid.Length];
                for (int i = 0; i < objFilter.CellOid.Length; i++)
                {
                    ids[i] = objFilter.CellOid[i].ToString();
                }
            }
            if (objFilter.CityID != null && ids == null)
            {
                ids = new string[objFilter.CityID.Length];
                for (int i = 0; i < objFilter.CityID.Length; i++)
                {
                    ids[i] = objFilter.CityID[i].ToString();
                }
            }
            
            return ids;
        }
        #endregion

        #region GetDTChangeDetail 资源变化详细表头
        public static DataTable GetDTChangeDetail()
        {
            // Returns an empty table with string columns oid, lcName and chgType; the column types
            // are resolved by name through Type.GetType.
            DataTable dt = new DataTable
            {
                Columns = 
                {
                    {"oid",Type.GetType("System.String")},
                    {"lcName",Type.GetType("System.String")},
                    {"chgType",Type.GetType("System.String")}
                }
            };
            return dt;
        }
        #endregion

        #region GetResInfo
        public static MHashtable GetResInfo()
        {
            // The first call loads every row of the resource configuration table, including rows
            // not marked valid, and later calls return the same instance.
            if (hashResInfo == null)
            {
                hashResInfo = new MHashtable();
                DataTable dt = AdoNetHelper.Instance.QueryDataTable("select res_id,res_name,field_name from mod_radioresstat_cfg_resinfo");
                foreach (DataRow dr in dt.Rows)
                {
                    string field_name = dr["field_name"].ToString();
                    string res_id = dr["res_id"].ToString();
                    string res_name = dr["res_name"].ToString();
                    // When a res_id repeats, the first row read is kept.
                    if (!hashResInfo.Contains(res_id))
                        hashResInfo.Add(res_id, new RNOP.UIDS.Model.BaseObject(res_name, field_name));
                }
            }
            return hashResInfo;
        }
        #endregion
    }



}
