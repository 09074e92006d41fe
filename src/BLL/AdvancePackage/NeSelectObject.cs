/*
 * Root-level node type for the network-element selection tree. Its static GetNeSelectedObject
 * overloads pass the city or cities, group type, level code and vendor on to
 * ObjectGroupSelect.GetObjectGroupSelect, which builds nodes of this type. The shared Hashtable is
 * created here whenever it is null.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using RNOP.UIDS.Share.BLL.BaseData;
using RNOP.UIDS.CDMA.Model.NeGroupData;
using RNOP.UIDS.BLL.Share.Utils;

namespace RNOP.UIDS.CDMA.BLL.AdvancePackage
{
    public class NeSelectObject : ObjectGroupSelect
    {

        static Hashtable initedObjects = new Hashtable();
        public NeSelectObject(string name, object key)
            : base(name, key)
        {
            
        }

        public void InitChildList(string theCityId)
        {
            this.CityId = theCityId;
            InitChildList();            
        }

        public static List<ObjectGroupSelect> GetNeSelectedObject(string cityId, string groupType, string pmqLevel, string vendorId)
        {
            if (initedObjects == null)
                initedObjects = new Hashtable();
            
            List<ObjectGroupSelect> list = GetObjectGroupSelect(cityId, groupType, pmqLevel, vendorId);
            
            return list;
        }

        public static List<ObjectGroupSelect> GetNeSelectedObject(string cityId, string groupType, string pmqLevel)
        {
            int key = cityId.GetHashCode() + groupType.GetHashCode() + pmqLevel.GetHashCode();

            if (initedObjects == null)
                initedObjects = new Hashtable();
                       
            // Passes an empty vendor, so FilterFormat removes any @VENDOR condition from the child
            // filters.
            List<ObjectGroupSelect> list = GetObjectGroupSelect(cityId, groupType, pmqLevel, String.Empty);

            return list;
        }

        public static List<ObjectGroupSelect> GetNeSelectedObject(List<string> cityIds, string groupType, string pmqLevel, string vendorId)
        {
            if (initedObjects == null)
                initedObjects = new Hashtable();

            List<ObjectGroupSelect> list = GetObjectGroupSelect(cityIds, groupType, pmqLevel, vendorId);
            
            return list;
        }
    }
}
