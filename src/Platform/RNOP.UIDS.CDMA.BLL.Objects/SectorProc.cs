/*
 * Carries a sector's identity, its place in the network hierarchy and its antenna data, filled by
 * copying from a CSector, and loads that sector's data for one day. Oid and LcName live in the
 * base object's key and name, and every query keys on Oid. Config, 1X parameters and 1X hourly
 * performance go through the region analysis queries over a one-day AlysTime. The EV-DO parameter
 * and performance reads select the sector's rows from a single table through DayRows.
 */
using System;
using System.Data;
using RNOP.UIDS.CDMA.DAL.RegionAnalysis;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Objects
{
    /// <summary>
    /// 小区处理对象：由小区实体CSector复制得到的小区属性
    /// </summary>
    public class SectorProc : BaseObject
    {
        /// <summary>
        /// 把小区实体的属性复制到小区处理对象
        /// </summary>
        public static void Clone(CSector sector, SectorProc sectorProc)
        {
            // The copy goes field by field, so a property added to both types must also be added
            // here. Setting Oid stores the value in ObjectKey.
            sectorProc.Oid = sector.Oid;
            sectorProc.LcName = sector.LcName;
            sectorProc.CityId = sector.CityId;
            sectorProc.DistrictId = sector.DistrictId;
            sectorProc.RelatedOmc = sector.RelatedOmc;
            sectorProc.RelatedMsc = sector.RelatedMsc;
            sectorProc.RelatedBsc = sector.RelatedBsc;
            sectorProc.RelatedBts = sector.RelatedBts;
            sectorProc.VendorId = sector.VendorId;
            sectorProc.VersionId = sector.VersionId;
            sectorProc.Lac = sector.Lac;
            sectorProc.Pn = sector.Pn;
            sectorProc.AntHigh = sector.AntHigh;
            sectorProc.AntAzimuth = sector.AntAzimuth;
            sectorProc.RepeaterNum = sector.RepeaterNum;
        }

        /// <summary>小区OID</summary>
        public string Oid
        {
            // With no key set, Oid reads as an empty string rather than null, so the quote
            // escaping in DayRows works on it without a null check.
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
            set { ObjectKey = value; }
        }

        /// <summary>小区中文名</summary>
        public string LcName
        {
            // LcName and ObjectName hold the same value, so setting one changes the other.
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        public int CityId { get; set; }

        public int DistrictId { get; set; }

        public string RelatedOmc { get; set; }

        public string RelatedMsc { get; set; }

        public string RelatedBsc { get; set; }

        public string RelatedBts { get; set; }

        public int VendorId { get; set; }

        public int VersionId { get; set; }

        public string Lac { get; set; }

        public int Pn { get; set; }

        public double AntHigh { get; set; }

        public int AntAzimuth { get; set; }

        public int RepeaterNum { get; set; }

        /// <summary>
        /// 小区当日的配置（小区表），同小区分析的GetCellConfig
        /// </summary>
        public MDataTable GetCellConfig(DateTime timeStamp)
        {
            // Start and end are both the date part of timeStamp, so any time of day selects the
            // same whole day.
            return CellAlysQuery.GetSectorConfig(Oid, new AlysTime(timeStamp.Date, timeStamp.Date));
        }

        /// <summary>
        /// 小区当日的1X参数（厂家的扇区参数表），按参数分组一组一表，同小区分析的GetCellPara
        /// </summary>
        public DataSet GetCellPara(DateTime timeStamp)
        {
            return CellAlysQuery.GetSectorPara(Oid, new AlysTime(timeStamp.Date, timeStamp.Date));
        }

        /// <summary>
        /// 小区当日的EV-DO参数：厂家扇区参数表对应的DO表（表名中的_1x_为_do_）中小区的行
        /// </summary>
        public DataSet GetCellParaDO(DateTime timeStamp)
        {
            // The table name depends on this sector's vendor and version, so VendorId and
            // VersionId must be set, for example by Clone, before this call.
            VendorTableInfo vendor = VendorTableInfo.Get(VendorId, VersionId);
            DataSet result = new DataSet();
            // The 1X table name with _1x_ replaced by _do_ gives the DO table, e.g. xx_1x_cell
            // becomes xx_do_cell. A name without _1x_ is used unchanged, and the DataSet holds
            // this single table.
            result.Tables.Add(DayRows(vendor.ParaCellTableName.Replace("_1x_", "_do_"), "time_stamp", timeStamp));
            return result;
        }

        /// <summary>
        /// 小区当日各小时的1X性能（mod_common_cfgdata CellCounterTrend的指标），同小区分析的CellCounterTrend
        /// </summary>
        public MDataTable GetCellPerformance(DateTime timeStamp)
        {
            return CellAlysQuery.CellCounterTrend(Oid, new AlysTime(timeStamp.Date, timeStamp.Date));
        }

        /// <summary>
        /// 小区当日各小时的EV-DO性能（扇区DO小时表perf_sector_do_c_3）
        /// </summary>
        public MDataTable GetCellPerformanceDO(DateTime timeStamp)
        {
            // The DO hourly table is filtered on start_time rather than time_stamp.
            return DayRows("perf_sector_do_c_3", "start_time", timeStamp);
        }

        private MDataTable DayRows(string table, string timeField, DateTime timeStamp)
        {
            MDataTable rows = new MDataTable(table);
            // The OID is quoted with any single quotes doubled. The day condition comes from
            // AlysTime, with the same field passed as both arguments and no hour condition.
            AdoNetHelper.Instance.Fill("select * from " + table + " where oid='" + Oid.Replace("'", "''") + "' and "
                + new AlysTime(timeStamp.Date, timeStamp.Date).GetTimeWhereWithoutHour(timeField, timeField), rows);
            // Rows are passed through TablesManager before returning, so callers get the formatted
            // table instead of the raw one.
            return TablesManager.TableFormat(rows);
        }
    }
}
