using Zenmezo.Localization.Enums;

namespace Singletons
{
    /// <summary>
    /// 本地化设置
    /// </summary>
    internal static class LocalizationSettings
    {
        /// <summary> 语言 </summary>
        internal static LanguageType Language;
        /// <summary> 宽度 </summary>
        internal static int Width;
        /// <summary> 高度 </summary>
        internal static int Height;
        /// <summary> 列数 </summary>
        internal static int Columns;
        /// <summary> 行数 </summary>
        internal static int Rows;
        /// <summary> 标题 </summary>
        internal static string Title;
    }
}
