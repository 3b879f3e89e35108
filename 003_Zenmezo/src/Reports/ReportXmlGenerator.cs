namespace Zenmezo.Reports
{
    /// <summary>
    /// Writes the XML a report built in LoadData to the file the XSLT step reads.
    /// </summary>
    public static class ReportXmlGenerator
    {
        public static void GenerateXml(ReportBase report)
        {
            report.MainDocument.Save(report.InputXmlFilePath);
        }
    }
}
