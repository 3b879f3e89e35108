#region

using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Xml;

#endregion

namespace Zenmezo.Dialogs
{
    public partial class AboutBox
    {
        /// <summary>
        /// Cached on first successful lookup by ResourceXmlDocument. It stays null while the
        /// "WindowResources" resource cannot be found, so later reads retry the lookup.
        /// </summary>
        private XmlDocument resourceXmlDocument;
        #region private fields

        /// <summary>
        ///     This is the name of the property for the Title in our logical window resources.
        /// </summary>
        private static string propertyNameTitle = "Title";

        /// <summary>
        ///     This is the name of the property for the Description in our logical window resources.
        /// </summary>
        private static string propertyNameDescription = "Description";

        /// <summary>
        ///     This is the name of the property for the Product in our logical window resources.
        /// </summary>
        private static string propertyNameProduct = "Product";

        /// <summary>
        ///     This is the name of the property for the Copyright Notices in our logical window resources.
        /// </summary>
        private static string propertyNameCopyright = "Copyright";

        /// <summary>
        ///     This is the name of the property for the Company in our logical window resources.
        /// </summary>
        private static string propertyNameCompany = "Company";

        /// <summary>
        ///     This is the root xpath in the xml data source (see the ResourceXmlDocument property) for loading all the other
        ///     values.
        /// </summary>
        private static string xPathRoot = "/MyData/MappedData";

        /// <summary>
        ///     This is the xpath to the Title in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathTitle = "Title";

        /// <summary>
        ///     This is the xpath to the Version # in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathVersion = "Version";

        /// <summary>
        ///     This is the xpath to the Description in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathDescription = "Description";

        /// <summary>
        ///     This is the xpath to the Product in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathProduct = "Product";

        /// <summary>
        ///     This is the xpath to the Copyright information in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathCopyright = "Copyright";

        /// <summary>
        ///     This is the xpath to the Company in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathCompany = "Company";

        /// <summary>
        ///     This is the xpath to the LinkText in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathLink = "LinkText";

        /// <summary>
        ///     This is the xpath to the LinkUri in the xml data source.
        ///     The full path is built by prepending xPathRoot to this string.
        /// </summary>
        private static string xPathLinkUri = "LinkUri";

        #endregion
        #region public constructors

        /// <summary>
        ///     This is the default constructor.
        /// </summary>
        public AboutBox()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     This constructor takes a Parent.
        /// </summary>
        public AboutBox(Window parent) :
            this()
        {
            Owner = parent;
        }

