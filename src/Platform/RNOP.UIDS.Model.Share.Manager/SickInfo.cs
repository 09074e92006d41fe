/*
 * Wraps one text item of an element case, keeps it unchanged, and returns it from ToString.
 */
namespace RNOP.UIDS.Model.Share.Manager
{
    /// <summary>
    /// 网元病案例的一项信息（配置、参数、性能或告警）：多条内容以$$$分隔的文本
    /// </summary>
    public class SickInfo
    {
        private readonly string info;

        public SickInfo(string info)
        {
            this.info = info;
        }

        public override string ToString()
        {
            return info;
        }
    }
}
