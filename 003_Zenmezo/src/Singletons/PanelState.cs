/*
 * Holds the same two independent flags as GeneralPanelState, ShowPanel and InGeneral, both false
 * until set.
 */
namespace Singletons
{
    internal class PanelState
    {
        public bool ShowPanel
        {
            get;
            set;
        }
        public bool InGeneral
        {
            get;
            set;
        }
    }
}
