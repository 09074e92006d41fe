using log4net;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.Log;
using RNOP.UIDS.CDMA.DAL.UserAlys;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.Analysis;
using RNOP.UIDS.UITools;


namespace RNOP.UIDS.BLL.CDMA.Reports
{
    internal abstract class AlysItem : IAlysItem
    {

        private ILog logger = Logger.GetLogger(typeof(AlysItem));



        #region IAlysItem 成员

        public abstract AlysResult GetResult();
        #endregion
    }
}
