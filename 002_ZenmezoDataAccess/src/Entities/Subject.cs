/*
 * Maps one row of the "subject" table through LinqToDB attributes. Each row holds a subject's
 * name, abbreviation, course link and position, plus switches and weights for how marks are
 * averaged and certified. The constructor seeds those switches and the half-year weights, and
 * Combined is computed on read and kept out of the mapping.
 */
using System;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table("subject")]
    public class Subject : EntityBaseWithGenericId<Guid, Subject>, ISync
    {
        /// <summary>
        /// Average-based certification starts on, while standard certification, area weighting and
        /// the subject-area average start off. The second half-year weighs 2 against 1 for the
        /// first. UseGroupAvg, UseCertificationMarks, Weight and Position keep their type defaults
        /// of false and 0.
        /// </summary>
        public Subject()
        {
            this.UseWeightingByArea = false;
            this.UseSubjectAreaAvg = false;
            this.UseAvgCertificationCalculation = true;
            this.UseStandardCertificationCalculation = false;
            this.WeightingFirstHalfYear = 1;
            this.WeightingSecondHalfYear = 2;
        }
                        
            
        [Column("course_id")]
        [Nullable]
        public virtual Guid? CourseId{ get; set; }
    
    
        [Nullable]
        [Column("name")]
        public virtual String Name{ get; set; }
    
    
        [Nullable]
        [Column("abbreviation")]
        public virtual String Abbreviation{ get; set; }
    
    
        [Column("weight"), Nullable]
        public virtual Int32 Weight{ get; set; }
    
    
        [Column("weighting_by_area"), Nullable]
        public virtual Boolean UseWeightingByArea{ get; set; }
    
    
        [Column("position"), Nullable]
        public virtual Int32 Position{ get; set; }
    
    
        [Column("subject_area_avg"), Nullable]
        public virtual Boolean UseSubjectAreaAvg{ get; set; }
    
    
        [Column("group_avg"), Nullable]
        public virtual Boolean UseGroupAvg{ get; set; }
    
    
        [Column("avg_certification_calculation"), Nullable]
        public virtual Boolean UseAvgCertificationCalculation{ get; set; }
    
    
        [Column("standard_certification_calculation"), Nullable]
        public virtual Boolean UseStandardCertificationCalculation{ get; set; }
    
    
        [Column("certification_marks"), Nullable]
        public virtual Boolean UseCertificationMarks{ get; set; }
    
    
        [Column("weighting_first_half_year"), Nullable]
        public virtual Int32 WeightingFirstHalfYear{ get; set; }
    
    
        [Column("weighting_second_half_year"), Nullable]
        public virtual Int32 WeightingSecondHalfYear{ get; set; }
        
        
        /// <summary>
        /// Joins abbreviation and name for display, so "M" and "Mathematics" give "M
        /// (Mathematics)". If either part is null or whitespace, the abbreviation is returned as it
        /// stands, and it can itself be null or blank.
        /// </summary>
        [NotColumn]
        public virtual string Combined
        {
            get
            {
                if (String.IsNullOrWhiteSpace(this.Abbreviation) || String.IsNullOrWhiteSpace(this.Name))
                {
                    return this.Abbreviation;
                }
                
                return Abbreviation + " (" + this.Name + ")";
            }
        }
    }
}
