/*
 * Holds the current user in a static field. Current creates a user named after the operating
 * system account on first read unless InitCurrentUser has already set one, and a later
 * InitCurrentUser call replaces it. Every such user is Normal level with no SQL city filter, and
 * its city list is every City row, loaded again on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 当前登录用户。控制台程序没有登录服务：当前用户为运行程序的操作系统用户。
    /// </summary>
    public class LoginUser
    {
        private static LoginUser current;

        public static LoginUser Current
        {
            get { return current ?? (current = new LoginUser { UserName = Environment.UserName, UserLcName = Environment.UserName }); }
        }

        /// <summary>以登录的用户为当前用户</summary>
        public static void InitCurrentUser(string userId)
        {
            current = new LoginUser { UserName = userId, UserLcName = userId };
        }

        /// <summary>用户可见地市的ID，以“_”分隔</summary>
        public string CacheCityIds
        {
            // Joins the IDs in CityId order: cities 1, 3 and 7 give "1_3_7", and no cities give
            // the empty string.
            get { return string.Join("_", Cities.Select(c => c.CityId)); }
        }

        /// <summary>用户级别：控制台用户为普通用户</summary>
        public UserLevel LevelName
        {
            get { return UserLevel.Normal; }
        }

        /// <summary>用户名</summary>
        public string UserName { get; set; }

        /// <summary>用户中文名</summary>
        public string UserLcName { get; set; }

        /// <summary>限定用户可见地市的SQL条件（如" and city_id in (1,2)"）；控制台用户不限地市，为空</summary>
        public string SqlCityIds
        {
            get { return string.Empty; }
        }

        /// <summary>用户可见的地市：控制台用户不限地市，为全部地市</summary>
        public IList<City> Cities
        {
            get { return ServiceLocator.GetInstance<IEntityBuilder>().GetList<City>(null, SortSpec.Create<City>("CityId")); }
        }
    }
}
