namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 投诉工单的编码类型（OrderCodeFormat的各编码表）
    /// </summary>
    public enum OrderCodeType
    {
        /// <summary>服务分类</summary>
        ServiceOption,
        /// <summary>投诉类型</summary>
        ComplaintCategory,
        /// <summary>处理方式</summary>
        FinishType,
        /// <summary>工单类型</summary>
        WfTypeId,
        /// <summary>工单内容</summary>
        WfContextId,
        /// <summary>当前处理状态</summary>
        CurProcessStatus,
        /// <summary>当前挂起状态</summary>
        CurSuspendStatus,
        /// <summary>派单处理方式</summary>
        DispatchSolvOrderStatus,
        /// <summary>处理完成状态</summary>
        CueFinishStatus,
        /// <summary>添加原因</summary>
        AddCauseId
    }
}
