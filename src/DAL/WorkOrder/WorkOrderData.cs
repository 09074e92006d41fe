/*
 * Reads and writes complaint and dispatch work order rows, blind-spot records and service call
 * logs by building SQL text and running it through Share.AdoNetHelper.Instance. Incoming
 * WfCfgService.ServiceContent dictionaries become column and value lists: text is quoted through
 * EscapeSql, numbers are rendered by ToSqlNumber, dates go through the helper's
 * GetDateTimeExpression, and update column names pass CheckColumnName. New order numbers join the
 * city abbreviation from cfg_city, the current date and a per-day index one above the highest
 * wf_day_sn already stored. City rows, app config values, city code relations and code-mapping
 * tables are cached in static fields that are loaded on first use and shared by all callers. Most
 * public methods catch exceptions, log them through LogHandle and return null, false or an error
 * WfCfgService rather than throwing.
 */
using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Service;
using System.Data.Common;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.DAL.WorkOrder
{
  using Share = RNOP.UIDS.DAL.Share;

  /// <summary>
  /// 工单数据库操作类
  /// </summary>
  public class WorkOrderData
  {
    /// <summary>
    /// 最高投诉级别值（面向工单管理系统用户）
    /// </summary>
    static Dictionary<string, string> dicServiceOption = new Dictionary<string, string>();

    /// <summary>
    /// 分类值（面向工单管理系统用户）
    /// </summary>
    static Dictionary<string, string> dicComplaintCategory = new Dictionary<string, string>();

    /// <summary>
    /// 存储cfg_app_confgi表中的值
    /// </summary>
    static Dictionary<string, string> dicAppValue;

    /// <summary>
    /// 存储城市ID对应对象
    /// </summary>
    static Dictionary<string, DataRow> dicCityRow;

    /// <summary>
    /// Holds the same cfg_city rows as dicCityRow so they can be filtered by name. setCity assigns
    /// it last, after dicCityRow is built, so a non-null tableCity means dicCityRow is filled too.
    /// </summary>
    static MDataTable tableCity;


    /// <summary>
    /// 存储与中兴工单的城市对应关系
    /// </summary>
    static Dictionary<string, string> dicCityRelation;
    /// <summary>
    /// 构造函数
    /// </summary>
    public WorkOrderData()
    {
    }

    /// <summary>
    /// 查询原始工单表
    /// </summary>
    /// <param name="condition">条件部分，不含where关键字</param>
    /// <returns>查询结果</returns>
    public static MDataTable GetOrigOrderInfo(string condition)
    {
      // The "where 1=1" lets an optional condition be appended with a leading " and " without
      // checking whether it is the first clause.
      string sql = "select {0} from wf_zjzd_orig_compliant_order where 1=1 {1}";
      try
      {
        // The shared column list may end with a comma, so one trailing comma is cut off to keep
        // the select list valid.
        string columns = SqlContent.sqlWfZjzdOrigCompliantOrder;
        if (columns.EndsWith(","))
          columns = columns.Substring(0, columns.Length - 1);
        // A blank condition adds nothing. Any other condition is appended verbatim, so it must
        // already be a valid SQL fragment without "where". A null condition throws at Trim and
        // lands in the catch.
        sql = string.Format(sql, columns,
          string.IsNullOrEmpty(condition.Trim()) ? string.Empty : " and " + condition);

        // FormatTable returns the same table it is given, so the result is the raw query output
        // with captions set up.
        MDataTable mdt = MDataTable.TableToMTable(Share.AdoNetHelper.Instance.QueryDataTable(sql));
        mdt = FormatTable(mdt);
        mdt.SetupCaptions();
        return mdt;
      }
      catch (Exception exp)
      {
        // Every failure is logged and turned into null, so callers must check for null before
        // using the table.
        LogHandle.Error(exp.Message, exp);
        return null;
      }
    }

    /// <summary>
    /// 查询已派发工单表
    /// </summary>
    /// <param name="condition">条件部分，不含where关键字</param>
    /// <returns>查询结果</returns>
    public static MDataTable GetDipatchOrderInfo(string condition)
    {
      // Same pattern as GetOrigOrderInfo, but against the dispatched order table and its own
      // column list.
      string sql = "select {0} from wf_zjzd_dipatch_order where 1=1 {1}";
      try
      {
        string columns = SqlContent.sqlWfZjzdDipatchOrder;
        if (columns.EndsWith(","))
          columns = columns.Substring(0, columns.Length - 1);
        sql = string.Format(sql, columns,
          string.IsNullOrEmpty(condition.Trim()) ? string.Empty : " and " + condition);

        MDataTable mdt = MDataTable.TableToMTable(Share.AdoNetHelper.Instance.QueryDataTable(sql));
        mdt = FormatTable(mdt);
        mdt.SetupCaptions();
        return mdt;
      }
      catch (Exception exp)
      {
        // Returns null on any failure, just like GetOrigOrderInfo.
        LogHandle.Error(exp.Message, exp);
        LogHandle.Error(exp.Message, exp);
        return null;
      }
    }

    /// <summary>
    /// 新增投诉工单
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public static WfCfgService AddNewComplaintOrder(WfCfgService param)
    {
      // The response object comes from the configuration of service 601. Only the two success
      // paths fill its ServiceContent; error paths return a fresh object from NewErrorParam.
      WfCfgService result = WfCfgService.GetServiceParam(601, false);

      try
      {
        // Without src_main_sn the method returns error code 1 before it looks up any city or
        // touches the database.
        string src_msn;   //投诉工单系统主键
        if (param.ServiceContent.ContainsKey("src_main_sn"))
          src_msn = param.ServiceContent["src_main_sn"].ToString().Trim();
        else
          return WfCfgService.NewErrorParam(1, 0, "输入参数错误，无法解析： no src_main_sn");

        string sql = "insert into wf_zjzd_orig_compliant_order({0}) values({1})";
        #region 定义sql语句片段

        // These 21 fixed columns take their values, in the same order, from the five formatted
        // values and the 16-item literal below. Adding a column here without adding a value in the
        // same position shifts every later value.
        string columnPart = "city_id,wf_sn,wf_day_sn,enter_time,latest_reponse_time,solve_person,cur_process_status," +
          "cur_suspend_status,request_start_time,request_stop_time,permit_start_time,permit_stop_time,cue_finish_status," +
          "finish_remark,dispatch_solv_order_status,dispatch_solv_order_num,related_order1,related_order2,related_order3,related_order4,related_order5,";

        // belonged_city is read without a key check. If the key is missing, a KeyNotFoundException
        // goes to the catch and the result is error code 55.
        string strCity = param.ServiceContent["belonged_city"].ToString();
        // An external city code such as "HZ" becomes the RNOP name through dicCityRelation. A
        // value with no match passes through unchanged.
        strCity = GetCityNameByZJZDCity(strCity);
        if (string.IsNullOrEmpty(strCity))
          throw new Exception("城市名称为空，无法进行解析入库");
        // GetCityIdByCityName returns -1 when neither the name nor its translated form is found in
        // cfg_city.
        int cityId = GetCityIdByCityName(strCity);
        if (cityId == -1)
          throw new Exception("未能找到对应城市ID，城市名称：" + strCity);
        string cityAbName = GetCityAbName(cityId);
        string rnopSn;    //RNOP工单主键
        DateTime datenow = DateTime.Now;
        // The order number takes the form abbreviation-yyyyMMdd-index. Month and day are
        // zero-padded, so month 3 and day 5 give "0305" after the year, and the index is the next
        // free wf_day_sn for that prefix.
        rnopSn = cityAbName + "-" + datenow.Year + datenow.Month.ToString().PadLeft(2, '0') + datenow.Day.ToString().PadLeft(2, '0') +
          "-" + GetIndexFromDate(cityAbName, datenow, 1);

        // latest_reponse_time is first_recept_time plus reponse_duration hours. For example, 08:00
        // plus "24" gives 08:00 the next day, and "1.5" adds 90 minutes. Both values are parsed
        // with the current culture, and a parse failure becomes error code 55.
        DateTime d = DateTime.Parse(param.ServiceContent["first_recept_time"].ToString());
        DateTime dClose = d.AddHours(double.Parse(param.ServiceContent["reponse_duration"].ToString()));
        string valuesPart = "";
        valuesPart += string.Format("{0},", cityId);
        valuesPart += string.Format("'{0}',", rnopSn);
        // wf_day_sn comes from a second GetIndexFromDate call with the same arguments that
        // produced the suffix of rnopSn.
        valuesPart += string.Format("{0},", GetIndexFromDate(cityAbName, datenow, 1));
        // enter_time is the local time of this insert, not the incoming first_recept_time.
        valuesPart += string.Format("{0},", Share.AdoNetHelper.Instance.GetDateTimeExpression(datenow));
        valuesPart += string.Format("{0},", Share.AdoNetHelper.Instance.GetDateTimeExpression(dClose));
        // In column order this fills solve_person=null, cur_process_status=1,
        // cur_suspend_status=1, four request/permit times=null, cue_finish_status=0,
        // finish_remark=null, dispatch_solv_order_status=1, dispatch_solv_order_num=0 and
        // related_order1..5=null.
        valuesPart += "null,1,1,null,null,null,null,0,null,1,0,null,null,null,null,null,";

        // Each input entry adds at most one column. Four keys are matched case-insensitively and
        // handled specially. Every other key is used only if it equals, case-sensitively, a
        // FieldName in ServiceInputColumns; keys with no match are skipped.
        foreach (var item in param.ServiceContent)
        {
          if (item.Key.ToLower() == "belonged_city")
          {
            columnPart += "belonged_city,";
            valuesPart = valuesPart + "'" + EscapeSql(strCity) + "',";
          }
          else if (item.Key.ToLower() == "urgent_flag")
          {
            columnPart += "urgent_flag,";
            string s = item.Value.ToString();
            // Codes 1, 2 and 3 are stored as the texts 一般 (general), 重要 (important) and 紧急
            // (urgent). Any other value is stored as given.
            if (s == "1")
            {
              s = "一般";
            }
            else if (s == "2")
            {
              s = "重要";
            }
            else if (s == "3")
            {
              s = "紧急";
            }
            valuesPart = valuesPart + "'" + EscapeSql(s) + "',";
          }
          else if (item.Key.ToLower() == "service_option")
          {
            columnPart += "service_option,";
            // The mapped value is inserted unquoted, as a number. Ids missing from the map become
            // "77".
            valuesPart = valuesPart + GetServiceOption(item.Value.ToString()) + ",";
          }
          else if (item.Key.ToLower() == "complaint_category")
          {
            columnPart += "complaint_category,";
            // Inserted unquoted like service_option. Ids missing from the map become "7722".
            valuesPart = valuesPart + GetComplaintCategory(item.Value.ToString()) + ",";
          }
          else
          {
            foreach (WfCfgServiceParam para in param.ServiceInputColumns)
            {
              if (para.FieldName == item.Key)
              {
                columnPart += string.Format("{0},", para.DbFieldName);
                // DataType 1 is stored as quoted text and 2 or 3 as a number through ToSqlNumber,
                // which throws on non-numeric input. 4 or 5 is parsed as a date. 6, 10 and any
                // other type store null.
                switch (para.DataType)
                {
                  case 1:
                    valuesPart += string.Format("'{0}',", EscapeSql(Convert.ToString(item.Value)));
                    break;
                  case 2:
                  case 3:
                    valuesPart += string.Format("{0},", ToSqlNumber(item.Value));
                    break;
                  case 4:
                  case 5:
                    valuesPart += string.Format("{0},", Share.AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(item.Value.ToString())));
                    break;
                  case 6:
                    valuesPart += "null,";
                    break;
                  case 10:
                    valuesPart += "null,";
                    break;
                  default:
                    valuesPart += "null,";
                    break;
                }
                // Stops at the first configured parameter with this FieldName, so a key never adds
                // two columns.
                break;
              }
            }
          }
        }
        #endregion
        //存在主键一致的工单---无事干啥
        string sqlGetWfSn = string.Format("select src_main_sn,wf_sn,enter_time from wf_zjzd_orig_compliant_order where src_main_sn = '{0}'", EscapeSql(src_msn));
        // The duplicate check runs after the value list is built but before the insert. A matching
        // src_main_sn returns the stored WF_SN and ENTER_TIME with return_code 0 and
        // is_repeat_recept YES, and nothing is inserted.
        MDataTable dt = MDataTable.TableToMTable(Share.AdoNetHelper.Instance.QueryDataTable(sqlGetWfSn));
        if (dt != null && dt.Rows.Count > 0)
        {
          result.ServiceContent.Add("return_code", 0);
          result.ServiceContent.Add("src_main_sn", src_msn);
          result.ServiceContent.Add("rnop_main_sn", dt.Rows[0]["WF_SN"].ToString());
          result.ServiceContent.Add("belonged_city", GetCityName(cityId));
          result.ServiceContent.Add("is_repeat_recept", "YES");
          result.ServiceContent.Add("first_recept_time", DateTime.Parse(dt.Rows[0]["ENTER_TIME"].ToString()));
          result.ServiceContent.Add("message", "");
          return result;
        }
        // Every fragment above ends with a comma, so one trailing comma is removed from each list
        // before it goes into the insert.
        if (columnPart.Length > 0 && columnPart.EndsWith(","))
          columnPart = columnPart.Substring(0, columnPart.Length - 1);
        if (valuesPart.Length > 0 && valuesPart.EndsWith(","))
          valuesPart = valuesPart.Substring(0, valuesPart.Length - 1);


        sql = string.Format(sql, columnPart, valuesPart);
        // DoExecute returns the affected row count. Zero rows gives error code 1 instead of a
        // success response.
        if (Share.AdoNetHelper.Instance.DoExecute(sql) > 0)
        {
          result.ServiceContent.Add("return_code", 0);
          result.ServiceContent.Add("src_main_sn", src_msn);
          result.ServiceContent.Add("rnop_main_sn", rnopSn);
          result.ServiceContent.Add("belonged_city", GetCityName(cityId));
          result.ServiceContent.Add("is_repeat_recept", "NO");
          // On a fresh insert, first_recept_time in the reply is the insert time datenow, matching
          // enter_time rather than the input value.
          result.ServiceContent.Add("first_recept_time", datenow);
          result.ServiceContent.Add("message", "");
          return result;
        }
        else
          return WfCfgService.NewErrorParam(1, 0, "输入参数错误，无法解析：fail insert 601");
      }
      catch (Exception exp)
      {
        LogHandle.Error(exp.Message, exp);
        // Any exception from a lookup, parse or query, including the city errors thrown above,
        // becomes error code 55 carrying the exception message.
        return WfCfgService.NewErrorParam(55, 0, exp.Message);
      }

    }

    /// <summary>
    /// 录入己派发工单表
    /// </summary>
    /// <param name="param">录入内容</param>
    /// <param name="dicColValue">扩展字段参数值对</param>
    /// <returns></returns>
    public static bool AddNewDipatchOrderInfo(WfCfgService param, IDictionary<string, object> dicColValue)
    {
      // Stays false on every failure path, including an existing order number. Failures are only
      // logged, so callers get no reason.
      bool result = false;
      try
      {
        #region 整理传入的参数为SQL合格参数
        // Both dictionaries must be non-null and non-empty. Mandatory keys are checked one by one
        // below, each with its own message.
        if (param == null ||
          param.ServiceContent == null || param.ServiceContent.Count == 0 ||
          dicColValue == null || dicColValue.Count == 0)
        {
          throw new Exception("参数不完整，添加失败");
        }

        // The two builders grow in step. Each pair of Append calls adds one column and its value;
        // the first pair has no leading comma and every later pair starts with one.
        StringBuilder colPart = new StringBuilder();
        StringBuilder valPart = new StringBuilder();

        //先解析城市代码
        if (!param.ServiceContent.ContainsKey("city_name"))
        {
          throw new Exception("城市名称为空，无法进行解析入库");
        }
        string cityName = param.ServiceContent["city_name"].ToString();
        // Unlike AddNewComplaintOrder, there is no empty-name check here, so an unknown or empty
        // name reaches GetCityIdByCityName and is rejected through -1.
        cityName = GetCityNameByZJZDCity(cityName);
        int cityId = GetCityIdByCityName(cityName);
        if (cityId == -1)
          throw new Exception("未能找到对应城市ID，城市名称：" + cityName);

        colPart.Append("city_id"); valPart.Append(cityId.ToString());
        colPart.Append(",city_name"); valPart.Append(",'" + EscapeSql(cityName) + "'");

        //再根据城市缩写和时间，生成RNOP特定格式工单系统的单号
        string cityAbName = GetCityAbName(cityId);
        DateTime dateNow = DateTime.Now;
        // Order type 2 makes GetIndexFromDate read wf_zjzd_dipatch_order, so dispatch numbers are
        // counted separately from complaint numbers.
        int index = GetIndexFromDate(cityAbName, dateNow, 2);
        string rnopWfSn;
        rnopWfSn = cityAbName + "-" + dateNow.Year + dateNow.Month.ToString().PadLeft(2, '0') + dateNow.Day.ToString().PadLeft(2, '0') +
          "-" + index;

        // The generated number is written back into the caller's ServiceContent. It stays there
        // even if the insert later fails or is skipped.
        if (!param.ServiceContent.ContainsKey("rnop_wf_sn")) { param.ServiceContent.Add("rnop_wf_sn", null); }
        param.ServiceContent["rnop_wf_sn"] = rnopWfSn;

        // The same generated number goes into both wf_sn and rnop_wf_sn. Several fields below are
        // likewise stored twice, once under an rnop_ column.
        colPart.Append(",wf_sn"); valPart.Append(",'" + rnopWfSn + "'");
        colPart.Append(",rnop_wf_sn"); valPart.Append(",'" + rnopWfSn + "'");
        colPart.Append(",wf_day_sn"); valPart.Append("," + index);

        if (!param.ServiceContent.ContainsKey("wf_type_id"))
        {
          throw new Exception("wf_type_id为空，无法解析入库");
        }
        // ToSqlNumber throws on non-numeric text, which ends the method with false.
        string typeId = ToSqlNumber(param.ServiceContent["wf_type_id"].ToString());
        colPart.Append(",wf_type_id"); valPart.Append("," + typeId);
        colPart.Append(",rnop_wf_type_id"); valPart.Append("," + typeId);

        if (!param.ServiceContent.ContainsKey("wf_context_id"))
        {
          throw new Exception("wf_context_id为空，无法解析入库");
        }
        string contextId = ToSqlNumber(param.ServiceContent["wf_context_id"].ToString());
        colPart.Append(",wf_context_id"); valPart.Append("," + contextId);
        colPart.Append(",rnop_wf_context_id"); valPart.Append("," + contextId);

        if (!param.ServiceContent.ContainsKey("severity"))
        {
          throw new Exception("severity为空，无法解析入库");
        }
        // A trimmed "2" becomes 紧急 and "3" becomes 严重; anything else, including "1", becomes 一般.
        // The raw code also goes into rnop_severity as a number, so non-numeric input fails the
        // whole insert.
        string sevIn = param.ServiceContent["severity"].ToString();
        string sev = "一般";
        if (sevIn.Trim() == "2")
        {
          sev = "紧急";
        }
        else if (sevIn.Trim() == "3")
        {
          sev = "严重";
        }
        colPart.Append(",severity"); valPart.Append(",'" + sev + "'");
        colPart.Append(",rnop_severity"); valPart.Append("," + ToSqlNumber(sevIn));


        if (!param.ServiceContent.ContainsKey("order_cause"))
        {
          throw new Exception("order_cause为空，无法解析入库");
        }
        string orderCause = param.ServiceContent["order_cause"].ToString();
        colPart.Append(",order_cause"); valPart.Append(",'" + EscapeSql(orderCause) + "'");
        colPart.Append(",rnop_order_cause"); valPart.Append(",'" + EscapeSql(orderCause) + "'");

        if (!param.ServiceContent.ContainsKey("order_desc"))
        {
          throw new Exception("order_desc为空，无法解析入库");
        }
        string orderDesc = param.ServiceContent["order_desc"].ToString();
        colPart.Append(",order_desc"); valPart.Append(",'" + EscapeSql(orderDesc) + "'");
        colPart.Append(",rnop_order_desc"); valPart.Append(",'" + EscapeSql(orderDesc) + "'");

        colPart.Append(",generate_time"); valPart.Append("," + Share.AdoNetHelper.Instance.GetDateTimeExpression(dateNow));

        if (!param.ServiceContent.ContainsKey("req_person"))
        {
          throw new Exception("req_person为空，无法解析入库");
        }
        string reqPerson = param.ServiceContent["req_person"].ToString();
        colPart.Append(",req_person"); valPart.Append(",'" + EscapeSql(reqPerson) + "'");
        // The requester is also recorded as dispatch_person.
        colPart.Append(",dispatch_person"); valPart.Append(",'" + EscapeSql(reqPerson) + "'");

        // Optional. An empty value adds neither column, and a present value is also stored as
        // receive_person.
        if (param.ServiceContent.ContainsKey("approve_nop_person"))
        {
          string apNopPerson = param.ServiceContent["approve_nop_person"].ToString();
          if(!string.IsNullOrEmpty(apNopPerson))
          {
            colPart.Append(",approve_nop_person"); valPart.Append(",'" + EscapeSql(apNopPerson) + "'");
            colPart.Append(",receive_person"); valPart.Append(",'" + EscapeSql(apNopPerson) + "'");
          }
        }
        

        // New dispatch orders start at status 1. UpdateOrder for service 602 later sets status 3.
        colPart.Append(",cur_process_status"); valPart.Append(",1");


        // is_related_compliant and is_update_db come from the extension dictionary, not
        // ServiceContent. Both are required and must be numeric.
        if (!dicColValue.ContainsKey("is_related_compliant"))
        {
          throw new Exception("is_related_compliant为空，无法解析入库");
        }
        string isRelatedComp = ToSqlNumber(dicColValue["is_related_compliant"].ToString());
        colPart.Append(",is_related_compliant"); valPart.Append("," + isRelatedComp);

        if (!dicColValue.ContainsKey("is_update_db"))
        {
          throw new Exception("is_update_db为空，无法解析入库");
        }
        string isUpdateDb = ToSqlNumber(dicColValue["is_update_db"].ToString());
        colPart.Append(",is_update_db"); valPart.Append("," + isUpdateDb);

        // The three related_* extension values are optional. When present they are stored as text
        // even if empty.
        if (dicColValue.ContainsKey("related_compliant_sn")) //此字段非必需
        {
          string relatedCompSn = dicColValue["related_compliant_sn"].ToString();
          colPart.Append(",related_compliant_sn"); valPart.Append(",'" + EscapeSql(relatedCompSn) + "'");
        }
        if (dicColValue.ContainsKey("related_sector_oid_list"))   //此字段非必需
        {
          string relSecOidList = dicColValue["related_sector_oid_list"].ToString();
          colPart.Append(",related_sector_oid_list"); valPart.Append(",'" + EscapeSql(relSecOidList) + "'");
        }
        if (dicColValue.ContainsKey("related_sector_lcname_list"))  //此字段非必需
        {
          string relSecLcNmList = dicColValue["related_sector_lcname_list"].ToString();
          colPart.Append(",related_sector_lcname_list"); valPart.Append(",'" + EscapeSql(relSecLcNmList) + "'");
        }


        #region 具体解析数据库传入参数
        if (!param.ServiceContent.ContainsKey("source_id"))
        {
          throw new Exception("source_id为空，无法解析入库");
        }
        string sourceId = param.ServiceContent["source_id"].ToString();
        colPart.Append(",source_id"); valPart.Append(",'" + EscapeSql(sourceId) + "'");

        if (!param.ServiceContent.ContainsKey("first_recept_time"))
        {
          throw new Exception("first_recept_time为空，无法解析入库");
        }
        // Convert.ToDateTime accepts either a DateTime or parsable text. A null value gives
        // DateTime.MinValue rather than an error.
        DateTime firstReceptTime = Convert.ToDateTime(param.ServiceContent["first_recept_time"]);
        colPart.Append(",first_recept_time"); valPart.Append("," + Share.AdoNetHelper.Instance.GetDateTimeExpression(firstReceptTime));

        // Each optional field from here on is added only when the key exists and its text is
        // non-empty, so the insert leaves that column out otherwise.
        if (param.ServiceContent.ContainsKey("ordert_obj_code"))
        {
          string objCode = param.ServiceContent["ordert_obj_code"].ToString();
          if(!string.IsNullOrEmpty(objCode))
          {
            colPart.Append(",ordert_obj_code"); valPart.Append(",'" + EscapeSql(objCode) + "'");            
          }          
        }

        if (param.ServiceContent.ContainsKey("order_detail"))
        {
          string orderDetail = param.ServiceContent["order_detail"].ToString();
          if (!string.IsNullOrEmpty(orderDetail))
          {
            colPart.Append(",order_detail"); valPart.Append(",'" + EscapeSql(orderDetail) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("approve_main_person"))
        {
          string apprMainP = param.ServiceContent["approve_main_person"].ToString();
          if (!string.IsNullOrEmpty(apprMainP))
          {
            colPart.Append(",approve_main_person"); valPart.Append(",'" + EscapeSql(apprMainP) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("solve_person"))
        {
          string solvePerson = param.ServiceContent["solve_person"].ToString();
          if (!string.IsNullOrEmpty(solvePerson))
          {
            colPart.Append(",solve_person"); valPart.Append(",'" + EscapeSql(solvePerson) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("finish_desc"))
        {
          string finishDesc = param.ServiceContent["finish_desc"].ToString();
          if (!string.IsNullOrEmpty(finishDesc))
          {
            colPart.Append(",finish_desc"); valPart.Append(",'" + EscapeSql(finishDesc) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("db_update_desc"))
        {
          string dbUpDesc = param.ServiceContent["db_update_desc"].ToString();
          if (!string.IsNullOrEmpty(dbUpDesc))
          {
            colPart.Append(",db_update_desc"); valPart.Append(",'" + EscapeSql(dbUpDesc) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("valid_desc"))
        {
          string validDesc = param.ServiceContent["valid_desc"].ToString();
          if (!string.IsNullOrEmpty(validDesc))
          {
            colPart.Append(",valid_desc"); valPart.Append(",'" + EscapeSql(validDesc) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("contactor_phone"))
        {
          string contactPhone = param.ServiceContent["contactor_phone"].ToString();
          if (!string.IsNullOrEmpty(contactPhone))
          {
            colPart.Append(",contactor_phone"); valPart.Append(",'" + EscapeSql(contactPhone) + "'");
          }
        }

        // The attachment count is stored as quoted text, not passed through ToSqlNumber.
        if (param.ServiceContent.ContainsKey("attached_file_num"))
        {
          string attFileNum = param.ServiceContent["attached_file_num"].ToString();
          if (!string.IsNullOrEmpty(attFileNum))
          {
            colPart.Append(",attached_file_num"); valPart.Append(",'" + EscapeSql(attFileNum) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("ftp_host"))
        {
          string ftpHost = param.ServiceContent["ftp_host"].ToString();
          if (!string.IsNullOrEmpty(ftpHost))
          {
            colPart.Append(",ftp_host"); valPart.Append(",'" + EscapeSql(ftpHost) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("ftp_account"))
        {
          string ftpAcc = param.ServiceContent["ftp_account"].ToString();
          if (!string.IsNullOrEmpty(ftpAcc))
          {
            colPart.Append(",ftp_account"); valPart.Append(",'" + EscapeSql(ftpAcc) + "'");
          }
        }

        if (param.ServiceContent.ContainsKey("ftp_file_list"))
        {
          string ftpFileL = param.ServiceContent["ftp_file_list"].ToString();
          if (!string.IsNullOrEmpty(ftpFileL))
          {
            colPart.Append(",ftp_file_list"); valPart.Append(",'" + EscapeSql(ftpFileL) + "'");
          }
        }

        // Checks reserve_txt1 through reserve_txt10 in order, adding each one that is present and
        // non-empty.
        for (int i = 1; i <= 10; i++)
        {
          if (param.ServiceContent.ContainsKey("reserve_txt" + i))
          {
            string resTxt = param.ServiceContent["reserve_txt" + i].ToString();
            if (!string.IsNullOrEmpty(resTxt))
            {
              colPart.Append(",reserve_txt" + i); valPart.Append(",'" + EscapeSql(resTxt) + "'");
            }
          }
        }
        #endregion

        #endregion


        //实际插入数据
        string sql = string.Format(SqlContent.sqlExistWfZjzdDipatchOrder, rnopWfSn);
        // The existence query is formatted with the generated number. Its first cell must be a
        // count: the insert runs only when it is 0, and otherwise the method returns false without
        // logging.
        DataTable table = new DataTable();
        Share.AdoNetHelper.Instance.Fill(sql, table);
        if (Convert.ToInt32(table.Rows[0][0]) == 0)
        {
          // Placeholder {0} receives the column list and {1} the value list.
          sql = string.Format(SqlContent.sqlAddWfZjzdDipatchOrder, colPart, valPart);
          int num = Share.AdoNetHelper.Instance.DoExecute(sql);
          if (num > 0)
          {
            result = true;
          }
        }


      }
      catch (Exception exp)
      {
        // Only the message is logged, not the exception object.
        LogHandle.Error("添加新建工单时发生错误：" + exp.Message);
      }

      return result;
    }

    /// <summary>
    /// 投诉工单转派工完成
    /// </summary>
    /// <param name="serviceId"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public static WfCfgService UpdateOrder(int serviceId, WfCfgService param)
    {
      // 55 is the code returned when the outer catch runs without a more specific code. Parameter
      // problems set it to 1 before throwing.
      int errorCode = 55;
      string message = "";
      try
      {
        //参数判断
        #region 先对参数进行检验-依次按照注册表中的参数-剔除掉数据类型的判断

        if (param == null || param.ServiceContent == null || param.ServiceContent.Count == 0)
        {
          errorCode = 1;
          // The exception type only carries the message to the outer catch below, which returns
          // errorCode (1 here) with that message.
          throw new System.Threading.AbandonedMutexException("没有任何参数"); ;
        }

        // Only parameters with IsMandatory == 1 are checked. A missing key, or a value that is
        // null or blank after trimming, is rejected with code 1.
        foreach (WfCfgServiceParam cfgParam in param.ServiceInputColumns)
        {
          if (cfgParam.IsMandatory == 1)
          {
            if (!param.ServiceContent.ContainsKey(cfgParam.FieldName))
            {
              errorCode = 1;
              throw new System.Threading.AbandonedMutexException("没有找到关键字段：" + cfgParam.FieldName);
            }
            else if (param.ServiceContent[cfgParam.FieldName] == null ||
              param.ServiceContent[cfgParam.FieldName].ToString().Trim() == "")
            {
              errorCode = 1;
              throw new System.Threading.AbandonedMutexException("关键字段：" + cfgParam.FieldName + "为空");
            }
          }
        }

        #endregion

        // The response shape comes from the serviceId argument, while the branch below is chosen
        // by param.ServiceID.
        WfCfgService retParam = WfCfgService.GetServiceParam(serviceId, false);

        // 602 completes a dispatch order and 603 records a suspension decision on a complaint
        // order. Any other id falls through and returns code 55 with an empty message.
        switch (param.ServiceID)
        {
          case 602:

            #region 己派发工单表
            // finish_time and status 3 are added before the input is copied in. An input key equal
            // to either one makes Dictionary.Add throw, which the outer catch turns into code 55.
            var dic = new Dictionary<string, object>();
            dic.Add("finish_time", DateTime.Now);
            dic.Add("cur_process_status", 3);
            // The row key is read without a check. A missing rnop_wf_sn throws and gives code 55.
            string rnop_wf_sn = param.ServiceContent["rnop_wf_sn"].ToString();
            // Every input key becomes an updated column, including rnop_wf_sn itself. Only
            // sender_main_sn and solve_remark are renamed, to ext_sys_sn and finish_remark.
            foreach (KeyValuePair<string, object> pair in param.ServiceContent)
            {
              string k = pair.Key;
              if (k.ToLower() == "sender_main_sn")
              {
                dic.Add("ext_sys_sn", pair.Value);
              }
              else if (k.ToLower() == "solve_remark")
              {
                dic.Add("finish_remark", pair.Value);
              }
              else
              {
                dic.Add(k, pair.Value);
              }
            }
            try
            {
              // UpdateDipatchOrderInfo catches its own errors and returns false. In that case
              // errorCode stays 55 and message stays empty.
              bool b = UpdateDipatchOrderInfo(rnop_wf_sn, dic);
              if (b)
              {
                errorCode = 0;
              }
            }
            catch (Exception e)
            {
              errorCode = 1;
              message = e.Message;
            }

            #endregion
            break;
          case 603:
            #region 原始工单表

            var dic2 = new Dictionary<string, object>();

            // For 603 the row is found by rnop_main_sn, which matches wf_sn in the complaint
            // table.
            rnop_wf_sn = param.ServiceContent["rnop_main_sn"].ToString();

            string res = param.ServiceContent["approve_suspend_result"].ToString();
            int status = 4;
            // "NO" in any letter case gives suspend status 4 with no permit times. Any other
            // answer gives status 3 and requires permit_start_time and permit_stop_time keys; if
            // either is missing, the outer catch returns code 55.
            if (res.ToUpper() != "NO")
            {
              status = 3;

              DateTime prt1 = Convert.ToDateTime(param.ServiceContent["permit_start_time"]);
              DateTime prt2 = Convert.ToDateTime(param.ServiceContent["permit_stop_time"]);
              dic2.Add("permit_start_time", prt1);
              dic2.Add("permit_stop_time", prt2);
            }

            dic2.Add("cur_suspend_status", status);

            try
            {
              // As in case 602, a false result leaves errorCode at 55 and message empty.
              bool b = UpdateComplaintOrder(rnop_wf_sn, dic2);
              if (b)
              {
                errorCode = 0;
              }
            }
            catch (Exception e)
            {
              errorCode = 1;
              message = e.Message;
            }

            #endregion
            break;
          default:
            break;
        }
        // return_code is 0 only when the chosen update changed at least one row.
        retParam.ServiceContent.Add("return_code", errorCode);
        retParam.ServiceContent.Add("message", message);
        return retParam;
      }
      catch (Exception exp)
      {
        LogHandle.Error(exp.Message, exp);
        return WfCfgService.NewErrorParam(errorCode, 0, exp.Message);
      }
    }


    /// <summary>
    /// 更新投诉工单表内容
    /// </summary>
    /// <param name="wf_sn"></param>
    /// <param name="pairColValue"></param>
    /// <returns></returns>
    public static bool UpdateComplaintOrder(string wf_sn, IDictionary<string, object> pairColValue)
    {
      try
      {
        StringBuilder sb = new StringBuilder();
        // Builds a "col=value" list. DateTime values go through GetDateTimeExpression, strings are
        // quoted and escaped, null becomes null, and anything else goes through ToSqlNumber. For
        // example, {cur_suspend_status: 3} gives "cur_suspend_status=3".
        foreach (KeyValuePair<string, object> pair in pairColValue)
        {
          // CheckColumnName throws on any key with characters other than letters, digits or
          // underscore. The catch turns that into false.
          sb.Append("," + CheckColumnName(pair.Key) + "=");
          if (pair.Value is DateTime)
          {
            sb.Append(Share.AdoNetHelper.Instance.GetDateTimeExpression(Convert.ToDateTime(pair.Value)));
          }
          else if (pair.Value is string)
          {
            if (pair.Value == null)
            {
              sb.Append("null");
            }
            else
            {
              sb.Append("'" + EscapeSql((string)pair.Value) + "'");
            }
          }
          else if (pair.Value != null)
            sb.Append(ToSqlNumber(pair.Value));
          else
          {
            sb.Append("null");
          }
        }
        // Drops the leading comma of the first pair. An empty dictionary leaves the set list
        // empty.
        if (sb.Length > 0) { sb.Remove(0, 1); }

        string wherePart = "wf_sn='" + EscapeSql(wf_sn) + "'";

        // sqlUpdateOrigOrder receives the set list as {0} and the wf_sn condition as {1}.
        string sql = string.Format(SqlContent.sqlUpdateOrigOrder, sb.ToString(), wherePart);
        int ret = Share.AdoNetHelper.Instance.DoExecute(sql);
        // Zero affected rows means no order has this wf_sn. The exception is caught just below, so
        // callers only see false.
        if (ret == 0)     //修改不成功
        {
          throw new Exception("没有找到对应的工单号：" + wf_sn);
        }
      }
      catch (Exception exp)
      {
        LogHandle.Error("更新原始工单表时出现错误：" + exp.Message, exp);
        return false;
      }
      return true;
    }

    /// <summary>
    /// 更新己派发工单表
    /// </summary>
    /// <param name="wf_sn"></param>
    /// <param name="pairColValue"></param>
    /// <returns></returns>
    public static bool UpdateDipatchOrderInfo(string wf_sn, IDictionary<string, object> pairColValue)
    {
      try
      {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, object> pair in pairColValue)
        {
          // Same set-list building as UpdateComplaintOrder, including column-name checks and value
          // formatting.
          sb.Append("," + CheckColumnName(pair.Key) + "=");
          if (pair.Value is DateTime)
          {
            sb.Append(Share.AdoNetHelper.Instance.GetDateTimeExpression(Convert.ToDateTime(pair.Value)));
          }
          else if (pair.Value is string)
          {
            if (pair.Value == null)
            {
              sb.Append("null");
            }
            else
            {
              sb.Append("'" + EscapeSql((string)pair.Value) + "'");
            }
          }
          else if (pair.Value != null)
            sb.Append(ToSqlNumber(pair.Value));
          else
          {
            sb.Append("null");
          }
        }
        if (sb.Length > 0) { sb.Remove(0, 1); }

        string wherePart = "wf_sn='" + EscapeSql(wf_sn) + "'";

        // Runs against the dispatched order table through sqlUpdateDipatchOrder, with the same {0}
        // and {1} placeholders.
        string sql = string.Format(SqlContent.sqlUpdateDipatchOrder, sb.ToString(), wherePart);
        int ret = Share.AdoNetHelper.Instance.DoExecute(sql);
        // A missing wf_sn gives zero rows, which is logged and returned as false.
        if (ret == 0)     //修改不成功
        {
          throw new Exception("没有找到对应的工单号：" + wf_sn);
        }
      }
      catch (Exception exp)
      {
        LogHandle.Error("更新己派发工单表时出现错误：" + exp.Message, exp);
        return false;
      }
      return true;
    }

    /// <summary>
    /// 为工单管理系统获取所有部门的列表
    /// </summary>
    /// <returns></returns>
    public static IList<string> GetDeptList(int cityId)
    {
      List<string> list = new List<string>();

      try
      {
        // The city id is formatted straight into sqlGetDept, and only the first column of each row
        // is read.
        string sql = string.Format(SqlContent.sqlGetDept, cityId);
        using (DbDataReader dr = Share.AdoNetHelper.Instance.GetDataReader(sql))
        while (dr.Read())
        {
          // A database NULL makes GetString throw. The catch then ends the read and returns the
          // names gathered so far.
          string str = dr.GetString(0);
          // Empty names and repeats are skipped, so the list keeps each department once, in
          // first-seen order.
          if (string.IsNullOrEmpty(str) || list.Contains(str))
          {
            continue;
          }
          list.Add(str);
        }
      }
      catch (Exception exp)
      {
        LogHandle.Error(exp.Message, exp);
      }

      return list;
    }

    /// <summary>
    /// 获取某部门下的人员列表
    /// </summary>
    /// <param name="deptName">部门名称</param>
    /// <returns></returns>
    public static IList<BaseObject> GetPersonList(string deptName)
    {
      List<BaseObject> list = new List<BaseObject>();

      try
      {
        // Column 0 is read as the person id and column 1 as the name. BaseObject takes the name
        // first and the id second.
        string sql = string.Format(SqlContent.sqlGetPerson, EscapeSql(deptName));
        using (DbDataReader dr = Share.AdoNetHelper.Instance.GetDataReader(sql))
        while (dr.Read())
        {
          string perId = dr.GetString(0);
          string perNm = dr.GetString(1);
          BaseObject bo = new BaseObject(perNm, perId);
          // Repeated people are kept. A failure part-way returns the entries read before it.
          list.Add(bo);
        }
      }
      catch (Exception exp)
      {
        LogHandle.Error(exp.Message, exp);
      }

      return list;
    }


    /// <summary>
    /// 根据中兴投诉工单系统的城市代码，解析为RNOP的名称
    /// </summary>
    /// <param name="zjzdCityId"></param>
    /// <returns></returns>
    public static string GetCityNameByZJZDCity(string zjzdCityId)
    {
      // Builds the relation map on first use. The lookup then searches by value, the external
      // code, and returns its key, the RNOP name.
      if(dicCityRelation == null)
        InitCityRelation();
      if(dicCityRelation != null)
        if(dicCityRelation.ContainsValue(zjzdCityId))
        {
          foreach (KeyValuePair<string, string> pair in dicCityRelation)
          {
            if (pair.Value == zjzdCityId)
            {
              return pair.Key;
            }
          }
        }

      // Input with no matching code comes back unchanged, so a value that is already an RNOP name
      // passes through.
      return zjzdCityId;
    }

    /// <summary>
    /// Forward lookup: RNOP city name to external code, returning the input when it has no entry. A
    /// null name makes ContainsKey throw.
    /// </summary>
    public static string GetZjzjCityIdByCityName(string cityName)
    {
      if (dicCityRelation == null)
        InitCityRelation();
      if (dicCityRelation != null)
        if (dicCityRelation.ContainsKey(cityName))
          return dicCityRelation[cityName];
      return cityName;
    }
    /// <summary>
    /// 新增盲区扫描点
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public WfCfgService AddComplaintDataList(WfCfgService param)
    {

      // Each record is inserted on its own, and a failure does not stop the rest. Failure messages
      // are gathered one per line.
      int okCount = 0;
      bool isOk = false;
      int returnCode = 0;
      StringBuilder sb = new StringBuilder();
      string strErr = "";
      foreach (var item in param.ServiceContentList)
      {
        isOk = AddBlindDataExecute(item, out strErr);
        if (isOk)
        {
          okCount++;
        }
        else
        {
          sb.AppendLine(strErr.Trim());
        }
      }

      // The reply uses service 604's configuration, and its single result dictionary goes into
      // ServiceContentList rather than ServiceContent.
      WfCfgService retobj = WfCfgService.GetServiceParam(604, false);

      // return_code is 0 when at least one record was inserted. It is 1 when all failed, including
      // when the input list is empty.
      if (okCount > 0)
        returnCode = 0;
      else
        returnCode = 1;

      Dictionary<string, object> dic2 = new Dictionary<string, object>();
      dic2.Add("return_code", returnCode);
      dic2.Add("message", sb.ToString());
      retobj.ServiceContentList.Add(dic2);
      return retobj;

    }

    /// <summary>
    /// Returns the next free TS_ID: the largest ts_id read as a number, plus one. For example, 41
    /// gives 42. An empty table gives 0, and -1 reports a failure with the reason in strErr.
    /// </summary>
    private decimal GetMaxIndex(out string strErr)
    {
      strErr = "";
      // to_number requires every ts_id to be numeric text. Because the maximum is read again for
      // each record, each new row gets the number after the previous insert.
      string sql = " select max(to_number(ts_id)) from  ts_info ";
      MDataTable mt = new MDataTable();
      try
      {
        Share.AdoNetHelper.Instance.Fill(sql, mt);
        if (mt != null && mt.Rows.Count > 0)
        {
          if (mt.Rows[0][0].ToString().Trim() != string.Empty)
          {
            return decimal.Parse(mt.Rows[0][0].ToString().Trim()) + 1;
          }
          else
          {
            return decimal.Zero;
          }
        }
        else
        {
          strErr = "无法取到ts_info表数据";
          return -1;
        }
      }
      catch (Exception exp)
      {
        strErr = exp.Message;
        LogHandle.Debug(exp.Message, exp);
        return -1;
      }
    }

    /// <summary>
    /// sb2 collects column names and sb3 their values, in the same order. Any column added to one
    /// builder needs its value at the same position in the other.
    /// </summary>
    private bool AddBlindDataExecute(Dictionary<string, object> var, out string strErr)
    {
      strErr = "";
      // Stops before building any SQL when no TS_ID could be worked out.
      decimal maxid = GetMaxIndex(out strErr);
      if (maxid == -1)
      {
        return false;
      }

      StringBuilder sb2 = new StringBuilder();
      StringBuilder sb3 = new StringBuilder();
      sb2.Append("insert into ts_info  (TS_ID, ACCEPT_DATE, HANDLE_DATE,ts_problem_date,ts_phenomenon, TS_IMSI_CODE, TS_CLOG_CODE, SERVICE_TYPE,");
      sb2.Append(" TS_USER_NAME, LINKMAN, LINKTEL, ");
      // TS_ID is written as a quoted text literal even though GetMaxIndex reads it back as a
      // number.
      sb3.Append(" values ('" + maxid.ToString() + "',");
      // Fields are read by indexer, and only DoExecute sits inside the try. A missing key or
      // unparsable date throws out of this method and out of AddComplaintDataList.
      sb3.Append(Share.AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(var["accept_date"].ToString())) + ",");
      sb3.Append(Share.AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(var["handle_date"].ToString())) + ",");
      sb3.Append(Share.AdoNetHelper.Instance.GetDateTimeExpression(DateTime.Parse(var["ts_problem_date"].ToString())) + ",");
      sb3.Append("'" + EscapeSql(var["ts_phenomenon"].ToString()) + "',");
      sb3.Append("'" + EscapeSql(var["ts_imsi_code"].ToString()) + "',");
      sb3.Append("'" + EscapeSql(var["ts_clog_code"].ToString()) + "',");
      sb3.Append("'" + EscapeSql(var["service_type"].ToString()) + "',");
      sb3.Append("'" + EscapeSql(var["ts_user_name"].ToString()) + "',");
      sb3.Append("'" + EscapeSql(var["linkman"].ToString()) + "',");
      sb3.Append("'" + EscapeSql(var["linktel"].ToString()) + "',");

      // TS_LEVEL is added only when GetTslevel maps the level. An unmapped level leaves the column
      // out altogether.
      string ss = GetTslevel(var["ts_level"].ToString().Trim());
      if (ss.Trim() != string.Empty)
      {
        sb2.Append("TS_LEVEL,");
        sb3.Append(ss + ",");
      }
      // Any non-blank user_type is stored as 1, whatever its text.
      if (var["user_type"].ToString().Trim() != string.Empty)
      {
        sb2.Append("USER_TYPE,");
        sb3.Append("1" + ",");
      }
      // These nine columns always appear, and each gets a value or null, in the order of the
      // checks below.
      sb2.Append(" TS_DETAIL, TS_LOCAL_NET, TS_WORK_TYPE, TS_ADDR_TYPE, ");
      sb2.Append(" TS_AREA, TS_ADDR, LONGITUDE, LATITUDE, HANDLE_RESULT,");

      if (!string.IsNullOrEmpty(var["ts_detail"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["ts_detail"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }

      if (!string.IsNullOrEmpty(var["ts_local_net"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["ts_local_net"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }

      if (!string.IsNullOrEmpty(var["ts_work_type"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["ts_work_type"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }
      if (!string.IsNullOrEmpty(var["ts_addr_type"].ToString()))
      {
        // ts_addr_type is numeric and throws on non-numeric text.
        sb3.Append(ToSqlNumber(var["ts_addr_type"].ToString()) + ",");
      }
      else
      {
        sb3.Append("null,");
      }
      if (!string.IsNullOrEmpty(var["ts_area"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["ts_area"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }

      if (!string.IsNullOrEmpty(var["ts_addr"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["ts_addr"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }

      // Coordinates are stored as quoted text, not as numbers.
      if (!string.IsNullOrEmpty(var["longitude"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["longitude"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }
      if (!string.IsNullOrEmpty(var["latitude"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["latitude"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }
      if (!string.IsNullOrEmpty(var["handle_result"].ToString()))
      {
        sb3.Append("'" + EscapeSql(var["handle_result"].ToString()) + "'" + ",");
      }
      else
      {
        sb3.Append("null,");
      }
      // REASON_TYPE is always present, as a number or null.
      if (!string.IsNullOrEmpty(var["reason_type"].ToString().Trim()))
      {
        sb2.Append(" REASON_TYPE, ");
        sb3.Append(ToSqlNumber(var["reason_type"].ToString().Trim()) + ",");
      }
      else
      {
        sb2.Append(" REASON_TYPE, ");
        sb3.Append("null" + ",");
      }
      if (!string.IsNullOrEmpty(var["handle_detail"].ToString().Trim()))
      {

        // Only 解决 (solved) and 未解决 (unsolved) are kept. Any other text becomes null, and these two
        // fixed values need no escaping.
        if (var["handle_detail"].ToString().Trim() == "解决" || var["handle_detail"].ToString().Trim() == "未解决")
        {
          sb3.Append("'" + var["handle_detail"].ToString().Trim() + "'" + ",");
        }
        else
        {
          sb3.Append("null" + ",");
        }
        sb2.Append(" HANDLE_DETAIL, ");
      }
      else
      {
        sb2.Append(" HANDLE_DETAIL, ");
        sb3.Append("null" + ",");
      }
      // CALL_TYPE is always present. Non-blank input is mapped by GetCallType, so any unrecognised
      // text becomes 3.
      if (!string.IsNullOrEmpty(var["call_type"].ToString().Trim()))
      {
        sb2.Append(" CALL_TYPE, ");
        sb3.Append(GetCallType(var["call_type"].ToString().Trim()) + ",");
      }
      else
      {
        sb2.Append(" CALL_TYPE, ");
        sb3.Append("null" + ",");
      }
      sb2.Append(" BLIND_ADDR,");
      sb2.Append(" SCENE_TEST_INFO,");
      sb3.Append("'" + EscapeSql(var["blind_addr"].ToString()) + "'" + ",");
      sb3.Append("'" + EscapeSql(var["scene_test_info"].ToString()) + "'" + ",");
      sb2.Append("import_user,");
      // Every row from this path gets the constant import_user 'ZJZD' and import_mode 1.
      sb3.Append("'ZJZD'" + ",");
      sb2.Append("import_date,");
      sb3.Append("to_date('" + System.DateTime.Now.ToString() + "','YYYY-MM-DD HH24:MI:SS')" + ",");
      sb2.Append("import_mode )");
      sb3.Append("1)");

      try
      {
        // The returned row count is not checked. Only an exception reports failure.
        Share.AdoNetHelper.Instance.DoExecute(sb2.ToString() + sb3.ToString());
        Console.WriteLine(sb3.ToString());
        return true;

      }
      catch (Exception exp)
      {
        strErr = exp.Message;
        LogHandle.Debug(exp.Message, exp);
        return false;
      }

    }

    /// <summary>
    /// 主叫 (calling) gives "1", 被叫 (called) gives "2", and any other text gives "3".
    /// </summary>
    private string GetCallType(string ss)
    {
      string strResult = ss;
      switch (strResult)
      {
        case "主叫":
          return "1";
        case "被叫":
          return "2";
        default:
          return "3";
      }
    }

    /// <summary>
    /// Maps level 1 and 2 to 1, 3 to 2, and 4 and 5 to 3. Any other input gives an empty string,
    /// which tells the caller to leave out TS_LEVEL.
    /// </summary>
    private string GetTslevel(string ss)
    {
      string strResult = ss;
      switch (strResult)
      {
        case "1":
          return "1";
        case "2":
          return "1";
        case "3":
          return "2";
        case "4":
          return "3";
        case "5":
          return "3";
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// 记录wf_web_service_log的log
    /// </summary>
    /// <param name="province_id">默认为33</param>
    /// <param name="dateStart">处理开始时间</param>
    /// <param name="last_sec">所耗时间（按ms）</param>
    /// <param name="invoke_client_id">请求时的客户端标识</param>
    /// <param name="invoke_server_id">默认为''4''</param>
    /// <param name="isOK">是否成功处理</param>
    /// <param name="inNo">进入接口的编号，默认为601</param>
    /// <param name="outNo">输出对CDMA的接口编号，默认为0</param>
    /// <param name="strInput">传入xml参数</param>
    /// <param name="strOutput">返回xml参数</param>
    /// <param name="failMessage">如果不成功，失败的原因</param>
    /// <returns></returns>
    public static bool AddLog(int province_id,
      DateTime dateStart,
      int last_sec,
      string invoke_client_id,
      string invoke_server_id,
      int isOK,
      int inNo,
      int outNo,
      string strInput,
      string strOutput,
      string failMessage)
    {
      try
      {
        #region 先加载大头
        string columnPart = "";
        string valuesPart = "";
        // The nine fixed columns take the nine values below, in the same order. The line break and
        // spaces inside the column list are only whitespace in the SQL.
        columnPart += "PROVICE_ID,INVOKE_TIME,LAST_SEC,INVOKE_CLIENT_ID,INVOKE_SERVER_ID,\r\n" +
                      "                        IN_SERVICE_ID,OUT_SERVICE_ID,IS_SUCCESS,FAIL_REMARK,";
        valuesPart += string.Format("{0},", province_id);
        valuesPart += string.Format("{0},", Share.AdoNetHelper.Instance.GetDateTimeExpression(dateStart));
        valuesPart += string.Format("{0},", last_sec);
        valuesPart += string.Format("'{0}',", EscapeSql(invoke_client_id));
        valuesPart += string.Format("'{0}',", EscapeSql(invoke_server_id));
        valuesPart += string.Format("{0},", inNo);
        valuesPart += string.Format("{0},", outNo);
        valuesPart += string.Format("{0},", isOK);
        valuesPart += string.Format("'{0}',", EscapeSql(failMessage));

        #endregion

        // Long input is split into 1024-character pieces: the first goes into INPUT_PARA_STR and
        // up to five more into INPUT_PARA_STR_EXTEND1..5. For example, 2500 characters fill the
        // main column with 1024, EXTEND1 with 1024 and EXTEND2 with 452. Anything beyond 6144
        // characters is dropped. Null input throws and returns false.
        if (strInput.Length <= 1024)
        {
          columnPart += "INPUT_PARA_STR,";
          valuesPart += string.Format("'{0}',", EscapeSql(strInput));
        }
        else
        {
          columnPart += "INPUT_PARA_STR,";
          valuesPart += string.Format("'{0}',", EscapeSql(strInput.Substring(0, 1024)));
          for (int i = 1; i <= 5; i++)
          {
            if (strInput.Length > 1024 * i)
            {
              columnPart += string.Format("INPUT_PARA_STR_EXTEND{0},", i);
              valuesPart += string.Format("'{0}',", EscapeSql(strInput.Substring(1024 * i,
                strInput.Length - 1024 * i < 1024 ? strInput.Length - 1024 * i : 1024)));
            }
          }
        }

        // The return text is split the same way across RETURN_STR and RETURN_STR_EXTEND1..5.
        if (strOutput.Length <= 1024)
        {
          columnPart += "RETURN_STR,";
          valuesPart += string.Format("'{0}',", EscapeSql(strOutput));
        }
        else
        {
          columnPart += "RETURN_STR,";
          valuesPart += string.Format("'{0}',", EscapeSql(strOutput.Substring(0, 1024)));
          for (int i = 1; i <= 5; i++)
          {
            if (strOutput.Length > 1024 * i)
            {
              columnPart += string.Format("RETURN_STR_EXTEND{0},", i);
              valuesPart += string.Format("'{0}',", EscapeSql(strOutput.Substring(1024 * i,
                strOutput.Length - 1024 * i < 1024 ? strOutput.Length - 1024 * i : 1024)));
            }
          }
        }

        // Both lists always end with a comma at this point, so one is removed from each.
        if (columnPart.EndsWith(",")) columnPart = columnPart.Substring(0, columnPart.Length - 1);
        if (valuesPart.EndsWith(",")) valuesPart = valuesPart.Substring(0, valuesPart.Length - 1);



        string sql = string.Format("insert into wf_web_service_log({0}) values({1})", columnPart, valuesPart);
        // Returns true only when a row was inserted. Exceptions are logged and return false.
        if (Share.AdoNetHelper.Instance.DoExecute(sql) > 0)
          return true;

      }
      catch (Exception exp)
      {
        LogHandle.Error(exp.Message, exp);
        return false;
      }
      return false;
    }

    #region 自动生成单号区域
    
    /// <summary>
    /// Order type 2 reads the dispatch table and any other value reads the complaint table. There
    /// is no try, so query errors reach the caller, and both callers catch them.
    /// </summary>
    public static int GetIndexFromDate(string cityAbName, DateTime date, int orderType)
    {
      string tableName = "wf_zjzd_orig_compliant_order";
      if (orderType == 2)
      {
        tableName = "wf_zjzd_dipatch_order";
      }

      int tmpDayIndex = 1;
      // Matches numbers starting with abbreviation-yyyyMMdd-. If the largest wf_day_sn for that
      // prefix is 7, the result is 8; with no rows, MAX_SN is NULL and the result stays 1. An
      // empty abbreviation gives a prefix starting with "-".
      string sql = string.Format("select max(wf_day_sn) as max_sn from {1} where wf_sn like '{0}%'",
        cityAbName + "-" + date.Year + date.Month.ToString().PadLeft(2, '0') +
          date.Day.ToString().PadLeft(2, '0') + "-", tableName);
      MDataTable dt = MDataTable.TableToMTable(Share.AdoNetHelper.Instance.QueryDataTable(sql));
      if (dt.Rows[0]["MAX_SN"] != DBNull.Value)
        tmpDayIndex = int.Parse(dt.Rows[0]["MAX_SN"].ToString()) + 1;
      return tmpDayIndex;
    }
    #endregion

    #region 获取与工单管理系统所有的参数值对

    public static string GetAppValue(string appKey)
    {
      string result = "";
      // On the first call, all app_key/app_value pairs are loaded into the shared cache. When a
      // key repeats, the first row read is kept.
      if(dicAppValue == null)
      {
        try
        {
          dicAppValue = new Dictionary<string, string>();
          string sql = SqlContent.sqlCfgAppValue;
          var dr = Share.AdoNetHelper.Instance.GetDataReader(sql);
          while (dr.Read())
          {
            string appKey1 = dr["app_key"].ToString();
            string appVal1 = dr["app_value"].ToString();
            if (!dicAppValue.ContainsKey(appKey1))
            {
              dicAppValue.Add(appKey1, appVal1);
            }

          }
          dr.Close();
        }
        catch (Exception exp)
        {
          LogHandle.Error("获取cfg_app_config表中数据时出现错误：" + exp.Message, exp);
          // After a failed load the cache goes back to null, so this call returns "" and the next
          // call reloads.
          dicAppValue = null;
        }
      }
      // An unknown key, or a failed load, returns an empty string, not null.
      if (dicAppValue != null)
        if (dicAppValue.ContainsKey(appKey))
          result = dicAppValue[appKey];

      return result;
    }
    #endregion

    #region 解析传入ID

    private static string GetServiceOption(string id)
    {
      // Fills the map on first use, whether the field is null or still empty.
      if(dicServiceOption == null || dicServiceOption.Count == 0)
      {
        dicServiceOption = new Dictionary<string, string>();
        dicServiceOption.Add("1", "1");
        dicServiceOption.Add("108", "2");
        dicServiceOption.Add("103", "3");
        dicServiceOption.Add("17", "4");
      }
      if (dicServiceOption.ContainsKey(id))
      {
        return dicServiceOption[id];
      }
      // Ids not in the map return "77".
      return "77";
    }

    private static string GetComplaintCategory(string id)
    {
      // Fills the map on first use. Each incoming id maps to one stored category value.
      if(dicComplaintCategory == null || dicComplaintCategory.Count == 0)
      {
        dicComplaintCategory = new Dictionary<string, string>();
        dicComplaintCategory.Add("10", "110");
        dicComplaintCategory.Add("11", "111");
        dicComplaintCategory.Add("1113", "107");
        dicComplaintCategory.Add("1114", "109");
        dicComplaintCategory.Add("1172", "105");
        dicComplaintCategory.Add("1339", "103");
        dicComplaintCategory.Add("1421", "112");
        dicComplaintCategory.Add("1422", "113");
        dicComplaintCategory.Add("2739", "102");
        dicComplaintCategory.Add("2741", "104");
        dicComplaintCategory.Add("2743", "106");
        dicComplaintCategory.Add("50", "101");
        dicComplaintCategory.Add("8", "108");
        dicComplaintCategory.Add("1388", "201");
        dicComplaintCategory.Add("1429", "204");
        dicComplaintCategory.Add("1430", "202");
        dicComplaintCategory.Add("1431", "203");
        dicComplaintCategory.Add("1432", "209");
        dicComplaintCategory.Add("1433", "210");
        dicComplaintCategory.Add("1434", "205");
        dicComplaintCategory.Add("1435", "207");
        dicComplaintCategory.Add("1436", "206");
        dicComplaintCategory.Add("2749", "208");
        dicComplaintCategory.Add("1398", "309");
        dicComplaintCategory.Add("1399", "312");
        dicComplaintCategory.Add("1400", "310");
        dicComplaintCategory.Add("1401", "311");
        dicComplaintCategory.Add("1402", "315");
        dicComplaintCategory.Add("1403", "316");
        dicComplaintCategory.Add("1404", "313");
        dicComplaintCategory.Add("1408", "301");
        dicComplaintCategory.Add("1409", "304");
        dicComplaintCategory.Add("1410", "302");
        dicComplaintCategory.Add("1411", "303");
        dicComplaintCategory.Add("1412", "307");
        dicComplaintCategory.Add("1413", "308");
        dicComplaintCategory.Add("1414", "305");
        dicComplaintCategory.Add("2747", "314");
        dicComplaintCategory.Add("2748", "306");
        dicComplaintCategory.Add("1125", "406");
        dicComplaintCategory.Add("1126", "410");
        dicComplaintCategory.Add("1127", "409");
        dicComplaintCategory.Add("1185", "411");
        dicComplaintCategory.Add("1217", "408");
        dicComplaintCategory.Add("126", "402");
        dicComplaintCategory.Add("127", "404");
        dicComplaintCategory.Add("128", "407");
        dicComplaintCategory.Add("1613", "401");
        dicComplaintCategory.Add("2744", "403");
        dicComplaintCategory.Add("2745", "405");
      }
      
      if (dicComplaintCategory.ContainsKey(id))
        return dicComplaintCategory[id];

      // Ids not in the map return "7722".
      return "7722";
    }
    #endregion

    #region 格式化,格式化数据表
    /// <summary>
    /// Returns the table it is given, unchanged. Both query methods call it before setting
    /// captions.
    /// </summary>
    private static MDataTable FormatTable(MDataTable mdt)
    {
      return mdt;
    }
    #endregion


    #region 操作cfg_city的city_id和city_name
    private static void setCity()
    {
      // Loads cfg_city only while dicCityRow is null, so the query runs once per process unless a
      // load fails.
      if (dicCityRow == null)
      {
        try
        {
          DataTable dt = new DataTable();
          Share.AdoNetHelper.Instance.Fill(SqlContent.sqlCfgCity, dt);
          dicCityRow = new Dictionary<string, DataRow>();
          string key;
          foreach (DataRow dr in dt.Rows)
          {
            key = dr["city_id"].ToString();
            if (!dicCityRow.ContainsKey(key))
            {
              dicCityRow.Add(key, dr);
            }
          }

          // tableCity is set only after dicCityRow is complete. Callers test tableCity, so a
          // partial load is never used.
          tableCity = MDataTable.TableToMTable(dt);
        }
        catch (Exception exp)
        {
          LogHandle.Error("获取cfg_app_config表中数据时出现错误：" + exp.Message, exp);
          // After a failure both caches stay null, and the lookups below return -1 or an empty
          // string.
          dicCityRow = null;
        }
      }
    }
    private static int GetCityIdByCityName(string cityName)
    {
      int result = -1;
      if (tableCity == null)
      {
        setCity();
      }
      if (tableCity == null)
      {
        return result;
      }

      // The name is first matched as given. If nothing matches, it is translated through
      // GetCityNameByZJZDCity and tried again, and the first matching row's city_id is used.
      MDataTable mdt = tableCity.Filter("city_name='" + cityName + "'");
      if (mdt.Rows.Count > 0)
      {
        result = Convert.ToInt32(mdt.Rows[0]["city_id"]);
      }
      else
      {
        mdt = tableCity.Filter("city_name='" + GetCityNameByZJZDCity(cityName) + "'");
        if (mdt.Rows.Count > 0)
        {
          result = Convert.ToInt32(mdt.Rows[0]["city_id"]);
        }
      }

      // -1 means the city is unknown or cfg_city could not be loaded.
      return result;
    }
    /// <summary>
    /// Returns the ab_name of the city, or an empty string when the id is not cached. In that case
    /// generated order numbers begin with "-".
    /// </summary>
    private static string GetCityAbName(int cityId)
    {
      string result = "";
      if (tableCity == null)
      {
        setCity();
      }
      if (tableCity == null)
      {
        return result;
      }

      if (dicCityRow.ContainsKey(cityId.ToString()))
      {
        result = dicCityRow[cityId.ToString()]["ab_name"].ToString();

      }
      return result;
    }

    /// <summary>
    /// Returns the city_name column for the id, or an empty string when it is unknown.
    /// </summary>
    private static string GetCityName(int cityId)
    {
      string result = "";
      if (tableCity == null)
      {
        setCity();
      }
      if (tableCity == null)
      {
        return result;
      }

      if (dicCityRow.ContainsKey(cityId.ToString()))
      {
        result = dicCityRow[cityId.ToString()]["city_name"].ToString();

      }
      return result;
    }
    #endregion

    private static void InitCityRelation()
    {
      // Eleven entries. Both the names and the codes are unique, so the reverse lookup by code
      // finds at most one name.
      dicCityRelation = new Dictionary<string, string>();
      dicCityRelation.Add("温州", "WZ");
      dicCityRelation.Add("杭州", "HZ");
      dicCityRelation.Add("宁波", "NB");
      dicCityRelation.Add("台州", "TZ");
      dicCityRelation.Add("绍兴", "SX");
      dicCityRelation.Add("嘉兴", "JX");
      dicCityRelation.Add("衢州", "QZ");
      dicCityRelation.Add("湖州", "HU");
      dicCityRelation.Add("丽水", "LS");
      dicCityRelation.Add("金华", "JH");
      dicCityRelation.Add("舟山", "ZS");
    }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    /// <param name="value">原始字符串</param>
    /// <returns>转义后的字符串</returns>
    private static string EscapeSql(string value)
    {
      // Doubles each single quote, so O'Brien becomes O''Brien inside a quoted literal. Null comes
      // back as null, which concatenates to an empty literal '' rather than SQL null.
      return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// 将数值转换为SQL数值文本，非数值时抛出异常
    /// </summary>
    private static string ToSqlNumber(object value)
    {
      // Null and DBNull become the SQL keyword null. Anything else is converted to decimal with
      // the invariant culture, and non-numeric text throws FormatException.
      if (value == null || Convert.IsDBNull(value))
        return "null";
      decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
      // The output always uses a dot as the decimal separator and keeps the decimal's scale, so
      // "1.50" stays "1.50".
      return number.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 检查列名只含字母、数字和下划线
    /// </summary>
    private static string CheckColumnName(string name)
    {
      // Rejects empty names and any character other than a letter, digit or underscore.
      // char.IsLetterOrDigit also accepts non-Latin letters.
      if (string.IsNullOrEmpty(name))
        throw new ArgumentException("列名为空");
      foreach (char c in name)
      {
        if (!char.IsLetterOrDigit(c) && c != '_')
          throw new ArgumentException("列名无效：" + name);
      }
      return name;
    }
  }
}
