/*
 * Static data access for the MOD_PARA_IMP_ADJ table: delete all rows, insert one row, delete one
 * source/target pair, and query by city, cells and carrier frequency. SQL text is assembled by
 * string formatting, with GetSqlStringFromValue rendering each value as an SQL literal and, by
 * default, appending a comma. Every method catches database exceptions, logs them through
 * LogHandle and reports failure by returning false or null instead of throwing. Query also picks
 * its join column from the city's vendor and may stage cell oids in a temporary table first.
 */
using System;
using System.Data;
using System.Text;

using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class DAL_ImportantAdjRelations
    {
        /// <summary>
        /// 移除所有已添加的重要临区
        /// </summary>
        /// <returns>删除成功与否, true 成功, false 失败</returns>
        public static bool RemoveAll()
        {
            // No where clause, so rows of every city are removed; the method returns true even
            // when no row was deleted, unlike Insert and Delete.
            string sql = @"delete from MOD_PARA_IMP_ADJ ";
            try
            {
                AdoNetHelper.Instance.DoExecute(sql);
                return true;
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp);
            }
            return false;
        }

        /// <summary>
        /// The insert has no column list, so values are matched to the table's columns by position;
        /// the append order below must follow the table's column order exactly, and a new column
        /// needs a value at the matching position.
        /// </summary>
        public static bool Insert(ImportantAdjRelationData data)
        {
            StringBuilder sb = new StringBuilder(300);

            sb.Append(GetSqlStringFromValue(data.Oid));
            sb.Append(GetSqlStringFromValue(data.LcName));
            sb.Append(GetSqlStringFromValue(data.TimeStamp));
            sb.Append(GetSqlStringFromValue(data.ProvinceId));
            sb.Append(GetSqlStringFromValue(data.CityId));
            sb.Append(GetSqlStringFromValue(data.DistrictId));
            sb.Append(GetSqlStringFromValue(data.VendorId));
            sb.Append(GetSqlStringFromValue(data.RelatedMsc));
            sb.Append(GetSqlStringFromValue(data.RelatedMgw));
            sb.Append(GetSqlStringFromValue(data.RelatedBsc));
            sb.Append(GetSqlStringFromValue(data.RelatedBts));
            sb.Append(GetSqlStringFromValue(data.RelatedSector));
            sb.Append(GetSqlStringFromValue(data.RelatedSectorLcName));
            sb.Append(GetSqlStringFromValue(data.SectorId));
            sb.Append(GetSqlStringFromValue(data.CarrId));
            sb.Append(GetSqlStringFromValue(data.CarrFreq));
            sb.Append(GetSqlStringFromValue(data.Pn));
            sb.Append(GetSqlStringFromValue(data.TgtOid));
            sb.Append(GetSqlStringFromValue(data.TgtLcName));
            sb.Append(GetSqlStringFromValue(data.TgtDistrictId));
            sb.Append(GetSqlStringFromValue(data.TgtRelatedMsc));
            sb.Append(GetSqlStringFromValue(data.TgtRelatedMgw));
            sb.Append(GetSqlStringFromValue(data.TgtRelatedBsc));
            sb.Append(GetSqlStringFromValue(data.TgtRelatedBts));
            sb.Append(GetSqlStringFromValue(data.TgtRelatedSector));
            sb.Append(GetSqlStringFromValue(data.TgtRelatedSectorLcName));
            sb.Append(GetSqlStringFromValue(data.TgtSectorId));
            sb.Append(GetSqlStringFromValue(data.TgtCarrId));
            sb.Append(GetSqlStringFromValue(data.TgtCarrFreq));
            sb.Append(GetSqlStringFromValue(data.TgtPn));
            sb.Append(GetSqlStringFromValue(data.TgtCityId));
            sb.Append(GetSqlStringFromValue(data.BorderType));
            sb.Append(GetSqlStringFromValue(data.TgtVendorId));
            sb.Append(GetSqlStringFromValue(data.IsExtnbr));
            sb.Append(GetSqlStringFromValue(data.LevelId));
            // A constant 1 fills this position and is rendered unquoted as an int.
            sb.Append(GetSqlStringFromValue(1));
            sb.Append(GetSqlStringFromValue(data.UserId));
            // The last value is rendered without a trailing comma so the list closes cleanly, e.g.
            // ...,'x',NULL,1,'remark'.
            sb.Append(GetSqlStringFromValue(data.Remark, false));

            string sql  = string.Format(@"insert into MOD_PARA_IMP_ADJ values({0})", sb);

            try
            {
                int affected = AdoNetHelper.Instance.DoExecute(sql);
                // Returns true only when at least one row was inserted; zero affected rows or an
                // exception give false.
                if (affected > 0)
                {
                    return true;
                }
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp); 
            }
            return false;
           
            
        }

        private static string GetSqlStringFromValue(object value)
        {
            return GetSqlStringFromValue(value, true);
        }

        /// <summary>
        /// Renders a value as an SQL literal: null becomes NULL, a string is quoted with
        /// apostrophes doubled (ab'c becomes 'ab''c'), bool becomes 1 or 0, int is unquoted,
        /// DateTime uses the database-specific expression from GetDateExpression, and anything else
        /// is quoted via Convert.ToString. With withCommaAppended true, a comma follows each form.
        /// </summary>
        private static string GetSqlStringFromValue(object value, bool withCommaAppended)
        {
            if (value == null)
            {
                return withCommaAppended ? @"NULL," : @"NULL";
            }
            else
            {
                string format = @"'{0}'";
                string format2 = @"{0}";

                if (withCommaAppended)
                {
                    format += @",";
                    format2 += @",";
                }
                

                Type type = value.GetType();
                if (type == typeof(string))
                {
                    return string.Format(format, ((string)value).Replace("'", "''"));
                }
                else if (type == typeof(bool))
                {
                    return string.Format(format2, ((bool)value) ? 1 : 0);
                }
                else if (type == typeof(int?) || type == typeof(int))
                {
                    // A boxed int? arrives here either as null, handled above, or as a plain int,
                    // so the int branch covers both.
                    return string.Format(format2, value);
                }
                else if (type == typeof(DateTime))
                {
                    return string.Format(format2, AdoNetHelper.Instance.GetDateExpression((DateTime)value));
                }
                else //由转换为字符串的机制保证到数据库是字符串形式的表现
                {
                    // Other types, such as double, are quoted strings, e.g. 3.5 becomes '3.5',
                    // which the database must convert to the column type.
                    return string.Format(format, Convert.ToString(value).Replace("'", "''"));
                }
            }
        }

        /// <summary>
        /// 删除一对重要临区
        /// </summary>
        /// <param name="cityId">城市OID</param>
        /// <param name="oid">源小区OID</param>
        /// <param name="tgtOid">目标小区OID</param>
        /// <returns>删除成功与否, True 成功, False失败</returns>
        public static bool Delete(int cityId, string oid, string tgtOid)
        {
            // cityId is rendered unquoted while oid and tgtOid are quoted; a null oid renders as
            // "= NULL", which matches no row, so the method returns false.
            string sql = @"delete from MOD_PARA_IMP_ADJ where city_id={0} and oid ={1} and tgt_Oid={2}";
            string sqlForExecute = string.Format(sql, GetSqlStringFromValue(cityId, false), GetSqlStringFromValue(oid, false), GetSqlStringFromValue(tgtOid, false));
            try
            {
                int affected = AdoNetHelper.Instance.DoExecute(sqlForExecute);
                if (affected > 0)
                {
                    return true;
                }
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp);
            }
            return false;
        }

        /// <summary>
        /// 按城市、小区集合、频点三个条件查询重要临区
        /// </summary>
        /// <param name="cityId">业务区域Id</param>
        /// <param name="cellOids">小区(扇区)Oid集合, 允许该集合为null，允许该集合的大小为0</param>
        /// <param name="carrFreq">载频, 允许该值为null</param>
        /// <returns>符合条件的数据集</returns>
        public static DataTable Query(int cityId, string[] cellOids, int? carrFreq)
        {
            // The {0} placeholder is always filled below, either with the temporary table alias or
            // with nothing, so no literal braces reach the database.
            string sql = @"select a.* from MOD_PARA_IMP_ADJ a {0} where a.city_id = " + cityId.ToString();
            
            if (carrFreq != null)
            {
                sql += @" and a.carr_freq = " + carrFreq.Value.ToString();
            }

            string middleTable = string.Empty;
            string joinColumn = @"related_sector";

            // Uses the first entry of the city's vendor list; for the vendor type checked here the
            // join uses a.oid instead of a.related_sector. This lookup is outside the try, so its
            // exceptions reach the caller.
            if (CityVendor.GetCityVendorList(cityId)[0].VendorId == (int)VendorType.UTStarcomCDMA)
            {
                joinColumn = @"oid";
            }

            if (cellOids != null && cellOids.Length > 0)
            {
                // Cell oids are stored in a temporary table with a cellOid column, which is joined
                // as b through the comma in the from list and the condition added next.
                middleTable = AdoNetHelper.Instance.SaveMiddleTempTable(cellOids, "cellOid", string.Empty);
                sql = string.Format(sql, @"," + middleTable + " b");
                sql += string.Format(@" and a.{0} = b.cellOid", joinColumn);
            }
            else
            {
                sql = string.Format(sql, string.Empty); 
            }

            DataTable result = null;
            try
            {
                result = AdoNetHelper.Instance.QueryDataTable(sql);
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp);
            }
            // null signals a failed query, distinct from an empty table when nothing matches.
            return result;
        }
    }
}
