/*
 * Class-level tag: the display name is required at construction, and the group name is optional
 * and set through its property.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 标记可预先加载的实体（显示名称和分组）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PreloadableEntityAttribute : Attribute
    {
        public PreloadableEntityAttribute(string name)
        {
            Name = name;
        }

        /// <summary>显示名称</summary>
        public string Name { get; private set; }

        /// <summary>分组名称</summary>
        public string GroupName { get; set; }
    }
}