        #endregion
        /// <summary>
        /// Opens the link in the default browser rather than navigating inside the dialog. Marking
        /// the event handled only after a launch leaves a null or empty Uri to default handling.
        /// </summary>
        private void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri != null)
            {
                if (!string.IsNullOrEmpty(e.Uri.OriginalString))
                {
                    // AbsoluteUri throws for a relative Uri, so LinkUri is expected to hold an
                    // absolute address.
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        ///     This is the title of the product.  It will look in the assembly for the AssemblyTitle customer attribute, and if
        ///     this
        ///     is not available, it will use the executable file name.
        /// </summary>
        public string ProductTitle
        {
            // Falls back to the executable's file name when neither the AssemblyTitle attribute
            // nor the resource XML yields a title.
            get
            {
                var strRet = GetCustomAssemblyAttributes<AssemblyTitleAttribute>("Title", xPathRoot + "/" + xPathTitle);
                // CodeBase is a file URI. GetFileNameWithoutExtension keeps only the last segment,
                // so ".../Zenmezo.exe" gives "Zenmezo".
                if (string.IsNullOrEmpty(strRet))
                    strRet = System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);

                return strRet;
            }
        }


        /// <summary>
        ///     The version information for this application.  This returns the full assembly version as a string.
        /// </summary>
        public string Version
        {
            get
            {
                var strVersion = string.Empty;
                var verAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;

                if (verAssemblyVersion != null)
                    strVersion = verAssemblyVersion.ToString();
                else
                    strVersion = GetLogicalResourceString(xPathRoot + "/" + xPathVersion);

                return strVersion;
            }
        }

        /// <summary>
        ///     This is the description of the product for this application.  It will look in the assembly for the
        ///     AssemblyDescription customer attribute, and if this
        ///     is not available, it will look for the Description in the logical window resources.
        /// </summary>
        public string Description
        {
            get { return GetCustomAssemblyAttributes<AssemblyDescriptionAttribute>("Description", xPathRoot + "/" + xPathDescription); }
        }

        /// <summary>
        ///     This is the product name of this application.  It will look in the assembly for the
        ///     AssemblyProductName customer attribute, and if this
        ///     is not available, it will look for the Product in the logical window resources.
        /// </summary>
        public string Product
        {
            get { return GetCustomAssemblyAttributes<AssemblyProductAttribute>("Product", xPathRoot + "/" + xPathProduct); }
        }

        /// <summary>
        ///     This is the copyright notices for this product and application.  It will look in the assembly for the
        ///     AssemblyCopyright customer attribute, and if this
        ///     is not available, it will look for the Copyright in the logical window resources.
        /// </summary>
        public string Copyright
        {
            get { return GetCustomAssemblyAttributes<AssemblyCopyrightAttribute>("Copyright", xPathRoot + "/" + xPathCopyright); }
        }

        /// <summary>
        ///     This is the Company that the developer of the product on behalf of.  It will look in the assembly for the
        ///     AssemblyCompany customer attribute,
        ///     and if this is not available, it will look for the Company in the logical window resources.
        /// </summary>
        public string Company
        {
            get { return GetCustomAssemblyAttributes<AssemblyCompanyAttribute>("Company", xPathRoot + "/" + xPathCompany); }
        }

        /// <summary>
        ///     This is the text that can be used to launch a URL.
        /// </summary>
        public string LinkText => "LinkText".ToString();

        /// <summary>
        ///     This is the actual Url to launch in the browser.  This details the destination for the link.  This is taken from
        ///     the resources file.
        /// </summary>
        public string LinkUri => GetLogicalResourceString(xPathRoot + "/" + xPathLinkUri);

        /// <summary>
        ///     This will pull custom assembly attributes out of the executing assemblies manifest.
        /// </summary>
        /// <typeparam name="T">These are the custom attributes that will be searched for (i.e. AssemblyCompanyAttribute)</typeparam>
        /// <param name="propertyToFind">
        ///     This is the property to look for within the custom attribute.  (i.e. Company, or
        ///     Version, or Description)
        /// </param>
        /// <param name="xpathQuery">The xpath into the logical window resources used when the attribute yields nothing.</param>
        /// <returns>Returns a string result for the value of the property of the custom assembly attribute.</returns>
        private string GetCustomAssemblyAttributes<T>(string propertyToFind, string xpathQuery)
        {
            var strRet = string.Empty;

            var listAttributes = Assembly.GetExecutingAssembly()
                .GetCustomAttributes(typeof(T), false);

            // Only the first attribute of type T is read. The property is looked up by name
            // through reflection, so propertyToFind must match a public instance property of T
            // exactly, for example "Company" on AssemblyCompanyAttribute.
            if (listAttributes.Length > 0)
            {
                var testAttribute = (T) listAttributes[0];
                var propInfo = testAttribute.GetType().GetProperty(propertyToFind, BindingFlags.Instance | BindingFlags.Public);
                if (propInfo != null)
                    strRet = propInfo.GetValue(listAttributes[0], null) as string;
            }

            // The resource XML is consulted only when strRet is still the empty string, as happens
            // when the attribute or the property is absent.
            if (strRet == string.Empty)
                strRet = GetLogicalResourceString(xpathQuery);

            return strRet;
        }

        /// <summary>
        ///     This will return the Xml Document from the resource file which is an XmlDataProvider that has the XmlDocument
        ///     embedded within it.
        /// </summary>
        protected virtual XmlDocument ResourceXmlDocument
        {
            // The lookup is lazy because TryFindResource searches this window's resources and then
            // outward through the owner and application. Running it on each property read would
            // repeat that search.
            get
            {
                if (resourceXmlDocument == null)
                {
                    // An "as" cast is used so that a missing resource, or one of another type,
                    // leaves the document null instead of throwing.
                    var xmldataSourceHolder = TryFindResource("WindowResources") as XmlDataProvider;
                    if (xmldataSourceHolder != null)
                        resourceXmlDocument = xmldataSourceHolder.Document;
                }

                return resourceXmlDocument;
            }
        }

        /// <summary>
        ///     This will return the value from the XmlDataProvider element by using the xpath query passed into the function.
        /// </summary>
        /// <param name="xpathQuery">This is the xpath query to execute on the XmlDocument that is embedded in the resources file</param>
        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            // Never returns null. Every missing piece (document, node) yields the empty string,
            // which keeps the binding callers and the empty-string test in
            // GetCustomAssemblyAttributes working.
            var strReturnValue = string.Empty;

            var xmlDataSource = ResourceXmlDocument;
            if (xmlDataSource != null)
            {
                var xmlNode = xmlDataSource.SelectSingleNode(xpathQuery);
                if (xmlNode != null)
                {
                    // For an attribute, Value is its text. For an element, InnerText joins all
                    // descendant text, so nested markup under a node is flattened.
                    if (xmlNode is XmlAttribute)
                        strReturnValue = xmlNode.Value;
                    else
                        strReturnValue = xmlNode.InnerText;
                }
            }

            return strReturnValue;
        }
    }
}
