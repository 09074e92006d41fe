/*
 * Declares work order operations for complaint and dispatch orders. It covers queries by
 * WorkOrderCondition lists, adding and updating orders, department and person lookups, and
 * conversion between city identifiers and city names. It also provides per-day counts over a date
 * range, interface call logging and app setting lookup.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Service;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 工单：投诉工单和派发工单的查询、录入、更新，工单接口的日志和配置
    /// </summary>
    public interface IWorkOrder
    {
        MDataTable GetOrigOrderInfo(IList<WorkOrderCondition> workOrderConditions);
        MDataTable GetDipatchOrderInfo(IList<WorkOrderCondition> workOrderConditions);
        WfCfgService AddNewComplaintOrder(WfCfgService param);
        /// <summary>
        /// Takes a string-keyed value map alongside the WfCfgService.
        /// </summary>
        bool AddNewDipatchOrderInfo(WfCfgService param, IDictionary<string, object> dicColValue);
        WfCfgService UpdateOrder(int serviceId, WfCfgService param);
        /// <summary>
        /// Both update calls select the order by wf_sn and take a string-keyed value map.
        /// </summary>
        bool UpdateComplaintOrder(string wf_sn, IDictionary<string, object> pairColValue);
        bool UpdateDipatchOrderInfo(string wf_sn, IDictionary<string, object> pairColValue);
        IList<string> GetDeptList(int cityId);
        IList<RNOP.UIDS.Model.BaseObject> GetPersonList(string deptName);
        string GetCityNameByZJZDCity(string zjzdCityId);
        string GetZjzjCityIdByCityName(string cityName);
        WfCfgService AddComplaintData(WfCfgService param);
        /// <summary>
        /// Returns an int for each DateTime key between start and end for the city.
        /// </summary>
        IDictionary<DateTime, int> GetComplaintDaysOfState(int cityId, DateTime start, DateTime end);
        IDictionary<DateTime, int> GetDipatchDaysOfState(int cityId, DateTime start, DateTime end);
        /// <summary>
        /// Records one interface call: province, start time, last_sec, client and server ids, isOK,
        /// input and output numbers and texts, and a failure message.
        /// </summary>
        bool AddLog(int province_id, DateTime dateStart, int last_sec, string invoke_client_id, string invoke_server_id, int isOK, int inNo, int outNo, string strInput, string strOutput, string failMessage);
        string GetAppValue(string appKey);
    }
}
