/*
 * Reads and writes the data-slice configuration tables (holidays, data types, a project tree,
 * per-project time entries and the execution log) and converts lunar holiday dates to calendar
 * dates. Every member is static. The database methods build SQL by concatenation and run it
 * through AdoNetHelper.Instance, or through an IDatabase from Framework.ServiceLocator whose table
 * factory is set so results come back as MDataTable. Write methods catch exceptions and return an
 * ActionResult carrying the message. New keys come from GetMaxID, text values pass through
 * SqlQuote and id lists through ToIdList. AddSliceTimes uses the lunar region to turn stored
 * holiday dates into dates for a chosen year.
 */
namespace RNOP.UIDS.CDMA.DAL.DataMgr
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using RNOP.UIDS.CDMA.DAL;
	using RNOP.UIDS.DAL;
	using RNOP.UIDS.CustomObjects;
	using RNOP.UIDS.DAL.Share;
	using RNOP.UIDS.DAL.Share.BaseData;
	using RNOP.UIDS.Model;
	using RNOP.UIDS.Model.GSM.Conditions;
	
    class DataSliceQuery
    {
        /// <summary>
        /// 获取节假日
        /// </summary>
        /// <returns></returns>
        public static List<BaseObject> GetHoliday()
        {
            // Each row becomes a BaseObject of name and id as strings; unlike GetSliceDataType,
            // this method has no exception handling.
            List<BaseObject> result = new List<BaseObject>();
            string sql = "select holiday_id,holiday_name from mod_dataslice_holiday";
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
                result.Add(new BaseObject(dr["holiday_name"].ToString(), dr["holiday_id"].ToString()));
            }

            return result;
        }

        public static List<string> GetSliceDataType()
        {
            List<string> result = new List<string>();
            string sql = "select distinct datatype_id from mod_dataslice_data";
            // If the query fails, the message goes to the console and the method returns whatever
            // ids were collected, possibly an empty list.
            try
            {
                DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
                foreach (DataRow dr in dt.Rows)
                {
                    result.Add(dr["datatype_id"].ToString());
                }
            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Lazily built cache mapping data type id to name, filled once by GetDataType and kept for
        /// the life of the process.
        /// </summary>
        private static MHashtable hashDataType;
        /// <summary>
        /// One calendar instance shared by all the lunar conversion methods below.
        /// </summary>
        private static ChineseLunisolarCalendar calendar = new ChineseLunisolarCalendar();
        /// <summary>
        /// 获取项目
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetSliceProject()
        {
            string sql = "select project_id,project_name,parent_id from mod_dataslice_project";
            IDatabase db = Framework.ServiceLocator.GetInstance<IDatabase>();
            // The factory is set on the resolved IDatabase before the query so ExecuteDataTable
            // yields an MDataTable; the cast on the next line relies on it.
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable mdt = (MDataTable)db.ExecuteDataTable(sql);           
            return mdt;
        }

        public static ActionResult AddSliceProject(SliceProject sliceProject)
        {
            try
            {
                // The new project_id is the current maximum plus one, from GetMaxID; the name is
                // quote-escaped and parentID goes in as a number.
                string sql = "insert into mod_dataslice_project(project_id,project_name,parent_id) values(" + GetMaxID("project_id", "mod_dataslice_project") + ",'" + SqlQuote(sliceProject.projectName) + "'," + sliceProject.parentID + ")";
                int rt = AdoNetHelper.Instance.DoExecute(sql);
                // Success only when exactly one row was inserted.
                if (rt == 1)
                {
                    return new ActionResult(true, true, "添加成功");
                }
                else
                {
                    return new ActionResult(false, true, "添加失败"); 
                }
            }
            catch(Exception e)
            {
                return new ActionResult(false, true, e.Message);
            }
        }

        public static ActionResult UpdateSliceProject(SliceProject sliceProject)
        {
            try
            {
                // Matches on projectID; success needs exactly one updated row, so an unknown id
                // gives the failure result.
                string sql = "update mod_dataslice_project set project_name='" + SqlQuote(sliceProject.projectName) + "',parent_id=" + sliceProject.parentID + " where project_id=" + sliceProject.projectID;
                int rt = AdoNetHelper.Instance.DoExecute(sql);
                if (rt == 1)
                {
                    return new ActionResult(true, true, "修改成功");
                }
                else
                {
                    return new ActionResult(false, true, "修改失败");
                }
            }
            catch (Exception e)
            {
                return new ActionResult(false, true, e.Message);
            }
        }

        public static ActionResult DeleteSliceProject(int projectID , bool needConfirm)
        {
            try
            {
                // With needConfirm set, a project that still has children is not deleted. The
                // caller gets a failure result carrying the confirmation prompt and can call again
                // with needConfirm false.
                if (needConfirm)
                {
                    string sql1 = "select project_id from mod_dataslice_project where parent_id=" + projectID;
                    DataTable d = AdoNetHelper.Instance.QueryDataTable(sql1);
                    if (d.Rows.Count >= 1)
                        return new ActionResult(false, true, "确认删除该信息?");
                }

                // Removes the project and its direct children only; rows whose parent_id points at
                // a child are not matched.
                string sql = "delete from mod_dataslice_project where parent_id=" + projectID + " or project_id=" + projectID;
                int rt = AdoNetHelper.Instance.DoExecute(sql);
                // Any positive count is success, because one call can remove several rows.
                if (rt >0)
                {
                    return new ActionResult(true, true, "删除成功");
                }
                else
                {
                    return new ActionResult(false , true , "删除失败");
                }
            }
            catch (Exception e)
            {
                return new ActionResult(false, true, e.Message);
            }
        }

        /// <summary>
        /// 获取某Project下的时间配置信息
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public static MDataTable GetSliceTimeTable(int projectID)
        {
            // The query returns isHoliday, dataTypeListName and cityName as empty strings.
            // GetDataTypeName and GetCityName turn the id lists into names.
            string sql = "select time_id,start_date,end_date,slice_time,is_holiday,'' isHoliday,project_id,datatype_idlist as datatypeidlist,'' dataTypeListName,city_list as citylist,'' cityName,user_name,time_stamp,s_comment from mod_dataslice_time";
			// A projectID of -1 adds no filter, so time entries of every project are returned.
			if (projectID != -1)
                sql = sql + " where project_id=" + projectID;

            IDatabase db = Framework.ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable mdt = (MDataTable)db.ExecuteDataTable(sql);            
            return mdt;
        }

        /// <summary>
        /// 根据字段field，表名称tableName得到字段列最大值
        /// </summary>
        /// <param name="field"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static int GetMaxID(string field, string tableName)
        {
            // Returns max+1, or 1 for an empty table. For example, a current maximum of 7 gives 8.
            // On an empty table, max returns null, which reads as an empty string and gives 1.
            string strsql = "select max(" + field + ") ID from " + tableName;
			DataTable dt = AdoNetHelper.Instance.QueryDataTable(strsql);
            if (dt == null)
            {
                return 1;
            }
            else if (dt.Rows[0]["ID"].ToString() == "")
            {
                return 1;
            }
            else
            {
                return int.Parse(dt.Rows[0]["ID"].ToString()) + 1;
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQuote(object value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: it's
            // becomes it''s. A null value stays null, which concatenates as nothing.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 只保留逗号分隔列表中的整数ID
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string ToIdList(string ids)
        {
            List<string> result = new List<string>();
            if (ids != null)
            {
                // Entries that do not parse as int are dropped and surrounding spaces are
                // normalised: "3,x, 5" gives "3,5". Null or all-invalid input gives an empty
                // string.
                foreach (string id in ids.Split(','))
                {
                    int value;
                    if (int.TryParse(id, out value))
                        result.Add(value.ToString());
                }
            }
            return string.Join(",", result.ToArray());
        }

		public static string GetDataTypeName(string dataTypeID)
        {
            string dataTypeName = "";
            MHashtable hashDataType1 = GetDataType();
            // Empty pieces from doubled or trailing commas are skipped. Names are joined with
            // commas and the leading comma is removed, so "1,,3" gives the names of 1 and 3, and
            // an empty input gives an empty string.
            string[] dataTypeIDs = dataTypeID.Split(',');
            for (int i = 0; i < dataTypeIDs.Length; i++)
            {
                if (dataTypeIDs[i] == "")
                    continue;
                dataTypeName += "," + hashDataType1[dataTypeIDs[i]];
            }
            return dataTypeName.Length > 0 ? dataTypeName.Substring(1) : "";
        }

		public static ActionResult UpdateSliceTimes(SliceTime sliceTime)
        {
            try
            {
                // An update is a delete followed by an insert. The old row is removed without
                // confirmation, then AddSliceTimes reinserts it under the same nonzero timeID, so
                // the id is kept.
                if (!DeleteSliceTimes(sliceTime.timeID.ToString(), false).IsSuccess)
                    return new ActionResult(false, true, "修改失败");
                return AddSliceTimes(sliceTime);
            }
            catch (Exception ex)
            {
                return new ActionResult(false, true, ex.Message);
            }
        }

		public static ActionResult DeleteSliceTimes(string timeID, bool needConfirm)
        {
            try
            {
                // When the log references any of the ids, nothing is deleted and the confirmation
                // prompt is returned; here the first flag is true, unlike in DeleteSliceProject.
                if (needConfirm)
                {
                    string sql1 = "select time_id from mod_dataslice_loginfo where time_id in (" + ToIdList(timeID) + ")";
                    DataTable d = AdoNetHelper.Instance.QueryDataTable(sql1);
                    if (d.Rows.Count >= 1)
                        return new ActionResult(true, true, "确认删除该信息?");
                }

                // timeID may be a comma-separated list; ToIdList keeps only its integer entries
                // for the IN clause.
                string sql = "delete from mod_dataslice_time where time_id in (" + ToIdList(timeID) + ")";
                int rt = AdoNetHelper.Instance.DoExecute(sql);
                // Success when at least one row was removed.
                if (rt >= 1)
                {
                    return new ActionResult(true, true, "删除成功");
                }
                else
                {
                    return new ActionResult(false , true , "删除失败");
                }
            }
            catch(Exception e)
            {
                return new ActionResult(false, true, e.Message);
            }
        }

		public static ActionResult AddSliceTimes(SliceTime sliceTime)
        {
            // Holds the row count of the latest insert, which decides the result after the loop.
            // With several holidays only the final insert is checked, and an empty holidayID array
            // leaves it 0, which reports failure.
            int i = 0;
            try
            {
                //如果没有选择12项测试,切片时间就不需要填写
                if (!sliceTime.dataTypeIDList.Contains("1"))
                {
                    sliceTime.sliceTime = "";
                }
                string sql;
                // No holidays selected: one row with is_holiday 0 and the caller's own dates; a
                // timeID of 0 takes a new id from GetMaxID.
                if (sliceTime.holidayID == null)    //非节假日
                {
                    sql = "insert into mod_dataslice_time(time_id,start_date,end_date,slice_time,is_holiday,project_id,datatype_idlist,city_list,user_name,time_stamp,s_comment) values(" + (sliceTime.timeID == 0 ? GetMaxID("time_id", "mod_dataslice_time") : sliceTime.timeID) + ",'" + SqlQuote(sliceTime.startDate) + "','" + SqlQuote(sliceTime.endDate) + "','" + SqlQuote(sliceTime.sliceTime) + "',0," + sliceTime.projectID + ",'"
                                                                + SqlQuote(sliceTime.dataTypeIDList) + "','" + SqlQuote(sliceTime.cityList) + "','" + SqlQuote(sliceTime.userName) + "','" + SqlQuote(sliceTime.timeStamp) + "','" + SqlQuote(sliceTime.comment) + "')";
					
                    i = AdoNetHelper.Instance.DoExecute(sql);                    
                    if (i == 0)
                    {
                        return new ActionResult(false, true, "添加失败");
                    }
                    else
                    {
                        return new ActionResult(true, true, "添加成功");
                    }
                }

                // Writes one row per selected holiday, all from the same sliceTime object, which
                // the loop changes as it goes.
                for (int j = 0; j < sliceTime.holidayID.Length; j++)
                {
                    string isHoliday = "0";
                    string sql1 = "select holiday_id,holiday_name,start_date,end_date,is_lunar from mod_dataslice_holiday where holiday_id=" + sliceTime.holidayID[j];
                    DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql1);
                    // An unknown holiday id leaves isHoliday at 0 and reuses the dates and comment
                    // from the caller or the previous iteration.
                    if (dt.Rows.Count > 0)
                    {
                        isHoliday = "1";
                        // Lunar holidays store Chinese month-day text, which is converted to a
                        // date in holidayYear; an empty end_date falls back to the start date. The
                        // DateTime is stored through ToString, so its text follows the current
                        // culture.
                        if (dt.Rows[0]["is_lunar"].ToString() == "1")
                        {
                            sliceTime.startDate = GetDateFromLunarDate(dt.Rows[0]["start_date"].ToString(), sliceTime.holidayYear).ToString();
                            if (dt.Rows[0]["end_date"].ToString() == "")
                            {
                                sliceTime.endDate = GetDateFromLunarDate(dt.Rows[0]["start_date"].ToString(), sliceTime.holidayYear).ToString();
                            }
                            else
                            {
                                sliceTime.endDate = GetDateFromLunarDate(dt.Rows[0]["end_date"].ToString(), sliceTime.holidayYear).ToString();
                            }
                        }
                        else
                        {
                            // Solar holidays store only the month-day part, so holidayYear and a
                            // hyphen are prepended, with the same end-date fallback.
                            sliceTime.startDate = sliceTime.holidayYear + "-" + dt.Rows[0]["start_date"].ToString();
                            sliceTime.endDate = sliceTime.holidayYear + "-" + (dt.Rows[0]["end_date"].ToString() == "" ? dt.Rows[0]["start_date"] : dt.Rows[0]["end_date"]).ToString();
                        }
                        // The holiday name replaces the caller's comment for this row.
                        sliceTime.comment = dt.Rows[0]["holiday_name"].ToString();
                    }

                    // Only the first row gets a fresh id; later rows reuse sliceTime.timeID, so
                    // all rows from one call share one time_id.
                    if (sliceTime.timeID == 0)
                    {
                        sliceTime.timeID = GetMaxID("time_id", "mod_dataslice_time");
                    }
                    sql = "insert into mod_dataslice_time(time_id,start_date,end_date,slice_time,is_holiday,project_id,datatype_idlist,city_list,user_name,time_stamp,s_comment) values(" + sliceTime.timeID + ",'" + SqlQuote(sliceTime.startDate) + "','" + SqlQuote(sliceTime.endDate) + "','" + SqlQuote(sliceTime.sliceTime) + "',"
                           + isHoliday + "," + sliceTime.projectID + ",'" + SqlQuote(sliceTime.dataTypeIDList) + "','" + SqlQuote(sliceTime.cityList) + "','" + SqlQuote(sliceTime.userName) + "','" + SqlQuote(sliceTime.timeStamp) + "','" + SqlQuote(sliceTime.comment) + "')";
					
                    i = AdoNetHelper.Instance.DoExecute(sql);
                }
            }
            catch (Exception e)
            {
                return new ActionResult(false, true, e.Message);
            }
            if (i == 0)
            {
                return new ActionResult(false, true, "添加失败");
            }
            else
            {
                return new ActionResult(true, true, "添加成功");
            }
        }

        public static MHashtable GetDataType()
        {
            // Built on the first call only; later calls return the same table even if plat_dict
            // changes.
            if (hashDataType == null)
            {
                hashDataType = new MHashtable();
                // Loads the shared platform dictionary into CacheManager if it is not loaded yet.
                if (CacheManager.platDict == null)
                {
                    CacheManager.platDict = GetPlatDict();
                }
                try
                {
                    // Takes only dictionary rows with type_id 18, with dict_id as key and dict_val
                    // as name; errors are printed to the console.
                    DataRow[] drr=CacheManager.platDict.Select("type_id=18");
                    foreach (DataRow dr in drr)
                    {                        
                        hashDataType.Add(dr["dict_id"].ToString(), dr["dict_val"].ToString());
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return hashDataType;
        }

        public static string GetCityName(string cityID)
        {
            try
            {
                string cityName = "";
                // An empty or all-empty list leaves cityName empty, so Substring(1) throws and the
                // catch returns an empty string; any lookup failure also returns empty.
                string[] cityIDs = cityID.Split(',');
                for (int i = 0; i < cityIDs.Length; i++)
                {
                    if (cityIDs[i] == "")
                        continue;
                    cityName = cityName + "," + CityData.GetCity(cityIDs[i]).CityName;
                }
                return cityName.Substring(1);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static MDataTable GetSliceLogInfo(int timeID)
        {
            // dataName and projectName are empty placeholder columns in the result.
            string sql = "select time_id,execute_time,slice_time,data_id,'' dataName,project_id,'' projectName  from mod_dataslice_loginfo where time_id=" + timeID;
            IDatabase db = Framework.ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable mdt = (MDataTable)db.ExecuteDataTable(sql);
            return mdt;
        }

        public static MDataTable GetSliceLogInfo(AlysTime alysTime)
        {
            // The time filter is the text AlysTime.GetTimeWhereWithoutHour builds, with slice_time
            // given as both column arguments.
            string sql = "select time_id,execute_time,slice_time,data_id,'' dataName,project_id,'' projectName  from mod_dataslice_loginfo where " + alysTime.GetTimeWhereWithoutHour("slice_time", "slice_time");
            IDatabase db = Framework.ServiceLocator.GetInstance<IDatabase>();
            db.CreateDataTable = MDataTable.CreateMDataTable;
            MDataTable mdt = (MDataTable)db.ExecuteDataTable(sql);
            return mdt;
        }

        public static MDataTable GetPlatDict()
        {
            string sql = "select type_id,dict_id,dict_val from plat_dict ";
			DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            // Converted to MDataTable so GetDataType can filter it with Select.
            MDataTable mdt = MDataTable.TableToMTable(dt);
            return mdt;
        }

        #region 农历日期的处理方法
        /// <summary>
        /// 中文一月至十二月表示（农历月份）
        /// </summary>
        public static readonly string[] ChineseMonthName = new String[]{ "正月", "二月", "三月", "四月", "五月", "六月", "七月","八月", 
                                                                           "九月", "十月", "十一月", "十二月"};
        /// <summary>
        /// 农历初一至三十日
        /// </summary>
        public static readonly string[] ChineseDayName = new String[] { "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十",
                                                                        "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十",   
                                                                        "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十" };

		/// <summary>
		/// 通过农历日期得到农历月份
		/// </summary>
		/// <param name="lunarDate"></param>
		/// <returns></returns>
		private static int GetMonth(string lunarDate)
		{
			for (int i = 0; i < ChineseMonthName.Length; i++)
			{
				// The month name is everything but the last two characters, which hold the day:
				// "正月初五" gives "正月", index 0, month 1; "十一月十五" gives month 11.
				if (lunarDate.Substring(0, lunarDate.Length - 2) == ChineseMonthName[i])
				{
					return i + 1;
				}
			}
			// 13 means no match. It lies outside the 1–12 range, so the conversion below ends in
			// an exception.
			return 13;
		}

		/// <summary>
		/// 通过农历日期得到农历日
		/// </summary>
		/// <param name="lunarDate"></param>
		/// <returns></returns>
		private static int GetDay(string lunarDate)
		{
			for (int i = 0; i < ChineseDayName.Length; i++)
			{
				// The last two characters are the day: "初五" is at index 4, so the day is 5.
				if (lunarDate.Substring(lunarDate.Length - 2) == ChineseDayName[i])
				{
					return i + 1;
				}
			}
			// 31 means no match; no lunar month has 31 days, so the day range check below throws.
			return 31;
		}

		/// <summary>
		/// 通过农历日期得到公历日期
		/// </summary>
		/// <param name="lunarDate"></param>
		/// <param name="year"></param>
		/// <returns></returns>
		public static DateTime GetDateFromLunarDate(string lunarDate, int year)
		{
			int month = GetMonth(lunarDate);
			int day = GetDay(lunarDate);
			// Asks whether calendar month number `month` is this year's leap month; the
			// four-argument overload uses the flag to choose which calendar months to count.
			bool isLeapMonth = calendar.IsLeapMonth(year, month);
			return GetDateFromLunarDate(year, month, day, isLeapMonth);
		}

		/// <summary>
		/// 年月日换算为公历
		/// </summary>
		/// <param name="year">农历年，限定在1902至2100年</param>
		/// <param name="month">农历月，闰月固定比本月多1</param>
		/// <param name="day">农历日，必须在1至30之间</param>
		/// <returns>返回相应的公历</returns>
		public static DateTime GetDateFromLunarDate(int year, int month, int day, bool IsLeapMonth)
		{
			// Accepts lunar years 1902–2100 and months 1–12, with the day checked against
			// GetDaysInMonth for that calendar month number.
			if (year < 1902 || year > 2100)
				throw new Exception("只支持1902～2100期间的农历年");
			if (month < 1 || month > 12)
				throw new Exception("表示月份的数字必须在1～12之间");
			if (day < 1 || day > calendar.GetDaysInMonth(year, month))
				throw new Exception("农历日期输入有误");

			//计算从农历新年开始算起的天数
			int totalDay = 0;

			//闰月
			int leapMonth = calendar.GetLeapMonth(year);
			// Picks the last calendar month to sum, normally month-1. A leap month at or before
			// the target adds one more month, and so does a leap month right after it when
			// IsLeapMonth is set. Example with leap index 5 (the leap fourth month): month 5 stays
			// 5, so months 1–5 are summed and the date lands in calendar month 6; month 4 without
			// the flag becomes 3.
			month = ((leapMonth == month + 1 && IsLeapMonth) || (leapMonth > 0 && leapMonth <= month)) ? month : month - 1;
			while (month > 0)
			{
				// Sums the lengths of the preceding months. For target month 3 day 10 in a year
				// with no leap month, where months 1 and 2 have 30 and 29 days, totalDay is 59.
				// The result is 59+10-1 = 68 days after the new-year date of the same numeric
				// year.
				totalDay += calendar.GetDaysInMonth(year, month--);
			}

			//加上多出的天数，得到最终的日期
			return GetLunarNewYearDate(year).AddDays(totalDay + day - 1);
		}

		/// <summary>
		/// 获取公历某年对应的农历年的正月初一对应的公历
		/// </summary>
		/// <param name="year"></param>
		/// <returns></returns>
		private static DateTime GetLunarNewYearDate(int year)
		{
			// 1 January of this year falls late in the previous lunar year; the loop sums that
			// year's months from January 1's month up to the last one (13 in a leap year).
			DateTime dt = new DateTime(year, 1, 1);
			int lunarYear = calendar.GetYear(dt);
			int lunarMonth = calendar.GetMonth(dt);
			int deltDay = 0;
			int maxMonth = calendar.IsLeapYear(lunarYear) ? 13 : 12;
			while (lunarMonth <= maxMonth)
			{
				deltDay += calendar.GetDaysInMonth(lunarYear, maxMonth--);
			}
			// Subtracting the days already elapsed in the current month gives the offset. If 1
			// January is day 20 of a 30-day twelfth month, deltDay is 30 - 20 + 1 = 11, so the new
			// year begins 11 days later.
			deltDay = deltDay - calendar.GetDayOfMonth(dt) + 1;   //去除1月1号到正月初一的天数
			return dt.AddDays(deltDay);
		}
		#endregion

    }
}
