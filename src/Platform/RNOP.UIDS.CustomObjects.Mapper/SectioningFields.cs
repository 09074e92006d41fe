namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 实体数据的分片方式
    /// </summary>
    public enum SectioningFields
    {
        /// <summary>按地市</summary>
        City,
        CityId = City
    }
}
