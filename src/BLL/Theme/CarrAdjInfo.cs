/*
 * 网优系统2.0开发 - 小区结构化数据模型类
 */

using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// Pairs one carrier id with a list of AjdModel entries, each of which holds a neighbour id and
    /// the sector that neighbour relates to.
    /// </summary>
    public class CarrAdjInfo
    {
        private string _CarrOid = "";            
        /// <summary>
        /// Starts as an empty list, so callers can Add to it straight away, but the setter can
        /// still replace it with null.
        /// </summary>
        private List<AjdModel> _AdjOid = new List<AjdModel>();   

        public string CarrOid
        {
            set { _CarrOid = value; }
            get { return _CarrOid; }
        }    

        public List<AjdModel> AdjOid
        {
            set { _AdjOid = value; }
            get { return _AdjOid; }
        }
    }

    public class AjdModel
    {
        /// <summary>
        /// Both fields start as null, unlike CarrOid in CarrAdjInfo, which defaults to an empty
        /// string.
        /// </summary>
        private string _AdjOid;
        private string _RelateSectorOid;

        public string AdjOid
        {
            set { _AdjOid = value; }
            get { return _AdjOid; }
        }

        public string RelateSectorOid
        {
            set { _RelateSectorOid = value; }
            get { return _RelateSectorOid; }
        }
    }  
}
