/*
 * Finds incomplete neighbour relations among cells and lists a city's current neighbour relations,
 * as result tables for a job that reports progress. A factory picks a sector-level or a
 * carrier-level subclass from the vendor's default level, and that choice decides which key
 * columns every table has. CheckOneWay and CheckTwoWay follow the same pipeline: copy the added
 * neighbour pairs into a temp table, run SQL built by the subclass, copy each returned row into a
 * fixed schema, optionally skip chains that use a removed pair, let the subclass fill extra
 * fields, then drop the temp table. Query builds the three tables from GetReturnTableSchema and
 * fills the first and third from the adjacency SQL. Errors are logged and swallowed, so callers
 * get whatever rows were read before a failure or an abort.
 */
using System.Data;
using System.Data.Common;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// Leaves the SQL for the one-way and two-way checks and the filling of extra row fields to
    /// derived classes. This class owns the temp tables, the reading loops and the removed-pair
    /// filtering.
    /// </summary>
    public abstract class AdjMocking : NeiOptimizeBaseHelper
    {
        /// <summary>
        /// City passed to the adjacency SQL built in Query; nothing in this class assigns it.
        /// </summary>
        protected int CityId;

        public AdjMocking()
        {

        }

        public static AdjMocking CreateInstance(int cityId, int vendorId, int serviceType)
        {
            // The vendor's default level alone picks the subclass; any level other than Carr gives
            // the sector-level class.
            AdjLevelType level = NeiOptimizeBaseHelper.GetDefaultAdjLevel(vendorId);
            if (level == AdjLevelType.Carr)
            {
                return new AdjMockingOnCarr (cityId,vendorId, serviceType);
            }
            else
            {
                return new AdjMockingOnSector(cityId, vendorId, serviceType);
            }
        }

        /// <summary>
        /// AdjLevel decides whether the carrier columns are added, so the schema matches the SQL
        /// the subclass builds for that level.
        /// </summary>
        private MDataTable CreateTableOneWayResult()
        {
            return CreateTableOneWayResult(AdjLevel == AdjLevelType.Carr);
        }

        /// <summary>
        /// Each row describes a chain of three cells, with no suffix, then suffix 1, then suffix 2.
        /// Every group holds sector, name, PN, sector number and coordinates, and gains oid and
        /// carrFreq at carrier level. The column names must match the reader's columns, because
        /// CheckOneWay copies values by name.
        /// </summary>
        private MDataTable CreateTableOneWayResult(bool isCarrLevel)
        {   
            MDataTable result = new MDataTable();
            result.TableName = "OneWayResult";
            if (isCarrLevel)
            {
                result.Columns.Add("oid", typeof(string));
            }
            result.Columns.Add("relatedSector", typeof(string));
            result.Columns.Add("lcName", typeof(string));
            result.Columns.Add("pn", typeof(int));
            result.Columns.Add("sectorNo", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq", typeof(int));
            }
            result.Columns.Add("longitude", typeof(Double));
            result.Columns.Add("latitude", typeof(Double));

            if (isCarrLevel)
            {
                result.Columns.Add("oid1", typeof(string));
            }
            result.Columns.Add("relatedSector1", typeof(string));
            result.Columns.Add("lcName1", typeof(string));
            result.Columns.Add("pn1", typeof(int));
            result.Columns.Add("sectorNo1", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq1", typeof(int));
            }
            result.Columns.Add("longitude1", typeof(Double));
            result.Columns.Add("latitude1", typeof(Double));

            if (isCarrLevel)
            {
                result.Columns.Add("oid2", typeof(string));
            }
            result.Columns.Add("relatedSector2", typeof(string));
            result.Columns.Add("lcName2", typeof(string));
            result.Columns.Add("pn2", typeof(int));
            result.Columns.Add("sectorNo2", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq2", typeof(int));
            }
            result.Columns.Add("longitude2", typeof(Double));
            result.Columns.Add("latitude2", typeof(Double));
            // distance is numeric here but a string in the two-way table.
            result.Columns.Add("distance", typeof(Double));
            if (isCarrLevel)
            {
                result.Columns.Add("isdifferCarr", typeof(string));
            }
            result.SetupCaptions();
            return result;
        }

        /// <summary>
        /// Called after the row has been added to the result, so the subclass can set columns the
        /// SQL did not return.
        /// </summary>
        protected abstract void OneWay_FillOtherFields(DataRow row);

        /// <summary>
        /// Must return only columns that exist in the one-way schema; an unknown column makes the
        /// copy throw, which ends the read loop.
        /// </summary>
        protected abstract String BuildOneWayCheckSql(string tempTableName,string timeStampString);

        /// <summary>
        /// Returns an empty or partial table instead of throwing when the query or the read fails.
        /// mdtAddedAdjs must hold the oid or carrOid, pn, tgtOid or tgtCarrOid and tgtPn columns
        /// for the current level.
        /// </summary>
        public MDataTable CheckOneWay(MDataTable mdtAddedAdjs, MDataTable mdtRemovedAdjs,
            DateTime timeStamp)
        {
            // The table name is cleared before the table is handed to SaveMiddleTempTable.
            mdtAddedAdjs.TableName = String.Empty;
            string oidColumnName = "oid";
            string tgtOidColumnName = "tgtOid";
            string resultOidColumnName = "relatedSector";
            // At carrier level the pairs are keyed by carrier oids, and the result's carrier key
            // is the oid column rather than relatedSector.
            if (AdjLevel == AdjLevelType.Carr)
            {
                oidColumnName = "carrOid";
                tgtOidColumnName = "tgtCarrOid";
                resultOidColumnName = "oid";
            }

            // Only these four columns go to the temp table that the subclass SQL joins against.
            string tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(mdtAddedAdjs,
                new string[]{oidColumnName,"pn",tgtOidColumnName, "tgtPn" }); 

            MDataTable result = CreateTableOneWayResult();

            string timeStampString = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            string sql = BuildOneWayCheckSql(tempTableName, timeStampString);

            // With no removed pairs, the filtering step below is skipped and every row read is
            // kept.
            bool excludeNewAddedAdj = mdtRemovedAdjs != null && mdtRemovedAdjs.Rows.Count > 0;

            JobProgressListener.ReportWorkProgress("正在查询OneWay数据...");

            // Compares a removed pair with the two ends of one link. For example, at carrier level
            // a row with oid A and oid1 B gives "carrOid = 'A' and tgtCarrOid = 'B'".
            string filterCondition = oidColumnName + " = '{0}' and " + tgtOidColumnName + " = '{1}'";

            try
            {
                try
                {
                    // The using block closes the reader before the finally drops the temp table it
                    // was read from.
                    using (System.Data.Common.DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql))
                    {
                    double rowCount = 0;

                    JobProgressListener.ReportWorkProgress("正在读取结果数据...");

                    List<string> columnNames = NeiOptimizeBaseHelper.GetColumnsFromDbDataReader(reader);

                    while (reader.Read())
                    {
                        // Counts rows read, including rows skipped later and the row on which an
                        // abort is seen.
                        rowCount++;
                        // A pause or abort ends the loop; rows already kept are returned.
                        if (JobProgressListener.CheckPauseAndAbort())
                        {
                            break;
                        }

                        DataRow row = result.NewRow();
                        foreach (string columnName in columnNames)
                        {
                            // Every column the reader returns must exist in the result schema, or
                            // this assignment throws.
                            row[columnName] = reader[columnName];
                        }

                        if (excludeNewAddedAdj)
                        {
                            // Checks the first link of the chain (no suffix to suffix 1); if the
                            // removed table contains that pair, the whole row is dropped.
                            string expForDelete = string.Format(
                                filterCondition,
                                row[resultOidColumnName],
                                row[resultOidColumnName + "1"]);
                            if (mdtRemovedAdjs.Select(expForDelete).Length > 0)
                            {
                                continue;
                            }

                            // Checks the second link (suffix 1 to suffix 2) the same way.
                            expForDelete = String.Format(filterCondition,
                                row[resultOidColumnName + "1"],
                                row[resultOidColumnName + "2"]);
                            if (mdtRemovedAdjs.Select(expForDelete).Length > 0)
                            {
                                continue;
                            }
                        }

                        // The row is added before the subclass fills it, so OneWay_FillOtherFields
                        // works on a row that is already in the table.
                        result.Rows.Add(row);
                        OneWay_FillOtherFields(row);

                        // Progress is reported every tenth row read, counting skipped rows.
                        if (rowCount % 10 == 0)
                        {
                            JobProgressListener.ReportWorkProgress("已经读取One Way结果数据 " + rowCount);
                        }
                    }
                    }
                }
                catch (Exception e)
                {
                    // Logged at error level and not rethrown; the method still returns the rows
                    // gathered so far.
                    LogHandle.Error(e);
                }
            }
            finally
            {
                // Runs on success, abort and error alike. If SaveMiddleTempTable itself throws,
                // this point is never reached.
                this.DropTempTable(tempTableName);
            }
            return result;
        }

        private MDataTable CreateTableTwoWayResult()
        {
            return CreateTableTwoWayResult(AdjLevel == AdjLevelType.Carr);
        }
        /// <summary>
        /// Same layout as the one-way table but with a fourth cell group (suffix 3), isdifferCarr
        /// placed before distance, and distance typed as string.
        /// </summary>
        private MDataTable CreateTableTwoWayResult(bool isCarrLevel)
        {
            //赋值存放结果，并输出
            MDataTable result = new MDataTable();
            result.TableName = "TwoWayResult";
            if (isCarrLevel)
            {
                result.Columns.Add("oid", typeof(string));
            }
            result.Columns.Add("relatedSector", typeof(string));
            result.Columns.Add("lcName", typeof(string));
            result.Columns.Add("pn", typeof(int));
            result.Columns.Add("sectorNo", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq", typeof(int));
            }
            result.Columns.Add("longitude", typeof(double));
            result.Columns.Add("latitude", typeof(double));

            if (isCarrLevel)
            {
                result.Columns.Add("oid1", typeof(string));
            }
            result.Columns.Add("relatedSector1", typeof(string));
            result.Columns.Add("lcName1", typeof(string));
            result.Columns.Add("pn1", typeof(int));
            result.Columns.Add("sectorNo1", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq1", typeof(int));
            }
            result.Columns.Add("longitude1", typeof(double));
            result.Columns.Add("latitude1", typeof(double));

            if (isCarrLevel)
            {
                result.Columns.Add("oid2", typeof(string));
            }
            result.Columns.Add("relatedSector2", typeof(string));
            result.Columns.Add("lcName2", typeof(string));
            result.Columns.Add("pn2", typeof(int));
            result.Columns.Add("sectorNo2", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq2", typeof(int));
            }
            result.Columns.Add("longitude2", typeof(double));
            result.Columns.Add("latitude2", typeof(double));

            if (isCarrLevel)
            {
                result.Columns.Add("oid3", typeof(string));
            }
            result.Columns.Add("relatedSector3", typeof(string));
            result.Columns.Add("lcName3", typeof(string));
            result.Columns.Add("pn3", typeof(int));
            result.Columns.Add("sectorNo3", typeof(int));
            if (isCarrLevel)
            {
                result.Columns.Add("carrFreq3", typeof(int));
            }
            result.Columns.Add("longitude3", typeof(double));
            result.Columns.Add("latitude3", typeof(double));

            if (isCarrLevel)
            {
                result.Columns.Add("isdifferCarr", typeof(string));
            }

            result.Columns.Add("distance", typeof(string));
            result.SetupCaptions();
            return result;
        }

        /// <summary>
        /// Same pipeline as CheckOneWay, but each row is a chain of four cells, so three links are
        /// checked against the removed pairs. Rows are read through the IDatabase service rather
        /// than AdoNetHelper, and mdtAddedAdjs keeps its table name.
        /// </summary>
        public MDataTable CheckTwoWay(MDataTable mdtAddedAdjs, MDataTable mdtRemovedAdjs,
            DateTime timeStamp)
        {
            string oidColumnName = "oid";
            string tgtOidColumnName = "tgtOid";
            string resultOidColumnName = "relatedSector";
            if (AdjLevel == AdjLevelType.Carr)
            {
                oidColumnName = "carrOid";
                tgtOidColumnName = "tgtCarrOid";
                resultOidColumnName = "oid";
            }

            // Taken before the try, so the finally below always has a name to drop.
            string tempTableName = AdoNetHelper.Instance.SaveMiddleTempTable(mdtAddedAdjs,
                new string[]{oidColumnName, "pn", tgtOidColumnName, "tgtPn"}); 

                MDataTable result = CreateTableTwoWayResult();
                string timeStampString = AdoNetHelper.Instance.GetDateExpression(timeStamp);
                string sql = BuildTwoWayCheckSql(tempTableName, timeStampString);

                //增强的目的是为了排除掉由于本次新增邻区引起的影响
                bool excludeNewAddedAdj = mdtRemovedAdjs != null && mdtRemovedAdjs.Rows.Count > 0;

                // Taken from the service locator; its ExecuteReader runs the SQL built by the
                // subclass.
                IDatabase database = ServiceLocator.GetInstance<IDatabase>();
                string filterCondition = oidColumnName + " = '{0}' and " + tgtOidColumnName + " = '{1}'";

            // A ThreadAbortException is caught without logging; other exceptions are logged at
            // debug level. In both cases the finally drops the temp table.
            try
            {
                JobProgressListener.ReportWorkProgress("正在查询TwoWay数据...");
                using (IDataReader reader = database.ExecuteReader(sql))
                {
                    double rowCount = 0;

                    List<string> columnNames = NeiOptimizeBaseHelper.GetColumnsFromDbDataReader(reader);

                    JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                    while (reader.Read())
                    {
                        rowCount++;
                        if (JobProgressListener.CheckPauseAndAbort())
                        {
                            break;
                        }

                        DataRow row = result.NewRow();
                        foreach (string columnName in columnNames)
                        {
                            row[columnName] = reader[columnName];
                        }

                        if (excludeNewAddedAdj)
                        {
                            // The first link: from the no-suffix cell to suffix 1.
                            string expForDelete = string.Format(
                                filterCondition,
                                row[resultOidColumnName],
                                row[resultOidColumnName + "1"]);
                            if (mdtRemovedAdjs.Select(expForDelete).Length > 0)
                            {
                                continue;
                            }

                            expForDelete = String.Format(filterCondition,
                                row[resultOidColumnName + "1"],
                                row[resultOidColumnName + "2"]);
                            if (mdtRemovedAdjs.Select(expForDelete).Length > 0)
                            {
                                continue;
                            }

                            // The third link, from suffix 2 to suffix 3; only the two-way chain
                            // has it.
                            expForDelete = string.Format(filterCondition,
                                row[resultOidColumnName + "2"],
                                row[resultOidColumnName + "3"]);
                            if (mdtRemovedAdjs.Select(expForDelete).Length > 0)
                            {
                                continue;
                            }
                        }

                        // As in the one-way check, the row is in the table before
                        // TwoWay_FillOtherFields runs.
                        result.Rows.Add(row);
                        TwoWay_FillOtherFields(row);

                        if (rowCount % 10 == 0)
                        {
                            JobProgressListener.ReportWorkProgress("已经读取Two Way结果数据 " + rowCount);
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                //跳出操作
            }
            catch(Exception exception )
            {
                LogHandle.Debug(exception);
            }
            finally
            {
                // Drops the temp table on every path that reaches the try.
                this.DropTempTable(tempTableName);
            }
            return result;
        }

        protected abstract void TwoWay_FillOtherFields(DataRow row);

        protected abstract String BuildTwoWayCheckSql(string tempTableName,string timeStampString);

        /// <summary>
        /// 数据查询的数据结构
        /// </summary>
        /// <returns>数据查询的数据结构</returns>
        [JobDescription("邻区关系检查")]
        public MDataTable[] GetReturnTableSchema()
        {
            // Index 0 is the source neighbour list, index 1 the suggested changes and index 2 the
            // list after the suggestions. Query fills indexes 0 and 2 and leaves index 1 empty.
            JobProgressListener.ReportWorkProgress("初始化结果集");
            //实例一个查询对象返回
            MDataTable[] result = new MDataTable[3];

            result[0] = GlobalNeiOptimize.GetSourceAdjTableSchema();
            // At sector level the four carrier columns are removed so the source table keys on
            // sectors only.
            if (!(this.AdjLevel == AdjLevelType.Carr))
            {
                result[0].Columns.Remove("carrOid");
                result[0].Columns.Remove("carrFreq");
                result[0].Columns.Remove("tgtCarrOid");
                result[0].Columns.Remove("tgtCarrFreq");
            }
            result[0].Tag = "原始邻区";
            

            // Both result tables share one column layout and differ only in table name suffix and
            // Tag.
            result[1] = GetResultTableSchema("update");
            result[1].Tag = "邻区调整建议";
            result[2] = GetResultTableSchema("finish");
            result[2].Tag = "建议调整后的邻区列表";

            return result;
        }

        /// <summary>
        /// At carrier level each carrier column sits before its sector counterpart. newLevel and
        /// updateType close every row.
        /// </summary>
        private MDataTable GetResultTableSchema(string typeString)
        {
            MDataTable result = new MDataTable();
            result.TableName = "AdjacentOptimize";
            if (AdjLevel == AdjLevelType.Carr)
                result.Columns.Add("carrOid", typeof(string));
            result.Columns.Add("oid", typeof(string));
            result.Columns.Add("lcName", typeof(string));
            if (AdjLevel == AdjLevelType.Carr)
                result.Columns.Add("carrFreq", typeof(Int32));
            result.Columns.Add("pn", typeof(Int32));
            if (AdjLevel == AdjLevelType.Carr)
                result.Columns.Add("tgtCarrOid", typeof(string));
            result.Columns.Add("tgtOid", typeof(string));
            result.Columns.Add("tgtLcName", typeof(string));
            if (AdjLevel == AdjLevelType.Carr)
                result.Columns.Add("tgtCarrFreq", typeof(Int32));
            result.Columns.Add("tgtPn", typeof(Int32));
            result.Columns.Add("newLevel", typeof(Int32));
            result.Columns.Add("updateType", typeof(string));

            result.SetupCaptions();
            // The suffix is added after SetupCaptions, giving "AdjacentOptimizeupdate" and
            // "AdjacentOptimizefinish".
            result.TableName += typeString; 
            return result;
        }

        ///<summary>
        /// 完成邻区优化
        /// 提供图形界面提供数据
        /// </summary>
        /// <param name="objFilter">对象过滤条件</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">频点</param>
        /// <returns>数据查询结果</returns>
        [JobDescription("邻区查询")]
        public MDataTable[] Query(ObjFilter objFilter,  DateTime timeStamp, 
            int? carrFreq, int versionId)
        {
            // Returns the three schema tables, with the source and finished lists filled from the
            // current neighbour relations at timeStamp.
            JobProgressListener.ReportWorkProgress("初始化结果集");
            //实例一个查询对象返回
            MDataTable[] resultAdjs = GetReturnTableSchema();

            JobProgressListener.ReportWorkProgress("查询过滤条件中的Sector集合");
            // Sectors matching the filter are loaded in every case, but they only reach the SQL
            // through the temp table below.
            MDataTable sectorsInFilter = SectorData.FindSectors(objFilter);

            bool isFilteredByCellOid = objFilter.CellOid!=null && objFilter.CellOid.Length > 0;

            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            string tempTableNameForFilteredSectors = string.Empty;
            // The temp table is made only when the filter names cell oids; otherwise the name
            // stays empty and isFilteredByCellOid tells the SQL builder not to join it.
            if (isFilteredByCellOid)  tempTableNameForFilteredSectors=
                    AdoNetHelper.Instance.SaveMiddleTempTable(sectorsInFilter,new string[]{"oid"});

            try
            {
                // The versionId only selects the GlobalNeiOptimize instance that writes the SQL.
                GlobalNeiOptimize og = GlobalNeiOptimize.CreateInstance(VendorID, versionId);

                string sql = string.Empty;
                string timeStampString = AdoNetHelper.Instance.GetDateExpression(timeStamp);
                // The SQL text is returned through the ref argument.
                og.CreateAdjQuerySql(ref sql,tempTableNameForFilteredSectors,CityId, timeStampString,
                    carrFreq, isFilteredByCellOid);

                JobProgressListener.ReportWorkProgress("开始查询数据");
                DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql);
                List<string> columns = NeiOptimizeBaseHelper.GetColumnsFromDbDataReader(reader);
                double count = 0;
                while (reader.Read())
                {
                    count++;

                    // On pause or abort the tables are returned as they are; the finally still
                    // deletes the temp table.
                    if (JobProgressListener.CheckPauseAndAbort()) return resultAdjs;

                    DataRow row = resultAdjs[2].NewRow();
                    DataRow row1 = resultAdjs[0].NewRow();

                    // Each reader column is copied only into the tables that have it, so one
                    // reader row feeds both tables.
                    foreach (string columnName in columns)
                    {
                        if (resultAdjs[0].Columns.Contains(columnName))
                        {
                            row1[columnName] = reader[columnName];
                        }
                        if (resultAdjs[2].Columns.Contains(columnName))
                        {
                            row[columnName] = reader[columnName];
                        }
                    }

                    // The finished list starts with each relation at its current adjNo, marked
                    // with a fixed "no adjustment" status.
                    row["newLevel"] = reader["adjNo"];
                    row["updatetype"] = "无需调整";


                    // These overwrite any oid values copied above with the sector oids. DataTable
                    // column lookup falls back to a case-insensitive match, so "tgtoid" and
                    // "updatetype" resolve to tgtOid and updateType.
                    row["oid"] = reader["sectorOid"];
                    row["tgtoid"] = reader["tgtSectorOid"];
                    row1["oid"] = reader["sectorOid"];
                    row1["tgtoid"] = reader["tgtSectorOid"];

                    // Each reader row gives exactly one row in the source table and one in the
                    // finished table.
                    resultAdjs[0].Rows.Add(row1);
                    resultAdjs[2].Rows.Add(row);

                    // Progress is reported every hundred rows.
                    if (count % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("正在查询邻区数据，己经完成" + count);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and swallowed; the caller gets the rows read before the
                // failure.
                LogHandle.Error(e);
            }
            finally
            {
                // Called even when no temp table was made, in which case the name passed is empty.
                AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableNameForFilteredSectors);
            }
            return resultAdjs;
        }
    }
}
