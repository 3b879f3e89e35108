/*
 * Maps a table row that pairs an integer Hour with a StartTime and an EndTime. The class holds
 * only these mapped columns and a parameterless constructor, with no logic of its own.
 */
using System;
using LinqToDB;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    [LinqToDB.Mapping.Table]
    public class ScheduleTimeItem : EntityBaseWithGenericId<System.Guid, ScheduleTimeItem>, Zenmezo.DataAccess.Interfaces.ISync
    {
        public ScheduleTimeItem()
        { }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual int Hour { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual DateTime StartTime { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual DateTime EndTime { get; set; }
    }
}
