/*
 * Wraps a Pgm model for a cell, exposing its name and its activation item for binding. The command
 * is exposed as well and raises change notifications when set.
 */
using System;
using Amt2k.Protocol.Models;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Core.Helpers;

namespace Amt2k.Core.ViewModels
{
	
	public class PgmCellViewModel : MvxViewModel
	{
		/// <summary>
		/// Both the constructor and its default allow null. PgmName, PgmIsActive and
		/// PgmActivationEventValue dereference it without a check, while IsToggle only checks
		/// Active.
		/// </summary>
		private Pgm Model;

        public string PgmName
        {
            get { return Model.Name; }
            set
            {
                Model.Name = value;
                RaisePropertyChanged(() => PgmName);
            }
        }

        public bool PgmIsActive
        {
            // Convert.ToBoolean parses the string value. "True" or "true" gives true, a null
            // string gives false, and any other text throws FormatException.
            get { return Convert.ToBoolean(Model.Active.Value); }
        }

        /// <summary>
        /// Only true when an Active item exists and its target type is Toggle. IsNotToggle is its
        /// negation, so a missing Active makes IsNotToggle true.
        /// </summary>
        public bool IsToggle
        {
            get
            {
                return Model.Active != null && Model.Active.TargetType == ItemType.Toggle;
            }
        }

        public bool IsNotToggle
        {
            get { return !IsToggle; }
        }
        
        public string PgmActivationEventValue
        {
            get { return Model.Active.Value; }
            set
            {
                // PgmIsActive is derived from this value, so both property names are raised on a
                // change.
                Model.Active.Value = value; 
                RaisePropertyChanged(() => PgmActivationEventValue);
                RaisePropertyChanged(() => PgmIsActive);
            }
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
		/// The fields are assigned directly, so no change notification fires while the object is
		/// being built.
		/// </summary>
		public PgmCellViewModel(Pgm model = null, ICommand itemCommand = null)
		{
			Model = model;
			_itemCommand = itemCommand;
		}
	}
}
