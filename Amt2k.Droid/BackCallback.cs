/*
 * Wraps an Action as an Android back-navigation callback that runs it on each back invocation.
 */
using System;

internal class BackCallback : Java.Lang.Object, Android.Window.IOnBackInvokedCallback
{
    private readonly Action action;
    public BackCallback(Action action)
    {
        this.action = action;
    }

    public void OnBackInvoked()
    {
        action.Invoke();
    }
}
