/*
 * Compares parameter snapshots of network objects between dates and turns the differences into
 * tables for display. Most methods hand their arguments straight to DataAlysQuery and return its
 * table. The two comparison methods fetch snapshot rows and index them by a key built from the key
 * column list that getModDataChangeData returns for the data type. They then add one result row
 * for each object and parameter that was added, changed or removed. GetDataChangeResult compares
 * two single days and reports old and new values, while GetDataChangeTrackResult checks every day
 * of a range against the earlier date and puts one column per day. Both finish by attaching a
 * table that maps column names to display captions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.DataMgr;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    /// <summary>
    /// 数据管理BLL类
    /// </summary>
    [ServiceImplementation()]
    public class DataChangeAlys : IDataChangeAlys
    {
        #region IDataChangeAlys 成员

        /// <summary>
        /// 取得可分析的数据大类
        /// </summary>
        /// <returns>可分析的数据大类的列表</returns>
        public MDataTable GetBaseDataTypes()
        {
            // Returns the query table unchanged; GetParaDataTypes and both GetCompPara overloads
            // work the same way.
            MDataTable dtRet = DataAlysQuery.GetBaseDataTypes();
            return dtRet;
        }

        /// <summary>
        /// 取得名称非“N1”的参数＆数据大类信息
        /// </summary>
        /// <param name="vendorID">设备厂家ID</param>
        /// <param name="versionID">设备版本ID</param>
        /// <returns>可分析数据类型内参数信息</returns>
        public MDataTable GetParaDataTypes(int vendorID, int versionID)
        {
            MDataTable dtRet = DataAlysQuery.GetParaDataTypes(vendorID, versionID);
            return dtRet;
        }

        /// <summary>
        /// 取得数据类型内参数信息
        /// </summary>
        /// <param name="dataID">数据类型ID</param>
        /// <returns>数据类型内参数信息列表</returns>
        public MDataTable GetCompPara(int dataID)
        {
            MDataTable dtRet = DataAlysQuery.GetCompPara(dataID);
            return dtRet;
        }

        /// <summary>
        /// 获取当前路径下可查询的数据类型
        /// </summary>
        /// <param name="vendorID">设备厂家ID</param>
        /// <param name="versionID">设备版本ID</param>
        /// <param name="levelID">设备层级ID</param>
        /// <returns>数据类型结果集</returns>
        public MDataTable GetCompPara(int vendorID, int versionID, string levelID)
        {
            // The argument types choose the overload: the vendor/version/level form lists data
            // types, while the single-int form lists the parameters of one data type.
            MDataTable dtRet = DataAlysQuery.GetCompPara(vendorID, versionID, levelID);
            return dtRet;
        }

        /// <summary>
        /// Builds a change table over the whole range between the two dates, with both ends
        /// included. Each later day is compared with the snapshot of the earlier date. Each object,
        /// or object-and-parameter pair, is reported once, on the first day it shows up as new,
        /// changed or missing. Its row carries that parameter's value for every day of the range in
        /// columns dateValue0 onward.
        /// </summary>
        public MDataTable GetDataChangeTrackResult(ObjFilter objFilter, int dataID, string[] paraName, DateTime compDate, DateTime referenceDate)
        {
            //当初始日期比较时间大时，则互换
            if (compDate < referenceDate)
            {
                DateTime tempDateTime = compDate;
                compDate = referenceDate;
                referenceDate = tempDateTime;
            }

            // Day count with both ends included. With the earlier date on the 1st and the later on
            // the 3rd, TotalDays is 2, so diffDays is 3, giving columns dateValue0..dateValue2.
            // Any time-of-day fraction is cut off by the int cast. Equal dates give 1, so the scan
            // loop runs zero times and the result has no rows.
            int diffDays = (int)(compDate - referenceDate).TotalDays + 1;
            TimeFilter timeFilter = new TimeFilter();
            timeFilter.startTime = referenceDate;
            timeFilter.endTime = compDate;
            DateTime curReferenceDate = referenceDate;

            //海量查询结果表
            MDataTable dtResult = DataAlysQuery.GetDTChangeResult(diffDays);
            RNOP.UIDS.Model.BaseObject obj = DataAlysQuery.GetDataName(dataID);
            // Parameter display names are looked up by the data id joined with the field name as
            // text. For example, dataID 7 and field "pwr" give the key "7pwr".
            MHashtable htParaName = DataAlysQuery.GetParaName();

            string strPoints = DataAlysQuery.getModDataChangeData(dataID);
            // The key columns come back as one comma-separated string, but this method keys
            // objects by only the first entry.
            string[] strArray = strPoints.Split(new char[] { ',' });

            // One query covers the whole range. Every per-day selection below filters this
            // in-memory table instead of going back to the database.
            DataTable ObjDateTable = DataAlysQuery.GetDataChangeResult((RNOP.UIDS.Share.Model.ObjFilterShare)objFilter, dataID, paraName, timeFilter);

            // dicBefore holds the reference-day rows by key. dicAfter gathers the keys seen on any
            // later day so far.
            Dictionary<string, DataRow> dicBefore = new Dictionary<string, DataRow>();
            Dictionary<string, DataRow> dicAfter = new Dictionary<string, DataRow>();
            // Records what has already been reported, so nothing repeats across days. A bare key
            // with "0" means the whole object was reported as appearing or vanishing. A key joined
            // with a field name, with "1", means that one parameter was reported as changed.
            Dictionary<string, string> dicParaChange = new Dictionary<string, string>();
            // Rows of the reference day, picked with a # date literal in DataTable filter syntax.
            DataRow[] rowsbefore = ObjDateTable.Select("time_stamp=#" + curReferenceDate.ToShortDateString() + "#");
            foreach (DataRow row in rowsbefore)
            {
                string key = row[strArray[0]].ToString();
                // When several rows share a key, the first one is kept as the reference and the
                // rest are ignored.
                if (!dicBefore.ContainsKey(key))
                {
                    dicBefore.Add(key, row);
                }
            }
            // Counting starts at 1 because day 0 is the reference itself. The date moves forward
            // before each selection, so pass n reads the reference date plus n days.
            for (int count = 1; count < diffDays; count++)
            {
                curReferenceDate = curReferenceDate.AddDays(1);
                DataRow[] rows = ObjDateTable.Select("time_stamp=" + curReferenceDate.ToString("#yyyy-MM-dd#"));
                foreach (DataRow row in rows)
                {
                    string key = row[strArray[0]].ToString();
                    // An object already reported as a whole gets no further per-parameter rows on
                    // later days.
                    if (dicParaChange.ContainsKey(key))
                        continue;
                    // The key has no reference row, so the object exists now but not on the first
                    // date. It gets one row for every requested parameter.
                    if (!dicBefore.ContainsKey(key))
                    {
                        dicParaChange.Add(key, "0");
                        for (int i = 0; i < paraName.Length; i++)
                        {
                            DataRow rowAdd = dtResult.NewRow();
                            rowAdd["dataID"] = dataID;
                            rowAdd["dataName"] = obj.ObjectKey.ToString();
                            rowAdd["oid"] = row["oid"].ToString();
                            rowAdd["lcName"] = DataAlysQuery.GetOidName((row["oid"].ToString()), obj.ObjectName);
                            rowAdd["chgTypeID"] = 1;
                            rowAdd["chgTypeName"] = "是";
                            rowAdd["paraName"] = htParaName[(dataID + paraName[i])].ToString();
                            rowAdd["fieldName"] = paraName[i];
                            DateTime bankCurReferenceDate = referenceDate;
                            // Fills one cell per day of the range from the in-memory rows whose
                            // oid equals the key; a day without a row leaves null. The values are
                            // therefore found when the first key column holds the oid.
                            for (int j = 0; j < diffDays; j++)
                            {
                                DataRow[] rowsaResult = ObjDateTable.Select("oid='" + key + "' and time_stamp=" + bankCurReferenceDate.ToString("#yyyy-MM-dd#"));
                                if (rowsaResult.Length > 0)
                                {
                                    rowAdd["dateValue" + j] = (rowsaResult)[0][paraName[i]].ToString();
                                }
                                else
                                {
                                    rowAdd["dateValue" + j] = null;
                                }
                                bankCurReferenceDate = bankCurReferenceDate.AddDays(1);
                            }
                            dtResult.Rows.Add(rowAdd);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < paraName.Length; i++)
                        {
                            DataRow rowBefore = dicBefore[key];
                            // Values are compared as trimmed strings, so "5" and " 5 " count as
                            // equal, and a DBNull reads as an empty string.
                            if (rowBefore[paraName[i]].ToString().Trim() != row[paraName[i]].ToString().Trim())
                            {
                                // The pair key is the object key joined with the field, so "12"
                                // and "pwr" give "12pwr". Only the first day a value differs
                                // produces a row; later differences for the same pair are skipped.
                                string columnKey = key + paraName[i];
                                if (dicParaChange.ContainsKey(columnKey))
                                    continue;
                                dicParaChange.Add(columnKey, "1");
                                DataRow rowAdd = dtResult.NewRow();
                                rowAdd["dataID"] = dataID;
                                rowAdd["dataName"] = obj.ObjectKey.ToString();
                                rowAdd["oid"] = row["oid"].ToString();
                                rowAdd["lcName"] = DataAlysQuery.GetOidName(row["oid"].ToString(), obj.ObjectName);
                                rowAdd["chgTypeID"] = 1;
                                rowAdd["chgTypeName"] = "是";
                                rowAdd["paraName"] = htParaName[(dataID + paraName[i])].ToString();
                                rowAdd["fieldName"] = paraName[i];
                                DateTime bankCurReferenceDate = referenceDate;
                                for (int j = 0; j < diffDays; j++)
                                {
                                    DataRow[] rowsaResult = ObjDateTable.Select("oid='" + key + "' and time_stamp=" + bankCurReferenceDate.ToString("#yyyy-MM-dd#"));
                                    if (rowsaResult.Length > 0)
                                    {
                                        rowAdd["dateValue" + j] = ((rowsaResult)[0][paraName[i]].ToString());
                                    }
                                    else
                                    {
                                        rowAdd["dateValue" + j] = null;
                                    }
                                    bankCurReferenceDate = bankCurReferenceDate.AddDays(1);
                                }
                                dtResult.Rows.Add(rowAdd);
                            }
                        }
                    }
                    // dicAfter is never cleared between days, so it holds every key seen from the
                    // first later day up to the current one.
                    if (!dicAfter.ContainsKey(key))
                    {
                        dicAfter.Add(key, row);
                    }
                }
                // Runs after each day inside the loop, keyed here by the oid column. A reference
                // object missing from every later day so far is reported once as gone. Because the
                // check runs already after the first later day, an object absent that day is
                // reported then, even if it shows up again later.
                foreach (DataRow row in rowsbefore)
                {
                    string key = row["oid"].ToString();
                    if (dicParaChange.ContainsKey(key))
                        continue;
                    if (!dicAfter.ContainsKey(key))
                    {
                        dicParaChange.Add(key, "0");

                        for (int i = 0; i < paraName.Length; i++)
                        {
                            DataRow rowAdd = dtResult.NewRow();
                            rowAdd["dataID"] = dataID;
                            rowAdd["dataName"] = obj.ObjectKey.ToString();
                            rowAdd["oid"] = row["oid"].ToString();
                            rowAdd["lcName"] = DataAlysQuery.GetOidName(row["oid"].ToString(), obj.ObjectName);
                            rowAdd["chgTypeID"] = 1;
                            rowAdd["chgTypeName"] = "是";
                            rowAdd["paraName"] = htParaName[(dataID + paraName[i])].ToString();
                            rowAdd["fieldName"] = paraName[i];
                            DateTime bankCurReferenceDate = referenceDate;
                            for (int j = 0; j < diffDays; j++)
                            {
                                DataRow[] rowsaResult = ObjDateTable.Select("oid='" + key + "' and time_stamp=" + bankCurReferenceDate.ToString("#yyyy-MM-dd#"));
                                if (rowsaResult.Length > 0)
                                {
                                    rowAdd["dateValue" + j] = (rowsaResult)[0][paraName[i]].ToString();
                                }
                                else
                                {
                                    rowAdd["dateValue" + j] = null;
                                }
                                bankCurReferenceDate = bankCurReferenceDate.AddDays(1);
                            }
                            dtResult.Rows.Add(rowAdd);
                        }
                    }
                }
            }

            MDataTable dtRetResult;
            dtRetResult = dtResult;
            // Resets the date so the captions can walk the range again from its start.
            curReferenceDate = referenceDate;
            Hashtable hshAliasTable = new Hashtable();
            hshAliasTable.Add("", "");
            hshAliasTable.Add("dataID", "数据类型编号");
            hshAliasTable.Add("dataName", "数据类型名称");
            hshAliasTable.Add("oid", "对象编号");
            hshAliasTable.Add("lcName", "对象名称");
            hshAliasTable.Add("chgTypeID", "变化类型ID");
            hshAliasTable.Add("chgTypeName", "是否有变化");
            hshAliasTable.Add("paraName", "参数名称");
            hshAliasTable.Add("fieldName", "参数字段名称");
            for (int index = 0; index < diffDays; index++)
            {
                // Each day column is captioned with its date: dateValue0 shows the reference date,
                // dateValue1 the next day, and so on.
                hshAliasTable.Add("dateValue" + index, curReferenceDate.ToShortDateString());
                curReferenceDate = curReferenceDate.AddDays(1);
            }
            dtRetResult.AliasTable = hshAliasTable;
            return dtRetResult;
        }

        /// <summary>
        /// 数据变化结果
        /// </summary>
        /// <param name="dataID">数据ID</param>
        /// <param name="paraName">参数名</param>
        /// <param name="compDate">比较日期</param>
        /// <param name="referenceDate">参考日期</param>
        /// <returns>数据变化结果</returns>
        public MDataTable GetDataChangeResult(ObjFilter objFilter, int dataID, string[] paraName, DateTime compDate, DateTime referenceDate)
        {
            // This result table has no day columns; each difference goes into primalVal and
            // updateVal instead.
            MDataTable dtResult = DataAlysQuery.GetDTChangeResult();
            DataTable dataBefore = DataAlysQuery.GetDataChangeResult((RNOP.UIDS.Share.Model.ObjFilterShare)objFilter, dataID, paraName, referenceDate);
            // Either date having no rows stops the method with a prompt exception that names the
            // empty date, before any comparison starts.
            if (dataBefore == null || dataBefore.Rows.Count == 0)
                throw new UIDSPromptException("该天：" + referenceDate.ToShortDateString() + "，没有数据。");

            DataTable dataAfter = DataAlysQuery.GetDataChangeResult((RNOP.UIDS.Share.Model.ObjFilterShare)objFilter, dataID, paraName, compDate);
            if (dataAfter == null || dataAfter.Rows.Count == 0)
                throw new UIDSPromptException("该天：" + compDate.ToShortDateString() + "，没有数据。");

            MHashtable htParaName = DataAlysQuery.GetParaName();

            #region 比较日期条件结果

            // Rows of the earlier date, indexed by a composite key made of all key columns joined
            // by commas. For example, key columns oid,adj_no with values 12 and 3 give "12,3". The
            // first row for a key wins.
            Dictionary<string, DataRow> dicRows = new Dictionary<string, DataRow>();
            string strPoints = DataAlysQuery.getModDataChangeData(dataID);
            string[] strArray = strPoints.Split(new char[] { ',' });
            if (dataBefore != null)
            {
                foreach (DataRow row in dataBefore.Rows)
                {
                    StringBuilder sbKey = new StringBuilder();

                    //拼成的主键：oid, adj_no, adj_no_ne, ant_no, cel_no...
                    for (int index = 0; index < strArray.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(sbKey.ToString()))
                        {
                            sbKey.Append(",");
                        }
                        sbKey.Append(row[strArray[index]]);
                    }

                    string strKey = sbKey.ToString();
                    if (!dicRows.ContainsKey(strKey))
                    {
                        dicRows.Add(strKey, row);
                    }
                }
            }
            #endregion

            RNOP.UIDS.Model.BaseObject obj = DataAlysQuery.GetDataName(dataID);
            // Keys that exist on the later date; the deletion pass uses them to find rows that
            // disappeared.
            Dictionary<string, DataRow> dicInnerResultAfter = new Dictionary<string, DataRow>();
            if (dataAfter != null)
            {
                foreach (DataRow row in dataAfter.Rows)
                {
                    StringBuilder sbKey = new StringBuilder();

                    //拼成的主键：oid, adj_no, adj_no_ne, ant_no, cel_no...
                    for (int index = 0; index < strArray.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(sbKey.ToString()))
                        {
                            sbKey.Append(",");
                        }
                        sbKey.Append(row[strArray[index]]);
                    }

                    string strKey = sbKey.ToString();
                    if (!dicInnerResultAfter.ContainsKey(strKey))
                    {
                        dicInnerResultAfter.Add(strKey, row);
                    }
                    // A key missing from the earlier date is reported as added, with primalVal
                    // empty.
                    if (!dicRows.ContainsKey(strKey))
                    {
                        for (int i = 0; i < paraName.Length; i++)
                        {
                            // Parameters that are DBNull on the new row get no added entry.
                            if (row[paraName[i]] == DBNull.Value)
                                continue;
                            DataRow newRow = dtResult.NewRow();
                            newRow["dataID"] = dataID;
                            newRow["dataName"] = obj.ObjectKey.ToString();
                            // The oid column holds the composite key, while the name lookup uses
                            // the raw oid.
                            newRow["oid"] = strKey;
                            newRow["lcName"] = DataAlysQuery.GetOidName(row["oid"].ToString(), obj.ObjectName);
                            newRow["chgTypeID"] = 1;
                            newRow["chgTypeName"] = "新增";
                            newRow["paraName"] = htParaName[(dataID + paraName[i])].ToString();
                            newRow["fieldName"] = paraName[i];
                            newRow["primalVal"] = "";
                            newRow["updateVal"] = row[paraName[i]];
                            dtResult.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        DataRow rowBefore = dicRows[strKey];
                        for (int i = 0; i < paraName.Length; i++)
                        {
                            try
                            {
                                // Compares by position, not by name: the i-th parameter is read
                                // from column i+1 of both rows. The snapshot query therefore has
                                // to return the parameter columns directly after one leading
                                // column, in paraName order. Trimmed strings are compared, as in
                                // the range method.
                                if (row[i + 1].ToString().Trim() != rowBefore[i + 1].ToString().Trim())
                                {
                                    DataRow newRow = dtResult.NewRow();
                                    newRow["dataID"] = dataID;
                                    newRow["dataName"] = obj.ObjectKey.ToString();
                                    newRow["oid"] = strKey;
                                    newRow["lcName"] = DataAlysQuery.GetOidName(row["oid"].ToString(), obj.ObjectName);
                                    newRow["chgTypeID"] = 1;
                                    newRow["chgTypeName"] = "修改";
                                    newRow["paraName"] = htParaName[(dataID + paraName[i])].ToString();
                                    newRow["fieldName"] = paraName[i];
                                    // primalVal takes the earlier date's value and updateVal the
                                    // later date's, matching the "original" and "after change"
                                    // captions set at the end.
                                    newRow["primalVal"] = rowBefore[i + 1];
                                    newRow["updateVal"] = row[i + 1];
                                    dtResult.Rows.Add(newRow);
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e.ToString());
                            }
                        }
                    }
                }
            }

            #region "取消删除记录"
            bool hasADJ = false;
            if (dataBefore.Columns.Contains("adj_no"))
            {
                hasADJ = true;
            }

            string szADJ = string.Empty;

            // Deletion pass: each earlier row whose composite key never appears on the later date
            // is reported with primalVal set and updateVal empty.
            foreach (DataRow row in dataBefore.Rows)
            {
                if (hasADJ)
                {
                    szADJ = "," + row["adj_no"];
                }

                StringBuilder sbKey = new StringBuilder();
                for (int index = 0; index < strArray.Length; index++)
                {
                    if (!string.IsNullOrEmpty(sbKey.ToString()))
                    {
                        sbKey.Append(",");
                    }
                    sbKey.Append(row[strArray[index]]);
                }
                string strKey = sbKey.ToString();
                if (!dicInnerResultAfter.ContainsKey(strKey))
                {
                    for (int i = 0; i < paraName.Length; i++)
                    {
                        // Skips null values and fields that have no entry in the name map, which
                        // guards the htParaName lookup below.
                        if (row[paraName[i]] == DBNull.Value || !htParaName.ContainsKey(dataID + paraName[i]))
                            continue;
                        DataRow newRow = dtResult.NewRow();
                        newRow["dataID"] = dataID;
                        newRow["dataName"] = obj.ObjectKey.ToString();
                        newRow["oid"] = strKey;
                        newRow["lcName"] = DataAlysQuery.GetOidName(row["oid"].ToString(), obj.ObjectName);
                        // Type 3 marks deletions; added and modified rows both use type 1 and
                        // differ only in chgTypeName.
                        newRow["chgTypeID"] = 3;
                        newRow["chgTypeName"] = "删除";
                        newRow["paraName"] = htParaName[(dataID + paraName[i])].ToString();
                        newRow["fieldName"] = paraName[i];
                        newRow["primalVal"] = row[paraName[i]];
                        newRow["updateVal"] = "";
                        dtResult.Rows.Add(newRow);
                    }
                }
            }
            #endregion
            MDataTable dtRetResult;
            dtRetResult = dtResult;
            // The table name and captions are set up before the alias table is attached.
            dtRetResult.TableName = "DTDataChangeResult";
            dtRetResult.SetupCaptions();
            Hashtable hshAliasTable = new Hashtable();
            hshAliasTable.Add("", "");
            hshAliasTable.Add("dataID", "数据类型编号");
            hshAliasTable.Add("dataName", "数据类型名称");
            hshAliasTable.Add("oid", "对象编号");
            hshAliasTable.Add("lcName", "对象名称");
            hshAliasTable.Add("chgTypeID", "变化类型ID");
            hshAliasTable.Add("chgTypeName", "变化类型名称");
            hshAliasTable.Add("paraName", "参数名称");
            hshAliasTable.Add("fieldName", "参数字段名称");
            hshAliasTable.Add("primalVal", "原始值(对比日期)");
            hshAliasTable.Add("updateVal", "修改后值(分析日期)");
            dtRetResult.AliasTable = hshAliasTable;
            return dtRetResult;
        }

        /// <summary>
        /// Returns true only when both arrays are non-empty, of the same length, and differ at some
        /// position after trimming. For example, ["a ","b"] against ["a","c"] gives true at index
        /// 1. Null, empty or different-length arrays give false. Each element is converted with
        /// ToString, so elements must not be null.
        /// </summary>
        private bool isItemsArrayDif(object[] array1, object[] array2)
        {
            if (array1 == null || array2 == null || array1.Length == 0 || array2.Length == 0)
                return false;
            else if (array1.Length != array2.Length)
                return false;
            else
            {
                for (int i = 0; i < array1.Length; i++)
                {
                    if (array1[i].ToString().Trim() != array2[i].ToString().Trim())
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 数据变化历史比较查询
        /// </summary>
        /// <param name="oid">对象标识</param>
        /// <param name="dataID">数据ID</param>
        /// <param name="fileName">参数字段名</param>
        /// <param name="timeFilter">时间过滤器</param>
        /// <returns>查询结果</returns>
        public MDataTable GetDataChangeTrack(string oid, int dataID, string fileName, TimeFilter timeFilter)
        {
            // Fetches one object's value history for one field within the time filter, then fills
            // in the object names.
            MDataTable dtResult = DataAlysQuery.GetDataChangeTrack(oid, dataID, fileName, timeFilter);
            RNOP.UIDS.Model.BaseObject obj = DataAlysQuery.GetDataName(dataID);
            // When the data type's object name is "L00625", names are looked up under "L00604";
            // any other name is used as it is.
            string lcType = obj.ObjectName == "L00625" ? "L00604" : obj.ObjectName;
            foreach (DataRow row in dtResult.Rows)
            {
                // Names are looked up one call per row, so the lookup runs as many times as the
                // history has rows.
                row["lcName"] = DataAlysQuery.GetOidName(row["oid"].ToString(), lcType);
            }
            dtResult.TableName = "DTChangeTrack";
            dtResult.SetupCaptions();

            Hashtable hshAlisaTable = new Hashtable();
            hshAlisaTable.Add("oid", "对象ID");
            hshAlisaTable.Add("lcName", "对象名称");
            hshAlisaTable.Add("time_stamp", "时间");
            hshAlisaTable.Add("paraName", "参数名称");
            hshAlisaTable.Add("paraValue", "参数值");
            dtResult.AliasTable = hshAlisaTable;
            return dtResult;
        }

        #endregion
    }
}
