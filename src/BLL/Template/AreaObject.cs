/*
 * Maps stored area templates to AreaObject instances and passes save and delete requests for one
 * template to ChildTemplate. Each query returns a DataTable. The private GetAreaObject(DataRow)
 * turns every row into a fresh AreaObject, including a new Region built from the row's
 * comma-separated list columns. The public lookups differ only in how rows are selected and in how
 * many are returned.
 */
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CustomObjects.Persistence;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.DAL.Template;
using RNOP.Framework.Attributes;
namespace RNOP.UIDS.CDMA.BLL.Template
{
    [ServiceImplementation]
    public class AreaObject : ModelObject, IAreaObject
    {
        /// <summary>
        /// Set to a new Region in the constructor, so it is not null unless a caller assigns null
        /// through CurrentRegion.
        /// </summary>
        private Region currentRegion;

        public AreaObject()
        {
            currentRegion = new Region();
        }

        public Region CurrentRegion
        {
            get
            {
                return currentRegion;
            }
            set
            {
                currentRegion = value;
            }
        }

        /// <summary>
        /// The table is queried by the analysis type's ObjectKey as a string. A null table gives an
        /// empty list, not null, and the list keeps the table's row order.
        /// </summary>
        public List<IAreaObject> GetAreaObjects(BaseObject analysisType)
        {
            DataTable dt = ChildTemplate.GetAreaTemplataInfo(analysisType.ObjectKey.ToString());
            List<IAreaObject> areaObjects = new List<IAreaObject>();
            if (dt != null)
            {
                IAreaObject modelObj;
                foreach (DataRow dr in dt.Rows)
                {
                    modelObj = GetAreaObject(dr);
                    areaObjects.Add(modelObj);
                }
            }
            return areaObjects;
        }

        public IAreaObject GetAreaObject(string id)
        {
            // "-1" needs no query and yields a blank template with an empty Region.
            if (id == "-1")
                return new AreaObject();
            else
            {
                DataTable dt = ChildTemplate.GetAreaTemplataInfoByModlID(id);
                if (dt != null)
                {
                    IAreaObject modelObj;
                    // The loop returns on its first pass, so only the first matching row is used.
                    // A null or empty table falls through to return null.
                    foreach (DataRow dr in dt.Rows)
                    {
                        modelObj = GetAreaObject(dr);
                        return modelObj;
                    }
                }
                return null;
            }
        }

        public bool Save()
        {
            return ChildTemplate.SaveAreaMdl(this);
        }

        public bool DeleteMe()
        {
            return ChildTemplate.DeleteAreaMdl(this.ModlId);

        }

        /// <summary>
        /// A null row still yields a blank AreaObject rather than null. Every column read here must
        /// exist in the table, or the indexer throws.
        /// </summary>
        private static IAreaObject GetAreaObject(DataRow dr)
        {
            IAreaObject areaObj = new AreaObject();
            if (dr != null)
            {
                areaObj.AnalysisName = dr["analysisname"].ToString();
                areaObj.CreateDate = dr["create_date"].ToString();
                areaObj.CreateUser = dr["create_user"].ToString();
                areaObj.ModlType = dr["modl_type"].ToString();
                areaObj.ModlId = dr["nearea_modl_id"].ToString();
                areaObj.ModlName = dr["nearea_modl_name"].ToString();
                areaObj.Netflag = dr["netflag"].ToString();
                areaObj.Parent = dr["parent"].ToString();
                areaObj.Remark = dr["remark"].ToString();

                // A new Region replaces the one from the constructor, so nothing is shared between
                // objects built from different rows.
                areaObj.CurrentRegion = new Region();
                // Each list column is split on ",", so a value such as "a,b,c" becomes three
                // entries. current_level is copied as one unsplit string.
                areaObj.CurrentRegion.districtList = BasicOperatorHelper.SplitedStringToArray(dr["district_list"].ToString(), ",");
                areaObj.CurrentRegion.cities = BasicOperatorHelper.SplitedStringToArray(dr["cities"].ToString(), ",");
                areaObj.CurrentRegion.netElements = BasicOperatorHelper.SplitedStringToArray(dr["elements"].ToString(), ",");
                areaObj.CurrentRegion.currentLevel = dr["current_level"].ToString();
                areaObj.CurrentRegion.vendors = BasicOperatorHelper.SplitedStringToArray(dr["vendors"].ToString(), ",");
            }
            return areaObj;
        }
    }
}
