/*
 * Maps result-template rows from ChildTemplate into ResultObject instances and sends save and
 * delete requests back through ChildTemplate. GetResultObjects and GetResultObject both fetch a
 * DataTable and hand rows to GetIResultObject. That helper copies the plain columns and decodes
 * three packed text columns into the object's Result: display and element field lists, sort pairs,
 * and custom field definitions. Save passes the whole object, while DeleteMe passes only its
 * ModlId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using RNOP.UIDS.CDMA.DAL.Template;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Template
{

    [ServiceImplementation]
    public class ResultObject : RNOP.UIDS.CDMA.Model.Template.ModelObject, IResultObject
    {
        #region Construtors
        private Result fieldsResult;

        /// <summary>
        /// A fresh Result is assigned so that even a template built without a data row has a
        /// non-null fields result to fill.
        /// </summary>
        public ResultObject()
        {
            this.CurrentFieldsResult = new RNOP.UIDS.CDMA.Model.Template.Result();
        }
        #endregion

        #region Properties
        public RNOP.UIDS.CDMA.Model.Template.Result CurrentFieldsResult
        {
            get
            {
                return this.fieldsResult;
            }
            set
            {
                this.fieldsResult = value;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// The analysis type's ObjectKey is converted to a string for the lookup. A null table
        /// yields an empty list; otherwise there is one object per row, in table order.
        /// </summary>
        public List<IResultObject> GetResultObjects(RNOP.UIDS.Model.BaseObject analysisType)
        {
            DataTable dtRet = ChildTemplate.GetResultTemplataInfo(analysisType.ObjectKey.ToString());

            List<IResultObject> objs = new List<IResultObject>();

            if (dtRet != null)
            {
                IResultObject resultObj;
                foreach (DataRow dr in dtRet.Rows)
                {
                    resultObj = GetIResultObject(dr);

                    objs.Add(resultObj);
                }
            }

            return objs;
        }

        public IResultObject GetResultObject(string id)
        {
            // The "-1" id returns a blank template without querying. Any other id converts only
            // the first row, and null comes back when the table is null or has no rows.
            if (id == "-1")//查询最近一个查询结果的XML Template
                return new ResultObject();
            DataTable dtRet = ChildTemplate.GetResultTemplataInfoByModlID(id);
            if (dtRet != null)
            {
                IResultObject resultObj;
                foreach (DataRow dr in dtRet.Rows)
                {
                    resultObj = GetIResultObject(dr);
                    return resultObj;
                }
            }
            return null;
        }

        public bool Save()
        {
            return ChildTemplate.SaveResultMdl(this);
        }

        public bool DeleteMe()
        {
            return ChildTemplate.DeleteResultMdl(this.ModlId);
        }

        #endregion

        #region Helper

        /// <summary>
        /// With a null row, the constructor defaults are returned unchanged.
        /// </summary>
        private static IResultObject GetIResultObject(DataRow dr)
        {
            IResultObject resultObj = new ResultObject();

            if (dr != null)
            {
                resultObj.AnalysisName = dr["analysisname"].ToString();
                resultObj.CreateDate = dr["create_date"].ToString();
                resultObj.CreateUser = dr["create_user"].ToString();
                resultObj.ModlType = dr["modl_type"].ToString();
                resultObj.ModlId = dr["result_modl_id"].ToString();
                resultObj.ModlName = dr["result_modl_name"].ToString();
                resultObj.Netflag = dr["netflag"].ToString();
                resultObj.Parent = dr["parent"].ToString();
                resultObj.Remark = dr["remark"].ToString();

                resultObj.CurrentFieldsResult = new RNOP.UIDS.CDMA.Model.Template.Result();
                string displayFieldsAndElementFields = dr["display_fields"].ToString();
                // The display column is split on "$F$" with empty parts kept. The text before the
                // first marker is the comma list of display fields and the text after it is the
                // element fields. For example, "a,b$F$c" gives display fields from "a,b" and
                // element fields from "c"; any third part is ignored.
                string[] splitedFields = displayFieldsAndElementFields.Split(new string[] { "$F$" }, StringSplitOptions.None);
                if (splitedFields.Length > 0)
                    resultObj.CurrentFieldsResult.displayFields = BasicOperatorHelper.SplitedStringToArray(splitedFields[0], ",");
                if (splitedFields.Length > 1)
                    resultObj.CurrentFieldsResult.elementFields = BasicOperatorHelper.SplitedStringToArray(splitedFields[1], ",");
                

                string sortsFieldsInfo = dr["sorts_fields"].ToString();

                // Sort entries are separated by "$F$" and written as two parts joined by '^'. The
                // parts go to FieldsSort in reverse order, so "x^y" becomes FieldsSort("y", "x").
                // Entries with no '^' or with more than one are dropped.
                string[] sortsFields = sortsFieldsInfo.Split(new string[] { "$F$" }, StringSplitOptions.RemoveEmptyEntries);

                resultObj.CurrentFieldsResult.sortsFields = new List<FieldsSort>();

                string[] keyValue;
                foreach (string keyValueString in sortsFields)
                {
                    if (keyValueString.Trim() != "")
                    {
                        keyValue = keyValueString.Split('^');
                        if (keyValue.Length == 2)
                            resultObj.CurrentFieldsResult.sortsFields.Add(new FieldsSort(keyValue[1], keyValue[0]));
                    }
                }



                string customFieldsInfo = dr["custom_fields"].ToString();

                // Each "$F$" entry is one custom field whose attributes are separated by "#F#" and
                // written as key^value. For example, "field^x#F#statType^sum" sets field to "x"
                // and statType to "sum"; unknown keys are ignored.
                string[] customFields = customFieldsInfo.Split(new string[] { "$F$" }, StringSplitOptions.RemoveEmptyEntries);

                resultObj.CurrentFieldsResult.customFieldSet = new List<RNOP.UIDS.CDMA.Model.Template.CustomField>();

                string[] keyValuesString;

                foreach (string keyValuesStrings in customFields)
                {
                    if (!string.IsNullOrEmpty(keyValuesStrings.Trim()))
                    {
                        keyValuesString = keyValuesStrings.Split(new string[] { "#F#" }, StringSplitOptions.RemoveEmptyEntries);
                        CustomField custFld = new CustomField();

                        foreach (string keyVal in keyValuesString)
                        {
                            // A recognised key must be followed by '^' and a value, because
                            // keyValue[1] is read without a length check.
                            keyValue = keyVal.Split('^');

                            switch (keyValue[0])
                            {
                                case "field": custFld.field = keyValue[1]; break;
                                // The colour is stored as a signed ARGB integer. A non-numeric
                                // value makes int.Parse throw, which aborts the whole row.
                                case "displayColor": custFld.displayColor = Color.FromArgb(int.Parse(keyValue[1])); break;
                                case "statType": custFld.statType = keyValue[1]; break;
                                case "operatorType": custFld.operatorType = keyValue[1]; break;
                                case "operatorValue": custFld.operatorValue = keyValue[1]; break;
                            }
                        }

                        resultObj.CurrentFieldsResult.customFieldSet.Add(custFld);
                    }

                }
            }

            return resultObj;
        }
        #endregion
    }
}
