/*
 * Gives the NetSDK a Java-backed object that implements its disconnect callback interface, built
 * from a supplied two-pointer action.
 */
using System;
using Com.Company.NetSDK;

namespace Amt2k.Droid.Services;

public class DahuaDisconnectionCallback : Java.Lang.Object, ICB_fDisConnect
{

    Action<IntPtr, IntPtr> _searchDevicesCBs;
    public DahuaDisconnectionCallback(Action<IntPtr, IntPtr> searchDevicesCBs)
    {
        _searchDevicesCBs = searchDevicesCBs;
    }

    public void Invoke(long p0, string? p1, int p2)
    {
        
    }
}
