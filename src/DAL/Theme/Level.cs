/*
 * Holds a level's id, name and LevelFiled text as plain settable properties, each starting as an
 * empty string rather than null.
 */
namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 级别信息
    /// </summary>
    internal class Level
    {
        private string _levelid = string.Empty;
        private string _levelname = string.Empty;
        private string _levelfiled = string.Empty;

        public Level()
        {
        }

        public string LevelID
        {
            get { return _levelid; }
            set { _levelid = value; }
        }

        public string LevelName
        {
            get { return _levelname; }
            set { _levelname = value; }
        }

        public string LevelFiled
        {
            get { return _levelfiled; }
            set { _levelfiled = value; }
        }
    }
}
