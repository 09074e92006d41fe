/*
 * Holds the settings for one query as a plain mutable holder with no logic of its own. It keeps
 * two selections of integer ids grouped by string key, one for the user and one for the default.
 * It also keeps eight string-to-string maps, four flags and an AlysTime. Every setter swaps the
 * whole reference, so every holder of the same instance sees the new object.
 */
using System.Collections.Generic;

using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.AnalyseCfc
{
    public class CfcQryCfg
    {
        /// <summary>
        /// Both id-list maps start as empty dictionaries, so a reader can enumerate them before
        /// anything is assigned.
        /// </summary>
        private Dictionary<string, List<int>> _cfcUserSelectCfcId = new Dictionary<string, List<int>>();

        public Dictionary<string, List<int>> CfcUserSelectCfcId
        {
            get { return _cfcUserSelectCfcId; }
            set { _cfcUserSelectCfcId = value; }
        }

        private Dictionary<string, List<int>> _cfcDefaultSelectCfcId = new Dictionary<string, List<int>>();

        public Dictionary<string, List<int>> CfcDefaultSelectCfcId
        {
            get { return _cfcDefaultSelectCfcId; }
            set { _cfcDefaultSelectCfcId = value; }
        }

        /// <summary>
        /// The eight string maps declared here start out null and stay null until their property is
        /// set, so readers must assign them before use or check for null.
        /// </summary>
        private Dictionary<string, string> _cfcGroupId;

        private Dictionary<string, string> _cfcGroupName;

        private Dictionary<string, string> _cfcGroupDefine;

        private Dictionary<string, string> _cfcGroupFilter;

        private Dictionary<string, string> _cfcUserGroupId;

        private Dictionary<string, string> _cfcUserGroupFilter;

        private Dictionary<string, string> _cfcUserCfcId;

        private Dictionary<string, string> _cfcCfcId;

        /// <summary>
        /// IsUserSet, IsCfcGroup and IsOneX all default to true, so a new instance has them
        /// switched on until a caller clears them.
        /// </summary>
        private bool _isUserSet = true;

        public bool IsUserSet
        {
            get { return _isUserSet; }
            set { _isUserSet = value; }
        }

        private bool _isCfcGroup = true;

        public bool IsCfcGroup
        {
            get { return _isCfcGroup; }
            set { _isCfcGroup = value; }
        }

        private bool _isOneX = true;

        public bool IsOneX
        {
            get { return _isOneX; }
            set { _isOneX = value; }
        }

        /// <summary>
        /// Left null until CfcAlysTime is assigned.
        /// </summary>
        private AlysTime _alysTime;

        public AlysTime CfcAlysTime
        {
            get { return _alysTime; }
            set { _alysTime = value; }
        }

        public Dictionary<string, string> CfcGroupId
        {
            get { return _cfcGroupId; }
            set { _cfcGroupId = value; }
        }

        public Dictionary<string, string> CfcUserGroupId
        {
            get { return _cfcUserGroupId; }
            set { _cfcUserGroupId = value; }
        }

        public Dictionary<string, string> CfcUserCfcId
        {
            get { return _cfcUserCfcId; }
            set { _cfcUserCfcId = value; }
        }

        public Dictionary<string, string> CfcCfcId
        {
            get { return _cfcCfcId; }
            set { _cfcCfcId = value; }
        }

        public Dictionary<string, string> CfcGroupName
        {
            get { return _cfcGroupName; }
            set { _cfcGroupName = value; }
        }

        public Dictionary<string, string> CfcGroupDefine
        {
            get { return _cfcGroupDefine; }
            set { _cfcGroupDefine = value; }
        }

        public Dictionary<string, string> CfcGroupFilter
        {
            get { return _cfcGroupFilter; }
            set { _cfcGroupFilter = value; }
        }

        public Dictionary<string, string> CfcUserGroupFilter
        {
            get { return _cfcUserGroupFilter; }
            set { _cfcUserGroupFilter = value; }
        }

        /// <summary>
        /// Unlike the flags above, this one defaults to false.
        /// </summary>
        private bool _isNeCount = false;

        public bool IsNeCount
        {
            get { return _isNeCount; }
            set { _isNeCount = value; }
        }
    }
}
