/*
 * Maps one pupil's result within a test set to a table row. It holds links to the test set and the
 * pupil, the raw Value, an optional Score, display text and a comment.
 */
using System;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class TestItem : EntityBaseWithGenericId<Guid, TestItem>, Interfaces.ISync
    {
        public TestItem()
        {
        }

        #region Properties
        #region RDMDB properties
        [Column, Nullable]
        public virtual Guid? TestSetId { get; set; }

        [Column, Nullable]
        public virtual Guid? PupilId { get; set; }

        [Column, Nullable]
        public virtual double Value { get; set; }

        [Column, Nullable]
        public virtual double? Score { get; set; }

        [Column, Nullable]
        public virtual string DisplayValue { get; set; }

        [Column, Nullable]
        public virtual string Comment { get; set; }
        #endregion

        #region UI Properties
        /// <summary>
        /// Although it is grouped under the UI properties, the Column attribute maps this property
        /// to the table like the others.
        /// </summary>
        [Nullable, Column]
        public virtual string PupilFullname { get; set; }
        #endregion
        #endregion

    }
}
