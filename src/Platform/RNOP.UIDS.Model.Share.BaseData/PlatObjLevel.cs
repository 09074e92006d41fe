/*
 * Maps plat_obj_level, the element level IDs and their names, and reads it through the
 * IEntityBuilder from ServiceLocator, either by key or with optional filters.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 网元级别（表plat_obj_level）：级别ID（如L00604）及级别名称
    /// </summary>
    [TableMap("plat_obj_level", CacheScope.Global)]
    public class PlatObjLevel : IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 按级别ID取级别，没有时返回null
        /// </summary>
        public static PlatObjLevel GetById(string levelId)
        {
            return Builder.GetOne<PlatObjLevel>(levelId);
        }

        /// <summary>
        /// 按级别ID和级别名称（null为不限）查找级别；其余条件本表没有对应的列，给null
        /// </summary>
        public static IList<PlatObjLevel> GetPlatObjLevelList(string levelId, string levelName, params object[] others)
        {
            // Starts from an empty condition and adds each filter only when its argument is not
            // null, so passing null for both returns every level.
            QueryCondition qc = QueryCondition.Create<PlatObjLevel>();
            if (levelId != null)
                qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            // The condition takes a property name, so this string must match LeveLName exactly;
            // renaming the property means changing it here as well.
            if (levelName != null)
                qc.AddAndElement("LeveLName", ConditionOp.Equal, levelName);
            return Builder.GetList<PlatObjLevel>(qc);
        }

        /// <summary>级别ID</summary>
        [FieldMap("level_id", IsKey = true)]
        public string LevelId { get; set; }

        /// <summary>级别名称，即网元类型名（如Sector）</summary>
        [FieldMap("level_name")]
        public string LeveLName { get; set; }

        public string Key
        {
            get { return LevelId; }
        }
    }
}
