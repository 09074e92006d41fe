/*
 * Holds the settings of one analysis template as plain get/set properties, with no logic or
 * validation. It records flags for which area, network and vendor fields the template includes,
 * and the tables used for performance statistics, element configuration and counting. It also
 * keeps the element constraint and default field strings, the net flag and the level. ToString
 * returns ModleType, so a control that displays the object through ToString shows the template
 * type, or nothing while that is unset.
 */
using RNOP.UIDS.Model.Share.BaseData ;
namespace RNOP.UIDS.CDMA.Model.Template
{
    public class AnalysisModle
    {
        // 模板是否包含地区字段
        private bool isAdmarea;
        // 模板是否包含地市字段
        private bool isGeoarea;
        /// <summary>
        /// isNettype and isNetype are separate fields behind separate properties; setting one never
        /// changes the other.
        /// </summary>
        private bool isNettype;
        private bool isNetype;
        // 模板是否包含片区
        private bool isPianqu;
        private bool isSum;
        private bool isTreetype;
        //模板是否包含厂家
        private bool isVendor;
        private string modleCountTable;
        //统计性能对应的表
        private string pmTablename;
        //要素配置对应的表
        private string elementTablename;
        //要素配置约束条件
        private string elementPmConstraints;
        //对象要素中内存的字段
        private string defaultElementFields;
        private string modleType;
        private AreaField neareaFieldlist;
        private string netFlag;
        //级别
        private string levelId;

        /// <summary>
        /// 获取或设置 模板是否包含地区字段
        /// </summary>
        public bool IsAdmarea
        {
            get { return isAdmarea; }
            set { isAdmarea = value; }
        }

        /// <summary>
        /// 获取或设置 模板是否包含地市字段
        /// </summary>
        public bool IsGeoarea
        {
            get { return isGeoarea; }
            set { isGeoarea = value; }
        }

        public bool IsNettype
        {
            get { return isNettype; }
            set { isNettype = value; }
        }

        public bool IsNetype
        {
            get { return isNetype; }
            set { isNetype = value; }
        }

        /// <summary>
        /// 获取或设置 模板是否包含片区
        /// </summary>
        public bool IsPianqu
        {
            get { return isPianqu; }
            set { isPianqu = value; }
        }

        public bool IsSum
        {
            get { return isSum; }
            set { isSum = value; }
        }

        public bool IsTreetype
        {
            get { return isTreetype; }
            set { isTreetype = value; }
        }

        /// <summary>
        /// 获取或设置 模板是否包含厂家
        /// </summary>
        public bool IsVendor
        {
            get { return isVendor; }
            set { isVendor = value; }
        }
        /// <summary>
        /// ModleCountTable and ModleType keep the Modle spelling of the class name, so any rename
        /// must include every caller.
        /// </summary>
        public string ModleCountTable
        {
            get { return modleCountTable; }
            set { modleCountTable = value; }
        }
        public string ModleType
        {
            get { return modleType; }
            set { modleType = value; }
        }

        public AreaField NeareaFieldlist
        {
            get { return neareaFieldlist; }
            set { neareaFieldlist = value; }
        }
        public string NetFlag
        {
            get { return netFlag; }
            set { netFlag = value; }
        }

        /// <summary>
        /// 统计性能对应的表
        /// </summary>
        public string PMTablename
        {
            get { return pmTablename; }
            set { pmTablename = value; }
        }
        /// <summary>
        /// 要素配置对应的表
        /// </summary>
        public string ElementTtablename
        {
            get { return elementTablename; }
            set { elementTablename = value; }
        }
        /// <summary>
        /// 要素配置约束条件
        /// </summary>
        public string ElementPmConstraints
        {
            get { return elementPmConstraints; }
            set { elementPmConstraints = value; }
        }
        /// <summary>
        /// 对象要素中内存的字段
        /// </summary>
        public string DefaultElementFields
        {
            get { return defaultElementFields; }
            set { defaultElementFields = value; }
        }
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }
        /// <summary>
        /// Returns null until ModleType has been set.
        /// </summary>
        public override string ToString()
        {
            return ModleType;
        }
           
    }
}
