/*
 * Fetches the LAC, PN and mobile country signalling point consistency-check table for the given
 * city IDs. It passes the array unchanged to a data-access object and returns its table as is.
 */
using System.Data;

using RNOP.UIDS.Share.BaseTheme;
using RNOP.UIDS.Share.BLL;
using RNOP.UIDS.Share.BasePreset;
using RNOP.UIDS.Share.BLL.QueryCondition;
using RNOP.UIDS.CDMA.BLL.Theme.AnalysisSpecialCell;
using RNOP.UIDS.CDMA.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.DAL.Theme.AnalysisSpecialCell;

namespace RNOP.UIDS.CDMA.BLL.Theme.AnalysisSpecialCell
{
    /// <summary>
    /// 该类用于检查LAC、 PN和移动国家信令点编码的一致性
    /// </summary>
    public class RelationCodeCheck: IRelationCodeCheck
    {
        private IJobProgressListener _progressListener;
        //获得任务进度监听器
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // When no listener has been assigned, each read returns a new console listener
                // that is not stored, so two reads give two different instances.
                if (_progressListener == null)
                {
                    return new JobProgressListenerToConsole();
                }
                return _progressListener;
            }
            set
            {
                _progressListener = value;
            }
        }

        [JobDescription("一致性检查")]
        public DataTable GetCodeCheckData(int[] cityIDArr)
        {
                // A new data-access object is created on each call, so no state is kept between
                // checks.
                RelationCodeCheckDao relationCodeCheck = new RelationCodeCheckDao();
                DataTable dataTableToShow = relationCodeCheck.GetCodeCheckData(cityIDArr);
                return dataTableToShow;      
        }
    }
}
