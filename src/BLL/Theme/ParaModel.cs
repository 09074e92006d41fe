/*
 * Holds one parameter of a scoring model: a display text, a value and a list of ColorModel bands.
 * The class is marked Serializable, and its properties pass straight through to the fields without
 * checks or copies.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Windows.Forms;
    using RNOP.UIDS.CDMA.DAL.DataQuery;
    using RNOP.UIDS.CDMA.Model.BaseData;
    using RNOP.UIDS.CustomObjects;




    /// <summary>
    /// 参数打分模型
    /// </summary>
    [Serializable]
    public class ParaModel
    {
        /// <summary>
        /// 参数展示名称
        /// </summary>
        private string _itemText;

        /// <summary>
        /// 参数值
        /// </summary>
        private string _itemValue;

        /// <summary>
        /// 具体分档(内部结构是输出的百分比及相应的分值)
        /// </summary>
        [XmlArray]
        private List<ColorModel> _ColorM = new List<ColorModel>();

        
       
	    /// <summary>
        ///参数展示名称
        /// </summary>
        public string ItemText
        {
            get
            {
                return _itemText;
            }
            set
            {
                this._itemText = value;
            }
        }

        /// <summary>
        ///参数值
        /// </summary>
        public string ItemValue
        {
            get
            {
                return _itemValue;
            }
            set
            {
                this._itemValue = value;
            }
        }

        /// <summary>
        /// 具体分档(内部结构是输出的百分比及相应的分值)
        /// </summary>
        public List<ColorModel> ColorM
        {
            get
            {
                // The live list is returned, so callers that add or remove bands change this model
                // directly.
                return _ColorM;
            }
            set
            {
                // The reference is replaced as given, and a null is stored and later returned by
                // the getter.
                this._ColorM = value;
            }
        }
    }
}
