/*
 * Maps a test set row, which links it to a course, subject, subject area and mark scale, with a
 * date, name, comment, weight and TestSetType. An extension method turns a TestSetType into its
 * localized resource text for display.
 */
using System;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    /// <summary>
    /// Without a name argument, LINQ to DB uses the class name as the table name.
    /// </summary>
    [Table]
    public class TestSet : EntityBaseWithGenericId<Guid, TestSet>, Interfaces.ISync
    {
        public TestSet() { }

        #region Properties
        #region DB Properties
        [Column, Nullable]
        public virtual Guid? CourseId { get; set; }

        [Column, Nullable]
        public virtual Guid? SubjectId { get; set; }

        [Column, Nullable]
        public virtual Guid? SubjectAreaId { get; set; }

        [Column, Nullable]
        public virtual Guid? MarkScaleId { get; set; }

        [Column, Nullable]
        public virtual DateTime? Date { get; set; }

        [Column, Nullable]
        public virtual string Name { get; set; }

        [Column, Nullable]
        public virtual string Comment { get; set; }

        /// <summary>
        /// The property is a plain int, so a row with no stored weight cannot be represented by
        /// this property.
        /// </summary>
        [Column, Nullable]
        public virtual int Weight { get; set; }

        [Column, Nullable]
        public virtual TestSetType TestSetType { get; set; }
        #endregion
        #endregion
    }

    public static class TestSetTypeExtentions
    {
        /// <summary>
        /// Maps Single, Group and Course to their resource strings, which follow the current UI
        /// culture. Any other enum value skips every case and returns the empty string set at the
        /// start.
        /// </summary>
        public static string AsString(this TestSetType testSetType)
        {
            var strTestType = string.Empty;
            switch (testSetType)
            {
                case TestSetType.Single:
                    strTestType = Properties.Resources.TestSetType_Single;
                    break;
                case TestSetType.Group:
                    strTestType = Properties.Resources.TestSetType_GroupTest;
                    break;
                case TestSetType.Course:
                    strTestType = Properties.Resources.TestSetType_CourseTest;
                    break;
            }
            return strTestType;
        }
    }

}
