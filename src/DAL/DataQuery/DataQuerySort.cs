/*
 * Holds one sort key for a data query, a field name and its direction, both fixed when the object
 * is created and exposed read-only.
 */
namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
    internal class DataQuerySort
    {
      private   string fieldName;
        private SortType fieldSortType;

        public  DataQuerySort(string fieldName)
        {
            this.fieldName = fieldName;
            // Without an explicit direction the sort is ascending.
            this.fieldSortType = SortType.ASC;
        }
        public DataQuerySort(string fieldName, SortType sortType)
        {
            this.fieldName = fieldName;
            this.fieldSortType = sortType;
        }

        public string FieldName
        {
            get { return fieldName; }
           
        }

        public SortType SortType
        {
            get {return fieldSortType; }
        }
    }
}
