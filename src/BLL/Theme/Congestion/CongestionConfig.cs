/*
 * Holds three float settings for congestion analysis, a congestion rate and traffic equilibrium
 * and high-traffic thresholds, with defaults of 0.1, 1.5 and 5.0 that the parameterless
 * constructor keeps.
 */
namespace RNOP.UIDS.CDMA.BLL.Theme.Congestion {
    public class CongestionConfig {

        public CongestionConfig() { 
        }

        /// <summary>
        /// Overwrites all three defaults as given; no range, and no order between the two traffic
        /// thresholds, is checked.
        /// </summary>
        public CongestionConfig(float congestionRate, float trafficEquilibriumThreshold, float highTrafficThreshold) {
            this.CongestionRate = congestionRate;
            this.TrafficEquilibriumThreshold = trafficEquilibriumThreshold;
            this.HighTrafficThreshold = highTrafficThreshold;
        }

        private float _congestionRate = 0.1f;
        public float CongestionRate {
            get { return _congestionRate; }
            set { _congestionRate = value; }
        }

        private float _trafficEquilibriumThreshold = 1.5f;
        public float TrafficEquilibriumThreshold {
            get { return _trafficEquilibriumThreshold; }
            set { _trafficEquilibriumThreshold = value; }
        }

        private float _highTrafficThreshold = 5.0f;
        public float HighTrafficThreshold {
            get { return _highTrafficThreshold; }
            set { _highTrafficThreshold = value; }
        }
    }
}
