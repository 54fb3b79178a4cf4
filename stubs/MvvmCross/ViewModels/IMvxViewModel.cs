// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.IMvxViewModel, IMvxBundle, MvxBundle): a view model as the
// loader drives it, and the parameters it is shown with (name -> text).
using System.Collections.Generic;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void Init(IMvxBundle parameters);
        void Start();
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; private set; }
    }
}
