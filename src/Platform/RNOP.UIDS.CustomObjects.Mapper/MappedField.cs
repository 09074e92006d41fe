/*
 * Binds one mapped property or field to its column and writes converted column values into
 * entities. EntityMap and PersistenceManager create these, and EntityBuilder and
 * PersistenceManager call SetValue once per row for each one.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体中带[FieldMap]的一个属性（或字段）及其列
    /// </summary>
    internal class MappedField
    {
        private readonly MemberInfo member;
        private readonly Type memberType;

        public MappedField(MemberInfo member, FieldMapAttribute attribute)
        {
            this.member = member;
            Attribute = attribute;
            PropertyInfo property = member as PropertyInfo;
            // Only properties and fields may be passed here; EntityMap filters for those two
            // kinds.
            memberType = property != null ? property.PropertyType : ((FieldInfo)member).FieldType;
            // An explicit column name wins; otherwise CityId maps to city_id.
            Column = attribute.ColumnName ?? EntityMap.ToColumnName(member.Name);
        }

        /// <summary>属性名</summary>
        public string Name
        {
            get { return member.Name; }
        }

        /// <summary>列名</summary>
        public string Column { get; private set; }

        public FieldMapAttribute Attribute { get; private set; }

        /// <summary>
        /// 把列值转为属性类型后赋给实体；空值不赋，属性保持初值
        /// </summary>
        public void SetValue(object entity, object value)
        {
            if (value == null || value is DBNull)
                return;
            object converted = Convert(value);
            PropertyInfo property = member as PropertyInfo;
            if (property != null)
                property.SetValue(entity, converted, null);
            else
                ((FieldInfo)member).SetValue(entity, converted);
        }

        private object Convert(object value)
        {
            // Any conversion method other than None produces a bool regardless of the member type:
            // nonzero is true, so 2 gives true and 0 gives false.
            if (Attribute.ConvertMethod != ConvertMethods.None)
                return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            // Nullable members convert to their underlying type, so an int? member receives an
            // int.
            Type type = Nullable.GetUnderlyingType(memberType) ?? memberType;
            if (type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (type == typeof(string))
                return System.Convert.ToString(value);
            // All other types go through ChangeType with invariant culture; a decimal 5 stored
            // into an int member becomes 5.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
