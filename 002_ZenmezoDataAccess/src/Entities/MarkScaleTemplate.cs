using System;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities;

/// <summary>
/// Template for one mark of a mark scale, tied to a mark system by MarkSystemTypeId. Equals
/// compares every stored property.
/// </summary>
[Table]
public class MarkScaleTemplate : EntityBaseWithGenericId<Guid, MarkScaleTemplate>, ISync
{
    /// <summary>Name of the MarkScaleTemplates.</summary>
    [Column, Nullable]
    public virtual string Name { get; set; }

     /// <summary>Guid of the MarkSystem.</summary>
    [Column, Nullable]
    public virtual Guid MarkSystemTypeId { get; set; }

    /// <summary>MarkScaleType.UpperBound, MarkScaleType.LowerBound or MarkScaleType.Range (e.g. 0-10, 41-50, 10-21).</summary>
    [Column, Nullable]
    public virtual MarkScaleType MarkScaleType { get; set; }

    /// <summary>Reachable value for this individual mark.</summary>
    [Column, Nullable]
    public virtual string Value { get; set; }

    /// <summary>Percentage that has to be reached.</summary>
    [Column, Nullable]
    public virtual string Percentage { get; set; }

    /// <summary>MaxValue (e.g. '11' for value '10-11' and 'inputInterval'/'outputInterval' for inputInterval in seconds and outputInterval in seconds).</summary>
    [Column, Nullable]
    public virtual double MaxValue { get; set; }

    /// <summary>Input interval for stopwatches.</summary>
    [Column, Nullable]
    public virtual double InputInterval { get; set; }

    /// <summary>Output interval for stopwatches.</summary>
    [Column, Nullable]
    public virtual double OutputInterval { get; set; }
    
    /// <summary>Default MarkScale of the MarkSystemTypes.</summary>
    [Column, Nullable]
    public virtual bool IsDefault { get; set; }

    /// <summary>True, if Uptrend is in use for this MarkSystem.</summary>
    [Column, Nullable]
    public virtual bool UseTrend { get; set; }

    /// <summary>True, if all marks are shown.</summary>
    [Column, Nullable]
    public virtual bool ShowAllMarks { get; set; }

    /// <summary>Indicates how to display marks or in, or maybe which kind ofE-Marks.</summary>
    [Column, Nullable]
    public virtual MarkViewType MarkViewType { get; set; }

    /// <summary>Percentage as string for E-Marks A.</summary>
    [Column, Nullable]
    public virtual string DetailedPercentage { get; set; }
    
    /// <summary>Value as string for E-Marks.</summary>
    [Column, Nullable]
    public virtual string DetailedValue { get; set; }

    /// <summary>Checks for equality of two MarkScaleTemplates in every property.</summary>
    /// <param name="obj">MarkScaleTemplate to compare to.</param>
    /// <returns>true if equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
        // The cast yields null for null or for any other type, so both make Equals return false.
        var fromDb = obj as MarkScaleTemplate;

        // Doubles are compared within 0.001 rather than exactly, so values that differ only by
        // float rounding after a database round trip still count as equal.
        return fromDb != null &&
               obj != null &&
               Id == fromDb.Id &&
               Name == fromDb.Name &&
               MarkSystemTypeId == fromDb.MarkSystemTypeId &&
               MarkScaleType == fromDb.MarkScaleType &&
               Value == fromDb.Value &&
               Percentage == fromDb.Percentage &&
               DetailedPercentage == fromDb.DetailedPercentage &&
               DetailedValue == fromDb.DetailedValue &&
               Math.Abs(MaxValue - fromDb.MaxValue) < 0.001 &&
               Math.Abs(InputInterval - fromDb.InputInterval) < 0.001 &&
               Math.Abs(OutputInterval - fromDb.OutputInterval) < 0.001 &&
               ShowAllMarks == fromDb.ShowAllMarks &&
               MarkViewType == fromDb.MarkViewType &&
               IsDefault == fromDb.IsDefault &&
               UseTrend == fromDb.UseTrend;
    }
    /// <summary>
    /// Only Id feeds the hash, so it stays consistent with Equals: equal templates share an Id.
    /// Templates that differ only in other fields collide, which is allowed.
    /// </summary>
    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
