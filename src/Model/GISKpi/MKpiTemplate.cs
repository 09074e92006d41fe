/*
 * A KPI theme template record with an ID, name, integer colour value, owning user ID and an
 * integer system flag. Plain get/set properties over private fields, with no validation.
 */
namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    /// <summary>
    /// KPI专题模板对象
    /// </summary>
    public class MKpiTemplate
    {
        #region private field
        private int templateID;
        private string templateName;
        private int colorValue;
        private string userID;
        /// <summary>
        /// Held as an int rather than a bool; nothing here limits which values it may take.
        /// </summary>
        private int isSystem;
        #endregion

        #region property
        public int TemplateID
        {
            get { return templateID; }
            set { templateID = value; }
        }

        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }

        public int ColorValue
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public int IsSystem
        {
            get { return isSystem; }
            set { isSystem = value; }
        }
        #endregion

        #region construction
        /// <summary>
        /// Leaves every field at its default: 0 for the ints and null for the strings.
        /// </summary>
        public MKpiTemplate()
        {
        }
        #endregion
    }

}
