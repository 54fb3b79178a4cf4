/*
 * Declares a delegate with no return value that takes one untyped state object.
 */
using System.Threading;

namespace Amt2k.Protocol
{
    /// <summary>
    /// Code inside this namespace resolves this name here, ahead of the same-named delegate in
    /// System.Threading.
    /// </summary>
    public delegate void TimerCallback(object state);
}
