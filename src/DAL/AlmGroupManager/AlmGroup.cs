using System;

using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.AlmGroupManager
{
	/// <summary>
	/// Alarm group record kept as public fields; nothing here checks the vendor value or the alarm
	/// code list.
	/// </summary>
	public class AlmGroup
	{
	    public string groupID;				    //告警组ID
		public int vendor;					    //厂家（0、诺西  1、华为）
		public string almCodes;				    //告警码清单
        public string almCodesName;             //告警码清单名称
		public string groupNamae;			    //告警组名称
		public int securityFlag;			    //告警安全性标志
		public string description;			    //备注
		public string creator;				    //创建者
		public DateTime timeStamp;			    //时间戳
	}
}
