/*
 * Holds the criteria for a VIP customer query as plain read-write properties with no checks
 * between them. Defaults are "1X" for ServiceType, empty strings for AnotherNumber and VIPName,
 * null for CallType, GenType, CityIds, the counter table and the number list, and zero for the
 * vendor and version ids.
 */
using System.Data;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{
    public class VIPCustomerFilter
    {
        private string _anotherNumber = "";

        public string AnotherNumber
        {
            get { return _anotherNumber; }
            set { _anotherNumber = value; }
        }
        /// <summary>
        /// The type is nullable so a caller can tell an unset value from 0 through HasValue; the
        /// same holds for GenType.
        /// </summary>
        private int? _callType = null;

        public int? CallType
        {
            get { return _callType; }
            set { _callType = value; }
        }
        private string _serviceType = "1X";

        public string ServiceType
        {
            get { return _serviceType; }
            set { _serviceType = value; }
        }

        private int? _genType = null;

        public int? GenType
        {
            get { return _genType; }
            set { _genType = value; }
        }
        private string _vipName = "";

        public string VIPName
        {
            get { return _vipName; }
            set { _vipName = value; }
        }
        private int[] _cityIds = null;

        public int[] CityIds
        {
            get { return _cityIds; }
            set { _cityIds = value; }
        }
        private DataTable _dtfliterCounter = null;

        public DataTable DtfliterCounter
        {
            get { return _dtfliterCounter; }
            set { _dtfliterCounter = value; }
        }

        private string[] _vipCustomerNbs = null;

        public string[] VIPCustomerNbs
        {
            get { return _vipCustomerNbs; }
            set { _vipCustomerNbs = value; }
        }

        /// <summary>
        /// AlyTime has no default assignment, so it starts as the default value of AlysTime until
        /// it is set.
        /// </summary>
        AlysTime _alysTime;

        public AlysTime AlyTime
        {
            get { return _alysTime; }
            set { _alysTime = value; }
        }

        private int _tempVendorId;

        public int TempVendorID
        {
            get { return _tempVendorId; }
            set { _tempVendorId = value; }
        }

        private int _tempVersionId;

        public int TempVersionID
        {
            get { return _tempVersionId; }
            set { _tempVersionId = value; }
        }

    }
}
