/*
 * Carries one model record as settable strings: ID, name, creator, creation date, remark, type,
 * analysis name, parent and a net flag. No setter validates its value, and the record displays
 * itself by its name.
 */
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.CDMA.Model.Template
{
    public class ModelObject
    {
        private string modlId;

        public string ModlId
        {
            get { return modlId; }
            set { modlId = value; }
        }

        private string modlName;

        public string ModlName
        {
            get { return modlName; }
            set { modlName = value; }
        }
        private string createUser;

        public string CreateUser
        {
            get { return createUser; }
            set { createUser = value; }
        }
        /// <summary>
        /// The creation date is held as text, so no date format is enforced when it is set.
        /// </summary>
        private string createDate;

        public string CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        private string remark;

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        private string modlType;

        public string ModlType
        {
            get { return modlType; }
            set { modlType = value; }
        }

        private string analysisName;

        public string AnalysisName
        {
            get { return analysisName; }
            set { analysisName = value; }
        }

        private string parent;

        public string Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        private string netflag;

        public string Netflag
        {
            get { return netflag; }
            set { netflag = value; }
        }

        /// <summary>
        /// Returning ModlName means any control that renders items through ToString shows the name,
        /// and an unset name yields null.
        /// </summary>
        public override string ToString()
        {
            return this.ModlName;
        }
    }
}
