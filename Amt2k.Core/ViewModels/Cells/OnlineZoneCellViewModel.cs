/*
 * Presents one Zone as a bindable cell: the name, id, opened and triggered properties read
 * straight from the wrapped model, and their setters write back into it and raise change
 * notifications. The read-only flags combine the cancelled, triggered and opened values so that a
 * cancellation hides the triggered state and a trigger hides the opened and closed states.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using System.Windows.Input;
using Amt2k.Protocol.Models;

namespace Amt2k.Core.ViewModels
{
    public class OnlineZoneCellViewModel : MvxViewModel
    {
        /// <summary>
        /// Every zone property reads through this field, so it must be set before any of them is
        /// bound; the constructor leaves it null when no model is passed.
        /// </summary>
        Zone Model;
        public Zone ZoneModel { get { return Model; } }

        ICommand _itemCommand;

        public string ZoneName
        {
            get { return Model.Name; }
            set { Model.Name = value; RaisePropertyChanged(() => ZoneName); }
        }

        bool _isSelected;
        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; RaisePropertyChanged(() => IsSelected); } }

        public int ZoneId
        {
            get { return Model.Id; }
            set { Model.Id = value; RaisePropertyChanged(() => ZoneId); }
        }
        public bool ZoneIsCancelled
        {
            get 
            {
                return Model.CancelledZone.HasValue && Convert.ToBoolean(Model.CancelledZone.Value);
            }
        }
        public bool ZoneIsTriggered
        {
            get 
            {
                // Triggered counts only when not cancelled: TriggeredZone "true" with
                // CancelledZone "True" gives false, because the cancel value is lower-cased before
                // the compare; with no cancel value it gives true.
                return Model.TriggeredZone.HasValue &&
                Convert.ToBoolean(Model.TriggeredZone.Value) &&
                (!Model.CancelledZone.HasValue || Model.CancelledZone.Value.ToLower() != "true");
            }
        }
        public bool ZoneIsOpened
        {
            get 
            {

                // Opened and closed are decided on lower-cased text, so "TRUE" counts as opened
                // and "False" as closed, and both give false while TriggeredZone parses as true.
                return Model.OpenedZone.HasValue && Model.OpenedZone.Value.ToLower() == "true" &&
                (!Model.TriggeredZone.HasValue || !Convert.ToBoolean(Model.TriggeredZone.Value));

            }
        }
        public bool ZoneIsClosed
        {
            get
            {
                return Model.OpenedZone.HasValue && Model.OpenedZone.Value.ToLower() == "false" &&
                (!Model.TriggeredZone.HasValue || !Convert.ToBoolean(Model.TriggeredZone.Value));
            }
        }
        public string OpenedZone
        {
            get { return Model.OpenedZone.Value; }
            set { Model.OpenedZone.Value = value; RaisePropertyChanged(() => OpenedZone); }
        }

        public string TriggeredZone
        {
            get { return Model.TriggeredZone.Value; }
            set { Model.TriggeredZone.Value = value; RaisePropertyChanged(() => TriggeredZone); }
        }

        public ICommand ItemCommand
        {
            get { return _itemCommand; }
            set { _itemCommand = value; RaisePropertyChanged(() => ItemCommand); }
        }

        public OnlineZoneCellViewModel(Zone model = null, ICommand itemCommand = null)
        {
            Model = model;
            _itemCommand = itemCommand;
        }
    }
}
