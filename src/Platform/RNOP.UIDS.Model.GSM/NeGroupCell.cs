/*
 * Maps a row of mod_negroup_info, one member element of a group, keyed by oid and ordered by it;
 * group_id is the same column that keys mod_negroup_detail.
 */
using RNOP.UIDS.CustomObjects.Persistence.Attributes;

namespace RNOP.UIDS.Model.GSM
{
    /// <summary>
    /// 网元分组的成员网元（表mod_negroup_info）
    /// </summary>
    [TableEntity(TableName = "mod_negroup_info", OrderExpress = "oid")]
    public class NeGroupCell
    {
        [Column(ColumnName = "group_id", ColumnCaption = "分组ID")]
        public int GroupId { get; set; }

        [PrimaryColumn(ColumnName = "oid", ColumnCaption = "网元")]
        public string Oid { get; set; }

        [Column(ColumnName = "lc_name", ColumnCaption = "网元名称")]
        public string LcName { get; set; }
    }
}
