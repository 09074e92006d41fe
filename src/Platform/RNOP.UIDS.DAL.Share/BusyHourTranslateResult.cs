/*
 * The result of BusyHourHelper.Translate. BusyHourTypes and BusyFlags line up by index, each type
 * paired with the hour value that selected it, and BusyGroup comes from the first type.
 */
namespace RNOP.UIDS.DAL.Share
{
    /// <summary>
    /// 实际忙时的解析结果（BusyHourHelper.Translate）
    /// </summary>
    public class BusyHourTranslateResult
    {
        /// <param name="busyHourTypes">选择的忙时类型</param>
        /// <param name="busyFlags">各忙时类型的标志值（即表示它的小时值）</param>
        /// <param name="busyGroup">忙时的范围：全网、城市、MSC或对象</param>
        public BusyHourTranslateResult(BusyHourType[] busyHourTypes, int[] busyFlags, string busyGroup)
        {
            BusyHourTypes = busyHourTypes;
            BusyFlags = busyFlags;
            BusyGroup = busyGroup;
        }

        /// <summary>选择的忙时类型</summary>
        public BusyHourType[] BusyHourTypes { get; private set; }

        /// <summary>各忙时类型的标志值（即表示它的小时值）</summary>
        public int[] BusyFlags { get; private set; }

        /// <summary>忙时的范围：全网、城市、MSC或对象</summary>
        public string BusyGroup { get; private set; }
    }
}
