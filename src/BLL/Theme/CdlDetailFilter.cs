/*
 * Holds five settable filter values, namely calling number, called number, call time and current
 * subscriber number as strings plus a boolean flag, and no setter validates, trims or converts
 * what it is given.
 */
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public class CdlDetailFilter
    {
        private string callingNumber;

        public string CallingNumber
        {
            get { return callingNumber; }
            set { callingNumber = value; }
        }
        private string calledNumber;

        public string CalledNumber
        {
            get { return calledNumber; }
            set { calledNumber = value; }
        }

        /// <summary>
        /// The call time is stored as text rather than a DateTime, so no date format is enforced
        /// when it is assigned.
        /// </summary>
        private string callTime;

        public string CallTime
        {
            get { return callTime; }
            set { callTime = value; }
        }
        private string curSubscriberNumber;

        public string CurSubscriberNumber
        {
            get { return curSubscriberNumber; }
            set { curSubscriberNumber = value; }
        }

        /// <summary>
        /// The flag starts as false and changes only when a caller sets it.
        /// </summary>
        private bool isInitSector = false;

        public bool IsInitSector
        {
            get { return isInitSector; }
            set { isInitSector = value; }
        }
    }
}
