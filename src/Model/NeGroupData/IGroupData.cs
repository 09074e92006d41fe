using System.Data;

namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    /// <summary>
    /// 网元分组的数据来源：按过滤条件取网元树一层的网元
    /// </summary>
    public interface IGroupData
    {
        /// <summary>
        /// 过滤条件下的网元
        /// </summary>
        DataTable GetNeData(string filter);

        /// <summary>
        /// SQL语句查出的网元按过滤条件筛选；isCache为true时缓存查询结果
        /// </summary>
        DataTable GetNeData(string sqlStr, string filter, bool isCache);
    }
}
