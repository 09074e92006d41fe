/*
 * Maps rows of the bts_c table to CBts base-station objects built on Bts, and provides static
 * queries that return them either as entities or as raw DataTables. Most properties keep their
 * values in private fields, but LcName and Oid pass through to the base class's ObjectName and
 * ObjectKey, so the name and key live in Bts. Queries go through a shared builder resolved once
 * from the service locator. The dated city overload is the exception: on every call it asks a
 * factory for a builder tied to the given analysis time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share.Objects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model
{
    /// <summary>
    /// 基站实体
    /// </summary>
    [PreloadableEntity("BTS")]
    [TableMap("bts_c", CacheScope.ByDate)]
    public class CBts : Bts, IEntityWithKey
    {
        /// <summary>
        /// Used by GetById, the undated GetListByCity, GetDtByOid and GetSourceDataTableByFilter;
        /// the dated overload does not use it.
        /// </summary>
        private static IEntityBuilder builder = ServiceLocator.GetInstance<IEntityBuilder>();

        int cityId;
        int districtId;
        string relatedOmc;
        string relatedMsc;
        string relatedBsc;
        int vendorId;
        int versionId;
        string siteCode;
        string geoArea;
        string lac;
        /// <summary>
        /// LAC
        /// </summary>
        [FieldMap]
        public string Lac
        {
            get { return lac; }
            set { lac = value; }
        }
        string nid;
        string sid;
        /// <summary>
        /// SID
        /// </summary>
        [FieldMap]
        public string Sid
        {
            get { return sid; }
            set { sid = value; }
        }
        /// <summary>
        /// NID
        /// </summary>
        [FieldMap]
        public string Nid
        {
            get { return nid; }
            set { nid = value; }
        }
        int sectorNum;
        int siteType;
        int projectState;
        DateTime? birthDate;
        public static CBts GetById(string btsOid)
        {
            // Passes btsOid straight to the builder's single-entity lookup with no condition
            // object, unlike GetDtByOid, which builds an explicit equality filter on Oid.
            return builder.GetOne<CBts>(btsOid);
        }
        public static IList<CBts> GetListByCity(int cityId)
        {
            // Builds an equality condition on CityId from the name and value pair, and reads
            // through the shared builder with no analysis date supplied.
            QueryCondition c = QueryCondition.Create<CBts>("CityId", cityId);
            return builder.GetList<CBts>(c);
        }
        /// <summary>
        /// 按分析时间取地市的基站列表
        /// </summary>
        public static IList<CBts> GetListByCity(int cityId, DateTime alysTime)
        {
            QueryCondition c = QueryCondition.Create<CBts>("CityId", cityId);
            // Each call asks the factory for a builder bound to alysTime. The CityId condition is
            // the same as in the undated overload, so the two overloads differ only in which
            // builder runs the query.
            IEntityBuilder dateBuilder = ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(alysTime);
            return dateBuilder.GetList<CBts>(c);
        }
        /// <summary>
        /// 取数据
        /// </summary>
        public static DataTable GetDtByOid(string btsOid)
        {
            QueryCondition c = QueryCondition.Create<CBts>();
            // Filters on Oid equality and returns the unmapped source DataTable, so callers
            // receive rows rather than CBts objects.
            c.AddAndElement("Oid", ConditionOp.Equals, btsOid);
            return builder.GetSourceDataTable<CBts>(c);
        }
        public static DataTable GetSourceDataTableByFilter(string filter)
        {
            // CreateFromText turns the filter text into the condition, so its field names and
            // syntax must be ones that parser accepts for CBts; the result comes back unmapped as
            // a DataTable.
            QueryCondition c = QueryCondition.CreateFromText<CBts>(filter);
            return builder.GetSourceDataTable<CBts>(c);
        }
        int? sysType;
        /// <summary>
        /// Unlike the other properties, whose FieldMap has no argument, this one names its column
        /// sys_type explicitly. It is nullable, so it can hold no value rather than 0.
        /// </summary>
        [FieldMap("sys_type")]
        public int? SysType
        {
            get { return sysType; }
            set { sysType = value; }
        }
        [FieldMap]
        public string LcName
        {
            // The name is stored in the base class's ObjectName, so LcName and ObjectName always
            // read and write the same value.
            get { return base.ObjectName; }
            set { base.ObjectName = value; }
        }

        [FieldMap]
        public string Oid
        {
            // Reads the base ObjectKey as a string and gives an empty string rather than null when
            // no key is set. The setter stores the string itself as the key object.
            get { return (base.ObjectKey == null) ? "" : base.ObjectKey.ToString(); }
            set { base.ObjectKey = value; }
        }
        /// <summary>
        /// 地市ID
        /// </summary>
        [FieldMap]
        [SectioningField]
        public int CityId
        {
            // CityId is the only property here marked SectioningField, and it is the field that
            // both GetListByCity overloads filter on.
            get { return cityId; }
            set { cityId = value; }
        }
        /// <summary>
        /// 区县ID
        /// </summary>
        [FieldMap]
        public int DistrictId
        {
            get { return districtId; }
            set { districtId = value; }
        }
        /// <summary>
        /// 相关OMC编码
        /// </summary>
        [FieldMap]
        public string RelatedOmc
        {
            get { return relatedOmc; }
            set { relatedOmc = value; }
        }
        /// <summary>
        /// 相关MSC编码
        /// </summary>
        [FieldMap]
        public string RelatedMsc
        {
            get { return relatedMsc; }
            set { relatedMsc = value; }
        }
        /// <summary>
        /// 相关BSC编码
        /// </summary>
        [FieldMap]
        public string RelatedBsc
        {
            get { return relatedBsc; }
            set { relatedBsc = value; }
        }
        /// <summary>
        /// 厂家
        /// </summary>
        [FieldMap]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        /// <summary>
        /// 软件版本
        /// </summary>
        [FieldMap]
        public int VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }
        [FieldMap]
        public string SiteCode
        {
            get { return siteCode; }
            set { siteCode = value; }
        }
        /// <summary>
        /// 扇区数
        /// </summary>
        [FieldMap]
        public int SectorNum
        {
            get { return sectorNum; }
            set { sectorNum = value; }
        }
        /// <summary>
        /// 站址类型
        /// </summary>
        [FieldMap]
        public int SiteType
        {
            get { return siteType; }
            set { siteType = value; }
        }
        /// <summary>
        /// 项目状态ID
        /// </summary>
        [FieldMap]
        public int ProjectState
        {
            get { return projectState; }
            set { projectState = value; }
        }
        /// <summary>
        /// 基站开站时间
        /// </summary>
        [FieldMap]
        public DateTime? BirthDate
        {
            // Nullable, so a station without a birth date holds null rather than a default
            // DateTime.
            get { return birthDate; }
            set { birthDate = value; }
        }
        int omcSiteid;
        /// <summary>
        /// OMC_SITEID
        /// </summary>
        [FieldMap]
        public int OmcSiteid
        {
            get { return omcSiteid; }
            set { omcSiteid = value; }
        }
        int carr_1x_num;
        [FieldMap]
        public int Carr_1x_num
        {
            get { return carr_1x_num; }
            set { carr_1x_num = value; }
        }
        int carr_do_num;
        [FieldMap]
        public int Carr_Do_num
        {
            get { return carr_do_num; }
            set { carr_do_num = value; }
        }
        int sceneType1;
        /// <summary>
        /// 场景类型1
        /// </summary>
        [FieldMap]
        public int SceneType1
        {
            get { return sceneType1; }
            set { sceneType1 = value; }
        }
        int sceneType2;
        /// <summary>
        /// 场景类型2
        /// </summary>
        [FieldMap]
        public int SceneType2
        {
            get { return sceneType2; }
            set { sceneType2 = value; }
        }
        int sceneType3;
        /// <summary>
        /// 场景类型3
        /// </summary>
        [FieldMap]
        public int SceneType3
        {
            get { return sceneType3; }
            set { sceneType3 = value; }
        }
        /// <summary>
        /// 区域类型
        /// </summary>
        [FieldMap]
        public string GeoArea
        {
            get { return geoArea; }
            set { geoArea = value; }
        }
        string relatedPeriod;
        [FieldMap]
        public string RelatedPeriod
        {
            get { return relatedPeriod; }
            set { relatedPeriod = value; }
        }
      
        public override string ToString()
        {
            // Returns Oid, so an instance with no key prints as an empty string rather than null.
            return Oid;

        }
    }
}
