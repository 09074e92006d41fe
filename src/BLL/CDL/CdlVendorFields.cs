/*
 * Caches, per vendor, version and service type, the CDL counter definitions and table layout read
 * from vendor metadata. It offers lookups by CDL ID, by field name and by common field name. The
 * static constructor loads the list of common field names once from configuration data, and each
 * instance builds its common-name index from that list. GetInstance builds an instance under a
 * lock on the first request for a key and returns the cached one after that, so every caller
 * shares one object per key.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    public class CdlVendorFields
    {
        /// <summary>
        /// Key为<see cref="buildKey"/>返回的值。
        /// </summary>
        private static readonly IDictionary<string, CdlVendorFields> instances;
        /// <summary>
        /// CDL公共字段的名称。
        /// </summary>
        private static readonly List<string> _commonFieldNames;

        static CdlVendorFields() 
        {
            // Runs once, before the type is first used; if the configuration query fails, the type
            // initializer fails and no instance can be obtained afterwards.
            instances = new Dictionary<string, CdlVendorFields>();
            // 从数据库中获取公共字段名称信息。
            IList<CdlCfgAlysData> commonNames = CdlCfgAlysData.GetCdlCfgAlysDataList("CDLCommonFields", 0, 0, null, null, null);
            _commonFieldNames = new List<string>(commonNames.Count);
            foreach (CdlCfgAlysData name in commonNames)
            {
                _commonFieldNames.Add(name.Content);
            }
        }

        /// <summary>
        /// 创建<see cref="instances"/>的Key。
        /// </summary>
        private static string buildKey(int vendorId, int versionId, ServiceTypes serviceType)
        {
            // Joins the three parts with underscores, and the enum contributes its name: vendor 3,
            // version 7 and OneX give "3_7_OneX".
            string key = vendorId + "_" + versionId + "_" + serviceType;
            return key;
        }

        [Obsolete("考虑是否需要区分1X和EVDO的CDL字段")]
        public static CdlVendorFields GetInstance(int vendorId, int versionId)
        {
            return GetInstance(vendorId, versionId, ServiceTypes.OneX);
        }

        /// <summary>
        /// 创建对应指定厂商、版本的CDL字段信息对象。
        /// </summary>
        public static CdlVendorFields GetInstance(int vendorId, int versionId, ServiceTypes serviceType)
        {
            // 创建一个新实例
            string key = buildKey(vendorId, versionId, serviceType);
            CdlVendorFields retVal;
            // The check and the insert happen under one lock, so concurrent first requests for a
            // key build and cache a single instance. If the constructor throws, nothing is cached
            // and the next call tries again.
            lock (instances)
            {
                if (!instances.ContainsKey(key))
                {
                    retVal = new CdlVendorFields(vendorId, versionId, serviceType);
                    instances.Add(key, retVal);
                }
                else
                {
                    // 查找已存在的实例
                    retVal = instances[key];
                }
            }
            return retVal;            
        }

        private CdlVendorFields(int vendorId, int versionId, ServiceTypes serviceType)
        {
            VendorTableInfo info = VendorTableInfo.Get(vendorId, versionId);

            _serviceType = serviceType;
            _tableNames = new List<string>();
            string tables = info.CdlTableName;
            // A setting such as "T1,T2" becomes [T1, T2], and the first entry is the primary
            // table. The parts are not trimmed, so spaces around commas stay in the names.
            if (tables.Contains(","))
            {
                string[] tableList = tables.Split(',');
                foreach (string tab in tableList)
                {
                    _tableNames.Add(tab);
                }
            }
            else
            {
                _tableNames.Add(tables);
            }
            
            if (_tableNames.Count > 0) _primaryTableName = _tableNames[0];
            // Missing or empty join keys give an empty list, not null.
            _joinKeys = string.IsNullOrEmpty(info.CdlTableJoinKeys) ? new List<string>() : new List<string>(info.CdlTableJoinKeys.Split(','));


            dictById = CdlCounterDef.GetDictByVendorVersionService(vendorId, versionId, serviceType);
            // An instance is never created without counter definitions; the exception names the
            // vendor and version.
            if (dictById == null || dictById.Count == 0)
                throw new ArgumentException(string.Format("Cannot find specified vendor/version: {0}/{1}",vendorId,versionId), "vendorId,versionId");
            _dictByCommonName = new Dictionary<string, CdlCounterDef>();
            dictByFieldName = new Dictionary<string, CdlCounterDef>();
            // The common-name index keeps the first definition for a given field name. The
            // field-name index keeps the last one seen, because its indexer assignment overwrites
            // earlier entries.
            foreach (CdlCounterDef def in dictById.Values)
            {
                // 将公共字段添加到Dictionary中
                if (_commonFieldNames.Contains(def.FieldName) && !_dictByCommonName.ContainsKey(def.FieldName))
                {
                    _dictByCommonName.Add(def.FieldName, def);
                }
                dictByFieldName[def.FieldName] = def;
            }
        }

        private readonly ServiceTypes _serviceType;
        private readonly string _primaryTableName;
        private readonly List<string> _tableNames;
        private readonly List<string> _joinKeys;
        private readonly IDictionary<string, CdlCounterDef> dictById;
        private readonly IDictionary<string, CdlCounterDef> _dictByCommonName;
        private readonly IDictionary<string, CdlCounterDef> dictByFieldName;



        /// <summary>
        /// Returns only the first table name, the same entry as PrimaryTableName.
        /// </summary>
        [Obsolete("Fields might be in multiple tables")]
        public string TableName { get { return _tableNames[0]; } }
        public string PrimaryTableName { get { return _primaryTableName; } }
        public IList<string> TableNames { get { return _tableNames; } }
        public IList<string> TableJoinKeys { get { return _joinKeys; } }

        /// <summary>
        /// 获得指定公共字段对应的CDL计数器定义信息。
        /// </summary>
        public CdlCounterDef GetCounterDefByCommonName(string commonName)
        {
            // Unknown names throw ArgumentException rather than returning null, so a returned
            // definition is never null.
            if (!_dictByCommonName.ContainsKey(commonName))
                throw new ArgumentException("No such field: " + commonName, "commonName");
            CdlCounterDef def = _dictByCommonName[commonName];
            return def;
        }

        /// <summary>
        /// 获得指定公共字段对应的CDL计数器CDL ID。
        /// </summary>
        public string GetCounterIdByCommonName(string commonName)
        {
            // An unknown common name raises the ArgumentException thrown by
            // GetCounterDefByCommonName.
            CdlCounterDef def = GetCounterDefByCommonName(commonName);
            return def.CdlId;
        }

        /// <summary>
        /// 通过CDL计数器ID获取计数器定义。
        /// </summary>
        public CdlCounterDef GetCounterDefByCdlId(string counterId)
        {
            if (!dictById.ContainsKey(counterId))
                throw new ArgumentException("No such field: " + counterId, "counterId");
            CdlCounterDef def = dictById[counterId];
            return def;
        }

        [Obsolete("Not suitable for vendors with Multiple CDL tables!")]
        public CdlCounterDef GetCounterDefByFieldName(string fieldName)
        {
            // When several tables have the same field name, this returns the definition indexed
            // last in the constructor.
            if (!dictByFieldName.ContainsKey(fieldName))
                throw new ArgumentException("No such field: " + fieldName, "fieldName");
            CdlCounterDef def = dictByFieldName[fieldName];
            return def;
        }

        /// <summary>
        /// 判断指定的字段名是否是公共字段。
        /// </summary>
        internal bool IsCommonField(string fieldName)
        {
            // Checks the static list shared by all vendors, not this instance's own definitions.
            return _commonFieldNames.Contains(fieldName);
        }
    }
}
