/*
 * Shared helpers for neighbour-optimization work: vendor checks on VendorID, mapping of adjacency
 * levels to system indicator ids and then to vendor- and service-specific parameter and
 * performance table names, distances in kilometres, temp-table save and drop, and small reader and
 * array utilities. The instance members read the protected VendorID, ServiceType and AdjLevel
 * fields, so these must hold the intended values before GetParaTableName or GetPerfTableName is
 * called. Progress text goes to JobProgressListener. Distance lookups turn failures into -1, while
 * an unknown vendor or missing configuration throws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.Utils.Geography;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 邻区优化基础帮助类
    /// </summary>
    public class NeiOptimizeBaseHelper : IWorkComponent
    {
        /// <summary>
        /// Both start at 0 and are protected, so only this class or a derived class assigns them.
        /// At 0 none of the Is checks is true. Both go to PlatVendorTable to pick table names.
        /// </summary>
        protected int VendorID = 0;
        protected int ServiceType = 0;

        /// <summary>
        /// Each Is check compares VendorID with a different fixed number, so at most one of them is
        /// true at a time.
        /// </summary>
        public bool IsTortavia()
        {
            return this.VendorID == 2;
        }

        public bool IsAtl()
        {
            return this.VendorID == 4;
        }

        public bool IsHw()
        {
            return this.VendorID == 1;
        }

        /// <summary>
        /// 从"/".2.6.13.2中返回"/".2
        /// </summary>
        /// <param name="carrOid"></param>
        /// <returns></returns>
        public static string GetRelatedSectorByCarrOid(string carrOid)
        {
            // Returns everything before the last dot, e.g. "a.b.c" gives "a.b". A non-empty value
            // must contain a dot, because LastIndexOf then returns -1 and Substring(0, -1) throws.
            // A null value throws on Length.
            if (carrOid.Length == 0) return string.Empty;
            return carrOid.Substring(0, carrOid.LastIndexOf("."));
        }

        public static AdjLevelType GetDefaultAdjLevel(int p_vendorId)
        {
            // Default is only the starting value: each handled vendor overwrites it and any other
            // id throws, so this method never returns Default.
            AdjLevelType adjLevel = AdjLevelType.Default;
            switch (p_vendorId)
            {
                case (int)VendorType.HW:
                    adjLevel = AdjLevelType.Carr;
                    break;
                case (int)VendorType.TORTAVIA:
                    adjLevel = AdjLevelType.Carr;
                    break;
                case (int)VendorType.Alcatel:
                    adjLevel = AdjLevelType.Sector;
                    break;
                default:
                    throw new Exception(string.Format("当前厂商Id[{0}]不存在默认的邻区级别", p_vendorId));
            }
            return adjLevel;
        }

        /// <summary>
        /// 获取邻区级别对应的系统指标Id
        /// </summary>
        public static string GetAdjLevelId(AdjLevelType p_adjLevel)
        {
            // With -1 as vendor, a level other than Carr or Sector goes to GetDefaultAdjLevel(-1),
            // which throws unless -1 equals one of the vendor values handled there.
            return GetAdjLevelId(p_adjLevel, -1);
        }

        /// <summary>
        /// 获取邻区级别对应的系统指标Id
        /// </summary>
        public static string GetAdjLevelId(AdjLevelType p_adjLevel, int p_vendorId)
        {
            // Carr and Sector map straight to fixed ids. Any other level is replaced by the
            // vendor's default level, which is always Carr or Sector, so the recursive call
            // returns on its next pass.
            switch (p_adjLevel)
            {
                case AdjLevelType.Carr:
                    return "L00607";
                case AdjLevelType.Sector:
                    return "L00611";
                default:
                    return GetAdjLevelId(GetDefaultAdjLevel(p_vendorId));
            }
        }

        public static string GetAdjCellPriorColName()
        {
            // Only the first configured value is used. A null or empty list throws, so callers
            // never receive a missing column name.
            IList<ModCommCfgData> ls = ModCommCfgData.GetPlatParaAttrDefList("ATLAdjCellPriorField");
            if (ls == null || ls.Count < 1)
            {
                throw new Exception("阿郎邻区优先级字段ATLAdjCellPriorField在ModCommCfgData缺少配置，请联系系统管理员解决！");
            }
            return ls[0].ItemValue;
        }

        /// <summary>
        /// 取得邻区参数表名
        /// </summary>
        protected string GetParaTableName()
        {
            // The level id comes from the AdjLevel field together with VendorID, so a level other
            // than Carr or Sector follows this vendor's default.
            return PlatVendorTable.GetAdjParaTableName(this.VendorID, this.ServiceType, NeiOptimizeBaseHelper.GetAdjLevelId(this.AdjLevel, this.VendorID));
        }

        /// <summary>
        /// 取得邻区参数表名
        /// <param name="p_adjLevel">邻区级别</param>
        /// </summary>
        protected string GetParaTableName(AdjLevelType p_adjLevel)
        {
            // The level is resolved through the one-argument overload, without the vendor id.
            return PlatVendorTable.GetAdjParaTableName(this.VendorID, this.ServiceType, NeiOptimizeBaseHelper.GetAdjLevelId(p_adjLevel));
        }

        /// <summary>
        /// 取得邻区参数表名(指定具体的邻区level)
        /// </summary>
        protected string GetParaTableName(string levelId)
        {
            // A null or empty id falls back to the AdjLevel field.
            if (string.IsNullOrEmpty(levelId))
                return GetParaTableName();
            else
                return PlatVendorTable.GetAdjParaTableName(this.VendorID, this.ServiceType, levelId);
        }

        protected string GetPerfTableName()
        {
            return PlatVendorTable.GetAdjPerfTableName(this.VendorID, this.ServiceType);
        }

        /// <summary>
        /// 获取两扇区或小区之间的距离（单位：Km）
        /// </summary>
        /// <param name="sSector"></param>
        /// <param name="tSector"></param>
        /// <returns></returns>
        protected float GetSectorDistance(CSector sSector, CSector tSector)
        {
            try
            {
                // Null inputs or the same object give 0, and any exception from the lookup gives
                // -1, so callers can tell a failure from a zero distance. The metre result is made
                // positive, divided by 1000 and rounded to two decimals, e.g. 1234.5 m gives 1.23.
                if (sSector == null || tSector == null || sSector == tSector)
                {
                    return 0;
                }
                return (float)Math.Round(Math.Abs(SectorData.GetSectorDistance(sSector, tSector)) / 1000.0, 2);
            }
            catch
            {
                return -1f;
            }
        }

        /// <summary>
        /// 获取两扇区或小区之间的距离（单位：Km）
        /// </summary>
        /// <param name="sOid"></param>
        /// <param name="tOid"></param>
        /// <returns></returns>
        protected float GetSectorDistance(string sOid, string tOid)
        {
            try
            {
                // Equal oid strings return 0 without a lookup. Otherwise, as in the CSector
                // overload, metres become kilometres rounded to two places, and any exception
                // gives -1.
                if (tOid == sOid)
                {
                    return 0;
                }
                return (float)Math.Round(Math.Abs(SectorData.GetSectorDistance(sOid, tOid)) / 1000.0, 2);
            }
            catch
            {
                return -1f;
            }
        }

        /// <summary>
        /// 获取两点之间的距离（单位：Km）
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lng1"></param>
        /// <param name="lat2"></param>
        /// <param name="lng2"></param>
        /// <returns></returns>
        protected float GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            try
            {
                // GeoUtils returns metres. The absolute value is scaled to kilometres with two
                // decimals, and any exception maps to -1.
                return (float)Math.Round(Math.Abs(GeoUtils.GetDistanceMeters(lat1, lng1, lat2, lng2)) / 1000.0, 2);
            }
            catch
            {
                return -1f;
            }
        }

        private string GetBtsOidFromCellOid(string cellOid)
        {
            // A value with no dot returns null instead of throwing; "x.y.z" gives "x.y".
            int idx = cellOid.LastIndexOf(".");
            if (idx < 0)
                return null;
            return cellOid.Substring(0, idx);
        }

        public static List<string> GetColumnsFromDbDataReader(IDataReader reader)
        {
            // A reader without a schema yields an empty list. Otherwise the first field of each
            // schema row is taken as the column name.
            DataTable dt = reader.GetSchemaTable();
            if (dt == null)
            {
                return new List<string>();
            }
            List<string> columns = new List<string>(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                columns.Add(row[0].ToString());
            }
            return columns;
        }

        public static MDataTable CreateTableSchemaFromReader(IDataReader reader)
        {
            MDataTable dtTitle = new MDataTable();
            // A null reader gives a table with no columns. Otherwise each schema row adds a column
            // named by ColumnName, with its type resolved by Type.GetType from the DataType type
            // name.
            if (reader != null)
            {
                DataTable dt = reader.GetSchemaTable();
                foreach (DataRow row in dt.Rows)
                {
                    dtTitle.Columns.Add(row["ColumnName"].ToString(), Type.GetType(row["DataType"].ToString()));
                }
            }
            return dtTitle;
        }

        public static bool IsEntireCity(ObjFilter filter)
        {
            // A null filter, or one without any cell oid, means the whole city is in scope.
            return (filter == null || filter.CellOid == null || filter.CellOid.Length == 0);
        }

        /// <summary>
        /// 删除临时表
        /// </summary>
        /// <param name="tableName"></param>
        public void DropTempTable(string tableName)
        {
            DropTempTable(tableName, this.JobProgressListener);
        }

        /// <summary>
        /// 删除临时表
        /// </summary>
        /// <param name="tableName"></param>
        public static void DropTempTable(string tableName, IJobProgressListener jobListener)
        {
            // Null or blank names are ignored, and any failure is logged and swallowed, so this
            // can run during cleanup without its own try block. The listener is optional.
            if (tableName != null && tableName.Trim() != string.Empty)
            {
                try
                {
                    if (jobListener != null) jobListener.ReportWorkProgress("正在删除临时表... ...");
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tableName);
                }
                catch (Exception exp)
                {
                    LogHandle.Error(exp);
                }
            }
        }

        public string SaveTempTableWithOids(ObjFilter objFilter)
        {
            // The sector lookup sits outside the try, so its exceptions reach the caller. A
            // failure while writing the temp table is logged and turns into an empty string. Only
            // the oid column is written.
            JobProgressListener.ReportWorkProgress("正在收集用户选择的网元OID");
            MDataTable dt = SectorData.FindSectors(objFilter);
            try
            {
                JobProgressListener.ReportWorkProgress("正在将网元集合写入缓存表中");
                return AdoNetHelper.Instance.SaveMiddleTempTable(dt, new string[] { "oid" });
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp);
            }
            return string.Empty;
        }

        public static string[] GetCellOidsFromObjFilter(ObjFilter objFilter)
        {
            // A null table gives an empty array. Otherwise the oid of each row is copied in row
            // order.
            MDataTable table = SectorData.FindSectors(objFilter);
            if (table == null) return new string[] { };
            string[] cellOids = new string[table.Rows.Count];
            int i = 0;
            foreach (DataRow row in table.Rows)
            {
                cellOids[i++] = row["oid"].ToString();
            }
            return cellOids;
        }

        public string SaveTempTableWithOids(string[] cellOids)
        {
            return SaveTempTableWithOids(cellOids, this.JobProgressListener);
        }

        public static string SaveTempTableWithOids(string[] cellOids, IJobProgressListener jobListener)
        {
            // Null or empty input returns null rather than an empty string, and no temp table is
            // written. Errors from the save are not caught here.
            if (cellOids == null || cellOids.Length == 0) return null;
            if (jobListener != null) jobListener.ReportWorkProgress("正在将网元集合写入缓存表中");
            return AdoNetHelper.Instance.SaveMiddleTempTable(cellOids, "oid", "adjquery");
        }

        protected void FillNIDSIDValue(DataRow row, string btsColName, string tgtBtsColName)
        {
            CBts bts;
            // The row must hold SID, NID, tgtSID and tgtNID columns. Source and target are filled
            // independently, and when a BTS lookup returns null that pair is left unchanged.
            bts = CBts.GetById(row[btsColName].ToString());
            if (bts != null)
            {
                row["SID"] = bts.Sid;
                row["NID"] = bts.Nid;
            }
            bts = CBts.GetById(row[tgtBtsColName].ToString());
            if (bts != null)
            {
                row["tgtSID"] = bts.Sid;
                row["tgtNID"] = bts.Nid;
            }
        }

        public static string JoinArray<T>(T[] ar, String ch)
        {
            StringBuilder str = new StringBuilder();
            // The separator is added only once the builder holds text, so leading items that
            // append nothing leave no separator: {"", "a", "b"} gives "a,b". An empty array gives
            // an empty string, and a null array makes Array.ForEach throw.
            Array.ForEach<T>(ar, t =>
            {
                if (str.Length > 0)
                    str.Append(ch);
                str.Append(t);
            });
            return str.ToString();
        }

        public static string JoinArray<T>(T[] ar)
        {
            return JoinArray<T>(ar, ",");
        }

        #region IWorkComponent 成员

        public IJobProgressListener JobProgressListener
        {
            get
            {
                // An assigned listener is used first. Otherwise ServiceLocator is asked on every
                // read, because nothing stores its result.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                this._progressListener = value;
            }
        }

        /// <summary>
        /// Read by the parameterless GetParaTableName, and by the string overload when its id is
        /// blank. It holds the enum's zero value until assigned.
        /// </summary>
        protected AdjLevelType AdjLevel;
        /// <summary>
        /// 小站默认值
        /// </summary>
        protected const int MINNECOUNT_OPEN_FULLSQL = 100;
        public const int MINNECOUNT_FOR_TEMPTABLE = 20;
        private IJobProgressListener _progressListener;

        #endregion
    }
}
