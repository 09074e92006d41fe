/*
 * Joins integers with a separator placed only between elements, so {1,2,3} with ',' gives '1,2,3'
 * and an empty array gives an empty string.
 */
using System.Text;

namespace RNOP.UIDS.CDMA.DAL.VIPCustomer
{
    /// <summary>
    /// 用于字符操作的辅助方法
    /// </summary>
    public class StringHelper
    {
        /// <summary>
        /// 将整数数组中的元素使用指定的连接符连接起来
        /// </summary>
        /// <param name="arrs">整数数组</param>
        /// <param name="spliter">连接符</param>
        /// <returns></returns>
        public static string JoinElement2String(int[] arrs, string spliter)
        {
            // The capacity is only a starting size; the builder grows as needed.
            StringBuilder sbud = new StringBuilder(2 * arrs.Length);
            foreach (var s in arrs)
            {
                if (sbud.Length > 0) { sbud.Append(spliter); }
                sbud.Append(s.ToString());
            }
            return sbud.ToString();
        }
    }
}
