/*
 * Supplies the string key that EntityBuilder matches entities by and indexes them under.
 */
namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 有键值的实体：GetOne和GetDictionary按Key查找
    /// </summary>
    public interface IEntityWithKey
    {
        string Key { get; }
    }
}
