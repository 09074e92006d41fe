/*
 * Declares work order file calls: file info by city, type, time range and remark, plus adding,
 * fetching and deleting files and listing file types.
 */
using System;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 工单文件管理：文件信息查询，附件上传、下载、删除，文件类型
    /// </summary>
    public interface ISCWorkFileMgr
    {
        MDataTable GetFileInfo(int cityID, string fileType, DateTime startTime, DateTime endTime, string fileRemark);
        ActionResult AddFiles(int cityID, string fileType, string fileRemark, string[] files);
        ActionResult GetFiles(string wfSn, string[] fileName, string filePath);
        string[] GetFileTypes();
        /// <summary>
        /// unDeleteFile names files passed alongside those to delete.
        /// </summary>
        ActionResult DeleteFiles(string wfSn, string[] fileName, string[] unDeleteFile);
    }
}
