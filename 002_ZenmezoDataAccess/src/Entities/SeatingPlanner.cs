using System;
using LinqToDB;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    /// <summary>
    /// One seat on a course's seating plan, optionally holding a pupil.
    /// </summary>
    [LinqToDB.Mapping.Table]
    public class SeatingPlanner : EntityBaseWithGenericId<System.Guid, SeatingPlanner>, Zenmezo.DataAccess.Interfaces.ISync
    {
        public SeatingPlanner()
        { }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual Guid CourseId { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual Guid? PupilId { get; set; }

        /// <summary>
        /// X Position in the course plan
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual double PosX { get; set; }

        /// <summary>
        /// Y Position in the course plan
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual double PosY { get; set; }

        /// <summary>
        /// IsAssigned. Pupil filled
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual Boolean IsAssigned { get; set; }

        /// <summary>
        /// PosX Angle relatively to the source point
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual double Angle { get; set; }
    }
}
