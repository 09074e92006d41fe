/*
 * Serializable data holder for one grouping of network elements under a province, a city and a
 * district. It stores ids and names, a type, three area-type strings with a description,
 * base-station and sector counts, a responsible party and a remark. It has no logic; every member
 * is a plain get/set pair over its field.
 */
using System;

namespace RNOP.UIDS.CDMA.Model.DataMgr
{
    /// <summary>
    /// Marks the class for runtime serialization; since no field is excluded, every field below is
    /// written out.
    /// </summary>
    [Serializable]
    public class NeCluset
    {
        /// <summary>
        /// Defaults to -1, unlike the other int fields, which start at 0; this lets callers tell an
        /// id that was never set from a real one.
        /// </summary>
        private int clusteID = -1;

        public int ClusteID
        {
            get { return clusteID; }
            set { clusteID = value; }
        }
        private int provinceID;

        public int ProvinceID
        {
            get { return provinceID; }
            set { provinceID = value; }
        }
        /// <summary>
        /// The string fields start as empty strings, so reading them needs no null check until a
        /// caller assigns null.
        /// </summary>
        private string provinceName = "";

        public string ProvinceName
        {
            get { return provinceName; }
            set { provinceName = value; }
        }
        private int cityID;

        public int CityID
        {
            get { return cityID; }
            set { cityID = value; }
        }
        private string cityName = "";

        public string CityName
        {
            get { return cityName; }
            set { cityName = value; }
        }
        /// <summary>
        /// Starts at default(DateTime), which is DateTime.MinValue, until it is assigned.
        /// </summary>
        private DateTime timestamp;

        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
        private string cluetName = "";

        public string CluetName
        {
            get { return cluetName; }
            set { cluetName = value; }
        }
        private string aliasName = "";

        public string AliasName
        {
            get { return aliasName; }
            set { aliasName = value; }
        }
        /// <summary>
        /// The only string field without an initializer, so it reads null until it is set.
        /// </summary>
        private string clusetType;

        public string ClusetType
        {
            get { return clusetType; }
            set { clusetType = value; }
        }
        private string areaType1 = "";

        public string AreaType1
        {
            get { return areaType1; }
            set { areaType1 = value; }
        }
        private string areaType2 = "";

        public string AreaType2
        {
            get { return areaType2; }
            set { areaType2 = value; }
        }
        private string areaType3 = "";

        public string AreaType3
        {
            get { return areaType3; }
            set { areaType3 = value; }
        }
        private string areaDesc = "";

        public string AreaDesc
        {
            get { return areaDesc; }
            set { areaDesc = value; }
        }
        /// <summary>
        /// Counts are plain ints with no range checks; they start at 0 and take any value assigned.
        /// </summary>
        private int btsNum;

        public int BtsNum
        {
            get { return btsNum; }
            set { btsNum = value; }
        }
        private int sectorNum;

        public int SectorNum
        {
            get { return sectorNum; }
            set { sectorNum = value; }
        }
        private string responsible = "";

        public string Responsible
        {
            get { return responsible; }
            set { responsible = value; }
        }
        private string remark = "";

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        private int districtID;

        public int DistrictID
        {
            get { return districtID; }
            set { districtID = value; }
        }
        private string districtName = "";

        public string DistrictName
        {
            get { return districtName; }
            set { districtName = value; }
        }
    }
}
