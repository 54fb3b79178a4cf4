/*
 * Defines a callback that takes one untyped state object and returns nothing.
 */
namespace Amt2k.Core
{
    public delegate void TimerCallback(object state);
}
