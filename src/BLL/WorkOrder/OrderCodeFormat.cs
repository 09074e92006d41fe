/*
 * Holds fixed code-to-label tables for work-order and complaint fields and converts in both
 * directions. The static constructor fills every table before the class is first used.
 * GetValueByKey looks a code up in the table chosen by OrderCodeType, and GetKeyByValue scans that
 * table for a label. Both return their input unchanged when nothing matches, so unknown codes or
 * labels pass through as they are. The public setters replace a whole table for every caller in
 * the process.
 */
using System.Collections.Generic;
using System.Collections;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    public static class OrderCodeFormat
    {
        //服务分类
        private static IDictionary<string, string> dicServiceOption;

        //投诉类型
        private static IDictionary<string, string> dicComplaintCategory;

        //处理方式
        private static IDictionary<string, string> dicFinishType;

        /*----------------工单类编码----------------*/

        //工单类型
        private static IDictionary<string, string> dicWfTypeId;

        //工单内容
        private static IDictionary<string, string> dicWfContextId;

        //当前处理状态
        private static IDictionary<string, string> dicCurProcessStatus;

        //当前挂起状态
        private static IDictionary<string, string> dicCurSuspendStatus;

        //处理完成状态
        private static IDictionary<string, string> dicCueFinishStatus;

        //派单处理方式
        private static IDictionary<string, string> dicDispatchSolvOrderStatus;

        //添加原因
        private static IDictionary<string, string> dicAddCauseId;

        /// <summary>
        /// Runs once, before the first access to any member, so lookups never see a null table
        /// unless a setter later assigns null.
        /// </summary>
        static OrderCodeFormat()
        {
            #region 初始化工单类编码

            // Keys are strings compared exactly, so "01" does not match "1". A duplicate key in
            // any Add call below would make this static constructor throw, leaving the type
            // unusable through TypeInitializationException.
            dicAddCauseId = new Dictionary<string, string>();
            dicAddCauseId.Add("1", "TOP监控");
            dicAddCauseId.Add("2", "日常监控流程");
            dicAddCauseId.Add("3", "专项优化");
            dicAddCauseId.Add("4", "投诉处理");
            dicAddCauseId.Add("77", "其它");

            // Like several tables here, this one uses "77" as the key for 其它.
            dicServiceOption = new Dictionary<string, string>();
            dicServiceOption.Add("1", "移动语音业务网络质量");
            dicServiceOption.Add("2", "宽带业务2G无线宽带");
            dicServiceOption.Add("3", "宽带业务3G无线宽带");
            dicServiceOption.Add("4", "点到点短信");
            dicServiceOption.Add("77", "其它");

            // Labels are not unique in this table: 用户原因 is stored under both 211 and 408, which
            // matters for GetKeyByValue.
            dicComplaintCategory = new Dictionary<string, string>();
            dicComplaintCategory.Add("101", "长期无信号");
            dicComplaintCategory.Add("102", "短期无信号");
            dicComplaintCategory.Add("103", "长期信号弱/不稳定");
            dicComplaintCategory.Add("104", "短期信号弱/不稳定");
            dicComplaintCategory.Add("105", "长期有信号无法接通");
            dicComplaintCategory.Add("106", "短期有信号无法接通");
            dicComplaintCategory.Add("107", "单通");
            dicComplaintCategory.Add("108", "回音/杂音");
            dicComplaintCategory.Add("109", "掉话");
            dicComplaintCategory.Add("110", "省际漫游质量");
            dicComplaintCategory.Add("111", "省内漫游质量");
            dicComplaintCategory.Add("112", "来电显示错误");
            dicComplaintCategory.Add("113", "提示音错误");
            dicComplaintCategory.Add("201", "无信号");
            dicComplaintCategory.Add("202", "掉线");
            dicComplaintCategory.Add("203", "网速慢");
            dicComplaintCategory.Add("204", "有信号无法上网");
            dicComplaintCategory.Add("205", "漫游使用质量");
            dicComplaintCategory.Add("206", "客户端软件");
            dicComplaintCategory.Add("207", "费用争议");
            dicComplaintCategory.Add("208", "网速不稳定");
            dicComplaintCategory.Add("209", "网页打不开");
            dicComplaintCategory.Add("210", "无法连接");
            dicComplaintCategory.Add("211", "用户原因");
            dicComplaintCategory.Add("301", "上网卡用户无信号");
            dicComplaintCategory.Add("302", "上网卡用户掉线");
            dicComplaintCategory.Add("303", "上网卡用户网速慢");
            dicComplaintCategory.Add("304", "上网卡用户有信号无法上网");
            dicComplaintCategory.Add("305", "上网卡用户漫游使用质量");
            dicComplaintCategory.Add("306", "上网卡用户网速不稳定");
            dicComplaintCategory.Add("307", "上网卡用户网页打不开");
            dicComplaintCategory.Add("308", "上网卡用户无法连接");
            dicComplaintCategory.Add("309", "手机用户无信号");
            dicComplaintCategory.Add("310", "手机用户掉线");
            dicComplaintCategory.Add("311", "手机用户网速慢");
            dicComplaintCategory.Add("312", "手机用户有信号无法上网");
            dicComplaintCategory.Add("313", "手机用户漫游使用质量");
            dicComplaintCategory.Add("314", "手机用户网速不稳定");
            dicComplaintCategory.Add("315", "手机用户网页打不开");
            dicComplaintCategory.Add("316", "手机用户无法连接");
            dicComplaintCategory.Add("401", "短信黑名单");
            dicComplaintCategory.Add("402", "短信延迟");
            dicComplaintCategory.Add("403", "接收短信乱码");
            dicComplaintCategory.Add("404", "垃圾短信");
            dicComplaintCategory.Add("405", "漫游后短信业务异常");
            dicComplaintCategory.Add("406", "无法收发短信");
            dicComplaintCategory.Add("407", "业务短信");
            dicComplaintCategory.Add("408", "用户原因");
            dicComplaintCategory.Add("409", "与联通互联互通问题");
            dicComplaintCategory.Add("410", "与移动互联互通问题");
            dicComplaintCategory.Add("411", "重复收发");
            // This table and dicWfContextId use "7720" rather than "77" as the key for 其它.
            dicComplaintCategory.Add("7720", "其它");

            // The same four keys and labels reappear in dicCueFinishStatus, which adds "0" as
            // well.
            dicFinishType = new Dictionary<string, string>();
            dicFinishType.Add("1", "问题解决完成");
            dicFinishType.Add("2", "疑难小区未解决");
            dicFinishType.Add("3", "盲区未解决");
            dicFinishType.Add("77", "其它");

            // Keys jump from 3 to 9; looking up any of 4 to 8 returns the key itself.
            dicWfTypeId = new Dictionary<string, string>();
            dicWfTypeId.Add("1", "建设类工单");
            dicWfTypeId.Add("2", "调整类工单");
            dicWfTypeId.Add("3", "测试检查类工单");
            dicWfTypeId.Add("9", "任务类工单");
            dicWfTypeId.Add("77", "其它工单");

            // Keys are three digits grouped by their first digit, such as 201 to 203 and 301 to
            // 304.
            dicWfContextId = new Dictionary<string, string>();
            dicWfContextId.Add("101", "基站");
            dicWfContextId.Add("102", "直放站");
            dicWfContextId.Add("103", "室内分布系统");
            dicWfContextId.Add("104", "特型天线");
            dicWfContextId.Add("105", "塔放");
            dicWfContextId.Add("201", "天线");
            dicWfContextId.Add("202", "参数");
            dicWfContextId.Add("203", "减扩容");
            dicWfContextId.Add("301", "DT/CQT测试");
            dicWfContextId.Add("302", "驻波比测试");
            dicWfContextId.Add("303", "隐形故障测试");
            dicWfContextId.Add("304", "功率测试");
            dicWfContextId.Add("901", "普通任务");
            dicWfContextId.Add("7720", "其它");

            // Only keys 1 to 4 exist; there is no 0 or 77 entry, so such codes pass through
            // unchanged.
            dicCurProcessStatus = new Dictionary<string, string>();
            dicCurProcessStatus.Add("1", "未处理");
            dicCurProcessStatus.Add("2", "处理中");
            dicCurProcessStatus.Add("3", "已派单");
            dicCurProcessStatus.Add("4", "已回复");

            dicCurSuspendStatus = new Dictionary<string, string>();
            dicCurSuspendStatus.Add("1", "未挂起");
            dicCurSuspendStatus.Add("2", "已发挂起申请");
            dicCurSuspendStatus.Add("3", "通过挂起申请");
            dicCurSuspendStatus.Add("4", "挂起申请拒绝");

            // Unlike most tables it starts at "0".
            dicCueFinishStatus = new Dictionary<string, string>();
            dicCueFinishStatus.Add("0", "未完成");
            dicCueFinishStatus.Add("1", "问题解决完成");
            dicCueFinishStatus.Add("2", "疑难小区未解决");
            dicCueFinishStatus.Add("3", "盲区未解决");
            dicCueFinishStatus.Add("77", "其它");

            // Only keys 1 to 3 exist here.
            dicDispatchSolvOrderStatus = new Dictionary<string, string>();
            dicDispatchSolvOrderStatus.Add("1", "未派单");
            dicDispatchSolvOrderStatus.Add("2", "已派测试工单");
            dicDispatchSolvOrderStatus.Add("3", "已派处理功能");

            #endregion
        }

        /// <summary>
        /// Setters here and below replace the whole table, not single entries, and every later
        /// lookup in the process sees the change. Assigning null makes both lookup methods throw
        /// NullReferenceException for that code type.
        /// </summary>
        public static IDictionary<string, string> DicServiceOption
        {
            get { return OrderCodeFormat.dicServiceOption; }
            set { OrderCodeFormat.dicServiceOption = value; }
        }

        public static IDictionary<string, string> DicComplaintCategory
        {
            get { return OrderCodeFormat.dicComplaintCategory; }
            set { OrderCodeFormat.dicComplaintCategory = value; }
        }

        public static IDictionary<string, string> DicFinishType
        {
            get { return OrderCodeFormat.dicFinishType; }
            set { OrderCodeFormat.dicFinishType = value; }
        }

        /// <summary>
        /// 工单类型
        /// </summary>
        public static IDictionary<string, string> DicWfTypeId
        {
            get { return OrderCodeFormat.dicWfTypeId; }
            set { OrderCodeFormat.dicWfTypeId = value; }
        }

        /// <summary>
        /// 工单内容
        /// </summary>
        public static IDictionary<string, string> DicWfContextId
        {
            get { return OrderCodeFormat.dicWfContextId; }
            set { OrderCodeFormat.dicWfContextId = value; }
        }

        /// <summary>
        /// 当前处理状态
        /// </summary>
        public static IDictionary<string, string> DicCurProcessStatus
        {
            get { return OrderCodeFormat.dicCurProcessStatus; }
            set { OrderCodeFormat.dicCurProcessStatus = value; }
        }

        /// <summary>
        /// 当前挂起状态
        /// </summary>
        public static IDictionary<string, string> DicCurSuspendStatus
        {
            get { return OrderCodeFormat.dicCurSuspendStatus; }
            set { OrderCodeFormat.dicCurSuspendStatus = value; }
        }

        /// <summary>
        /// 处理完成状态
        /// </summary>
        public static IDictionary<string, string> DicCueFinishStatus
        {
            get { return OrderCodeFormat.dicCueFinishStatus; }
            set { OrderCodeFormat.dicCueFinishStatus = value; }
        }

        /// <summary>
        /// 派单处理方式
        /// </summary>
        public static IDictionary<string, string> DicDispatchSolvOrderStatus
        {
            get { return OrderCodeFormat.dicDispatchSolvOrderStatus; }
            set { OrderCodeFormat.dicDispatchSolvOrderStatus = value; }
        }

        /// <summary>
        /// 添加原因
        /// </summary>
        public static IDictionary<string, string> DicAddCauseId
        {
            get { return OrderCodeFormat.dicAddCauseId; }
            set { OrderCodeFormat.dicAddCauseId = value; }
        }

        /// <summary>
        /// 根据键值得到类型名称
        /// </summary>
        /// <param name="key">键值</param>
        /// <param name="codeType">需要取的投诉工单枚举类型</param>
        /// <returns>名称</returns>
        public static string GetValueByKey(string key, OrderCodeType codeType)
        {
            // Each case checks ContainsKey first, so a missing code falls through to the final
            // return instead of throwing KeyNotFoundException. Example: "105" with
            // ComplaintCategory gives 长期有信号无法接通, while "999" gives "999". With the tables built
            // here a null key throws ArgumentNullException from ContainsKey.
            switch (codeType)
            {
                case OrderCodeType.ServiceOption:
                    if (dicServiceOption.ContainsKey(key))
                       return dicServiceOption[key];
                    break;
                case OrderCodeType.ComplaintCategory:
                    if (dicComplaintCategory.ContainsKey(key))
                        return dicComplaintCategory[key];
                    break;
                case OrderCodeType.FinishType:
                    if (dicFinishType.ContainsKey(key))
                        return dicFinishType[key];
                    break;
                case OrderCodeType.WfTypeId:
                    if (dicWfTypeId.ContainsKey(key))
                        return dicWfTypeId[key];
                    break;
                case OrderCodeType.WfContextId:
                    if (dicWfContextId.ContainsKey(key))
                        return dicWfContextId[key];
                    break;
                case OrderCodeType.CurProcessStatus:
                    if (dicCurProcessStatus.ContainsKey(key))
                        return dicCurProcessStatus[key];
                    break;
                case OrderCodeType.CurSuspendStatus:
                    if (dicCurSuspendStatus.ContainsKey(key))
                        return dicCurSuspendStatus[key];
                    break;
                case OrderCodeType.DispatchSolvOrderStatus:
                    if (dicDispatchSolvOrderStatus.ContainsKey(key))
                        return dicDispatchSolvOrderStatus[key];
                    break;
                case OrderCodeType.CueFinishStatus:
                    if (dicCueFinishStatus.ContainsKey(key))
                        return dicCueFinishStatus[key];
                    break;
                case OrderCodeType.AddCauseId:
                    if (dicAddCauseId.ContainsKey(key))
                        return dicAddCauseId[key];
                    break;
                // An OrderCodeType value with no case above also returns the key unchanged.
                default:
                    break;
            }
            // Fallback for every miss; a caller cannot tell a miss from a label that happens to
            // equal its code.
            return key;
        }

        /// <summary>
        /// 根据类型值得到键值
        /// </summary>
        /// <param name="value">类型值</param>
        /// <param name="codeType">需要取的投诉工单枚举类型</param>
        /// <returns>键值</returns>
        public static string GetKeyByValue(string value, OrderCodeType codeType)
        {
            // Linear scan of the chosen table, comparing labels with ==, which is ordinal and
            // case-sensitive; the first match the enumeration yields is returned.
            switch (codeType)
            {
                case OrderCodeType.ServiceOption:
                    foreach (KeyValuePair<string,string> item in dicServiceOption)
                    {
                        if(item.Value ==value)
                            return item.Key;
                    }
                   break;
                case OrderCodeType.ComplaintCategory:
                     // 用户原因 matches both 211 and 408, and which key comes back depends on
                     // enumeration order, so this reverse lookup is not one-to-one for such
                     // labels.
                     foreach (KeyValuePair<string, string> item in dicComplaintCategory)
                     {
                         if (item.Value == value)
                             return item.Key;
                     }
                    break;
                case OrderCodeType.FinishType:
                    // dicCueFinishStatus holds the same labels under the same keys, so FinishType
                    // and CueFinishStatus return the same key for those four labels.
                    foreach (KeyValuePair<string, string> item in dicFinishType)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.WfTypeId:
                    foreach (KeyValuePair<string, string> item in dicWfTypeId)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.WfContextId:
                    foreach (KeyValuePair<string, string> item in dicWfContextId)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.CurProcessStatus:
                    foreach (KeyValuePair<string, string> item in dicCurProcessStatus)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.CurSuspendStatus:
                    foreach (KeyValuePair<string, string> item in dicCurSuspendStatus)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.DispatchSolvOrderStatus:
                    foreach (KeyValuePair<string, string> item in dicDispatchSolvOrderStatus)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.CueFinishStatus:
                    foreach (KeyValuePair<string, string> item in dicCueFinishStatus)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                case OrderCodeType.AddCauseId:
                    foreach (KeyValuePair<string, string> item in dicAddCauseId)
                    {
                        if (item.Value == value)
                            return item.Key;
                    }
                    break;
                default:
                    break;
            }
            // Unmatched labels, including null, and unhandled code types return the value
            // unchanged.
            return value;
        }
    }
}
