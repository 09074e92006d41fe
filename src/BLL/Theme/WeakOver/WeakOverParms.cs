/*
 * Holds settable analysis thresholds with defaults. The weak-over threshold defaults to -8 for the
 * HW, TORTAVIA and ATL vendors. HW wrong FPS and TORTAVIA forward wrong FPS default to 0.1.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    public class WeakOverParms
    {
        private float _HW_WeakOverThreshold = -8;
        public float HW_WeakOverThreshold
        {
            get { return _HW_WeakOverThreshold; }
            set { _HW_WeakOverThreshold = value; }
        }

        private float _HW_WrongFps = 0.1f;
        public float HW_WrongFps
        {
            get { return _HW_WrongFps; }
            set { _HW_WrongFps = value; }
        }

        private float _TORTAVIA_WeakOverThreshold = -8;
        public float TORTAVIA_WeakOverThreshold
        {
            get { return _TORTAVIA_WeakOverThreshold; }
            set { _TORTAVIA_WeakOverThreshold = value; }
        }

        private float _TORTAVIA_ForwardWrongFps = 0.1f;
        public float TORTAVIA_ForwardWrongFps
        {
            get { return _TORTAVIA_ForwardWrongFps; }
            set { _TORTAVIA_ForwardWrongFps = value; }
        }

        /// <summary>
        /// ATL has only a weak-over threshold and no wrong-FPS setting.
        /// </summary>
        private float _ATL_WeakOverThreshold = -8;
        public float ATL_WeakOverThreshold
        {
            get { return _ATL_WeakOverThreshold; }
            set { _ATL_WeakOverThreshold = value; }
        }


        /// <summary>
        /// The one setting without a vendor prefix, with a default of 0.1.
        /// </summary>
        private float _ShowWeakOverThreshold = 0.1f;
        public float ShowWeakOverThreshold
        {
            get { return _ShowWeakOverThreshold; }
            set { _ShowWeakOverThreshold = value; }
        }

    }
}
