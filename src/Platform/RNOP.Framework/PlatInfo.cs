/*
 * Implements IPlatInfo by passing name lookups to the ICodeNameTranslator registered under a given
 * name in ServiceLocator; Create returns a new instance each time.
 */
using RNOP.UIDS.BLL.Share;

namespace RNOP.Framework
{
    /// <summary>
    /// 平台信息：名称由按代号前缀注册的代号转换（ICodeNameTranslator "MC"、"ML"）给出
    /// </summary>
    public class PlatInfo : IPlatInfo
    {
        public static IPlatInfo Create()
        {
            return new PlatInfo();
        }

        public string GetPmName(string counterId)
        {
            // The translator is resolved on every call, and GetInstance<T>(name) throws if none
            // named MC is registered.
            return ServiceLocator.GetInstance<ICodeNameTranslator>("MC").GetLcName(counterId);
        }

        public string GetCDLName(string fieldId)
        {
            return ServiceLocator.GetInstance<ICodeNameTranslator>("ML").GetLcName(fieldId);
        }
    }
}
