/*
 * Turns one week of schedule items into an XML input file for a week-scheduler report. The
 * constructor stores the filter, the view model and the display flags, and CreateXml later reads
 * them. CreateXml writes a page header, a variables node and the flag values, then builds one
 * ScheduleItem element per item under an All element. Items are loaded once and cached by
 * ScheduleItems, while course and subject names are loaded again from new units of work each time
 * they are needed. The finished document is saved to InputXmlFilePath.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenmezo.DataAccess;
using Zenmezo.Helpers;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.WeekScheduler;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Only CreateXml writes the report data; LoadResources just defers to the base class.
    /// </summary>
    public sealed class WeekSchedulerReportIndividual : ReportBase
    {
        #region Private Fields

        /// <summary>
        /// Only FromDate/ToDate presence and the page header are taken from this filter; the items
        /// are chosen by the view model's StartDay and EndDay.
        /// </summary>
        private readonly FilterCriteriaBase reportFilter;
        /// <summary>
        /// The constructor never assigns this field, so it keeps the enum's default value until the
        /// DefaultPageOrientation setter is used.
        /// </summary>
        private PageOrientation defaultPageOrientation;
        private bool showNotes;
        /// <summary>
        /// Lazy cache filled on the first ScheduleItems read and kept for this instance's lifetime.
        /// </summary>
        private IEnumerable<ScheduleItem> _scheduleItems;
        private bool _isColored;
        private bool _showTimes;
        private WeekSchedulerFilter _weekSchedulerFilter;
        /// <summary>
        /// Gives the week's date range and the time slots that RowIndex attributes are read from
        /// when _showTimes is set.
        /// </summary>
        private WeekSchedulerViewModel weekSchedulerViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// isColored and showTimes default to false, so callers that omit them get no ColorCode
        /// attribute and no time attributes.
        /// </summary>
        public WeekSchedulerReportIndividual(WeekSchedulerViewModel weekSchedulerViewModel,FilterCriteriaBase weekSchedulerReportFilterCriteria, bool showNotes, WeekSchedulerFilter weekSchedulerFilter, bool isColored = false, bool showTimes = false)
        {
            reportFilter = weekSchedulerReportFilterCriteria;
            this.showNotes = showNotes;
            this.weekSchedulerViewModel = weekSchedulerViewModel;
            _isColored = isColored;
            _showTimes = showTimes;
            _weekSchedulerFilter = weekSchedulerFilter;
            // Output file paths come from a fixed report name rather than from any constructor
            // argument.
            SetFilePaths("ProgramarcaoSemanal - Individual");
        }

        #endregion

        #region ScheduleItems

        private IEnumerable<ScheduleItem> ScheduleItems
        {
            get
            {
                if (_scheduleItems == null)
                {
                    // The unit of work is disposed right after ToList, which is why the query is
                    // materialised inside the using block.
                    using (var unitOfWork = new UnitOfWork())
                    {
                        // The week the scheduler shows.
                        _scheduleItems = unitOfWork.ScheduleItemRepository.LoadScheduleItems(null, null,
                            weekSchedulerViewModel.StartDay.Date, weekSchedulerViewModel.EndDay).ToList();
                    }
                }

                // The cache holds the unsorted result; each read re-sorts and copies into a new
                // list, so CreateXml's null check and foreach each pay for a sort. Sort order is
                // StartDate, then Hour for items sharing a start.
                return _scheduleItems
                    .OrderBy(s => s.StartDate)
                    .ThenBy(s => s.Hour)
                    .ToList();
            }
        }
        #endregion

        #region Subjects

        /// <summary>
        /// Each read creates a new UnitOfWork and loads every subject, so every use in CreateXml
        /// hits the repository again.
        /// </summary>
        private List<Subject> Subjects => new UnitOfWork().SubjectRepository.GetAll().ToList();

        #endregion

        #region Courses

        /// <summary>
        /// Works like Subjects: each read makes a fresh unit of work and a full course list.
        /// </summary>
        private List<Course> Courses => new UnitOfWork().CourseRepository.GetAll().ToList();

        #endregion

        #region DefaultPageOrientation
        public override PageOrientation DefaultPageOrientation
        {
            get { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }

        #endregion

        #region CreateXml

        public override void CreateXml()
        {
			
			// The ReportType attribute holds the full runtime type name, e.g.
			// Zenmezo.Reports.WeekSchedulerReportIndividual.
			var root = this.MainDocument.CreateElement("Root");
            root.SetAttribute("ReportType", this.GetType().ToString());
            root.AppendChild(CreatePageheaderNode(this.reportFilter, Properties.Resources.NavBarItem_WeekScheduler));
                
			// The "lastName" variable is filled from the FullName setting, not from a separate
			// last-name value.
			root.AppendChild(CreateVariablesNode(new Dictionary<string, string>
			{
				{"name", Properties.Settings.Default.FirstName },
				{"lastName", Properties.Settings.Default.FullName },
			}));

            AppendNodeText(root, "ShowNotes", showNotes.ToString());
            // Only whether the filter has start and end dates is written, not the dates
            // themselves.
            var intervalStartHasValue = reportFilter.FromDate.HasValue;
            AppendNodeText(root, "IntervalStartHasValue", intervalStartHasValue.ToString());


            var intervalEndHasValue = reportFilter.ToDate.HasValue;
            AppendNodeText(root, "IntervalEndHasValue", intervalEndHasValue.ToString());

            AppendNodeText(root, "ShowTimesHasValue", _showTimes.ToString());

            var All = this.MainDocument.CreateElement("All");

            // Each read of ScheduleItems returns a newly sorted list, so the foreach walks a
            // separate copy from the one checked here.
            if (this.ScheduleItems != null) 
            {
                foreach (var scheduleItem in ScheduleItems)
                {
                    var iScheduleItem = this.MainDocument.CreateElement("ScheduleItem");

                    var xmlStartTimeElement = iScheduleItem.AppendChild(
                        this.MainDocument.CreateElement("StartTime"));
                    // Written without an offset or zone, e.g. an item at 14:05 gives a value
                    // ending in "T14:05:00".
                    xmlStartTimeElement.InnerText = scheduleItem.StartDate.ToString("yyyy-MM-ddTHH:mm:ss");


                    // The row count (Duration); 0 is treated as unset and omitted from the output.
                    if (scheduleItem.Duration != 0)
                    {
                        iScheduleItem.AppendChild(this.MainDocument.CreateElement("RowNumber"))
                            .AppendChild(this.MainDocument.CreateCDataSection(scheduleItem.Duration.ToString()));
                    }

                    // Hour is a zero-based slot index; negative values leave out the RowIndex
                    // element entirely.
                    var rowIndex = scheduleItem.Hour;

                    if (rowIndex >= 0)
                    {

                        var xmlRowIndexElement = this.MainDocument.CreateElement("RowIndex");
                        // The CDATA text is one-based, so Hour 0 becomes "1" and Hour 3 becomes
                        // "4".
                        var rowIndexStr = $"{rowIndex + 1}";

                        if (_showTimes)
                        {
                            // The hour is used directly as a position in ScheduleTimeItemViewModels, so it
                            // must be below that list's count; a larger index throws and aborts
                            // the whole report.
                            var timeItem = this.weekSchedulerViewModel.ScheduleTimeItemViewModels[rowIndex];
                            if (timeItem != null)
                            {
                                xmlRowIndexElement.SetAttribute("RowIndex",timeItem.Hour.ToString());
                                // Slot times are converted to local time before the base class's
                                // FormatTime formats them.
                                xmlRowIndexElement.SetAttribute("StartTime",FormatTime(timeItem.StartTime.ToLocalTime()));
                                xmlRowIndexElement.SetAttribute("EndTime",FormatTime(timeItem.EndTime.ToLocalTime()));
                            }
                        }

    
                        var xmlRowIndexCdataSection = this.MainDocument.CreateCDataSection(rowIndexStr);

                        // When _showTimes is false, the element has the one-based text but no
                        // attributes.
                        iScheduleItem.AppendChild(xmlRowIndexElement).AppendChild(xmlRowIndexCdataSection);
                    }

                    if (this._isColored)
                    {
                        
                        // Drops the first three characters of the colour's invariant string and
                        // prefixes "#"; for "#FF336699" that gives "#336699".
                        var itemcolor = string.Format("#{0}", scheduleItem.Background.ToString(CultureInfo.InvariantCulture).Substring(3));
                        iScheduleItem.SetAttribute("ColorCode", itemcolor);
                    }

                    // The item's Caption is written under the CustomerId element name.
                    var customerId = scheduleItem.Caption;

                    if (customerId != null)
                    {
                        var xmlCustomerIdElement = this.MainDocument.CreateElement("CustomerId");
                        var cdataSectionCustomerId = this.MainDocument.CreateCDataSection(customerId);


                        iScheduleItem.AppendChild(xmlCustomerIdElement).AppendChild(cdataSectionCustomerId);

                    }

                    var courseId = scheduleItem.CourseId;
                    if (courseId.HasValue)
                    {
                        // The course list is loaded once at this line for the item, then
                        // FirstOrDefault filters it in memory.
                        var courses = Courses.Where(c => c.Id == courseId);
                        // An id with no matching course still writes a CourseId element, holding
                        // an empty CDATA section.
                        var courseDescription = string.Empty;
                        if (courses.FirstOrDefault() != null)
                        {
                            courseDescription = courses.FirstOrDefault().Name;

                        }

                        var xmlCourseIdElement = this.MainDocument.CreateElement("CourseId");
                        var cdataSectionCourseId = this.MainDocument.CreateCDataSection(courseDescription);


                        iScheduleItem.AppendChild(xmlCourseIdElement).AppendChild(cdataSectionCourseId);
                    }

                    var subjectId = scheduleItem.SubjectId;
                    if (subjectId.HasValue)
                    {
                        // Same lookup as for courses: an unmatched subject id still writes an
                        // empty SubjectId element.
                        var subjects = Subjects.Where(s => s.Id == subjectId);
                        var subjectDescription = string.Empty;
                        if (subjects.FirstOrDefault() != null)
                        {
                            subjectDescription = subjects.FirstOrDefault().Name;
                        }

                        var xmlSubjectIdElement = this.MainDocument.CreateElement("SubjectId");
                        var cdataSectionSubjectId = this.MainDocument.CreateCDataSection(subjectDescription);

                        iScheduleItem.AppendChild(xmlSubjectIdElement).AppendChild(cdataSectionSubjectId);
                    }

                    var notes = scheduleItem.Note;
                    // Notes are written only when the item has one and the constructor's showNotes
                    // flag was true.
                    if (notes != null && showNotes)
                    {
                        var xmlNotesElement = this.MainDocument.CreateElement("Notes");
                        var cdataSectionNotes = this.MainDocument.CreateCDataSection(notes);

                        iScheduleItem.AppendChild(xmlNotesElement).AppendChild(cdataSectionNotes);
                    }

                    // The item's Description is written under the ExternalId element name.
                    var externalId = scheduleItem.Description;
                    if (externalId != null)
                    {
                        var xmlExternalIdElement = this.MainDocument.CreateElement("ExternalId");
                        var cdataSectionExternalId = this.MainDocument.CreateCDataSection(externalId);

                        iScheduleItem.AppendChild(xmlExternalIdElement).AppendChild(cdataSectionExternalId);
                    }

                    // This second subject pass writes the subject's Abbreviation rather than
                    // Name, under its own ItemSubjectId element.
                    var itemsubjectId = scheduleItem.SubjectId;

                    if (itemsubjectId != null)
                    {
                        // This is a second full subject load for the same item, separate from the
                        // one made for SubjectId.
                        var itemsubjects = Subjects.Where(s => s.Id == subjectId);
                        var itemsubjectDescription = string.Empty;
                        if (itemsubjects.FirstOrDefault() != null)
                        {
                            itemsubjectDescription = itemsubjects.FirstOrDefault().Abbreviation;
                        }

                        var xmlItemSubjectIdElement = this.MainDocument.CreateElement("ItemSubjectId");
                        var cdataSectionItemSubjectId = this.MainDocument.CreateCDataSection(itemsubjectDescription);

                        iScheduleItem.AppendChild(xmlItemSubjectIdElement).AppendChild(cdataSectionItemSubjectId);
                    }

                    // Elements are added in a fixed order per item, but each optional element may
                    // be missing, so consumers should not rely on position.
                    All.AppendChild(iScheduleItem);
                }
            }

            root.AppendChild(All);

            // XmlDocument accepts only one root element, so this method expects MainDocument to
            // have no root yet.
            this.MainDocument.AppendChild(root);
            // The file is written here; any exception earlier in the loop stops the method before
            // this line, so no file is written.
            this.MainDocument.Save(InputXmlFilePath);
        }


        #endregion

        #region LoadResources
        /// <summary>
        /// Adds nothing of its own; all resource loading comes from ReportBase.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();
        }
        #endregion
    }
}
