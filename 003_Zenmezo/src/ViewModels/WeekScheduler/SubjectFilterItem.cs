/*
 * Pairs a required course with an id and display name for the week scheduler's subject filter; the
 * constructor turns a null name into an empty string and rejects a null course, so CourseName
 * always has a course to read from.
 */
using Zenmezo.DataAccess.Entities;
using System;

namespace Zenmezo.ViewModels.WeekScheduler
{
    public class SubjectFilterItem : IFilterItem
    {
        public SubjectFilterItem(Guid id, string displayName, Course course)
        {
            Id = id;
            DisplayName = displayName ?? string.Empty;
            if (course == null)
            {
                throw new ArgumentNullException("course");
            }
            Course = course;
        }

        public Guid Id { get; }
        public string DisplayName { get; }
        public Course Course { get; }
        public string CourseName { get => Course.Name; }
    }
}
