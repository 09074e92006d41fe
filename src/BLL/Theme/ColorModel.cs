/*
 * Holds, for one named item, a float range given by a begin and an end value, an int stored beside
 * each bound, an int color and several counters and averages. No logic runs in the class; each
 * property only reads or writes its own private field.
 */
using System;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// The attribute lets runtime serializers write all the private fields. Each field is a
    /// primitive or a string.
    /// </summary>
    [Serializable()]
    public class ColorModel
    {
        private string _ItemName;
        /// <summary>
        /// Backs OneSetBegin, despite the name lacking "Begin".
        /// </summary>
        private float _oneSet;
        private int _OneBeginIsEqual;
        private float _oneSetEnd;
        private int _OneEndIsEqual;
        private int _oneColor;
        /// <summary>
        /// The metric fields start at zero, so an unset metric reads as 0.
        /// </summary>
        private int _vCount = 0;
        private int _vWeek= 0;
        private float _UserSpeed = 0;
        private int _AgvUserCount = 0;
        private float _AgvTDPer = 0;
        private float _DRCAgvSpeed = 0;
        /// <summary>
        /// ColorFlag starts as an empty string, but ItemName starts as null, so checks on the two
        /// differ.
        /// </summary>
        private string _ColorFlag = "";

        public string ItemName
        {
            get { return _ItemName; }
            set { _ItemName = value; }
        }

        public float OneSetBegin
        {
            get { return _oneSet; }
            set { _oneSet = value; }
        }

        public int OneBeginIsEqual
        {
            get { return _OneBeginIsEqual; }
            set { _OneBeginIsEqual = value; }
        }

        public float OneSetEnd
        {
            get { return _oneSetEnd; }
            set { _oneSetEnd = value; }
        }

        public int OneEndIsEqual
        {
            get { return _OneEndIsEqual; }
            set { _OneEndIsEqual = value; }
        }

        public int OneColor
        {
            get { return _oneColor; }
            set { _oneColor = value; }
        }

        public int VCount
        {
            get { return _vCount; }
            set { _vCount = value; }
        }

        public int VWeek
        {
            get { return _vWeek; }
            set { _vWeek = value; }
        }

        public float UserSpeed
        {
            get { return _UserSpeed; }
            set { _UserSpeed = value; }
        }

        public int AgvUserCount
        {
            get { return _AgvUserCount; }
            set { _AgvUserCount = value; }
        }

        public float AgvTDPer
        {
            get { return _AgvTDPer; }
            set { _AgvTDPer = value; }
        }

        public float DRCAgvSpeed
        {
            get { return _DRCAgvSpeed; }
            set { _DRCAgvSpeed = value; }
        }
        public string ColorFlag
        {
            get { return _ColorFlag; }
            set { _ColorFlag = value; }
        }
    }
}
