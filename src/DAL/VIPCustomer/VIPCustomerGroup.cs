/*
 * Reads and writes rows of cdl_cfg_vip_group through AdoNetHelper. Reads go through Query, which
 * returns null instead of throwing when the database call fails, so callers must check for null.
 * Writes go through Execute, which returns true only when at least one row is affected and false
 * on an error or when nothing matched. Insert and update bind all seven columns as Oracle
 * parameters, while the parent change, single-group read and delete format the numbers straight
 * into the SQL.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.VIPCustomer
{
    /// <summary>CDMA中的vip客户分组接入层（cdl_cfg_vip_group，father_id为父分组，city_id为0的是全省的组）</summary>
    public class VIPCustomerGroup
    {
        /// <summary>获取所有的分组</summary>
        public DataTable GetGroups()
        {
            return Query("select * from cdl_cfg_vip_group order by gp_id");
        }

        /// <summary>获取城市的分组</summary>
        public DataTable GetGroups(int cityId)
        {
            return GetGroups(cityId, false);
        }

        /// <summary>获取城市的分组，isContainNonCityGroup时包括全省的组</summary>
        public DataTable GetGroups(int cityId, bool isContainNonCityGroup)
        {
            // With the flag, city 3 gives "where city_id = 3 or city_id = 0", so that city's
            // groups come back together with the province-wide ones; without it only city 3
            // matches.
            return Query(string.Format("select * from cdl_cfg_vip_group where city_id = {0}{1} order by gp_id",
                cityId, isContainNonCityGroup ? " or city_id = 0" : ""));
        }

        /// <summary>获取一个分组</summary>
        public DataTable GetGroup(int groupId)
        {
            return Query(string.Format("select * from cdl_cfg_vip_group where gp_id = {0}", groupId));
        }

        /// <summary>增加分组，Id为现有最大Id加1</summary>
        public bool InsertGroup(string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            // The id is whatever MaxPrimaryValue returns for gp_id, and the explicit-id overload
            // then does the insert.
            return InsertGroup(AdoNetHelper.Instance.MaxPrimaryValue("cdl_cfg_vip_group", "gp_id"), groupName, fatherId, cityId, creator, describe, remark);
        }

        /// <summary>增加指定Id的分组</summary>
        public bool InsertGroup(int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            return Execute("insert into cdl_cfg_vip_group (gp_id, gp_name, father_id, city_id, creator, describe, remark) " +
                "values (:gp_id, :gp_name, :father_id, :city_id, :creator, :describe, :remark)",
                groupId, groupName, fatherId, cityId, creator, describe, remark);
        }

        /// <summary>修改分组</summary>
        public bool UpdateGroup(int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            // Execute builds the same seven parameters as the insert; here gp_id only picks the
            // row, and the other six columns are all overwritten, null strings included.
            return Execute("update cdl_cfg_vip_group set gp_name = :gp_name, father_id = :father_id, city_id = :city_id, " +
                "creator = :creator, describe = :describe, remark = :remark where gp_id = :gp_id",
                groupId, groupName, fatherId, cityId, creator, describe, remark);
        }

        /// <summary>更改分组的父分组</summary>
        public bool ChangeParentGroup(int groupId, int newParentGroupId)
        {
            // A groupId that matches no row affects nothing, so the result is false.
            return Execute(string.Format("update cdl_cfg_vip_group set father_id = {0} where gp_id = {1}", newParentGroupId, groupId));
        }

        /// <summary>删除分组</summary>
        public bool RemoveGroup(int[] groupIds)
        {
            // The ids are joined into an in list, and one deleted row is enough to return true
            // even if other ids matched nothing; an empty array gives "in ()", which Oracle
            // rejects, so the error is logged and false is returned.
            return Execute(string.Format("delete from cdl_cfg_vip_group where gp_id in ({0})", StringHelper.JoinElement2String(groupIds, ",")));
        }

        private static DataTable Query(string sql)
        {
            DataTable dt = new DataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql, dt);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                // The exception is logged and null is returned in place of a table.
                return null;
            }
            return dt;
        }

        private static bool Execute(string sql, int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            // All seven values are bound by name, so the order of the placeholders in the SQL text
            // does not have to follow the argument order.
            return Execute(sql, new OracleParameter(":gp_id", groupId), new OracleParameter(":gp_name", groupName),
                new OracleParameter(":father_id", fatherId), new OracleParameter(":city_id", cityId),
                new OracleParameter(":creator", creator), new OracleParameter(":describe", describe), new OracleParameter(":remark", remark));
        }

        private static bool Execute(string sql, params OracleParameter[] paras)
        {
            try
            {
                // The affected-row count is turned into success: zero rows means false.
                return AdoNetHelper.Instance.DoExecute(sql, paras) > 0;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                // Any exception is logged and reported as false, the same result as no matching
                // row.
                return false;
            }
        }
    }
}
