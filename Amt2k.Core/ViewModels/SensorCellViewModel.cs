using System.Windows.Input;
using Amt2k.Protocol.Models;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    /// <summary>
    /// Cell for a Sensors model. The model is fixed at construction and has no setter. Texts, flags
    /// and the command raise change notifications when assigned.
    /// </summary>
    public class SensorCellViewModel : MvxViewModel
    {
        /* Model it represent */
        private Sensors Model;

        /* Text to display */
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
                RaisePropertyChanged(() => CellDisplayText);
            }
        }

        /* Second text to display */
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

        /* Indicate the control is displaying a description text */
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

        /* Indicate the control is displaying an item related to a button or port */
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

        /* Indicate the control has a text to display */
        public bool CellHasDisplayText
        {
            // CellHasDisplayText and CellHasDisplayDescription are computed and raise no
            // notification of their own. A binding to either one is not told when the underlying
            // text changes.
            get { return !string.IsNullOrEmpty(_cellDisplayText); }
        }

        /* Indicate the control has a description text to display */
        public bool CellHasDisplayDescription
        {
            get { return !string.IsNullOrEmpty(_cellDisplayDescription); }
        }

        /* Actual model this control represents */
        public Sensors CurrentItemModel
        {
            get
            {
                return Model;
            }
        }

        private ICommand _itemCommand;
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
        /// Both arguments are optional. A command passed here is stored directly, so no ItemCommand
        /// change notification is raised, unlike with the setter.
        /// </summary>
        public SensorCellViewModel(Sensors model = null, ICommand itemCommand = null)
        {
            Model = model;
            _itemCommand = itemCommand;
        }
    }
}
