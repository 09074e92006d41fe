/*
 * A serializable holder for a begin/end time pair plus an optional array of individual times. The
 * properties are plain, with no validation, so the begin time may come after the end time.
 */
using System;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 时间的外框，如果内容中有多个时间
    /// </summary>
    [Serializable]
    public class AlyDateModel
    {

        private DateTime _beginDateTime;
        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime BeginDateTime
        {
            get { return _beginDateTime; }
            set { _beginDateTime = value; }
        }

        private DateTime _endDateTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDateTime
        {
            get { return _endDateTime; }
            set { _endDateTime = value; }
        }

        /// <summary>
        /// Stays null until it is assigned; nothing here ties its contents to the begin and end
        /// times.
        /// </summary>
        private DateTime[] _DatatimeArray;
        /// <summary>
        /// 时间的数组
        /// </summary>
        public DateTime[] DatatimeArray
        {
            get { return _DatatimeArray; }
            set { _DatatimeArray = value; }
        }
    }
}
