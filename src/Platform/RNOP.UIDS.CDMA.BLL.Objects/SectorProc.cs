using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Objects
{
    /// <summary>
    /// 小区处理对象：由小区实体CSector复制得到的小区属性
    /// </summary>
    public class SectorProc : BaseObject
    {
        /// <summary>
        /// 把小区实体的属性复制到小区处理对象
        /// </summary>
        public static void Clone(CSector sector, SectorProc sectorProc)
        {
            sectorProc.Oid = sector.Oid;
            sectorProc.LcName = sector.LcName;
            sectorProc.CityId = sector.CityId;
            sectorProc.DistrictId = sector.DistrictId;
            sectorProc.RelatedOmc = sector.RelatedOmc;
            sectorProc.RelatedMsc = sector.RelatedMsc;
            sectorProc.RelatedBsc = sector.RelatedBsc;
            sectorProc.RelatedBts = sector.RelatedBts;
            sectorProc.VendorId = sector.VendorId;
            sectorProc.VersionId = sector.VersionId;
            sectorProc.Lac = sector.Lac;
            sectorProc.Pn = sector.Pn;
            sectorProc.AntHigh = sector.AntHigh;
            sectorProc.AntAzimuth = sector.AntAzimuth;
            sectorProc.RepeaterNum = sector.RepeaterNum;
        }

        /// <summary>小区OID</summary>
        public string Oid
        {
            get { return ObjectKey == null ? "" : ObjectKey.ToString(); }
            set { ObjectKey = value; }
        }

        /// <summary>小区中文名</summary>
        public string LcName
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        public int CityId { get; set; }

        public int DistrictId { get; set; }

        public string RelatedOmc { get; set; }

        public string RelatedMsc { get; set; }

        public string RelatedBsc { get; set; }

        public string RelatedBts { get; set; }

        public int VendorId { get; set; }

        public int VersionId { get; set; }

        public string Lac { get; set; }

        public int Pn { get; set; }

        public double AntHigh { get; set; }

        public int AntAzimuth { get; set; }

        public int RepeaterNum { get; set; }
    }
}
