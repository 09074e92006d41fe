/*
 * Implements IDataSlice by forwarding slice project, slice time, holiday, log and date calls to
 * DataSliceQuery. For table results it sets a table name, calls SetupCaptions and attaches a
 * Hashtable whose keys are column names and whose values are Chinese display captions.
 * GetSliceDataType resolves data type ids to display names through CacheManager.platDict, loading
 * it on first use and reusing it afterwards. Both GetSliceTimeTable overloads also fill the
 * display columns of each row before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;

using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.DAL.DataMgr;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.GSM.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.Framework.Attributes;



namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    [ServiceImplementation]
    public class DataSlice : IDataSlice
    {
        #region IDataSlice 成员

        public System.Collections.Generic.List<BaseObject> GetHoliday()
        {
            return DataSliceQuery.GetHoliday();
        }

        public List<BaseObject> GetSliceDataType()
        {
            List<string> dataTypeIDList = DataSliceQuery.GetSliceDataType();
            List<BaseObject> ret = new List<BaseObject>();
            // platDict is a static cache shared through CacheManager, so only the first caller
            // loads the platform dictionary.
            if (CacheManager.platDict == null)
            {
                CacheManager.platDict = DataSliceQuery.GetPlatDict();
            }
           
            
            try
            {
                for (int i=0;i<dataTypeIDList.Count;i++)
                {
                    // The filter is built by joining text: for id "3" it reads "type_id=18 and
                    // dict_id=3". dr[0] takes the first match, and an id with no matching row
                    // makes dr[0] throw.
                    DataRow[] dr = CacheManager.platDict.Select("type_id=18 and dict_id=" + dataTypeIDList[i]);
                    // Each entry pairs the dictionary's dict_val with the original id string, in
                    // the order the ids were returned.
                    ret.Add(new BaseObject(dr[0]["dict_val"].ToString(), dataTypeIDList[i])); 
                
                }
            
            }
            catch (System.Exception ex)
            {
                // Any exception ends the loop. The message only goes to the console, and the
                // caller gets the entries added before the failure, not an error.
                System.Console.WriteLine(ex.Message);
                
            }
            
            return ret;
        }

        public MDataTable GetSliceProject()
        {
            // The column names in the alias table must match the columns the query returns.
            MDataTable ret = DataSliceQuery.GetSliceProject();
            ret.TableName = "DTSliceProject";
            ret.SetupCaptions();
            Hashtable htbleAlias = new Hashtable();
            htbleAlias.Add("project_id", "项目ID");
            htbleAlias.Add("project_name", "项目名称");
            htbleAlias.Add("parent_id", "项目父ID");
            ret.AliasTable = htbleAlias;
            return ret;
        }

        public ActionResult AddSliceProject(SliceProject sliceProject)
        {
            // Add, update and delete are passed through unchanged, and the caller gets
            // DataSliceQuery's ActionResult.
            return DataSliceQuery.AddSliceProject(sliceProject);
        }

        public ActionResult UpdateSliceProject(SliceProject sliceProject)
        {
            return DataSliceQuery.UpdateSliceProject(sliceProject);
        }

        public ActionResult DeleteSliceProject(int projectID, bool needConfirm)
        {
            return DataSliceQuery.DeleteSliceProject(projectID, needConfirm);
        }

        public MDataTable GetSliceTimeTable(int projectID)
        {
            // The DataRow indexer throws if the returned table lacks the dataTypeListName,
            // cityName or isHoliday columns, so the query must supply them.
            MDataTable ret = DataSliceQuery.GetSliceTimeTable(projectID);
            foreach (DataRow dr in ret.Rows)
            {
                // The stored id list is passed as text to GetDataTypeName, and the city list is
                // passed the same way to GetCityName.
                dr["dataTypeListName"] = DataSliceQuery.GetDataTypeName(dr["dataTypeIDList"].ToString());
                dr["cityName"] = DataSliceQuery.GetCityName(dr["cityList"].ToString());  
                // Only the text "0" gives 否 (no). Any other value, including an empty one from
                // DBNull, gives 是 (yes).
                dr["isHoliday"] = (dr["is_holiday"].ToString() == "0") ? "否" : "是";  
            }
            ret.TableName = "DTSliceTime";
            ret.SetupCaptions();
            Hashtable htbleAlias = new Hashtable();
            htbleAlias.Add("time_id", "切片时间ID");
            htbleAlias.Add("start_date", "切片开始日期");
            htbleAlias.Add("end_date", "切片结束日期");
            htbleAlias.Add("slice_time", "切片时间");
            htbleAlias.Add("is_holiday", "是否为节假日");
            // The raw is_holiday column and the derived isHoliday column both get the same
            // caption.
            htbleAlias.Add("isHoliday", "是否为节假日");
            htbleAlias.Add("project_id", "切片项目ID");
            htbleAlias.Add("dataTypeIDList", "切片数据类型编号列表");
            htbleAlias.Add("dataTypeListName", "切片数据类型列表名称");
            htbleAlias.Add("cityList", "切片城市ID");
            htbleAlias.Add("cityName", "切片城市");
            htbleAlias.Add("user_name", "创建用户");
            htbleAlias.Add("time_stamp", "创建时间");
            htbleAlias.Add("s_comment", "描述");
            ret.AliasTable = htbleAlias;
            return ret;
        }

        public MDataTable GetSliceTimeTable()
        {
            // Same steps as the project overload, but it passes -1 to the query layer in place of
            // a project id.
            MDataTable ret = DataSliceQuery.GetSliceTimeTable(-1);
            foreach (DataRow dr in ret.Rows)
            {
                dr["dataTypeListName"] = DataSliceQuery.GetDataTypeName(dr["dataTypeIDList"].ToString());
                dr["cityName"] = DataSliceQuery.GetCityName(dr["cityList"].ToString());
                dr["isHoliday"] = (dr["is_holiday"].ToString() == "0") ? "否" : "是";  
            }
            ret.TableName = "DTSliceTime";
            ret.SetupCaptions();
            Hashtable htbleAlias = new Hashtable();
            htbleAlias.Add("time_id", "切片时间ID");
            htbleAlias.Add("start_date", "切片开始日期");
            htbleAlias.Add("end_date", "切片结束日期");
            htbleAlias.Add("slice_time", "切片时间");
            // Unlike the project overload, this alias table has no entry for is_holiday.
            htbleAlias.Add("isHoliday", "是否为节假日");
            htbleAlias.Add("project_id", "切片项目ID");
            htbleAlias.Add("dataTypeIDList", "切片数据类型编号列表");
            htbleAlias.Add("dataTypeListName", "切片数据类型列表名称");
            htbleAlias.Add("cityList", "切片城市ID");
            htbleAlias.Add("cityName", "切片城市");
            htbleAlias.Add("user_name", "创建用户");
            htbleAlias.Add("time_stamp", "创建时间");
            htbleAlias.Add("s_comment", "描述");
            ret.AliasTable = htbleAlias;
            return ret;
        }

        public ActionResult AddSliceTimes(SliceTime sliceTime)
        {
            return DataSliceQuery.AddSliceTimes(sliceTime);
        }

        public ActionResult UpdateSliceTimes(SliceTime sliceTime)
        {
            return DataSliceQuery.UpdateSliceTimes(sliceTime);
        }

        public ActionResult DeleteSliceTimes(int[] timeID, bool needConfirm)
        {
            string strTimeID = "";
            // For {3, 7} the loop builds ",3" and then ",3,7", and Substring(1) removes the
            // leading comma to give "3,7".
            for (int i = 0; i < timeID.Length; i++)
            {
                strTimeID = strTimeID + "," + timeID[i];
            }
            // An empty array leaves the string empty, and Substring(1) then throws
            // ArgumentOutOfRangeException. A null array throws earlier, when timeID.Length is
            // read.
            return DataSliceQuery.DeleteSliceTimes(strTimeID.Substring(1), needConfirm);
        }

        public MDataTable GetSliceLogInfo(int timeID)
        {
            // Both GetSliceLogInfo overloads use the same table name and captions and differ only
            // in the query filter: a time id here, an AlysTime in the other.
            MDataTable ret = DataSliceQuery.GetSliceLogInfo(timeID);
            ret.TableName = "DTSliceLog";
            ret.SetupCaptions();
            Hashtable htbleAlias = new Hashtable();
            htbleAlias.Add("time_id", "时间编号");
            htbleAlias.Add("execute_time", "执行时间");
            htbleAlias.Add("slice_time", "切片时间");
            htbleAlias.Add("data_id", "数据编号");
            htbleAlias.Add("dataName", "数据名称");
            htbleAlias.Add("project_id", "切片项目编号");
            htbleAlias.Add("projectName", "切片项目名称");
            ret.AliasTable = htbleAlias;
            return ret;
        }

        public MDataTable GetSliceLogInfo(AlysTime alysTime)
        {
            MDataTable ret = DataSliceQuery.GetSliceLogInfo(alysTime);
            ret.TableName = "DTSliceLog";
            ret.SetupCaptions();
            Hashtable htbleAlias = new Hashtable();
            htbleAlias.Add("time_id", "时间编号");
            htbleAlias.Add("execute_time", "执行时间");
            htbleAlias.Add("slice_time", "切片时间");
            htbleAlias.Add("data_id", "数据编号");
            htbleAlias.Add("dataName", "数据名称");
            htbleAlias.Add("project_id", "切片项目编号");
            htbleAlias.Add("projectName", "切片项目名称");
            ret.AliasTable = htbleAlias;
            return ret;
        }
    
    
        public DateTime GetDate(int year, int month, int day)
        {
            // The call to DataSliceQuery.GetDateFromLunarDate passes false as its last argument.
            return DataSliceQuery.GetDateFromLunarDate(year, month, day, false);
        }
        #endregion
    }
}
