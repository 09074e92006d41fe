/*
 * Chooses a location-error check by name, runs it and turns its result records into captioned
 * tables. The first Check overload maps LocError3Impl and LocError4Impl to the traffic and
 * switch-success tables. The second maps LocError5Impl to the neighbour-distance table. Any other
 * name throws ArgumentException. Subclasses override one of the virtual PerformCheck overloads,
 * whose base versions return empty lists, and the static create, fill and build helpers give each
 * row layout its own schema. LogOutPut writes one diagnostic message for the first empty stage it
 * finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using System.Data;
using RNOP.UIDS.BLL.Share.Theme.LocErrorCheck;

namespace RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck
{
    /// <summary>
    /// LocErrorCheckBase 用于计算定位错误的方法
    /// </summary>
    abstract class LocErrorCheckBase
    {
        /// <summary>
        /// 分析定位错误
        /// </summary>
        /// <param name="method"></param>
        /// <param name="objFilter"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public static MDataTable Check(string method, ObjFilter objFilter, AlysTime alysTime)
        {
            LocErrorCheckBase locCheckBase = null;
            IEnumerable<LocErrorCheckResult> locCheckResult = null;
            MDataTable returnTable = null;
            // Each case picks both the implementation and its table builder, because both checks
            // return the same record type but fill different columns.
            switch (method)
            {
                case "LocError3Impl":
                    locCheckBase = new LocError3Impl();
                    locCheckResult = locCheckBase.PerformCheck(objFilter, alysTime);
                    returnTable = buildResultTable(locCheckResult);
                    break;
                case "LocError4Impl":
                    locCheckBase = new LocError4Impl();
                    locCheckResult = locCheckBase.PerformCheck(objFilter, alysTime);
                    returnTable = buildResultTable4(locCheckResult);
                    break;

            }
            // Reached for any name not matched above, including null, since a switch on a null
            // string matches no case; the check has not run in that case.
            if (locCheckBase == null)
                throw new ArgumentException("No implementation for '" + method + "'.", "method");
            return returnTable;
        }

        /// <summary>
        /// 分析定位错误(分析邻区间距离错误)
        /// </summary>
        /// <param name="method"></param>
        /// <param name="objFilter"></param>
        /// <param name="distance"></param>
        /// <param name="paraTime"></param>
        /// <returns></returns>
        public static MDataTable Check(string method, ObjFilter objFilter, float distance, DateTime paraTime)
        {
            LocErrorCheckBase locCheckBase = null;
            switch (method)
            {
                case "LocError5Impl":
                    locCheckBase = new LocError5Impl();
                    break;
            }
            // Unlike the first overload, the name is checked before any work is done.
            if (locCheckBase == null)
                throw new ArgumentException("No implementation for '" + method + "'.", "method");
            IEnumerable<LocErrorCheckResult2> locCheckResult = locCheckBase.PerformCheck(objFilter, distance, paraTime);
            MDataTable returnTable = buildResultTable(locCheckResult);
            // The distance table is always built with a timestamp column, so this removes it in
            // every case after fillResultRow has written it.
            if (returnTable.Columns.Contains("timestamp"))
            {
                returnTable.Columns.Remove("timestamp");
            }
            return returnTable;

        }



        /// <summary>
        /// 日志输出
        /// </summary>
        /// <param name="result"></param>
        /// <param name="isNullVendorTable"></param>
        /// <param name="dec"></param>
        /// <returns></returns>
        public static void LogOutPut(int isnullVendorTable, int isNullData, ObjFilter objFilter, int result, string dec)
        {
            // The flags are tested in order and only the first zero one is logged: a missing
            // vendor table comes before empty data, which comes before an empty result; if no flag
            // is zero, nothing is written.
            if (isnullVendorTable == 0)
            {
                string tmp = "";
                // Builds the list with a leading comma, so cities 5 and 7 give ",5,7"; CityID must
                // not be null when this branch runs.
                foreach (uint i in objFilter.CityID)
                {
                    tmp = tmp + "," + i.ToString();
                }

                LogHandle.Info("找不到对应的厂商表：请检查表plat_vendor_table是否有" + tmp + "厂商表邻区");
            }
            else if (isNullData == 0)
            {
                LogHandle.Info("数据为空请检查上方最近的sql语句");
            }
            else if (result == 0)
            {
                LogHandle.Info(" 在分析范围内有数据；结果为空原因：" + dec);
            }
        }



        /// <summary>
        /// 分析定位错误
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        protected virtual
            IEnumerable<LocErrorCheckResult> PerformCheck(ObjFilter filter, AlysTime time)
        {
            // Default for checks that do not override this form: an empty result, which still
            // yields a table with all columns and no rows.
            List<LocErrorCheckResult> retVal = new List<LocErrorCheckResult>();
            return retVal;
        }

        protected virtual
            IEnumerable<LocErrorCheckResult> PerformCheck(ObjFilter objFilter, DateTime paraTime)
        {
            // Default empty result for the time-only form.
            List<LocErrorCheckResult> retVal = new List<LocErrorCheckResult>();
            return retVal;
        }

        protected virtual
            IEnumerable<LocErrorCheckResult2> PerformCheck(ObjFilter objFilter, float distance, DateTime paraTime)
        {
            // Default empty result for the distance form, used when LocError5Impl does not supply
            // its own.
            List<LocErrorCheckResult2> retVal = new List<LocErrorCheckResult2>();
            return retVal;
        }

        protected virtual
            IEnumerable<LocErrorCheckResult3> PerformCheck(string oid, DateTime paraTime)
        {
            // Default empty result for the single-oid form.
            List<LocErrorCheckResult3> retVal = new List<LocErrorCheckResult3>();
            return retVal;
        }

        /// <summary>
        /// A plain DataTable, not an MDataTable, with four columns and no caption setup.
        /// </summary>
        protected static DataTable createDTLocErrTable3()
        {
            return
                new DataTable("DTAdjInfo")
                {
                    Columns = 
                {
			        { "oid", typeof(string) },
			        { "lcName", typeof(string) },
			        { "relatedBts", typeof(string) },
			        { "relatedBsc", typeof(string) }
                }
                };
        }

        /// <summary>
        /// row["timeStamp"] finds the "timestamp" column because DataTable column lookup falls back
        /// to a case-insensitive match. Traffic must have a value or .Value throws, and both
        /// traffic figures are rounded to four places, so 0.123456 is stored as 0.1235.
        /// </summary>
        protected static void fillResultRow(
            LocErrorCheckResult record, DataTable dt)
        {
            DataRow row = dt.NewRow();
            row["timeStamp"] = record.timestamp;
            row["oid"] = record.oid;
            row["lcName"] = record.lcName;
            row["vendor"] = record.vendor;
            row["district"] = record.district;
            row["relatedMsc"] = record.relatedMsc;
            row["relatedBsc"] = record.relatedBsc;
            row["SwitchCount"] = record.SwitchCount;
            row["TrafficSwitch"] = Math.Round(record.TrafficSwitch, 4);
            row["Traffic"] = Math.Round(record.Traffic.Value, 4);
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Writes the switch-success columns unrounded and no traffic columns, matching
        /// createDTLocErrTable4.
        /// </summary>
        protected static void fillResultRow4(
          LocErrorCheckResult record, DataTable dt)
        {
            DataRow row = dt.NewRow();
            row["timeStamp"] = record.timestamp;
            row["oid"] = record.oid;
            row["lcName"] = record.lcName;
            row["vendor"] = record.vendor;
            row["district"] = record.district;
            row["relatedMsc"] = record.relatedMsc;
            row["relatedBsc"] = record.relatedBsc;
            row["SwitchCount"] = record.SwitchCount;
            row["SwitchSuccessCount"] = record.SwitchSuccessCount;
            row["SwitchSuccessRate"] = record.SwitchSuccessRate;
          
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Column names must match createDTLocErrTable2; the timestamp written here is removed
        /// again by the distance Check.
        /// </summary>
        protected static void fillResultRow(
           LocErrorCheckResult2 record, DataTable dt)
        {
            DataRow row = dt.NewRow();
            row["timestamp"] = record.timeStamp;
            row["oid"] = record.oid;
            row["lcName"] = record.lcName;
            row["siteType"] = record.siteType;
            row["district"] = record.district;
            row["relatedBsc"] = record.relatedBsc;
            row["relatedMsc"] = record.relatedMsc;
            row["tgtOid"] = record.tgtOid;
            row["tgtLcName"] = record.tgtLcName;
            row["tgtSiteType"] = record.tgtSiteType;
            row["tgtDistrict"] = record.tgtDistrict;
            row["tgtRelatedBsc"] = record.tgtRelatedBsc;
            row["tgtRelatedMsc"] = record.tgtRelatedMsc;
            row["distance"] = record.distance;
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Schema for LocError3Impl results; fillResultRow writes exactly these names.
        /// </summary>
        protected static MDataTable createDTLocErrTable()
        {
            return
                new MDataTable { TableName = "DTLocErr",
                    Columns = 
                {
			        { "timestamp", typeof(DateTime) },
			        { "oid", typeof(string) },
			        { "lcName", typeof(string) },
			        { "vendor", typeof(string) },
			        { "district", typeof(string) },
			        { "relatedBsc", typeof(string) },
			        { "relatedMsc", typeof(string) },
			        { "SwitchCount", typeof(double) },
			        { "TrafficSwitch", typeof(double) },
			        { "Traffic", typeof(double) }
                }
                };
        }

        /// <summary>
        /// Same as createDTLocErrTable up to SwitchCount, then success count and rate in place of
        /// the two traffic columns.
        /// </summary>
        protected static MDataTable createDTLocErrTable4()
        {
            return
                new MDataTable
                {
                    TableName = "DTLocErr",
                    Columns = 
                {
			        { "timestamp", typeof(DateTime) },
			        { "oid", typeof(string) },
			        { "lcName", typeof(string) },
			        { "vendor", typeof(string) },
			        { "district", typeof(string) },
			        { "relatedBsc", typeof(string) },
			        { "relatedMsc", typeof(string) },
			        { "SwitchCount", typeof(double) },

			        { "SwitchSuccessCount", typeof(double) },
			        { "SwitchSuccessRate", typeof(double) }
                }
                };
        }

        /// <summary>
        /// Distance layout: the source cell's columns, then the target cell's, then the float
        /// distance between them.
        /// </summary>
        protected static MDataTable createDTLocErrTable2()
        {
            return
                new MDataTable { TableName = "DTNeiDis",
                    Columns = 
                {
			        { "timestamp", typeof(DateTime) },//这个或许用不着,留个位置,主要随便写的
			        { "oid", typeof(string) },
			        { "lcName", typeof(string) },
			        { "siteType", typeof(string) },
			        { "district", typeof(string) },
			        { "relatedBsc", typeof(string) },
			        { "relatedMsc", typeof(string) },
			        { "tgtOid", typeof(string) },
			        { "tgtLcName", typeof(string) },
			        { "tgtSiteType", typeof(string) },
			        { "tgtDistrict", typeof(string) },
			        { "tgtRelatedBsc", typeof(string) },
			        { "tgtRelatedMsc", typeof(string) },
                    { "distance", typeof(float) }
                }
                };
        }

        /// <summary>
        /// Same schema as createDTLocErrTable2; buildResultTable returns this table when no record
        /// was filled.
        /// </summary>
        protected static MDataTable createDTLocErrTable2RE()
        {
            return
                new MDataTable { TableName = "DTNeiDis",
                    Columns = 
                {
			        { "timestamp", typeof(DateTime) },//这个或许用不着,留个位置,主要随便写的
			        { "oid", typeof(string) },
			        { "lcName", typeof(string) },
			        { "siteType", typeof(string) },
			        { "district", typeof(string) },
			        { "relatedBsc", typeof(string) },
			        { "relatedMsc", typeof(string) },
			        { "tgtOid", typeof(string) },
			        { "tgtLcName", typeof(string) },
			        { "tgtSiteType", typeof(string) },
			        { "tgtDistrict", typeof(string) },
			        { "tgtRelatedBsc", typeof(string) },
			        { "tgtRelatedMsc", typeof(string) },
                    { "distance", typeof(float) }
                }
                };
        }

        protected static MDataTable buildResultTable(
            IEnumerable<LocErrorCheckResult> results)
        {

            // Rows are added first and captions are set up once at the end.
            MDataTable tmpDataTable = createDTLocErrTable();
            foreach (LocErrorCheckResult record in results)
            {
                fillResultRow(record, tmpDataTable);
            }
            MDataTable retVal = tmpDataTable;
            retVal.SetupCaptions();
            return retVal;
        }


        protected static MDataTable buildResultTable4(
           IEnumerable<LocErrorCheckResult> results)
        {

            MDataTable tmpDataTable = createDTLocErrTable4();
            foreach (LocErrorCheckResult record in results)
            {
                fillResultRow4(record, tmpDataTable);
            }
            MDataTable retVal = tmpDataTable;
            retVal.SetupCaptions();
            return retVal;
        }

        protected static MDataTable buildResultTable(
            IEnumerable<LocErrorCheckResult2> results)
        {
            // Two empty tables with the same schema are created; the filled one is returned only
            // if it got rows, otherwise the untouched second one, so the caller gets the same
            // columns either way.
            MDataTable tempDataTable = createDTLocErrTable2();
            MDataTable tempDataTable2 = createDTLocErrTable2RE();
            foreach (LocErrorCheckResult2 record in results)
            {
                fillResultRow(record, tempDataTable);
            }
            if (tempDataTable != null && tempDataTable.Rows.Count > 0)
            {
                tempDataTable2 = tempDataTable;
            }
            MDataTable retVal = tempDataTable2;
            retVal.SetupCaptions();
            return retVal;
        }
    }
}
