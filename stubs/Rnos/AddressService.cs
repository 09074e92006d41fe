// Stand-in for the RNOS address service, a web service of the RNOS servers that names the server of a service
// (QuerySqlService, the general SQL query service) for a city and a data type. There is no RNOS server here:
// the address it gives names this program's own database, on which the caller (RnosDataBase) runs the query.
// (The proxy's own namespace, RNOS.AddressService, would clash with the alias RNOS of OverCountProvider_RNOS.)
namespace RNOP.Stubs.Rnos
{
    /// <summary>RNOS寻址服务</summary>
    public class AddressService
    {
        /// <summary>寻址服务自身的地址</summary>
        public string Url { get; set; }

        /// <summary>按参数（如city_id、data_type）取得服务的地址</summary>
        public string getServiceUrl(string serviceName, InputParams inputParams)
        {
            string url = "local:" + serviceName;
            for (int i = 0; i < inputParams.paraName.Length; i++)
                url += (i == 0 ? "?" : "&") + inputParams.paraName[i] + "=" + inputParams.paraValue[i];
            return url;
        }
    }

    /// <summary>寻址参数：名称和值一一对应</summary>
    public class InputParams
    {
        public string[] paraName;

        public string[] paraValue;
    }
}
