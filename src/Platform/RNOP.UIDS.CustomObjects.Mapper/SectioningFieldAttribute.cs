/*
 * Marks the member an entity's data is partitioned by. The parameterless constructor picks City,
 * the only kind SectioningFields has besides its CityId alias.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 标记实体数据分片所依据的属性（如地市ID）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class SectioningFieldAttribute : Attribute
    {
        public SectioningFieldAttribute()
            : this(SectioningFields.City)
        {
        }

        public SectioningFieldAttribute(SectioningFields field)
        {
            Field = field;
        }

        /// <summary>分片方式</summary>
        public SectioningFields Field { get; private set; }
    }
}
