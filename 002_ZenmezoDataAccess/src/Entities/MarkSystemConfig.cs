/*
 * Defines the stored configuration of a mark system type as a LinqToDB entity with a Guid key.
 * Only the properties marked [Column] go to and from the table: the type id, digit count, rounding
 * flags, trend flag and trend value. The properties marked [NotColumn] live only on the object in
 * memory. Code that reads these settings must therefore set them after each load.
 */
using System;
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities;

/// <summary>
/// [Table] gives no name, so LinqToDB maps the class to a table with the class name.
/// </summary>
[Table]
public class MarkSystemConfig : EntityBaseWithGenericId<Guid, MarkSystemConfig>, ISync
{
    /// <summary>Guid of the MarkSystemType.</summary>
    [Column, Nullable]
    public virtual Guid MarkSystemTypeId { get; set; }

    /// <summary>See MarkSystemType.cs -> Digits.</summary>
    [Column, Nullable]
    public virtual int Digits { get; set; }

    /// <summary>See MarkSystemType.cs -> UseRounding.</summary>
    [Column, Nullable]
    public virtual bool UseRounding { get; set; }

    /// <summary>True if rounding up, false if rounding down.</summary>
    [Column, Nullable]
    public virtual bool IsRoundingUp { get; set; }

    /// <summary>See MarkSystemType.cs -> UseTrend.</summary>
    [Column, Nullable]
    public virtual bool UseTrend { get; set; }

    /// <summary>See MarkSystemType.cs -> TrendValue.</summary>
    [Column, Nullable]
    public virtual double TrendValue { get; set; }

    // Settings that single mark systems set in their defaults or read; kept in memory only, not stored.
    [NotColumn] public virtual bool AddDown { get; set; }
    /// <summary>
    /// [NotColumn] keeps LinqToDB from reading or writing these flags, so a freshly loaded instance
    /// has every one of them set to false.
    /// </summary>
    [NotColumn] public virtual bool AddUp { get; set; }
    [NotColumn] public virtual bool AdjustIfNoneCertificatedOfMax { get; set; }
    [NotColumn] public virtual bool BonusPointsAvailable { get; set; }
    [NotColumn] public virtual bool CanHaveNegativeTrends { get; set; }
    [NotColumn] public virtual bool CountJumpPenalties { get; set; }
    [NotColumn] public virtual bool DisplayZeroBasedMarkValue { get; set; }
    [NotColumn] public virtual bool HasGradingMark { get; set; }
    [NotColumn] public virtual bool HasToPassLastExam { get; set; }
    [NotColumn] public virtual bool HasTrendOfGrows { get; set; }
    [NotColumn] public virtual bool IfNextMarkLowerThanPreNotCount { get; set; }
    [NotColumn] public virtual bool IsCertificationMarkUpgradingEnabled { get; set; }
    [NotColumn] public virtual bool IsChartFitMode { get; set; }
    [NotColumn] public virtual bool IsChartToolTipInverted { get; set; }
    [NotColumn] public virtual bool IsChartToolTipOnSerialPointMode { get; set; }
    [NotColumn] public virtual bool IsFirstItemTrend { get; set; }
    [NotColumn] public virtual bool IsMarkTrendValuesEnabled { get; set; }
    [NotColumn] public virtual bool LatterMarkFillingMethodIsCurrentMark { get; set; }
    [NotColumn] public virtual bool NegativeMarks { get; set; }
    [NotColumn] public virtual bool PassingMark { get; set; }
    [NotColumn] public virtual bool StartLiftPenalty { get; set; }
    [NotColumn] public virtual bool ThereArentFreeChoiceLessonForEverySemester { get; set; }
    [NotColumn] public virtual bool UseAlphaRounding { get; set; }
    [NotColumn] public virtual bool UserDefine { get; set; }
    /// <summary>
    /// These doubles are not stored either, so after a load they read 0.0; callers cannot tell
    /// whether 0 is a real setting or just never set.
    /// </summary>
    [NotColumn] public virtual double BestMark { get; set; }
    [NotColumn] public virtual double CertificationMarkMinMark { get; set; }
    [NotColumn] public virtual double ChartFitMinHeightRate { get; set; }
    [NotColumn] public virtual double ChartMinScaleLineWidthRate { get; set; }
    [NotColumn] public virtual double ChartUnifiedScale { get; set; }
    [NotColumn] public virtual double ExcellenceThreshold { get; set; }
    [NotColumn] public virtual double ExpectMark { get; set; }
    [NotColumn] public virtual double GradingMark { get; set; }
    [NotColumn] public virtual double MarkClip { get; set; }
    [NotColumn] public virtual double MinMarkForTrends { get; set; }
    [NotColumn] public virtual double PointsInNecessarySections { get; set; }
    [NotColumn] public virtual double RoundingBase { get; set; }
    [NotColumn] public virtual double RunePenalty { get; set; }
    [NotColumn] public virtual double TeamWorkCourseMarkSum { get; set; }
    [NotColumn] public virtual double TrendMarkColorSum { get; set; }
    /// <summary>
    /// An int that is not stored, so it is 0 after a load.
    /// </summary>
    [NotColumn] public virtual int NumberOfCertificationMarks { get; set; }
    /// <summary>
    /// Not stored, so it is null until set in memory.
    /// </summary>
    [NotColumn] public virtual string MarkScale { get; set; }
}
