#region

using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Analysis;
using RNOP.UIDS.Model.Share.System;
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
