


/*
 * Holds one parameter's name, identifier and English name as plain read-write string properties
 * with no validation or defaults, so each value is null until it is assigned.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public class MultiCarrierParaInfo
    {

        #region Private Fields

        private string _paramName;
        private string _paramId;
        private string _paramEnName;

        #endregion

        #region Public Properties

        public string ParaName
        {
            get { return _paramName; }
            set { _paramName = value; }
        }

        public string ParaId
        {
            get { return _paramId; }
            set { _paramId = value; }
        }

        public string ParaEnName
        {
            get { return _paramEnName; }
            set { _paramEnName = value; }
        }

        #endregion
    }
}
