/*
 * Abstract base for resource analyses that run as work components. Subclasses produce their result
 * tables in DoResourceAlys, can start from the vendor-specific empty table that CreateRstMDt
 * builds, and report progress through JobProgressListener.
 */
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ResourceAlys;
using RNOP.Framework;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.Theme.ResourceAlys
{
    public abstract class ResourceAlysBase : IWorkComponent
    {
        private IJobProgressListener _progressListener;

        public IJobProgressListener JobProgressListener {
            get {
                // When no listener has been set, each read asks ServiceLocator for one, so an
                // assigned listener takes precedence over the registered one.
                return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>();
            }
            set
            {
                _progressListener = value;
            }
        }

        protected ResourceAlysBase(ObjFilter objFilter, AlysTime timeStamp, int vendorId, ResourceConfig config)
        {
         
        }
        protected ResourceAlysBase() 
        { }
        /// <summary>
        /// Both layouts start with SectorOID and SectorName and end with an untyped percent column.
        /// Vendor 1 adds numPrimary and num1X through num32X; vendor 2 adds numPrimary and num2X
        /// through num16X, without num1X or num32X. Any other vendor id yields a table with no
        /// columns.
        /// </summary>
        protected MDataTable CreateRstMDt(int vendorId)
        {
            MDataTable rstMDt = new MDataTable();
            switch (vendorId)
            {
                case 1:
                    rstMDt.Columns.Add("SectorOID");
                    rstMDt.Columns.Add("SectorName");
                    rstMDt.Columns.Add("numPrimary", typeof(double));
                    rstMDt.Columns.Add("num1X", typeof(double));
                    rstMDt.Columns.Add("num2X", typeof(double));
                    rstMDt.Columns.Add("num4X", typeof(double));
                    rstMDt.Columns.Add("num8X", typeof(double));
                    rstMDt.Columns.Add("num16X", typeof(double));
                    rstMDt.Columns.Add("num32X", typeof(double));
                    rstMDt.Columns.Add("percent");
                    break;
                case 2:
                    rstMDt.Columns.Add("SectorOID");
                    rstMDt.Columns.Add("SectorName");
                    rstMDt.Columns.Add("numPrimary", typeof(double));
                    rstMDt.Columns.Add("num2X", typeof(double));
                    rstMDt.Columns.Add("num4X", typeof(double));
                    rstMDt.Columns.Add("num8X", typeof(double));
                    rstMDt.Columns.Add("num16X", typeof(double));
                    rstMDt.Columns.Add("percent");
                    break;
            }
            return rstMDt;
        }

        public abstract MDataTable[] DoResourceAlys();
    }
}
