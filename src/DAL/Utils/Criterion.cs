/*
 * Queries handover qualifier settings and MIN records, and converts numbers between MIN and IMSI
 * form. CFCQQuery assembles a query with optional filters against the qualifier table. MINQuery
 * looks a number up, treating 15-character input as IMSI. MinToIMSI and IMSIToMin rearrange digits
 * and undo each other over the ranges they handle; GetIMSI validates a number, converts it through
 * MinToIMSI when needed and extracts an integer from the IMSI.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model;
using System.Windows.Forms;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Utils
{
    /// <summary>
    /// 检查器直接做为模型的一部分,用于测试模型的真实性
    /// </summary>
    public class Criterion
    {
        #region CFC切换限制查询
        /// <summary>
        /// Each non-null argument adds one condition, joined with 'and'; with all three null the
        /// whole table is returned. Any failure is logged and yields null instead of an exception.
        /// </summary>
        public static MDataTable CFCQQuery(int? vendorId, int? qualValue, string enQualifier)
        {
            StringBuilder strBuilder = new StringBuilder("select vendor_id  as vendorId,qualifier_value  as qualValue,en_qualifier  as enQual,lc_qualifier  as lcQual,additional_info as additionalInfo,possible_sec_qualifier as possibleSecQual, cfc_value_list  as cfcValues,remark as remark from cdl_cfg_cfc_qualifiers ");
            StringBuilder strCondition = new StringBuilder();
            try
            {
                if (vendorId != null)
                {
                    if (strCondition.Length != 0) strCondition.Append(" and ");
                    strCondition.Append("  vendor_id=" + vendorId.ToString());
                }
                if (qualValue != null)
                {
                    if (strCondition.Length != 0) strCondition.Append(" and ");
                    strCondition.Append("  qualifier_value=" + qualValue.ToString());
                }
                if (enQualifier != null)
                {
                    if (strCondition.Length != 0) strCondition.Append(" and ");
                    // Quotes are doubled so the text stays inside the literal, and the pattern
                    // matches it anywhere in en_qualifier.
                    strCondition.Append("  en_qualifier like '%" + enQualifier.Replace("'", "''") + "%'");
                }
                if (strCondition.Length != 0)
                {
                    strBuilder.Append(" where ");
                    strBuilder.Append(strCondition);
                }
                MDataTable dtCFC = new MDataTable();
                AdoNetHelper.Instance.Fill(strBuilder.ToString(), dtCFC);
                dtCFC.TableName = "DTCFCQQuery";
                dtCFC.SetupCaptions();
                return dtCFC;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
                return null;
            }
        }
        #endregion

        #region 查询MIN
        /// <summary>
        /// 输入MIN或IMSI查询具体信息
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static CMin MINQuery(string number)
        {
            try
            {
                IList<CMin> minList;
                // A 15-character number is taken as an IMSI, and the six digits from index 5 are
                // parsed as the lookup key; for example, '460030900234567' gives 90023. Other
                // lengths use the string lookup, and a non-digit slice makes int.Parse throw.
                if (number.Length == 15)
                {
                    string strIMSI = number.Substring(5, 6);
                    minList = CMin.GetCMinList(int.Parse(strIMSI));
                }
                else
                    minList = CMin.GetCMinList(number);
                // Only the first match is returned; no match gives null.
                if (minList.Count > 0)
                    return minList[0];
                return null;
            }
            catch (Exception e)
            {

                throw e;
            }
        }
        public static MDataTable MINQuery()
        {
            return CMin.GetCMinTable();
        }
        #endregion

        /// <summary>
        /// MIN转IMSI
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private static int GetIMSI(string number)
        {
            // Any non-digit character is rejected before the prefix checks run.
            for (int i = 0; i < number.Length; i++)
            {
                if (!char.IsNumber(number[i]))
                {
                    throw new UIDSPromptException("无法实别的号码 " + number);
                }
            }

            string sIMSI = null;
            // Input that already starts with the IMSI prefix is used as it is. MIN forms with or
            // without the leading '86' are converted, and any other prefix is rejected.
            if (number.StartsWith("46003"))//输入的是IMSI
            {
                sIMSI = number;
            }
            else if (number.StartsWith("86133") || number.StartsWith("86153") || number.StartsWith("86189"))//输入的是是带86的MIN
            {
                sIMSI = MinToIMSI(number);
            }
            else if (number.StartsWith("133") || number.StartsWith("153") || number.StartsWith("189"))//输入的是是不带86的MIN
            {
                sIMSI = MinToIMSI("86" + number);
            }
            else
            {
                throw new UIDSPromptException("无法实别的号码 " + number);
            }

            if (sIMSI.Length != 15)
            {
                throw new UIDSPromptException("无法实别的号码 " + number);
            }

            // The digit at index 5 picks the slice: '0' takes five digits from index 6, and '6'
            // takes six from index 5. For example, '460030900234567' gives 90023 and
            // '460036120345678' gives 612034; any other digit leaves just that single character.
            string count = sIMSI.Substring(5, 1);
            if (count == "0")
            {
                count = sIMSI.Substring(6, 5);
            }
            else if (count == "6")
            {
                count = sIMSI.Substring(5, 6);
            }
            return int.Parse(count);
        }

        #region
        public static string IMSIToMin(string strImsi)
        {
            try
            {

                // Input that is not 15 characters long after trimming is returned unchanged. Any
                // exception, including one from null input, is written to the console and gives an
                // empty string.
                strImsi = strImsi.Trim();
                if (strImsi.Length == 15)
                {
                    string minValue = "";
                    if (strImsi.StartsWith("460030"))
                    {
                        minValue = "133";
                        // The four digits from index 7 set the middle of the result: 0–99 become
                        // '01' plus their last two digits, 5300–5399 become '98…', 5400–5499
                        // become '99…', and others are copied. This undoes MinToIMSI, so 0023
                        // gives '0123' and 5350 gives '9850'.
                        if (strImsi.Substring(6, 1) == "9")
                        {
                            if (int.Parse(strImsi.Substring(7, 4)) >= 0 && int.Parse(strImsi.Substring(7, 4)) <= 99)
                            {
                                minValue += ("01" + strImsi.Substring(9, 2));
                            }
                            else if (int.Parse(strImsi.Substring(7, 4)) >= 5300 && int.Parse(strImsi.Substring(7, 4)) <= 5399)
                            {
                                minValue += ("98" + strImsi.Substring(9, 2));
                            }
                            else if (int.Parse(strImsi.Substring(7, 4)) >= 5400 && int.Parse(strImsi.Substring(7, 4)) <= 5499)
                            {
                                minValue += ("99" + strImsi.Substring(9, 2));
                            }
                            else
                            {
                                minValue += strImsi.Substring(7, 4);
                            }
                        }
                        else if (strImsi.Substring(6, 1) == "3")
                        {
                            // Here the middle is '5' followed by the three digits from index 8.
                            minValue += ("5" + strImsi.Substring(8, 3));
                        }
                    }
                    if (strImsi.StartsWith("460036"))
                    {
                        // The digit at index 8 selects the prefix. The middle is the two digits
                        // from index 6 plus the two from index 9, which undoes the digit MinToIMSI
                        // inserts.
                        if (strImsi.Substring(8, 1) == "0")
                        {
                            minValue = "153";
                            minValue = minValue + strImsi.Substring(6, 2) + strImsi.Substring(9, 2);
                        }
                        if (strImsi.Substring(8, 1) == "1")
                        {
                            minValue = "189";
                            minValue = minValue + strImsi.Substring(6, 2) + strImsi.Substring(9, 2);
                        }
                    }
                    // The last four digits always come from the end of the IMSI, so
                    // '460030900234567' becomes '13301234567'.
                    minValue = minValue + strImsi.Substring(11, 4);

                    return minValue;
                }
                return strImsi;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return "";
        }

        /// <summary>
        /// MIN转IMSI
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private static string MinToIMSI(string number)
        {
            // Expects the MIN with its '86' prefix and at least 13 digits: a three-digit prefix at
            // index 2, a four-digit counter at index 5 and the last four digits at index 9.
            // Shorter input makes Substring throw.
            string strImsi = "46003";
            int imsiCounter = int.Parse(number.Substring(5, 4));
            string minS = number.Substring(2, 3);
            string minLastFour = number.Substring(9, 4);

            // Counter ranges map to IMSI digits: 100–199 subtract 100, 5000–5998 subtract 5000,
            // 9800–9999 subtract 4500 (giving 5300–5499), and others stay as they are. For
            // example, '8613301234567' has counter 123 and becomes '460030900234567'.
            if (imsiCounter >= 100 && imsiCounter <= 199)
            {
                strImsi += ("09" + Convert.ToString(imsiCounter - 100).PadLeft(4, '0'));
            }
            else if (imsiCounter >= 5000 && imsiCounter < 5999)
            {
                strImsi += ("03" + Convert.ToString(imsiCounter - 5000).PadLeft(4, '0'));
            }
            else if (imsiCounter >= 9800 && imsiCounter <= 9999)
            {
                strImsi += ("09" + Convert.ToString(imsiCounter - 4500).PadLeft(4, '0'));
            }
            else
            {
                strImsi += ("09" + imsiCounter.ToString().PadLeft(4, '0'));
            }
            strImsi += minLastFour;

            // For the other two prefixes, the two digits at index 5 are replaced by '6' and a '0'
            // or '1' is inserted at index 8, keeping 15 digits. For example, '8615312345678'
            // becomes '460036120345678'.
            if (minS != "133")
            {
                strImsi = strImsi.Substring(0, 5) + "6" + strImsi.Substring(7);
                if (minS == "153")
                {
                    strImsi = strImsi.Substring(0, 8) + "0" + strImsi.Substring(8);
                }
                else if (minS == "189")
                {
                    strImsi = strImsi.Substring(0, 8) + "1" + strImsi.Substring(8);
                }
            }

            return strImsi;

        }
        #endregion
       
    }
}
