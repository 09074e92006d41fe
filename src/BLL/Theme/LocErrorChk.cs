/*
 * Serves the location-error checks for a filtered set of sectors, each returning an MDataTable.
 * Checks 3, 4 and 5 hand off to LocErrorCheckBase.Check by an implementation name, and only check
 * 3 passes its result through TablesManager.TableFormat. Check 6 builds its own SQL: it saves the
 * filter's sectors into a temporary table, joins the city vendor's adjacency parameter table with
 * it and with necur_sector_c twice, copies the rows into a fixed-column table, and drops the
 * temporary table at the end. The helpers look up parameter table names by vendor through
 * PlatVendorTable.
 */
using System;
using System.Text;
using RNOP.UIDS.DAL.Share.BaseData;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share;

using RNOP.UIDS.CDMA.BLL.Theme.LocErrorCheck;

namespace RNOP.UIDS.CDMA.BLL.Theme {
    [ServiceImplementation]
    public class LocErrorChk : ILocErrorChk {
        /// <summary>
        /// Each call returns a new instance; the class holds no fields, so instances are
        /// interchangeable.
        /// </summary>
        public static ILocErrorChk Create() {
            return new LocErrorChk();
        }

        #region ILocErrorChk 成员

        /// <summary>
        /// 定位类错误1：1-Best-Server方向角大于120度且小于240度
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="paraTime"></param>
        /// <returns></returns>
        public MDataTable GetLocError1Table(ObjFilter objFilter, DateTime paraTime) {
            MDataTable resultTable = new MDataTable();
            return resultTable;

        }

        /// <summary>
        /// 定位类错误2：1-Best-Server与2-Best-Server方向角差值小于90度且接近180度
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="paraTime"></param>
        /// <returns></returns>
        public MDataTable GetLocError2Table(ObjFilter objFilter, DateTime paraTime) {
            MDataTable resultTable = new MDataTable();
            return resultTable;
        }

        /// <summary>
        /// 定位类错误3：服务小区为2-Best-Server
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable GetLocError3Table(ObjFilter objFilter, AlysTime alysTime) {
            // The check to run is chosen by the implementation name string, and its result is
            // formatted before return, unlike checks 4 and 5.
            MDataTable resultTable = LocErrorCheckBase.Check("LocError3Impl", objFilter, alysTime);
            return TablesManager.TableFormat(resultTable);
        }

        /// <summary>
        /// 定位类错误4：1-Best-Server方向角已知且与当前小区Azi角度大于0
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable GetLocError4Table(ObjFilter objFilter, AlysTime alysTime) {

            // Returned exactly as the check produced it, without TableFormat.
            MDataTable resultTable = LocErrorCheckBase.Check("LocError4Impl", objFilter, alysTime);
            return resultTable;
        }

        /// <summary>
        /// 定位类错误5：距离大于Distance
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="distance"></param>
        /// <param name="paraTime"></param>
        /// <returns></returns>
        public MDataTable GetLocError5Table(ObjFilter objFilter, float distance, DateTime paraTime) {
            // This overload of Check takes the distance threshold and a single time instead of an
            // AlysTime range.
            MDataTable resultTable = LocErrorCheckBase.Check("LocError5Impl", objFilter, distance, paraTime); ;
            return resultTable;
        }

        public MDataTable GetAdjInfoTable(string oid, DateTime paraTime) {
            MDataTable resultTable = null;
            return resultTable;
        }

        /// <summary>
        /// 获取参数表名
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        private string GetParaTableName(int vendorId, string levelId) {
            // Throws when the lookup gives a null or empty name, so callers never go on with a
            // blank table name.
            string tableName = PlatVendorTable.GetParaTableName(vendorId, null, levelId, 0);
            if (string.IsNullOrEmpty(tableName)) {
                throw new Exception("未能获取到邻区参数表名");
            }
            return tableName;
        }

        /// <summary>
        /// 获取邻区参数表名
        /// </summary>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        protected string GetAdjCarrParaTableName(int vendorId) {
            // Unlike GetParaTableName, the name is passed back without an emptiness check.
            return PlatVendorTable.GetAdjParaTableName(vendorId);
        }

