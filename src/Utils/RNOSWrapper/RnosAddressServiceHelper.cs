/*
 * Finds the URL of the QuerySqlService for a city and data type by calling the address service,
 * whose own URL is decrypted from an app setting. Found URLs are cached per instance by city and
 * data type, so the address service is asked only until a pair succeeds. Progress messages go to a
 * job listener that is resolved on first use.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.Utils.Security;
using RNOP.Stubs.Rnos;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Configuration;

namespace RNOP.UIDS.CDMA.Utils.RNOSWrapper
{
    /// <summary>
    /// 通过Rnos服务地址调用通用SQL 查询服务
    /// </summary>
    internal class RnosAddressServiceHelper : IWorkComponent
    {
        /// <summary>
        /// Keyed by the city id text followed by the data type name, and holds only successful
        /// lookups.
        /// </summary>
        private Dictionary<string, string> m_querySqlServiceUrlCache = new Dictionary<string, string>();

        /// <summary>
        /// Any failure to resolve the cryptography service or to decrypt is swallowed and yields an
        /// empty string.
        /// </summary>
        private string GetAddressServiceUrl()
        {
            string addrSvrUrl = string.Empty;
            string encryptedUrl = ConfigurationManager.AppSettings["RNOS_AddressServiceUrl"];
            try
            {
                ICryptography cryptography = ServiceLocator.GetInstance<ICryptography>();
                addrSvrUrl = cryptography.DecryptSymmetric(encryptedUrl);
            }
            catch
            {
            }
            return addrSvrUrl;
        }
        public static string GetDefaultDbName()
        {
            return "IEE/rnopdb";
        }
        /// <summary>
        /// 得到真实的服务URL
        /// </summary>
        /// <param name="cityId">城市Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns>真正服务使用的Url字符串</returns>
        public string GetRealServiceUrl(int cityId, RnosDataType dataType)
        {
            // Key example: city 21 with a data type named X gives "21X".
            string key = cityId.ToString() + dataType.ToString();
            if (m_querySqlServiceUrlCache.ContainsKey(key))
            {
                return m_querySqlServiceUrlCache[key];
            }
            else
            {
                string addressServiceUrl = GetAddressServiceUrl();
                JobProgressListener.ReportWorkProgress("正在寻址RNOS服务...");
                AddressService addrSvr = new AddressService();
                addrSvr.Url = addressServiceUrl;
                // The city and data type are sent as two named parameters in parallel name and
                // value arrays.
                string svrUrl = addrSvr.getServiceUrl(
                    "QuerySqlService", 
                    new InputParams { paraName = new string[] { "city_id", "data_type" }, 
                        paraValue = new string[] { cityId.ToString(), dataType.ToString() } });

                JobProgressListener.ReportWorkProgress("RNOS服务寻址完成.");
                // An empty answer throws and is not cached, so the next call asks the address
                // service again.
                if (string.IsNullOrEmpty(svrUrl))
                {
                    throw new Exception("寻址失败，未能找到有效的通用sql查询服务地址.");
                }
                else
                {
                    m_querySqlServiceUrlCache.Add(key, svrUrl);
                    return svrUrl;
                }
            }
        }

        #region IWorkComponent 成员

        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get
            {
                // The located listener is stored, so the service locator is asked only once unless
                // a listener has been set.
                return _progressListener ?? (_progressListener = ServiceLocator.GetInstance<IJobProgressListener>());
            }
            set
            {
                _progressListener = value;
            }
        }

        #endregion
    }
}
