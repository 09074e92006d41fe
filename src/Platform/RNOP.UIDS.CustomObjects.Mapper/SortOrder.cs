namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 排序方向
    /// </summary>
    public enum SortOrder
    {
        Asc,
        Desc
    }
}
