using System;
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities;

/// <summary>
/// Rounding and trend settings for one mark system type, linked by MarkSystemTypeId and
/// synchronised like the other entities.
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
}
