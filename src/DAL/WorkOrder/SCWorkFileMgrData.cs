/*
 * Stores and retrieves the work-file records of a table named wf_sc_work_file, and moves the files
 * themselves through SCWorkFileMgr, using a root folder taken from the ScWorkFIleFtpRoot setting.
 * AddFiles uploads the files first and inserts a record only after a successful upload.
 * DownloadFiles and DeleteFiles first read the record's file_path to locate the files, then update
 * the record's download count or file list when the transfer succeeds. Every record gets a serial
 * made from the city abbreviation, the day and a per-day sequence number taken from GetMaxSn. All
 * SQL is built from the format strings at the end of the class, with string arguments escaped by
 * EscapeSql.
 */
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.WorkOrder
{
    /// <summary>
    /// 四川工作文件管理Data
    /// </summary>
    public class SCWorkFileMgrData
    {
        /// <summary>
        /// 根据查询条件获取四川工作文件信息
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>四川工作文件信息表</returns>
        public static MDataTable GetFileInfo(string condition)
        {
            string returnValue;
            // The condition is appended directly after "where 1=1", so it must begin with its own
            // " and …". Whitespace-only input returns all records.
            if (condition.Trim().Length != 0)
                returnValue = string.Format("{0}{1}", sqlSelectWfScWorkFile, condition);
            else
                returnValue = sqlSelectWfScWorkFile;

            try
            {
                MDataTable mdt = MDataTable.TableToMTable(AdoNetHelper.Instance.QueryDataTable(returnValue));
                // Applies the captions stored under the key "DTWorkFileInfo" to the result
                // columns.
                mdt.SetupCaptions("DTWorkFileInfo");
                return mdt;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// 上传四川工作文件到Ftp
        /// </summary>
        /// <param name="cityID">地市Id</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileRemark">文件备注</param>
        /// <param name="files">待上传文件路径数组</param>
        /// <returns>上传结果</returns>
        public static ActionResult AddFiles(int cityID, string fileType, string fileRemark, string[] files)
        {
            ActionResult returnValue = null;
            string sql = string.Empty;

            City city = City.GetById(cityID);
            // The next free sequence number for today, which is one more than today's highest
            // stored value.
            int daySn = GetMaxSn();

            // For example, with daySn 3 the serial is the city abbreviation, then today's
            // yyyyMMdd, then 3, joined by hyphens.
            string wfSn = string.Format("{0}-{1}-{2}", city.AbName, System.DateTime.Now.ToString("yyyyMMdd"), daySn);
            string baseFolder = AppConfig.GetValue("ScWorkFIleFtpRoot");
            // Without a configured root folder, nothing is uploaded and a failure result is
            // returned instead of throwing.
            if (baseFolder.Trim().Length == 0)
                return new ActionResult(false, true, "操作失败");

            System.DateTime now = System.DateTime.Now;
            // Files go under /abbreviation/yyyyMM/dd below the root, with the day padded to two
            // digits.
            string relativeFolder = string.Format("/{0}/{1}/{2}", 
                city.AbName, now.ToString("yyyyMM"), now.Day.ToString("00"));
            string fullPath = string.Format("{0}{1}", baseFolder, relativeFolder);

            try
            {
                returnValue = RNOP.UIDS.BLL.CDMA.DataMgr.SCWorkFileMgr.Upload(baseFolder, relativeFolder, files);
                // This counts the characters of the returned file list text, not the number of
                // files. It only serves to tell whether any list came back.
                int fileCount = returnValue.ReturnObject.ToString().Trim().Length;
                if (returnValue.IsSuccess && fileCount!=0)
                {
                    // The record is written only after a successful upload that returned a
                    // non-empty file list. The list string, the full folder path and the current
                    // user are stored, and download_count starts at 0.
                    sql = string.Format(sqlInsertWfScWorkFile, wfSn, daySn, city.ProvinceId, city.CityId,
                        AdoNetHelper.Instance.GetDateTimeExpression(System.DateTime.Now), EscapeSql(fileType),
                        EscapeSql(returnValue.ReturnObject.ToString()), EscapeSql(fullPath), EscapeSql(fileRemark),
                        EscapeSql(RunTime.CurrentLoginUser.UserLcName), 0);
                    AdoNetHelper.Instance.DoExecute(sql);
                }
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw ex;
            }

            return returnValue;
        }

        /// <summary>
        /// 下载四川工作文件
        /// </summary>
        /// <param name="wfSn">四川工作文件编码</param>
        /// <param name="fileName">下载的文件名</param>
        /// <param name="filePath">保存路径</param>
        /// <returns>下载结果</returns>
        public static ActionResult DownloadFiles(string wfSn, string[] fileName, string filePath)
        {
            string baseFolder = AppConfig.GetValue("ScWorkFIleFtpRoot");
            if (baseFolder.Trim().Length == 0)
                throw new System.Exception("四川工作文件管理ftp路径未配置");

            // The serial must match a record, because only its file_path tells where the files
            // live.
            System.Data.DataTable dt = AdoNetHelper.Instance.QueryDataTable(string.Format(sqlSelectFile, EscapeSql(wfSn)));
            if(dt.Rows.Count==0)
                throw new System.Exception("没有需要下载的文件");

            System.Collections.Generic.List<string> downLoadFile = new System.Collections.Generic.List<string>();
            foreach (string file in fileName)
                downLoadFile.Add(string.Format("{0}/{1}", dt.Rows[0]["file_path"], file));

            ActionResult returnValue = null;
            try
            {
                returnValue = RNOP.UIDS.BLL.CDMA.DataMgr.SCWorkFileMgr.Download(baseFolder, downLoadFile.ToArray(), filePath);
                // The download count is increased only when the transfer reports success.
                if (returnValue.IsSuccess)
                    AdoNetHelper.Instance.DoExecute(string.Format(sqlUpdateLoadCount, EscapeSql(wfSn)));

                return returnValue;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// 获取四川工作文件类型
        /// </summary>
        /// <returns>工作文件类型列表</returns>
        public static string[] GetFileTypes()
        {
            string __content = AppConfig.GetValue("WFSCWorkFileTypes");
            return __content.Split(',');
        }

        /// <summary>
        /// 删除四川工作文件
        /// </summary>
        /// <param name="wfSn">工作文件编码</param>
        /// <param name="fileName">删除的文件名</param>
        /// <returns>删除结果</returns>
        public static ActionResult DeleteFiles(string wfSn, string[] fileName, string[] unChkFiles)
        {
            string baseFolder = AppConfig.GetValue("ScWorkFIleFtpRoot");
            if (baseFolder.Trim().Length == 0)
                throw new System.Exception("四川工作文件管理ftp路径未配置");

            System.Data.DataTable dt = AdoNetHelper.Instance.QueryDataTable(string.Format(sqlSelectFile, EscapeSql(wfSn)));
            if (dt.Rows.Count == 0)
                throw new System.Exception("没有需要删除的文件");

            System.Collections.Generic.List<string> deleteFile = new System.Collections.Generic.List<string>();
            foreach (string file in fileName)
                deleteFile.Add(string.Format("{0}/{1}", dt.Rows[0]["file_path"], file));

            System.Text.StringBuilder sbFileName = new System.Text.StringBuilder();
            // unChkFiles are the files that stay. They are joined with commas, so a.doc and b.xls
            // become "a.doc,b.xls".
            foreach (string file in unChkFiles)
                sbFileName.AppendFormat("{0},", file);

            // Drops the trailing comma. If nothing remains, the builder stays empty.
            if (sbFileName.Length > 0)
                sbFileName.Remove(sbFileName.Length - 1, 1);

            ActionResult returnValue = null;
            try
            {
                returnValue = RNOP.UIDS.BLL.CDMA.DataMgr.SCWorkFileMgr.Delete(baseFolder, deleteFile.ToArray());
                if (returnValue.IsSuccess)
                {
                    //如果是全部删除，删除该记录，否则重置文件列表
                    if (unChkFiles.Length == 0)
                    {
                        // When no files remain, the whole record is deleted and the result carries
                        // 0. Otherwise the record's file_list is rewritten to the remaining names
                        // and the result carries 1.
                        AdoNetHelper.Instance.DoExecute(string.Format(sqlDeleleWhenDelete, EscapeSql(wfSn)));
                        returnValue = new ActionResult(true, true, "文件删除成功", 0);
                    }
                    else
                    {
                        AdoNetHelper.Instance.DoExecute(string.Format(sqlUpdateWhenDelete, EscapeSql(sbFileName.ToString()), EscapeSql(wfSn)));
                        returnValue = new ActionResult(true, true, "文件删除成功", 1);
                    }
                }
                // If the file-store deletion fails, its own result is returned and the record is
                // left unchanged.
                return returnValue;
            }
            catch (System.Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// 获取当天最大序列号
        /// </summary>
        private static int GetMaxSn()
        {
            int daySn = 1;
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sqlMaxSn);
            // MAX returns NULL when no record exists for today, so the sequence then starts at 1.
            if (dt.Rows[0]["WF_DAY_SN"] != System.DBNull.Value)
                daySn = int.Parse(dt.Rows[0]["WF_DAY_SN"].ToString()) + 1;

            return daySn;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// trunc compares whole days, so the maximum only covers records stamped today by the
        /// database clock.
        /// </summary>
        private static string sqlMaxSn = "select max(WF_DAY_SN) as WF_DAY_SN from WF_SC_WORK_FILE where trunc(time_stamp) =trunc(sysdate)";

        private static string sqlSelectWfScWorkFile = "Select wf_sn,wf_day_sn,province_id,city_id,trunc(time_stamp)" +
            " as time_stamp,file_type,file_list,file_path,file_remark,user_name,download_count from wf_sc_work_file where 1=1";

        /// <summary>
        /// Every value except {4}, the date expression, is wrapped in quotes.
        /// </summary>
        private static string sqlInsertWfScWorkFile = "insert into wf_sc_work_file(wf_sn,wf_day_sn,province_id,city_id,time_stamp,file_type,file_list,file_path,file_remark,user_name,download_count)"+
            " values ('{0}','{1}','{2}','{3}',{4},'{5}','{6}','{7}','{8}','{9}','{10}')";

        private static string sqlUpdateLoadCount = "Update wf_sc_work_file set download_count=download_count+1 Where wf_sn='{0}'";

        private static string sqlSelectFile = "select file_list,file_path from wf_sc_work_file Where wf_sn='{0}'";

        private static string sqlUpdateWhenDelete = "Update wf_sc_work_file set file_list='{0}' where wf_sn='{1}'";

        private static string sqlDeleleWhenDelete = "Delete from wf_sc_work_file where wf_sn='{0}'";
    }
}
