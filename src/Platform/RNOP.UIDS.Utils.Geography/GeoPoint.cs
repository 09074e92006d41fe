/*
 * Immutable latitude and longitude pair in degrees. Add returns a shifted copy and leaves the
 * original point unchanged.
 */
namespace RNOP.UIDS.Utils.Geography
{
    /// <summary>
    /// 经纬度点（度）
    /// </summary>
    public struct GeoPoint
    {
        private readonly double latitude;
        private readonly double longitude;

        public GeoPoint(double latitude, double longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        /// <summary>纬度</summary>
        public double Latitude
        {
            get { return latitude; }
        }

        /// <summary>经度</summary>
        public double Longitude
        {
            get { return longitude; }
        }

        /// <summary>
        /// 本点偏移给定的纬度差和经度差得到的点；对默认值（0,0）调用即得到点(纬度,经度)
        /// </summary>
        /// <param name="latitude">纬度差</param>
        /// <param name="longitude">经度差</param>
        public GeoPoint Add(double latitude, double longitude)
        {
            // No wrapping or clamping is done. (30, 120).Add(0.5, -1) gives (30.5, 119), and (30,
            // 120).Add(80, 0) gives latitude 110.
            return new GeoPoint(this.latitude + latitude, this.longitude + longitude);
        }
    }
}
