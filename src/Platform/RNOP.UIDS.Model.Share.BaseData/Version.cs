/*
 * Represents one equipment version by ID. GetOne also reads its name from cfg_vendor_version by
 * vendor and version ID, using hand-built SQL through AdoNetHelper.
 */
using RNOP.UIDS.DAL.Share;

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

        /// <summary>版本名称（表cfg_vendor_version），没有时为null</summary>
        public string VersionName { get; private set; }

        /// <summary>
        /// 厂家的一个版本及其名称
        /// </summary>
        public static Version GetOne(int vendorId, int versionId)
        {
            object name = AdoNetHelper.Instance.ExecuteScalar(string.Format(
                "select version_name from cfg_vendor_version where vendor_id={0} and version_id={1}", vendorId, versionId));
            // The as-string cast gives null for no row, a DBNull value or a non-text column, so
            // VersionName is null in each of those cases.
            return new Version(versionId) { VersionName = name as string };
        }
    }
}
