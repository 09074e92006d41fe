/*
 * Declares one operation: turning symmetrically encrypted text back into plain text.
 */
namespace RNOP.UIDS.Utils.Security
{
    /// <summary>
    /// 加解密服务（配置中加密保存的地址等）
    /// </summary>
    public interface ICryptography
    {
        string DecryptSymmetric(string encryptedText);
    }
}
