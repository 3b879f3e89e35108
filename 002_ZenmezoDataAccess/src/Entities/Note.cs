/*
 * Maps an observation note on a pupil and course, with an archive date, to a table. The Tag column
 * holds the note's categories as one comma-separated string. Categories parses that string on each
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities;

[Table]
public partial class Note : EntityBaseWithGenericId<Guid, Note>, ISync
{
    /// <summary>Observation evaluation.</summary>
    [Column, Nullable]
    public virtual Evaluation? Evaluation { get; set; }

    /// <summary>Observation tag.</summary>
    [Column, Nullable]
    public virtual string Tag { get; set; }

    /// <summary>Observation date.</summary>
    [Column, Nullable]
    public virtual DateTime? Date { get; set; }

    /// <summary>Observation comment.</summary>
    [Column, Nullable]
    public virtual string Comment { get; set; }

    /// <summary>Course guid.</summary>
    [Column, Nullable]
    public virtual Guid? CourseId { get; set; }

    /// <summary>Original course Id.</summary>
    [Column, Nullable]
    public virtual Guid? OriginalCourseId { get; set; }

    /// <summary>Pupil guid.</summary>
    [Column, Nullable]
    public virtual Guid? PupilId { get; set; }

    /// <summary>Archive date.</summary>
    [Column, Nullable]
    public virtual DateTime? ArchiveDate { get; set; }

    /// <summary>Buffer for the list of categories.</summary>
    [NotColumn]
    private readonly List<string> _categories = new();

    /// <summary>The categories as stored, comma-separated in Tag.</summary>
    [NotColumn]
    public virtual string CategoriesString => Tag;

    /// <summary>
    /// Returns the same shared buffer that Categories fills, not a copy.
    /// </summary>
    public List<string> GetOriginalTags() => Categories;

    /// <summary>If the note was archived.</summary>
    [NotColumn]
    public virtual bool IsArchived
    {
        get => ArchiveDate != null;
    }

    /// <summary>List of categories.</summary>
    [NotColumn]
    public virtual List<string> Categories
    {
        get
        {
            // Clearing first stops repeat reads from adding duplicates. It also means every list
            // handed out earlier is refilled by the next read.
            _categories.Clear();

            if (string.IsNullOrEmpty(CategoriesString))
                return _categories;

            // For example, Tag " a, b,,c" splits into " a", " b" and "c", and trimming gives "a",
            // "b" and "c". A whitespace-only entry such as " " is not removed here, so after
            // trimming it becomes "".
            var splitList = CategoriesString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            _categories.AddRange(splitList.Select(s => s.Trim()).ToList());

            return _categories;
        }
    }
}
