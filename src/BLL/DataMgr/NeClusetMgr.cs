/*
 * Manages cluster rows in MOD_NECLUSTE_INFO and their sector links in MOD_NECLUSTE_RELATION. It
 * builds SQL text by hand and runs it through one shared NeClusetMgrDAL instance. The read methods
 * map each returned row onto NeCluset or NeClusetRelation objects, using lenient helpers that turn
 * unreadable numbers into 0 and unreadable dates into DateTime.MinValue. AddNeCluset gives a
 * cluster whose ClusteID is -1 a new id of max(CLUSTE_ID)+1; any other id goes down the update
 * path instead. AddRelation and DeleteRelation both change the relation table first and then call
 * UpdateNum, which recounts distinct BTS and sector ids and writes BTS_NUM and SECTOR_NUM back to
 * the cluster row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CDMA.Model.DataMgr;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.DataMgr;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    /// <summary>
    /// 功能描述：网元簇管理业务类
    /// </summary>
    /// 
    [ServiceImplementation]
    public class NeClusetMgr : INeClusetMgr, IWorkComponent
    {
        /// <summary>
        /// 网元簇DAL
        /// </summary>
        private NeClusetMgrDAL dal = new NeClusetMgrDAL();

        /// <summary>
        /// Holds the progress listener and stays null until the JobProgressListener getter first
        /// runs or a caller assigns a value.
        /// </summary>
        private IJobProgressListener _progressListener;
        /// <summary>
        /// The getter asks ServiceLocator for a listener on the first read and caches the result,
        /// so a value set before that first read is kept and no lookup happens.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { this._progressListener = value; }
        }

        /// <summary>
        /// 获取网元簇列表方法
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        [JobDescription("获取网元簇列表")]
        public  List<NeCluset> GetNeClusetList(int[] cityId)
        {
            // With an empty cityId array no WHERE clause is added, so every cluster is read. A
            // non-empty array such as {10, 20} produces "where city_id in(10,20)".
            StringBuilder sb = new StringBuilder();
            sb.Append(" select cluste_id,province_id,province_name,city_id,city_name,DISTRICT_ID,DISTRICT_NAME,");
            sb.Append("  time_stamp,cluste_name,alias_name,cluste_type,area_type1, ");
            sb.Append("  area_type2,area_type3,area_desc,bts_num,sector_num,");
            sb.Append("    responsible,remark from mod_necluste_info ");
            if (cityId.Length > 0)
            {
                sb.Append(" where city_id in(");

                // Each id is appended with a trailing comma, and the last comma is stripped before
                // the list is closed.
                foreach (int s in cityId)
                {
                    sb.Append(s.ToString()).Append(",");
                }
                // Because the array has at least one element at this point, the builder ends with
                // a comma and this step removes exactly that final separator.
                if (sb.ToString().EndsWith(","))
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                sb.Append(")");

            }
            // Passes this component's listener to the shared DAL before the query runs, because
            // the DAL instance is reused by every method here.
            dal.JobProgressListener = this.JobProgressListener;
            MDataTable dt = dal.ExecuteDataTable(sb.ToString());
            // A failed query and a query that finds no rows both return null rather than an empty
            // list, so callers must check for null.
            if (dt != null && dt.Rows.Count > 0)
            {
                List<NeCluset> list = new List<NeCluset>();
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    NeCluset nc = new NeCluset();
                    nc.AliasName = r["alias_name"].ToString();
                    nc.AreaDesc = r["area_desc"].ToString();
                    nc.AreaType1 = r["area_type1"].ToString();
                    nc.AreaType2 = r["area_type2"].ToString();
                    nc.AreaType3 = r["area_type3"].ToString();
                    // Numeric columns go through StrToInt, so a DBNull value (which turns into
                    // empty text) or a non-numeric value becomes 0 instead of throwing.
                    nc.BtsNum =StrToInt(r["bts_num"].ToString());
                    nc.CityID = StrToInt(r["city_id"].ToString());
                    nc.CityName = r["city_name"].ToString();
                    nc.CluetName = r["cluste_name"].ToString();
                    nc.ClusetType = r["cluste_type"].ToString();
                    nc.ClusteID = StrToInt(r["cluste_id"].ToString());
                    nc.DistrictID = StrToInt(r["DISTRICT_ID"].ToString());
                    nc.DistrictName = r["DISTRICT_NAME"].ToString();
                    nc.ProvinceID = StrToInt(r["province_id"].ToString());
                    nc.ProvinceName = r["province_name"].ToString();
                    nc.Remark = r["remark"].ToString();
                    nc.Responsible = r["responsible"].ToString();
                    nc.SectorNum =StrToInt( r["sector_num"].ToString());
                    // StrToDate turns an empty or unparsable timestamp into DateTime.MinValue.
                    nc.Timestamp = StrToDate(r["time_stamp"].ToString());

                    list.Add(nc);
                }
                return list;
            }
            return null;
        }


        /// <summary>
        ///根据网元簇编号获得网元簇关联扇区列表
        /// </summary>
        /// <param name="neClusetId">有可能为null,表明没有对neClusetId作过滤 </param>
        /// <returns></returns>
        [JobDescription("获取网元簇关联扇区列表")]
        public List<NeClusetRelation> GetNeList(int? neClusetId)
        {
            // A null neClusetId and -1 both mean no filter, so every relation row is read. A value
            // of 7 adds "where cluste_id=7".
            StringBuilder sb = new StringBuilder();
            sb.Append(" select cluste_id, sector_oid, sector_lcname, bts_oid, bts_lcname, time_stamp  from mod_necluste_relation ");
            if (neClusetId!=null &&neClusetId!=-1)
                sb.Append(" where cluste_id=").Append(neClusetId.ToString());

            dal.JobProgressListener = this.JobProgressListener;
            MDataTable dt = dal.ExecuteDataTable(sb.ToString());
            // This list is returned only when rows exist. With no rows or a failed query the
            // method returns null, the same as GetNeClusetList.
            List<NeClusetRelation> list = new List<NeClusetRelation>();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    NeClusetRelation nr = new NeClusetRelation();
                    nr.BtsLcName = r["bts_lcname"].ToString();
                    nr.BtsOid = r["bts_oid"].ToString();
                    nr.ClusteID = StrToInt(r["cluste_id"].ToString());
                    nr.SectorLcName = r["sector_lcname"].ToString();
                    nr.SectorOid = r["sector_oid"].ToString();
                    nr.Timestamp = StrToDate(r["time_stamp"].ToString());

                    list.Add(nr);
                }
                return list;
            }
            return null;
        }


        /// <summary>
        ///新增网元簇
        /// </summary>
        /// <param name="neCluset"></param>
        /// <returns></returns>
        [JobDescription("新增网元簇")]
        public ActionResult AddNeCluset(NeCluset neCluset)
        {
            // A ClusteID of -1 marks a new cluster that still needs an id. Any other id is passed
            // to UpdateNeCluset, which issues an UPDATE for that id and no INSERT.
            if (neCluset == null)
            {
                return new ActionResult(false, false, "参数为null");
            }
            else
            {
                if (neCluset.ClusteID == -1)//处理新建 
                {
                    // GetMaxIndexID returns -1 when the max query gives no table or no rows.
                    // Otherwise it returns the next id: 0 for an empty table, or max+1.
                    int maxId = GetMaxIndexID();
                    if (maxId == -1)
                    {
                        return new ActionResult(false, false, "未取到ClusteID值");
                    }
                    else
                    {
                        // The new id is written back into the caller's object before the INSERT is
                        // built, so both the SQL and the returned ActionResult carry it.
                        neCluset.ClusteID = maxId;
                        string sql = GetAddNeClusetSql(neCluset);
                        bool result = dal.RunSql(sql);
                        if (result)
                        {
                            return new ActionResult(true, false, "新增网元簇成功", neCluset);
                        }
                        else
                        {
                            return new ActionResult(false, false, "新增网元簇失败", neCluset);
                        }
                    }
                }
                else //处理复制
                {
                    return UpdateNeCluset(neCluset);
                }
            }
        }


        /// <summary>
        /// 更新网元簇
        /// </summary>
        /// <param name="neCluset"></param>
        /// <returns></returns>
        [JobDescription("更新网元簇")]
        public ActionResult UpdateNeCluset(NeCluset neCluset)
        {
            if (neCluset == null)
            {
                return new ActionResult(false, false, "参数为null");
            }
            else
            {
                // The statement overwrites every column of the row whose CLUSTE_ID matches. Every
                // string property must be non-null, because each one is trimmed while the SQL is
                // built.
                string sql = GetUpdateNeClusetSql(neCluset);
                bool result = dal.RunSql(sql);
                if (result)
                {
                    return new ActionResult(true, false, "更新网元簇成功", neCluset);
                }
                else
                {
                    return new ActionResult(false, false, "更新网元簇失败", neCluset);
                }
            }
        }

        /// <summary>
        ///删除网元簇
        /// </summary>
        /// <param name="clusetId"></param>
        /// <returns></returns>
        [JobDescription("删除网元簇")]
        public ActionResult DeleteNeCluset(int clusetId)
        {
            // Only the MOD_NECLUSTE_INFO row is deleted by this statement. Relation rows with the
            // same id in MOD_NECLUSTE_RELATION are left as they are.
            string sql = string.Format(" delete from  MOD_NECLUSTE_INFO where cluste_id={0} ", clusetId.ToString());
            bool result = dal.RunSql(sql);
            if (result)
            {
                // Both outcomes carry the id and the same message text, so only the first flag
                // tells success from failure.
                return new ActionResult(true, false, "删除网元簇", clusetId);
            }
            else
            {
                return new ActionResult(false, false, "删除网元簇", clusetId);
            }
        }
        /// <summary>
        /// 新增网元簇关联扇区 并自动更新需簇基站数和簇扇区数
        /// </summary>
        /// <param name="neClusetRelation"></param>
        /// <returns></returns>
        [JobDescription("新增网元簇关联扇区")]
        public ActionResult AddRelation(NeClusetRelation neClusetRelation)
        {
            if (neClusetRelation == null)
            {
                return new ActionResult(false, false, "参数为null");
            }
            else
            {
                // isExistRelation looks up the sector id across all clusters, not just the target
                // cluster. A sector already linked to any cluster is rejected with "重复添加", and a
                // failed lookup (-1) stops the add.
                int flag = isExistRelation(neClusetRelation);
                if (flag == 1)
                {
                    return new ActionResult(false, false, "重复添加");

                }
                else if (flag == -1)
                {
                    return new ActionResult(false, false, "检查是否添加重复失败");

                }
                else
                {
                    // The insert runs before UpdateNum so that the recount includes the new row.
                    // If the recount fails, the relation row stays inserted while the result
                    // reports failure.
                    string sql = GetAddRelationSql(neClusetRelation);
                    bool result = dal.RunSql(sql);
                    if (result)
                    {
                        bool flag2 = UpdateNum(neClusetRelation.ClusteID);
                        if (flag2)
                        {
                            return new ActionResult(true, false, "新增网元簇关联扇区成功", neClusetRelation);
                        }
                        else
                        {
                            return new ActionResult(false, false, "新增网元簇关联扇区失败,更新数量失败", neClusetRelation);
                        }

                    }
                    else
                    {
                        return new ActionResult(false, false, "新增网元簇关联扇区失败", neClusetRelation);
                    }
                }
            }
        }
        /// <summary>
        ///删除网元簇关联扇区 并自动更新需簇基站数和簇扇区数
        /// </summary>
        /// <param name="clusteId"></param>
        /// <param name="sectorOid"></param>
        /// <returns></returns>
        [JobDescription("删除网元簇关联扇区")]
        public ActionResult DeleteRelation(int clusteId, string sectorOid)
        {
            // sectorOid is trimmed and passed through EscapeSql before it goes into the quoted
            // literal. It must not be null, because Trim is called on it.
            string sql = string.Format(" delete from MOD_NECLUSTE_RELATION where SECTOR_OID='{0}' and CLUSTE_ID={1}", EscapeSql(sectorOid.Trim()), clusteId.ToString());
            bool result = dal.RunSql(sql);
            if (result)
            {
                // Counts are recomputed after the delete. If this step fails, the relation is
                // already removed but the stored counts may be stale, and the result reports
                // failure.
                bool flag = UpdateNum(clusteId);
                if (flag)
                {
                    return new ActionResult(true, false, "删除网元簇关联扇区成功", sectorOid);
                }
                else
                {
                    return new ActionResult(false, false, "删除网元簇关联扇区失败,更新数量失败", sectorOid);
                }
            }
            else
            {
                return new ActionResult(false, false, "删除网元簇关联扇区失败", sectorOid);
            }
        }

        /// <summary>
        /// Unlike the other readers, this one returns an empty list rather than null when nothing
        /// matches or the query fails. It also uses the DAL without first assigning the progress
        /// listener.
        /// </summary>
        public List<string> GetOidByCluste(int clusteId)
        {
            string sql = string.Format(" select SECTOR_OID from MOD_NECLUSTE_RELATION where cluste_id={0} ", clusteId.ToString());
            MDataTable dt = dal.ExecuteDataTable(sql);
            List<string> list = new List<string>();
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    // Sector ids are trimmed, which matches the trimmed values that
                    // GetAddRelationSql writes.
                    list.Add(r["SECTOR_OID"].ToString().Trim());
                }
            }
            return list;

        }
        public ActionResult AddClusteAndRelation(NeCluset neCluset, List<NeClusetRelation> neClusetRelationList)
        {
            return null;
        }


        #region 私有方法

        /// <summary>
        /// Any parse failure, including empty text from DBNull, returns 0, so callers cannot tell a
        /// stored 0 from a missing or bad value.
        /// </summary>
        private int StrToInt(string s)
        {
            try
            {
                return int.Parse(s.Trim());
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Any unparsable or empty text returns DateTime.MinValue, which callers receive as the
        /// timestamp.
        /// </summary>
        private DateTime StrToDate(string s)
        {
            try
            {
                return DateTime.Parse(s.Trim());
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. A null passes through unchanged.
        /// </summary>
        private string EscapeSql(string s)
        {
            return s == null ? s : s.Replace("'", "''");
        }

        /// <summary>
        /// Builds the column list and the value list in two builders kept in the same order, then
        /// joins them. A new column must be appended to both at matching positions. Text values are
        /// trimmed, escaped and quoted, numbers are written bare, and the timestamp is rendered by
        /// AdoNetHelper.GetDateExpression.
        /// </summary>
        private string GetAddNeClusetSql(NeCluset neCluset)
        {
            StringBuilder strOne = new StringBuilder();
            StringBuilder strTwo = new StringBuilder();
            strOne.Append(" insert into MOD_NECLUSTE_INFO(");
            // The value builder begins with the ")" that closes the column list, so joining the
            // two gives "insert into ...(cols) values(vals)".
            strTwo.Append(") values(");

            strOne.Append(" CLUSTE_ID,");
            strTwo.AppendFormat("{0},", neCluset.ClusteID.ToString());
            strOne.Append(" PROVINCE_ID ,");
            strTwo.AppendFormat("{0},", neCluset.ProvinceID.ToString());
            strOne.Append(" PROVINCE_NAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.ProvinceName.Trim()));
            strOne.Append("CITY_ID,");
            strTwo.AppendFormat("{0},", neCluset.CityID.ToString());
            strOne.Append("CITY_NAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.CityName.Trim()));
            strOne.Append(" DISTRICT_ID,");
            strTwo.AppendFormat("{0},", neCluset.DistrictID.ToString());
            strOne.Append("DISTRICT_NAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.DistrictName.Trim()));
            strOne.Append(" TIME_STAMP,");
            strTwo.AppendFormat("{0},", AdoNetHelper.Instance.GetDateExpression(neCluset.Timestamp));
            strOne.Append(" CLUSTE_NAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.CluetName.Trim()));
            strOne.Append(" ALIAS_NAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.AliasName.Trim()));
            strOne.Append(" CLUSTE_TYPE,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.ClusetType.Trim()));
            strOne.Append(" AREA_TYPE1,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.AreaType1.Trim()));
            strOne.Append(" AREA_TYPE2,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.AreaType2.Trim()));
            strOne.Append(" AREA_TYPE3,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.AreaType3.Trim()));
            strOne.Append(" AREA_DESC,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.AreaDesc.Trim()));
            strOne.Append(" BTS_NUM,");
            strTwo.AppendFormat("{0},", neCluset.BtsNum.ToString());
            strOne.Append(" SECTOR_NUM,");
            strTwo.AppendFormat("{0},", neCluset.SectorNum.ToString());
            strOne.Append(" RESPONSIBLE,");
            // Responsible and Remark use ToString instead of Trim here, so surrounding whitespace
            // is kept on insert. The update SQL trims both.
            strTwo.AppendFormat("'{0}',", EscapeSql(neCluset.Responsible.ToString()));
            strOne.Append(" REMARK ");
            strTwo.AppendFormat("'{0}')", EscapeSql(neCluset.Remark.ToString()));

            return strOne.ToString() + strTwo.ToString();
        }
        /// <summary>
        /// Assigns every column except CLUSTE_ID, which appears only in the WHERE clause, so an
        /// update never changes a cluster's id.
        /// </summary>
        private string GetUpdateNeClusetSql(NeCluset neCluset)
        {
            StringBuilder str = new StringBuilder();
            str.Append(" update MOD_NECLUSTE_INFO set ");

            str.AppendFormat(" PROVINCE_ID={0},", neCluset.ProvinceID.ToString());
            str.AppendFormat(" PROVINCE_NAME='{0}',", EscapeSql(neCluset.ProvinceName.Trim()));
            str.AppendFormat(" CITY_ID={0},", neCluset.CityID.ToString());
            str.AppendFormat(" CITY_NAME='{0}',", EscapeSql(neCluset.CityName.Trim()));
            str.AppendFormat(" DISTRICT_ID={0},", neCluset.DistrictID.ToString());
            str.AppendFormat(" DISTRICT_NAME='{0}',", EscapeSql(neCluset.DistrictName.Trim()));
            str.AppendFormat(" TIME_STAMP={0},", AdoNetHelper.Instance.GetDateExpression(neCluset.Timestamp));
            str.AppendFormat(" CLUSTE_NAME='{0}',", EscapeSql(neCluset.CluetName.Trim()));
            str.AppendFormat(" ALIAS_NAME='{0}',", EscapeSql(neCluset.AliasName.Trim()));
            str.AppendFormat(" CLUSTE_TYPE='{0}',", EscapeSql(neCluset.ClusetType.Trim()));
            str.AppendFormat(" AREA_TYPE1='{0}',", EscapeSql(neCluset.AreaType1.Trim()));
            str.AppendFormat(" AREA_TYPE2='{0}',", EscapeSql(neCluset.AreaType2.Trim()));
            str.AppendFormat(" AREA_TYPE3='{0}',", EscapeSql(neCluset.AreaType3.Trim()));
            str.AppendFormat(" AREA_DESC='{0}',", EscapeSql(neCluset.AreaDesc.Trim()));
            str.AppendFormat(" BTS_NUM={0},", neCluset.BtsNum.ToString());
            str.AppendFormat(" SECTOR_NUM={0},", neCluset.SectorNum.ToString());
            str.AppendFormat(" RESPONSIBLE='{0}',", EscapeSql(neCluset.Responsible.Trim()));
            str.AppendFormat(" REMARK='{0}' ", EscapeSql(neCluset.Remark.Trim()));

            str.Append(" where CLUSTE_ID=").Append(neCluset.ClusteID.ToString());
            return str.ToString();
        }

        /// <summary>
        /// Uses the same two-builder pattern as GetAddNeClusetSql: column names in one builder, the
        /// escaped values in the same order in the other.
        /// </summary>
        private string GetAddRelationSql(NeClusetRelation neClusetRelation)
        {
            StringBuilder strOne = new StringBuilder();
            StringBuilder strTwo = new StringBuilder();
            strOne.Append(" insert into MOD_NECLUSTE_RELATION(");
            strTwo.Append(" ) values(");
            strOne.Append("CLUSTE_ID,");
            strTwo.AppendFormat("{0},", neClusetRelation.ClusteID.ToString());
            strOne.Append("SECTOR_OID,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neClusetRelation.SectorOid.Trim()));
            strOne.Append("SECTOR_LCNAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neClusetRelation.SectorLcName.Trim()));
            strOne.Append("BTS_OID,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neClusetRelation.BtsOid.Trim()));
            strOne.Append("BTS_LCNAME,");
            strTwo.AppendFormat("'{0}',", EscapeSql(neClusetRelation.BtsLcName.Trim()));
            strOne.Append("TIME_STAMP ");
            strTwo.AppendFormat("{0} )", AdoNetHelper.Instance.GetDateExpression(neClusetRelation.Timestamp));

            return strOne.ToString() + strTwo.ToString();
        }

        /// <summary>
        /// Returns three codes: -1 when the query returns no table, 1 when any row already has this
        /// SECTOR_OID, and 0 otherwise. CLUSTE_ID plays no part in the check.
        /// </summary>
        private int isExistRelation(NeClusetRelation neClusetRelation)
        {
            string sql = string.Format(" select * from MOD_NECLUSTE_RELATION where SECTOR_OID='{0}'", EscapeSql(neClusetRelation.SectorOid));
            MDataTable dt = dal.ExecuteDataTable(sql);
            if (dt == null)
            {
                return -1;
            }
            else
            {
                if (dt.Rows.Count > 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 获取网元簇表中目前流水号最大的值，保证在插入新网元簇的时候，不会重复
        /// </summary>
        /// <returns></returns>
        private int GetMaxIndexID()
        {
            // On an empty table, max() still returns one row, whose value is null and reads as
            // empty text. That case yields id 0, while a max of 41 yields 42.
            string sql = "  select max(CLUSTE_ID) as maxIndex from 	MOD_NECLUSTE_INFO ";
            MDataTable dt = dal.ExecuteDataTable(sql);
            if (dt == null || dt.Rows.Count == 0)
            {
                return -1;
            }
            else
            {
                if (dt.Rows[0][0].ToString().Trim() == string.Empty)
                {
                    return 0;
                }
                else
                {
                    int clusteId = StrToInt(dt.Rows[0][0].ToString());
                    return clusteId + 1;
                }
            }
        }
        /// <summary>
        /// 自动更新网元簇簇数量
        /// </summary>
        /// <param name="clusteID"></param>
        /// <returns></returns>
        private bool UpdateNum(int clusteID)
        {
            // Counts distinct bts_oid and distinct SECTOR_OID among the cluster's relation rows.
            // For example, the rows (b1,s1), (b1,s2), (b2,s3) give BTS_NUM 2 and SECTOR_NUM 3.
            string str1 = string.Format(" select count(distinct bts_oid) from MOD_NECLUSTE_RELATION where CLUSTE_ID={0} ", clusteID.ToString());
            string str2 = string.Format(" select count(distinct SECTOR_OID) from MOD_NECLUSTE_RELATION where CLUSTE_ID={0} ", clusteID.ToString());
            // Both counts are read before either update runs.
            MDataTable dt1 = dal.ExecuteDataTable(str1);
            MDataTable dt2 = dal.ExecuteDataTable(str2);
            // If the BTS count is missing or its update fails, the method returns false before
            // SECTOR_NUM is written, which can leave one count refreshed and the other not.
            if (dt1 != null && dt1.Rows.Count > 0)
            {
                int num1 = StrToInt(dt1.Rows[0][0].ToString());
                string sqlText1 = string.Format(" update MOD_NECLUSTE_INFO set BTS_NUM={0} where CLUSTE_ID={1} ", num1.ToString(), clusteID.ToString());
                bool result = dal.RunSql(sqlText1);
                if (!result)
                { return false; }
            }
            else
            { return false; }

            if (dt2 != null && dt2.Rows.Count > 0)
            {
                int num2 = StrToInt(dt2.Rows[0][0].ToString());
                string sqlText1 = string.Format(" update MOD_NECLUSTE_INFO set SECTOR_NUM={0} where CLUSTE_ID={1} ", num2.ToString(), clusteID.ToString());
                bool result = dal.RunSql(sqlText1);
                if (!result)
                { return false; }
            }
            else
            { return false; }
            return true;
        }

        #endregion
    }
}
