/*
 * Hides BaseObject.ObjectKey with a string view over the same value. The cast throws for a
 * non-string key, and code holding a BaseObject reference still sees the untyped base property.
 */
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.Objects
{
    /// <summary>
    /// BSC对象的基类：键值为BSC的OID（文本），名称为BSC中文名
    /// </summary>
    public class Bsc : BaseObject
    {
        /// <summary>BSC的OID</summary>
        public new string ObjectKey
        {
            get { return (string)base.ObjectKey; }
            set { base.ObjectKey = value; }
        }
    }
}
