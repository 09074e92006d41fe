/*
 * Describes one column of a data query. It holds the field name, an optional alias, whether the
 * field is a counter rather than a configuration parameter, and an optional database function. The
 * overloaded constructors set only the values they take; the rest keep their defaults of a null
 * alias, a false counter flag and a null function. After construction, only the alias can be
 * changed. The hash code follows the field name, but Equals is not overridden. Two instances with
 * the same field name are therefore still different keys in hash-based collections.
 */
namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
    // 查询对象：字段名，字段别名，计算字段区分，数据库运算函数对象（函数名，参数列表）
    internal class DataQueryColumn
    {
        private string fieldName;              // 查询字段名
        private string fieldAlias;               // 字段别名
        private bool isCounterField;             // 记录该字段是计数器还是配置参数，如果是计数器的话需要在后续的公式替换中加入小区号
        private DBFunction dbFunction;          // 查询时候的运算公式 用一个类封装查询字段信息 Aruguemt

        /// <summary>
        /// The alias and function are null and the counter flag is false.
        /// </summary>
        public DataQueryColumn(string fieldName)
        {
            this.fieldName = fieldName;
        }

        /// <summary>
        /// The only constructor that sets all four values.
        /// </summary>
        public DataQueryColumn(string fieldName, string fieldAlias, DBFunction dbFunction, bool isCounterField)
        {
            this.fieldName = fieldName;
            this.fieldAlias = fieldAlias;
            this.isCounterField = isCounterField;
            this.dbFunction = dbFunction;
        }

        /// <summary>
        /// Not a counter, and no database function.
        /// </summary>
        public DataQueryColumn(string fieldName, string fieldAlias)
        {
            this.fieldName = fieldName;
            this.fieldAlias = fieldAlias;
        }

        /// <summary>
        /// No alias and no database function.
        /// </summary>
        public DataQueryColumn(string fieldName, bool isCounterField)
        {
            this.fieldName = fieldName;
            this.isCounterField = isCounterField;
        }

        /// <summary>
        /// Sets everything except the database function.
        /// </summary>
        public DataQueryColumn(string fieldName, string fieldAlias, bool isCounterField)
        {
            this.fieldName = fieldName;
            this.fieldAlias = fieldAlias;
            this.isCounterField = isCounterField;
        }

        /// <summary>
        /// No alias.
        /// </summary>
        public DataQueryColumn(string fieldName, DBFunction dbFunction, bool isCounterField)
        {
            this.fieldName = fieldName;
            this.isCounterField = isCounterField;
            this.dbFunction = dbFunction;
        }

        /// <summary>
        /// No counter flag, so it stays false.
        /// </summary>
        public DataQueryColumn(string fieldName, string fieldAlias, DBFunction dbFunction)
        {
            this.fieldName = fieldName;
            this.fieldAlias = fieldAlias;
            this.dbFunction = dbFunction;
        }

        /// <summary>
        /// 查询字段名
        /// </summary>
        public string FieldName
        {
            get { return fieldName; }
        }
        /// <summary>
        /// 字段别名
        /// </summary>
        public string FieldAlias
        {
            get { return fieldAlias; }
            // The only setter, so the alias can be filled in after construction.
            set { fieldAlias = value; }
        }
        /// <summary>
        /// 记录该字段是计数器还是配置参数，如果是计数器的话需要在后续的公式替换中加入小区号
        /// </summary>
        public bool IsCounterField
        {
            get { return isCounterField; }
        }

        public DBFunction DbFunction
        {
            get { return dbFunction; }
        }

        /// <summary>
        /// A null field name throws here. This also happens as soon as the instance is used as a
        /// key in a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FieldName.GetHashCode();
        }

        /// <summary>
        /// Returns just the field name; the alias and function are not included.
        /// </summary>
        public override string ToString()
        {
            return this.FieldName.ToString();
        }
    }
}
