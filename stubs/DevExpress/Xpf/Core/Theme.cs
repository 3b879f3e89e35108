// Stand-in for DevExpress.Xpf.Core.Theme (DevExpress WPF): a named theme kept in a registry; no styles are applied.
using System.Collections.Generic;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        static readonly List<Theme> themes = new List<Theme>();

        public Theme(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string AssemblyName { get; set; }

        public static void RegisterTheme(Theme theme)
        {
            themes.Add(theme);
        }
    }
}
