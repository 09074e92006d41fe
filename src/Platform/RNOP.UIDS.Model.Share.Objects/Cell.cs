/*
 * Base for cell objects; Key and OID both return the BaseObject key as text, or the empty string
 * when it is unset.
 */
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.Objects
{
    /// <summary>
    /// 小区（扇区）对象的基类：键值为小区OID，名称为小区中文名
    /// </summary>
    public class Cell : BaseObject
    {
        /// <summary>实体的键值：小区OID</summary>
        public string Key
        {
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
        }

        /// <summary>网元标识</summary>
        public string OID
        {
            get { return Key; }
        }
    }
}
