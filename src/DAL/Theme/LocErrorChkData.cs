/*
 * Runs one configured SQL query for location error cells, combining a filter built from the object
 * filter, an exact time stamp and a city id. A non-numeric cityId skips the query. Any exception
 * thrown inside the try block leaves the result as an empty DataTable.
 */
using System;
using System.Data;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class LocErrorChkData
    {


        /// <summary>
        /// 获取定位定位过差原因统计数据
        /// </summary>
        /// <param name="vendor"></param>
        /// <param name="cityId"></param>
        /// <param name="paraTime"></param>
        /// <param name="objFilter"></param>
        public DataTable GetLocError5Table(string vendor, string cityId,
                            DateTime paraTime, ObjFilter objFilter)
        {
            DataTable tb = new DataTable();

            // Called outside the try block, so failures here reach the caller.
            string sqlFilter = objFilter.GetAdjParaMiddleTempTableAndSql();

            sqlFilter += " and   time_stamp=" + AdoNetHelper.Instance.GetDateExpression(paraTime);

            try
            {
                int cityIdValue;
                if (int.TryParse(cityId, out cityIdValue))
                {
                    // The vendor fills the first format slot and the whole filter fills the
                    // second.
                    string sqlGetEorrCell = string.Format(SqlContent.sqlGetEorrCell, vendor, sqlFilter + " and city_id=" + cityIdValue);
                    tb = AdoNetHelper.Instance.QueryDataTable(sqlGetEorrCell);
                }
            }
            catch (Exception)
            {
            }
            return tb;
        }
    }
}
