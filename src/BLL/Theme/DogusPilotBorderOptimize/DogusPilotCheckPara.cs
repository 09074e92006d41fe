/*
 * Base for vendor-specific parameter consistency checks. Create picks the subclass by vendor id.
 * The constructor stores the vendor, filter and times, builds an empty two-column error table, and
 * loads a content-to-alias field map for that vendor. GetDogusPilotBorderAndCheckPara writes the
 * filter's sector oids into a temporary table, runs the subclass's CheckParaConsistency, and
 * deletes the temporary table in a finally block. Subclasses reach the temp table name, field map
 * and parameter table names through protected and public members, and the error table is exposed
 * through DtErrorResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvitor.RNOP.Common;
using Ralvitor.RNOP.Common.Jobs;

using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.Reports;

namespace RNOP.UIDS.CDMA.BLL.Theme.DogusPilotBorderOptimize
{
    /// <summary>
    /// 伪导频相关参数一致性检查
    /// </summary>
    public abstract class DogusPilotCheckPara : IWorkComponent
    {
        /// <summary>
        /// 厂家id
        /// </summary>
        protected int _vendorId = 0;

        /// <summary>
        /// 过滤条件中使用的oid集合
        /// </summary>
        protected string _tmpTableName = string.Empty;

        /// <summary>
        /// 错误参数结果表
        /// </summary>
        protected MDataTable _dtErrorResult;

        /// <summary>
        /// 过滤条件
        /// </summary>
        protected ObjFilter _objFilter;

        /// <summary>
        /// 分析时间
        /// </summary>
        protected AlysTime _analysisTime;

        /// <summary>
        /// 时间戳
        /// </summary>
        protected DateTime _timeStamp;

        #region IWorkComponent 成员
        private IJobProgressListener _progressListener;

        /// <summary>
        /// 计算进度提醒接口实例
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener has been set, ServiceLocator is asked again on every read,
                // because the looked-up instance is not stored.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 默认结构的结果表
        /// </summary>
        /// <returns></returns>
        private MDataTable GetCheckReturnTable()
        {
            MDataTable errorReturn = new MDataTable("DogusPilotCheckPara");
            // Overwrites the name passed to the constructor, so the table carries this display
            // name.
            errorReturn.TableName = "错误参数配置详情";

            errorReturn.Columns.Add("sectorOid", typeof(string));//Sector的oid
            errorReturn.Columns.Add("reason", typeof(string));// 参数配置错误原因

            errorReturn.Columns[0].Caption = "小区OID";
            errorReturn.Columns[1].Caption = "参数配置错误详情";

            return errorReturn;
        }



        #region 参数一致性检查需要的参数字段

        /// <summary>
        /// Filled once by the constructor, keyed by each configuration row's Content with its Alias
        /// as the value.
        /// </summary>
        private Dictionary<string, string> _configFields;
        private List<string> _borderSectors = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        protected DogusPilotCheckPara(int vendorId, ObjFilter filter, AlysTime time, DateTime timeStamp)
        {
            // _vendorId must be assigned before InitConfigFields, because GetConfigFields reads it
            // through VendorId. Moving the Init calls above this line would load the list for
            // vendor 0.
            _vendorId = vendorId;
            _objFilter = filter;
            _analysisTime = time;
            _timeStamp = timeStamp;

            //初始化返回结果集，工作参数字段列表
            InitCheckResultDataTable();
            InitConfigFields();
        }


        /// <summary>
        /// 根据已知条件，获取伪导频分析对象
        /// </summary>
        /// <param name="vendorId">厂商</param>
        /// <param name="filter">基本过滤条件(一般需要单个sector)</param>
        /// <param name="time">分析时间</param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DogusPilotCheckPara Create(int vendorId, ObjFilter filter, AlysTime time, DateTime timeStamp)
        {
            // Vendor 2 maps to DogusPilotCheckParaTORTAVIA and vendor 1 to DogusPilotCheckParaHW.
            // Any other id throws NotImplementedException instead of returning null.
            if (vendorId == 2)
            {
                return new DogusPilotCheckParaTORTAVIA(vendorId, filter, time, timeStamp);
            }
            else if (vendorId == 1)
            {
                return new DogusPilotCheckParaHW(vendorId, filter, time, timeStamp);
            }

            throw new NotImplementedException("其他厂商的伪导频参数一致性检查还没有实现！");
        }

        protected void InitConfigFields()
        {
            _configFields = GetConfigFields();
        }

        /// <summary>
        /// 获取工作参数字段列表
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetConfigFields()
        {
            // The configuration group is looked up by the string DogusPilotCheckPara for this
            // vendor, with the remaining four filters null.
            IList<CdlCfgAlysData> cfgList = CdlCfgAlysData.GetCdlCfgAlysDataList("DogusPilotCheckPara", VendorId, null, null, null, null);
            Dictionary<string, string> fields = new Dictionary<string, string>(cfgList.Count);
            foreach (CdlCfgAlysData cfg in cfgList)
            {
                // Dictionary.Add throws ArgumentException when two rows share the same Content,
                // which makes the constructor fail.
                fields.Add(cfg.Content, cfg.Alias);
            }
            return fields;
        }

        /// <summary>
        /// 初始化对应的结果数据表
        /// </summary>
        protected void InitCheckResultDataTable()
        {
            _dtErrorResult = GetCheckReturnTable();
        }

        /// <summary>
        /// 厂家id
        /// </summary>
        public int VendorId
        {
            get { return _vendorId; }
        }

        /// <summary>
        /// 工作参数字段列表
        /// </summary>
        public Dictionary<string, string> ConfigFields
        {
            get { return _configFields; }
        }

        #endregion



        /// <summary>
        /// 返回错误参数结果表
        /// </summary>
        public MDataTable DtErrorResult
        {
            get { return _dtErrorResult; }
        }
        #endregion


        /// <summary>
        /// 获取Border小区并进行参数检查分析
        /// </summary>
        public bool GetDogusPilotBorderAndCheckPara()
        {
            try
            {
                // Order matters here: CreateTempTable sets _tmpTableName, which the protected
                // field exposes to the subclass check and which the finally block deletes.
                CreateTempTable();//将查询条件放进临时表
                return CheckParaConsistency();
            }
            catch (Exception ex)
            {
                // Any exception from either step is logged and turned into false, the same value a
                // failed check returns.
                LogHandle.Error(ex);
                return false;
            }
            finally
            {
                // Runs on both success and failure. If CreateTempTable threw before assigning the
                // name, the delete receives the initial string.Empty.
                JobProgressListener.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(_tmpTableName);
            }
        }

        protected abstract bool CheckParaConsistency();


        #region 属性

        /// <summary>
        /// 查询条件转换后，Sector的oid集合
        /// </summary>
        public List<string> BorderSectors
        {
            get { return _borderSectors; }
            set { _borderSectors = value; }
        }
        #endregion

        /// <summary>
        /// 创建临时表
        /// </summary>
        protected void CreateTempTable()
        {
            JobProgressListener.ReportWorkProgress("查询过滤条件中的Sector集合");
            MDataTable sectorDt = SectorData.FindSectors(_objFilter);

            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            // Only the oid column of the found sectors is saved into the temporary table.
            _tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorDt, new string[] { "oid" });
        }

        #region 公有方法(获取相应的表名)
        /// <summary>
        /// 获取相应的表名
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="levelId">层次ID</param>
        /// <returns></returns>
        private string GetParaTableName(int vendorId, string levelId)
        {

            string tableName = PlatVendorTable.GetParaTableName(vendorId,
                null, levelId, 0);
            // A null or empty name throws here, so the two getters below that use this helper
            // never return an empty name.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new Exception("未能获取到邻区参数表名");
            }
            return tableName;
        }

        /// <summary>
        /// 获取邻区参数表名
        /// </summary>
        /// <returns></returns>
        protected string GetAdjCarrParaTableName()
        {
            // This getter does not go through GetParaTableName, so its result is returned without
            // the empty-name check.
            return PlatVendorTable.GetAdjParaTableName(VendorId);
        }
        /// <summary>
        /// 获取载频的参数表名
        /// </summary>
        protected string GetCarrParaTableName()
        {
            return GetParaTableName(VendorId, "L00605");
        }

        /// <summary>
        /// 获取sector的参数表名
        /// </summary>
        protected string GetSectorParaTableName()
        {
            return GetParaTableName(VendorId, "L00604");
        }
        #endregion
    }
}
