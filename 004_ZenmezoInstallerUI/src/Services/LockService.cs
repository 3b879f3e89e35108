/*
 * Runs an action under one static lock shared by all instances, so locked actions never overlap.
 */
using System;

namespace Zenmezo.Installer.UI.Services;

public class LockService
{
    private static readonly object sync = new();

    public void Lock(Action action)
    {
        lock (sync)
        {
            action.Invoke();
        }
    }
}
