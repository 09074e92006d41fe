/*
 * Supplies the key columns and the number of decimal places that the base Query reads through
 * GetKeyField and GetRoundValue. Each constructor fixes both values once: key fields default to
 * oid and start_time, and decimals default to 4. When a granularity string is given, it goes to
 * the base constructor.
 */
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using System;
using RNOP.UIDS.DAL.Share;
using System.Data.SqlClient;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.DAL.BaseData;
using System.CodeDom.Compiler;
using RNOP.UIDS.CDMA.Model;

namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
	/// <summary>
	/// 性能KQL查询语句构建类
	/// </summary>
    internal class PmQuery : Query
    {
        private String[] keyFields;
        private int roundValue;

        public PmQuery()
        {
            keyFields = new string[] { "oid", "start_time" };
            roundValue = 4;
        }
        public PmQuery(String[] keyFields)
        {
            // The array is stored as given, not copied, so later changes made by the caller show
            // through GetKeyField.
            this.keyFields = keyFields;
            roundValue = 4;
        }
        public PmQuery(String[] keyFields, string granularity)
            : base(granularity)
        {
            this.keyFields = keyFields;
            this.roundValue = 4;
        }

        public PmQuery(string granularity)
            : base(granularity)
        {
            this.keyFields = new string[] { "oid", "start_time" };
            roundValue = 4;
        }



        /// <summary>
        /// Without a granularity argument, the parameterless base constructor is used.
        /// </summary>
        public PmQuery(string[] keyFields, int roundValue)
        {
            this.keyFields = keyFields;
            this.roundValue = roundValue;
        }

        public PmQuery(string[] keyFields, string granularity,int roundValue)
            : base(granularity)
        {
            this.keyFields = keyFields;
            this.roundValue = roundValue;
        }

        public PmQuery(string granularity, int roundValue)
            : base(granularity)
        {
            this.keyFields = new string[] { "oid", "start_time" };
            this.roundValue = roundValue;
        }

        //获取关键字
        public override String[] GetKeyField()
        {
            return keyFields;
        }

        //保留的小数位数
        public override int GetRoundValue()
        {
            return roundValue;
        }
    }
}
