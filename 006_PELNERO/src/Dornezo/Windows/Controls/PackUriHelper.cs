using System;
using System.Text;

namespace Dornezo.Windows.Controls
{
    public static class PackUriHelper
    {
        public static Uri PackUri<T>(string relativeFile)
        {
            return PackUri(typeof(T), relativeFile);
        }

        private static Uri PackUri(Type type, string relativeFile)
        {
            StringBuilder uri = new StringBuilder();

            uri.Append("/");
            // Produces a relative pack URI of the form "/AssemblyName;component/path", e.g.
            // "/Dornezo;component/Themes/Generic.xaml". The file path is appended as given, so it
            // should not start with a slash.
            uri.Append(GetAssemblyShortName(type));
            uri.Append(";component/");
            uri.Append(relativeFile);

            return new Uri(uri.ToString(), UriKind.RelativeOrAbsolute);
        }

        private static string GetAssemblyShortName(Type type)
        {
            // The first comma-separated part of the full assembly name is the simple name, without
            // version, culture or key token.
            return type.Assembly.ToString().Split(',')[0];
        }
    }
}
