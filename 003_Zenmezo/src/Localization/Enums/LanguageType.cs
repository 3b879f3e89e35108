namespace Zenmezo.Localization.Enums
{
    /// <summary>
    /// 语言类型
    /// </summary>
    public enum LanguageType
    {
        /// <summary> 汉语 </summary>
        zhCN,
        /// <summary> 英语（美国）</summary>
        enUS
    }
}
