using System.Collections;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 哈希表（键值对集合）
    /// </summary>
    public class MHashtable : Hashtable
    {
    }
}
