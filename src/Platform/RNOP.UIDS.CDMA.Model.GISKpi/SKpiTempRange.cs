namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    /// <summary>
    /// 单点阀值模板的阀值范围
    /// </summary>
    public class SKpiTempRange
    {
    }
}
