/*
 * Produces the XML input for a general checklist template: a report root with a header, a footer,
 * fixed template variables, the show-pupil-and-course flag and a datasource listing the course's
 * pupils by numbered full name. When PrintImages is set, each pupil's picture is also saved as a
 * PNG under ReportTmpImagesPath and linked from its pupil element. A printimages marker element
 * tells the template that images are present. CreateXml writes the whole document to
 * InputXmlFilePath.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports
{
    public sealed class TemplateGeneralChecklistReport : ReportBase
    {
        public bool PrintImages { get; set; }

        private PageOrientation defaultPageOrientation;
        private readonly TaskFilterCriteria taskFilterCriteria;
        private readonly CourseViewModel courseViewModel;
        private bool showPupilAndCourse;

        public TemplateGeneralChecklistReport(CourseViewModel courseViewModel, TaskFilterCriteria taskFilterCriteria,
            bool showPupilAndCourse, bool _PrintImages = false)
        {
            PrintImages = _PrintImages;
            this.courseViewModel = courseViewModel;
            this.showPupilAndCourse = showPupilAndCourse;
            this.taskFilterCriteria = taskFilterCriteria;
        }

        public override PageOrientation DefaultPageOrientation
        {
            get => defaultPageOrientation;
            set => defaultPageOrientation = value;
        }

        /// <summary>
        /// Only an exact empty string is skipped, and then no element is written at all.
        /// </summary>
        private void appendNodeCData(XmlElement parentXmlElement, string name, string value)
        {
            if (value != string.Empty)
            {
                var xmlNode = MainDocument.CreateElement(name);
                var node = MainDocument.CreateCDataSection(value);

                parentXmlElement.AppendChild(xmlNode)
                    .AppendChild(node);
            }
        }

        public override void CreateXml()
        {
            var root = MainDocument.CreateElement("report");
            // The attribute holds the full type name, for example
            // "Zenmezo.Reports.TemplateGeneralChecklistReport".
            root.SetAttribute("generated-by", GetType().ToString());

            root.AppendChild(CreatePageheaderNode(taskFilterCriteria, "end-date"));

            root.AppendChild(CreatePagefooterNode());

            // These template variables are fixed values; the caller's showPupilAndCourse flag is
            // written separately in the "value" element below.
            var param = CreateVariablesNode(new Dictionary<string, string>
            {
                {"showPupilAndCourse", "False"},
                {"percentile", "false"},
                {"additional-descriptor-width", "100"}
            });
            root.AppendChild(param);

            var node = MainDocument.CreateElement("value");
            // bool.ToString gives "True" or "False".
            node.InnerText = showPupilAndCourse.ToString();
            var value = root.AppendChild(node);

            var datasource = MainDocument.CreateElement("datasource");
            if (courseViewModel != null)
            {
                var listGroup = MainDocument.CreateElement("listgroup");


                // The pupils are read through their default collection view, so order and any
                // active filter follow that view. The explicit cast throws InvalidCastException if
                // the view is not a ListCollectionView.
                var lc = (System.Windows.Data.ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(courseViewModel.Pupils);

                for (var i = 0; i < lc.Count; i++)
                {
                    if (lc.GetItemAt(i) is PupilViewModel pupil)
                    {
                        var pupilElement = MainDocument.CreateElement("pupil");
                        // Photos are written and linked only when PrintImages is set.
                        if (PrintImages)
                        {
                            AppendPupilImage(pupil, pupilElement);
                        }
                        // Numbering is 1-based over view positions: the item at index 0 is passed
                        // 1.
                        appendNodeCData(pupilElement, "full-name", pupil.GetFullName(i + 1));

                        listGroup.AppendChild(pupilElement);
                        // Appending the same listgroup again only moves it, so it appears once. If
                        // no pupils are listed, it is never attached.
                        datasource.AppendChild(listGroup);
                    }
                }
            }


            // The marker is added only when PrintImages is set.
            if (PrintImages)
            {
                var img = MainDocument.CreateElement("printimages");
                root.AppendChild(img);
            }

            // The datasource is attached even when courseViewModel is null, in which case it stays
            // empty.
            root.AppendChild(datasource);

            MainDocument.AppendChild(root);
            MainDocument.Save(InputXmlFilePath);
        }

        /// <summary>
        /// Encodes the pupil's picture as a PNG file and adds an "image" element pointing to it.
        /// </summary>
        private void AppendPupilImage(PupilViewModel pupil, XmlElement parent)
        {
            // File name uses the pupil's id, in the report's images folder.
            var imageName = pupil.Pupil.Id +
                            "image.png";
            var filename = System.IO.Path.Combine(ReportTmpImagesPath, imageName);
            var encoder = new PngBitmapEncoder();
            // BitmapFrame.Create throws if Picture is null.
            encoder.Frames.Add(BitmapFrame.Create(pupil.Picture));
            // FileMode.Create overwrites any earlier image for the same pupil.
            using (var stream = new FileStream(filename, FileMode.Create))
            {
                encoder.Save(stream);
            }

            // The path is relative to the report's HTML file.
            AppendNodeText(parent, "image", "images/" + imageName);
        }

        /// <summary>
        /// This override only delegates to the base implementation.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();
        }
    }
}
