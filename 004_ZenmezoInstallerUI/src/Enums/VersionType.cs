/*
 * Three-way version comparison result: Equal 0, Lower 1, Higher 2.
 */
namespace Zenmezo.Installer.UI.Enums
{
    public enum VersionType
    {
        Equal,
        Lower,
        Higher
    }
}
