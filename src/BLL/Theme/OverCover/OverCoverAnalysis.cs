/*
 * For each cell in a filter, computes the share of its access records whose initial distance is at
 * or beyond an over-coverage threshold. The result maps the cell name plus a fixed suffix to that
 * ratio, rounded to two decimals. Records come from the ISpecialties service, queried once per
 * vendor of the filter's first city, and progress messages go to a job listener.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.Framework;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.OverCover
{
    class OverCoverAnalysis: Ralvitor.RNOP.Common.Jobs.IWorkComponent
    {
        private Ralvitor.RNOP.Common.Jobs.IJobProgressListener _progressListener;
        public Ralvitor.RNOP.Common.Jobs.IJobProgressListener JobProgressListener
        {
            get
            {
                // Falls back to the listener registered in the ServiceLocator when none was
                // assigned.
                return _progressListener ?? Framework.ServiceLocator.GetInstance<Ralvitor.RNOP.Common.Jobs.IJobProgressListener>();
            }
            set { _progressListener = value; }
        }

        public Dictionary<string, double> DoAnalysis(ObjFilter filter, int? carrfreq, RNOP.UIDS.CustomObjects.AlysTime time, float OverCoverThreshold)
        {
            Dictionary<string, double> tags = new Dictionary<string, double>(filter.CellOid.Length);
            double val = 0;

            MDataTable allsector = null;
            MDataTable sectorsInDis = null;

            // Only the first city id in the filter is used to pick vendors.
            int cityid = (Int32)filter.CityID[0];
            IList<CityVendor> cityvendorlist = CityVendor.GetCityVendorList(cityid);
            
            foreach (string oid in filter.CellOid)
            {
                // Reset for each cell, so a cell with no rows from any vendor is skipped at the
                // null check below.
                sectorsInDis = null;
                foreach (CityVendor v in cityvendorlist)
                {
                    JobProgressListener.ReportWorkProgress("正在计算小区接入用户总数");
                    ISpecialties spec = ServiceLocator.GetInstance<ISpecialties>();
                    allsector = spec.SectorConnDistance5(oid, carrfreq, time, 360, ServiceTypes.OneX);
                    
                    JobProgressListener.ReportWorkProgress("正在计算过覆盖严重程度");
                    if (allsector == null || allsector.Rows.Count == 0)
                        continue;
                    // The threshold is scaled by 1000 before filtering; for example, 1.5 keeps
                    // rows with initdis >= 1500.
                    sectorsInDis = allsector.Filter(" initdis >=" + (OverCoverThreshold * 1000));
                    if (allsector.Rows.Count > 0)
                    {
                        allsector.Merge(allsector);
                        sectorsInDis.Merge(sectorsInDis);

                    }
                }
                if (sectorsInDis == null)
                    continue;
                if (sectorsInDis.Rows.Count > 0)
                {
                     // Counts are converted to float so the division is not integer division; for
                     // example, 30 far rows out of 120 gives 0.25.
                     val = float.Parse((sectorsInDis.Rows.Count).ToString()) / float.Parse((allsector.Rows.Count).ToString());
                     string cellname = string.Empty;
                     CSector sector = CSector.GetById(oid);
                     if (sector == null)
                         continue;
                     cellname = sector.LcName;
                     // Keyed by cell name, so two cells with the same LcName share one entry and
                     // the later one wins.
                     tags[cellname + "过覆盖严重程度"] = Math.Round(val, 2);//小数点后两位
                }
            }

            return tags;
        }
    }
}
