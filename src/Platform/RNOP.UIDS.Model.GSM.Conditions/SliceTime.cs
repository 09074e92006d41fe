namespace RNOP.UIDS.Model.GSM.Conditions
{
    /// <summary>
    /// 数据切片时间（表mod_dataslice_time）：项目下按日期段或节假日切片的数据类型和地市
    /// </summary>
    public class SliceTime
    {
        /// <summary>切片时间ID，0为新建</summary>
        public int timeID;

        /// <summary>开始日期</summary>
        public string startDate;

        /// <summary>结束日期</summary>
        public string endDate;

        /// <summary>切片时间</summary>
        public string sliceTime;

        /// <summary>节假日ID（mod_dataslice_holiday），null为非节假日</summary>
        public int[] holidayID;

        /// <summary>节假日所在年份</summary>
        public int holidayYear;

        /// <summary>项目ID</summary>
        public int projectID;

        /// <summary>数据类型ID列表，逗号分隔</summary>
        public string dataTypeIDList;

        /// <summary>地市ID列表，逗号分隔</summary>
        public string cityList;

        /// <summary>创建用户</summary>
        public string userName;

        /// <summary>创建时间</summary>
        public string timeStamp;

        /// <summary>描述</summary>
        public string comment;
    }
}
