/*
 * Maps carrier rows to objects that build on BaseObject, keeping the oid and the name in the base
 * class's key and name slots. Static lookups turn optional sector, timestamp and channel values
 * into a query condition and pass it to the shared entity builder. They return a list or, for the
 * channel lookup, only the first match. City and District are loaded on first read from the stored
 * ids and then kept on the instance.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.Model
{
    [TableMap("carr_c", CacheScope.Application)]
    [PreloadableEntity("载频")]
    public class CCarr : BaseObject, IEntityWithKey
    {
        /// <summary>
        /// Resolved once through the service locator and shared by every static lookup here.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        #region 静态方法
        /// <summary>
        /// 获取全部载频对象
        /// </summary>
        /// <returns></returns>
        public static IList<CCarr> GetAll()
        {
            // A null condition applies no filter, so the call returns every carrier row.
            return Builder.GetList<CCarr>(null);
        }

        /// <summary>
        /// 根据OID获取载频对象
        /// </summary>
        /// <param name="carrOid"></param>
        /// <returns></returns>
        public static CCarr GetById(string carrOid)
        {
            // Looks up a single carrier by its key string, which is the value exposed as Oid.
            return Builder.GetOne<CCarr>(carrOid);
        }

        /// <summary>
        /// 获取某小区下的载频
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static IList<CCarr> GetBySectorId(string sectorOid, DateTime time)
        {
            // The sector filter is optional, but the time filter is always added as an exact
            // equality, so only rows whose TimeStamp equals that instant are returned.
            QueryCondition qc = QueryCondition.Create<CCarr>();
            if (!string.IsNullOrEmpty(sectorOid))
            {
                qc.AddAndElement("RelatedSector", ConditionOp.Equal, sectorOid);
            }
            qc.AddAndElement("TimeStamp", ConditionOp.Equal,time );
            return Builder.GetList<CCarr>(qc);
        }
        /// <summary>
        /// 获取某小区下的载频
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <returns></returns>
        public static IList<CCarr> GetBySectorId(string sectorOid)
        {
            // An empty or null sectorOid adds no filter and returns carriers from all sectors.
            QueryCondition qc = QueryCondition.Create<CCarr>();
            if (!string.IsNullOrEmpty(sectorOid))
            {
                qc.AddAndElement("RelatedSector", ConditionOp.Equal, sectorOid);
            }
            return Builder.GetList<CCarr>(qc);
        }

        /// <summary>
        /// 根据小区oid和频点获得对应的载频对象
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public static CCarr GetBySectorId(string sectorOid, int carrFreq)
        {
            // The channel filter is always applied. With an empty sectorOid this returns the first
            // carrier on that channel from any sector, and it returns null when no row matches.
            QueryCondition qc = QueryCondition.Create<CCarr>();
            if (!string.IsNullOrEmpty(sectorOid))
            {
                qc.AddAndElement("RelatedSector", ConditionOp.Equal, sectorOid);
            }
            qc.AddAndElement("CarrFreq", ConditionOp.Equal, carrFreq);
            IList<CCarr> carrs = Builder.GetList<CCarr>(qc);
            if (carrs.Count > 0)
                return carrs[0];
            return null;
        }
        #endregion
        #region 构造
        public CCarr()
        {
        }
        #endregion
        #region 属性
        [FieldMap("oid")]
        public string Oid
        {
            get
            {
                // Falls back to an empty string when no key has been set, so Key, which reads this
                // property, gives "" instead of null for a new instance.
                if (base.ObjectKey != null)
                    return base.ObjectKey.ToString();
                return "";
            }
            set
            {
                // The value is stored in the base object's key slot and not in a field of this
                // class.
                base.ObjectKey = value ;
            }
        }
        [FieldMap("lc_name")]
        public string LcName
        {
            get
            {
                // Stored in the base object's name slot, so LcName and ObjectName always read the
                // same value.
                return base.ObjectName;
            }
            set
            {
                base.ObjectName = value;
            }
        }

        private int _cityId;
        /// <summary>
        /// 地市id
        /// </summary>
        [FieldMap]
        [SectioningField(SectioningFields.City)]
        public int  CityId
        {
            get { return _cityId; }
            set { _cityId = value; }
        }
        private int _districtId;
        /// <summary>
        /// 区县id
        /// </summary>
        [FieldMap]
        public int DistrictId
        {
            get { return _districtId; }
            set { _districtId = value; }
        }
        private string _relatedOmc;
        /// <summary>
        /// omcr标识
        /// </summary>
        [FieldMap]
        public string RelatedOmc
        {
            get { return _relatedOmc; }
            set { _relatedOmc = value; }
        }
        private string _relatedMsc;
        /// <summary>
        /// msc标识
        /// </summary>
        [FieldMap]
        public string RelatedMsc
        {
            get { return _relatedMsc; }
            set { _relatedMsc = value; }
        }
        private string _relatedMgw;
        /// <summary>
        /// mgw标识
        /// </summary>
        [FieldMap]
        public string RelatedMgw
        {
            get { return _relatedMgw; }
            set { _relatedMgw = value; }
        }
        private string _relatedBsc;
        /// <summary>
        /// bsc标识
        /// </summary>
        [FieldMap]
        public string RelatedBsc
        {
            get { return _relatedBsc; }
            set { _relatedBsc = value; }
        }
        private string _relatedBts;
        /// <summary>
        /// 基站标识
        /// </summary>
        [FieldMap]
        public string RelatedBts
        {
            get { return _relatedBts; }
            set { _relatedBts = value; }
        }
        private string _relatedSector;
        /// <summary>
        /// 小区标识
        /// </summary>
        [FieldMap]
        public string RelatedSector
        {
            get { return _relatedSector; }
            set { _relatedSector = value; }
        }
        private int _carrId;
        /// <summary>
        /// 载频编号
        /// </summary>
        [FieldMap]
        public int  CarrId
        {
            get { return _carrId; }
            set { _carrId = value; }
        }
        private int _carrFreq;
        /// <summary>
        /// 信道号
        /// </summary>
        [FieldMap]
        public int  CarrFreq
        {
            get { return _carrFreq; }
            set { _carrFreq = value; }
        }
        private int _sysType;
        /// <summary>
        /// 系统类型,1:移动，0:联通
        /// </summary>
        [FieldMap]
        public int  SysType
        {
            get { return _sysType; }
            set { _sysType = value; }
        }

        /// <summary>
        /// Compared by exact equality in the timestamp overload of GetBySectorId.
        /// </summary>
        private DateTime _timeStamp;
        /// <summary>
        /// 最后修改时间
        /// </summary>
        [FieldMap("time_stamp")]
        public DateTime  TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        public string Key
        {
            get { return Oid; }
        }
        #endregion
        #region 引用属性
        /// <summary>
        /// Loaded from _cityId on the first read and cached after that. Changing CityId later does
        /// not refresh the cached City, and setting City does not change CityId.
        /// </summary>
        private City city;
        public City City
        {
            get 
            {
                if (city == null)
                    city = City.GetById(_cityId);
                return city; 
            }
            set { city = value; }
        }
        /// <summary>
        /// Loaded from _districtId on the first read in the same way as City, with the same caching
        /// rule: the cached value and DistrictId are not kept in step.
        /// </summary>
        private District district;
        public District District
        {
            get 
            {
                if (district == null)
                    district = District.GetById(_districtId);
                return district; 
            }
            set { district = value; }
        }
        private string _btsLcName;

        public string btsLcName
        {
            get { return _btsLcName; }
        } 
        #endregion
    }
}
