/*
 * Holds the location and network-element identifiers of one area entry, from district and city
 * down to cell, as public string fields with no behaviour of their own.
 */
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.Model.BaseData;


namespace RNOP.UIDS.CDMA.Model.Template
{
	public class AreaField
	{
        public string district;
        public string city;
        public string cellID;
        public string mscID;
        public string bscID;
        public string btsID;
        public string vendor;
        public string carrId;
	}
}
