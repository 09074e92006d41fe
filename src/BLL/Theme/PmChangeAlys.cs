/*
 * Runs KPI change analysis over per-object counter rows for an analysis period. Each public method
 * compares one counter against a reference and writes annotations onto the row: the name, the
 * vendor, the reference value, the percent deviation, and an exception flag of "是" or "否". It then
 * copies the row into a table with the same columns, and formats, names and captions that table.
 * GetChangeResultDF and GetChangeResultDM take each object's reference from a query over a
 * reference period and drop objects that have no reference. GetChangeResultJF and
 * GetChangeResultJM use one fixed reference value for every row. DF and JF flag rows by relative
 * deviation against a percent; DM and JM flag rows by absolute difference against a min/max band.
 * Progress is reported every 100 rows. An exception thrown while handling a row is written to the
 * console and the loop goes on to the next row.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// PM突变分析
    /// </summary>
    [ServiceImplementation]
    public class PmChangeAlys : IPmChangeAlys, IWorkComponent
    {
        /// <summary>
        /// Backing field for the progress listener. It stays null until it is first read or set.
        /// </summary>
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // On first read, when nothing has been set, the listener is fetched from the
                // service locator and cached. A value assigned through the setter takes
                // precedence.
                return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>());
            }
            set
            {
                _progressListener = value;
            }
        }

        /// <summary>
        /// Passes straight through to the query layer.
        /// </summary>
        public List<BaseObject> GetComputeModes()
        {
            return PmChangeAlysQuery.GetComputeModes();
        }

        /// <summary>
        /// 获取参考表
        /// </summary>
        private MHashtable GetReferenceTable(ObjFilter objFilter, string counterID, int computeModeID, AlysTime alysTime, string timeType)
        {
            // Hands on the listener so the query can report progress and honour pause or abort.
            return PmChangeAlysQuery.GetReferenceTable(objFilter, counterID, computeModeID, alysTime, timeType, JobProgressListener);
        }

        /// <summary>
        /// Per-object reference variant with relative flagging. The reference comes from
        /// referenceTime, and the flag compares |val-refer|/refer with range, which is given as a
        /// percent.
        /// </summary>
        [JobDescription("KPI指标突变分析")]
        public MDataTable GetChangeResultDF(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float range, AlysTime referenceTime, int computeModeID, AlysTime alysTime, string timeType)
        {
            MHashtable referTable = PmChangeAlysQuery.GetReferenceTable(objFilter, counterID, computeModeID, referenceTime, timeType, JobProgressListener);
            // Converts the percent to a fraction, so 15 becomes 0.15. This matches the ratio
            // computed below.
            range = range / 100;

            // The result rows must contain "oid", counterID, "lcName", "厂商", "referenceValue",
            // "range" and "isException". Writing to a column that does not exist throws, and the
            // catch below then skips that row.
            MDataTable tempTable = PmChangeAlysQuery.GetChangeResult(objFilter, counterID, relationCounterIDs, alysTime, timeType, JobProgressListener);

            // The result table starts with no rows. Each row is filled in the source table first
            // and then copied across.
            MDataTable resultTable = tempTable.Clone();

            int i = 0;
            float j = 0;
            foreach (DataRow dr in tempTable.Rows)
            {
                try
                {
                    string oid = dr["oid"].ToString();

                    // Objects with no reference entry get no output row. The finally block still
                    // runs on continue, so the counter used for progress still advances.
                    if (!((Hashtable)referTable).Contains(oid))
                    {
                        continue;
                    }

                    object referVal = ((Hashtable)referTable)[oid];

                    // Both the current value and the reference go through the same conversion, so
                    // the comparisons below use matching precision.
                    double val = CounterData.ToDouble(dr[counterID], 2);
                    double refer = CounterData.ToDouble(referVal, 2);

                    DataRow newRow = resultTable.NewRow();

                    // The annotations are written onto the source row, then copied across by
                    // column name in the loop below.
                    dr["lcName"] = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetName(oid);

                    Vendor vendor = CityData.GetVendor(RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetVendorId(dr["oid"].ToString()));
                    // If no vendor is found, the vendor column keeps whatever value the query gave
                    // it.
                    if (vendor != null)
                    {
                        dr["厂商"] = vendor.VendorName;
                    }
                    dr["referenceValue"] = refer;
                    // Signed percent change. For example, val 120 against refer 100 gives 20, and
                    // val 80 gives -20. A zero reference gives 0 instead of a division by zero.
                    dr["range"] = refer == 0 ? 0 : Math.Round((val - refer) * 100 / refer, 2);

                    // With val 120, refer 100 and range 0.15, the ratio is 0.2, so the row is
                    // flagged. With a zero reference, the double division gives Infinity, which is
                    // flagged, or NaN when val is also 0, which is not flagged.
                    bool isException = Math.Abs(val - refer) / refer > range;
                    dr["isException"] = isException ? "是" : "否";

                    // Copies field by field because the source row belongs to a different table
                    // and cannot be added to resultTable directly.
                    foreach (DataColumn dc in tempTable.Columns)
                    {
                        newRow[dc.ColumnName] = dr[dc.ColumnName];
                    }

                    resultTable.Rows.Add(newRow);

                    // Runs on rows 0, 100, 200 and so on. The percent uses integer arithmetic
                    // before it is stored in j: row 200 of 800 gives 25.
                    if (i % 100 == 0)
                    {
                        j = i * 100 / tempTable.Rows.Count;
                        JobProgressListener.CheckPauseAndAbort();
                        JobProgressListener.ReportWorkProgress(string.Format("正在分析  {0}%... ...", j.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    i++;
                }

            }

            // All four variants finish the same way, so callers always receive a table named
            // "DTPmChangeResult".
            MDataTable resultTable2 = TablesManager.TableFormat(resultTable);
            resultTable2.TableName = "DTPmChangeResult";
            resultTable2.SetupCaptions();
            return resultTable2;
        }

        /// <summary>
        /// Per-object reference variant with band flagging. A row is flagged when the absolute
        /// difference from its reference falls outside [thresholdMin, thresholdMax].
        /// </summary>
        [JobDescription("KPI指标突变分析")]
        public MDataTable GetChangeResultDM(ObjFilter objFilter, string counterID, string[] relationCounterIDs, AlysTime referenceTime, int computeModeID, float thresholdMin, float thresholdMax, AlysTime alysTime, string timeType)
        {
            MHashtable referTable = PmChangeAlysQuery.GetReferenceTable(objFilter, counterID, computeModeID, referenceTime, timeType, JobProgressListener);
            MDataTable tempTable = PmChangeAlysQuery.GetChangeResult(objFilter, counterID, relationCounterIDs, alysTime, timeType, JobProgressListener);

            MDataTable resultTable = tempTable.Clone();

            int i = 0;
            float j = 0;
            foreach (DataRow dr in tempTable.Rows)
            {
                try
                {
                    string oid = dr["oid"].ToString();

                    if (!((Hashtable)referTable).Contains(oid))
                    {
                        continue;
                    }

                    object referVal = ((Hashtable)referTable)[oid];

                    double val = CounterData.ToDouble(dr[counterID], 2);
                    double refer = CounterData.ToDouble(referVal, 2);
                    // The sign is dropped, so a rise and a fall of the same size are treated
                    // alike.
                    double rval = Math.Abs(val - refer);

                    DataRow newRow = resultTable.NewRow();

                    dr["lcName"] = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetName(oid);

                    Vendor vendor = CityData.GetVendor(RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetVendorId(dr["oid"].ToString()));
                    if (vendor != null)
                    {
                        dr["厂商"] = vendor.VendorName;
                    }
                    dr["referenceValue"] = refer;
                    dr["range"] = refer == 0 ? 0 : Math.Round((val - refer) * 100 / refer, 2);

                    bool isException = false;
                    // With refer 100 and a band of 5 to 20: val 130 gives 30, which is flagged as
                    // too large; val 102 gives 2, which is flagged as too small; val 110 gives 10,
                    // which is not flagged.
                    if (rval < thresholdMin || rval > thresholdMax) isException = true;
                    dr["isException"] = isException ? "是" : "否";

                    foreach (DataColumn dc in tempTable.Columns)
                    {
                        newRow[dc.ColumnName] = dr[dc.ColumnName];
                    }

                    resultTable.Rows.Add(newRow);
                    if (i % 100 == 0)
                    {
                        j = i * 100 / tempTable.Rows.Count;
                        JobProgressListener.CheckPauseAndAbort();
                        JobProgressListener.ReportWorkProgress(string.Format("正在分析  {0}%... ...", j.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    i++;
                }

            }

            MDataTable resultTable2 = TablesManager.TableFormat(resultTable);
            resultTable2.TableName = "DTPmChangeResult";
            resultTable2.SetupCaptions();
            return resultTable2;
        }

        /// <summary>
        /// Fixed-reference variant with relative flagging. Every row is compared with
        /// referenceValue, so no row is skipped for lacking a reference.
        /// </summary>
        [JobDescription("KPI指标突变分析")]
        public MDataTable GetChangeResultJF(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float referenceValue, float range, AlysTime alysTime, string timeType)
        {
            MDataTable tempTable = PmChangeAlysQuery.GetChangeResult(objFilter, counterID, relationCounterIDs, alysTime, timeType, JobProgressListener);
            MDataTable resultTable = tempTable.Clone();
            // Percent to fraction, the same as in GetChangeResultDF.
            range = range / 100;
            int i = 0;
            float j = 0;
            foreach (DataRow dr in tempTable.Rows)
            {
                try
                {
                    string oid = dr["oid"].ToString();
                    double val = CounterData.ToDouble(dr[counterID], 2);

                    DataRow newRow = resultTable.NewRow();

                    dr["lcName"] = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetName(oid);

                    Vendor vendor = CityData.GetVendor(RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetVendorId(dr["oid"].ToString()));
                    if (vendor != null)
                    {
                        dr["厂商"] = vendor.VendorName;
                    }

                    dr["referenceValue"] = referenceValue;
                    // Same signed percent as in the per-object variant, now against the single
                    // referenceValue.
                    dr["range"] = referenceValue == 0 ? 0 : Math.Round((val - referenceValue) * 100 / referenceValue, 2);

                    // A referenceValue of 0 makes this ratio Infinity, or NaN when val is also 0.
                    // Every non-zero value is then flagged.
                    bool isException = Math.Abs(val - referenceValue) / referenceValue > range;
                    dr["isException"] = isException ? "是" : "否";

                    foreach (DataColumn dc in tempTable.Columns)
                    {
                        newRow[dc.ColumnName] = dr[dc.ColumnName];
                    }

                    resultTable.Rows.Add(newRow);

                    if (i % 100 == 0)
                    {
                        j = i * 100 / tempTable.Rows.Count;
                        JobProgressListener.CheckPauseAndAbort();
                        JobProgressListener.ReportWorkProgress(string.Format("正在分析  {0}%... ...", j.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    i++;
                }

            }

            MDataTable resultTable2 = TablesManager.TableFormat(resultTable);
            resultTable2.TableName = "DTPmChangeResult";
            resultTable2.SetupCaptions();
            return resultTable2;
        }

        /// <summary>
        /// Fixed-reference variant with band flagging. The difference is measured from
        /// referenceValue and checked against [thresholdMin, thresholdMax].
        /// </summary>
        [JobDescription("KPI指标突变分析")]
        public MDataTable GetChangeResultJM(ObjFilter objFilter, string counterID, string[] relationCounterIDs, float referenceValue, float thresholdMin, float thresholdMax, AlysTime alysTime, string timeType)
        {
            MDataTable tempTable = PmChangeAlysQuery.GetChangeResult(objFilter, counterID, relationCounterIDs, alysTime, timeType, JobProgressListener);
            MDataTable resultTable = tempTable.Clone();

            int i = 0;
            float j = 0;
            foreach (DataRow dr in tempTable.Rows)
            {
                try
                {
                    string oid = ToString(dr["oid"]);
                    double val = CounterData.ToDouble(dr[counterID], 2);
                    // Absolute distance from the fixed reference. For example, referenceValue 50
                    // and val 42 give 8.
                    double rval = Math.Abs(val - referenceValue);

                    DataRow newRow = resultTable.NewRow();

                    dr["lcName"] = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetName(oid);

                    // Reuses the oid read above rather than reading the column again.
                    Vendor vendor = CityData.GetVendor(RNOP.UIDS.CDMA.DAL.BaseData.SectorData.GetVendorId(oid));
                    if (vendor != null)
                    {
                        dr["厂商"] = vendor.VendorName;
                    }

                    dr["referenceValue"] = referenceValue;
                    dr["range"] = referenceValue == 0 ? 0 : Math.Round((val - referenceValue) * 100 / referenceValue, 2);

                    bool isException = false;
                    if (rval < thresholdMin || rval > thresholdMax) isException = true;
                    dr["isException"] = isException ? "是" : "否";

                    foreach (DataColumn dc in tempTable.Columns)
                    {
                        newRow[dc.ColumnName] = dr[dc.ColumnName];
                    }

                    resultTable.Rows.Add(newRow);

                    if (i % 100 == 0)
                    {
                        j = i * 100 / tempTable.Rows.Count;
                        JobProgressListener.CheckPauseAndAbort();
                        JobProgressListener.ReportWorkProgress(string.Format("正在分析  {0}%... ...", j.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    i++;
                }

            }

            MDataTable resultTable2 = TablesManager.TableFormat(resultTable);
            resultTable2.TableName = "DTPmChangeResult";
            resultTable2.SetupCaptions();
            return resultTable2;
        }

        /// <summary>
        /// Used only to read the oid in GetChangeResultJM.
        /// </summary>
        private static string ToString(object obj)
        {
            return obj.ToString();
        }

    }
}
