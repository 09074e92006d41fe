/*
 * Contract for turning one or more identifiers into a display name.
 */
namespace RNOP.UIDS.DAL.Share.BaseData
{
    /// <summary>
    /// 数据转换：由对象的标识（如OID、ID）得到其显示名称
    /// </summary>
    public interface IElementData
    {
        object GetName(params object[] identifiers);
    }
}
