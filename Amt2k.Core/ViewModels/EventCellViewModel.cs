/*
 * Holds display state for one list cell tied to an event: text, description, sub-text and two
 * flags, each setter storing its value and raising a change notification for that property. The
 * cell also carries a command it can invoke. The CellHas… properties are read-only and are worked
 * out from the stored strings on each read.
 */
using System.Windows.Input;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class EventCellViewModel : MvxViewModel
    {
        #region Model

        /// <summary>
        /// Set only by the constructor and may be null.
        /// </summary>
        private Event Model;
        #endregion

        #region Fields
        private ICommand _itemCommand;
        private string _cellDisplayText;
        private string _cellDisplayDescription;
        private bool _cellIsDescription;
        private bool _cellIsDisplayItem;
        private string _cellDisplaySubText;
        #endregion

        #region Properties


        public string CellDisplayText
        {
            get { return _cellDisplayText; }
            set
            {
                _cellDisplayText = value;
                RaisePropertyChanged(() => CellDisplayText);
            }
        }

        public string CellDisplayDescription
        {
            get { return _cellDisplayDescription; }
            set
            {
                _cellDisplayDescription = value;
                RaisePropertyChanged(() => CellDisplayDescription);
            }
        }


        public bool CellIsDescription
        {
            get { return _cellIsDescription; }
            set
            {
                _cellIsDescription = value;
                RaisePropertyChanged(() => CellIsDescription);
            }
        }

        public bool CellIsDisplayItem
        {
            get { return _cellIsDisplayItem; }
            set
            {
                _cellIsDisplayItem = value;
                RaisePropertyChanged(() => CellIsDisplayItem);
            }
        }

        public string CellDisplaySubText
        {
            get { return _cellDisplaySubText; }
            set
            {
                _cellDisplaySubText = value;
                RaisePropertyChanged(() => CellDisplaySubText);
            }
        }

        /// <summary>
        /// Worked out on each read from the backing field, so null and empty text both give false.
        /// </summary>
        public bool CellHasDisplayText
        {
            get { return !string.IsNullOrEmpty(_cellDisplayText); }
        }

        public bool CellHasDisplayDescription
        {
            get { return !string.IsNullOrEmpty(_cellDisplayDescription); }
        }

        public bool CellHasDisplaySubText
        {
            get { return !string.IsNullOrEmpty(_cellDisplaySubText); }
        }
        public ICommand ItemCommand
        {
            get { return _itemCommand; }
            set
            {
                _itemCommand = value;
                RaisePropertyChanged(() => ItemCommand);
            }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are optional. The command goes straight into the backing field, so no
        /// change notification is raised during construction.
        /// </summary>
        public EventCellViewModel(Event model = null, ICommand itemCommand = null)
        {
            Model = model;

            _itemCommand = itemCommand;
        }
        #endregion

    }
}
