/*
 * Reads and writes the CFC value classification tables cdl_cfc_value_sorts and
 * cdl_cfc_value_to_sort. Reads fill an MDataTable, and on a failed query they log the error and
 * return the table empty. AddCfcValue and DelCfcValue build one SQL text from a list of CfcValue
 * through the collection overloads of GetAddSql and GetDelSql, which call the single-value
 * overloads. That text runs in one execution, and success is reported as a bool. Whenever the text
 * holds more than one statement it is wrapped in a begin ... end; block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.CfcValues;

namespace RNOP.UIDS.CDMA.DAL.CfcValues
{
    public class CfcParaDAL
    {
        /// <summary>
        /// 获取CFC值所属分类信息
        /// </summary>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        public MDataTable GetCFCSorts(int vendorId)
        {
            // vendorId is an int and is concatenated straight into the query text.
            string sql = " select * from cdl_cfc_value_sorts where vendor_id=" + vendorId;
            MDataTable result = new MDataTable();
            try
            {
                // On failure the error is logged and an empty table is returned, so callers cannot
                // tell a failed read from an empty result.
                AdoNetHelper.Instance.Fill(sql, result);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message);
            }
            return result;
        }
        /// <summary>
        /// 获取CFC值对应分类的CFC值列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="sortId"></param>
        /// <returns></returns>
        public MDataTable GetCFCValue(int vendorId, int sortId)
        {
            string sql = " select * from cdl_cfc_value_to_sort where vendor_id=" + vendorId+" and sort_id="+sortId;
            MDataTable result = new MDataTable();
            try
            {
                AdoNetHelper.Instance.Fill(sql.ToString(), result);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message);
            }
            return result;
        }
        /// <summary>
        /// 增加分类中优化值
        /// </summary>
        /// <param name="cfcModel"></param>
        /// <returns></returns>
        public bool AddCfcValue(List<CfcValue> cfcModel)
        {
           // The SQL is built outside the try block, so exceptions raised while building it reach
           // the caller instead of returning false.
           string sql=GetAddSql(cfcModel);
           try
           {
               // The whole list runs as one execution; true means only that it did not throw.
               AdoNetHelper.Instance.DoExecute(sql);
               return true;
           }
           catch (Exception e)
           {
               LogHandle.Error(e.Message);
               return false;
           }
        }
        /// <summary>
        /// 删除分类中优化值
        /// </summary>
        /// <param name="cfcModel"></param>
        /// <returns></returns>
        public bool DelCfcValue(List<CfcValue> cfcModel)
        {
            string sql = GetDelSql(cfcModel);
            try
            {
                AdoNetHelper.Instance.DoExecute(sql);
                return true;
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取增加CFC的sql语句
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private string GetAddSql(ICollection<CfcValue> model)
        {
            System.Text.StringBuilder sqlbuilder = new System.Text.StringBuilder();
            bool bl = true;
            // With more than one value, all statements go in one outer begin ... end; block, and
            // bl = false stops each value from opening its own block. With exactly one value bl
            // stays true and no separator is added, and an empty list gives an empty string.
            if (model.Count > 1)
            {
                //多个cfc添加时，采用begin添加
                sqlbuilder.Append(" begin ");
                bl = false;
            }
            foreach (var cfcModel in model)
            {
                sqlbuilder.Append(GetAddSql(cfcModel, bl));
                // A value with zero or one qualifier produces an unterminated statement, so a
                // separator is added here. Values with several qualifiers already end each insert
                // with a semicolon.
                if (model.Count > 1 && cfcModel.CfcqList.Count <= 1)
                {
                    sqlbuilder.Append(" ; ");
                }
            }
            if (model.Count > 1)
            {
                sqlbuilder.Append(" end; ");
            }
            return sqlbuilder.ToString();
        }
        /// <summary>
        /// 获取删除cfc同组中的sql
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private string GetDelSql(ICollection<CfcValue> model)
        {
            // Same block and separator rules as the insert builder above, applied to delete
            // statements.
            System.Text.StringBuilder sqlbuilder = new System.Text.StringBuilder();
            bool bl = true;
            if (model.Count > 1)
            {
                //多个cfc添加时，采用begin添加
                sqlbuilder.Append(" begin ");
                bl = false;
            }
            foreach (var cfcModel in model)
            {
                sqlbuilder.Append(GetDelSql(cfcModel, bl));
                if (model.Count > 1 && cfcModel.CfcqList.Count <= 1)
                {
                    sqlbuilder.Append(" ; ");
                }
            }
            if (model.Count > 1)
            {
                sqlbuilder.Append(" end; ");
            }
            return sqlbuilder.ToString();
        }
        /// <summary>
        /// 获取添加CFC值SQL语句
        /// </summary>
        /// <param name="cfcModel"></param>
        /// <param name="bl"></param>
        /// <returns></returns>
        private string GetAddSql(CfcValue cfcModel,bool bl)
        {
            System.Text.StringBuilder sqlbuilder = new System.Text.StringBuilder();

            // Each qualifier in CfcqList becomes its own row; with no qualifiers the row is
            // inserted without a cfcq column.
            if (cfcModel.CfcqList.Count > 0)
            {
                // A value built on its own (bl true) that has several qualifiers opens its own
                // begin ... end; block; inside an outer block it relies on that block instead.
                if (cfcModel.CfcqList.Count > 1 && bl)
                {
                    //多个cfc添加时，采用begin添加
                    sqlbuilder.Append(" begin ");
                }
                for (int i = 0; i < cfcModel.CfcqList.Count; i++)
                {
                    sqlbuilder.Append(" insert into cdl_cfc_value_to_sort(vendor_id,cfc,cfcq,sort_id) ");
                    // Numbers are written into the SQL text with ToString: vendor 3, cfc 21, cfcq
                    // 5 and sort 7 give values(3,21,5,7).
                    sqlbuilder.Append("values(").Append(cfcModel.VendorId.ToString()).Append(",");
                    sqlbuilder.Append(cfcModel.Value.ToString()).Append(",");
                    sqlbuilder.Append(cfcModel.CfcqList[i].QualifierValue.ToString()).Append(",");
                    sqlbuilder.Append(cfcModel.SortId.ToString()).Append(")");
                    // Each insert is terminated only when there are several qualifiers; a
                    // single-qualifier insert is left bare, for the caller to terminate or to run
                    // alone.
                    if (cfcModel.CfcqList.Count > 1)
                    {
                        sqlbuilder.Append(";");
                    }
                }
                if (cfcModel.CfcqList.Count > 1 && bl)
                {
                    sqlbuilder.Append(" end; ");
                }
            }
            else
            {
                sqlbuilder.Append(" insert into cdl_cfc_value_to_sort(vendor_id,cfc,sort_id) ");
                sqlbuilder.Append("values(").Append(cfcModel.VendorId.ToString()).Append(",");
                sqlbuilder.Append(cfcModel.Value.ToString()).Append(",");
                sqlbuilder.Append(cfcModel.SortId.ToString()).Append(")");
            }
            return sqlbuilder.ToString();
        }
        /// <summary>
        /// 获取删除CFC值SQL语句
        /// </summary>
        /// <param name="cfcModel"></param>
        /// <param name="bl"></param>
        /// <returns></returns>
        private string GetDelSql(CfcValue cfcModel, bool bl)
        {
            System.Text.StringBuilder sqlbuilder = new System.Text.StringBuilder();

            // Deletes mirror the inserts: one delete per qualifier matching its cfcq. With no
            // qualifiers the delete ignores cfcq and so removes every row for that vendor, cfc and
            // sort.
            if (cfcModel.CfcqList.Count > 0)
            {
                if (cfcModel.CfcqList.Count > 1 && bl)
                {
                    //多个cfc添加时，采用begin添加
                    sqlbuilder.Append(" begin ");
                }
                for (int i = 0; i < cfcModel.CfcqList.Count; i++)
                {
                    sqlbuilder.Append(" delete from cdl_cfc_value_to_sort where vendor_id=");
                    sqlbuilder.Append(cfcModel.VendorId.ToString());
                    sqlbuilder.Append(" and cfc=").Append(cfcModel.Value.ToString());
                    sqlbuilder.Append(" and cfcq=").Append(cfcModel.CfcqList[i].QualifierValue.ToString());
                    sqlbuilder.Append(" and sort_id=").Append(cfcModel.SortId.ToString());
                    // Same termination rule as the insert builder: a semicolon only when there are
                    // several qualifiers.
                    if (cfcModel.CfcqList.Count > 1)
                    {
                        sqlbuilder.Append(";");
                    }
                }
                if (cfcModel.CfcqList.Count > 1 && bl)
                {
                    sqlbuilder.Append(" end; ");
                }
            }
            else
            {
                sqlbuilder.Append(" delete from cdl_cfc_value_to_sort where vendor_id=");
                sqlbuilder.Append(cfcModel.VendorId.ToString());
                sqlbuilder.Append(" and cfc=").Append(cfcModel.Value.ToString());
                sqlbuilder.Append(" and sort_id=").Append(cfcModel.SortId.ToString());

            }
            return sqlbuilder.ToString();
        }
    }
}
