/*
 * Maps plat_entity, the field definitions of the attribute tables, and reads it through the
 * IEntityBuilder from ServiceLocator. Each entry is identified by Key, which joins the table name
 * and field name with a dot.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 资源库属性表字段定义（表plat_entity）：属性表名、字段名、中文名及数据类型
    /// </summary>
    [TableMap("plat_entity", CacheScope.Global)]
    public class PlatEntity : IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 属性表的指定字段的定义
        /// </summary>
        public static IList<PlatEntity> GetPlatEntityAttrDefListByEntityName(string entityName, string fieldName)
        {
            // Both conditions go into one QueryCondition, so only rows that match the table name
            // and the field name are returned.
            return Builder.GetList<PlatEntity>(QueryCondition.Create<PlatEntity>("EntityName", entityName, "FieldName", fieldName));
        }

        /// <summary>属性表名</summary>
        [FieldMap("entity_name")]
        public string EntityName { get; set; }

        /// <summary>字段名</summary>
        [FieldMap("field_name")]
        public string FieldName { get; set; }

        /// <summary>中文名</summary>
        [FieldMap("lc_name")]
        public string LcName { get; set; }

        /// <summary>数据类型：1数字，2字符串，3时间</summary>
        [FieldMap("data_type")]
        public string DataType { get; set; }

        public string Key
        {
            // Entity cfg_cell with field lac gives "cfg_cell.lac"; a null part adds nothing, so a
            // null entity name with lac gives ".lac".
            get { return EntityName + "." + FieldName; }
        }
    }
}
