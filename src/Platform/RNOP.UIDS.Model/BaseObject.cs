/*
 * Base for keyed, named entities: holds a free-form key, a name and an untyped tag. ChinaName is a
 * second name for ObjectName, so setting either one changes both.
 */
namespace RNOP.UIDS.Model
{
    /// <summary>
    /// 带键值和名称的对象，网元等实体的基类
    /// </summary>
    public class BaseObject
    {
        public BaseObject()
        {
        }

        public BaseObject(string name, object key)
        {
            ObjectName = name;
            ObjectKey = key;
        }

        /// <summary>对象名称</summary>
        public string ObjectName { get; set; }

        /// <summary>对象键值</summary>
        public object ObjectKey { get; set; }

        /// <summary>中文名称，即对象名称</summary>
        public string ChinaName
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        /// <summary>附加信息</summary>
        public object ObjectTag { get; set; }
    }
}
