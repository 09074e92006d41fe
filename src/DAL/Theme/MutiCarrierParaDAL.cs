/*
 * Queries carrier-level parameter values for one city and data time. ParaQuery can store the
 * sector OIDs in a temp table, gets the SQL from GetParaQuerySql, fills an MDataTable and then
 * deletes the temp table. Each parameter id is mapped through PlatParaAttrDef to a column aliased
 * by that id. A BSC list takes priority: when BSCs are given, the sector temp table is still
 * created but is not joined.
 */
using System;
using System.Text;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 数据访问类:MutiCarrierPara
    /// </summary>
    public class MutiCarrierParaDAL
    {
        /// <summary>
        /// 参数查询
        /// </summary>
        /// <param name="cityId">地市OID</param>
        /// <param name="timeStamp">数据时间</param>
        /// <param name="bscOids">BSCOID</param>
        /// <param name="sectorOids">扇区oid</param>
        /// <param name="paraIds">参数</param>
        /// <returns></returns>
        public MDataTable ParaQuery(int cityId, DateTime timeStamp, string[] bscOids, string[] sectorOids, string[] paraIds)
        {
            // An empty name means no sector filter; GetParaQuerySql checks this.
            string tmpTableName = "";
            if (sectorOids.Length > 0)
            {
                tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorOids, "sectoroid", string.Empty);
            }
            MDataTable dt = new MDataTable();
            try
            {
                //构建SQL语句
                String sql = GetParaQuerySql(cityId, timeStamp, bscOids, sectorOids, paraIds, tmpTableName);
                AdoNetHelper.Instance.Fill(sql, dt);
            }
            catch (Exception err)
            {
                // Errors are logged and swallowed, so the caller gets an empty or partial table
                // that looks like a normal result.
                LogHandle.Error(err.Message);
            }
            finally
            {
                //删除存储的临时表
                if (tmpTableName.Trim() != "")
                {
                    // Running in finally removes the temp table even when the query throws.
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
                }
            }
            return dt;
        }

        /// <summary>
        /// 参数查询：构建SQL语句
        /// </summary>
        /// <returns>SQL语句</returns>
        private string GetParaQuerySql(int cityId, DateTime timeStamp, string[] bscOids, string[] sectorOids, string[] paraIds, string tmpTableName)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select oid, carr_id, carr_freq,  related_sector, related_sector_lcname,");
            //参数字段
            string tableName = "";
            // The last id gets no trailing comma, so ids A and B give "fieldA as A, fieldB as B".
            // tableName is overwritten on each pass, so FROM uses the last parameter's table and
            // all ids are expected to share it.
            for (int i = 0; i < paraIds.Length; i++)
            {
                PlatParaAttrDef lc;
                if (paraIds.Length - 1 == i)
                {
                    //参数定义
                    lc = PlatParaAttrDef.GetById(paraIds[i].Trim());
                    sbSql.Append(lc.FieldName).Append(" as ").Append(paraIds[i].Trim());
                    tableName = lc.TableName;
                }
                else
                {
                    //参数定义
                    lc = PlatParaAttrDef.GetById(paraIds[i].Trim());
                    sbSql.Append(lc.FieldName).Append(" as ").Append(paraIds[i].Trim()).Append(", ");
                    tableName = lc.TableName;
                }
            }

            // The temp table is added to FROM only when no BSCs are given and the table exists.
            if (bscOids.Length > 0 || tmpTableName.Trim() == "")
            {
                sbSql.Append(" from ").Append(tableName);
            }
            else
            {
                sbSql.Append(" from ").Append(tableName).Append(",").Append(tmpTableName);
            }
            //临时表
            sbSql.Append("  where  time_stamp=").Append(AdoNetHelper.Instance.GetDateExpression(timeStamp));
            sbSql.Append(" and city_id=").Append(cityId.ToString());

            //BSC
            if (bscOids.Length > 0)
            {
                // Each BSC oid is trimmed and has single quotes doubled, so O'B becomes 'O''B'.
                sbSql.Append(" and related_bsc in (");
                for (int i = 0; i < bscOids.Length; i++)
                {
                    if (i == bscOids.Length - 1)
                    {
                        sbSql.Append("'").Append(bscOids[i].Trim().Replace("'", "''")).Append("'");
                    }
                    else
                    {
                        sbSql.Append("'").Append(bscOids[i].Trim().Replace("'", "''")).Append("',");
                    }
                }
                sbSql.Append(") ");
            }
            else
            {
                if (tmpTableName.Trim() != "")
                {
                    // Joining on sectoroid limits the rows to the stored sector OIDs.
                    sbSql.Append(" and related_sector =").Append(tmpTableName).Append(".sectoroid");
                }
            }

            // Rows are returned sorted by related sector.
            sbSql.Append(" order  by related_sector asc ");
            return sbSql.ToString();
        }
    }
}
