using System;
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities;

/// <summary>
/// Tag that can be put on a note; IsUserdefined marks tags created by the user.
/// </summary>
[Table]
public class NoteTag : EntityBaseWithGenericId<Guid, NoteTag>, ISync
{
    /// <summary>Name of the NoteTag.</summary>
    [Column, Nullable]
    public virtual string Name { get; set; }

    /// <summary>True, if the NoteTag was user defined.</summary>
    [Column, Nullable]
    public virtual bool IsUserdefined { get; set; }

    /// <summary>String representation of the NoteTag.</summary>
    /// <returns>String representation of the NoteTag.</returns>
    public override string ToString()
    {
        // Returns Name unchanged, so the result is null when Name is null.
        return Name;
    }
}
