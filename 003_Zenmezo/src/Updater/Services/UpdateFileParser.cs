/*
 * Turns an XML update description into an UpdateInfo. It finds the first element named Description
 * anywhere below the root, ignoring namespaces. From it, it reads the md5, sizeInBytes, version
 * and datetimeAsString attributes, plus the text of a nested Url element. Each helper throws a
 * plain Exception that names the missing element or attribute. Parse prints the message to the
 * console and rethrows, so callers get either an object with every parsed field set or an
 * exception.
 */
namespace Zenmezo.Updater.Services
{
    using Zenmezo.Updater.Models;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    public class UpdateFileParser
    {
        public UpdateInfo Parse(string updateXml)
        {
            try
            {
                var updateInfo = new UpdateInfo();

                // Malformed XML throws here and goes through the same print-and-rethrow path.
                var root = XElement.Parse(updateXml);
                var description = GetDescriptionElement(root);

                updateInfo.Checksum = ParseValueFromAttribute("md5", "Description", description);
                // The size stays as trimmed text and is not converted to a number.
                updateInfo.SizeInBytes = ParseValueFromAttribute("sizeInBytes", "Description", description);
                updateInfo.Version = ParseVersionFromAttribute(description);
                updateInfo.ReleaseDate = ParseDatetimeFromAttribute(description);
                ParseDownloadElement(updateInfo, description);

                return updateInfo;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                throw;
            }
        }

        private DateTime ParseDatetimeFromAttribute(XElement description)
        {
            var attribute = description.Attribute("datetimeAsString");
            if (attribute == null)
                throw CreateParseXmlException("datetimeAsString", "Description");

            // The format must match exactly, with a 24-hour clock and two-digit fields. Unlike the
            // other attributes, this value is not trimmed. The resulting DateTime has unspecified
            // kind.
            return DateTime.ParseExact(attribute.Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private Version ParseVersionFromAttribute(XElement description)
        {
            var attribute = description.Attribute("version");
            if (attribute == null)
                throw CreateParseXmlException("version", "Description");

            // The Version constructor needs two to four numeric parts; for example, "2.1.0" gives
            // Major 2, Minor 1, Build 0. Any other shape throws.
            return new Version(attribute.Value);
        }

        private XElement GetDescriptionElement(XElement root)
        {
            // Descendants excludes the root itself, so a document whose root element is
            // Description fails here.
            var description = root.Descendants().FirstOrDefault(x => x.Name.LocalName == "Description");
            if (description == null)
                throw CreateException("Description");

            return description;
        }

        private void ParseDownloadElement(UpdateInfo updateInfo, XElement description)
        {
            // Url may sit at any depth under Description; only the first match is used.
            var download = description.Descendants().FirstOrDefault(x => x.Name.LocalName == "Url");
            if (download == null)
                throw CreateException("Url");

            // Value joins all text inside the element, and trimming strips the surrounding
            // whitespace and line breaks.
            updateInfo.Url = download.Value.Trim();
        }

        private string ParseValueFromAttribute(string attributeName, string elementName, XElement description)
        {
            var attribute = description.Attribute(attributeName);
            if (attribute == null)
                throw CreateParseXmlException(attributeName, elementName);

            return attribute.Value.Trim();
        }

        private Exception CreateException(string elementName)
        {
            return new Exception("Error at parsing offline update file: Element {" + elementName + "} not found!");
        }

        private Exception CreateParseXmlException(string attributeName, string elementName)
        {
            return new Exception("Error at parsing offline update file: Missing attribute {" + attributeName +
                                 "} of element {" + elementName + "}!");
        }
    }
}
