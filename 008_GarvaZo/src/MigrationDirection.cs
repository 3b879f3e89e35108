/*
 * Marks whether a migration step is applied (Up) or reverted (Down).
 */
namespace GarvaZo
{
    public enum MigrationDirection
    {
        Up,
        Down
    }
}
