/*
 * Marks an entity member for mapping. EntityMap collects these marks, and MappedField takes the
 * column name and value conversion from them.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 把实体的属性（或字段）映射到表的列；不给列名时列名为属性名的下划线形式（CityId -> city_id）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class FieldMapAttribute : Attribute
    {
        public FieldMapAttribute()
        {
            // Members are selected by default; setting IncludeInSelect to false keeps a mapped
            // member out of EntityBuilder's select list.
            IncludeInSelect = true;
        }

        public FieldMapAttribute(string columnName)
            : this()
        {
            ColumnName = columnName;
        }

        /// <summary>列名</summary>
        public string ColumnName { get; private set; }

        /// <summary>是否为键列：GetOne按它查找</summary>
        public bool IsKey { get; set; }

        /// <summary>是否出现在select列表中</summary>
        public bool IncludeInSelect { get; set; }

        /// <summary>列值转为属性值的方法</summary>
        public ConvertMethods ConvertMethod { get; set; }
    }
}
