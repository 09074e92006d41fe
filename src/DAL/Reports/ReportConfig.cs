/*
 * Holds a report's name. GetReports creates and returns a new list on each call, and BuildConfig
 * throws ArgumentNullException for a null config, returns false if its try block throws and true
 * otherwise.
 */
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.DAL.Reports
{
     /// <summary>
     ///  reading config of report
     /// </summary>
    class ReportConfig
    {
        string reportName;

        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }

        public static IList<ReportConfig> GetReports()
        {
            IList<ReportConfig> configs = new List<ReportConfig>();

            return configs;
        }

        private static bool BuildConfig(string xmlText, ReportConfig config)
        {
            if (config == null)
                throw new ArgumentNullException("config");

            try
            {
            }
            catch (Exception)
            {
                
                return false;
            }
            return true;
        }
    }
}
