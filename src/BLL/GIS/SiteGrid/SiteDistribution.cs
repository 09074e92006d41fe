/*
 * Counts base-station rows per square grid cell, either for one city or for the current province.
 * Each public method stores the grid width and a fresh dictionary in fields, builds a query, and
 * calls QueryDb. QueryDb reads the rows and passes each row's grid row and column to
 * GroupBtsIntoGrid, which rescales and tallies them. Because the width and results live in fields
 * that are reset on every call, an instance holds the state of only one calculation at a time.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.BLL.Share.GridStat;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework.Attributes;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.GIS.SiteGrid
{
    [ServiceImplementation]
    public class SiteDistribution : ISiteDistribution,IWorkComponent
    {
        #region Private Fileds
        
        private IJobProgressListener _progressListener;
        private int _gridWidth;
        private Dictionary<GridPoint, float> _resultList;
        
        #endregion
        
        #region Public Methods
        
        public IJobProgressListener JobProgressListener
        {
            // With no listener assigned, one is resolved from ServiceLocator on every read and is
            // not stored.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// 按城市统计基站分布
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="gridWidth"></param>
        /// <returns></returns>
        public Dictionary<GridPoint, float> CalcSiteDistribution(int cityId, int gridWidth)
        {
            _gridWidth = gridWidth;
            _resultList = new Dictionary<GridPoint, float>(500);
            string strSql = CreateSQLWithCity(cityId);
            QueryDb(strSql);
            return _resultList;
        }
        
        /// <summary>
        /// 按全省统计基站分布
        /// </summary>
        /// <param name="gridWidth"></param>
        /// <returns></returns>
        public Dictionary<GridPoint, float> CalcSiteDistribution(int gridWidth)
        {
            _gridWidth = gridWidth;
            _resultList = new Dictionary<GridPoint, float>(5000);
            string strSql = CreateSQLWithProvince();
            QueryDb(strSql);
            return _resultList;
        }
        
        #endregion
        
        #region Private Methods
        
        private string CreateSQLWithProvince()
        {
            string strSql = @"SELECT reserved1 AS gridrow,reserved2 AS gridcol
FROM necur_bts_c WHERE province_id={0}";
            // Only the province query excludes rows with this fixed CITY_ID; the city query has no
            // such filter.
            strSql += " and CITY_ID <> '11001'";
            strSql = string.Format(strSql, Province.GetCurrent().ProvinceId);
            return strSql;
        }
        
        private string CreateSQLWithCity(int cityId)
        {
            string strSql = @"SELECT reserved1 as gridrow,reserved2 as gridcol
FROM necur_bts_c WHERE city_id={0}";
            strSql = string.Format(strSql, cityId);
            return strSql;
        }


        /// <summary>
        /// 根据SQL查询数据库并按栅格统计
        /// </summary>
        /// <param name="sql"></param>
        private void QueryDb(string sql)
        {
            using (System.Data.Common.DbDataReader dr = AdoNetHelper.Instance.GetDataReader(sql))
            {
                double num = 0;
                while (dr.Read())
                {
                    num++;

                    // On pause or abort the loop ends early, and the caller receives the partial
                    // counts gathered so far.
                    if(JobProgressListener.CheckPauseAndAbort())
                        return;

                    GroupBtsIntoGrid(dr["gridrow"].ToString(), dr["gridcol"].ToString());
                    // num counts every row read, including rows later skipped as unparsable, so a
                    // report fires at rows 100, 200 and so on.
                    if (num % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress(string.Format("正在查询基站分布数据，己经完成{0}", num));
                    }
                }
            }
        }

        /// <summary>
        /// 把基站分到栅格
        /// </summary>
        /// <param name="sGridRow"></param>
        /// <param name="sGridCol"></param>
        private void GroupBtsIntoGrid(string sGridRow, string sGridCol)
        {
            int gridrow;
            int gridcol;
            // Non-integer values drop the row without counting it, for example a database null
            // that ToString turns into an empty string.
            if (!int.TryParse(sGridRow, out gridrow))
                return;
            if (!int.TryParse(sGridCol, out gridcol))
                return;

            // Integer division merges source cells. A gridWidth of 50 gives a divisor of 5, so row
            // 23 becomes 4. A gridWidth of 55 also gives 5. Widths below 10 give a zero divisor,
            // so callers need a width of at least 10.
            gridrow = gridrow / (_gridWidth / 10); //换算为指定宽度的栅格
            gridcol = gridcol / (_gridWidth / 10); //换算为指定宽度的栅格

            var tempGrid = new GridPoint(gridrow, gridcol);

            // Equal GridPoint keys accumulate, so each value is the station count of one rescaled
            // cell, stored as a float.
            if (_resultList.ContainsKey(tempGrid))
            {
                _resultList[tempGrid]++;
            }
            else
            {
                _resultList.Add(tempGrid, 1);
            }
        }
        
        #endregion

    }
}
