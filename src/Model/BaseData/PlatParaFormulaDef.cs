/*
 * Maps rows of a parameter-formula definition table to objects and offers static lookups over
 * them. Every lookup goes through the shared entity builder: a query condition is built from the
 * arguments, paired with a sort spec, and handed to GetList. GetCaption and GetOne sit on top of
 * the para-id lookup, taking either the first row's name or the first row that matches a vendor
 * and version. Each property pairs a private field with a FieldMap column name, and Key exposes
 * the para id.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.Model.BaseData
{
    [TableMap("plat_para_formula_def", CacheScope.Session)]
    public class PlatParaFormulaDef : IEntityWithKey
    {
        /// <summary>
        /// Resolved once, when the type is first used, and shared by every static query in this
        /// class.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        #region 静态操作
        /// <summary>
        /// A null or empty paraId adds no filter, so the call then returns every row in the table
        /// rather than none.
        /// </summary>
        public static IList<PlatParaFormulaDef> GetPlatParaFormulaDefList(string paraId)
        {
            QueryCondition qc = QueryCondition.Create<PlatParaFormulaDef>();
            {
                if (!string.IsNullOrEmpty(paraId))
                {
                    qc.AddAndElement("ParaId", ConditionOp.Equal, paraId);
                }
            }

            SortSpec sc = SortSpec.Create<PlatParaAttrDef>("ParaId");
            return Builder.GetList<PlatParaFormulaDef>(qc, sc);
        }

        /// <summary>
        /// Both filters are always added, so passing 0 matches rows stored with 0 instead of
        /// skipping the filter, unlike the nullable checks elsewhere.
        /// </summary>
        public static IList<PlatParaFormulaDef> GetPlatParaFormulaDefList(int vendor, int version)
        {
            QueryCondition qc = QueryCondition.Create<PlatParaFormulaDef>();
            qc.AddAndElement("vendor_id", ConditionOp.Equal, vendor);
            qc.AddAndElement("version_id", ConditionOp.Equal, version);
            SortSpec sc = SortSpec.Create<PlatParaAttrDef>("ParaId");
            return Builder.GetList<PlatParaFormulaDef>(qc, sc);
        }

        /// <summary>
        /// Runs the para-id query up to three times and uses the first row's LcName, falling back
        /// to the id itself. For example, an id with no rows returns that id unchanged; a null id
        /// queries the whole table and returns the first row's name, or null if the table is empty.
        /// </summary>
        public static string GetCaption(string Para_id)
        {
            string strCaption = null;
            if (PlatParaFormulaDef.GetPlatParaFormulaDefList(Para_id) != null)
            {
                if (PlatParaFormulaDef.GetPlatParaFormulaDefList(Para_id).Count > 0)
                {
                    strCaption = PlatParaFormulaDef.GetPlatParaFormulaDefList(Para_id)[0].LcName;
                }
                else
                {
                    strCaption = Para_id;
                }
            }
            else
            {
                strCaption = Para_id;
            }
            return strCaption;
        }

        /// <summary>
        /// Scans the para-id rows in the order the builder returns them and keeps the first whose
        /// vendor and version both match. Returns null when nothing matches; an empty paraId widens
        /// the scan to every row.
        /// </summary>
        public static PlatParaFormulaDef GetOne(string paraId, int vendor, int version)
        {
            PlatParaFormulaDef result = null;
            if (PlatParaFormulaDef.GetPlatParaFormulaDefList(paraId) != null)
            {
                if (PlatParaFormulaDef.GetPlatParaFormulaDefList(paraId).Count > 0)
                {
                    foreach (PlatParaFormulaDef vendorDef in PlatParaFormulaDef.GetPlatParaFormulaDefList(paraId))
                    {
                        // vendorId and versionId are nullable, so a row with either value null
                        // never equals the int arguments and is never picked.
                        if (vendorDef.vendorId == vendor && vendorDef.versionId == version)
                        {
                            result = vendorDef;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
        #region 属性

        private string paraClass;
        [FieldMap("class")]
        public string ParaClass
        {
            get { return paraClass; }
            set { paraClass = value; }
        }

        private int defaultValue;
        [FieldMap("default_value")]
        public int DefalltValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        private int healthMax;
        [FieldMap("health_max")]
        public int HealthMax
        {
            get { return healthMax; }
            set { healthMax = value; }
        }

        private int healthMin;
        [FieldMap("health_min")]
        public int HealthMin
        {
            get { return healthMin; }
            set { healthMin = value; }
        }

        private string levelId;
        [FieldMap("level_id")]
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }

        private string equipName;
        [FieldMap("equip_name")]
        public string EquipName
        {
            get { return equipName; }
            set { equipName = value; }
        }

        private string lcName;
        [FieldMap("lc_name")]
        public string LcName
        {
            get { return lcName; }
            set { lcName = value; }
        }

        private int? versionId;
        [FieldMap("version_id")]
        public int? VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }

        private int? vendorId;
        [FieldMap("vendor_id")]
        public int? VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        private string paraId;
        [FieldMap("para_id")]
        public string ParaId
        {
            get { return paraId; }
            set { paraId = value; }
        }

        /// <summary>
        /// Built from paraId alone, so rows that differ only by vendor or version share the same
        /// Key.
        /// </summary>
        public string Key
        {
            get { return paraId; }
        }

        private string formula;
        [FieldMap("formula")]
        public string Formula
        {
            get { return formula; }
            set { formula = value; }
        }
        private string formulaComment;
        [FieldMap("formula_comment")]
        public string FormulaComment
        {
            get { return formulaComment; }
            set { formulaComment = value; }
        }
        private int minValue;
        [FieldMap("min_value")]
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }
        private int maxValue;
        [FieldMap("max_value")]
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        private string paraUnit;
        [FieldMap("unit")]
        public string ParaUnit
        {
            get { return paraUnit; }
            set { paraUnit = value; }
        }

        private string remark;
        [FieldMap("remark")]
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        #endregion

        #region 构造
        /// <summary>
        /// Empty: all state arrives later through the mapped property setters.
        /// </summary>
        public PlatParaFormulaDef()
        {

        }
        #endregion
    }
}