        /// <summary>
        /// 定位类错误6：服务小区从属与邻小区不同的场区
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="paraTime"></param>
        /// <returns></returns>
        public MDataTable GetLocError6Table(ObjFilter objFilter, DateTime paraTime) {
            MDataTable table = new MDataTable();
            table.TableName = "LocError6Table";
            // Rows are filled by position from the reader below, so this column order must match
            // the 15 fields of the select list; the column names play no part in the copy.
            table.Columns.Add("time_stamp", typeof(DateTime));
            table.Columns.Add("oid", typeof(string));
            table.Columns.Add("related_sector", typeof(string));
            table.Columns.Add("lac", typeof(string));
            table.Columns.Add("district_id", typeof(string));
            table.Columns.Add("related_Bts", typeof(string));
            table.Columns.Add("related_Bsc", typeof(string));
            table.Columns.Add("related_Msc", typeof(string));
            table.Columns.Add("tgtOid", typeof(string));
            table.Columns.Add("tgt_related_sector", typeof(string));
            table.Columns.Add("tgtLac", typeof(string));
            table.Columns.Add("tgt_District_id", typeof(string));
            table.Columns.Add("tgt_Related_Bts", typeof(string));
            table.Columns.Add("tgt_Related_Bsc", typeof(string));
            table.Columns.Add("tgt_Related_Msc", typeof(string));
            //获取参数类型表表名
            StringBuilder strSql = new StringBuilder(300);

            // Only the first vendor listed for the filter's first city is used to choose the
            // adjacency parameter table.
            int cdmaVendorId = RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList((int)objFilter.CityID[0])[0].VendorId;
            string tableName = GetAdjCarrParaTableName(cdmaVendorId);
            MDataTable dtTemp1 = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(objFilter);
            //创建临时表
            string tmpTab1 = AdoNetHelper.Instance.SaveMiddleTempTable(dtTemp1, new string[] { "oid" });
            tableName = tableName + " a," + tmpTab1 + " b, necur_sector_c c, necur_sector_c d";
            // Keeps adjacency pairs whose source sector is in the filter, whose two sectors belong
            // to different BTSs, and whose source and target sectors, looked up as c and d, have
            // different LAC values.
            strSql.Append(" where (a.related_sector = b.oid) and a.related_sector = c.oid and a.related_bts <> a.tgt_related_bts and a.tgt_related_sector = d.oid and c.lac <> d.lac");
            // The city condition is added only when the filter carries a city id.
            if (objFilter.CityID != null && objFilter.CityID.Length > 0) {
                strSql.Append(" and a.city_id=");
                strSql.Append(objFilter.CityID[0]);
            }

            strSql.Append(" and a.time_stamp=");
            // Matches one exact time stamp through the helper's database-specific date expression.
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(paraTime));
            System.Text.StringBuilder strSqlDetail = new StringBuilder(500);
            strSqlDetail.Append("select a.time_stamp, a.related_sector,c.lc_name, c.LAC,a.district_id,a.related_bts,a.related_bsc,a.related_msc, a.tgt_related_sector, d.lc_name as tgtlcName, d.lac,a.tgt_district_id, a.tgt_related_bts, a.tgt_related_bsc, a.tgt_related_msc from ");
            strSqlDetail.Append(tableName);
            // strSql begins with " where", so appending it straight after the table list forms the
            // FROM ... WHERE clause.
            strSqlDetail.Append(strSql);
            strSqlDetail.Append(" order by a.related_sector");
            string strSQL = strSqlDetail.ToString();

            using (System.Data.Common.DbDataReader reader = AdoNetHelper.Instance.GetDataReader(strSQL)) {
                while (reader.Read()) {
                    DataRow row = table.NewRow();
                    int count = reader.FieldCount;
                    // The loop uses the reader's field count, so the query must not return more
                    // fields than the table has columns, or the row indexer throws.
                    for (int i = 0; i < count; i++) {
                        row[i] = reader[i];
                    }
                    table.Rows.Add(row);
                }
            }
            // The table is replaced by its formatted copy before captions are set on it.
            table = TablesManager.TableFormat(table);
            table.SetupCaptions();

            // The table is dropped only after the reader is disposed, because the query joins
            // against it.
            AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTab1);

            return table;
        }
        #endregion
    }
}
