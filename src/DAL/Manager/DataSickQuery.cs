/*
 * Saves, lists and deletes network-element sick case records in the mod_sick_cases table, and
 * moves their attachment files to and from an FTP location. Save builds an UPDATE when the case
 * already has a positive id and an INSERT otherwise. It uploads any listed attachments to the FTP
 * path read from the app configuration, then runs the SQL and wraps the outcome in an
 * ActionResult. Both SQL builders look up related_bsc from the element's cell, sector or BTS row
 * and store only bare attachment file names. Getmodsickcases reads cases for a time window and
 * level, fills display names, and turns "$$$" separators back into commas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.GSM;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share.Manager;
using System.IO;
using RNOP.Framework;
using RNOP.UIDS.Utils.Logging;

namespace RNOP.UIDS.CDMA.DAL.Manager
{
    class DataSickQuery
    {
        /// <summary>
        /// Shared by all the static methods; Save writes its missing-configuration and
        /// failed-execution messages here.
        /// </summary>
        private static readonly RNOP.UIDS.Utils.Logging.ILog log = ServiceLocator.GetInstance<ILogManager>().GetCurrentClassLogger();

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string Quote(object value)
        {
            // A null value becomes an empty literal instead of failing, and each single quote is
            // doubled, so ab'c becomes ab''c inside the surrounding quotes.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Builds one INSERT whose 16 listed columns must stay in step with the 16 values appended
        /// below; the column and value orders have to match pair by pair.
        /// </summary>
        private static string GetInsertSql(SickElement sickElement)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("insert into mod_sick_cases (");
            builder.Append("case_id,time_stamp,occured_time,");
            builder.Append("oid,level_id,");
            builder.Append("related_bsc,source_module,");
            builder.Append("case_type,config_info,");
            builder.Append("para_info,perf_info,");
            builder.Append("alarm_info,measure,");
            builder.Append("work_id,remark,");
            builder.Append("filenames)");
            builder.Append("Values ( ");
            // case_id comes from the id generator, not from sickElement.CaseId, and goes in
            // unquoted as a numeric literal.
            builder.AppendFormat("{0},", RNOP.UIDS.CustomObjects.Persistence.GenNewId.Generate().ToString());
            // The helper's date text is inserted as-is, without quotes, so it must already be a
            // complete date expression for the database.
            builder.AppendFormat("{0},{1},",
    AdoNetHelper.Instance.GetDateTimeExpression(sickElement.TimeStamp),
    AdoNetHelper.Instance.GetDateTimeExpression(sickElement.OccuredTime));
            builder.AppendFormat("'{0}','{1}',", Quote(sickElement.Oid), Quote(sickElement.LevelId));
            // related_bsc is derived from the element's OID and level rather than taken from the
            // element, and is empty when no matching row is found.
            builder.AppendFormat("'{0}','{1}',",
                Quote(GetRelatedBsc(sickElement.Oid, sickElement.LevelId)),
                Quote(sickElement.SourceModule));
            // The info objects are stored in their string form; Getmodsickcases later replaces
            // "$$$" in these columns with commas.
            builder.AppendFormat("'{0}','{1}',", Quote(sickElement.CaseType), Quote(sickElement.ConfigInfo.ToString()));
            builder.AppendFormat("'{0}','{1}',", Quote(sickElement.ParaInfo.ToString()), Quote(sickElement.PerfInfo.ToString()));
            builder.AppendFormat("'{0}','{1}',", Quote(sickElement.AlarmInfo.ToString()), Quote(sickElement.Measure));
            builder.AppendFormat("'{0}','{1}',", Quote(sickElement.WorkId), Quote(sickElement.Remark));
            // Stays empty when there are no attachments, so the filenames column is written as ''.
            string strFileName = string.Empty;
            if (!string.IsNullOrEmpty(sickElement.FileNames))
            {
                strFileName = GetShortFileNames(sickElement.FileNames);
            }
            // The last value has no trailing comma because the closing parenthesis follows.
            builder.AppendFormat("'{0}'", Quote(strFileName));
            builder.Append(")");
            return builder.ToString();
        }
        /// <summary>
        /// Mirrors GetInsertSql but leaves case_id untouched and uses it only in the WHERE clause.
        /// If no row has that id, the affected count is not 1, so Save reports failure.
        /// </summary>
        private static string GetUpdateSql(SickElement sickElement)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(" Update mod_sick_cases set ");
            builder.AppendFormat("time_stamp = {0},occured_time ={1},oid ='{2}' ,level_id ='{3}'," ,
                AdoNetHelper.Instance.GetDateTimeExpression(sickElement.TimeStamp),
                AdoNetHelper.Instance.GetDateTimeExpression(sickElement.OccuredTime), Quote(sickElement.Oid), Quote(sickElement.LevelId));
            builder.AppendFormat("related_bsc = '{0}',source_module ='{1}',case_type = '{2}'," , Quote(GetRelatedBsc(sickElement.Oid,sickElement.LevelId)), Quote(sickElement.SourceModule), Quote(sickElement.CaseType));
            builder.AppendFormat("config_info ='{0}',para_info = '{1}' ,perf_info ='{2}' ,alarm_info ='{3}'," ,
                 Quote(sickElement.ConfigInfo),  Quote(sickElement.ParaInfo.ToString()),  Quote(sickElement.PerfInfo.ToString()),
                 Quote(sickElement.AlarmInfo.ToString()));
            builder.AppendFormat("measure ='{0}' ,work_id ='{1}',remark = '{2}'," , Quote(sickElement.Measure) ,  Quote(sickElement.WorkId) ,  Quote(sickElement.Remark));
            //附件替换
            string strFileName = string.Empty;
            if (!string.IsNullOrEmpty(sickElement.FileNames))
            {
                strFileName = GetShortFileNames(sickElement.FileNames);
            }
            builder.AppendFormat("filenames ='{0}'", Quote(strFileName));            
            // CaseId is an int, so it is formatted without quotes.
            builder.AppendFormat(" Where case_id = {0}", sickElement.CaseId);
            return builder.ToString();
        }
        /// <summary>
        /// Keeps only the last path segment of each comma-separated entry, so
        /// "C:\a\x.doc,D:\b\y.xls" becomes "x.doc,y.xls". An empty entry, such as one left by a
        /// trailing comma, makes FileInfo throw ArgumentException, and Save's catch turns that into
        /// a failed result.
        /// </summary>
        private static string GetShortFileNames(string fileNames)
        {
            string[] parts = fileNames.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = new FileInfo(parts[i]).Name;
            }
            return string.Join(",", parts);
        }
        /// <summary>
        /// caseid is an int, so concatenating it needs no quoting.
        /// </summary>
        private static string GetDeleteSql(int caseid)
        {
            string SQL = string.Empty;
            SQL = "Delete From mod_sick_cases Where case_id = " + caseid + "";
            return SQL;
        }

        /// <summary>
        /// 根据网元OID和级别获取相关的bsc
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="Levelid"></param>
        /// <returns></returns>
        private static string GetRelatedBsc(string oid, string Levelid)
        {
            // Cell level reads the GSM cell or the CDMA sector table, and BTS level reads the GSM
            // or CDMA BTS table. Any other level returns an empty string, as does a null or empty
            // lookup result; otherwise the first row's related_bsc is used.
            string relBsc = string.Empty;
            if (Levelid == GlobalVariable.GetLevelCode("CELLLEVEL"))
            {
                MDataTable dt;
                if (GlobalVariable.IsGSM())
                {
                    dt = RNOP.UIDS.DAL.GSM.BaseData.CellData.FindCell(oid);
                }
                else
                {
                    dt = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSector(oid);
                }
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        relBsc = dt.Rows[0]["related_bsc"].ToString();
                    }                    
                }
            }
            else if (Levelid == GlobalVariable.GetLevelCode("BTSLEVEL"))
            {
                MDataTable dt;
                if (GlobalVariable.IsGSM())
                {
                    // The GSM BTS lookup is called with no BSC and no district, so only the OID
                    // narrows it.
                    dt = RNOP.UIDS.DAL.GSM.BaseData.BtsData.FindBtses(oid, (GBsc)null, (District)null);
                }
                else
                {
                    dt = RNOP.UIDS.CDMA.DAL.BaseData.BtsData.FindBts(oid);
                }
                if (dt != null && dt.Rows.Count > 0)
                {
                    relBsc = dt.Rows[0]["related_bsc"].ToString();
                }
            }
            return relBsc;
        }

        /// <summary>
        /// The attachment upload happens before the SQL runs, so a failed upload leaves the table
        /// unchanged. If no configuration row exists, the failure result is set but execution
        /// continues with an empty FTP path. With attachments, Upload then fails on the empty URI
        /// and Save returns the upload failure. Without attachments, the SQL still runs and its
        /// result replaces the failure.
        /// </summary>
        public static ActionResult Save(SickElement sickElement,string strAppKey)
        {
            ActionResult result = null;
            string strFTPPath = string.Empty;
            // A null element is rejected without touching the configuration, FTP or database.
            if (sickElement == null)
            {
                result = new ActionResult(false, true, "操作失败");
                return result;
            }            
            try
            {
                string strSQL = string.Empty;
                //取得ftp
                IList<AppConfig> appConfig = AppConfig.Find("AppKey", strAppKey);
                if (appConfig.Count == 0 || appConfig[0].AppValue == "")
                {
                    log.Info("没有找到网元病案例上传配置信息，cfg_app_config表AppKey=" + strAppKey);
                    result = new ActionResult(false, true, "操作失败");
                }
                else
                {
                    strFTPPath = appConfig[0].AppValue;
                }
                // A positive CaseId means the row already exists; zero or a negative id inserts a
                // new row with a generated id.
                if (sickElement.CaseId > 0)
                {
                    strSQL = GetUpdateSql(sickElement);
                }
                else
                {
                    strSQL = GetInsertSql(sickElement);
                }
                if (!string.IsNullOrEmpty(sickElement.FileNames))
                {
                    if (!Upload(strFTPPath, sickElement.FileNames))
                    {
                        result = new ActionResult(false, true, "上传附件失败！");
                        log.Info("没有找到网元病案例上传配置信息，cfg_app_config表AppKey=" + strAppKey);
                        return result;
                    }
                }
                // Only exactly one affected row counts as success; zero or several rows are
                // reported as failure and the SQL is logged.
                int rtn = AdoNetHelper.Instance.DoExecute(strSQL);
                if (rtn == 1)
                {
                    result = new ActionResult(true, true, "操作成功");
                }
                else
                {
                    log.Info("操作失败,参考SQL:" + strSQL);
                    result = new ActionResult(false, true, "操作失败");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including ones from the SQL builders, is returned as a failed
                // result carrying its message.
                result = new ActionResult(false, true, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// lcName and levelName are selected as empty placeholder columns so the loop below can
        /// fill them per row.
        /// </summary>
        public static MDataTable Getmodsickcases(AlysTime alysTime, ObjFilter objFilter, string levelId)
        {
            StringBuilder SQL = new StringBuilder();
            //定义填充SQL
            string strSQL = " select case_id,time_stamp,occured_time,oid,'' lcName,'' levelName,level_id, related_bsc,source_module,case_type,config_info,para_info, "
                + " perf_info,alarm_info,measure,work_id,remark,filenames from mod_sick_cases ";
            SQL.Append(strSQL);
            if (objFilter.CellOid != null)
            {
                // When a cell filter is set, its text is appended straight after the FROM clause
                // and followed by " and ", so it has to supply an open WHERE part that the time
                // condition extends.
                SQL.Append("" + objFilter.GetPerfMiddleTempTableAndSql() + " and ");
            }
            if (objFilter.CellOid != null)
            {
                SQL.Append("" + alysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp") + " And level_id = '" + Quote(levelId) + "'");
            }
            else
            {
                // Without a cell filter, this branch opens the WHERE clause itself before the time
                // and level conditions.
                SQL.Append(" where " + alysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp") + " And level_id = '" + Quote(levelId) + "'");
            }
            //初始化填充数据表的名称
            MDataTable dt = new MDataTable("DTSickCaseResult");
            //填数据            
            AdoNetHelper.Instance.Fill(SQL.ToString(), dt);
            // The translator depends on the level; for levels other than BTS and cell it is null,
            // and names fall back to the CDMA sector lookup.
            IElementData tran = GetTransObject(levelId);
            //需要通过OID来查找名称
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["oid"] != DBNull.Value)
                {
                    dr["lcName"] = tran == null ? CDMA.DAL.BaseData.SectorData.GetName(dr["oid"].ToString()) : tran.GetName(dr["oid"].ToString());
                }
                if (dr["level_id"] != DBNull.Value)
                {
                   // Takes the first level entry returned; the list must hold at least one entry
                   // or indexing it throws.
                   IList<PlatObjLevel> platObjs = PlatObjLevel.GetPlatObjLevelList(dr["level_id"].ToString(), null, null, null, null);
                    string LeveLName = platObjs[0].LeveLName;
                    dr["levelName"] = LeveLName;
                }
            }
            // The separator replacement runs on the table returned by TableFormat, not on the one
            // filled above.
            dt = TablesManager.TableFormat(dt);
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["config_info"] != DBNull.Value)
                {
                    // "$$$" is the separator stored in the info columns and is shown as a comma,
                    // so "a$$$b" becomes "a,b".
                    dr["config_info"] = dr["config_info"].ToString().Replace("$$$", ",");
                }
                if (dr["para_info"] != DBNull.Value)
                {
                    dr["para_info"] = dr["para_info"].ToString().Replace("$$$", ",");
                }
                if (dr["perf_info"] != DBNull.Value)
                {
                    dr["perf_info"] = dr["perf_info"].ToString().Replace("$$$", ",");
                }
                if (dr["alarm_info"] != DBNull.Value)
                {
                    dr["alarm_info"] = dr["alarm_info"].ToString().Replace("$$$", ",");
                }
            }
            dt.SetupCaptions();
            return dt;
        }

        /// <summary>
        /// The BTS level always gets the CDMA BTS translator, whether or not the system is GSM;
        /// only the cell level checks IsGSM.
        /// </summary>
        private static IElementData GetTransObject(string levelname)
        {
            if (levelname == GlobalVariable.GetLevelCode("BTSLEVEL"))
                return new RNOP.UIDS.CDMA.DAL.BaseData.BtsTrans();
            else if (levelname == GlobalVariable.GetLevelCode("CELLLEVEL"))
                return GlobalVariable.IsGSM() ? (IElementData)new RNOP.UIDS.DAL.GSM.BaseData.CellTrans() : new RNOP.UIDS.CDMA.DAL.BaseData.SectorTrans();
            else
                return null;
        }

        /// <summary>
        /// Non-positive ids are rejected without a database call. Unlike Save, any count of one or
        /// more deleted rows counts as success.
        /// </summary>
        public static ActionResult Delete(int caseId)
        {
            if (caseId <= 0)
            {
                return new ActionResult(false, true, "删除失败");                
            }
            try
            {                
                string strSql = GetDeleteSql(caseId);
                int rtn = AdoNetHelper.Instance.DoExecute(strSql);
                if (rtn >= 1)
                {
                    return new ActionResult(true, true, "删除成功");                    
                }
                else
                {
                    return new ActionResult(false, true, "删除失败");                    
                }
            }
            catch (Exception ex)
            {
                return new ActionResult(false, true, ex.Message);                
            }
        }

        /// <summary>
        /// 上传文件,返回上传成功失败
        /// </summary>
        /// <param name="strFtpFile">上传的ftp目录</param>
        /// <param name="fileName">多个文件以','分开</param>
        /// <returns>是否上传成功</returns>
        private static bool Upload(string strFtpFile, string fileName)
        {
            bool flag = true;
            string[] fileNames = fileName.Split(',');//文件列表
            try
            {
                for (int k = 0; k < fileNames.Length; k++)//循环上传
                {
                    string strSourceFile = fileNames[k];//被上传的文件                
                    string strRemoteFile =strFtpFile;
                    MetarNet.Net.Ftp ftp = new MetarNet.Net.Ftp();
                    ftp.Options = MetarNet.Net.FtpOptions.AutoPassive;
                    Uri uri = new Uri(strRemoteFile);
                    ftp.Connect(uri.Host);
                    // The user info is split at its first colon into user and password. With no
                    // colon, IndexOf returns -1, Substring throws, and the method returns false.
                    ftp.Login(uri.UserInfo.Substring(0, uri.UserInfo.IndexOf(":")), uri.UserInfo.Substring(uri.UserInfo.IndexOf(":") + 1));
                    if (!ftp.DirectoryExists(uri.AbsolutePath))//如果文件夹不存在
                    {
                        ftp.CreateDirectory(uri.AbsolutePath);//创建文件夹
                    }

                    ftp.PutFile(strSourceFile, uri.AbsolutePath + (new FileInfo(strSourceFile)).Name);//上传

                }
                flag = true;
            }
            catch (Exception)
            {

                flag = false;
            }
            return flag;

        }

        /// <summary>
        /// 判断文件路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.Length > fullBase.Length && fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        ///   下载附件
        /// </summary>        
        /// <param name="filenames">多个附件以','分开</param>
        /// <param name="fileDir">本地保存路径</param>
        /// <returns></returns>
        public static ActionResult Download(string filenames,string fileDir)
        {
            string fileUrl = string.Empty;
            ActionResult result = new ActionResult(true, true, "下载操作成功");
            string[] arrfilenames = filenames.Split(',');
            try
            {
                IList<AppConfig> appConfig = AppConfig.Find("AppKey", "SickFileFtpRoot");
                fileUrl = appConfig[0].AppValue;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                throw new Exception("网元病案例ftp路径未配置");
            }
            foreach (string strfile in arrfilenames)
            {
                string strRemoteFile = fileUrl + strfile;
                Uri uri = new Uri(strRemoteFile);
                MemoryStream mstream = new MemoryStream();
                MetarNet.Net.Ftp ftp = new MetarNet.Net.Ftp();
                ftp.Options = MetarNet.Net.FtpOptions.AutoPassive;
                //get file from ftp server path and save to file for MemoryStream
                try
                {
                    ftp.Connect(uri.Host);
                    ftp.Login(uri.UserInfo.Substring(0, uri.UserInfo.IndexOf(":")), uri.UserInfo.Substring(uri.UserInfo.IndexOf(":") + 1));
                    // A missing remote file only marks failure; GetFile is still attempted, and
                    // any exception it raises lands in the catch below.
                    if (!ftp.FileExists(uri.AbsolutePath))
                        result = new ActionResult(false, true, "下载操作失败");
                    ftp.GetFile(uri.LocalPath, mstream);
                    //将文件保存到指定磁盘路径
                    string sLocalPath = fileDir;
                    // Only the part of fileDir up to and including its last separator is used, so
                    // D:\down\x.tmp gives D:\down\. Without a separator, this yields an empty
                    // string and CreateDirectory throws, which the catch reports as a failure.
                    string sLocalFileDir = sLocalPath.Substring(0, sLocalPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    //检查文件目录是否创建
                    if (!Directory.Exists(sLocalFileDir))
                    {
                        Directory.CreateDirectory(sLocalFileDir);
                    }
                    if (mstream == null)
                        result = new ActionResult(false, true, "下载操作失败");
                    string sLocalFile = sLocalFileDir + strfile;
                    // A name that resolves outside the target directory, such as one containing
                    // ..\, is marked failed and skipped without writing.
                    if (!IsInsideDirectory(sLocalFileDir, sLocalFile))
                    {
                        result = new ActionResult(false, true, "下载操作失败");
                        continue;
                    }
                    // FileMode.Create replaces any existing file with the same name.
                    FileStream outFileStream = new FileStream(sLocalFile, FileMode.Create, FileAccess.Write);
                    // Rewinds the stream so reading starts at the first downloaded byte.
                    mstream.Position = 0;
                    BinaryReader br = new BinaryReader(mstream);
                    BinaryWriter bw = new BinaryWriter(outFileStream);
                    byte[] buffer = new Byte[5000];
                    int currByte = 0;
                    // The loop stops on the first read shorter than 5000 bytes: 12000 bytes read
                    // as 5000, 5000 and 2000. Exactly 10000 bytes needs a third read that returns
                    // 0 and writes nothing.
                    do  //将文件读写到预定目录下，每次读取5000byte
                    {
                        currByte = br.Read(buffer, 0, 5000);
                        bw.Write(buffer, 0, currByte);
                    }
                    while (currByte == 5000);
                    bw.Flush();
                    // Closing the writer also closes the underlying file stream, which completes
                    // the file on disk.
                    bw.Close();
                    result = new ActionResult(true, true, "下载操作成功");
                }
                catch (Exception ex)
                {

                    LogHandle.Error(ex.Message, ex);
                    result = new ActionResult(false, true, "下载操作失败");
                }
            }
            return result;
        }
    }
}
