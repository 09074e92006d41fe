/*
 * Reads and changes VIP customer rows in cdl_cfg_vip_info, and builds group-and-customer lists
 * joined with cdl_cfg_vip_group and cfg_city, all through AdoNetHelper.Instance. Each method
 * builds its own SQL and keeps no state between calls. Readers return a DataTable, or log and
 * return null when the query throws. Writers that run a statement log and return false on an
 * exception or when no row was affected, and return true otherwise. The list queries union group
 * rows and customer rows into one column set, where ID and pid carry 'G' and 'C' prefixes so each
 * customer points at its group and each group at its parent.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.VIPCustomer
{
    /// <summary>CDMA中的vip客户接入层，获取客户数据</summary>
    public class VIPCustomer
    {
        /// <summary>获取所有的VIP客户</summary>
        public DataTable GetCustomers()
        {
            // No filter, so every VIP customer row is returned; an empty table means no customers,
            // while null means the query failed.
            string sql = "select * from cdl_cfg_vip_info";
            DataTable dt = new DataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), dt);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return dt;
        }

        /// <summary>根据客户imsi取得客户信息</summary>
        /// <param name="imsi">客户imsi</param>
        public DataTable GetCustomers(string imsi)
        {
            // The imsi is bound as a 32-character VarChar, so it reaches the query as a value and
            // is not part of the SQL text.
            string sql = "select * from cdl_cfg_vip_info where imsi = :imsi";
            DataTable dt = new DataTable();
            OracleParameter[] paras = new OracleParameter[1];
            paras[0] = new OracleParameter(":imsi", OracleType.VarChar, 32);
            paras[0].Value = imsi;
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), dt,paras);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return dt;
        }

        /// <summary>获取指定分组下的所有的VIP客户</summary>
        /// <param name="groupId">客户分组ID</param>
        public DataTable GetCustomers(int groupId)
        {
            // The int group id is written into the SQL text itself, so 7 gives "where
            // belonged_gp_id = 7".
            string sql = string.Format("select * from cdl_cfg_vip_info where belonged_gp_id = {0}", groupId);
            DataTable dt = new DataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), dt);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return dt;
        }

        /// <summary>
        /// 增加一个客户信息
        /// </summary>
        public bool InsertCustomer(string imsi, string mdn, string name, string sex, string hlrLocation, string pid, string remark, int groupId)
        {
            // added_date is taken from the database's sysdate, not from the caller.
            string sql = "insert into cdl_cfg_vip_info(imsi,mdn,name,sex,hlr_Location,pid,remark,added_date,belonged_gp_id) " +
                "values(:imsi,:mdn,:name,:sex,:hlr_Location,:pid,:remark,sysdate,:belonged_gp_id) ";
            OracleParameter[] paras = new OracleParameter[8];
            paras[0] = new OracleParameter(":imsi", OracleType.VarChar, 32);
            paras[0].Value = imsi;
            paras[1] = new OracleParameter(":mdn", OracleType.VarChar, 32);
            paras[1].Value = mdn;
            paras[2] = new OracleParameter(":name", OracleType.VarChar, 64);
            paras[2].Value = name;
            paras[3] = new OracleParameter(":sex", OracleType.VarChar, 64);
            paras[3].Value = sex;
            paras[4] = new OracleParameter(":hlr_Location", OracleType.VarChar, 64);
            paras[4].Value = hlrLocation;
            paras[5] = new OracleParameter(":pid", OracleType.VarChar, 32);
            paras[5].Value = pid;
            paras[6] = new OracleParameter(":remark", OracleType.VarChar, 255);
            paras[6].Value = remark;
            paras[7] = new OracleParameter(":belonged_gp_id", OracleType.VarChar, 255);
            paras[7].Value = groupId;
            try
            {
                int ret = AdoNetHelper.Instance.DoExecute(sql, paras);
                // Zero affected rows gives false just like an exception, so the caller cannot tell
                // the two apart from the result.
                if (ret == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 修改vip客户信息
        /// </summary>
        public bool UpdateCustomer(string imsi, string mdn, string name, string sex, string hlrLocation, string pid, string remark, int groupId)
        {
            // The row is found by imsi, which is never changed here, and added_date is left as it
            // was; an unknown imsi affects no row and gives false.
            string sql = "update cdl_cfg_vip_info set mdn = :mdn,name= :name,sex =:sex,hlr_Location=:hlr_Location,pid=:pid,remark=:remark,belonged_gp_id=:belonged_gp_id where imsi = :imsi ";
            OracleParameter[] paras = new OracleParameter[8];
            paras[0] = new OracleParameter(":imsi", OracleType.VarChar, 32);
            paras[0].Value = imsi;
            paras[1] = new OracleParameter(":mdn", OracleType.VarChar, 32);
            paras[1].Value = mdn;
            paras[2] = new OracleParameter(":name", OracleType.VarChar, 64);
            paras[2].Value = name;
            paras[3] = new OracleParameter(":sex", OracleType.VarChar, 64);
            paras[3].Value = sex;
            paras[4] = new OracleParameter(":hlr_Location", OracleType.VarChar, 64);
            paras[4].Value = hlrLocation;
            paras[5] = new OracleParameter(":pid", OracleType.VarChar, 32);
            paras[5].Value = pid;
            paras[6] = new OracleParameter(":remark", OracleType.VarChar, 255);
            paras[6].Value = remark;
            paras[7] = new OracleParameter(":belonged_gp_id", OracleType.Int32);
            paras[7].Value = groupId;
            try
            {
                int ret = AdoNetHelper.Instance.DoExecute(sql, paras);
                if (ret == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除客户信息
        /// </summary>
        public bool DeleteCustomer(string imsi)
        {
            // Removes every row with this imsi; an imsi with no row gives false.
            string sql = "delete from cdl_cfg_vip_info where imsi = :imsi";
            OracleParameter[] paras = new OracleParameter[1];
            paras[0] = new OracleParameter(":imsi", OracleType.VarChar,32);
            paras[0].Value = imsi;
            try
            {
                int ret = AdoNetHelper.Instance.DoExecute(sql, paras);
                if (ret == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 删除指定分组下的客户信息
        /// </summary>
        /// <param name="arrGroupIds">客户分组ID</param>
        public bool DeleteCustomer(int[] arrGroupIds)
        {
            //参数为空表示已经删除了
            if (arrGroupIds.Length == 0)
                return true;
            // {0} is filled with the group ids joined by ",", e.g. {3,5} gives "in(3,5)".
            string sql = "delete from cdl_cfg_vip_info where belonged_gp_id in({0})";

            sql = string.Format(sql, StringHelper.JoinElement2String(arrGroupIds, ","));

            try
            {
                int ret = AdoNetHelper.Instance.DoExecute(sql);
                // Groups that held no customers make this false even though nothing remains to
                // delete.
                if (ret == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 修改客户所属分组
        /// </summary>
        /// <param name="newGroupId"></param>
        /// <param name="imsi"></param>
        public bool ChangeGroup(int newGroupId, string imsi)
        {
            // Moves one customer to another group and leaves its other columns unchanged.
            string sql = "update cdl_cfg_vip_info set belonged_gp_id = :gp_id where imsi = :imsi";
            OracleParameter[] paras = new OracleParameter[2];
            paras[0] = new OracleParameter(":imsi", OracleType.VarChar,32);
            paras[0].Value = imsi;
            paras[1] = new OracleParameter(":gp_id", OracleType.Int32);
            paras[1].Value = newGroupId;
            try
            {
                int ret = AdoNetHelper.Instance.DoExecute(sql, paras);
                if (ret == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 用于客户轨迹查询条件选择用
        /// </summary>
        public DataTable GetCustomerQueryDataList(int[] cityIds)
        {
            // When cities are given, ",0" is appended so rows with city_id 0 are matched as well,
            // e.g. {2,5} gives "2,5,0".
            string areaids = StringHelper.JoinElement2String(cityIds, ",");
            if (areaids.Length > 0)
                areaids += ",0";

            StringBuilder sql = new StringBuilder(500);
            // Group half of the union: ID and pid are prefixed with 'G', a group whose city has no
            // cfg_city row shows '全省', and imsi and mdn are empty. Its seven columns must keep the
            // same count and order as the customer half.
            sql.Append("(select  'G'|| GP_ID as ID,'G'|| father_id as pid, gp_name as NAME, nvl(b.City_Name, '全省') as city_name, '' imsi,'' mdn,'G' as type");
            sql.Append(" from cdl_cfg_vip_group a left outer join cfg_city b ");
            // With no city ids there is no where clause, so every group is listed.
            if (cityIds.Length > 0)
                sql.AppendFormat(" on a.city_id = b.city_id where a.city_id in( {0} ) ) union all ", areaids);
            else
                sql.Append(" on a.city_id = b.city_id  ) union all ");
            // Customer half: ID is 'C' plus imsi and pid is 'G' plus belonged_gp_id, which equals
            // the ID of its group row in the first half.
            sql.Append(" (select 'C' || imsi as ID,'G'|| belonged_gp_id as pid, name,  '' as city_name,imsi,mdn,'C' as type ");
            if (cityIds.Length > 0)
                sql.AppendFormat(" from cdl_cfg_vip_info a left outer join cdl_cfg_vip_group b on a.belonged_gp_id = b.gp_id where b.city_id in( {0} )) ", areaids);
            else
                sql.Append(" from cdl_cfg_vip_info a left outer join cdl_cfg_vip_group b on a.belonged_gp_id = b.gp_id ) ");
            DataTable dt = new DataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), dt);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return dt;
        }
        /// <summary>
        /// 用于客户轨迹查询条件选择用
        /// </summary>
        public DataTable GetCustomerQueryDataList()
        {
            // An empty array applies no city filter, returning all groups and all customers.
            return GetCustomerQueryDataList(new int[0]);
        }

        /// <summary>
        /// 取得客户列表
        /// </summary>
        /// <param name="cityid">地市ID</param>
        public DataTable GetCustomerList(int cityid)
        {
            StringBuilder sql = new StringBuilder(500);
            // Same tree shape as GetCustomerQueryDataList with sex and remark added, nine columns
            // in each half in matching order.
            sql.Append("(select  'G'|| GP_ID as ID,'G'|| father_id as pid, gp_name as name,'' sex, nvl(b.City_Name, '全省') as city_name, '' imsi,'' mdn,'' remark,'G' as type");
            sql.Append(" from cdl_cfg_vip_group a left outer join cfg_city b ");
            // Only the single given city is matched; unlike the list query, city_id 0 is not
            // added, so province-wide groups are left out.
            sql.AppendFormat(" on a.city_id = b.city_id where a.city_id ={0} ) union all ", cityid);
            sql.Append(" (select 'C' || imsi as ID,'G'|| belonged_gp_id as pid, name,sex, '' as city_name,imsi,mdn,a.remark,'C' as type ");
            // Customers are kept only when their group belongs to the same city, so a customer in
            // a missing group never appears.
            sql.AppendFormat(" from cdl_cfg_vip_info a left outer join cdl_cfg_vip_group b on a.belonged_gp_id = b.gp_id where b.city_id= {0}) ", cityid);
            DataTable dt = new DataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), dt);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
            return dt;
        }
    }
}
