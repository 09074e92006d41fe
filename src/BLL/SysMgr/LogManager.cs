/*
 * Registers the shared log manager behaviour as a service and adds a static factory returning new
 * instances.
 */
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.Utils.Logging;

namespace RNOP.UIDS.CDMA.BLL.SysMgr
{
    [ServiceImplementation]
    public class LogManager : RNOP.UIDS.BLL.Share.SysMgr.LogManagerShare, ILogManager
    {
        public static ILogManager Create()
        {
            return new LogManager();
        }
    }
}
