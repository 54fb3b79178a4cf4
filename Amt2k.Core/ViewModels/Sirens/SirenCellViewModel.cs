/*
 * Holds what one siren-list row needs: a Sirens model, the command run when the row is chosen, and
 * the text and flags the view binds to. Each settable property raises a change notification.
 * CellHasDisplayText and CellHasDisplayDescription are computed from the backing strings and raise
 * no notification of their own.
 */
using System.Windows.Input;
using Amt2k.Protocol.Models;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{    
    public class SirenCellViewModel : MvxViewModel
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only through CurrentItemModel.
        /// </summary>
        private Sirens Model;

        public Sirens CurrentItemModel
        {
            get { return Model; }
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

        #region

        private string _cellDisplayText;
        public string CellDisplayText
        {
            get { return _cellDisplayText; }
            set
            {
                _cellDisplayText = value;
                RaisePropertyChanged(() => CellDisplayText);
            }
        }

        private string _cellDisplayDescription;
        public string CellDisplayDescription
        {
            get { return _cellDisplayDescription; }
            set
            {
                _cellDisplayDescription = value;
                RaisePropertyChanged(() => CellDisplayDescription);
            }
        }

        private bool _cellIsDescription;
        public bool CellIsDescription
        {
            get { return _cellIsDescription; }
            set
            {
                _cellIsDescription = value;
                RaisePropertyChanged(() => CellIsDescription);
            }
        }

        private bool _cellIsDisplayItem;
        public bool CellIsDisplayItem
        {
            get { return _cellIsDisplayItem; }
            set
            {
                _cellIsDisplayItem = value;
                RaisePropertyChanged(() => CellIsDisplayItem);
            }
        }


        /// <summary>
        /// True for any non-null, non-empty text, whitespace included.
        /// </summary>
        public bool CellHasDisplayText
        {
            get { return !string.IsNullOrEmpty(_cellDisplayText); }
        }

        /// <summary>
        /// Follows _cellDisplayDescription the same way CellHasDisplayText follows the display
        /// text.
        /// </summary>
        public bool CellHasDisplayDescription
        {
            get { return !string.IsNullOrEmpty(_cellDisplayDescription); }
        }
        #endregion

        /// <summary>
        /// Both arguments are optional. The constructor writes the command's backing field
        /// directly, so no change notification is raised.
        /// </summary>
        public SirenCellViewModel(Sirens model = null, ICommand itemCommand = null)
        {
            Model = model;
            _itemCommand = itemCommand;
        }
    }
}
