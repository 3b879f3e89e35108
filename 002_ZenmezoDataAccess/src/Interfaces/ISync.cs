using System;

namespace Zenmezo.DataAccess.Interfaces;

/// <summary>
/// Sync entities pair a Guid identity with a last-change time for comparing copies.
/// </summary>
public interface ISync
{
    /// <summary>
    /// Timestamp of the last update.
    /// </summary>
    public DateTime Modified { get; set; }
    
    /// <summary>
    /// Guid that uniquely identifies this entity.
    /// </summary>
    public Guid Id { get; set; }
}
