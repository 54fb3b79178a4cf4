/*
 * Wraps a Zone model for one list cell. It adds display text, a description, display flags and a
 * tap command, all bindable and raising change notifications. The model itself is read-only from
 * outside and is set only through the constructor.
 */
using Amt2k.Protocol.Models;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Helpers;

namespace Amt2k.Core.ViewModels
{
    public class ZoneCellViewModel : MvxViewModel
    {
		private Amt2k.Protocol.Models.Zone Model;

        /// <summary>
        /// Returns the wrapped zone unchanged. It is null when the cell was built without a model.
        /// </summary>
        public Zone CurrentItemModel
        {
            get { return Model; }
        }


        string _cellDisplayText;
        public string CellDisplayText
        {
            get { return _cellDisplayText; }
            set { _cellDisplayText = value; RaisePropertyChanged(() => CellDisplayText); }
        }

        string _cellDisplayDescription;
        public string CellDisplayDescription
        {
            get { return _cellDisplayDescription; }
            set { _cellDisplayDescription = value; RaisePropertyChanged(() => CellDisplayDescription); }
        }

        bool _cellIsDescription;
        public bool CellIsDescription
        {
            get { return _cellIsDescription; }
            set { _cellIsDescription = value; RaisePropertyChanged(() => CellIsDescription); }
        }

        bool _cellIsDisplayItem;
        public bool CellIsDisplayItem
        {
            get { return _cellIsDisplayItem; }
            set { _cellIsDisplayItem = value; RaisePropertyChanged(() => CellIsDisplayItem); }
        }

        /// <summary>
        /// Worked out on each read from the backing field: null or "" gives false.
        /// </summary>
        public bool CellHasDisplayText
        {
            get { return !string.IsNullOrEmpty(_cellDisplayText); }
        }

        /// <summary>
        /// Same rule as CellHasDisplayText, applied to the description.
        /// </summary>
        public bool CellHasDisplayDescription
        {
            get { return !string.IsNullOrEmpty(_cellDisplayDescription); }
        }

		ICommand _itemCommand;
		public ICommand ItemCommand
		{
			get { return _itemCommand; }
			set
			{
				_itemCommand = value;
				RaisePropertyChanged(() => ItemCommand);
			}
		}

		/// <summary>
		/// Both arguments may be omitted. The command is stored in the backing field directly, so
		/// no ItemCommand change is raised during construction.
		/// </summary>
		public ZoneCellViewModel(Zone model = null, ICommand itemCommand = null)
        {
            Model = model;
			_itemCommand = itemCommand;
        }
    }
}
