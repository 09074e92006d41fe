/*
 * Builds a per-sector forward-interference report from call detail records. Create picks a
 * vendor-specific subclass, whose ForwardInterfereCheck calls GetCdlDataTable to fetch records
 * filtered by cell, carrier and analysis time, tallies them per sector and hands the tallies to
 * TableFormat. GetCdlColumns, run inside each fetch, chooses the counter columns from vendor
 * configuration and refills the static dicCdlRelation map. Subclasses must fetch before they read
 * that map.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using RNOP.UIDS.Utils.Background;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.Theme.ForwardInterfereCheck
{
    internal abstract class ForwardInterfereQuery
    {
        /// <summary>
        /// Maps each configured content key to its column alias. It is shared by all instances and
        /// replaced on every fetch, so it only reflects the vendor queried last.
        /// </summary>
        protected static IDictionary<string, string> dicCdlRelation = new Dictionary<string, string>();

        /// <summary>
        /// Returns null for any vendor id other than 1, 2 or 4, so callers must check the result.
        /// </summary>
        public static ForwardInterfereQuery Create(int vendorId)
        {
            ForwardInterfereQuery obj = null;
            switch (vendorId)
            {
                case 1:
                    obj = new ForwardInterfereHw();
                    break;
                case 2:
                    obj = new ForwardInterfereTortavia();
                    break;
                case 4:
                    obj = new ForwardInterfereAtl();
                    break;
            }
            return obj;
        }

        public abstract MDataTable ForwardInterfereCheck(int cityId, ObjFilter objFilter,
            int? carrFreq, AlysTime alysTime, double ecioChangeThreshold, IBackgroundProcessWrapper bgProcess);

        /// <summary>
        /// Creates the empty eight-column result layout. TableFormat fills it with one row per
        /// sector.
        /// </summary>
        protected static MDataTable GetResultTable()
        {
            MDataTable table = new MDataTable("DTForwardInterfereCheck");

            table.Columns.Add("oid", typeof(string));
            table.Columns.Add("lc_name", typeof(string));
            table.Columns.Add("carr_freq", typeof(int));
            table.Columns.Add("related_bts", typeof(string));
            table.Columns.Add("related_bsc", typeof(string));
            table.Columns.Add("cdl_count", typeof(int));
            table.Columns.Add("interfere_count", typeof(int));
            table.Columns.Add("scale", typeof(double));

            table.SetupCaptions();

            return table;
        }

        /// <summary>
        /// Reads the "ForwardInterfereCheck" configuration rows for the vendor and returns their
        /// distinct aliases as counter ids. It also rebuilds dicCdlRelation keyed by content,
        /// keeping the first alias when a content key repeats. With no configuration it returns no
        /// columns and leaves the map empty.
        /// </summary>
        private static IList<string> GetCdlColumns(int vendorId)
        {
            dicCdlRelation = new Dictionary<string, string>();
            IList<string> cdlColumns = new List<string>();
            IList<CdlCfgAlysData> dataList = CdlCfgAlysData.GetCdlCfgAlysDataList("ForwardInterfereCheck",
                vendorId, null, null, null, null);
            if (dataList == null || dataList.Count == 0) return cdlColumns;
            foreach (CdlCfgAlysData data in dataList)
            {
                if(!cdlColumns.Contains(data.Alias)) cdlColumns.Add(data.Alias);
                if (!dicCdlRelation.ContainsKey(data.Content)) dicCdlRelation.Add(data.Content, data.Alias);
            }
            return cdlColumns;
        }

        /// <summary>
        /// 提取话单：CdlDataTable的格式
        /// 针对不同厂家 提取符合该厂家分析的特定要求的列
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="objFilter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="alysTime"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <returns></returns>
        protected static MDataTable GetCdlDataTable(int cityId, ObjFilter objFilter,
            int? carrFreq, AlysTime alysTime, int vendorId, int versionId, IBackgroundProcessWrapper bgProcess)
        {
            MDataTable cdlTable = null;
            string middleTableName = null;
            try
            {
                // When no cells are selected it returns null rather than an empty table.
                if (objFilter == null || objFilter.CellOid == null || objFilter.CellOid.Length == 0) return cdlTable;

                CdlQueryColumns columns = new CdlQueryColumns(vendorId, versionId);
                columns.AddCommonFields("last_sector_oid", "last_carr_freq");
                columns.AddByCounterIds(GetCdlColumns(vendorId));
                CdlQueryCondition condition = new CdlQueryCondition(vendorId, versionId);
                // A null or zero carrier frequency means no carrier filter is applied.
                if (carrFreq != null && carrFreq != 0)
                {
                    condition.Add("last_carr_freq", ConditionOp.EqualTo, carrFreq);
                }
                condition.AddAlysTime(alysTime);
                // A single cell uses a plain equality condition. Several cells are saved to a
                // temporary table and matched on last_sector_oid, and the finally block drops that
                // table even when the query throws.
                if (objFilter.CellOid.Length == 1)
                {
                    condition.Add("last_sector_oid", ConditionOp.EqualTo, objFilter.CellOid[0]);
                    cdlTable = CdlRecord.Query(cityId, columns, condition);
                }
                else
                {
                    middleTableName = AdoNetHelper.Instance.SaveMiddleTempTable(objFilter.CellOid, "oid", "");
                    cdlTable = CdlRecord.Query(bgProcess, cityId, columns, condition, middleTableName, "last_sector_oid");
                }
            }
            catch (Exception error)
            {
                // Errors are logged and not rethrown, so the caller receives null (or whatever was
                // set before the failure).
                LogHandle.Error(error.Message, error);
            }
            finally
            {
                if (!string.IsNullOrEmpty(middleTableName))
                {
                    AdoNetHelper.Instance.DeleteMiddleTempTable(middleTableName);
                }
            }

            return cdlTable;
        }

        protected static MDataTable TableFormat(IDictionary<string, InterfereSectorInfo> dicSectorInfo)
        {
            MDataTable resultTable = GetResultTable();

            foreach (KeyValuePair<string, InterfereSectorInfo> sectorInfoPair in dicSectorInfo)
            {
                InterfereSectorInfo sectorInfo = sectorInfoPair.Value;
                if (sectorInfo == null) continue;
                // Sectors with no interfering record are left out. In the shown subclass every
                // interfering record also increments cdlCounter, so the divisor below is at least
                // interfereCount.
                if(sectorInfo.interfereCount == 0) continue;
                DataRow newRow = resultTable.NewRow();
                newRow["oid"] = sectorInfoPair.Key;
                newRow["carr_freq"] = sectorInfo.carrFreq;
                newRow["cdl_count"] = sectorInfo.cdlCounter;
                newRow["interfere_count"] = sectorInfo.interfereCount;
                // Gives the interference share as a percentage rounded to 4 decimals, e.g. 3 of 40
                // records gives 7.5.
                newRow["scale"] = Math.Round((double)sectorInfo.interfereCount / (double)sectorInfo.cdlCounter * 100, 4);
                // Name and BTS/BSC columns stay empty when the sector lookup returns null.
                CSector sector = CSector.GetById(sectorInfoPair.Key);
                if (sector != null)
                {
                    newRow["lc_name"] = sector.LcName;
                    newRow["related_bts"] = sector.RelatedBts;
                    newRow["related_bsc"] = sector.RelatedBsc;
                }
                resultTable.Rows.Add(newRow);
            }
            resultTable = TablesManager.TableFormat(resultTable);
            return resultTable;
        }
    }
}
