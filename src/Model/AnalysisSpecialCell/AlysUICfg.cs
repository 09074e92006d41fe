/*
 * Holds two boolean settings that callers read and write through plain properties; nothing in this
 * class acts on either flag itself.
 */
namespace RNOP.UIDS.CDMA.Model.AnalysisSpecialCell
{
    public class AlysUICfg
    {
        #region 私有变量
        private bool _userLevel = false;
        /// <summary>
        /// Starts as true, unlike _userLevel, so a new instance asks for data initialization unless
        /// a caller turns it off.
        /// </summary>
        private bool _initData = true;
        #endregion

        #region 属性
        /// <summary>
        /// 表示按群前台UI级别是否可配置，如果不可配置，用户只能以默认的方案进行操作，如果可配置则用户可以通过配置参数选择决定结果集中显示的字段。
        /// </summary>
        public bool UserLevel
        {
            get { return _userLevel; }
            set { _userLevel = value; }
        }

        /// <summary>
        /// 表示是否从數據库初始化原始数据集，如果否，则直接使用界面上预的结果进行操作。
        /// </summary>
        public bool InitData
        {
            get { return _initData; }
            set { _initData = value; }
        }


        #endregion
    }
}
