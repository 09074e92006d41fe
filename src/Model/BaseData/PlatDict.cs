/*
 * Maps rows of the plat_dict table to dictionary entries grouped by type, and translates between
 * numeric ids and their display values. Every lookup goes through the filtered GetPlatDictList
 * overload, which builds an AND-ed query through the shared entity builder and sorts the rows by
 * OrderId. The GetDictVal and GetTypeId helpers take the first row of that list. When nothing
 * matches, they return their input as text, or -1.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// This class provides customized methods and properites for PlatDict class.
    /// </summary>
    [TableMap("plat_dict", CacheScope.Global)]
	public class PlatDict : IEntityWithKey
    {
        private int typeId;
        private int dictId;
        private string dictVal;
        private string orderId;
        private string remark;

        /// <summary>
        /// Resolved once when the type is initialised and shared by every static query in this
        /// class.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// A null id or a null or empty string leaves that column unfiltered, so passing all nulls
        /// returns every row. The OrderId sort decides which row the single-result helpers below
        /// pick.
        /// </summary>
        public static IList<PlatDict> GetPlatDictList(int? typeId, int? dictId, string dictVal,string remark)
        {
            QueryCondition qc = QueryCondition.Create<PlatDict>();
            if(typeId != null)
                qc.AddAndElement("TypeId", ConditionOp.Equal, typeId);
            if (dictId != null)
                qc.AddAndElement("DictId", ConditionOp.Equal, dictId);
            if (!string.IsNullOrEmpty(dictVal))
                qc.AddAndElement("DictVal", ConditionOp.Equal, dictVal);
            if (!string.IsNullOrEmpty(remark))
                qc.AddAndElement("Remark", ConditionOp.Equal, remark);
            SortSpec ss = SortSpec.Create<PlatDict>("OrderId");
            return Builder.GetList<PlatDict>(qc,ss);
        }
        /// <summary>
        /// Inclusive TypeId range in which either bound may be null to leave that side open; the
        /// result has no sort order.
        /// </summary>
        public static IList<PlatDict> GetPlatDictList(int? startTypeId, int? endTypeId)
        {
            QueryCondition qc = QueryCondition.Create<PlatDict>();
            if (startTypeId != null)
                qc.AddAndElement("TypeId", ConditionOp.GreaterOrEqualTo, startTypeId);
            if (endTypeId != null)
                qc.AddAndElement("TypeId", ConditionOp.LessOrEqualTo, endTypeId);
            return Builder.GetList<PlatDict>(qc);
        }
        /// <summary>
        /// Returns -1 when no row has this value. A null or empty dictVal adds no filter, so the
        /// first row of the whole table is used.
        /// </summary>
        public static int GetTypeId(string dictVal)
        {
            IList<PlatDict> dictList = GetPlatDictList(null, null, dictVal,null);
            if (dictList != null && dictList.Count > 0)
            {
                return dictList[0].TypeId;
            }
            return -1;
        }
        /// <summary>
        /// Translates an id within a type into its display value; for example, type 5 and id 7 with
        /// no such row yield "7".
        /// </summary>
        public static string GetDictVal(int dictyTypeId, int dictId)
        {
            IList<PlatDict> dictList = GetPlatDictList(dictyTypeId, dictId, null,null);
            if (dictList != null && dictList.Count > 0)
            {
                return dictList[0].dictVal;
            }
            return dictId.ToString();
        }
        /// <summary>
        /// Reverse lookup that returns, as text, the id of the first entry in the type with this
        /// value, and otherwise the value itself.
        /// </summary>
        public static string GetDictVal(int dictyTypeId, string dictVal)
        {
            IList<PlatDict> dictList = GetPlatDictList(dictyTypeId, null, dictVal,null);
            if (dictList != null && dictList.Count > 0)
            {
                return dictList[0].dictId.ToString();
            }
            return dictVal.ToString();
        }
        /// <summary>
        /// Finds the type from a value that belongs to it, then resolves the id within that type;
        /// when the value is unknown, the id comes back as text.
        /// </summary>
        public static string GetDictVal(string dictVal, int dictId)
        {
            int typeId = GetTypeId(dictVal);
            if (typeId == -1)
                return dictId.ToString();
            return GetDictVal(typeId, dictId);
        }
        public override string ToString()
        {
            return this.DictVal;
        }

        [FieldMap("remark")]
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        [FieldMap("order_id")]
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        [FieldMap("dict_val")]
        public string DictVal
        {
            get { return dictVal; }
            set { dictVal = value; }
        }

        [FieldMap("dict_id")]
        public int DictId
        {
            get { return dictId; }
            set { dictId = value; }
        }

        [FieldMap("type_id")]
        public int TypeId
        {
            get { return typeId; }
            set { typeId = value; }
        }

        /// <summary>
        /// The key is the DictId text alone and does not include TypeId.
        /// </summary>
        public string Key
        {
            get { return DictId.ToString(); }
        }
    }
}
