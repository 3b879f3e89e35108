/*
 * Wraps one UpdateInfo that is set once in the constructor and exposed read-only; a null argument
 * is stored as given.
 */
using Zenmezo.Updater.Models;

namespace Zenmezo.Messages
{
    public class NewVersionAvailableMessage
    {
        private readonly UpdateInfo _updateInfo;

        public NewVersionAvailableMessage(UpdateInfo updateInfo)
        {
            _updateInfo = updateInfo;
        }

        public UpdateInfo UpdateInfo => _updateInfo;
    }
}
