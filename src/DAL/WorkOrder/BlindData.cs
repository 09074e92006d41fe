/*
 * Reads and writes blind-spot records and the sectors linked to them. BlindAndSectorQuery turns
 * optional filters into a chain of " and ..." SQL fragments, formats them into a shared query
 * template and fills a table. GetNewSn gives the next point number as the current maximum plus
 * one. AddBlindPoint validates a point, inserts it, then inserts each related sector with its own
 * statement. The static methods go through AdoNetHelper.Instance; only GetBlindDataCol uses the
 * instance database from the service locator. Query failures are logged and yield an empty or
 * partly filled table, while insert failures come back as a failed ActionResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL;
using log4net;
using System.Data;

namespace RNOP.UIDS.CDMA.DAL.WorkOrder
{
    /// <summary>
    /// CDMA盲点数据处理类。
    /// </summary>

    public class BlindData
    {
        /// <summary>
        /// Set once in the constructor and used only by GetBlindDataCol.
        /// </summary>
        readonly IDatabase db;

        public BlindData()
        {
            db = Framework.ServiceLocator.GetInstance<IDatabase>();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号。
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null passes through unchanged; when it is concatenated or formatted into the SQL
            // it becomes empty text, so a quoted null ends up as ''.
            if (value == null)
                return value;
            // Doubling each quote keeps it inside the string literal, for example a'b becomes
            // a''b.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 查询盲点和小区对应数据，参数如果为null或""则不作为条件。
        /// </summary>
        /// <param name="cityId">地市id。</param>
        /// <param name="oids">扇区OID</param>
        /// <param name="pointSn">盲点编号</param>
        /// <param name="areaName">区县</param>
        /// <param name="townName">乡镇</param>
        /// <param name="detailAdress">详细地址</param>
        /// <param name="envType">环境类型</param>
        /// <param name="inOrOutDoor">室内外分布情况</param>
        /// <param name="is1xBlind">是否为1X盲区</param>
        /// <param name="isDoBlind">是否为DO盲区</param>
        /// <param name="isPlaned">是否为规划盲区</param>
        /// <param name="addDateStart">添加时间起</param>
        /// <param name="addDateEnd">添加时间止</param>
        /// <param name="addDateSectorStart">扇区添加时间起</param>
        /// <param name="addDateSectorEnd">扇区添加时间止</param>
        /// <param name="addCauseId">添加原因</param>
        /// <param name="addCauseRemark">添加原因备注</param>
        /// <returns></returns>
        public static MDataTable BlindAndSectorQuery(int cityId, string[] oids, int? pointSn, string areaName, string townName,
            string detailAdress, int? envType, string inOrOutDoor, bool? is1xBlind, bool? isDoBlind, bool? isPlaned,
            DateTime? addDateStart, DateTime? addDateEnd, DateTime? addDateSectorStart, DateTime? addDateSectorEnd,
            int? addCauseId, string addCauseRemark)
        {
            // Created before the try so the caller always gets a table, which stays empty if
            // anything throws before Fill.
            MDataTable sectorData = new MDataTable("DTBlindSector");
            try
            {
                // Every fragment begins with " and ", so the fragments can be appended in any
                // combination, and leaving all filters unset adds no condition.
                StringBuilder strCondition = new StringBuilder();
                if (cityId != -1)//-1统一为全省
                {
                    // Any value other than -1, including 0, filters on the point table's city
                    // through the a. alias.
                    strCondition.Append(" and a.city_id=" + cityId);
                }
                // Null and empty OIDs are skipped. For example, {"A", "", "B'1"} produces " and
                // related_sector_oid in ('A','B''1')".
                if (oids != null && oids.Length > 0)
                {
                    strCondition.Append(" and related_sector_oid in (");
                    foreach (string oid in oids)
                    {
                        if (string.IsNullOrEmpty(oid))
                            continue;
                        strCondition.Append("'" + EscapeSql(oid) + "',");
                    }
                    // A trailing comma shows that at least one OID was written. Without one, the
                    // opener would be left with an empty list.
                    if (strCondition.ToString().EndsWith(","))
                    {
                        strCondition.Remove(strCondition.Length - 1, 1);
                        strCondition.Append(")");
                    }
                    else
                    {
                        // Removes only the opener added above, because it appears once in the
                        // builder, and leaves the earlier city condition in place.
                        strCondition.Replace(" and related_sector_oid in (", "");
                    }
                }
                if (pointSn != null)
                {
                    // The nullable int is concatenated as a bare number without quotes. The same
                    // applies to env_type and add_cause_id.
                    strCondition.Append(" and point_sn=" + pointSn);
                }
                if (!string.IsNullOrEmpty(areaName))
                {
                    strCondition.Append(" and area_name='" + EscapeSql(areaName) + "'");
                }
                if (!string.IsNullOrEmpty(townName))
                {
                    strCondition.Append(" and town_name='" + EscapeSql(townName) + "'");
                }
                if (!string.IsNullOrEmpty(detailAdress))
                {
                    // Matches the text anywhere in the address, because % is placed on both sides.
                    strCondition.Append(" and detail_adress like '%" + EscapeSql(detailAdress) + "%'");
                }
                if (envType != null)
                {
                    strCondition.Append(" and env_type=" + envType);
                }
                if (!string.IsNullOrEmpty(inOrOutDoor))
                {
                    strCondition.Append(" and in_or_out_door='" + EscapeSql(inOrOutDoor) + "'");
                }
                if (is1xBlind != null)
                {
                    // The flag columns store yes/no words rather than booleans: true maps to 是 and
                    // false to 否, and null adds no filter. The same mapping is used for the two
                    // flags below.
                    string temp = "是";
                    if ((bool)(!is1xBlind))
                    {
                        temp = "否";
                    }
                    strCondition.Append(" and is_1x_blind='" + temp + "'");
                }
                if (isDoBlind != null)
                {
                    string temp = "是";
                    if ((bool)(!isDoBlind))
                    {
                        temp = "否";
                    }
                    strCondition.Append(" and is_do_blind='" + temp + "'");
                }
                if (isPlaned != null)
                {
                    string temp = "是";
                    if ((bool)(!isPlaned))
                    {
                        temp = "否";
                    }
                    strCondition.Append(" and is_planed='" + temp + "'");
                }
                if (addDateStart != null)
                {
                    // GetDateTimeExpression turns the DateTime into a date expression for the
                    // database. Both bounds are inclusive. The a. bounds apply to the point's add
                    // date and the b. bounds to the sector's.
                    strCondition.Append(" and a.add_date>=" + AdoNetHelper.Instance.GetDateTimeExpression((DateTime)addDateStart));
                }
                if (addDateEnd != null)
                {
                    strCondition.Append(" and a.add_date<=" + AdoNetHelper.Instance.GetDateTimeExpression((DateTime)addDateEnd));
                }
                if (addDateSectorStart != null)
                {
                    strCondition.Append(" and b.add_date>=" + AdoNetHelper.Instance.GetDateTimeExpression((DateTime)addDateSectorStart));
                }
                if (addDateSectorEnd != null)
                {
                    strCondition.Append(" and b.add_date<=" + AdoNetHelper.Instance.GetDateTimeExpression((DateTime)addDateSectorEnd));
                }
                if (addCauseId != null)
                {
                    strCondition.Append(" and add_cause_id=" + addCauseId);
                }
                if (!string.IsNullOrEmpty(addCauseRemark))
                {
                    strCondition.Append(" and add_cause_remark='" + EscapeSql(addCauseRemark) + "'");
                }
                // The condition string fills placeholder {0} of the template.
                string query = string.Format(SqlContent.sqlGetBlindAndSector, strCondition);
                AdoNetHelper.Instance.Fill(query, sectorData);
            }
            catch (Exception ex)
            {
                // Only the message is logged, so the caller cannot tell a failed query from one
                // that matched nothing.
                LogHandle.Error(ex.Message);
            }
            return sectorData;
        }

        /// <summary>
        /// 查询出一个新的盲点编号
        /// </summary>
        /// <returns></returns>
        public static int GetNewSn()
        {
            // Stays 1 when the maximum is DBNull or does not parse as an int. For example, a
            // maximum of 41 gives 42.
            int newSn = 1;
            // The code reads the first column of the first row, so the result must contain at
            // least one row.
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(SqlContent.sqlGetBlindMaxSn);
            int result = 0;
            if (dt.Rows[0][0] != DBNull.Value)
            {
                if (int.TryParse(dt.Rows[0][0].ToString(), out result))
                {
                    newSn = result + 1;
                }
            }
            return newSn;
        }

        /// <summary>
        /// 添加盲点表数据，若成功返回true。
        /// </summary>
        public static ActionResult AddBlindPoint(BlindPoint point)
        {
            // Starts as success. Any later failure replaces this result.
            ActionResult result = new ActionResult(true, false, "添加盲点成功。");
            try
            {
                // Each check throws, and the catch turns the exception into a failed result
                // carrying its message. Calling Trim on a null string throws
                // NullReferenceException, which is reported the same way.
                if (point == null)
                    throw new Exception("盲点信息加载失败。");
                if (point.PointSn <= 0)
                    throw new Exception("盲点编号获取失败。");
                if (string.IsNullOrEmpty(point.AreaName.Trim()))
                    throw new Exception("县市信息为空。");
                if (string.IsNullOrEmpty(point.CityId.ToString()))
                    throw new Exception("城市信息为空。");
                if (string.IsNullOrEmpty(point.TownName.Trim()))
                    throw new Exception("乡镇信息为空。");
                if (string.IsNullOrEmpty(point.DetailAdress.Trim()))
                    throw new Exception("详细地址为空。");
                if (string.IsNullOrEmpty(point.EnvType.Trim()))
                    throw new Exception("盲点区域类型为空。");
                if (string.IsNullOrEmpty(point.Latitude.ToString().Trim()) || string.IsNullOrEmpty(point.Longitude.ToString().Trim()))
                    throw new Exception("经纬度信息为空。");
                if (string.IsNullOrEmpty(point.InOrOutDoor.Trim()))
                    throw new Exception("室内外分布情况为空。");
                if (string.IsNullOrEmpty(point.Is1xBlind.Trim()))
                    throw new Exception("是否为1X盲区为空。");
                if (string.IsNullOrEmpty(point.IsDoblind.Trim()))
                    throw new Exception("是否为DO盲区为空。");
                if (string.IsNullOrEmpty(point.IsPlaned.Trim()))
                    throw new Exception("是否为规划的值为空。");
                //添加盲点
                int state = 1;
                // The argument order fixes the template's placeholder indexes: {0} is the add date
                // expression, {1} the point number, and so on up to {13} for IsPlaned.
                string query = string.Format(SqlContent.sqlAddBlindPoint,
                        AdoNetHelper.Instance.GetDateTimeExpression(point.AddDate),
                        point.PointSn, point.CityId, EscapeSql(point.CityName), EscapeSql(point.AreaName), EscapeSql(point.TownName), EscapeSql(point.DetailAdress),
                        point.Longitude, point.Latitude, EscapeSql(point.EnvType), EscapeSql(point.InOrOutDoor), EscapeSql(point.Is1xBlind), EscapeSql(point.IsDoblind),
                        EscapeSql(point.IsPlaned));
                // DoExecute returns the affected row count. Zero is treated as a failed insert.
                state = AdoNetHelper.Instance.DoExecute(query);
                if (state == 0)
                {
                    result = new ActionResult(false, false, "添加失败。");
                    // Returns before any sector is written.
                    return result;
                }
                //添加扇区
                string sql = "";
                // Each sector is inserted by its own statement, and no transaction is opened here.
                // If a later sector fails, the point and the earlier sectors stay inserted even
                // though the result reports failure. A null BlindSectors throws here after the
                // point row has already been inserted.
                foreach (BlindSector bs in point.BlindSectors)
                {
                    // The sector rows use the sector's own BlindPointSn and BlindCityId, not the
                    // values from point. The placeholders run from {0}, the date, to {7}, the
                    // remark.
                    string q = string.Format(SqlContent.sqlAddBlindRelatedSector,
                      AdoNetHelper.Instance.GetDateTimeExpression(bs.AddDate),
                       bs.BlindPointSn, bs.BlindCityId, EscapeSql(bs.BlindDetailAdress), EscapeSql(bs.RelatedSectorOid), EscapeSql(bs.RelatedSectorLcname),
                      bs.AddCauseId, EscapeSql(bs.AddCauseRemark));
                    sql = q;
                    state = AdoNetHelper.Instance.DoExecute(sql);
                    if (state == 0)
                    {
                        result = new ActionResult(false, false, "添加失败。");
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception's message is appended so the caller sees why the insert failed.
                result = new ActionResult(false, false, "添加失败，失败原因："+ex.Message);
                LogHandle.Debug(ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// 查询盲点活跃表以及对应的活跃小区关系
        /// </summary>
        /// <returns>盲点活跃数据</returns>
        public MDataTable GetBlindDataCol()
        {
            // The left join keeps points that have no active sector row; their sector columns come
            // back null. A point with several active sectors appears once per sector.
            string query = " select wf_blind_point_active.*,wf_blind_sector_rel_active.affected_sector_oid,wf_blind_sector_rel_active.sector_topn_times"
                      + " from wf_blind_point_active left join "
                      + "wf_blind_sector_rel_active on wf_blind_sector_rel_active.blind_city_id=wf_blind_point_active.city_id"
                      + " and wf_blind_sector_rel_active.blind_point_sn=wf_blind_point_active.point_sn  ";
            // Sets the shared database's table factory on every call so that ExecuteDataTable
            // builds an MDataTable, which the cast below needs.
            db.CreateDataTable = MDataTable.CreateMDataTable;
            // Returned as an empty table when the query throws.
            MDataTable dt = new MDataTable();
            try
            {
                dt = (MDataTable)db.ExecuteDataTable(query);
            }
            catch (Exception e)
            {
                LogHandle.Debug(e.Message, e);
            }
            return dt;
        }
    }
}
