/*
 * Network kind of a service; implicit numbering makes OneX 0 and EvDO 1.
 */
namespace RNOP.UIDS.CDMA.Model.Enums
{
    /// <summary>
    /// 业务网络类型：1X或EV-DO
    /// </summary>
    public enum ServiceTypes
    {
        OneX,
        EvDO
    }
}
