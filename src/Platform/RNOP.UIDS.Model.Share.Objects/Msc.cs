using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.Objects
{
    /// <summary>
    /// MSC对象的基类：键值为MSC的OID，名称为MSC中文名
    /// </summary>
    public class Msc : BaseObject
    {
    }
}
