/*
 * Runs an optional Action and reports whether one was there to run.
 */
using System;

namespace com.minera.Mvvm.Utilities
{
    public class ActionHelper
    {
        public static bool ExecuteAction(Action action)
        {
            if (action != null)
            {
                action.Invoke();
                return true;
            }

            return false;
        }
    }
}
