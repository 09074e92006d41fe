/*
 * Reads an entity class's [TableMap] and [FieldMap] attributes once per type and caches the result
 * in a static dictionary. EntityBuilder, ConditionElement, SortSpec and PersistenceManager use it
 * to find the table, the mapped members, the key field, and the column for a given name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体类的映射：表名（[TableMap]）和各列（[FieldMap]）
    /// </summary>
    internal class EntityMap
    {
        private static readonly Dictionary<Type, EntityMap> maps = new Dictionary<Type, EntityMap>();

        /// <summary>
        /// Scans public and non-public instance properties and fields. A class without [TableMap]
        /// throws ArgumentException, which Get passes on without caching anything.
        /// </summary>
        private EntityMap(Type type)
        {
            TableMapAttribute tableMap = (TableMapAttribute)Attribute.GetCustomAttribute(type, typeof(TableMapAttribute));
            if (tableMap == null)
                throw new ArgumentException("实体类" + type.FullName + "没有[TableMap]");
            TableName = tableMap.TableName;
            Fields = new List<MappedField>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MemberInfo member in type.GetMembers(flags))
            {
                if (member.MemberType != MemberTypes.Property && member.MemberType != MemberTypes.Field)
                    continue;
                FieldMapAttribute fieldMap = (FieldMapAttribute)Attribute.GetCustomAttribute(member, typeof(FieldMapAttribute));
                if (fieldMap != null)
                    Fields.Add(new MappedField(member, fieldMap));
            }
            // The first IsKey member found is the key; any later IsKey marks are ignored.
            KeyField = Fields.FirstOrDefault(f => f.Attribute.IsKey);
        }

        public static EntityMap Get(Type type)
        {
            // The lock covers both the lookup and the construction, so concurrent callers build
            // each map once and never see a half-filled dictionary.
            lock (maps)
            {
                EntityMap map;
                if (!maps.TryGetValue(type, out map))
                    maps[type] = map = new EntityMap(type);
                return map;
            }
        }

        /// <summary>[TableMap]给出的表名</summary>
        public string TableName { get; private set; }

        /// <summary>
        /// 是否为网元表：表名形如“网元_网络”（bts_c、sector_c、hp_wlan），
        /// 库中当前数据在necur_前缀的表，按日期的历史数据在ne_前缀的表
        /// </summary>
        public bool IsNetworkElement
        {
            // The pattern needs letters, an underscore and a c, g or wlan suffix: bts_c matches,
            // while necur_bts_c and sector_c_1 do not.
            get { return Regex.IsMatch(TableName, "^[a-z]+_(c|g|wlan)$", RegexOptions.IgnoreCase); }
        }

        public List<MappedField> Fields { get; private set; }

        /// <summary>IsKey标记的列，没有时为null</summary>
        public MappedField KeyField { get; private set; }

        /// <summary>
        /// 条件和排序中的名称对应的列：属性名或列名；都不是时按属性名的规则转为列名
        /// </summary>
        public string GetColumn(string name)
        {
            // Lookup order is the exact member name, then the column name ignoring case, then the
            // member name ignoring case; for example, CITY_ID finds the field mapped to city_id.
            MappedField field = Fields.FirstOrDefault(f => f.Name == name)
                ?? Fields.FirstOrDefault(f => string.Equals(f.Column, name, StringComparison.OrdinalIgnoreCase))
                ?? Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return field != null ? field.Column : ToColumnName(name);
        }

        /// <summary>
        /// 属性名转为列名：小写字母或数字后的大写字母前加下划线，全部小写（CityId -> city_id）
        /// </summary>
        public static string ToColumnName(string memberName)
        {
            // An underscore goes in only after a lowercase letter or digit, so CityId gives
            // city_id but BTSName gives btsname.
            return Regex.Replace(memberName, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
        }
    }
}
