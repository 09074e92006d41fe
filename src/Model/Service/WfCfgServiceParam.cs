/*
 * Holds the field configuration of services, read from wf_cfg_serv_param_field. The whole table is
 * loaded into one static MDataTable, ordered by order_no, the first time the type is used. GetList
 * and GetOne filter that cache in memory by parameter type and service id, plus field name for
 * GetOne. Builder then copies each matching row into a new object by column name. If loading
 * fails, the cache is left null and each query tries to load it again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.Model.Service
{
    public class WfCfgServiceParam
    {
        /// <summary>
        /// The shared cache for every caller. It is null only after a failed load, which makes the
        /// next query reload it.
        /// </summary>
        public static MDataTable table;
        /// <summary>
        /// Runs once, before the first use of the type, so the table is normally loaded before
        /// GetList or GetOne first runs.
        /// </summary>
        static WfCfgServiceParam()
        {
            if (table == null)
            {
                SetDataTable();
            }
        }
        /// <summary>
        /// 根据给定条件查询服务配置
        /// </summary>
        /// <param name="param_type">参数类型</param>
        /// <param name="service_id">服务标识</param>
        /// <returns></returns>
        public static IList<WfCfgServiceParam> GetList(int param_type, int service_id)
        {
            // Retries the load in case the static constructor or an earlier load failed; if it
            // fails again, the method returns null rather than an empty list.
            if (table == null){
                SetDataTable();
            }
            if (table == null) return null;
            // The filter is built as text; for example, param_type 1 and service_id 20 give
            // "param_type=1 and service_id=20".
            MDataTable dt = table.Filter("param_type=" + param_type + " and service_id=" + service_id);
            return Builder(dt);
        }

        public static WfCfgServiceParam GetOne(int param_type, int service_id, string field_name)
        {
            if (table == null) {
                SetDataTable();
            }
            if (table == null) return null;
            // The field name is wrapped in single quotes because it is a string column, e.g.
            // "param_type=1 and service_id=20 and field_name='x'".
            MDataTable dt = table.Filter("param_type=" + param_type + " and service_id=" + service_id
                + " and field_name='" + field_name + "'");
            IList<WfCfgServiceParam> list = Builder(dt);
            // No match returns null; when several rows match, the first in the cache's order_no
            // order wins.
            if (list == null || list.Count == 0)
                return null;
            return list[0];
        }

        /// <summary>
        /// Copies each row into a new object by matching column names without regard to case.
        /// Columns without a matching case are ignored, and a DBNull value is skipped, leaving the
        /// field at its default: 0 for ints and null for strings.
        /// </summary>
        private static List<WfCfgServiceParam> Builder(System.Data.DataTable dataTable)
        {
            if (dataTable == null)
                return null;
            List<WfCfgServiceParam> list = new List<WfCfgServiceParam>();
            foreach (DataRow dr in dataTable.Rows)
            {
                WfCfgServiceParam o = new WfCfgServiceParam();
                foreach (DataColumn dc in dataTable.Columns)
                {
                    if (dr[dc.ColumnName] == DBNull.Value)
                        continue;

                    switch (dc.ColumnName.ToUpper())
                    {
                        case "PARAM_TYPE":
                            // Convert.ToInt32 accepts any numeric column type but throws when the
                            // value cannot be converted; the same applies to every int column
                            // below.
                            o.ParamType = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "SERVICE_ID":
                            o.ServiceID = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "SERVICE_VERSION":
                            o.ServiceVersion = dr[dc.ColumnName].ToString();
                            break;
                        case "FIELD_NAME":
                            o.FieldName = dr[dc.ColumnName].ToString();
                            break;
                        case "LC_NAME":
                            o.LcName = dr[dc.ColumnName].ToString();
                            break;
                        case "DB_FIELD_NAME":
                            o.DbFieldName = dr[dc.ColumnName].ToString();
                            break;
                        case "DATA_TYPE":
                            o.DataType = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "MAX_LEN":
                            o.MaxLen = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "DEC_DIGITS":
                            o.DecDigits = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "IS_MANDATORY":
                            o.IsMandatory = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "IS_SET_VAL":
                            o.IsSetVal = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "ORDER_NO":
                            o.OrderNo = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "CONSTRAINT_DESC":
                            o.ConstraintDesc = dr[dc.ColumnName].ToString();
                            break;
                        case "MEANING":
                            o.Meaning = dr[dc.ColumnName].ToString();
                            break;
                        case "IS_VIEWED1":
                            o.IsViewed1 = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "IS_VIEWED2":
                            o.IsViewed2 = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "IS_VIEWED3":
                            o.IsViewed3 = Convert.ToInt32(dr[dc.ColumnName]);
                            break;
                        case "REMARK":
                            o.Remark = dr[dc.ColumnName].ToString();
                            break;
                    }
                }
                list.Add(o);
            }
            return list;
        }
        /// <summary>
        /// A fresh table is assigned before filling, so a failure part-way through cannot leave a
        /// partly filled cache in place.
        /// </summary>
        private static void SetDataTable() {
            try
            {
                table = new MDataTable();
                AdoNetHelper.Instance.Fill("select * from wf_cfg_serv_param_field order by order_no", table);
            }
            catch (Exception ex)
            {
                LogHandle.Error("从wf_cfg_serv_param_field表中获取数据时出现错误" + ex.Message, ex);
                // Setting the cache back to null, rather than keeping the empty table, lets the
                // next GetList or GetOne call try the load again.
                table = null;
            }
        }
        private int _param_type;
        private int _service_id;
        private string _service_version;
        private string _field_name;
        private string _lc_name;
        private string _db_field_name;
        private int _data_type;
        private int _max_len;
        private int _dec_digits;
        private int _is_mandatory;
        private int _is_set_val;
        private int _order_no;
        private string _constraint_desc;
        private string _meaning;
        private int _is_viewed1;
        private int _is_viewed2;
        private int _is_viewed3;
        private string _remark;


        public int ParamType
        {
            get { return _param_type; }
            set { _param_type = value; }
        }

        public int ServiceID
        {
            get { return _service_id; }
            set { _service_id = value; }
        }

        public string ServiceVersion
        {
            get { return _service_version; }
            set { _service_version = value; }
        }

        public string FieldName
        {
            get { return _field_name; }
            set { _field_name = value; }
        }

        public string LcName
        {
            get { return _lc_name; }
            set { _lc_name = value; }
        }

        public string DbFieldName
        {
            get { return _db_field_name; }
            set { _db_field_name = value; }
        }

        public int DataType
        {
            get { return _data_type; }
            set { _data_type = value; }
        }

        public int MaxLen
        {
            get { return _max_len; }
            set { _max_len = value; }
        }

        public int DecDigits
        {
            get { return _dec_digits; }
            set { _dec_digits = value; }
        }

        public int IsMandatory
        {
            get { return _is_mandatory; }
            set { _is_mandatory = value; }
        }

        public int IsSetVal
        {
            get { return _is_set_val; }
            set { _is_set_val = value; }
        }
        /// <summary>
        /// 显示列序号
        /// </summary>
        public int OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }
        /// <summary>
        /// 取值范围说明
        /// </summary>
        public string ConstraintDesc
        {
            get { return _constraint_desc; }
            set { _constraint_desc = value; }
        }
        /// <summary>
        /// 代码含义
        /// </summary>
        public string Meaning
        {
            get { return _meaning; }
            set { _meaning = value; }
        }
        /// <summary>
        /// 是否可视1
        /// </summary>
        public int IsViewed1
        {
            get { return _is_viewed1; }
            set { _is_viewed1 = value; }
        }
        /// <summary>
        /// 是否可视2
        /// </summary>
        public int IsViewed2
        {
            get { return _is_viewed2; }
            set { _is_viewed2 = value; }
        }
        /// <summary>
        /// 是否可视3
        /// </summary>
        public int IsViewed3
        {
            get { return _is_viewed3; }
            set { _is_viewed3 = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
