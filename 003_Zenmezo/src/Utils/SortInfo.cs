/*
 * Holds one sort criterion for items of type T: a selector returning the key to compare, plus a
 * direction that starts as Ascending.
 */
using System;
using System.ComponentModel;

namespace Zenmezo.Utils
{
    public class SortInfo<T>
    {
        public SortInfo()
        {
            Direction = ListSortDirection.Ascending;
        }
        /// <summary>
        /// Stays null until assigned, since the constructor sets only Direction.
        /// </summary>
        private Func<T, object> field;

        public Func<T, object> Field
        {
            get => field;set => field = value;
        }

        private ListSortDirection direction;

        public ListSortDirection Direction
        {
            get => direction;set => direction = value;
        }
    }



}
