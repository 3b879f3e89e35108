/*
 * A serializable filter for notes that adds a tag list, an evaluation list and a single tag to the
 * fields of FilterCriteriaBase. Each setter raises OnPropertyChanged only when the new value
 * differs. The copy constructor gives the copy its own lists, so adding to or removing from the
 * copy's lists leaves the source's lists unchanged.
 */
using System;
using System.Collections.Generic;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels
{
    [Serializable]
    public class NoteFilterCriteria : FilterCriteriaBase
    {
        private string _tag;

        private List<Evaluation> _evaluations;
        private List<string> _tags;

        public NoteFilterCriteria()
        {
            _tags = new List<string>();
            _evaluations = new List<Evaluation>();
        }

        /// <summary>
        /// Copies the date range, interval, pupil and course, plus the contents of both lists; Tag
        /// is not copied, so it starts as null.
        /// </summary>
        public NoteFilterCriteria(NoteFilterCriteria noteFilterCriteria) : this()
        {
            FromDate = noteFilterCriteria.FromDate;
            ToDate = noteFilterCriteria.ToDate;
            DateRangeIntervalItem = noteFilterCriteria.DateRangeIntervalItem;
            PupilId = noteFilterCriteria.PupilId;
            CourseId = noteFilterCriteria.CourseId;
            _tags = new List<string>();

            foreach (string tag in noteFilterCriteria.Tags)
            {
                Tags.Add(tag);
            }

            // use own(!) datasource for evaluations!
            _evaluations = new List<Evaluation>();
            foreach (Evaluation evaluation in noteFilterCriteria.Evaluations)
            {
                Evaluations.Add(evaluation);
            }
        }

        public List<Evaluation> Evaluations
        {
            get => _evaluations;
            set
            {
                // This compares references: assigning a different list with equal contents still
                // raises the event, but changing the current list in place raises nothing.
                if (_evaluations != value)
                {
                    _evaluations = value;
                    OnPropertyChanged(nameof(Evaluations));
                }
            }
        }

        public List<string> Tags
        {
            get => _tags;
            set
            {
                if (_tags != value)
                {
                    _tags = value;
                    OnPropertyChanged(nameof(Tags));
                }
            }
        }

        public string Tag
        {
            get => _tag;
            set
            {
                // String equality compares by value, so assigning an equal string raises no event.
                if (_tag == value)
                {
                    return;
                }

                _tag = value;
                OnPropertyChanged(nameof(Tag));
            }
        }
    }
}
