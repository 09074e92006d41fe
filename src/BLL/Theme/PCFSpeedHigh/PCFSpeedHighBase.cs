/*
 * Shared base for the PCF rate analyses. It gives subclasses a progress listener and a helper that
 * escapes values placed inside quoted SQL literals.
 */
using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh
{
    class PCFSpeedHighBase : IWorkComponent
    {
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // While no listener has been set, every read falls back to the service locator.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        protected static string EscapeSqlValue(string value)
        {
            // Each single quote is doubled, so O'Hara becomes O''Hara, and null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
   
    }
}
