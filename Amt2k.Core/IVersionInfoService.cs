/*
 * Exposes a single call that returns the version as a string.
 */
namespace Amt2k.Core
{
    public interface IVersionInfoService
    {
        string GetVersion();
    }
}
