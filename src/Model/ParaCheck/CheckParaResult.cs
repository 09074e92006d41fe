/*
 * Bundles the tables for one parameter check: a summary table, an array of detail tables, tables
 * of passing and failing network elements and parameters, and a city/BSC range table. The
 * constructor builds each table empty with a fixed column schema, so callers only add rows. The
 * passing and failing tables of each kind share one schema. The detail array is only sized by n,
 * and its slots start null; GetDataTableDetails makes a detail table with n parameter columns that
 * callers can put into it.
 */
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.Model.ParaCheck
{
    public class CheckParaResult
    {
        //校验结果统计表
        private MDataTable _dtCheckResult;
        //校验详细结果数组
        private MDataTable[] _dtCheckDetails;
        //合格的网元列表
        private MDataTable _dtRightNE;
        //不合格的网元列表
        private MDataTable _dtFaultNE;
        //合格参数列表
        private MDataTable _dtRightPara;
        //不合格参数列表
        private MDataTable _dtFaultPara;
        //参数校验范围表（地市，BSC）
        private MDataTable _dtCheckRange;

        #region 属性
        /// <summary>
        /// 设置或获取校验结果统计表
        /// </summary>
        public MDataTable DtCheckResult
        {
            get { return _dtCheckResult; }
            set { _dtCheckResult = value; }
        }

        public MDataTable[] DtCheckDetails
        {
            get { return _dtCheckDetails; }
            set { _dtCheckDetails = value; }
        }

        public MDataTable DtRightNE
        {
            get { return _dtRightNE; }
            set { _dtRightNE = value; }
        }

        public MDataTable DtFaultNE
        {
            get { return _dtFaultNE; }
            set { _dtFaultNE = value; }
        }

        public MDataTable DtFaultPara
        {
            get { return _dtFaultPara; }
            set { _dtFaultPara = value; }
        }

        public MDataTable DtRightPara
        {
            get { return _dtRightPara; }
            set { _dtRightPara = value; }
        }

        public MDataTable DtCheckRange
        {
            get { return _dtCheckRange; }
            set { _dtCheckRange = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// n sets the length of DtCheckDetails; a negative n makes the array creation throw.
        /// </summary>
        public CheckParaResult(int n)
        {
            InitDataTable(n);
        }
        #endregion

        #region 私有方法
        private void InitDataTable(int n)
        {
            _dtCheckResult = GetDataTableCheckResult();
            // Only the array is created here, and each slot stays null until a table is assigned,
            // such as one from GetDataTableDetails.
            _dtCheckDetails = new MDataTable[n];
            // The right and fault tables come from separate calls, so each is its own instance
            // with the same columns.
            _dtRightNE = GetDataTableNE();
            _dtFaultNE = GetDataTableNE();
            _dtRightPara = GetDataTablePara();
            _dtFaultPara = GetDataTablePara();
            _dtCheckRange = GetCheckRange();
        }
        /// <summary>
        /// 校验范围表（地市，BSC)
        /// </summary>
        /// <returns></returns>
        private MDataTable GetCheckRange()
        {
            MDataTable dt = new MDataTable();
            dt.Columns.Add("city", typeof(string));
            dt.Columns.Add("bsc", typeof(string));
            return dt;
        }
        /// <summary>
        /// 构造参数表
        /// </summary>
        /// <returns></returns>
        private MDataTable GetDataTablePara()
        {
            MDataTable dt = new MDataTable();
            dt.Columns.Add("paraId", typeof(string));
            dt.Columns.Add("paraLcName", typeof(string));
            dt.Columns.Add("paraEnName", typeof(string));
            // The health range is kept as a single text column, healthValueScope.
            dt.Columns.Add("healthValueScope", typeof(string));
            dt.Columns.Add("adviceValue", typeof(string));
            dt.Columns.Add("defaultValue", typeof(string));
            return dt;
        }
        /// <summary>
        /// 构造网元表
        /// </summary>
        /// <returns></returns>
        private MDataTable GetDataTableNE()
        {
            MDataTable dt = new MDataTable();

            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("lcName", typeof(string));
            return dt;

        }
        /// <summary>
        /// 构造统计结果表
        /// </summary>
        /// <returns></returns>
        private MDataTable GetDataTableCheckResult()
        {
            // This is the only table given a name and the only one that gets SetupCaptions. neNum,
            // rightNum, majorFaultNum and smallFaultNum are int columns, and cityId is an int
            // here.
            MDataTable dt = new MDataTable("DtCheckResult");
            dt.Columns.Add("cityId", typeof(int));
            dt.Columns.Add("city", typeof(string));
            dt.Columns.Add("paraId", typeof(string));
            dt.Columns.Add("paraLcName", typeof(string));
            dt.Columns.Add("paraEnName", typeof(string));
            dt.Columns.Add("bscList", typeof(string));
            dt.Columns.Add("neType", typeof(string));
            dt.Columns.Add("neNum", typeof(int));
            dt.Columns.Add("rightNum", typeof(int));
            dt.Columns.Add("majorFaultNum", typeof(int));
            dt.Columns.Add("smallFaultNum", typeof(int));
            dt.Columns.Add("healthValueScope", typeof(string));
            dt.Columns.Add("adviceValue", typeof(string));
            dt.Columns.Add("defaultValue", typeof(string));
            dt.SetupCaptions();
            return dt;
        }
        /// <summary>
        /// 构造详细结果表
        /// </summary>
        /// <returns></returns>
        public MDataTable GetDataTableDetails(int n)
        {
            // Public, unlike the other builders, and not called by the constructor. cityId is a
            // string column here, though the summary table stores it as an int.
            MDataTable dt = new MDataTable();
            dt.Columns.Add("cityId", typeof(string));
            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("lcName", typeof(string));
            // Parameter columns are numbered from 1: n=3 adds para1, para2 and para3 after cityId,
            // oid and lcName, and n of 0 or less adds none.
            for (int i = 1; i <= n; i++)
            {
                dt.Columns.Add("para" + i.ToString(), typeof(string));
            }
            return dt;
        }
        #endregion
    }
}
