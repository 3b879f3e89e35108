/*
 * Produces the XML input for a multi-column template: a report root with a header, a footer, one
 * template variable, the show-pupil-and-course flag and a datasource. The datasource holds the
 * course's pupils by numbered full name, followed by a single line of empty cells whose count is
 * derived from the columns setting. The document is saved to InputXmlFilePath for the rest of the
 * report pipeline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Xml;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports
{
    public sealed class TemplateMultiFunctionColumnReport : ReportBase
    {
        private PageOrientation defaultPageOrientation;
        private readonly TaskFilterCriteria taskFilterCriteria;
        private readonly CourseViewModel courseViewModel;
        private bool showPupilAndCourse;
        private int columns;

        public TemplateMultiFunctionColumnReport(CourseViewModel courseViewModel, TaskFilterCriteria taskFilterCriteria,
            bool showPupilAndCourse, int columns = 15)
        {
            this.courseViewModel = courseViewModel;
            this.showPupilAndCourse = showPupilAndCourse;
            this.taskFilterCriteria = taskFilterCriteria;
            this.columns = columns;
        }

        public override PageOrientation DefaultPageOrientation
        {
            get => defaultPageOrientation;
            set => defaultPageOrientation = value;
        }

        private void appendNodeCData(XmlElement parentXmlElement, string name, string value)
        {
            // A cell created with String.Empty therefore gets no child element.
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
            root.SetAttribute("generated-by", GetType().ToString());

            root.AppendChild(CreatePageheaderNode(taskFilterCriteria, "end-date"));

            root.AppendChild(CreatePagefooterNode());

            var param = CreateVariablesNode(new Dictionary<string, string>
            {
                {"showPupilAndCourse", "False"}
            });
            root.AppendChild(param);

            var node = MainDocument.CreateElement("value");
            // This element carries the caller's flag, while the variable above is fixed to
            // "False".
            node.InnerText = showPupilAndCourse.ToString();
            var value = root.AppendChild(node);

            var datasource = MainDocument.CreateElement("datasource");
            if (courseViewModel != null)
            {
                var listGroup = MainDocument.CreateElement("listgroup");


                // Pupil order and filtering come from the default view of Pupils. The cast
                // requires that view to be a ListCollectionView.
                var lc = (System.Windows.Data.ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(courseViewModel.Pupils);

                for (var i = 0; i < lc.Count; i++)
                {
                    if (lc.GetItemAt(i) is PupilViewModel pupil)
                    {
                        var pupilElement = MainDocument.CreateElement("pupil");
                        // Pupils are numbered from 1 by their position in the view.
                        appendNodeCData(pupilElement, "full-name", pupil.GetFullName(i + 1));

                        listGroup.AppendChild(pupilElement);
                        // Re-appending the same listgroup moves it, so it appears once and only
                        // when at least one pupil is found.
                        datasource.AppendChild(listGroup);
                    }
                }

                var line = MainDocument.CreateElement("line");
                // One cell is made for every third column. With the default of 15, i takes the
                // values 0, 3, 6, 9 and 12, giving 5 cells; 16 gives 6 cells, and 0 or less gives
                // none.
                for (var i = 0; i < columns; i += 3)
                {
                    var cell = MainDocument.CreateElement("cell");
                    // The value is empty, so the cell element stays empty.
                    appendNodeCData(cell, "value", String.Empty);

                    line.AppendChild(cell);
                    // Re-appending the line each time moves it to the end of the datasource, so it
                    // appears once, after the listgroup. If no cells are made, it is never
                    // attached.
                    datasource.AppendChild(line);
                }
            }

            // When courseViewModel is null, the datasource has no children.
            root.AppendChild(datasource);

            MainDocument.AppendChild(root);
            MainDocument.Save(InputXmlFilePath);
        }
    }
}
