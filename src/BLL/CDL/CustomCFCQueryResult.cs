/*
 * Runs a CDL query once, in whichever constructor is used, and keeps the returned rows in
 * rawTable. Every other method only reads that table through row filter expressions.
 * GetResultPerHour and GetResult build one summary row per network element in ne_elements. Each
 * row holds the element's total record count, the count and share of records whose CFC the
 * vendor's Criterion marks as normal, and a count and share column for each requested CFC found in
 * the data. GetResultPerHour limits the counts to one time_stamp, while GetResult counts over the
 * whole table. GetChartData builds an hourly series of the share of records carrying a given set
 * of CFCs, across the analysis time range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using RNOP.UIDS.Share;
using RNOP.UIDS.BLL.Share.Utils;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.UIDS.CDMA.DAL.CDL;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    public class CustomCFCQueryResult
    {
        private const String MOD_NAME = "CFCCustomQuery11";
        private IJobProgressListener _progressListener;
        /// <summary>
        /// Returns the listener passed to the constructor, or resolves one from ServiceLocator when
        /// that argument was null. This means progress reporting and the pause/abort checks always
        /// have a listener to call.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        /// <summary>
        /// Comma-joined copy of the requested CFC values, for example {3, 5, 7} becomes "3,5,7". It
        /// is built in every constructor and spliced into "cfc in (...)" filter expressions, so it
        /// must contain only numbers and commas.
        /// </summary>
        private String strCfc = "";
        /// <summary>
        /// Decides per vendor which CFC values count as normal. Both result methods use it to build
        /// the NORMALCOUNT filter.
        /// </summary>
        private Criterion iCrierion = Criterion.Create();

        int city_id;
        int vendor_id;
        /// <summary>
        /// Elements to report on, one output row per entry. GetResultPerHour expects COmc, CBsc or
        /// CBts objects. GetResult also accepts sector objects, or id values it resolves through
        /// GetById.
        /// </summary>
        Object[] ne_elements;
        /// <summary>
        /// Analysis period. Only GetChartData reads it, to pick the first hour and how many hourly
        /// points to produce.
        /// </summary>
        AlysTime alys_time;
        /// <summary>
        /// Same array the caller passed as cfcValues, not a copy. It is used again later to pick
        /// out the normal CFCs.
        /// </summary>
        int[] cfcList;
        IList<ModCommCfgData> ModCommList;

        /// <summary>
        /// Rows returned by CDLCustomQuery.Query. The filters below read its time_stamp, cfc,
        /// omc_oid, init_bsc_oid, init_site_oid and init_sector_oid columns, so the query must
        /// return columns with those names.
        /// </summary>
        MDataTable rawTable;

        /// <summary>
        /// Stores the query context and runs the query at once, so building the object includes the
        /// whole data fetch. This overload passes a single BusinessTypes value. versionId,
        /// serviceTypes, carrFreq and entryTypes only reach the query and are not kept. A null
        /// cfcValues throws at cfcValues.Length before any query runs.
        /// </summary>
        public CustomCFCQueryResult(IJobProgressListener progressListener, int cityId, int vendorId, int versionId, Object[] neElement, AlysTime alysTime, BusinessTypes serviceTypes, int? carrFreq, EntryTypes entryTypes, int[] cfcValues)
        {
            _progressListener = progressListener;

            ne_elements = neElement;
            city_id = cityId;
            vendor_id = vendorId;
            alys_time = alysTime;

            cfcList = cfcValues;
            // Appends a comma after every value except the last. For example {3, 5} gives "3," and
            // then "3,5", and an empty array leaves strCfc as "".
            for (int i = 0; i < cfcValues.Length; i++)
            {
                strCfc += cfcValues[i].ToString();
                if (i < cfcValues.Length - 1)
                {
                    strCfc += ",";
                }
            }
            // The query receives the same CFC array. rawTable may therefore still hold rows with
            // other CFCs; the Filter call in the result methods narrows those again.
            rawTable = CDLCustomQuery.Query(progressListener, cityId, vendorId, versionId, neElement, alysTime, serviceTypes, carrFreq, entryTypes, cfcList);
            
        }

        /// <summary>
        /// Same as the first constructor, except that an array of business types is passed through
        /// to the matching Query overload.
        /// </summary>
        public CustomCFCQueryResult(IJobProgressListener progressListener, int cityId, int vendorId, int versionId, Object[] neElement, AlysTime alysTime, BusinessTypes[] serviceTypes, int? carrFreq, EntryTypes entryTypes, int[] cfcValues)
        {
            _progressListener = progressListener;

            ne_elements = neElement;
            city_id = cityId;
            vendor_id = vendorId;
            alys_time = alysTime;

            cfcList = cfcValues;
            for (int i = 0; i < cfcValues.Length; i++)
            {
                strCfc += cfcValues[i].ToString();
                if (i < cfcValues.Length - 1)
                {
                    strCfc += ",";
                }
            }
            rawTable = CDLCustomQuery.Query(progressListener, cityId, vendorId, versionId, neElement, alysTime, serviceTypes, carrFreq, entryTypes, cfcList);
           
        }

        /// <summary>
        /// Overload with no business-type argument. It passes cfcValues straight to Query, which is
        /// the same array already stored in cfcList.
        /// </summary>
        public CustomCFCQueryResult(IJobProgressListener progressListener, int cityId, int vendorId, int versionId, Object[] neElement, AlysTime alysTime, int? carrFreq, EntryTypes entryTypes, int[] cfcValues)
        {
            _progressListener = progressListener;

            ne_elements = neElement;
            city_id = cityId;
            vendor_id = vendorId;
            alys_time = alysTime;
            cfcList = cfcValues;
            for (int i = 0; i < cfcValues.Length; i++)
            {
                strCfc += cfcValues[i].ToString();
                if (i < cfcValues.Length - 1)
                {
                    strCfc += ",";
                }
            }
            rawTable = CDLCustomQuery.Query(progressListener, cityId, vendorId, versionId, neElement, alysTime, carrFreq, entryTypes, cfcValues);
            
        }

        /// <summary>
        /// Builds one row per element for the single hour timeStamp. Counts use the OMC, BSC or BTS
        /// id column that matches each element's own runtime type. Rates are rounded to four
        /// decimals. Any exception is written to the console and null is returned, so callers must
        /// check for null. An abort request returns the table with only the rows finished so far.
        /// </summary>
        public MDataTable GetResultPerHour(DateTime timeStamp)
        {
            try
            {
                MDataTable resultTable = new MDataTable();
                resultTable.TableName = "DTCustomCFCQuery";
                DataColumn dc = new DataColumn();

                dc = new DataColumn();
                dc.ColumnName = "EQUIPNAME";
                dc.Caption = "设备名";
                dc.DataType = typeof(System.String);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "EQUIPID";
                dc.Caption = "设备ID";
                dc.DataType = typeof(System.String);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "ALLCOUNT";
                dc.Caption = "总次数";
                dc.DataType = typeof(int);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "NORMALCOUNT";
                dc.Caption = "正常次数";
                dc.DataType = typeof(int);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "NORMALRATE";
                dc.Caption = "正常比例";
                dc.DataType = typeof(double);
                resultTable.Columns.Add(dc);

                // The grouping column comes from the first element only, so an empty ne_elements
                // fails here. The resulting IndexOutOfRangeException is caught, and the method
                // returns null.
                string strLevel = "";
                if (ne_elements[0] is COmc) strLevel = "omc_oid";
                else if (ne_elements[0] is CBsc) strLevel = "init_bsc_oid";
                else if (ne_elements[0] is CBts) strLevel = "init_site_oid";
                else strLevel = "";

                // Keeps only rows whose cfc is in the requested list, then groups them by level
                // and CFC through two chained groupings. The rows of cfcTable decide which CFC
                // columns the result gets. A requested CFC that never occurs in rawTable gets no
                // column at all.
                CustomObjects.MDataTable cfcTable = rawTable.Filter("cfc in (" + strCfc + ")").SelectGroupByInto("rawTableCFCSortTemp", strLevel + ",cfc", "", strLevel + ",cfc").SelectGroupByInto("rawTableCFCSort", strLevel + ",cfc", "", "cfc");
                // Adds a count column and a rate column for each CFC row, for example CFC 5 gives
                // "CFC5COUNT" and "CFC5RATE". Later loops rebuild these exact names to fill cells,
                // so both places must format them the same way. The "CFC" indexer finds the "cfc"
                // column because DataRow falls back to a case-insensitive name match. Each CFC
                // value must appear only once in cfcTable, because DataColumnCollection rejects a
                // second column with the same name.
                for (int i = 0; i < cfcTable.Rows.Count; i++)
                {
                    dc = new DataColumn();
                    dc.Caption = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "次数";
                    dc.ColumnName = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "COUNT";
                    dc.DataType = typeof(int);
                    resultTable.Columns.Add(dc);

                    dc = new DataColumn();
                    dc.Caption = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "比例";
                    dc.ColumnName = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "RATE";
                    dc.DataType = typeof(double);
                    resultTable.Columns.Add(dc);
                }

                DataRow drow;
                string normal_cfc_value = "";
                // Collects the requested CFCs that the vendor's criterion calls normal, each
                // followed by a comma. For example, with {3, 5, 7} where 3 and 7 are normal, the
                // result is "3,7,".
                for (int i = 0; i < cfcList.Length; i++)
                {
                    if (iCrierion.IsNormalCFC(vendor_id, Convert.ToInt32(cfcList[i])))
                    {
                        normal_cfc_value += cfcList[i].ToString();
                        normal_cfc_value += ",";
                    }
                }

                // Drops the trailing comma, so "3,7," becomes "3,7". When no requested CFC is
                // normal the string stays empty, and the loops below then write 0 rather than
                // build an empty "cfc in ()" filter.
                if (normal_cfc_value.Trim() != "" && normal_cfc_value.LastIndexOf(',') == normal_cfc_value.Length - 1)
                    normal_cfc_value = normal_cfc_value.Substring(0, normal_cfc_value.LastIndexOf(','));

               
                // The count shown in this message is the number of rows in cfcTable, not the
                // number of rows in rawTable.
                this.JobProgressListener.ReportWorkProgress("获取CFC的指定小时分布情况，共有" + cfcTable.Rows.Count + "条CDL数据，正在进行汇总……");

                for (int i = 0; i < ne_elements.Length; i++)
                {
                    drow = resultTable.NewRow();
                    // Checked before each element is filled. On abort the new row is dropped and
                    // the rows added so far are returned.
                    if (this.JobProgressListener.CheckPauseAndAbort()) return resultTable;

                    if (ne_elements[i] is COmc)
                    {

                        // The OMC id is quoted as text in the filter. The hour is written as
                        // timeStamp.ToString() in the current culture's format, so a match depends
                        // on rawTable's time_stamp values comparing equal to that text.
                        drow["EQUIPNAME"] = ((COmc)ne_elements[i]).LcName;
                        drow["EQUIPID"] = ((COmc)ne_elements[i]).Oid;
                            // ALLCOUNT counts every record of the element in that hour, whatever
                            // its CFC. Every rate below is therefore a share of all records, not
                            // only of the requested ones.
                            drow["ALLCOUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and omc_oid = '" +  ((COmc)ne_elements[i]).Oid + "'").Length;

                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and omc_oid = '" + ((COmc)ne_elements[i]).Oid +
                                                                  "' and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        // Guards against 0/0, which in double arithmetic gives NaN rather than
                        // throwing. Example: 3 normal out of 8 total gives 0.375, and 2 out of 3
                        // rounds to 0.6667.
                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            drow["NORMALRATE"] = Math.Round(Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"])), 4);
                        }

                        // With no records in the hour, every per-CFC count must also be 0, so the
                        // queries are skipped and zeros are written. Otherwise each CFC is counted
                        // separately and divided by ALLCOUNT; for example 2 of 8 gives 0.25.
                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and omc_oid = '" + ((COmc)ne_elements[i]).Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Math.Round(Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"])), 4);
                            }
                        }
                    }
                    else if (ne_elements[i] is CBsc)
                    {

                        // Same steps as the OMC branch, but the element is matched on
                        // init_bsc_oid.
                        drow["EQUIPNAME"] = ((CBsc)ne_elements[i]).LcName;
                        drow["EQUIPID"] = ((CBsc)ne_elements[i]).Oid;
                            drow["ALLCOUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and init_bsc_oid = '" + ((CBsc)ne_elements[i]).Oid + "'").Length;

                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and init_bsc_oid = '" + ((CBsc)ne_elements[i]).Oid +
                                                                  "' and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            drow["NORMALRATE"] = Math.Round(Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"])), 4);
                        }

                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and init_bsc_oid = '" + ((CBsc)ne_elements[i]).Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Math.Round(Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"])), 4);
                            }
                        }
                    }
                    else if (ne_elements[i] is CBts)
                    {
                        // Same steps again, matched on init_site_oid. This method has no sector
                        // branch, so sectors fall through to the empty row below.
                        drow["EQUIPNAME"] = ((CBts)ne_elements[i]).LcName;
                        drow["EQUIPID"] = ((CBts)ne_elements[i]).Oid;
                            drow["ALLCOUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and init_site_oid = '" +  ((CBts)ne_elements[i]).Oid + "'").Length;

                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and init_site_oid = '" +  ((CBts)ne_elements[i]).Oid +
                                                                  "' and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            drow["NORMALRATE"] = Math.Round(Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"])), 4);
                        }

                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("time_stamp = '" + timeStamp.ToString() + "' and init_site_oid = '" +  ((CBts)ne_elements[i]).Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Math.Round(Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"])), 4);
                            }
                        }
                    }
                    else
                    {
                        // Elements of any other type still get a row, with empty name and id and
                        // zero counts and rates. This keeps one output row per entry of
                        // ne_elements.
                        drow["EQUIPNAME"] = "";
                        drow["EQUIPID"] = "";
                        drow["ALLCOUNT"] = 0;
                        drow["NORMALCOUNT"] = 0;
                        drow["NORMALRATE"] = 0d;
                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                            drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                        }
                    }
                    resultTable.Rows.Add(drow);
                }
                return resultTable;
            }
            catch (Exception e)
            {
                // Only the message is kept. The caller receives null and cannot tell a failure
                // from an abort any other way.
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds one row per element with counts over every time_stamp in rawTable. It also
        /// supports sectors and elements given as ids. Unlike the hourly version, rates here are
        /// not rounded. Exceptions are logged to the console and turn into a null return. An abort
        /// request returns the rows finished so far.
        /// </summary>
        public MDataTable GetResult()
        {
            try
            {
                MDataTable resultTable = new MDataTable();
                resultTable.TableName = "DTCustomCFCQuery";
                DataColumn dc = new DataColumn();

                dc = new DataColumn();
                dc.ColumnName = "EQUIPNAME";
                dc.Caption = "设备名";
                dc.DataType = typeof(System.String);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "EQUIPID";
                dc.Caption = "设备ID";
                dc.DataType = typeof(System.String);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "ALLCOUNT";
                dc.Caption = "总次数";
                dc.DataType = typeof(int);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "NORMALCOUNT";
                dc.Caption = "正常次数";
                dc.DataType = typeof(int);
                resultTable.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "NORMALRATE";
                dc.Caption = "正常比例";
                dc.DataType = typeof(double);
                resultTable.Columns.Add(dc);

                string strLevel = "";
                // Object types are checked first, then ids are looked up through GetById in OMC,
                // BSC, BTS and sector order. An id found at OMC level therefore wins over the same
                // id at a lower level. The level chosen from the first element is used for every
                // element, so all entries must belong to that level.
                if (ne_elements[0] is COmc) strLevel = "omc_oid";
                else if (ne_elements[0] is CBsc) strLevel = "init_bsc_oid";
                else if (ne_elements[0] is CBts) strLevel = "init_site_oid";
                else if (ne_elements[0] is CSector) strLevel = "init_sector_oid";
                else if (COmc.GetById(ne_elements[0].ToString()) != null) strLevel = "omc_oid";
                else if (CBsc.GetById(ne_elements[0].ToString()) != null) strLevel = "init_bsc_oid";
                else if (CBts.GetById(ne_elements[0].ToString()) != null) strLevel = "init_site_oid";
                else if (CSector.GetById(ne_elements[0].ToString()) != null) strLevel = "init_sector_oid";
                else strLevel = "";

                CustomObjects.MDataTable cfcTable = rawTable.Filter("cfc in (" + strCfc + ")").SelectGroupByInto("rawTableCFCSortTemp", strLevel + ",cfc", "", strLevel + ",cfc").SelectGroupByInto("rawTableCFCSort", strLevel + ",cfc", "", "cfc");

                for (int i = 0; i < cfcTable.Rows.Count; i++)
                {
                    dc = new DataColumn();
                    dc.Caption = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "次数";
                    dc.ColumnName = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "COUNT";
                    dc.DataType = typeof(int);
                    resultTable.Columns.Add(dc);

                    dc = new DataColumn();
                    dc.Caption = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "比例";
                    dc.ColumnName = "CFC" + cfcTable.Rows[i]["CFC"].ToString() + "RATE";
                    dc.DataType = typeof(double);
                    resultTable.Columns.Add(dc);
                }

                DataRow drow;
                string normal_cfc_value = "";
              
                for (int i = 0; i < cfcList.Length; i++)
                {
                    if (iCrierion.IsNormalCFC(vendor_id, Convert.ToInt32(cfcList[i])))
                    {
                        normal_cfc_value += cfcList[i].ToString();
                        normal_cfc_value += ",";
                    }
                }

                if (normal_cfc_value.Trim() != "" && normal_cfc_value.LastIndexOf(',') == normal_cfc_value.Length - 1)
                    normal_cfc_value = normal_cfc_value.Substring(0, normal_cfc_value.LastIndexOf(','));

               
                this.JobProgressListener.ReportWorkProgress("获取CFC的累加分布情况，共有" + cfcTable.Rows.Count + "条CDL数据，正在进行汇总……");

                for (int i = 0; i < ne_elements.Length; i++)
                {
                    drow = resultTable.NewRow();
                    if (this.JobProgressListener.CheckPauseAndAbort()) return resultTable;

                    // Branches on the level chosen above, not on each element's own type as
                    // GetResultPerHour does. If an element cannot be resolved at that level,
                    // GetById can return null, and the LcName read below then throws and the
                    // method returns null.
                    if (strLevel == "omc_oid")
                    {
                        COmc omc;
                        if (ne_elements[i] is COmc)
                            omc = ne_elements[i] as COmc;
                        else
                            omc = COmc.GetById(ne_elements[i].ToString());

                        drow["EQUIPNAME"] = omc.LcName;
                        drow["EQUIPID"] = omc.Oid;
                            // Counts all records of this OMC across every hour in rawTable,
                            // whatever their CFC.
                            drow["ALLCOUNT"] = rawTable.Select("omc_oid = '" +  omc.Oid + "'").Length;

                        // An empty normal list means no normal CFC was requested, so NORMALCOUNT
                        // is set to 0 without running a query.
                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("omc_oid = '" + omc.Oid + "'" +
                                                                  " and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            // The rate is left unrounded. For example 1 normal out of 3 gives
                            // 0.3333333333333333, whereas the hourly method would store 0.3333.
                            drow["NORMALRATE"] = Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                        }

                        // Per-CFC counts for this OMC across all hours. With ALLCOUNT at 0, zeros
                        // are written without querying. Otherwise each count is divided by
                        // ALLCOUNT.
                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("omc_oid = '" +  omc.Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                            }
                        }
                    }
                    else if (strLevel == "init_bsc_oid")
                    {
                        // A BSC is resolved from the object itself or from its id, then counted on
                        // init_bsc_oid in the same way as the OMC branch.
                        CBsc bsc;
                        if (ne_elements[i] is CBsc)
                            bsc = ne_elements[i] as CBsc;
                        else
                            bsc = CBsc.GetById(ne_elements[i].ToString());

                        drow["EQUIPNAME"] = bsc.LcName;
                        drow["EQUIPID"] = bsc.Oid;
                            drow["ALLCOUNT"] = rawTable.Select("init_bsc_oid = '" +  bsc.Oid + "'").Length;

                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("init_bsc_oid = '" + bsc.Oid + "'" +
                                                                  " and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            drow["NORMALRATE"] = Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                        }

                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("init_bsc_oid = '" + bsc.Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                            }
                        }
                    }
                    else if (strLevel == "init_site_oid")
                    {
                        // A BTS is resolved from the object or from its id, then counted on
                        // init_site_oid.
                        CBts bts;
                        if (ne_elements[i] is CBts)
                            bts = ne_elements[i] as CBts;
                        else
                            bts = CBts.GetById(ne_elements[i].ToString());

                        drow["EQUIPNAME"] = bts.LcName;
                        drow["EQUIPID"] = bts.Oid;
                            drow["ALLCOUNT"] = rawTable.Select("init_site_oid = '" +  bts.Oid + "'").Length;

                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("init_site_oid = '" + bts.Oid + "'" +
                                                                  " and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            drow["NORMALRATE"] = Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                        }

                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("init_site_oid = '" +  bts.Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                            }
                        }
                    }
                    else if (strLevel == "init_sector_oid")
                    {
                        // The sector level exists only in this method. A sector is resolved from
                        // the object or from its id and counted on init_sector_oid.
                        CSector sec;
                        if (ne_elements[i] is CSector)
                            sec = ne_elements[i] as CSector;
                        else
                            sec = CSector.GetById(ne_elements[i].ToString());

                        drow["EQUIPNAME"] = sec.LcName;
                        drow["EQUIPID"] = sec.Oid;
                            drow["ALLCOUNT"] = rawTable.Select("init_sector_oid = '" +  sec.Oid + "'").Length;

                        if (normal_cfc_value.Trim() == "")
                        {
                            drow["NORMALCOUNT"] = 0;
                        }
                        else
                        {
                            drow["NORMALCOUNT"] = rawTable.Select("init_sector_oid = '" + sec.Oid + "'" +
                                                                  " and cfc in (" + normal_cfc_value + ")").Length;
                        }

                        if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                        {
                            drow["NORMALRATE"] = 0d;
                        }
                        else
                        {
                            drow["NORMALRATE"] = Convert.ToDouble(Convert.ToDouble(drow["NORMALCOUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                        }

                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            if (Convert.ToDouble(drow["ALLCOUNT"]) == 0)
                            {
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                            }
                            else
                            {
                                    drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = rawTable.Select("init_sector_oid = '" + sec.Oid + "' and cfc = " + cfcTable.Rows[j]["CFC"].ToString()).Length;
                                drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = Convert.ToDouble(Convert.ToDouble(drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"]) / Convert.ToDouble(drow["ALLCOUNT"]));
                            }
                        }
                    }
                    else
                    {
                        // Reached when the first element matched no level. Name and id are set to
                        // empty text, and the normal and CFC columns are set to zero for every
                        // element.
                        drow["EQUIPNAME"] = "";
                        drow["EQUIPID"] = "";
                        drow["ALLCOUNT"] = "";
                        drow["NORMALCOUNT"] = 0;
                        drow["NORMALRATE"] = 0d;
                        for (int j = 0; j < cfcTable.Rows.Count; j++)
                        {
                            drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "COUNT"] = 0;
                            drow["CFC" + cfcTable.Rows[j]["CFC"].ToString() + "RATE"] = 0d;
                        }
                    }
                    // Rows are added in the same order as ne_elements, so output row i belongs to
                    // input element i, except when an abort cuts the loop short.
                    resultTable.Rows.Add(drow);
                }
                return resultTable;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds an hourly series in which each point is the share of that hour's records whose
        /// cfc is in cfcValues. It uses its own cfcValues argument, not the CFCs given to the
        /// constructor. Errors are logged to the console and return null.
        /// </summary>
        public MDataTable GetChartData(int[] cfcValues)
        {
            try
            {
                // Joins the values with commas in the same way as the constructors, for example
                // {2, 9} becomes "2,9", for use in the "cfc in (...)" filter.
                string strCFC = "";
                for (int i = 0; i < cfcValues.Length; i++)
                {
                    strCFC += cfcValues[i].ToString();
                    if (i < cfcValues.Length - 1)
                        strCFC += ",";
                }

                MDataTable resultTable = new MDataTable("DTCustomCFCChart");
                DataColumn dc1 = new DataColumn("hour", typeof(System.DateTime));
                dc1.Caption = "小时";
                resultTable.Columns.Add(dc1);

                dc1 = new DataColumn("rate", typeof(double));
                dc1.Caption = "比例";
                resultTable.Columns.Add(dc1);

                // Steps one hour at a time from StartDate up to, but not including, EndDate plus
                // 24 hours, so the whole end day is covered. Example: a start at midnight on one
                // day and an end at midnight on the next gives 48 points. An EndDate earlier than
                // StartDate minus 24 hours yields no rows.
                for (int i = 0; (alys_time.StartDate.AddHours(i) < alys_time.EndDate.AddHours(24)); i++)
                {
                    DataRow drow = resultTable.NewRow();
                    
                    // "HOUR" and "RATE" find the lowercase "hour" and "rate" columns through
                    // DataRow's case-insensitive fallback lookup.
                    drow["HOUR"] = alys_time.StartDate.AddHours(i);
                    // Hours with no records get a rate of 0 instead of dividing by zero.
                    if (rawTable.Select("time_stamp = '" + alys_time.StartDate.AddHours(i).ToString() + "'").Length == 0)
                    {
                        drow["RATE"] = 0d;
                    }
                    else
                    {
                        // Matching count divided by the hour's total, rounded to four decimals.
                        // For example 3 of 7 records gives 0.4286. Each hour's match depends on
                        // StartDate.AddHours(i).ToString() comparing equal to the stored
                        // time_stamp.
                        drow["RATE"] = Math.Round(Convert.ToDouble(rawTable.Select("time_stamp = '" + alys_time.StartDate.AddHours(i).ToString() + "' and cfc in (" + strCFC + ")").Length) / Convert.ToDouble(rawTable.Select("time_stamp = '" + alys_time.StartDate.AddHours(i).ToString() + "'").Length), 4);
                    }
                    resultTable.Rows.Add(drow);
                    
                }
                resultTable.SetupCaptions();

                // Writes every cell to the console, tab-separated, one line per hour, before the
                // table is returned.
                for (int i = 0; i < resultTable.Rows.Count; i++)
                {
                    for (int j = 0; j < resultTable.Columns.Count; j++)
                    {
                        Console.Write(resultTable.Rows[i][j].ToString() + "\t");
                    }
                    Console.WriteLine();
                }

                return resultTable;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }
    }
}
