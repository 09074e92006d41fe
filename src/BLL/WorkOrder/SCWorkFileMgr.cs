/*
 * Business layer for work-order attachments. GetFileInfo turns optional search criteria into a
 * condition string handed to SCWorkFileMgrData. Upload, download, delete and type listing go
 * straight through to the same data class and return its result unchanged.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.CDMA.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;
using RNOP.UIDS.Share.Model;
using System.Xml.Xsl;
using RNOP.UIDS.CDMA.DAL.WorkOrder;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.WorkOrder
{
    /// <summary>
    /// 工单文件管理业务类
    /// </summary>
    [ServiceImplementation]
    public class SCWorkFileMgr : ISCWorkFileMgr
    {
        #region 获取文件信息

        /// <summary>
        /// 工单文件管理业务类中的获取指定条件的文件信息
        /// </summary>
        /// <param name="cityID">操作员当前城市ID</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="startTime">文件上传起始时间</param>
        /// <param name="endTime">文件上传终止时间</param>
        /// <param name="fileRemark">文件备注</param>
        /// <returns>指定条件的文件信息</returns>
        public MDataTable GetFileInfo(int cityID, string fileType, DateTime startTime, DateTime endTime,
                                      string fileRemark)
        {
            // Each fragment begins with " and ", so the finished string can follow an existing
            // condition; with no criteria set it stays empty.
            StringBuilder strF = new StringBuilder();
            // -1 means no city restriction.
            if (cityID != -1)
            {
                strF.AppendFormat(" and city_id='{0}'", cityID);
            }
            // A blank or whitespace-only type adds no filter; a null fileType throws
            // NullReferenceException from Trim, and fileRemark below behaves the same way.
            if (fileType.Trim().Length!=0)
            {
                // Single quotes are doubled so the value stays one SQL string literal.
                strF.AppendFormat(" and file_type='{0}'", fileType.Replace("'", "''"));
            }
            // The default DateTime value stands for an unset bound. Equal non-default dates match
            // that one calendar day; otherwise each set bound is applied on its own. trunc drops
            // the time part on both sides. If start is set and end is unset, all records from the
            // start day on are kept; two unset dates add no date condition.
            if (startTime.Equals(endTime)
                && !startTime.Equals(DateTime.Parse("0001-1-1 00:00:00")))
            {
                strF.AppendFormat(" and trunc(time_stamp)=trunc({0})",
                                  AdoNetHelper.Instance.GetDateTimeExpression(startTime));
            }
            else
            {
                if (!startTime.Equals(DateTime.Parse("0001-1-1 00:00:00")))
                {
                    strF.AppendFormat(" and trunc(time_stamp)>=trunc({0})",
                                      AdoNetHelper.Instance.GetDateTimeExpression(startTime));
                }
                if (!endTime.Equals(DateTime.Parse("0001-1-1 00:00:00")))
                {
                    strF.AppendFormat(" and trunc(time_stamp)<=trunc({0})",
                                      AdoNetHelper.Instance.GetDateTimeExpression(endTime));
                }
            }
            if (fileRemark.Trim().Length != 0)
            {
                strF.AppendFormat(" and file_remark='{0}'", fileRemark.Replace("'", "''"));
            }
            return SCWorkFileMgrData.GetFileInfo(strF.ToString());
        }

        #endregion

        #region 附件上传，删除，下载，获取文件类型

        /// <summary>
        /// 工单文件管理业务类中的附件上传
        /// </summary>
        /// <param name="cityID">操作员当前城市ID</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileRemark">文件备注</param>
        /// <param name="files">文件名（路径）</param>
        /// <returns>上传ActionResult结果表，成功则操作结果ID为1，失败则为0</returns>
        public ActionResult AddFiles(int cityID, string fileType, string fileRemark, string[] files)
        {
            // Arguments and the ActionResult pass through unchanged; success or failure is decided
            // entirely by SCWorkFileMgrData.
            return SCWorkFileMgrData.AddFiles(cityID, fileType, fileRemark, files);
        }

        /// <summary>
        /// 工单文件管理业务类中的附件下载
        /// </summary>
        /// <param name="wfSn">工单序号</param>
        /// <param name="fileName">文件名列表</param>
        /// <param name="filePath">文件路径</param>
        /// <returns>下载结果表，成功则操作结果ID为1，失败则为0</returns>
        public ActionResult GetFiles(string wfSn, string[] fileName,string filePath)
        {
            // Forwards to DownloadFiles with the work-order number, names and path as given.
            return SCWorkFileMgrData.DownloadFiles(wfSn, fileName, filePath);
        }

        /// <summary>
        /// 获取文件类型
        /// </summary>
        /// <returns>文件类型列表</returns>
        public string[] GetFileTypes()
        {
            return SCWorkFileMgrData.GetFileTypes();
        }

        /// <summary>
        /// 工单文件管理业务类中的附件删除
        /// </summary>
        /// <param name="wfSn">工单序号</param>
        /// <param name="fileName">要删除的文件名列表</param>
        /// <param name="unDeleteFile">不可删除的文件</param>
        /// <returns>删除结果表，成功则操作结果ID为1，失败则为0</returns>
        public ActionResult DeleteFiles(string wfSn, string[] fileName, string[] unDeleteFile)
        {
            // unDeleteFile is forwarded as is; which files are protected is decided by the data
            // layer.
            return SCWorkFileMgrData.DeleteFiles(wfSn, fileName, unDeleteFile);
        }
        #endregion

    }
}
