/*
 * Presents one test item and its test set as a bindable row in a pupil's marks view. The
 * constructor copies the test name, mark display value, comment and date into change-notifying
 * properties, while subject, area and period are assigned afterwards by the caller. Equality and
 * hashing use only the wrapped test item's Id, so separate instances over the same item compare
 * equal. The Mark property builds a new Mark from the current row state on every read, and
 * GetParticipantsCount queries the data layer through a short-lived unit of work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
    public class PupilTestItemViewModel : BindableBase, IEquatable<PupilTestItemViewModel>
    {
        /// <summary>
        /// Wrapped entities, fixed at construction; TestItemId writes through to _testItem, and
        /// Mark reads values from both.
        /// </summary>
        private readonly TestItem _testItem;
        private readonly TestSet _testSet;
        
        /// <summary>
        /// Either argument may be null: with no test set TestName stays null, and with no test item
        /// MarkDisplayValue, MarkComment and TestDate keep their defaults.
        /// </summary>
        public PupilTestItemViewModel(TestItem testItem, TestSet testSet)
        {
            _testItem = testItem;
            _testSet = testSet;

            if (testSet != null)
            {
                // The half-year (Period) is set by the pupil's marks view from the certification date.
                TestName = testSet.Name;
            }
            if (testItem != null)
            {
                MarkDisplayValue = testItem.DisplayValue;
                MarkComment = testItem.Comment;
                // A test item has no date of its own; it is the test set's date.
                TestDate = testSet?.Date ?? default(DateTime);
            }
        }

        /// <summary>
        /// One shared comparer instance, handed out through TestItemIdComparer for collections or
        /// LINQ calls that take an explicit comparer.
        /// </summary>
        private static readonly IEqualityComparer<PupilTestItemViewModel> TestItemIdComparerInternal =
            new TestItemIdEqualityComparer();

        public TestSet TestSet => _testSet;
        public TestItem TestItem => _testItem;
        public int Period { get; set; }
        private bool isMouseOverRow;

        public bool IsMouseOverRow
        {
            get { return isMouseOverRow; }
            set
            {
                // Raising only on a real change avoids redundant notifications while the pointer
                // moves within the same row.
                if (isMouseOverRow == value) return;
                isMouseOverRow = value;
                RaisePropertyChanged(() => IsMouseOverRow);
                Console.WriteLine($"IsMouseOverRow: {this}");
            }
        }

        /// <summary>
        /// this is here so it doesn't need to be set for export
        /// </summary>
        public Mark Mark
        {
            // Each read returns a fresh Mark, so edits to the returned object are not written back
            // to this row. It dereferences both _testItem and _testSet, so both must be non-null
            // when it is read.
            get
            {
                var result = new Mark();
                result.DisplayValue = MarkDisplayValue;
                result.Subject = Subject;
                result.AreaGroup = AreaGroup;
                result.SubjectArea = SubjectArea;
                result.Value = _testItem.Value;
                result.Weight = _testSet.Weight;
                result.TestDate = TestDate;
                return result;
            }
        }

        public bool IsDeleted { get; set; }
        public static IEqualityComparer<PupilTestItemViewModel> TestItemIdComparer => TestItemIdComparerInternal;

        /// <summary>
        /// Two rows are equal when their TestItemId matches, even if their display values or
        /// subjects differ.
        /// </summary>
        public bool Equals(PupilTestItemViewModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return TestItemId.Equals(other.TestItemId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check keeps a derived row type from comparing equal to a base one
            // with the same Id.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((PupilTestItemViewModel) obj);
        }

        public override int GetHashCode()
        {
            // The hash matches Equals, so TestItemId must not change while the row sits in a
            // hash-based collection.
            return TestItemId.GetHashCode();
        }

        public static bool operator ==(PupilTestItemViewModel left, PupilTestItemViewModel right)
        {
            // The two-argument Equals here is object.Equals, which returns true for two nulls and
            // false for one null before calling the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(PupilTestItemViewModel left, PupilTestItemViewModel right)
        {
            return !Equals(left, right);
        }

        public Guid TestItemId
        {
            get { return _testItem.Id; }
            // Setting the Id changes the underlying entity itself and raises no change
            // notification.
            set { _testItem.Id = value; }
        }

        private DateTime testDate;

        public DateTime TestDate
        {
            get { return testDate; }
            set
            {
                if (testDate == value) return;
                testDate = value;
                RaisePropertyChanged(() => TestDate);
            }
        }

        private string testName;

        public string TestName
        {
            get { return testName; }
            set
            {
                if (testName == value) return;
                testName = value;
                RaisePropertyChanged(() => TestName);
            }
        }

        public string TestSetComment
        {
            get
            {
                // Null, empty and whitespace-only comments all collapse to an empty string, so a
                // comment of "   " shows as "".
                if (TestSet != null)
                {
                    if (!string.IsNullOrWhiteSpace(TestSet.Comment))
                    {
                        return TestSet.Comment;
                    }
                }

                return string.Empty;
            }
        }

        public TestSetType TestSetType
        {
            get
            {
                // Without a test set the type falls back to NotDefined instead of failing.
                if (TestSet != null)
                {
                    return TestSet.TestSetType;
                }
                return TestSetType.NotDefined;
            }
        }

        public string TestSetTypeExplanation => TestSetType.AsString();

        public string AreaGroupName
        {
            get
            {
                if (AreaGroup != null)
                {
                    return AreaGroup.Name;
                }

                return string.Empty;
            }
        }

        public string SubjectAreaName
        {
            get
            {
                if (SubjectArea != null)
                {
                    return SubjectArea.Name;
                }

                return string.Empty;
            }
        }

        private string markDisplayValue;

        public string MarkDisplayValue
        {
            get { return markDisplayValue; }
            set
            {
                if (markDisplayValue == value) return;
                markDisplayValue = value;
                RaisePropertyChanged(() => MarkDisplayValue);
            }
        }

        private string markComment;

        public string MarkComment
        {
            get { return markComment; }
            set
            {
                if (markComment == value) return;
                markComment = value;
                RaisePropertyChanged(() => MarkComment);
            }
        }

        private AreaGroup areaGroup;

        public AreaGroup AreaGroup
        {
            get { return areaGroup; }
            set { areaGroup = value; }
        }

        private Subject subject;

        public Subject Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        private SubjectArea subjectArea;

        public SubjectArea SubjectArea
        {
            get { return subjectArea; }
            set { subjectArea = value; }
        }

        /// <summary>
        /// These Id helpers return Guid.Empty when the related entity is unset, so grouping or
        /// filtering by Id also works for rows without a subject or area.
        /// </summary>
        public Guid SubjectId => Subject != null ? Subject.Id : default(Guid);

        public Guid SubjectAreaId => SubjectArea != null ? SubjectArea.Id : default(Guid);

        public Guid AreaGroupId => AreaGroup != null ? AreaGroup.Id : default(Guid);

        public int GetParticipantsCount()
        {
            // Each call opens and disposes its own unit of work, so every call makes a fresh query
            // instead of reusing a cached count.
            using (var uow = UnitOfWorkFactory.CreateUnitOfWork())
            {
                return uow.TestItemRepository.Count(TestSet);
            }
        }

        /// <summary>
        /// Same Id-based rule as the instance Equals, offered as a separate comparer. The type
        /// check again keeps rows of different runtime types apart.
        /// </summary>
        private sealed class TestItemIdEqualityComparer : IEqualityComparer<PupilTestItemViewModel>
        {
            public bool Equals(PupilTestItemViewModel x, PupilTestItemViewModel y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                if (x.GetType() != y.GetType()) return false;
                return x.TestItemId.Equals(y.TestItemId);
            }

            public int GetHashCode(PupilTestItemViewModel obj)
            {
                // Consistent with Equals above; a null argument is not guarded here.
                return obj.TestItemId.GetHashCode();
            }
        }
    }
}
