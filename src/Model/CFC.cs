/*
 * Maps rows of cdl_cfg_cfc_values, read in vendor_id then cfc_value order, to CFC objects. Each
 * object holds a code's numeric and hex forms, its English and local meanings, its type, a normal
 * flag and notes. The class is marked obsolete, and the message names
 * RNOP.UIDS.CDMA.BLL.CDL.CfcDef.
 */
using RNOP.UIDS.CustomObjects.Persistence.Attributes;

namespace RNOP.UIDS.CDMA.Model
{
    [System.Obsolete("RNOP.UIDS.CDMA.BLL.CDL.CfcDef")]
    [TableEntity(TableName = "cdl_cfg_cfc_values", OrderExpress = "vendor_id,cfc_value")]
    public class CFC
	{
        private string cfcValueHex;

        private int vendorId;
        private int cfcValue;
        private string enMeaning;
		private string lcMeaning;
		private string additionalInfo;
		private string remark;
        private string cfcType;
        private int isNormal ;

        /// <summary>
        /// vendor_id and cfc_value together form the primary key, so the same code value can appear
        /// once for each vendor.
        /// </summary>
        [PrimaryColumn(ColumnName="vendor_id", ColumnCaption="vendorId")]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        [PrimaryColumn(ColumnName = "cfc_value", ColumnCaption = "cfcValue")]
		public int CFCValue
		{
			get { return cfcValue; }
			set { cfcValue = value; }
		}
        /// <summary>
        /// The hex form is its own string column beside the integer value, and nothing in this
        /// class ties the two together.
        /// </summary>
        [Column(ColumnName = "cfc_value_hex", ColumnCaption = "cfcValueHex")]
        public string CfcValueHex
        {
            get { return cfcValueHex; }
            set { cfcValueHex = value; }
        }

        [Column(ColumnName = "en_meaning", ColumnCaption = "enMeaning")]
        public string EnMeaning
        {
            get { return enMeaning; }
            set { enMeaning = value; }
        }
        [Column(ColumnName = "lc_meaning", ColumnCaption = "lcMeaning")]
        public string LcMeaning
        {
            get { return lcMeaning; }
            set { lcMeaning = value; }
        }
        [Column(ColumnName = "remark", ColumnCaption = "remark")]
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        [Column(ColumnName = "additional_info", ColumnCaption = "additionalInfo")]
        public string AdditionalInfo
        {
            get { return additionalInfo; }
            set { additionalInfo = value; }
        }
        [Column(ColumnName = "cfc_type", ColumnCaption = "cfcType")]
        public string CFCType
        {
            get { return cfcType; }
            set { cfcType = value; }
        }

        /// <summary>
        /// Kept as an int column rather than a bool, so the stored value comes back unchanged.
        /// </summary>
        [Column(ColumnName = "is_normal", ColumnCaption = "isNormal")]
        public int IsNormal
        {
            get { return isNormal; }
            set { isNormal = value; }
        }
    }
}
