/*
 * Decides how a query restricts its cells: to the whole city, to an IN list of quoted cell oids,
 * or to a join against a temporary table of oids. It is built from either an object filter or a
 * cell oid array. Prepare picks the mode and fills SqlPart, the query then reads SqlBuildType and
 * SqlPart, and Cleanup drops any temporary table afterwards.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.CellAnalyse;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.Framework;
using RNOP.UIDS.Share.Model;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 根据中间表个数自动区分join or in
    /// </summary>
    public class NeJoinOrIn: IWorkComponent
    {
        /// <summary>
        /// 涉及工参的查询条件
        /// </summary>
        private ObjFilter m_objFilter;
        /// <summary>
        /// 保存cell oid的数组，可用自定义cell 或 objFilter构造 
        /// </summary>
        private string[] m_cellOids;
        private IJobProgressListener _progressListener;

        /// <summary>
        /// 根据属性类构造类 
        /// </summary>
        /// <param name="objFilter"></param>
        public NeJoinOrIn(ObjFilter objFilter)
        {
            m_objFilter = objFilter;
            // Until Prepare runs, the count is the number of explicit cell oids in the filter, or
            // 0 when there are none.
            if (objFilter == null || objFilter.CellOid== null)
            {
                cellOidLength = 0;
            }
            else
            {
                cellOidLength = objFilter.CellOid.Length;
            }
            constructByObjFilter = true;
        }

        /// <summary>
        /// 根据Cell OId数组构造类
        /// </summary>
        /// <param name="cellOids"></param>
        public NeJoinOrIn(string[] cellOids)
        {
            // A null array becomes empty, which Prepare maps to EntireCity.
            m_cellOids = cellOids ?? new string[0];
            cellOidLength = m_cellOids.Length;
            constructByObjFilter = false;
        }
        /// <summary>
        /// 是否为ObjFilter构造函数构造类
        /// </summary>
        private bool constructByObjFilter = false;

        /// <summary>
        /// CollectionQuery依赖的数据库类型
        /// </summary>
        public NeCollectionSqlBuildType SqlBuildType
        {
            get { return m_sqlBuildType; }
            set { m_sqlBuildType = value; }
        }
        private NeCollectionSqlBuildType m_sqlBuildType = NeCollectionSqlBuildType.None;

        /// <summary>
        /// 替换sql中in (@CELLS)部分 
        /// </summary>
        public string SqlPart
        {
            get { return m_sqlPart; }
            set { m_sqlPart = value; }
        }
        /// <summary>
        /// 替换sql中in (@CELLS)部分 
        /// </summary>
        private string m_sqlPart = string.Empty;

        /// <summary>
        /// 返回创建的临时表名 如果使用的是in方式则返回空
        /// </summary>
        public string TempTableName
        {
            get
            {
                // In join mode SqlPart holds the temporary table name; in other modes this
                // property is empty.
                return SqlBuildType == NeCollectionSqlBuildType.JoinTempTable ? SqlPart : string.Empty;
            }
        }

        /// <summary>
        /// 根据cellOids的个数自动选择in或join方式 
        /// </summary>
        public void Prepare()
        {
            string[] cellOids = null;

            if (constructByObjFilter)
            {
                // A whole-city filter returns early, leaving SqlPart and the cell count unchanged.
                if (NeiOptimizeBaseHelper.IsEntireCity(m_objFilter))
                {
                    m_sqlBuildType = NeCollectionSqlBuildType.EntireCity;
                    return;
                }

                cellOids = NeiOptimizeBaseHelper.GetCellOidsFromObjFilter(m_objFilter);
            }
            else
            {
                cellOids = m_cellOids;
            }

            cellOidLength = cellOids.Length;
            // More than 20 oids go to a temporary table, none means the whole city, and 1 to 20
            // become an IN list.
            if (cellOidLength > 20)
            {
                m_sqlBuildType = NeCollectionSqlBuildType.JoinTempTable;
                SqlPart = NeiOptimizeBaseHelper.SaveTempTableWithOids(cellOids, JobProgressListener);
            }
            else if (cellOidLength == 0)
            {
                m_sqlBuildType = NeCollectionSqlBuildType.EntireCity;
            }
            else
            {
                m_sqlBuildType = NeCollectionSqlBuildType.InExp;
                // Doubles the quotes in each oid and joins them with ','. For example, a and b'c
                // give 'a','b''c'.
                SqlPart = "'" + NeiOptimizeBaseHelper.JoinArray(Array.ConvertAll<string, string>(cellOids, s => s == null ? s : s.Replace("'", "''")), "','") + "'";
            }
            
        }
      
        /// <summary>
        /// 查询提取城市ID
        /// </summary>
        public int? CityId
        {
            get
            {
                if (constructByObjFilter)
                {
                    // Filter mode uses the first city id, or returns null when there is none.
                    if (m_objFilter == null || m_objFilter.CityID == null || m_objFilter.CityID.Length == 0)
                    {
                        return null;
                    }

                    return Convert.ToInt32(m_objFilter.CityID[0]);
                }
                else
                {
                    if (m_cellOids.Length > 0)
                    {
                        // Array mode looks up the first cell and takes its city; the result is
                        // null when the array is empty or the cell is not found.
                        CSector cell= CSector.GetById(m_cellOids[0]);
                        if (cell != null) return cell.CityId;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// 查询的小区个数或ELEMENT ID个数
        /// </summary>
        public int CellOidCount
        {
            get
            {
                // Reflects the constructor's count until Prepare recomputes it from the resolved
                // oids.
                return cellOidLength;
            }
        }
        /// <summary>
        /// 清理
        /// </summary>
        public void Cleanup()
        {
            // Call this after the queries that use SqlPart; TempTableName is empty unless Prepare
            // chose the join mode.
            NeiOptimizeBaseHelper.DropTempTable(TempTableName, JobProgressListener);
        }

        public IJobProgressListener JobProgressListener
        {
            // While no listener has been set, every read falls back to the service locator.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        private int cellOidLength = 0;
    }
}
