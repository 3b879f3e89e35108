/*
 * Distinguishes folders from files; an unset value defaults to Folder.
 */
namespace Zenmezo.DataAccess.Entities;

public enum DocumentType
{
    Folder,
    File
}
