using RNOP.UIDS.DAL.Model;

namespace RNOP.UIDS.Share.Model.NetworkElements
{
    /// <summary>
    /// 按表名取表的信息，没有时返回null
    /// </summary>
    public delegate TableInfo GetTableInfoByName(string tableName);
}
