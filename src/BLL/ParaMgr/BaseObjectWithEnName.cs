/*
 * Gives a BaseObject its display name and key, and adds an EnName string that defaults to empty.
 */
using RNOP.UIDS.Model;
namespace RNOP.UIDS.CDMA.BLL.ParaMgr
{
    public class BaseObjectWithEnName : BaseObject
    {
        public string EnName = "";

        public BaseObjectWithEnName(string name, object key)
        {
            this.ObjectKey = key;
            this.ObjectName = name;
        }
    }
}
