/*
 * One check parameter: its ID, vendor, version, service type, group names, health value range,
 * advised and default values, validity flag and remark. It can be filled in two ways. The FieldMap
 * attributes give each property a camelCase field name. The DataRow constructor instead reads
 * snake_case column names directly and parses the integer columns.
 */
using System.Data;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.CDMA.Model.ParaCheck
{
    /// <summary>
    /// 参数
    /// </summary>
    public class CheckParaInfo
    {
        /// <summary>
        /// The DataRow constructor fills this from the para_id column, not from the "paraId" name
        /// given in its FieldMap attribute.
        /// </summary>
        private string paraId;

        /// <summary>
        /// 参数ID
        /// </summary>
        [FieldMap("paraId")]
        public string ParaId
        {
            get { return paraId; }
            set { paraId = value; }
        }

        private int vendorId;

        /// <summary>
        /// 厂家ID
        /// </summary>
            [FieldMap("vendorId")]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        private int versionId;

        /// <summary>
        /// 版本号
        /// </summary>
            [FieldMap("versionId")]
        public int VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }
        private int serviceType;

        /// <summary>
        /// 服务类型
        /// </summary>
            [FieldMap("serviceType")]
        public int ServiceType
        {
            get { return serviceType; }
            set { serviceType = value; }
        }
        private string groupLcName;

        /// <summary>
        /// 组名中文名
        /// </summary>
            [FieldMap("groupLcName")]
        public string GroupLcName
        {
            get { return groupLcName; }
            set { groupLcName = value; }
        }
        private string groupEnName;

        /// <summary>
        /// 组名英文名
        /// </summary>
            [FieldMap("groupEnName")]
        public string GroupEnName
        {
            get { return groupEnName; }
            set { groupEnName = value; }
        }
        /// <summary>
        /// Filled from the health_value_scope column, although the field and its FieldMap name are
        /// spelled healthValueSpoce.
        /// </summary>
        private string healthValueSpoce;

        /// <summary>
        /// 参数健康值区域
        /// </summary>
            [FieldMap("healthValueSpoce")]
        public string HealthValueSpoce
        {
            get { return healthValueSpoce; }
            set { healthValueSpoce = value; }
        }
        private string adviceValue;

        /// <summary>
        /// 建议配置值
        /// </summary>
            [FieldMap("adviceValue")]
        public string AdviceValue
        {
            get { return adviceValue; }
            set { adviceValue = value; }
        }
        private string defaultValue;

        /// <summary>
        /// 默认值
        /// </summary>
            [FieldMap("defaultValue")]
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
        /// <summary>
        /// Parsed as an int by the DataRow constructor, with no check on its range.
        /// </summary>
        private int isValid;

        /// <summary>
        /// 是否生效
        /// </summary>
            [FieldMap("isValid")]
        public int IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }
        private string remark;

        /// <summary>
        /// 备注
        /// </summary>
        [FieldMap("remark")]
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CheckParaInfo() { }
        /// <summary>
        /// 构造函数 由 DataRow构造
        /// </summary>
        public CheckParaInfo(DataRow dr)
        {
            // Each cell is read with ToString, so a DBNull string cell becomes "". A column
            // missing from the row makes the DataRow indexer throw ArgumentException.
            this.paraId = dr["para_id"].ToString();
            // int.Parse throws FormatException when the cell is DBNull (its ToString gives "") or
            // holds non-integer text. So vendor_id, version_id, service_type and is_valid must all
            // hold integers, or construction fails partway through.
            this.vendorId = int.Parse( dr["vendor_id"].ToString() );
            // Goes through the VersionId property rather than the field; the setter only assigns,
            // so the result is the same.
            this.VersionId = int.Parse( dr["version_id"].ToString() );
            this.serviceType = int.Parse(dr["service_type"].ToString() );
            this.groupLcName = dr["group_lcname"].ToString();
            this.groupEnName = dr["group_enname"].ToString() ;
            this.healthValueSpoce = dr["health_value_scope"].ToString();
            this.adviceValue = dr["advice_value"].ToString() ;
            this.defaultValue = dr["default_value"].ToString();
            this.isValid = int.Parse(dr["is_valid"].ToString() );
            // Reads the column named exactly "rmeark"; a row without that column throws at this
            // point.
            this.remark = dr["rmeark"].ToString();
        }
    }
}
