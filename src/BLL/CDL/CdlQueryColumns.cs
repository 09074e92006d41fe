/*
 * Collects the CDL counter definitions a query needs, keyed by field name, and records the tables
 * those definitions come from. Definitions are looked up in the shared CdlVendorFields instance
 * for the vendor, version and service type given at construction. The Add methods fill both
 * collections and Clear empties them. The ToString overloads turn the collected fields into a
 * comma-separated select list, and one of them puts a literal in place of subscriber identifier
 * columns when the current user is not allowed to see them. Enumerating the object yields the
 * collected definitions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// CDL信息分析，需要查询的字段。
    /// </summary>
    public class CdlQueryColumns : IEnumerable<CdlCounterDef>
    {
        /// <summary>
        /// This is the instance cached by CdlVendorFields.GetInstance for this vendor, version and
        /// service type; this class only reads from it.
        /// </summary>
        private readonly CdlVendorFields _vendorFields;

        /// <summary>
        /// 保证这些公共字段的CDL字段名始终是可知的。
        /// </summary>
        public readonly List<string> SubscriberIdFields = new List<string>(new string[] { "cur_subscriber_number"
            , "calling_number", "called_number" });

        [Obsolete("考虑是否需要区分1X和EVDO的CDL指标")]
        public CdlQueryColumns(int vendorId, int versionId)
        {
            // The service type is always OneX here.
            _vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, ServiceTypes.OneX);
        }
        public CdlQueryColumns(int vendorId, int versionId, ServiceTypes serviceType)
        {
            _vendorFields = CdlVendorFields.GetInstance(vendorId, versionId, serviceType);
        }
        /// <summary>
        /// 查询使用的表。只取第一个表。
        /// </summary>
        [Obsolete("Columns might be in multiple tables.")]
        public string TableName { get { return VendorFieldInfo.TableName; } }
        /// <summary>
        /// 返回被引用的表的名称。。
        /// </summary>
        public IList<string> UsedTableNames
        {
            get
            {
                // Copies the distinct table names into a new list, then orders them by their
                // position in the vendor's table list. With TableNames [A, B] and used tables {C,
                // B, A}, the result is A, B, C. Tables missing from that list sort after the
                // listed ones, and because List.Sort is not stable, their order among themselves
                // is not fixed.
                List<string> cached = new List<string>(_tableNames.Values);
                cached.Sort(delegate(string x, string y)
                {
                    // 主表放在最前面，其它没有指定关联关系的表放在后面。
                    IList<string> orderedTables = VendorFieldInfo.TableNames;
                    if (!orderedTables.Contains(x) && !orderedTables.Contains(y))
                        return 0;
                    else if (!orderedTables.Contains(x))
                        return 1;
                    else if (!orderedTables.Contains(y))
                        return -1;
                    else
                    {
                        int cp = orderedTables.IndexOf(x) - orderedTables.IndexOf(y);
                        return cp;
                    }

                });
                return cached;
            }
        }

        internal CdlVendorFields VendorFieldInfo { get { return _vendorFields; } }

        public void AddCommonFields(params string[] commonNames)
        {
            foreach (string commonName in commonNames)
            {
                // Throws ArgumentException for a name that is not a common field of this vendor;
                // names handled earlier in the same call stay added.
                CdlCounterDef def = VendorFieldInfo.GetCounterDefByCommonName(commonName);
                string fieldName = def.FieldName;

                // Adding the same field again, through any Add method, replaces the earlier
                // definition instead of adding a second column.
                _fields[fieldName] = def;
                if (!_tableNames.ContainsKey(def.TableName))
                    _tableNames[def.TableName] = def.TableName;
            }
        }

        public void AddByCounterIds(params string[] selectedCounters)
        {
            foreach (string cdlId in selectedCounters)
            {
                CdlCounterDef def = VendorFieldInfo.GetCounterDefByCdlId(cdlId);
                string fieldName = def.FieldName;
                _fields[fieldName] = def;
                if (!_tableNames.ContainsKey(def.TableName))
                    _tableNames[def.TableName] = def.TableName;
            }
        }

        public void AddByCounterIds(ICollection<string> selectedCounters)
        {
            foreach (string cdlId in selectedCounters)
            {
                CdlCounterDef def = VendorFieldInfo.GetCounterDefByCdlId(cdlId);
                string fieldName = def.FieldName;
                _fields[fieldName] = def;
                if (!_tableNames.ContainsKey(def.TableName))
                    _tableNames[def.TableName] = def.TableName;
            }
        }

        public void AddVendorFieldNames(params string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
            {
                // The name passed in is also the key, and it matches def.FieldName because the
                // vendor lookup is keyed by that same name.
                CdlCounterDef def = VendorFieldInfo.GetCounterDefByFieldName(fieldName);
                _fields[fieldName] = def;
                if (!_tableNames.ContainsKey(def.TableName))
                    _tableNames[def.TableName] = def.TableName;
            }
        }

        /// <summary>
        /// Keyed by field name; its value order drives both ToString overloads and the enumerator.
        /// </summary>
        private readonly IDictionary<string, CdlCounterDef> _fields = new Dictionary<string, CdlCounterDef>();
        /// <summary>
        /// Used as a set: each key and its value are the same table name.
        /// </summary>
        private readonly Dictionary<string, string> _tableNames = new Dictionary<string, string>();
        public void Clear()
        {
            _fields.Clear();
            _tableNames.Clear();
        }

        /// <summary>
        /// 获得选中的字段的逗号分隔的列表。
        /// </summary>
        public override string ToString()
        {
            // Lists bare field names only, with no table aliases, no masking and no renaming.
            StringBuilder oSb = new StringBuilder();
            foreach (CdlCounterDef fd in _fields.Values)
            {
                if (oSb.Length > 0) oSb.Append(',');
                oSb.Append(fd.FieldName);
            }
            return oSb.ToString();
        }
        public string ToString(GetTableAlias aliasGetter)
        {
            StringBuilder oSb = new StringBuilder();
            ISubscriberIdProtection protection = ServiceLocator.GetInstance<ISubscriberIdProtection>();
            // Permission is read once per call and applies to every field in the list.
            bool isAllowed = protection.IsCurrentUserAllowed();
            foreach (CdlCounterDef fd in _fields.Values)
            {
                if (oSb.Length > 0) oSb.Append(',');
                if (!isAllowed && SubscriberIdFields.Contains(fd.FieldName))
                {
                    // 用户没有权限获取客户标识时，返回‘-’。
                    oSb.Append("'-' AS " + fd.FieldName);

                }
                else
                {
                    // The alias getter chooses the table prefix for each definition: alias t1 and
                    // field f give t1.f, while a null or empty alias leaves the column
                    // unqualified.
                    string alias = aliasGetter(fd);
                    if (!string.IsNullOrEmpty(alias)) oSb.Append(alias + ".");
                    oSb.Append(fd.FieldName);
                }
                // For example, a non-common field f with CdlId c becomes t1.f AS c; common fields
                // keep their own name.
                if (!fd.IsCommonField)
                {
                    // 使用CDL的原始字段名对应的列名。
                    oSb.Append(" AS ");
                    oSb.Append(fd.CdlId);
                }
            }
            return oSb.ToString();
        }

        #region IEnumerable<CdlCounterDef> 成员

        /// <summary>
        /// Yields the collected definitions in the same order that the ToString overloads list
        /// them.
        /// </summary>
        public IEnumerator<CdlCounterDef> GetEnumerator()
        {
            return _fields.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable 成员

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
