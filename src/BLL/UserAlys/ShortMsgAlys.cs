/*
 * Queries raw call detail records for short-message analysis and returns them as an MDataTable.
 * QueryShortMsg narrows the object scope by BSC, by city, or through a temporary table of sector
 * ids. It then adds a time window and a call-type condition and hands the columns and conditions
 * to the ICdlQuery service. Progress is reported through JobProgressListener, and the finally
 * block removes any temporary table the query created.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    [ServiceImplementation]
    public class ShortMsgAlys : IShortMsgAlys
    {
        private IJobProgressListener _progressListener;
        /// <summary>
        /// While no listener has been set, every read falls back to the service locator; the
        /// resolved instance is not stored.
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }
        /// <summary>
        /// 按小区查询问题点投诉量
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="alysTime"></param>
        /// <param name="objFilter"></param>
        /// <param name="srvType"></param>
        /// <param name="callType"></param>
        /// <returns></returns>
        public MDataTable QueryShortMsg(int cityId, int vendorId, int versionId,
            AlysTime alysTime, ObjFilter objFilter, int[] srvType, int[] callType)
        {
            // Stays null unless the sector branch below saves a temporary table; finally uses it
            // to decide whether a table must be dropped.
            string tmpTableName = null;
            try
            {
                var sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                JobProgressListener.ReportWorkProgress("初始化查询条件");
                CdlQueryColumns cols = new CdlQueryColumns(vendorId, versionId);
                CdlQueryCondition conds = new CdlQueryCondition(vendorId, versionId);

                // Scope precedence: BSC ids win, then city ids when no district is given; any
                // other filter is resolved to sectors and saved to a temporary table keyed on oid.
                if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                    conds.Add("init_bsc_oid", ConditionOp.In, objFilter.BscOid);
                else if (objFilter.CityID != null && objFilter.CityID.Length > 0 && objFilter.DistrictID == null)
                    conds.Add("city_id", ConditionOp.In, objFilter.CityID);
                else
                {
                    MDataTable sectors = SectorData.FindSectors(objFilter);
                    // When no sectors match, an empty table is returned without querying; finally
                    // still runs, with tmpTableName null.
                    if(sectors.Rows.Count == 0 ) return new MDataTable();
                    tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectors, "oid");
                }
                
                cols.AddCommonFields("cur_subscriber_number", "init_bsc_oid", "init_site_oid", "init_sector_oid",
                    "init_carr_oid", "init_carr_freq", "service_type", "call_type");
                if (vendorId == 2)
                {
                    cols.AddByCounterIds("ML0260000202055");  // 诺西不包含被叫字段
                }
                if (alysTime.HasHours)
                {
                    // With one hour, EndDate is overwritten on the caller's AlysTime and the
                    // window is that single hour of the end day. For example, hour 9 gives [09:00,
                    // 10:00) and StartDate is not used.
                    if (alysTime.Hours.Length == 1)
                    {
                        alysTime.EndDate = new DateTime(alysTime.EndDate.Year, alysTime.EndDate.Month, alysTime.EndDate.Day, (int)alysTime.Hours[0], 0, 0);
                        conds.Add("call_start_time", ConditionOp.CloseOpenInterval, alysTime.EndDate, alysTime.EndDate.AddHours(1));
                    }
                    else
                    {
                        // With several hours, the window covers whole days from StartDate up to
                        // the midnight after EndDate, and s_hour then limits rows to the chosen
                        // hours.
                        conds.Add("call_start_time", ConditionOp.CloseOpenInterval, alysTime.StartDate, alysTime.EndDate.Date.AddDays(1));
                        conds.Add("s_hour", ConditionOp.In, alysTime.Hours);
                    }
                }
                else
                {
                    conds.Add("call_start_time", ConditionOp.CloseOpenInterval, alysTime.StartDate, alysTime.EndDate);
                }
                // Only the first callType element is applied.
                conds.Add("call_type", callType[0]);

                ICdlQuery bll = ServiceLocator.GetInstance<ICdlQuery>();
                bll.JobProgressListener = JobProgressListener;

                // tmpTableName is null for the BSC and city branches and names the sector table
                // otherwise; init_sector_oid is passed alongside it.
                MDataTable result = bll.Query(cityId, cols, conds, tmpTableName, "init_sector_oid");
                System.Diagnostics.Debug.WriteLine("获取原始数据时间:" + sw.Elapsed);
                System.Diagnostics.Debug.WriteLine("原始数据:" + result.Rows.Count + "行 " + result.Columns.Count + "列");
                return result;
            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it, so the cleanup in finally still runs.
                LogHandle.Info(ex);
                throw ex;
            }
            finally
            {
                //清理临时表
                if (string.IsNullOrEmpty(tmpTableName))
                    JobProgressListener.ReportWorkProgress("查询数据完成");
                else
                {
                    JobProgressListener.ReportWorkProgress("删除临时表");
                    AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
                }
            }
        }
    }
}
