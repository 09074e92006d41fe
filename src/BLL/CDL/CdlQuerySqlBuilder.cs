/*
 * Builds the text of a SELECT statement from a column set and an optional condition. A nested
 * FROM-clause builder registers every table the columns and the condition use. It gives each table
 * a positional alias and joins it on key fields. The outer ToString uses those aliases to qualify
 * columns and WHERE terms. When the text holds the "[cityId]" placeholder, it becomes one subquery
 * per mapped city table, joined with UNION, or one query on the "vip" tables. Extra OID lookup
 * tables must be added through AddOidJoinTable before ToString is called, since they are appended
 * to the same table list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CDMA.BLL.UserAlys;

namespace RNOP.UIDS.CDMA.BLL.CDL {
    public class CdlQuerySqlBuilder {
        /// <summary>
        /// Set by the protected constructor before the FROM builder is created, because that
        /// builder reads it while it is being built.
        /// </summary>
        private readonly CdlQueryColumns _columns;
        private readonly CdlQueryCondition _condition;
        private readonly CdlQueryFromClauseBuilder _fromBuilder;
        /// <summary>
        /// Never empty when set by the public constructors; the collection overload rejects null or
        /// empty input.
        /// </summary>
        private readonly ICollection<int> _cityIds;

        /// <summary>
        /// When true, ToString puts "vip" in place of "[cityId]" instead of expanding one query per
        /// city.
        /// </summary>
        private readonly bool _useVipTables;

        public CdlQuerySqlBuilder(int cityId, CdlQueryColumns columns, CdlQueryCondition condition)
            : this(columns, condition, false) {
            _cityIds = new List<int>();
            _cityIds.Add(cityId);
        }

        /// <summary>
        /// The passed collection is kept by reference, not copied, so later changes to it affect
        /// ToString.
        /// </summary>
        public CdlQuerySqlBuilder(ICollection<int> cityIds, CdlQueryColumns columns, CdlQueryCondition condition)
            : this(columns, condition, false) {
            if (cityIds == null || cityIds.Count == 0)
                throw new ArgumentException("At least one cityId is needed.", "cityIds");
            _cityIds = cityIds;
        }

        /// <summary>
        /// Selects from the VIP tables and narrows the given condition by city_id and, when IMSIs
        /// are supplied, by an IN list built from them.
        /// </summary>
        public CdlQuerySqlBuilder(int cityId, CdlQueryColumns columns, CdlQueryCondition condition,
                                  ICollection<string> vipUserImsis)
            : this(columns, condition, true) {
            _cityIds = new List<int>();
            _cityIds.Add(cityId);

            condition.Add("city_id", cityId.ToString());

            StringBuilder sb = new StringBuilder();
            if (vipUserImsis != null) {
                foreach (string s in vipUserImsis) {
                    // Only plain decimal digits are accepted because each IMSI is written straight
                    // into the SQL text without quoting.
                    if (!IsNumericLiteral(s))
                        throw new ArgumentException("IMSI must consist of decimal digits only.", "vipUserImsis");
                    if (sb.Length > 0) sb.Append(',');
                    sb.Append(s);
                }
            }
            // The inserts run in this order so that, for IMSIs "460" and "461", the text becomes
            // "vip_imsi IN(460,461)".
            if (sb.Length > 0) {
                sb.Insert(0, '(');
                sb.Append(')');
                sb.Insert(0, "vip_imsi IN");
            }
            string filterText = sb.ToString();
            CdlQueryFilter vipFilter = new CdlQueryFilter(filterText, null);
            condition.Add(vipFilter);
        }

        /// <summary>
        /// The fields are assigned before the FROM builder is created, because its constructor
        /// reads _columns and _condition through this instance.
        /// </summary>
        protected CdlQuerySqlBuilder(CdlQueryColumns columns, CdlQueryCondition condition, bool useVipTables) {
            // At least one table must be in use, so the FROM clause is never built without a
            // table.
            if (columns.UsedTableNames.Count == 0)
                throw new ArgumentException("columns.UsedTableNames has no table names.", "columns");
            _columns = columns;
            _condition = condition;
            _fromBuilder = new CdlQueryFromClauseBuilder(this);
            _useVipTables = useVipTables;
        }

        /// <summary>
        /// 增加KPI指标使用的OID匹配用表。
        /// 注意：此表必须有city_id和oid这两个字段
        /// </summary>
        /// <param name="joinOidTableName">如w_cdl_alias</param>
        /// <param name="joinTableField">t_m_kpi_counter</param>
        /// <param name="sourceTableField">count_item_17459</param>
        public void AddOidJoinTable(string joinOidTableName, string joinTableField, string sourceTableField) {
            _fromBuilder.AddOidJoinTable(joinOidTableName, joinTableField, sourceTableField);
        }

        public void AddOidJoinTable(string joinOidTableName, string joinTableField, string sourceTableField,
                                    string joinCounterId) {
            _fromBuilder.AddOidJoinTable(joinOidTableName, joinTableField, sourceTableField, joinCounterId);
        }

        /// <summary>
        /// Produces SELECT, FROM and an optional WHERE in that order, each ending with a line
        /// break. Column and condition texts get table aliases through GenerateAlias. The
        /// placeholder step that follows may repeat the whole statement once per city table.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.AppendLine(_columns.ToString(GenerateAlias));
            sb.Append("FROM ");
            string fromText = _fromBuilder.ToString();
            sb.AppendLine(fromText);
            if (_condition != null) {
                sb.Append("WHERE ");
                sb.AppendLine(_condition.ToString(GenerateAlias));
            }

            string sql = sb.ToString();
            if (!sql.Contains("[cityId]"))
                return sql;
            // Without VIP tables, each requested city is mapped to the city id that names its
            // table, and one copy of the statement is produced per distinct table id.
            if (_useVipTables == false) {
                if (_cityIds == null)
                    throw new ArgumentNullException("cityId", "Table name need cityId, but not provided.");

                /// 分地市查询时的定做修改
                StringBuilder sbAll = new StringBuilder();
                List<int> cityIds = new List<int>();
                // Duplicates are dropped while the first-seen order is kept. For example, cities
                // 1, 2 and 3 mapping to 10, 10 and 20 yield two subqueries, for 10 and 20.
                foreach (int cityId in _cityIds) {
                    int cityIdX = cityId;
                    int tableCityId = CdlTableCityMapping.GetTableCityId(cityIdX);
                    if (!cityIds.Contains(tableCityId))
                        cityIds.Add(tableCityId);
                }
                foreach (int cityId in cityIds) {
                    int cityIdX = cityId;

                    // UNION goes on its own line between copies, since each copy already ends with
                    // a line break. In SQL, UNION also removes duplicate rows across the copies.
                    if (sbAll.Length > 0)
                        sbAll.AppendLine("UNION");
                    //构建各个子查询语句
                    string strSql = sql.Replace("[cityId]", cityIdX.ToString());
                    sbAll.Append(strSql);
                }
                return sbAll.ToString();
            } else {
                sql = sql.Replace("[cityId]", "vip");
                return sql;
            }
        }

        /// <summary>
        /// Passed as a callback to the column and condition formatters, so each counter is
        /// qualified by the alias of the table it lives in.
        /// </summary>
        private string GenerateAlias(CdlCounterDef counterDef) {
            return _fromBuilder.GetTableAlias(counterDef);
        }

        /// <summary>
        /// Accepts only the ASCII digits 0 to 9; null, empty and signed or spaced values are
        /// rejected.
        /// </summary>
        private static bool IsNumericLiteral(string value) {
            if (string.IsNullOrEmpty(value)) return false;
            foreach (char c in value) {
                if (c < '0' || c > '9') return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the ordered table list, the alias of each table, its join kind and the field pairs
        /// of its ON clause. Aliases are t1, t2 and so on, in the order the tables are first added.
        /// </summary>
        private class CdlQueryFromClauseBuilder {
            private readonly CdlQuerySqlBuilder _sqlBuilder;

            private enum JoinModifier {
                None,
                Left,
                Right
            }

            private readonly IList<string> _tableNames = new List<string>();
            private readonly IDictionary<string, JoinModifier> _joinModifiers = new Dictionary<string, JoinModifier>();
            private readonly IDictionary<string, string> _tableAlias = new Dictionary<string, string>();
            private readonly IDictionary<string, IEnumerable<JoinFieldInfo>> _tableJoinFields =
                new Dictionary<string, IEnumerable<JoinFieldInfo>>();

            /// <summary>
            /// Tables from the columns are added first, then tables referenced only by the
            /// condition. Both are left-joined to the primary table on every shared join key.
            /// </summary>
            public CdlQueryFromClauseBuilder(CdlQuerySqlBuilder sqlBuilder) {
                _sqlBuilder = sqlBuilder;
                CdlQueryColumns cdlColumns = _sqlBuilder._columns;
                IList<string> tableJoinFields = cdlColumns.VendorFieldInfo.TableJoinKeys;
                int i;
                for (i = 0; i < cdlColumns.UsedTableNames.Count; i++) {
                    string tableName = cdlColumns.UsedTableNames[i];
                    AddJoinedTable(tableName, tableJoinFields);
                }

                // 从条件中引用的表，也要加入
                if (_sqlBuilder._condition != null) {
                    List<string> newTableNames = new List<string>();
                    foreach (string tableName in _sqlBuilder._condition.RelatedTableNames) {
                        if (!cdlColumns.UsedTableNames.Contains(tableName)) {
                            newTableNames.Add(tableName);
                        }
                    }

                    foreach (string tableName in newTableNames) {
                        AddJoinedTable(tableName, tableJoinFields);
                    }
                }
            }

            /// <summary>
            /// 增加KPI指标使用的OID匹配用表。
            /// 注意：此表必须有city_id和oid这两个字段
            /// </summary>
            /// <param name="joinOidTableName">如w_cdl_alias</param>
            /// <param name="joinTableField">t_m_kpi_counter</param>
            /// <param name="sourceTableField">count_item_17459</param>
            public void AddOidJoinTable(string joinOidTableName, string joinTableField, string sourceTableField) {
                // An empty table name is ignored. The counter found for sourceTableField decides
                // which already registered table the lookup table is joined to. The result is a
                // plain inner JOIN on source field = joinTableField.
                if (string.IsNullOrEmpty(joinOidTableName)) return;
                CdlCounterDef cdef = _sqlBuilder._columns.VendorFieldInfo.GetCounterDefByCommonName(sourceTableField);
                string srcTable = cdef.TableName;
                JoinFieldInfo jfi = new JoinFieldInfo(srcTable, sourceTableField, joinOidTableName, joinTableField);
                DoAddJoinedTable(JoinModifier.None, joinOidTableName, new[] { jfi });
            }

            public void AddOidJoinTable(string joinOidTableName, string joinTableField, string sourceTableField,
                                        string joinCounterId) {
                if (string.IsNullOrEmpty(joinOidTableName)) return;
                // Same as the overload above, except that the source table is taken from the
                // counter whose CDL id is joinCounterId. The join field on the source side is
                // still sourceTableField.
                CdlCounterDef cdef = _sqlBuilder._columns.VendorFieldInfo.GetCounterDefByCdlId(joinCounterId);
                string srcTable = cdef.TableName;
                JoinFieldInfo jfi = new JoinFieldInfo(srcTable, sourceTableField, joinOidTableName, joinTableField);
                DoAddJoinedTable(JoinModifier.None, joinOidTableName, new[] { jfi });
            }

            [Obsolete("CDL多表联查方式已废弃")]
            private void AddJoinedTable(string tableName, IEnumerable<string> joinFields) {
                // A table that already has an alias is skipped, so a table used by both the
                // columns and the condition is joined only once.
                if (string.IsNullOrEmpty(tableName) || _tableAlias.ContainsKey(tableName)) return;

                string primaryTableName = _sqlBuilder._columns.VendorFieldInfo.PrimaryTableName;
                List<JoinFieldInfo> jfi = new List<JoinFieldInfo>();
                foreach (string joinField in joinFields) {
                    JoinFieldInfo field = new JoinFieldInfo(primaryTableName, joinField, tableName, joinField);
                    jfi.Add(field);
                }

                DoAddJoinedTable(JoinModifier.Left, tableName, jfi);
            }

            private void DoAddTable(JoinModifier modifier, string tableName) {
                if (string.IsNullOrEmpty(tableName) || _tableAlias.ContainsKey(tableName)) return;
                _tableNames.Add(tableName);
                // The alias comes from the list size after the add, so the first table is t1, the
                // second t2, and so on.
                string alias = "t" + _tableNames.Count;
                _tableAlias[tableName] = alias;
                _joinModifiers[tableName] = modifier;
            }

            private void DoAddJoinedTable(JoinModifier modifier, string joinedTableName,
                                          IEnumerable<JoinFieldInfo> joinFields) {
                // A table that already has join fields keeps its first join definition; a later
                // OID join to the same table is ignored.
                if (_tableJoinFields.ContainsKey(joinedTableName)) return;
                DoAddTable(modifier, joinedTableName);
                _tableJoinFields[joinedTableName] = joinFields;
            }

            public string GetTableAlias(CdlCounterDef counterDef) {
                // With fewer than two tables, no alias is returned, so columns stay unqualified. A
                // counter with IsShow equal to 0 is also left without an alias. Otherwise the
                // table must be registered, or the dictionary lookup throws.
                if (_tableNames.Count < 2) return null;
                if (counterDef.IsShow == 0) return null;
                string tableName = counterDef.TableName;
                string alias = _tableAlias[tableName];
                return alias;
            }

            private string GetJoinModifierText(JoinModifier modifier) {
                switch (modifier) {
                    case JoinModifier.None:
                        // Returning null makes StringBuilder.Append add nothing, which leaves a
                        // plain inner "JOIN ".
                        return null;
                    case JoinModifier.Left:
                        return "LEFT ";
                    case JoinModifier.Right:
                        return "RIGHT ";
                    default:
                        throw new ArgumentOutOfRangeException("modifier");
                }
            }

            /// <summary>
            /// The first table is written without a JOIN or ON part, and its join fields are never
            /// printed. For two tables the output looks like "a t1" followed by a new line and
            /// "LEFT JOIN b t2 ON t1.k=t2.k". Each source and target table must have an alias, or
            /// the lookup throws KeyNotFoundException.
            /// </summary>
            public override string ToString() {
                StringBuilder sb = new StringBuilder();
                foreach (string tableName in _tableNames) {
                    // An empty builder marks the first table; this relies on every table name
                    // being non-empty, which DoAddTable guarantees.
                    bool isFirstJoin = sb.Length == 0;
                    if (!isFirstJoin) {
                        JoinModifier modifier = _joinModifiers[tableName];
                        sb.AppendLine();
                        sb.Append(GetJoinModifierText(modifier));
                        sb.Append("JOIN ");
                    }

                    sb.Append(tableName);
                    sb.Append(" ");
                    sb.Append(_tableAlias[tableName]);
                    if (!isFirstJoin) {
                        sb.Append(" ON ");
                        IEnumerable<JoinFieldInfo> joinFields = _tableJoinFields[tableName];
                        int fieldCount = 0;
                        foreach (JoinFieldInfo jfi in joinFields) {
                            if (fieldCount > 0) sb.Append(" AND ");
                            sb.Append(_tableAlias[jfi.SrcTable] + ".");
                            sb.Append(jfi.SrcField);
                            sb.Append("=" + _tableAlias[jfi.TgtTable]);
                            sb.Append(".");
                            sb.Append(jfi.TgtField);
                            fieldCount++;
                        }
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Describes one equality in an ON clause: a source table and field compared with a
            /// target table and field. The constructor takes its arguments as srcTable, srcField,
            /// tgtTable, tgtField, which differs from the field order.
            /// </summary>
            private struct JoinFieldInfo {
                private readonly string _srcTable;
                private readonly string _tgtTable;
                private readonly string _srcField;
                private readonly string _tgtField;

                public JoinFieldInfo(string srcTable, string srcField, string tgtTable, string tgtField) {
                    _srcTable = srcTable;
                    _tgtTable = tgtTable;
                    _srcField = srcField;
                    _tgtField = tgtField;
                }

                public string SrcTable {
                    get { return _srcTable; }
                }

                public string TgtTable {
                    get { return _tgtTable; }
                }

                public string SrcField {
                    get { return _srcField; }
                }

                public string TgtField {
                    get { return _tgtField; }
                }
            }
        }
    }
}
