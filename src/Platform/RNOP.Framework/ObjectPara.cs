namespace RNOP.Framework
{
    /// <summary>
    /// 对象属性视图的一列：字段名及显示名
    /// </summary>
    public class ObjectPara
    {
        /// <summary>字段名</summary>
        public string Column { get; set; }

        /// <summary>显示名</summary>
        public string Name { get; set; }
    }
}
