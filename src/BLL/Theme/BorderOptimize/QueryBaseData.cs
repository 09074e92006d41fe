/*
 * Gathers network data for a selected set of cells and returns it as tables: cell and base-station
 * configuration, neighbour relations, parameters, hourly performance, alarms, repeaters and
 * call-detail records. Most lookups follow one pattern. A public overload writes the given oids
 * into a middle temp table. A private overload then joins that table as alias b against the
 * configured source table as alias a on oid. The temp table is deleted in a finally block. The SQL
 * select list comes from GetSql, driven by ObjAttrCfg column configuration. After the fill, each
 * result is formatted and renamed by TablesManager.TableFormat and ObjAttrCfg.SetColumnName.
 * QueryData chains several of these lookups over one shared temp table and collects the results in
 * a DataSet.
 */
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using System;
using System.Data;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;


namespace RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize
{
	/// <summary>
	/// 查询小区信息
	/// </summary>
    public class QueryBaseData
    {
        #region Constants
        /// <summary>
        /// Caption-config names passed to SetupCaptions by GetMDataTableName; the 1X and DO names
        /// are picked by service type, and the default name is used for any other value.
        /// </summary>
        private const string DefaultMDataTableName = "DTCdlQuery";
        private const string OneXMDataTableName = "DTCdlQuery1X";
        private const string EvDOMDataTableName = "DTCdlQueryDO";
        #endregion

        /// <summary>
        /// 查询信息
        /// </summary>
        /// <param name="progressListener"></param>
        /// <param name="filter"></param>
        /// <param name="time"></param>
        /// <param name="dateTime"></param>
        /// <param name="queryCdl"></param>
        /// <returns></returns>
        public DataSet QueryData(IJobProgressListener progressListener, ObjFilter filter, AlysTime time, DateTime dateTime, bool queryCdl)
        {
            // The filter decides which sectors are loaded; their oid column is all that the
            // following temp-table save keeps for the joins below.
            MDataTable sectorData = SectorData.FindSectors(filter);
            string tmpTableName = string.Empty;

            //将参数所在小区存储到临时表
            tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorData, "oid");
            // Only the temp table name is needed from here on, so the sector table reference is
            // dropped once its oids are stored.
            sectorData = null;

