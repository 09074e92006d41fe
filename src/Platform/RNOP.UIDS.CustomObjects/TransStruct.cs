/*
 * Bundles the settings for converting one result column: the target column, the columns that
 * supply arguments, the IElementData that does the conversion, and an optional dictionary type id.
 */
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 结果列的转换说明：目标列、取值的列、转换对象和字典类型
    /// </summary>
    public class TransStruct
    {
        /// <summary>转换结果写入的列</summary>
        public string sourceField;

        /// <summary>作为转换参数的列</summary>
        public string[] idFields;

        /// <summary>转换对象</summary>
        public IElementData transInstance;

        /// <summary>有字典类型编号时为true，转换时编号作为第一个参数</summary>
        public bool isTran;

        /// <summary>
        /// TypeId is left null, so isTran is false.
        /// </summary>
        public TransStruct(string sourceField, string[] idFields, IElementData transInstance)
            : this(sourceField, idFields, transInstance, null)
        {
        }

        public TransStruct(string sourceField, string[] idFields, IElementData transInstance, string typeId)
        {
            this.sourceField = sourceField;
            this.idFields = idFields;
            this.transInstance = transInstance;
            TypeId = typeId;
            // isTran is derived rather than passed in: any non-empty typeId sets it, and a null or
            // empty typeId leaves it false.
            isTran = !string.IsNullOrEmpty(typeId);
        }

        /// <summary>字典类型编号</summary>
        public string TypeId { get; private set; }
    }
}
