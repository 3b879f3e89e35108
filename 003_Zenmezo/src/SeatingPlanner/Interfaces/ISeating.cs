/*
 * A seat on the plan with position, rotation and state flags, all settable.
 */
namespace Zenmezo.SeatingPlanner.Interfaces
{
    public interface ISeating
    {
        bool IsAssigned { get; set; }

        double PosX { get; set; }

        double PosY { get; set; }

        bool IsTeacher { get; set; }

        /// <summary>
        /// Angle and the positions are doubles, so fractional coordinates are allowed.
        /// </summary>
        double Angle { get; set; }

        bool IsRotating { get; set; }

        bool IsChecked { get; set; }
    }
}
