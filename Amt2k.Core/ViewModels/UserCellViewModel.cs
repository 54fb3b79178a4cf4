/*
 * Wraps a protocol User so that a list cell can bind to its name and to a tap command, and both
 * properties raise change notifications when they are set.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Protocol.Models;
using Sockets.Plugin.Abstractions;
using Sockets.Plugin;
using Amt2k.Protocol;

namespace Amt2k.Core.ViewModels
{
    public class UserCellViewModel : BaseCellViewModel
    {
		Amt2k.Protocol.Models.User Model;
		ICommand _itemCommand;
		public string UserName 
		{ 
			get
			{ 
				// UserName reads and writes Model directly, so it throws when the instance was
				// built with the default null model.
				return Model.Name; 
			}
			set
			{
				Model.Name = value;
				RaisePropertyChanged(() => UserName);
			}
		}

		public ICommand ItemCommand 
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
		


		public UserCellViewModel(User model = null, ICommand itemCommand = null)
		{
			Model = model;
			// The constructor sets the backing field, so no property-changed notification is
			// raised for the initial command.
			_itemCommand = itemCommand;
		}
    }
}
