namespace RNOP.UIDS.Share.DAL.GISData
{
    /// <summary>
    /// GIS地图数据查询的公共部分（各制式的CommonGisData派生于此）
    /// </summary>
    public class CommonGisData
    {
    }
}
