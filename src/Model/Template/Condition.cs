/*
 * Declares an empty serializable Condition class with only a parameterless constructor.
 */
#region

using System;
using RNOP.UIDS.CustomObjects;
using CDMAModel = RNOP.UIDS.CDMA.Model;

#endregion

namespace RNOP.UIDS.CDMA.Model.Template
{
    /// <summary>
    /// 过滤条件
    /// </summary>
    [Serializable]
    //条件类
    public class Condition
    {
        public Condition()
        {
        }
    }


}
