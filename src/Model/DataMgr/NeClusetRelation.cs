/*
 * A serializable record that links a cluster ID to one sector and its base station, holding each
 * one's OID and local name, plus a timestamp and an error-text slot. Each property reads and
 * writes its own private field with no checks.
 */
using System;

namespace RNOP.UIDS.CDMA.Model.DataMgr
{
    /// <summary>
    /// 基站小区关系类
    /// </summary>
    [Serializable]
    public class NeClusetRelation
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public NeClusetRelation()
        { }

        #region 属性
        private int clusteID;

        /// <summary>
        /// 用户集合ID
        /// </summary>
        public int ClusteID
        {
            get { return clusteID; }
            set { clusteID = value; }
        }
        private string sectorOid;

        /// <summary>
        /// 小区OID
        /// </summary>
        public string SectorOid
        {
            get { return sectorOid; }
            set { sectorOid = value; }
        }
        private string sectorLcName;

        /// <summary>
        /// 小区中文名
        /// </summary>
        public string SectorLcName
        {
            get { return sectorLcName; }
            set { sectorLcName = value; }
        }
        private string btsOid;

        /// <summary>
        /// 基站OID
        /// </summary>
        public string BtsOid
        {
            get { return btsOid; }
            set { btsOid = value; }
        }
        private string btsLcName;

        /// <summary>
        /// 基站中文名
        /// </summary>
        public string BtsLcName
        {
            get { return btsLcName; }
            set { btsLcName = value; }
        }
        /// <summary>
        /// Left unset, this stays at default(DateTime), which is DateTime.MinValue.
        /// </summary>
        private DateTime timestamp;

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// Starts as an empty string, so StrErr reads "" before any assignment, while the other
        /// string properties read null until they are set.
        /// </summary>
        private string _strErr = "";

        public string StrErr
        {
            get { return _strErr; }
            set { _strErr = value; }
        }
        #endregion
    }
}
