/*
 * Maps rows of alm_group_info to entities. Reads go through an attribute-driven entity builder,
 * and writes go through hand-built SQL strings. The static lookups fetch one group by its key, or
 * a list by vendor with an optional group-name or security-flag condition. Insert, delete and the
 * two update forms format the SQL with single quotes doubled in text values, run it, and report
 * success when at least one row was affected. Any exception is caught and returned as false, so
 * callers cannot tell a failure apart from "no matching row".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.DAL.AlmGroupManager
{
    [TableMap("alm_group_info", CacheScope.None)]
    public class AlarmGroupData : BaseObject, IEntityWithKey
    {
        /// <summary>
        /// Resolved once from the service locator when the type is initialised, so an
        /// IEntityBuilder must be registered before this class is first used.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        public static AlarmGroupData GetById(string groupid)
        {
            return Builder.GetOne<AlarmGroupData>(groupid);
        }

        public static IList<AlarmGroupData> GetList(int vendorId, string groupName)
        {
            // Both conditions must hold: the vendor id matches and the group name is equal.
            var ci = QueryCondition.Create<AlarmGroupData>("VendorID", vendorId);
            ci.AddAndElement("GroupName", groupName);
            return Builder.GetList<AlarmGroupData>(ci);
        }

        public static IList<AlarmGroupData> GetList(int vendorId, int securityFlag)
        {
            var ci = QueryCondition.Create<AlarmGroupData>("VendorID", vendorId);
            ci.AddAndElement("SecurityFlag", securityFlag);
            return Builder.GetList<AlarmGroupData>(ci);
        }


        public static IList<AlarmGroupData> GetList(int vendorId )
        {
            var ci = QueryCondition.Create<AlarmGroupData>("VendorID", vendorId);
            return Builder.GetList<AlarmGroupData>(ci);
        }

        [FieldMap("group_id", IsKey = true)]
        public string GroupID
        {
            get
            {
                // Backed by the base ObjectKey; an unset key reads as an empty string rather than
                // null.
                if (ObjectKey != null) return ObjectKey.ToString();
                else return "";
            }
            set
            {
                ObjectKey = value;
            }
        }

        private DateTime timeStamp;
        [FieldMap("time_stamp")]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
        private string almCodes ;
        [FieldMap("ALM_CODES")]
        public string AlmCodes
        {
            get { return almCodes; }
            set { almCodes = value; }
        }

        private int securityFlag;
        [FieldMap("SECURITY_FLAG")]
        public int SecurityFlag
        {
            get { return securityFlag; }
            set { securityFlag = value; }
        }

        private string creator;
        [FieldMap("CREATOR")]
        public string Creator
        {
            get { return creator; }
            set { creator = value; }
        }

        private string desc;
        [FieldMap("description")]
        public string Description
        {
            get { return desc; }
            set { desc = value; }
        }


        private string groupName;
        [FieldMap("group_name")]
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }


        private int vendorId;
        [FieldMap("vendor_id")]
        public int VendorID
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        #region IEntityWithKey Members

        public string Key
        {
            // Exposes the same value as GroupID for the IEntityWithKey contract.
            get { return GroupID; }
        }

        #endregion

        #region 数据库操作
        /// <summary>
        /// Doubles every single quote so a text value stays inside its quoted SQL literal, for
        /// example a'b becomes a''b. Convert.ToString turns null into an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        public static  bool InsertNewGroup(AlmGroup almGroup)
        {
            try
            {
                // Placeholders {1} (vendor) and {5} (security flag) are numeric and unquoted. {8}
                // receives a database-specific date expression from AdoNetHelper rather than a
                // quoted string.
                string strSql = "insert into alm_group_info(group_id,vendor_id,alm_codes,alm_codes_name,group_name,security_flag,description,creator,time_stamp) values('{0}',{1},'{2}','{3}','{4}',{5},'{6}','{7}',{8})";
                string sql = string.Format(strSql, EscapeSql(almGroup.groupID), almGroup.vendor, EscapeSql(almGroup.almCodes), EscapeSql(almGroup.almCodesName), EscapeSql(almGroup.groupNamae), almGroup.securityFlag, EscapeSql(almGroup.description), EscapeSql(almGroup.creator), AdoNetHelper.Instance.GetDateExpression(almGroup.timeStamp));
                int resultCount = AdoNetHelper.Instance.DoExecute(sql);
                // Zero affected rows and a caught exception both lead to false.
                if (resultCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static bool DelGroup(string groupID)
        {
            try
            {
                // Returns false when no row has this group id.
                string strSql = string.Format("delete from alm_group_info where  group_id ='{0}'", EscapeSql(groupID));
                int resultCount = AdoNetHelper.Instance.DoExecute(strSql);
                if (resultCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static bool UpdateGroup(AlmGroup almGroup)
        {
            try
            {
                // Rewrites every editable column except vendor_id and creator, and selects the row
                // by group_id.
                string strSql = "update alm_group_info set alm_codes='{0}',alm_codes_name='{1}',group_name='{2}',security_flag={3},description='{4}',time_stamp={5} where group_id='{6}'";
                string sql = string.Format(strSql, EscapeSql(almGroup.almCodes), EscapeSql(almGroup.almCodesName), EscapeSql(almGroup.groupNamae), almGroup.securityFlag, EscapeSql(almGroup.description), AdoNetHelper.Instance.GetDateExpression(almGroup.timeStamp), EscapeSql(almGroup.groupID));
                int resultCount = AdoNetHelper.Instance.DoExecute(sql);
                if (resultCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static bool UpdateGroup(string groupID, int securityFlag)
        {
            try
            {
                // Changes only the security flag of one group and leaves the other columns as they
                // are.
                string strSql = "update alm_group_info set security_flag={0} where group_id='{1}'";
                string sql = string.Format(strSql,  securityFlag, EscapeSql(groupID));
                int resultCount = AdoNetHelper.Instance.DoExecute(sql);
                if (resultCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
