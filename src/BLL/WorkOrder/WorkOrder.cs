/*
 * Business layer for work orders that mostly passes calls straight to WorkOrderData's static
 * members; only AddComplaintData goes through the wod instance. The query methods join
 * WorkOrderCondition texts with " and " into one condition string. GetComplaintDaysOfState and
 * GetDipatchDaysOfState fetch a city's orders over the window from start up to end, then map each
 * day in it to a state code through GetStateOfDay.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.DAL.WorkOrder;
using RNOP.UIDS.CDMA.Model.Service;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// Implements IWorkOrder; wod is the only instance state and only AddComplaintData uses it.
    /// </summary>
    [ServiceImplementation]
    public class WorkOrder : IWorkOrder
    {
        private WorkOrderData wod = new WorkOrderData();
        /// <summary>
        /// Column names used both to build the query conditions and to pick each day's rows from
        /// the fetched table.
        /// </summary>
        private const string ENTER_TIME = "enter_time";
        private const string CUR_STATUS = "cur_process_status";
        private const string GENERATE_TIME = "generate_time";

        /// <summary>
        /// Conditions are joined with " and " and no separator after the last one, so A, B and C
        /// give "A and B and C"; an empty list passes an empty string to the data layer.
        /// </summary>
        public MDataTable GetOrigOrderInfo(IList<WorkOrderCondition> workOrderConditions)
        {
            string strCondition = "";
            for (int i = 0; i < workOrderConditions.Count; i++)
            {
                strCondition += workOrderConditions[i].ToString();
                if (i < workOrderConditions.Count - 1)
                    strCondition += " and ";
            }
            return WorkOrderData.GetOrigOrderInfo(strCondition);
        }

        public MDataTable GetDipatchOrderInfo(IList<WorkOrderCondition> workOrderConditions)
        {
            string strCondition = "";
            for (int i = 0; i < workOrderConditions.Count; i++)
            {
                strCondition += workOrderConditions[i].ToString();
                if (i < workOrderConditions.Count - 1)
                    strCondition += " and ";
            }
            return WorkOrderData.GetDipatchOrderInfo(strCondition);
        }

        public WfCfgService AddNewComplaintOrder(WfCfgService param)
        {
            WfCfgService ds = WorkOrderData.AddNewComplaintOrder(param);
            return ds;
        }

        public bool AddNewDipatchOrderInfo(WfCfgService param, IDictionary<string, object> dicColValue)
        {
            return WorkOrderData.AddNewDipatchOrderInfo(param, dicColValue);
        }

        public WfCfgService UpdateOrder(int serviceId, WfCfgService param)
        {
            WfCfgService ds = WorkOrderData.UpdateOrder(serviceId, param);
            return ds;
        }

        public bool UpdateComplaintOrder(string wf_sn, IDictionary<string, object> pairColValue)
        {
            // A missing serial number or an empty update set is rejected before the data layer is
            // called, logged at debug level, and returns false.
            if (string.IsNullOrEmpty(wf_sn))
            {
                LogHandle.Debug("网优平台工单编号为空，更新工单信息失败");
                return false;
            }
            if (pairColValue == null || pairColValue.Count == 0)
            {
                LogHandle.Debug("没有需要更新的字段");
                return false;
            }
            return WorkOrderData.UpdateComplaintOrder(wf_sn, pairColValue);
        }

        /// <summary>
        /// Unlike UpdateComplaintOrder, the arguments go to the data layer unchecked.
        /// </summary>
        public bool UpdateDipatchOrderInfo(string wf_sn, IDictionary<string, object> pairColValue)
        {
            return WorkOrderData.UpdateDipatchOrderInfo(wf_sn, pairColValue);
        }


        public IList<string> GetDeptList(int cityId)
        {
            return WorkOrderData.GetDeptList(cityId);
        }

        public IList<RNOP.UIDS.Model.BaseObject> GetPersonList(string deptName)
        {
            return WorkOrderData.GetPersonList(deptName);
        }

        public string GetCityNameByZJZDCity(string zjzdCityId)
        {
            return WorkOrderData.GetCityNameByZJZDCity(zjzdCityId);
        }

        public string GetZjzjCityIdByCityName(string cityName)
        {
            return WorkOrderData.GetZjzjCityIdByCityName(cityName);
        }


        public WfCfgService AddComplaintData(WfCfgService param)
        {
            return wod.AddComplaintDataList(param);
        }

        public IDictionary<DateTime, int> GetComplaintDaysOfState(int cityId, DateTime start, DateTime end)
        {
            IDictionary<DateTime, int> dictionary = new Dictionary<DateTime, int>();
            string strCondition = "";
            // The CloseOpenInterval window includes start and excludes end, matching the day loop
            // below.
            WorkOrderCondition workOrderCondition = new WorkOrderCondition(ENTER_TIME, OrderConditionOp.CloseOpenInterval, start, end);
            strCondition += workOrderCondition.ToString();
            workOrderCondition = new WorkOrderCondition("city_id", OrderConditionOp.EqualTo, cityId);
            strCondition += " and " + workOrderCondition;
            MDataTable table = WorkOrderData.GetOrigOrderInfo(strCondition);
            // A null table gives an empty dictionary, not one entry per day.
            if (table == null) return dictionary;
            // One entry per day until start.AddDays(i) reaches end: start on the 1st at 00:00 and
            // end on the 4th at 00:00 give keys for the 1st, 2nd and 3rd. An end with a time of
            // day adds its last partial day.
            for (int i = 0;start.AddDays(i) < end; i++)
            {
                // Each day's rows are picked by writing that day's bounds into the filter text as
                // formatted DateTime values.
                DataRow[] rows = table.Select(
                    ENTER_TIME + ">='" + start.AddDays(i) + "' and " + ENTER_TIME + "<'" + start.AddDays(i + 1) + "'");
                int state = GetStateOfDay(rows);
                dictionary.Add(start.AddDays(i), state);
            }
            return dictionary;
        }

        public IDictionary<DateTime, int> GetDipatchDaysOfState(int cityId, DateTime start, DateTime end)
        {
            IDictionary<DateTime, int> dictionary = new Dictionary<DateTime, int>();
            string strCondition = "";
            WorkOrderCondition workOrderCondition = new WorkOrderCondition(GENERATE_TIME, OrderConditionOp.CloseOpenInterval, start, end);
            strCondition += workOrderCondition.ToString();
            workOrderCondition = new WorkOrderCondition("city_id", OrderConditionOp.EqualTo, cityId);
            strCondition += " and " + workOrderCondition;
            MDataTable table = WorkOrderData.GetDipatchOrderInfo(strCondition);
            if (table == null) return dictionary;
            // Same day loop as GetComplaintDaysOfState, keyed on generate_time instead of
            // enter_time.
            for (int i = 0; start.AddDays(i) < end; i++)
            {
                DataRow[] rows = table.Select(
                    GENERATE_TIME + ">='" + start.AddDays(i) + "' and " +
                    GENERATE_TIME + "<'" + start.AddDays(i + 1) + "'");
                int state = GetStateOfDay(rows);
                dictionary.Add(start.AddDays(i), state);
            }
            return dictionary;
        }

        public bool AddLog(int province_id, DateTime dateStart, int last_sec, string invoke_client_id, string invoke_server_id, int isOK, int inNo, int outNo, string strInput, string strOutput, string failMessage)
        {
            return WorkOrderData.AddLog(province_id, dateStart, last_sec, invoke_client_id, invoke_server_id, isOK, inNo, outNo, strInput, strOutput, failMessage);
        }

        public string GetAppValue(string appKey)
        {
            // A null or empty key returns null without a lookup.
            if (string.IsNullOrEmpty(appKey)) return null;
            return WorkOrderData.GetAppValue(appKey);
        }

        /// <summary>
        /// Returns 0 for a day with no rows, 1 if any row's trimmed status is "1", and 2 when rows
        /// exist but none has status 1. Statuses 3 and 1 give 1; statuses 3 and 2 give 2.
        /// </summary>
        private static int GetStateOfDay(IEnumerable<DataRow> rows)
        {
            int state = 0;
            foreach (DataRow row in rows)
            {
                if (row[CUR_STATUS].ToString().Trim() == "1")
                {
                    // Breaking at the first status 1 keeps the later assignment of 2 from
                    // overwriting it.
                    state = 1; break;
                }
                state = 2;
            }
            return state;
        }
    }
}
