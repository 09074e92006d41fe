/*
 * Holds the settings of an analysis run (time, object filter, carrier frequency and data
 * timestamp) as entries of the base Conditions dictionary. Typed properties read and write these
 * entries by fixed keys. Clone copies the entries into a new dictionary and wraps that dictionary
 * in a new context through the protected constructor.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    public class AnalysisContext : AbstractContext
    {
        #region 属性名 - AnalysisTime/ObjectFilter
        /// <summary>
        /// 干扰分析的时间对象的键值。
        /// </summary>
        private const string AnalysisTimeProperty = "AnalysisTime";

        /// <summary>
        /// 干扰分析的对象定义的键值。
        /// </summary>
        private const string ObjectFilterProperty = "ObjectFilter";
        /// <summary>
        /// 频点的键值。
        /// </summary>
        private const string CarrFreqProperty = "CarrFreq";
        /// <summary>
        /// 数据时间戳
        /// </summary>
        private const string DataTimeStampProperty = "DataDate";
        #endregion

        /// <summary>
        /// 干扰分析的全部属性名。
        /// </summary>
        private string[] _propertyNames = new string[] 
        { AnalysisTimeProperty, ObjectFilterProperty,CarrFreqProperty, DataTimeStampProperty };

        /// <summary>
        /// 初始化<c>AnalysisContext</c>类的新实例。
        /// </summary>
        public AnalysisContext()
        {
            // Seeds every key with null, so each of the four entries exists in Conditions before
            // any property is set; the protected constructor skips this and takes the given
            // dictionary as it is.
            foreach (string name in _propertyNames)
            {
                base.Conditions[name] = null;
            }
        }

        /// <summary>
        /// 以指定的字典对象初始化<c>AnalysisContext</c>类的新实例。
        /// </summary>
        /// <param name="conditions">包含干扰分析有关属性的字典对象。</param>
        protected AnalysisContext(IDictionary<string, object> conditions)
            : base(conditions)
        {
        }

        /// <summary>
        /// 获取或设置用于干扰分析的时间对象。
        /// </summary>
        public AlysTime AnalysisTime
        {
            // Reads through 'as', so a missing value or one of another type comes back as null
            // instead of throwing.
            get { return Conditions[AnalysisTimeProperty] as AlysTime; }
            set { Conditions[AnalysisTimeProperty] = value; }
        }

        /// <summary>
        /// 获取或设置用于干扰分析的条件定义。
        /// </summary>
        public ObjFilter ObjectFilter
        {
            get { return Conditions[ObjectFilterProperty] as ObjFilter; }
            set { Conditions[ObjectFilterProperty] = value; }
        }

        /// <summary>
        /// 频点
        /// </summary>
        public int? CarrFreq
        {
            // A stored boxed int unboxes to its value; anything else, including null, gives a null
            // int?.
            get { return Conditions[CarrFreqProperty] as int?; }
            set { Conditions[CarrFreqProperty] = value; }
        }
        /// <summary>
        /// 数据时间戳
        /// </summary>
        public DateTime? DataTimeStamp
        {
            get { return Conditions[DataTimeStampProperty] as DateTime?; }
            set { Conditions[DataTimeStampProperty] = value; }
        }

        #region IContext 成员
        /// <summary>
        /// 获取此上下文对象的副本。
        /// </summary>
        /// <returns>一个新的上下文对象实例，其初始值与此实例相同。</returns>
        /// <remarks>
        /// 如果此上下文对象包含实现了ICloneable接口的属性，则调用那些属性的Clone方法返回一个克隆值。
        /// </remarks>
        public virtual object Clone()
        {
            // Values that implement ICloneable are cloned and the rest are copied as references,
            // so a non-cloneable object stays shared between the original and the copy.
            Dictionary<string, object> newConditions = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> kv in Conditions)
            {
                if (kv.Value is ICloneable)
                {
                    ICloneable c = kv.Value as ICloneable;
                    newConditions.Add(kv.Key, c.Clone());
                }
                else
                {
                    newConditions.Add(kv.Key, kv.Value);
                }
            }

            // The copy is always an AnalysisContext, even when Clone is called on a derived type
            // that does not override it.
            AnalysisContext newContext = new AnalysisContext(newConditions);
            return newContext;
        }
        #endregion
    }
}
