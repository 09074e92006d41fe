/*
 * Describes a database function used in a query column. It holds a name, a parameter list that
 * starts empty and is extended through AddPara, and a flag saying whether the expression must be
 * checked as a formula. The one-argument constructor leaves that flag false.
 */
using System.Collections.Generic;
namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
    internal class DBFunction
    {
        private string name;                    // 数据库运算函数名称  DBFunction.cs
        private IList<string> lstPara;         // 数据库运算函数对象的参数列表，如果该list为空或者为null，那么就是sum(表达式)，否则就是col1,col2含有,
        private bool isCheckFormula;

        public DBFunction(string name)
        {
            this.name = name;
            // The list is always created here, so LstPara is never null for a new instance.
            this.lstPara = new List<string>();
            this.isCheckFormula = false;
        }
        public DBFunction(string name,bool isCheckFormula)
        {
            this.name = name;
            this.lstPara = new List<string>();
            this.isCheckFormula = isCheckFormula;
        }

        /// <summary>
        /// 数据库运算函数名称
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// 数据库运算函数的参数列表，如果该list为空或者为null，那么就是sum(表达式)，否则就是col1,col2含有,
        /// </summary>
        public IList<string> LstPara
        {
            get { return lstPara; }
        }

        /// <summary>
        /// 某些统计函数需要判断表达式是否为公式！比如dll中的函数查询就不需要
        /// </summary>
        public bool IsCheckFormula
        {
            get { return isCheckFormula; }
        }
        /// <summary>
        /// Appends in call order and accepts duplicates. The list is also reachable and changeable
        /// through LstPara.
        /// </summary>
        public void AddPara(string paraValue)
        {
            this.LstPara.Add(paraValue);
        }

    }
}
