namespace RNOP.UIDS.BLL.Share
{
    /// <summary>
    /// 代号到名字的转换：计数器或字段的代号（如性能计数器MC…、CDL字段ML…）转成英文名或本地名。
    /// 实现按代号的前缀以名称注册（ServiceLocator.GetInstance&lt;ICodeNameTranslator&gt;("MC")）。
    /// </summary>
    public interface ICodeNameTranslator
    {
        /// <summary>代号的英文名；不认识的代号原样返回</summary>
        string GetEnName(string code);

        /// <summary>代号的本地名；不认识的代号原样返回</summary>
        string GetLcName(string code);
    }
}
