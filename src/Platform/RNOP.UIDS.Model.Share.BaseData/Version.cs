namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 厂家的设备版本
    /// </summary>
    public class Version
    {
        /// <param name="versionId">版本ID</param>
        public Version(int versionId)
        {
            VersionId = versionId;
        }

        /// <summary>版本ID</summary>
        public int VersionId { get; private set; }
    }
}
