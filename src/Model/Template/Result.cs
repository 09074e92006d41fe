/*
 * Defines the serializable template result: which fields are shown, which are custom and how rows
 * are sorted. FieldsSort pairs a sort direction with a counter id and turns that id into a display
 * name on first use. Result holds the four field lists, and two shared static tables of allowed
 * operators and statistic types.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model.Template
{
    /// <summary>
    /// 定义排序字段
    /// </summary>
    [Serializable]
    public class FieldsSort
    {
        /// <summary>
        /// 排序类型、降序和升序
        /// </summary>
        public String SortType;

        /// <summary>
        /// 排序字段 
        /// </summary>
        public String SortFieldValue;

        /// <summary>
        /// 标识名称
        /// </summary>
        private String lcName;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="sortType">　排序类型</param>
        /// <param name="sortField">　排序标识</param>
        public FieldsSort(String sortType, String sortField)
        {
            // lcName is left unset here and filled later by the first successful ToString call.
            SortType = sortType;
            SortFieldValue = sortField;
        }

        /// <summary>
        /// 根据排序类型标识转换成名称
        /// </summary>
        /// <returns> 排序类型</returns>
        public override string ToString()
        {
            // The name is looked up once and cached. A missing counter returns "-" without
            // caching, so the lookup runs again on the next call; an empty lc_name is likewise
            // looked up again.
            if (string.IsNullOrEmpty(lcName))
            {
                var drCounterDef = PlatPmCounterDef.GetDataRowById(this.SortFieldValue);
                if (drCounterDef != null)
                {
                    lcName = drCounterDef["lc_name"].ToString();
                }
                else
                {
                    return "-";
                }
            }
            return lcName;
        }
    }

    /// <summary>
    /// 模版对象
    /// </summary>
    [Serializable]
    public class Result
    {
        /// <summary>
        /// 支持的操作符
        /// </summary>
        public static BaseObject[] supportOperator = { new BaseObject(">", ">"), new BaseObject("<", "<"), new BaseObject("==", "=="), new BaseObject(">=", ">="), new BaseObject("<=", "<="), new BaseObject("<>", "<>") };

        /// <summary>
        /// 支持的统计分类
        /// </summary>
        public static BaseObject[] supportStatType = { new BaseObject("求和", "sum"), new BaseObject("求平均", "avg"), new BaseObject("最小值", "min"), new BaseObject("最大值", "max") };

        /// <summary>
        /// 定义排序字段
        /// </summary>
        public List<FieldsSort> sortsFields;

        /// <summary>
        /// 显示字段
        /// </summary>
        public List<String> displayFields;

        /// <summary>
        /// 定义自定义字段
        /// </summary>
        public List<String> elementFields;

        /// <summary>
        /// 定义表自定义显示字段
        /// </summary>
        public List<CustomField> customFieldSet;

        /// <summary>
        /// 构造方法
        /// </summary>
        public Result()
        {
            // All four lists start empty, so they are not null after construction unless a caller
            // assigns null to the public fields.
            sortsFields = new List<FieldsSort>();
            displayFields = new List<String>();
            elementFields = new List<string>();
            customFieldSet = new List<CustomField>();
        }
    }
}
