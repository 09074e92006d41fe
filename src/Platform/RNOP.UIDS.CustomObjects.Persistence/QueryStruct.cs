/*
 * Holds one query condition for PersistenceManager: an operator, a property or column name and a
 * value. All three are set once in the constructor and are read-only afterwards.
 */
namespace RNOP.UIDS.CustomObjects.Persistence
{
    /// <summary>
    /// PersistenceManager的查询条件：属性（或列）名、比较方式和值
    /// </summary>
    public class QueryStruct
    {
        public enum QueryOp
        {
            EQ,
            EqualTo,
            LIKE,
            /// <summary>值为逗号分隔的列表</summary>
            IN,
            In
        }

        public QueryStruct(QueryOp op, string name, object value)
        {
            Op = op;
            Name = name;
            Value = value;
        }

        public QueryOp Op { get; private set; }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
