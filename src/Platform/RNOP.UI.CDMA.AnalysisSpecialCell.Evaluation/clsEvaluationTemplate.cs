/*
 * Loads the items of an evaluation template through the shared entity builder. Both public getters
 * go through one private query, which filters on template id and the IsUser flag (0 for system, 1
 * for user) and orders by item sequence.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UI.CDMA.AnalysisSpecialCell.Evaluation
{
    /// <summary>
    /// 评估模板：按模板编号取它的指标项
    /// </summary>
    public class clsEvaluationTemplate
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>系统模板的指标项</summary>
        public IList<clsEvaluationItem> GetSysTempInfo(string tempId)
        {
            return GetItems(tempId, 0);
        }

        /// <summary>用户模板的指标项</summary>
        public IList<clsEvaluationItem> getUserTempInfo(int tempId)
        {
            // The user template id arrives as an int and is turned into text, because TempId is a
            // string column.
            return GetItems(tempId.ToString(), 1);
        }

        private static IList<clsEvaluationItem> GetItems(string tempId, int isUser)
        {
            return Builder.GetList<clsEvaluationItem>(QueryCondition.Create<clsEvaluationItem>("TempId", tempId, "IsUser", isUser),
                SortSpec.Create<clsEvaluationItem>("ItemId"));
        }
    }
}