            DataSet ds = new DataSet();
            DataTable dataTable = null;
            // Only the first city in the filter is used, and only the first vendor row for that
            // city; vendorId and versionId feed the vendor-specific parameter configuration in
            // GetCellPara_1X.
            int cityId = (int)filter.CityID[0];
            CityVendor cityVendor = CityVendor.GetCityVendorList(cityId)[0];
            string vendorId = cityVendor.VendorId.ToString();
            string versionId = cityVendor.VersionId.ToString();
            // Each step adds its table only when the result is non-null. An exception in any step
            // is logged and skips the remaining steps, so the caller gets whatever tables were
            // added before the failure rather than an exception.
            try
            {
                progressListener.ReportWorkProgress("正在获取配置信息...");
                // tmpTableName is a string, so overload resolution picks the private temp-table
                // overload, which reuses the shared table instead of saving the oids again.
                dataTable = GetCellConfig(dateTime, tmpTableName);
                if (dataTable != null)
                {
                    ds.Tables.Add(dataTable);
                }

                progressListener.ReportWorkProgress("正在获取邻区配置信息...");
                // The neighbour-relation checker is created for the city's vendor and reads from
                // the filter directly, not from the temp table; its table is renamed so it has a
                // readable name in the DataSet.
                NeiRelationCheck nrc = NeiRelationCheck.CreateInstance(cityVendor.VendorId);
                nrc.JobProgressListener = progressListener;
                dataTable = nrc.QueryAdjRelation(filter, dateTime, null);
                if (dataTable != null)
                {
                    dataTable.TableName = "邻区配置信息";
                    ds.Tables.Add(dataTable);
                }

                progressListener.ReportWorkProgress("正在获取参数信息...");
                // Parameters are read for the single day of dateTime, because the DateTime
                // overload wraps it as an AlysTime whose start and end are the same.
                dataTable = GetCellPara_1X(dateTime, vendorId, versionId, tmpTableName);
                if (dataTable != null)
                {
                    ds.Tables.Add(dataTable);
                }

                progressListener.ReportWorkProgress("正在获取性能数据...");
                dataTable = GetCellPerformance_1X(dateTime, tmpTableName);
                if (dataTable != null)
                {
                    ds.Tables.Add(dataTable);
                }

                // The call-detail query has its own try block, so a failure there is logged
                // without discarding the configuration, neighbour, parameter and performance
                // tables already added.
                if (queryCdl)
                {
                    try
                    {
                        progressListener.ReportWorkProgress("正在获取话单信息...");
                        // This path goes through the four-argument private overload, which always
                        // queries 1X records, joined to the temp table on init_sector_oid.
                        ds.Tables.Add(QueryCdlData(progressListener, cityId, time, tmpTableName));
                    }
                    catch (Exception ex)
                    {
                        LogHandle.Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                // The temp table is removed whether the steps succeeded or failed; the
                // empty-string check covers the case where no name was assigned.
                if (tmpTableName != string.Empty) AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }

            // A DataSet is always returned, possibly with fewer tables than requested, because
            // errors inside the try are logged and not rethrown.
            return ds;
        }
        /// <summary>
        /// 获取需要填充Caption的话单数据表名称
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        private static string GetMDataTableName(ServiceTypes serviceType)
        {
            // Maps a service type to its caption configuration name, for example ServiceTypes.EvDO
            // gives "DTCdlQueryDO".
            switch (serviceType)
            {
                case ServiceTypes.OneX:
                    return OneXMDataTableName;
                case ServiceTypes.EvDO:
                    return EvDOMDataTableName;
                default:
                    return DefaultMDataTableName;
            }
        }
        /// <summary>
        /// 查询小区话单数据
        /// </summary>
        /// <param name="progressListener"></param>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public DataTable QueryCdlData(IJobProgressListener progressListener, int cityId, AlysTime time, string[] oids, ServiceTypes serviceType)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(
                oids, "oid", string.Empty);
            try
            {
                // Passing serviceType selects the five-argument private overload, which joins the
                // record table to the temp table on init_sector_oid.
                return QueryCdlData(progressListener, cityId, time, tmpTableName, serviceType);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and null is returned, so callers must check for
                // null rather than catch.
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                // The temp table is deleted only after the inner query has finished using it,
                // including when that query threw.
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }

