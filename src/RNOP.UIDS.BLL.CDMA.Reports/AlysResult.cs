/*
 * Plain result holder for an analysis: a name, an untyped result object, a success flag and error
 * text. Each is exposed through a read-write property with no validation, and the defaults are
 * null, false and null.
 */
namespace RNOP.UIDS.BLL.CDMA.Reports
{
    public class AlysResult
    {
        string resultName;

        public string ResultName
        {
            get { return resultName; }
            set { resultName = value; }
        }
        object resultObject;

        public object ResultObject
        {
            get { return resultObject; }
            set { resultObject = value; }
        }
        bool alysSuccessed;

        public bool AlysSuccessed
        {
            get { return alysSuccessed; }
            set { alysSuccessed = value; }
        }
        string errInfo;

        public string ErrInfo
        {
            get { return errInfo; }
            set { errInfo = value; }
        }

    }
}
