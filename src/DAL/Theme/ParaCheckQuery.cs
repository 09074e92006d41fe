/*
 * Query helpers for parameter checks on external carriers. GetRedExtCarrData selects the external
 * carriers stamped at the given time that no adjacency row refers to by tgt_oid, optionally
 * limited to some BSCs, and fills a captioned table with names looked up for each id.
 * GetExtCarrData builds a select of the requested attribute fields from one parameter table. It
 * joins that table against a temporary table of oids on the column that GetRelatedName picks, then
 * drops the temporary table. CheckPilotTables and CheckExtParaTables are plain holders that bundle
 * result tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 参数检查查询
    /// </summary>
    public class ParaCheckQuery
    {
        public static MDataTable GetRedExtCarrData(string[] bscOids, DateTime timeStamp)
        {
            // Every result column is text except carrId and carrFreq, and each caption is the
            // header shown to users.
            MDataTable dtResult = new MDataTable("DtCheckRedundancyExtCarr");
            dtResult.Columns.Add("defRelatedBsc", typeof(string));
            dtResult.Columns.Add("cityId", typeof(string));
            dtResult.Columns.Add("vendorId", typeof(string));
            dtResult.Columns.Add("oid", typeof(string));

            dtResult.Columns.Add("carrId", typeof(int));
            dtResult.Columns.Add("carrFreq", typeof(int));
            dtResult.Columns.Add("relatedSector", typeof(string));
            dtResult.Columns.Add("relatedBts", typeof(string));
            dtResult.Columns.Add("relatedBSC", typeof(string));
            dtResult.Columns.Add("relatedMSC", typeof(string));
            dtResult.Columns.Add("relatedOMC", typeof(string));

            dtResult.Columns["defRelatedBsc"].Caption = "检查的BSC";
            dtResult.Columns["cityId"].Caption = "外部载频城市";
            dtResult.Columns["vendorId"].Caption = "外部载频厂商";
            dtResult.Columns["oid"].Caption = "外部载频OID";

            dtResult.Columns["carrId"].Caption = "外部载频ID";
            dtResult.Columns["carrFreq"].Caption = "外部载频频点";
            dtResult.Columns["relatedSector"].Caption = "外部载频所属扇区";
            dtResult.Columns["relatedBts"].Caption = "外部载频所属基站";
            dtResult.Columns["relatedBSC"].Caption = "外部载频所属BSC";
            dtResult.Columns["relatedMSC"].Caption = "外部载频所属MSC";
            dtResult.Columns["relatedOMC"].Caption = "外部载频所属OMC";

            //外部载频
            string innerCarrSql = "select def_bsc_oid,oid,carr_id,carr_freq,city_id,vendor_id,related_sector,related_bts,related_bsc,related_msc,related_omc from para_extcarr_c_hw_v6 a where a.time_stamp =" + AdoNetHelper.Instance.GetDateExpression(timeStamp);
            string bscOidList = "";
            if (bscOids != null && bscOids.Length > 0)
            {
                foreach (string oid in bscOids)
                {
                    // Each oid is quoted with its single quotes doubled, and null becomes an empty
                    // quoted value. {"B1","O'K"} gives 'B1','O''K',, and the line below strips the
                    // trailing comma.
                    bscOidList += "\'" + (oid == null ? "" : oid.Replace("'", "''")) + "\',";
                }
                if (bscOidList.EndsWith(",")) bscOidList = bscOidList.Substring(0, bscOidList.Length - 1);
            }

            //当前BSC=defrelatedbsc，且未被邻区作为目标载频引用的外部载频
            if (bscOidList != null && bscOidList != "")
            {
                innerCarrSql += " and a.def_bsc_oid in(" + bscOidList + ")";
                // The adjacency subquery counts rows stamped at or after timeStamp, while the
                // carrier rows must match timeStamp exactly.
                innerCarrSql += "and not exists (select 1 from para_adjcarrsf_1x_c_hw_v6 b  where b.time_stamp >= " + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " and b.related_bsc in(" + bscOidList + ") and a.oid=b.tgt_oid )";
            }
            else
            {
                innerCarrSql += "and not exists (select 1 from para_adjcarrsf_1x_c_hw_v6 b  where b.time_stamp >= " + AdoNetHelper.Instance.GetDateExpression(timeStamp) + " and a.oid=b.tgt_oid )";
            }
            //执行
            IDatabase dcDatabase = ServiceLocator.GetInstance<IDatabase>();
            DataTable dtInner = new DataTable();
            dcDatabase.FillDataTable(dtInner, innerCarrSql);


            foreach (DataRow r in dtInner.Rows)
            {
                // A failure on one row is logged and the loop goes on to the next row, so the
                // result can leave out rows that failed to convert.
                try
                {
                    DataRow newRow = dtResult.NewRow();

                    string srcOid = "";
                    int defCarrVendor = -1, defCarrRelatedCity = -1;

                    // Rows with no oid or no defining BSC are skipped through continue, which runs
                    // inside the try.
                    if (r["oid"] == DBNull.Value || r["def_bsc_oid"] == DBNull.Value)
                    { continue; }
                    if (r["vendor_id"] != DBNull.Value) defCarrVendor = Convert.ToInt32(r["vendor_id"]);
                    if (r["city_id"] != DBNull.Value) defCarrRelatedCity = Convert.ToInt32(r["city_id"]);

                    srcOid = r["oid"].ToString();

                    newRow["defRelatedBsc"] = r["def_bsc_oid"];
                    // -1 marks a missing id. A city id of 0 still gets looked up, but a vendor
                    // needs an id above 0, so vendor_id 0 gives "".
                    newRow["cityId"] = defCarrRelatedCity > -1 ? City.GetById(defCarrRelatedCity).CityName : "";
                    newRow["vendorId"] = defCarrVendor > 0 ? Vendor.GetById(defCarrVendor).LcName : "";
                    newRow["oid"] = srcOid;

                    newRow["carrId"] = r["carr_id"];
                    newRow["carrFreq"] = r["carr_freq"];
                    // A DBNull id or a lookup that returns null both give "", and otherwise the
                    // name comes from a second GetById call.
                    newRow["relatedSector"] = r["related_sector"] != DBNull.Value ? CSector.GetById(r["related_sector"].ToString()) != null ? CSector.GetById(r["related_sector"].ToString()).LcName : "" : "";
                    // DataRow name lookup falls back to a case-insensitive match, so "related_Bts"
                    // finds the selected related_bts column.
                    newRow["relatedBts"] = r["related_Bts"] != DBNull.Value ? CBts.GetById(r["related_Bts"].ToString()) != null ? CBts.GetById(r["related_Bts"].ToString()).LcName : "" : "";
                    newRow["relatedBSC"] = r["related_BSC"] != DBNull.Value ? CBsc.GetById(r["related_BSC"].ToString()) != null ? CBsc.GetById(r["related_BSC"].ToString()).LcName : "" : "";
                    newRow["relatedMSC"] = r["related_MSC"] != DBNull.Value ? CMsc.GetById(r["related_MSC"].ToString()) != null ? CMsc.GetById(r["related_MSC"].ToString()).LcName : "" : "";
                    newRow["relatedOMC"] = r["related_OMC"] != DBNull.Value ? COmc.GetById(r["related_OMC"].ToString()) != null ? COmc.GetById(r["related_OMC"].ToString()).LcName : "" : "";

                    // Only the values are added: Rows.Add builds a new row from ItemArray, and
                    // newRow itself is never attached.
                    dtResult.Rows.Add(newRow.ItemArray);
                }
                catch (Exception ex)
                {
                    LogHandle.Error(ex.Message, ex);
                }
            }
            return dtResult;
        }

        #region 2015-7-8  TORTAVIA  原基于各厂商的外部载频参数表进行更换为统一通过indiparatable的tgt_oid 作为载频OID

        /// <summary>
        /// This overload selects no extra columns and uses RelatedType.None, so the oids are
        /// matched against t1.oid.
        /// </summary>
        public static MDataTable GetExtCarrData(IList<PlatParaAttrDef> paraAttrDefs, string[] oids, DateTime timeStamp)
        {
            return GetExtCarrData(null,paraAttrDefs, oids, timeStamp,RelatedType.None);
        }
        /// <summary>
        /// 获取外部载频的参数数据。指定扇区的整个载频，还是是指定BSC的整个扇区，BSC所连接的所有载频均会被查询
        /// </summary>
        /// <param name="paraAttrDefs"></param>
        /// <param name="oids"></param>
        /// <returns></returns>
        public static MDataTable GetExtCarrData(List<string> columns, IList<PlatParaAttrDef> paraAttrDefs, string[] relatedBscOids, DateTime timeStamp,RelatedType type)
        {
            // Null or empty definitions return null rather than an empty table, so callers must
            // check for null.
            if (paraAttrDefs == null || paraAttrDefs.Count <= 0) return null;
            MDataTable extPara = new MDataTable();

            StringBuilder sql = new StringBuilder();
            sql.Append("select t1.oid,");

            if (columns != null)
            {
                foreach (string p in columns)
                {
                    sql.Append("t1.");
                    sql.Append(p);
                    sql.Append(",");
                }
            }
            foreach (PlatParaAttrDef p in paraAttrDefs)
            {
                // Each field is aliased to its EnName in upper case, which sets the column names
                // of the returned table.
                sql.Append("t1." + p.FieldName + " as " + p.EnName.ToUpper() + ",");
            }
            // The trailing comma left by the loops is removed here; the leading t1.oid keeps the
            // select list from being empty.
            if (sql.ToString().EndsWith(",")) sql.Remove(sql.Length - 1, 1);

            sql.Append(" from ");
            // The table name comes only from the first definition, so every field is read from
            // that one table.
            sql.Append(paraAttrDefs[0].TableName + " t1,");
            string tmpTabName;

            // The oids are written to a temporary table with an oid column, and the name it
            // returns is used both in the join and for cleanup.
            tmpTabName = AdoNetHelper.Instance.SaveMiddleTempTable(relatedBscOids, "oid", "tmpOids");
            sql.Append(tmpTabName + " t2 ");

            sql.Append(" where ");
            sql.Append(" t1.time_stamp = " + AdoNetHelper.Instance.GetDateExpression(timeStamp));
            sql.Append(" and ");
            // For example, RelatedType.Bsc gives t1.related_bsc = t2.oid, which returns every row
            // that belongs to the listed BSCs.
            sql.Append(string.Format("t1.{0} = t2.oid", GetRelatedName(type)));


           AdoNetHelper.Instance.Fill(sql.ToString(), extPara);

            // The temporary table is dropped only if the helper still lists its name.
            if (AdoNetHelper.Instance.tmpTableNames.Contains(tmpTabName))
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTabName);
            }

            return extPara;
        }

        /// <summary>
        /// Maps a relation type to the column to join on; None and any value not listed fall back
        /// to "oid".
        /// </summary>
        private static string GetRelatedName(RelatedType type)
        {
            switch (type)
            {
                case RelatedType.None:
                default:
                    return "oid";
                case RelatedType.Omc:
                    return "related_omc";
                case RelatedType.Msc:
                    return "related_msc";
                case RelatedType.Bsc:
                    return "related_bsc";
                case RelatedType.Bts:
                    return "related_bts";
                case RelatedType.Sector:
                    return "related_sector";
                case RelatedType.TgtOid:
                    return "tgt_oid";
            }
        }
        #endregion
    }
    /// <summary>
    /// 检查导频及信标配置表
    /// </summary>
    public class CheckPilotTables
    {
        /// <summary>
        /// 检查信标配置表
        /// </summary>
        public MDataTable DTCheckPilotBeacon;
        /// <summary>
        /// 检查邻区信息
        /// </summary>
        public MDataTable DTAdj;

    }
    /// <summary>
    /// 检查外部载频数据
    /// </summary>
    public class CheckExtParaTables
    {
        /// <summary>
        /// Holds the external-carrier parameter table used in the check.
        /// </summary>
        public MDataTable DtCheckExtPara;

        /// <summary>
        /// Holds the table of redundant external carriers, in the shape GetRedExtCarrData produces.
        /// </summary>
        public MDataTable DtCheckRedundancyExtCarr;
    }
}
