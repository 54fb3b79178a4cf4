/*
 * Holds the display state of one row in the controls list: the Controls model it was built from,
 * the text and description shown, two flags, and the command run when the row is tapped. Every
 * settable property raises a change notification so bound views update. The two CellHas...
 * properties are computed on read from the text fields. ControlsListViewModel builds one of these
 * per control and runs ItemCommand through its own CellCommand.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;

using Cirrious.MvvmCross.ViewModels;

using Amt2k.Protocol.Models;

namespace Amt2k.Core.ViewModels
{
	public class ControlCellViewModel : MvxViewModel
	{
		#region Properties

        /// <summary>
        /// Assigned only in the constructor and exposed read-only, so the model never changes after
        /// construction; it is null when no model is passed.
        /// </summary>
        private Controls Model;
        public Controls CurrentItemModel
        {
            get
            {
                return this.Model;
            }
        }

        #region Cell Display Properties
        private string _cellDisplayText;
        public string CellDisplayText
        {
            get
            {
                return _cellDisplayText;
            }
            set
            {
                _cellDisplayText = value;
                // Only CellDisplayText is announced here; CellHasDisplayText reads the same field
                // but gets no notification of its own.
                RaisePropertyChanged(() => CellDisplayText);
            }
        }

        private string _cellDisplayDescription;
        public string CellDisplayDescription
        {
            get
            {
                return _cellDisplayDescription;
            }
            set
            {
                _cellDisplayDescription = value;
                RaisePropertyChanged(() => CellDisplayDescription);
            }
        }

        private bool _cellIsDescription;
        public bool CellIsDescription
        {
            get
            {
                return _cellIsDescription;
            }
            set
            {
                _cellIsDescription = value;
                RaisePropertyChanged(() => CellIsDescription);
            }
        }
        private bool _cellIsDisplayItem;
        public bool CellIsDisplayItem
        {
            get
            {
                return _cellIsDisplayItem;
            }
            set
            {
                _cellIsDisplayItem = value;
                RaisePropertyChanged(() => CellIsDisplayItem);
            }
        }
        public bool CellHasDisplayText
        {
            get
            {
                // Null and the empty string both give false; a string of spaces gives true.
                return !string.IsNullOrEmpty(_cellDisplayText);
            }
        }
        public bool CellHasDisplayDescription
        {
            get
            {
                return !string.IsNullOrEmpty(_cellDisplayDescription);
            }
        }
        #endregion


        private System.Windows.Input.ICommand _itemCommand;
        public System.Windows.Input.ICommand ItemCommand
        {
            get
            {
                return _itemCommand;
            }
            set
            {
                _itemCommand = value;
                RaisePropertyChanged(() => ItemCommand);
            }
        }



        #endregion
        public ControlCellViewModel(Controls model = null, System.Windows.Input.ICommand itemCommand = null)
		{
            this.Model = model;
            // Assigns the field, not the property, so no notification is raised here; setting
            // ItemCommand in an object initializer afterwards does raise one.
            _itemCommand = itemCommand;

		}

	}
}
