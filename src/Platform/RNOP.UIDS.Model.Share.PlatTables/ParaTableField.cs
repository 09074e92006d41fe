/*
 * Describes one field of a parameter or counter table: the field code or column name is kept as
 * ObjectName and the result-column key as ObjectKey, and both are exposed read-only here.
 */
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Model.Share.PlatTables
{
    /// <summary>
    /// 参数表（或指标表）的一个字段：字段编号（field_ind）和结果列的键（参数ID或名称）
    /// </summary>
    public class ParaTableField : BaseObject
    {
        public ParaTableField(string fieldName, object fieldKey)
            : base(fieldName, fieldKey)
        {
        }

        /// <summary>字段编号或列名</summary>
        public string FieldName
        {
            get { return ObjectName; }
        }

        /// <summary>结果列的键</summary>
        public object FieldKey
        {
            get { return ObjectKey; }
        }
    }
}
