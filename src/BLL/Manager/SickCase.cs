/*
 * Serves the close-watch anomaly cases behind ISickCase and hands saving, deleting, listing and
 * attachment download to DataSickQuery. The list query keeps its result table in the instance
 * field Tablemsc. The single-case Query reads from that table rather than from the database, so on
 * one instance the list Query must run before any case can be fetched by Id. The batch Save and
 * Delete loop over the single-item versions and stop at the first failure. Attachment download by
 * case Id reads the file names straight from mod_sick_cases and does not use the cached table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using RNOP.UIDS.Model.Share.Manager;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework;
using RNOP.UIDS.CDMA.DAL.Manager;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share;
using RNOP.Framework.Attributes;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.Manager
{
    [ServiceImplementation]
    public class SickCase:ISickCase
    {
        /// <summary>
        /// Holds the table from the last list Query. It stays null until that query runs and is
        /// replaced by each new query.
        /// </summary>
        private DataTable Tablemsc;
        /// <summary>
        /// 构造一个SickElement对象
        /// </summary>
        /// <param name="caseid">异常点案例Id</param>
        /// <returns>返回一个构建好的SickElement实例</returns>
        private SickElement BuildSlckElement(int caseid)
        {
            SickElement sickElement = new SickElement();
            // A filter such as "case_id = 42" selects the matching rows of the cached table, and
            // only the first match is read. The case must therefore be in the last query result,
            // because an empty match leaves nothing at index 0.
            DataRow[] dataRow = Tablemsc.Select("case_id = " + caseid + "");
            string configinfo=string.Empty;
            // Each of the four info columns is read as text and handed to its own SickInfo,
            // reusing one local string.
            configinfo=dataRow[0]["config_info"].ToString();
            sickElement.ConfigInfo = new SickInfo(configinfo);
            configinfo = dataRow[0]["para_info"].ToString();
            sickElement.ParaInfo = new SickInfo(configinfo);
            configinfo = dataRow[0]["perf_info"].ToString();
            sickElement.PerfInfo = new SickInfo(configinfo);
            configinfo = dataRow[0]["alarm_info"].ToString();
            sickElement.AlarmInfo = new SickInfo(configinfo);
            sickElement.CaseId = caseid;
            sickElement.TimeStamp = Convert.ToDateTime(dataRow[0]["time_stamp"]);
            sickElement.OccuredTime = Convert.ToDateTime(dataRow[0]["occured_time"]);
            // These text fields use ToString, so a database null becomes an empty string rather
            // than null.
            sickElement.Oid = dataRow[0]["oid"].ToString();
            sickElement.LevelId = dataRow[0]["level_id"].ToString();
            sickElement.RelatedBsc = dataRow[0]["related_bsc"].ToString();
            sickElement.SourceModule = dataRow[0]["source_module"].ToString();
            sickElement.CaseType = dataRow[0]["case_type"].ToString();
            sickElement.Measure = dataRow[0]["measure"].ToString();
            sickElement.WorkId = dataRow[0]["work_id"].ToString();
            sickElement.Remark = dataRow[0]["remark"].ToString();
            sickElement.FileNames = dataRow[0]["filenames"].ToString();                                /* 附件名称 */                                    
            return sickElement;
        }

        #region ISickCase 成员

        /// <summary>
        /// 保存密切关注异常点
        /// </summary>
        /// <param name="sickElement">密切关注异常点实例</param>
        /// <returns>返回操作结果</returns>
        public ActionResult Save(SickElement sickElement)
        {
            // Only the element and the fixed string "SickFileFtpRoot" are passed on, and the
            // ActionResult is returned unchanged.
            return DataSickQuery.Save(sickElement, "SickFileFtpRoot");
        }
        /// <summary>
        /// 保存密切关注异常点
        /// </summary>
        /// <param name="elements">密切关注异常点实例</param>
        /// <returns>是否成功</returns>
        public bool Save(IList<SickElement> elements)
        {
            // An empty list yields true. On the first failed save the loop breaks and returns
            // false, and later elements are not attempted.
            bool result=true;
            foreach (SickElement element in elements)
            {
                if (this.Save(element).IsSuccess) result = true;
                else
                {
                    result = false; break;
                }
            }
            return result;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="caseId">密切关注异常点Id</param>
        /// <returns>操作结果</returns>
        public ActionResult Delete(int caseId)
        {
            return DataSickQuery.Delete(caseId);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="caseId">密切关注异常点Id数组</param>
        /// <returns>成功否</returns>
        public bool Delete(int[] caseId)
        {
            // Follows the same pattern as the batch Save: true for an empty array, false as soon
            // as one delete fails, and the remaining Ids are left untried.
            bool result = true;
            foreach (int id in caseId)
            {
                if (this.Delete(id).IsSuccess) result = true;
                else
                {
                    result = false; break;
                }
            }
            return result;
        }

        /// <summary>
        /// 查询密切关注异常点
        /// </summary>
        /// <param name="alysTime">分析时间</param>
        /// <param name="objFilter">分析门限对象</param>
        /// <param name="levelId">严重级别Id</param>
        /// <returns>查询结果</returns>
        public MDataTable Query(AlysTime alysTime, ObjFilter objFilter,String levelId)
        {
            MDataTable table =DataSickQuery.Getmodsickcases(alysTime,objFilter,levelId);
            // Caching the table here is what lets Query(int) build a SickElement later.
            Tablemsc = table;
            return table;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="caseId">密切关注异常点Id</param>
        /// <returns>一个密切关注异常点实例</returns>
        public SickElement Query(int caseId)
        {
            return BuildSlckElement(caseId);
        }

        /// <summary>
        /// 下载附件。
        /// </summary>
        /// <param name="caseId">案例ID</param>
        /// <param name="fileDir">工作路径</param>
        /// <returns>操作结果</returns>
        public ActionResult DownloadFiles(int caseId, string fileDir)
        {
            // The file names come from the database row rather than from Tablemsc, so this works
            // even before any list query has run.
            string sql = "select filenames from mod_sick_cases where case_id =" + caseId + "";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            // When the case has no row, this returns a result carrying the message that there is
            // no attachment to download, and Download is not called.
            if(dt!=null && dt.Rows.Count > 0)
                return DataSickQuery.Download(dt.Rows[0]["filenames"].ToString(), fileDir);
            else return new ActionResult(false,true,"当前数据没有附件可供下载");
        }
        /// <summary>
        /// 下载附件。
        /// </summary>
        /// <param name="filenames">附件名称</param>
        /// <param name="fileDir">工作目录</param>
        /// <returns>操作结果</returns>
        public ActionResult DownloadFiles(string filenames, string fileDir)
        {
            return DataSickQuery.Download(filenames,fileDir);
        }

        #endregion
    }
}
