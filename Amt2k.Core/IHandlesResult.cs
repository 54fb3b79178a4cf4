/*
 * Lets a type receive a view model that is handed back as a result.
 */
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core
{
    public interface IHandlesResult
    {
        void HandlesResult(IMvxViewModel model);
    }
}
