/*
 * Modes the mouse can be in while zooming and panning.
 */
namespace Zenmezo.SeatingPlanner.Controls.ZoomAndPan
{
    public enum MouseHandlingMode
    {
        /// <summary>
        /// None is 0, the default mode.
        /// </summary>
        None,
        DraggingRectangles,
        Panning,
        Zooming,
        DragZooming,
        Dragging
    }
}
