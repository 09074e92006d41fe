/*
 * Analysis item that checks an object filter and fills in its defaults, then runs
 * BtsDimensionAnalysis on it and wraps the value in an OBJECT_FILTER result.
 */
using System;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.UITools;
using RNOP.UIDS.Analysis;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    /// <summary>
    /// 对象过滤 条件分析项
    /// </summary>
    public class ObjectFilterAlysItem : AlysItem
    {
        ObjFilter m_objFilter = null;
        /// <summary>
        /// Write-only; it must be set before GetResult is called, or GetResult throws
        /// ArgumentNullException.
        /// </summary>
        public ObjFilter ObjFilter
        {
            set { m_objFilter = value; }
        }

        /// <summary>
        /// 获取结果
        /// </summary>
        /// <returns></returns>
        public override AlysResult GetResult()
        {
            if (m_objFilter != null)
            {
                //如果条件都为空则不规则计算比例
                if ((m_objFilter.BscID == null || m_objFilter.BscID.Length == 0) 
                    && (m_objFilter.BtsID == null || m_objFilter.BtsID.Length == 0) 
                    && (m_objFilter.CellOid== null || m_objFilter.CellOid.Length == 0)
                    && m_objFilter.Vendor.Length==0)
                {
                    // With no BSC, BTS, cell or vendor entries, the item returns SKIP instead of
                    // analysing; Vendor is read without a null check, so it must be non-null.
                    logger.Info("跳过ObjectFilterAlysItem的分析项计算");
                    return new AlysResult(ResultItemId.OBJECT_FILTER, "SKIP"
                  , "");
                }
                //缺省采集日期是当天
                if (m_objFilter.AcquireTime == null || m_objFilter.AcquireTime.Start == null || m_objFilter.AcquireTime.End == null)
                {
                    // Missing times are replaced on the caller's own filter object, with today's
                    // start time used as both start and end.
                    m_objFilter.AcquireTime = new AlysTime(RNOP.UIDS.UITools.Date.Today.StartTime, RNOP.UIDS.UITools.Date.Today.StartTime);
                }
                //忙时范围缺省全天
                if (m_objFilter.HourRange == null)
                {
                    // HourRange is also set in place on the same filter.
                    m_objFilter.HourRange = 0;
                }

                //执行分析
                ICounterItemAnalysis cia = new BtsDimensionAnalysis(m_objFilter);
                AlysResult ua = new AlysResult(ResultItemId.OBJECT_FILTER, cia.GetResultItemValue()
                    , "");

                return ua;

            }
            else
            {
                throw new ArgumentNullException();
            }
        }
    }
}
