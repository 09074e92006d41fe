namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
    /// <summary>
    /// 查询结果按字段排序的方向
    /// </summary>
    public enum SortType
    {
        ASC,
        DESC
    }
}
