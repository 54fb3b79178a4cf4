/*
 * Builds the list for the about screen: one read-only cell with the app version from the resolved
 * IVersionInfoService. The list is exposed through CellsVMs, whose setter raises a change
 * notification.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Amt2k.Protocol;

namespace Amt2k.Core.ViewModels
{
    public class VersionInfoViewModel : BaseCellViewModel
    {
        private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();

        public VersionInfoViewModel()
        {
           Title = "Sobre o AMT Mobile"; 
        }


        public ObservableCollection<CellViewModel> CellsVMs
        {
            get
            {
                return _cellsVMs;
            }
            set
            {
                _cellsVMs = value;
                RaisePropertyChanged(() =>this.CellsVMs);
            }
        }

        /// <summary>
        /// Because Init is async void, callers can't await it; the view sees the list when the
        /// setter raises its notification.
        /// </summary>
        public async void Init()
        {
            CellsVMs = await LoadCellVMs();
        }

		async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
			var cells = new List<CellViewModel>();


			// The service is resolved from the MvvmCross container each time the list is built.
			var version = Mvx.Resolve<IVersionInfoService>().GetVersion();

			// Marking the item as a read-only string makes the cell show the version as text only.
			var item = new Item() { TargetType = ItemType.K_IT_READ_ONLY_STRING, Value = version };
			cells.Add(new CellViewModel(item, null)
			{
				CellDisplayText = "Versão do aplicativo"
			});


            return cells.ToObservableCollection();
        }
    }


}
