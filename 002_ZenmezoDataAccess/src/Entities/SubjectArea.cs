/*
 * Maps a row of the "subject_area" table through LinqToDB, linking an optional subject and area
 * group to a name, abbreviation and integer weight, with no logic of its own.
 */
using System;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table("subject_area")]
    public class SubjectArea : EntityBaseWithGenericId<Guid, SubjectArea>, ISync
    {
        public SubjectArea()
        {
        }
        
        /// <summary>
        /// Both links are nullable Guids, so a row can carry neither, one or both.
        /// </summary>
        [Column("subject_id"),Nullable]
        public virtual Guid? SubjectId{ get; set; }
    
    
        [Column("area_group_id"),Nullable]
        public virtual Guid? AreaGroupId{ get; set; }
    
    
        [Nullable]
        [Column("name")]
        public virtual String Name{ get; set; }
    
    
        [Nullable]
        [Column("abbreviation")]
        public virtual String Abbreviation{ get; set; }
        
        
         [Column("weight"),Nullable]
        public virtual Int32 Weight{ get; set; }
    }
}
