/*
 * Collects alarm records for a set of sectors and the base stations they belong to, then groups
 * them into occurrence counts per object and severity. CellAlertInfo takes the sector OIDs from
 * the ObjFilter given to the constructor, or every sector of the filter's cities when none are
 * set. It queries the sectors first and then the distinct related base stations through one
 * IAlarmInfo service, merges both tables, and reports progress through JobProgressListener along
 * the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Utils;
using RNOP.Framework;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    public class AlarmCheckQuery
    {
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // Without an assigned listener, every get asks ServiceLocator again; the result is
            // never stored in _progressListener.
            get
            {
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        #region member
        private AlysTime _alysTime;
        private ObjFilter _objFilter;
        #endregion 

        /// <summary>
        /// No setter fills the filter afterwards, so CellAlertInfo on an instance built this way
        /// returns null.
        /// </summary>
        public AlarmCheckQuery()
        {
        }

        public AlarmCheckQuery(ObjFilter objFilter,AlysTime timeStamp)
        {
            this._objFilter = objFilter;
            this._alysTime = timeStamp;
        }

        public MDataTable CellAlertInfo()
        {
            if (this._objFilter == null)
                return null;
            string[] btsOid = this._objFilter.BtsOid;
            string[] sectorOid = this._objFilter.CellOid;

            JobProgressListener.ReportWorkProgress("初始化选择网元信息", 5);
            // Explicit sector OIDs win, and the city list is read only when none are given. A
            // filter with neither yields null rather than an empty table.
            if ((sectorOid == null)||(sectorOid.Length==0))
            {
                if ((_objFilter.CityID == null) || (_objFilter.CityID.Length == 0))
                    return null;
                IList<CSector> secList = CSector.GetByCityId(_objFilter.CityID);
                sectorOid = new string[secList.Count];
                int p = 0;
                foreach (CSector cel in secList)
                {
                    sectorOid[p] = cel.OID;
                    p++;
                }
            }
            //查询扇区信息
            IAlarmInfo alarmInfor = ServiceLocator.GetInstance<IAlarmInfo>();
            // The alarm service reports through the same listener as this method.
            alarmInfor.JobProgressListener = JobProgressListener;
            JobProgressListener.ReportWorkProgress("开始查询扇区告警信息", 10);
            MDataTable secLog = alarmInfor.QueryAlarm(sectorOid, _alysTime, 1);
            //查询基站信息
            List<string> btsOidExists = new List<string>();
            // Sectors that CSector.GetById can't find are skipped. Each base station OID is added
            // once, so three sectors on one station give a single entry.
            foreach (string secoid in sectorOid)
            {
                CSector sec = CSector.GetById(secoid);
                if (sec == null)
                    continue;
                string oid = sec.RelatedBts; 
                if (btsOidExists.Contains(oid))
                    continue;
                btsOidExists.Add(oid);
            }
            JobProgressListener.ReportWorkProgress("开始查询基站告警信息", 60);
            MDataTable btsLog = alarmInfor.QueryAlarm(btsOidExists.ToArray(), _alysTime, 1);

            secLog.Merge(btsLog);

            JobProgressListener.ReportWorkProgress("进行结果整理", 90);

            // Groups the merged rows by OID, name, both severities and vendor, and counts them.
            // The count column is named countoforig_severity, which the next line looks up by that
            // exact name.
            secLog = secLog.SelectGroupByInto("", " count(orig_severity),oid,obj_cnname,orig_severity ,severity ,vendor", "", " obj_cnname,severity,oid,vendor,orig_severity");
            secLog.Columns["countoforig_severity"].Caption = "出现次数";

            JobProgressListener.ReportWorkProgress("返回查询结果数据", 100);
            return secLog;
        }
    }
}
