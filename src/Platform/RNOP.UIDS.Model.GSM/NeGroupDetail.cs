/*
 * Maps a row of mod_negroup_detail, one node of the group tree: ParentId holds another row's
 * GroupId, and 0 marks a top-level group. Members of the group sit in mod_negroup_info under the
 * same group_id, and rows are ordered by group_id.
 */
using RNOP.UIDS.CustomObjects.Persistence.Attributes;

namespace RNOP.UIDS.Model.GSM
{
    /// <summary>
    /// 网元分组（表mod_negroup_detail）：分组树的节点，上级分组为0时是顶级分组
    /// </summary>
    [TableEntity(TableName = "mod_negroup_detail", OrderExpress = "group_id")]
    public class NeGroupDetail
    {
        [PrimaryColumn(ColumnName = "group_id", ColumnCaption = "分组ID")]
        public int GroupId { get; set; }

        [Column(ColumnName = "parent_id", ColumnCaption = "上级分组ID")]
        public int ParentId { get; set; }

        [Column(ColumnName = "group_name", ColumnCaption = "分组名称")]
        public string GroupName { get; set; }

        [Column(ColumnName = "group_type", ColumnCaption = "分组级别")]
        public int GroupType { get; set; }

        [Column(ColumnName = "city_id", ColumnCaption = "地市")]
        public int CityID { get; set; }
    }
}
