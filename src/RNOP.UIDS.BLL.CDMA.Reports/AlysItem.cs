/*
 * Abstract base for analysis items; it implements IAlysItem by leaving GetResult to subclasses and
 * holds a private logger.
 */
using log4net;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.Utils.Logger;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.BLL;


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
