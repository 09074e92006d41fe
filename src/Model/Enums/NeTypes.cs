/*
 * Converts network-element type names, given directly or through a platform level record, into
 * NeTypes values, falling back to NeTypes.None.
 */
using System;
using CDMAModel = RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.Model.Enums
{
    public class NeTypesHelper
    {
        /// <summary>
        /// 根据网元类型ID得到网元类型
        /// </summary>
        public static NeTypes GetNeTypesByLevelId(string levelId)
        {
            // The level record's LeveLName is parsed case-insensitively, so "bsc" and "BSC" give
            // the same member.
            PlatObjLevel obj = PlatObjLevel.GetById(levelId);
            object name = null;
            try
            {
                name = Enum.Parse(typeof(NeTypes), obj.LeveLName, true);
            }
            catch (ArgumentException)
            {
            }

            if (name == null)
            {
                return NeTypes.None;
            }
            else
            {
                return (NeTypes)name;
            }
        }

        /// <summary>
        /// 根据网元类型ID得到网元类型
        /// </summary>
        public static NeTypes GetNeTypesByName(string neTypeName)
        {
            object name = null;
            try
            {
                // A null, empty or unmatched name throws ArgumentException or a subclass, caught
                // below, giving None; a numeric string parses to that number even if no member has
                // it.
                name = Enum.Parse(typeof(NeTypes), neTypeName, true);
            }
            catch (ArgumentException)
            {
            }
            if (name == null)
            {
                return NeTypes.None;
            }
            else
            {
                return (NeTypes)name;
            }
        }
    }
}