        /// <summary>
        /// 查找指定号码话单
        /// </summary>
        /// <param name="progressListener"></param>
        /// <param name="phoneNumbers"></param>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public DataTable QueryCdlData(IJobProgressListener progressListener, List<string> phoneNumbers, int cityId, AlysTime time, ServiceTypes serviceType)
        {
            // Queries call-detail records by subscriber number. One query runs for each vendor
            // configured for the city, and the per-vendor results are merged into one table.
            IList<CityVendor> cityVendors = CityVendor.GetCityVendorList(cityId);
            MDataTable max = null;
            try
            {
                // Each vendor may have its own field layout, so the column and condition objects
                // are rebuilt with that vendor's VendorId and VersionId on every pass.
                foreach (CityVendor cv in cityVendors)
                {
                    #region CDL data
                    string cdlMDataTableName = "CDL";
                    CdlQueryColumns columns;
                    CdlQueryCondition condition;

                    // Only OneX takes the 1X branch; any other service type, including values
                    // other than EvDO, is queried as DO with the "CDLDO" column configuration.
                    if (serviceType == ServiceTypes.OneX)
                    {
                        cdlMDataTableName += "1X";
                        columns = new CdlQueryColumns(cv.VendorId, cv.VersionId, ServiceTypes.OneX);
                        condition = new CdlQueryCondition(cv.VendorId, cv.VersionId, ServiceTypes.OneX);
                    }
                    else
                    {
                        cdlMDataTableName += "DO";
                        columns = new CdlQueryColumns(cv.VendorId, cv.VersionId, ServiceTypes.EvDO);
                        condition = new CdlQueryCondition(cv.VendorId, cv.VersionId, ServiceTypes.EvDO);
                    }

                    // The column list comes from the first configured view of "CDL1X" or "CDLDO".
                    // Each configured column is registered as a vendor field name, so adding a
                    // column to that configuration widens the query.
                    List<ObjAttrCfg> dtCfgCdl = ApplicationConfig.BuildObjAttrCfg(cdlMDataTableName, "0", "6");
                    foreach (ObjectPara item in dtCfgCdl[0].ObjectDataViews.ObjectParas)
                    {
                        columns.AddVendorFieldNames(item.Column);
                    }

                    condition.AddAlysTime(time);
                    // Restricts records to the given numbers with an IN condition on
                    // cur_subscriber_number, in addition to the analysis time window added just
                    // before.
                    condition.Add("cur_subscriber_number", ConditionOp.In, phoneNumbers.ToArray());
                    ICdlQuery query = ServiceLocator.GetInstance<ICdlQuery>();
                    query.JobProgressListener = progressListener;
                    // The first non-null vendor result becomes the accumulator and later ones are
                    // merged into it, so with one vendor the table returned is that vendor's
                    // result object itself.
                    MDataTable current = query.Query(cityId, columns, condition);

                    if (current != null)
                    {
                        if (max == null)
                        {
                            max = current;
                        }
                        else
                        {
                            max.Merge(current);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // An exception from one vendor ends the loop, but rows merged from earlier vendors
                // are kept and returned.
                LogHandle.Error(ex);
            }

            if (max != null)
            {
                // Captions are applied only to a non-null result; when no vendor returned data the
                // method returns null. For example, ServiceTypes.OneX uses the "DTCdlQuery1X"
                // captions.
                max.SetupCaptions(GetMDataTableName(serviceType));
            }
            return max;
        }
        /// <summary>
        /// 查询小区话单数据
        /// </summary>
        /// <param name="progressListener"></param>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="tmpTableName"></param>
        /// <returns></returns>
        private DataTable QueryCdlData(IJobProgressListener progressListener, int cityId,
            AlysTime time, string tmpTableName)
        {
            // Fixes the service type to OneX for callers that pass only a temp table name, such as
            // QueryData.
            return QueryCdlData(progressListener, cityId, time, tmpTableName, ServiceTypes.OneX);
        }
        /// <summary>
        /// 查询小区话单数据
        /// </summary>
        /// <param name="progressListener"></param>
        /// <param name="cityId"></param>
        /// <param name="time"></param>
        /// <param name="tmpTableName"></param>
        /// <returns></returns>
        private DataTable QueryCdlData(IJobProgressListener progressListener, int cityId,
            AlysTime time, string tmpTableName, ServiceTypes serviceType)
        {
            // Same per-vendor query and merge as the phone-number overload, but the records are
            // restricted by the oids in the temp table instead of by subscriber number.
            IList<CityVendor> cityVendors = CityVendor.GetCityVendorList(cityId);
            MDataTable max = null;
            try
            {
                foreach (CityVendor cv in cityVendors)
                {
                    #region CDL data
                    string cdlMDataTableName = "CDL";
                    CdlQueryColumns columns;
                    CdlQueryCondition condition;

                    if (serviceType == ServiceTypes.OneX)
                    {
                        cdlMDataTableName += "1X";
                        columns = new CdlQueryColumns(cv.VendorId, cv.VersionId, ServiceTypes.OneX);
                        condition = new CdlQueryCondition(cv.VendorId, cv.VersionId, ServiceTypes.OneX);
                    }
                    else
                    {
                        cdlMDataTableName += "DO";
                        columns = new CdlQueryColumns(cv.VendorId, cv.VersionId, ServiceTypes.EvDO);
                        condition = new CdlQueryCondition(cv.VendorId, cv.VersionId, ServiceTypes.EvDO);
                    }

                    List<ObjAttrCfg> dtCfgCdl = ApplicationConfig.BuildObjAttrCfg(cdlMDataTableName, "0", "6");
                    foreach (ObjectPara item in dtCfgCdl[0].ObjectDataViews.ObjectParas)
                    {
                        columns.AddVendorFieldNames(item.Column);
                    }

                    condition.AddAlysTime(time);
                    ICdlQuery query = ServiceLocator.GetInstance<ICdlQuery>();
                    query.JobProgressListener = progressListener;
                    // The temp table name and "init_sector_oid" are passed to the record query, so
                    // only records whose initiating sector is among the stored oids are returned.
                    MDataTable current = query.Query(cityId, columns, condition, tmpTableName, "init_sector_oid");

                    if (current != null)
                    {
                        if (max == null)
                        {
                            max = current;
                        }
                        else
                        {
                            max.Merge(current);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }

            // Returns null when no vendor produced rows; otherwise the merged table carries the
            // captions for the requested service type.
            if (max != null)
            {
                max.SetupCaptions(GetMDataTableName(serviceType));
            }
            return max;
        }

        /// <summary>
        /// 获取小区配置信息
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="oidsTempTableName">小区数据oid存储表</param>
        /// <returns>小区配置信息，没有返回null</returns>
        private MDataTable GetCellConfig(DateTime timeStamp, string oidsTempTableName)
        {
            // Reads the "cell" attribute configuration with fixed vendor and version arguments;
            // only the first configured view is used, and null is returned when none is
            // configured.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("cell", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                // The name given here is replaced later by the configured view name once
                // formatting is done.
                MDataTable dataTable = new MDataTable("DTNeBaseTable");
                // The alias passed to GetSql must match the "a" used in the FROM clause appended
                // next, because every selected column is prefixed with it.
                string strSql = GetSql(objAttrCfgs[0], "a");
                // Produces SQL of the form "select a.c1 c1, a.c2 c2 from T a ,tmp b where
                // a.<date>=<date> and a.oid = b.oid", an inner join that keeps only rows for the
                // stored oids.
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where a.";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                strSql += "=";
                // Matches configuration rows on the day of timeStamp through the database-specific
                // date expression from AdoNetHelper, not on a time range.
                strSql += AdoNetHelper.Instance.GetDateExpression(timeStamp);
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                // TableFormat and SetColumnName each return a table that replaces the local
                // reference, so the name is set on the final object below.
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            // Null is returned only when no attribute configuration exists for "cell"; a
            // configured view with no matching rows yields an empty table instead.
            return null;
        }
        /// <summary>
        /// 获取小区配置信息
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="oids">小区oid</param>
        /// <returns>小区配置信息，没有返回null</returns>
        public MDataTable GetCellConfig(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                // The oids were just saved into a temp table, so the private overload can join on
                // it; the finally block deletes that table after the query.
                return GetCellConfig(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取基站配置信息
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="oidsTempTableName">小区数据oid存储表</param>
        /// <returns>基站配置信息，没有返回null</returns>
        private MDataTable GetBtsConfig(DateTime timeStamp, string oidsTempTableName)
        {
            // Base-station configuration follows the same join and day-match pattern as the cell
            // query, but uses the "bts" attribute configuration.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("bts", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable("DTNeBaseTable");
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where a.";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                strSql += "=";
                strSql += AdoNetHelper.Instance.GetDateExpression(timeStamp);
                // The join on oid means the temp table must hold base-station oids for rows to
                // match, although the shared wrapper comment calls them cell oids.
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }
        /// <summary>
        /// 获取基站配置信息
        /// </summary>
        /// <param name="timeStamp">时间</param>
        /// <param name="oids">小区oid</param>
        /// <returns>基站配置信息，没有返回null</returns>
        public MDataTable GetBtsConfig(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                return GetBtsConfig(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取基站性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetBtsPerformance_1X(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                // Wraps the private overload with a temp table of the given oids, logs any
                // failure, returns null and always deletes the temp table.
                return GetBtsPerformance_1X(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取基站性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetBtsPerformance_1X(DateTime timeStamp, string oidsTempTableName)
        {
            // Reads the "perfBts_1X" performance configuration; the date condition below uses a
            // date-time expression, so rows must match timeStamp exactly, not just its day.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("perfBts_1X", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable("DTNePerfTable");
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where a.";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                strSql += " = ";
                // GetDateTimeExpression keeps the time part, unlike the configuration queries that
                // compare with GetDateExpression.
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }

        /// <summary>
        /// 获取基站性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetBtsPerformance_DO(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                return GetBtsPerformance_DO(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取基站性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetBtsPerformance_DO(DateTime timeStamp, string oidsTempTableName)
        {
            // Same exact timestamp match as the 1X base-station performance query, but against the
            // "perfBts_DO" configuration.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("perfBts_DO", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable("DTNePerfTable");
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where a.";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                strSql += " = ";
                strSql += AdoNetHelper.Instance.GetDateTimeExpression(timeStamp);
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }
        /// <summary>
        /// 获取告警信息
        /// </summary>
        /// <param name="alysTime"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetAlmConfig(AlysTime alysTime, string oidsTempTableName)
        {
            // Alarm rows are filtered by a half-open date range and a single hour, read through
            // the "alarm" attribute configuration.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("alarm", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                // Unlike the cell and base-station config tables, this table is named from the
                // configured view from the start.
                MDataTable dataTable = new MDataTable(objAttrCfgs[0].ObjectDataViews.Name);
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where a.";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                // The range includes StartDate and excludes EndDate; for example, a start of day 1
                // and an end of day 2 selects only day 1.
                strSql += ">=";
                strSql += AdoNetHelper.Instance.GetDateExpression(alysTime.StartDate);
                strSql += " and ";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                strSql += "<";
                strSql += AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate);
                strSql += " and s_hour";
                strSql += "=";
                // Only the first entry of Hours is used; an empty Hours list throws here, and the
                // public wrapper then logs it and returns null.
                strSql += alysTime.Hours[0];
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }
        /// <summary>
        /// 获取告警信息
        /// </summary>
        /// <param name="alysTime"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetAlmConfig(AlysTime alysTime, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(
                oids, "oid", string.Empty);
            try
            {
                // Runs the alarm query against a fresh temp table of the given oids, which is
                // deleted in the finally block.
                return GetAlmConfig(alysTime, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取小区性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetCellPerformance_1X(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(
                oids, "oid", string.Empty);
            try
            {
                return GetCellPerformance_1X(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }

        /// <summary>
        /// AlysTime overload for callers that need a range of days and hours rather than one
        /// timestamp.
        /// </summary>
        public MDataTable GetCellPerformance_1X(AlysTime time, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(
                oids, "oid", string.Empty);
            try
            {
                // An AlysTime argument makes the compiler pick the private AlysTime overload that
                // takes a temp table name.
                return GetCellPerformance_1X(time, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取小区性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetCellPerformance_1X(DateTime timeStamp, string oidsTempTableName)
        {
            // Wraps a single timestamp as an AlysTime with equal start and end, so both public
            // overloads share one SQL builder.
            return GetCellPerformance_1X(new AlysTime(timeStamp, timeStamp), oidsTempTableName);
        }

        /// <summary>
        /// Builds the hourly 1X cell performance query from the "perf1X" configuration and the time
        /// window of the AlysTime.
        /// </summary>
        private MDataTable GetCellPerformance_1X(AlysTime time, string oidsTempTableName)
        {
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("perf1X", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable("DTNePerfTable");
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where ";
                // The WHERE clause comes entirely from AlysTime.GetTimeWhere, given a.s_hour as
                // the hour column and the configured date field for both the start and end bounds.
                strSql += time.GetTimeWhere("a.s_hour", "a." + objAttrCfgs[0].ObjectDataViews.DateField,
                    "a." + objAttrCfgs[0].ObjectDataViews.DateField);
                // The oid join is appended after the time condition, so the time clause must be a
                // complete boolean expression that can be followed by "and".
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }

        /// <summary>
        /// 获取小区性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetCellPerformance_DO(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                return GetCellPerformance_DO(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }

        /// <summary>
        /// DO counterpart of the AlysTime performance overload; it differs only in the "perfDO"
        /// configuration it reads.
        /// </summary>
        public MDataTable GetCellPerformance_DO(AlysTime time, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(
                oids, "oid", string.Empty);
            try
            {
                return GetCellPerformance_DO(time, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }

        /// <summary>
        /// 获取DO小区性能数据
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetCellPerformance_DO(DateTime timeStamp, string oidsTempTableName)
        {
            // Collapses the timestamp into a one-point AlysTime so that the DO performance query
            // goes through the same time-window builder.
            return GetCellPerformance_DO(new AlysTime(timeStamp, timeStamp), oidsTempTableName);
        }
        private MDataTable GetCellPerformance_DO(AlysTime time, string oidsTempTableName)
        {
            // DO performance uses the same hour and date window clause as 1X; only the attribute
            // configuration name differs.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("perfDO", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable("DTNePerfTable");
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where ";
                strSql += time.GetTimeWhere("a.s_hour", "a." + objAttrCfgs[0].ObjectDataViews.DateField,
                    "a." + objAttrCfgs[0].ObjectDataViews.DateField);
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }
        /// <summary>
        /// 获取小区参数信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetCellPara_1X(DateTime timeStamp, string vendorId, string versionId, string[] oids)
        {
            // The DateTime overload passes through the public AlysTime overload, which saves the
            // oids to a temp table, so only one temp table is created per call.
            return GetCellPara_1X(new AlysTime(timeStamp, timeStamp), vendorId, versionId, oids);
        }
        /// <summary>
        /// 获取小区参数信息
        /// </summary>
        /// <param name="time"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetCellPara_1X(AlysTime time, string vendorId, string versionId, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                // vendorId and versionId are forwarded, because parameter columns are configured
                // per vendor and version, unlike the performance and configuration tables.
                return GetCellPara_1X(time, vendorId, versionId, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }
        /// <summary>
        /// 获取小区参数信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="versionId"></param>
        /// <param name="vendorId"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetCellPara_1X(DateTime timeStamp, string vendorId, string versionId,
            string oidsTempTableName)
        {
            // Used by QueryData with the shared temp table; the timestamp becomes a one-day
            // AlysTime before the query is built.
            return GetCellPara_1X(new AlysTime(timeStamp, timeStamp), vendorId, versionId, oidsTempTableName);
        }

        private MDataTable GetCellPara_1X(AlysTime time, string vendorId, string versionId, string oidsTempTableName)
        {
            // Loads the "para1X" configuration for this vendor and version; if that combination
            // has no configuration, the method returns null.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("para1X", vendorId, versionId);
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable(objAttrCfgs[0].ObjectDataViews.Name);
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where  ";
                // Parameters are daily values, so only the date range is applied and no hour
                // column is passed, unlike the performance queries.
                strSql += time.GetTimeWhereWithoutHour("a." + objAttrCfgs[0].ObjectDataViews.DateField,
                    "a." + objAttrCfgs[0].ObjectDataViews.DateField);
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }

        /// <summary>
        /// 获取小区参数信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetCellPara_DO(DateTime timeStamp, string vendorId, string versionId, string[] oids)
        {
            // Builds a one-point AlysTime from the timestamp and hands off to the AlysTime
            // overload, which manages the temp table.
            return GetCellPara_DO(new AlysTime(timeStamp, timeStamp), vendorId, versionId, oids);
        }

        public MDataTable GetCellPara_DO(AlysTime time, string vendorId, string versionId, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                // The temp-table overload is chosen because tmpTableName is a string, not an
                // array.
                return GetCellPara_DO(time, vendorId, versionId, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }

        /// <summary>
        /// 获取DO小区参数信息
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="versionId"></param>
        /// <param name="vendorId"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetCellPara_DO(DateTime timestamp, string vendorId, string versionId, string oidsTempTableName)
        {
            // Timestamp wrapper for the DO parameter query; start and end are both the given
            // instant.
            return GetCellPara_DO(new AlysTime(timestamp, timestamp), vendorId, versionId, oidsTempTableName);
        }
        private MDataTable GetCellPara_DO(AlysTime time, string vendorId, string versionId,
            string oidsTempTableName)
        {
            // DO parameters are read from the "paraDO" configuration for the given vendor and
            // version, with the same date-only window as the 1X parameters.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("paraDO", vendorId, versionId);
            if (objAttrCfgs.Count > 0)
            {
                MDataTable dataTable = new MDataTable(objAttrCfgs[0].ObjectDataViews.Name);
                string strSql = GetSql(objAttrCfgs[0], "a");
                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where ";
                strSql += time.GetTimeWhereWithoutHour("a." + objAttrCfgs[0].ObjectDataViews.DateField,
                    "a." + objAttrCfgs[0].ObjectDataViews.DateField);
                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }

        /// <summary>
        /// 获取直放站配置表
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public MDataTable GetRepeaterConfig(DateTime timeStamp, string[] oids)
        {
            //将参数所在小区存储到临时表
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", string.Empty);
            try
            {
                // Saves the oids, runs the repeater query, logs and returns null on any failure,
                // and always deletes the temp table.
                return GetRepeaterConfig(timeStamp, tmpTableName);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
            }
        }

        /// <summary>
        /// 获取直放站配置信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="oidsTempTableName"></param>
        /// <returns></returns>
        private MDataTable GetRepeaterConfig(DateTime timeStamp, string oidsTempTableName)
        {
            // Repeater configuration uses the "repeater" attribute configuration and the same
            // day-match join as the cell configuration query.
            List<ObjAttrCfg> objAttrCfgs = ApplicationConfig.BuildObjAttrCfg("repeater", "0", "6");
            if (objAttrCfgs.Count > 0)
            {
                // The table is named from the configured view from the start, and the name is set
                // again after formatting because formatting returns a new reference.
                MDataTable dataTable = new MDataTable(objAttrCfgs[0].ObjectDataViews.Name);
                string strSql = GetSql(objAttrCfgs[0], "a");

                strSql += " a ," + oidsTempTableName + " b";
                strSql += " where a.";
                strSql += objAttrCfgs[0].ObjectDataViews.DateField;
                strSql += "=";
                strSql += AdoNetHelper.Instance.GetDateExpression(timeStamp);

                AdoNetHelper.Instance.Fill(strSql + " and a.oid = b.oid", dataTable);
                dataTable = TablesManager.TableFormat(dataTable);
                dataTable = ObjAttrCfg.SetColumnName(dataTable, objAttrCfgs[0]);
                dataTable.TableName = objAttrCfgs[0].ObjectDataViews.Name;
                return dataTable;
            }
            return null;
        }

        /// <summary>
        /// 获取数据的SQL语句
        /// </summary>
        /// <param name="objAttrCfg">ObjAttrCfg配置类</param>
        /// <param name="tableAlias">表别名</param>
        /// <returns></returns>
        private string GetSql(ObjAttrCfg objAttrCfg, string tableAlias)
        {
            // Builds only the SELECT list and FROM table; callers append the alias, the temp-table
            // join and the WHERE clause.
            string strSQL = "select ";
            // When the configuration or its view is null, only "select " is returned, and the
            // caller's SQL will not be a usable query.
            if (objAttrCfg != null)
            {
                if (objAttrCfg.ObjectDataViews != null)
                {
                    string strDBColumn;
                    foreach (ObjectPara item in objAttrCfg.ObjectDataViews.ObjectParas)
                    {
                        if (item != null)
                        {
                            // Fills an empty Column from Name on the shared configuration object
                            // itself, so the change persists for later users of that object.
                            if ((string.IsNullOrEmpty(item.Column)) && (!string.IsNullOrEmpty(item.Name)))
                                item.Column = item.Name;
                            strDBColumn = "";
                            // Columns prefixed "MC" or "MP" are counter identifiers.
                            // PlatPmCounterDef.GetPmName gives the physical database column, while
                            // the identifier stays as the output alias, so the result keeps the
                            // configured names.
                            if (item.Column.StartsWith("MC"))
                            {
                                strDBColumn = PlatPmCounterDef.GetPmName(item.Column);
                            }
                            if (item.Column.StartsWith("MP"))
                            {
                                strDBColumn = PlatPmCounterDef.GetPmName(item.Column);
                            }
                            // Falls back to the configured column when there is no prefix or no
                            // mapped name, so ordinary columns are selected as "a.col col".
                            if (string.IsNullOrEmpty(strDBColumn)) 
                                strDBColumn = item.Column;
                            // Each entry is written as "alias.dbColumn column, "; for example, a
                            // column "MCx" mapped to "y" with alias "a" gives "a.y MCx, ".
                            strSQL = strSQL + tableAlias + "." + strDBColumn + " " + item.Column + ", ";
                        }
                    }

                    // Removes the trailing separator left after the last column, so the select
                    // list ends cleanly before " from".
                    if (strSQL.EndsWith(", ")) 
                        strSQL = strSQL.Substring(0, strSQL.Length - 2);
                    // The FROM clause names the configured physical table with no alias; callers
                    // add " a" right after it, which is why their alias must match tableAlias.
                    strSQL = strSQL + " from " + objAttrCfg.ObjectDataViews.TableName;
                }
            }
            // Returns the partial statement; callers join it to the temp table as alias b and
            // append the WHERE clause before filling.
            return strSQL;
        }
    }
}
