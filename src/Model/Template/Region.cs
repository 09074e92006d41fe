/*
 * Plain container for lists of districts, cities, network elements and vendors, each created empty
 * by the constructor; currentLevel starts as null.
 */
using System.Collections.Generic;
namespace RNOP.UIDS.CDMA.Model.Template
{
    public class Region
    {
        public List<string> districtList;//区或地市
        public List<string> cities;//市
        public List<string> netElements;//区网元
        public string currentLevel;//当前网络层
        public List<string> vendors;
        public Region()
        {
            districtList = new List<string>();
            cities = new List<string>();
            vendors = new List<string>();
            netElements = new List<string>();
        }
    }
}
