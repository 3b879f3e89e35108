/*
 * Holds two independent settable flags, ShowPanel and InGeneral, and both are false until set.
 */
namespace Singletons
{
    internal class GeneralPanelState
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
