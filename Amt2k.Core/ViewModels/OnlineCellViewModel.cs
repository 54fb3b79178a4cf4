/*
 * An empty class with only a parameterless constructor; it holds no state.
 */
namespace Amt2k.Core.ViewModels
{
    public class OnlineCellViewModel
    {

        public OnlineCellViewModel()
        {

        }


    }
}
