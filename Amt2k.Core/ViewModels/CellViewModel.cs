/*
 * Wraps one optional protocol Item as a cell in an MvvmCross list, exposing its fields and type
 * tests as bindable properties alongside cell-only presentation state such as text, description,
 * sub text, gap and wireless markers. Item-backed properties read and write the wrapped model
 * directly, while presentation properties live in private fields and raise change notifications
 * when set. Edited values go through ItemValue, which passes them to mask; mask applies a per-key
 * length limit and keeps the model's current value when the new text is too long. A cell built
 * without a model serves as a non-item row.
 */
using System;
using Cirrious.MvvmCross;
using Cirrious.MvvmCross.ViewModels;
using Amt2k.Protocol.Models;
using Amt2k.Protocol;
using System.Windows.Input;

namespace Amt2k.Core.ViewModels
{
	/// <summary>
	/// Notifications go through RaisePropertyChanged with lambda expressions, so the notified name
	/// follows the property if it is renamed.
	/// </summary>
	public class CellViewModel : MvxViewModel
	{
		/// <summary>
		/// The wrapped item may be null; the reference is set only by the constructor and exposed
		/// read-only through CurrentItemModel, though its fields are written through ItemId and
		/// ItemValue.
		/// </summary>
		Item _model;
		public Item CurrentItemModel
		{
			get{ return _model; }
		}

		ICommand _itemCommand;
		string _cellDisplayText;
		string _cellDisplayDescription;
		/// <summary>
		/// Presentation flags set by whoever builds the cell; within this class they are read only
		/// by their own properties.
		/// </summary>
		bool _cellIsDescription;
		bool _cellIsGap;
		string _cellDisplaySubText;


		/// <summary>
		/// Each presentation setter stores the value and notifies only its own property, so the
		/// derived CellHas properties further down receive no notification when the text changes.
		/// </summary>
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




		/// <summary>
		/// Computed on each read from the backing fields, so null and an empty string both count as
		/// having no text.
		/// </summary>
		public bool CellHasDisplayText{get{return !string.IsNullOrEmpty(_cellDisplayText);}}
		public bool CellHasDisplayDescription{get{return !string.IsNullOrEmpty(_cellDisplayDescription);}}
		public bool CellHasDisplaySubText{get{return !string.IsNullOrEmpty(_cellDisplaySubText);}}

		/// <summary>
		/// True only when a model was supplied, which separates item rows from rows built with no
		/// model.
		/// </summary>
		public bool CellIsDisplayItem{get{return _model != null;}}
		/// <summary>
		/// Any of four radio-related target types counts as a radio button, and a null model gives
		/// false instead of throwing.
		/// </summary>
		public bool IsRadioButton{get{return _model != null && (_model.TargetType== ItemType.RadioButton || _model.TargetType == ItemType.Radio || _model.TargetType == ItemType.RadioChoice || _model.TargetType == ItemType.TypeRadioButton);}}


		bool _cellIsUploadWireless;
		/// <summary>
		/// Plain notifying flags that do not touch the model.
		/// </summary>
		public bool CellIsUploadWireless
		{
			get
			{
				return _cellIsUploadWireless;
			}
			set
			{
				_cellIsUploadWireless = value;
				RaisePropertyChanged(() => CellIsUploadWireless);
			}
		}
		bool _cellIsDownloadWireless;
		public bool CellIsDownloadWireless
		{
			get
			{
				return _cellIsDownloadWireless;
			}
			set
			{
				_cellIsDownloadWireless = value;
				RaisePropertyChanged(() => CellIsDownloadWireless);
			}
		}
		public bool CellIsGap
		{
			get
			{
				return _cellIsGap;
			}
			set
			{
				_cellIsGap = value;
				RaisePropertyChanged(() => CellIsGap);
			}
		}

		/// <summary>
		/// Reads and writes the model's Id directly, so the model must not be null; a write
		/// notifies only ItemId.
		/// </summary>
		public string ItemId
		{
			get
			{ 
				return _model.Id;
			}
			set
			{
				_model.Id = value;
				RaisePropertyChanged(() => ItemId);
			}
		}
		public string ItemValue
		{
			// A value containing the substring "True" or "False" is returned in lower case, so
			// "True" becomes "true"; the test is case-sensitive, so "true" comes back unchanged.
			// The getter needs a non-null model and a non-null Value.
			get
			{ 
				//Flag
				if(_model.Value.Contains("False") || _model.Value.Contains("True"))
				{
					return _model.Value.ToLower();
				}
				return _model.Value;
			}
			// Unlike the getter, the setter does nothing at all when there is no model.
			set
			{
				if(_model != null)
				{

					//Flag
					if(_model.Value.Contains("False") || _model.Value.Contains("True"))
					{
						_model.Value = mask(value.ToLower());
					}

					// mask may hand back the model's current value when the new text exceeds the
					// key's limit, so an over-long entry leaves the value already in the model in
					// place.
					_model.Value = mask(value);

					// For these credential-related keys the value is still stored, but no
					// notification is raised, so views bound to ItemValue or
					// CellDisplayFlagItemValue are not told of the update.
					if(_model.Key != ItemKeys.AutoSetupAdminPassword &&
						_model.Key != ItemKeys.ADRemoteControlUserName &&
						_model.Key != ItemKeys.ADRemoteControlPassword &&
						_model.Key != ItemKeys.AdminAuthenticationKey &&
						_model.Key != ItemKeys.UserName &&
						_model.Key != ItemKeys.Password){

						RaisePropertyChanged(() => ItemValue);
						RaisePropertyChanged(() => CellDisplayFlagItemValue);
					}
				}
			}
		}

		/// <summary>
		/// Convert.ToBoolean accepts "true" or "false" in any case and gives false for null; any
		/// other text, such as a number or a name, throws FormatException, so this is only
		/// meaningful for flag items.
		/// </summary>
		public bool CellDisplayFlagItemValue{get{return Convert.ToBoolean(_model.Value);}}


		/// <summary>
		/// These read the model without a null check, so they need a model to be present.
		/// </summary>
		public bool ItemHasName{get{return !string.IsNullOrEmpty(_model.Name);}}
		public bool ItemHasId{get{return !string.IsNullOrEmpty(_model.Id);}}
		public bool ItemHasSubText{get{ return !string.IsNullOrEmpty(_model.Id);}}
		public string ItemName
		{
			get
			{ 
				return _model.Name;
			}
		}

		public bool HasValue{get{return _model.HasValue;}}


		/// <summary>
		/// IsNumber, IsHexadecimal, IsPhone and IsFlag dereference the model directly and need a
		/// model, while IsText, IsToggle and IsDisplayText return false when there is none.
		/// </summary>
		public bool IsNumber{ get{ return _model.TargetType ==  ItemType.Number; }}
		public bool IsText{ get{ return (_model != null && _model.TargetType == ItemType.Text);} }
		public bool IsHexadecimal{ get{ return _model.TargetType == ItemType.Hexadecimal; }}
		public bool IsPhone{ get{ return _model.TargetType == ItemType.Phone; }}
		public bool IsFlag{ get{ return _model.TargetType == ItemType.Flag; }}
		public bool IsToggle{ get{ return (_model != null && _model.TargetType == ItemType.ToggleSwitch);} }
		public bool IsDisplayText{ get{ return  (_model != null && _model.TargetType == ItemType.DisplayText);} }

		/// <summary>
		/// Starts as the command given to the constructor, possibly null; replacing it raises a
		/// notification so a bound view picks up the new command.
		/// </summary>
		public ICommand ItemCommand
		{
			get{ return _itemCommand; }
			set
			{
				_itemCommand = value;
				RaisePropertyChanged(() => ItemCommand);
			}
		}

		/// <summary>
		/// Read by CellHasDisplaySubText, which treats null and an empty string alike.
		/// </summary>
		public string CellDisplaySubText
		{
			get
			{
				return _cellDisplaySubText;
			}
			set
			{
				_cellDisplaySubText = value;
				RaisePropertyChanged(() => CellDisplaySubText);
			}
		}



		/// <summary>
		/// Both arguments are optional; leaving out the model gives a cell where CellIsDisplayItem
		/// is false. Fields are assigned directly, so no change notifications fire during
		/// construction.
		/// </summary>
		public CellViewModel (Item model = null, ICommand itemCommand = null)
		{
			_model = model;
			_itemCommand = itemCommand;
		}

		/// <summary>
		/// Returns either the proposed text unchanged or, when it is longer than the limit for the
		/// model's key, the model's current Value, which in effect refuses the edit. Example: for
		/// PORT the limit is 4, so "8080" passes while "80800", five characters, returns the stored
		/// value. Keys without a case have no limit.
		/// </summary>
		public string mask(string Value)
		{
			// With no model there is no key to look up and no stored value to fall back on, so the
			// text passes through as given.
			if (_model == null) {
				return Value;
			}

			// Every case compares the character count, not a numeric value, so "9999" and "0001"
			// both fit a four-character limit. For a listed key a null Value throws when its
			// Length is read; for unlisted keys null passes through.
			switch (_model.Key) {
			case  ItemKeys.SOL:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.IDE_R:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.SD:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.KVM:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.HTTPTimeout:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.PasswordDecoding:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.BootControlOption:
				if(Value.Length > 2) return _model.Value;
				break;	
			case  ItemKeys.StartupModeKeyCode:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.BIOSTimeout:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.InfiniteRestarts:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.PORT:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.IPSecLaunchTimeout:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.CertificateStorage:
				// A limit of 1 allows a single character: "12" keeps the stored value, while an
				// empty string is accepted because only over-long text is refused.
				if(Value.Length > 1) return _model.Value;
				break;	
			case  ItemKeys.HealthMonitoring:
				if(Value.Length > 4) return _model.Value;
				break;	
			case  ItemKeys.Telnet:
				if(Value.Length > 4) return _model.Value;
				break;	
			case  ItemKeys.UDPPort:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.MysticLayer:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.PETolerance:
				if(Value.Length > 7) return _model.Value;
				break;
			case  ItemKeys.PowerState:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.BootSource:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.SetBootOptions:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.AgentPort:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.AgentPortTLS:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.AgentPortNoneTLS:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.HostPort:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.AMTPort:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.HTTPProxyPort:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.StorageRedirPort:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.IDERPort:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.KVMRedirectionPort:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.StorageRedirPortCE:
				if(Value.Length > 5) return _model.Value;
				break;
			case  ItemKeys.TimeSyncLocalClock:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.TimeSyncCurrentGMT:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.FromGMT:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ToGMT:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.TotalCache:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ActiveCache:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.LargestFreeCacheSlot:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.SmallestFreeCacheSlot:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ReservedCompressedCache:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ReservedUncompressedCache:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ReservedNVStorageCache:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ReservedEALogCache:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.SreenWidth:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.User:
				// The comparison is strictly greater than, so User accepts exactly 20 characters
				// and refuses 21.
				if(Value.Length > 20) return _model.Value;
				break;
			case  ItemKeys.Host:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.HeartbeatAlarmTime:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ADDeviceManagementUsername:
				if(Value.Length > 16) return _model.Value;
				break;
			case  ItemKeys.Subdomain:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.KVMRedirectionScreenResolution:
				if(Value.Length > 34) return _model.Value;
				break;
			case  ItemKeys.KVMRedirectionSecureConnectionPort:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.KVMRedirectionFrameRate:
				if(Value.Length > 8) return _model.Value;
				break;
			case  ItemKeys.LongString:
				if(Value.Length > 10) return _model.Value;
				break;
			case  ItemKeys.Partition01PortNumber:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.Partition02PortNumber:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.Partition03PortNumber:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.Partition04PortNumber:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.Partition05PortNumber:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.Partition06PortNumber:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.RefreshTimer:
				if(Value.Length > 6) return _model.Value;
				break;
			case  ItemKeys.IDEROption:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.SDROption:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.HTTPSServerPort:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.FavoritesSpaceReservedforFavoriteServices:
				if(Value.Length > 1) return _model.Value;
				break;
			case  ItemKeys.Partition01UseAllDiskSpace:
				if(Value.Length > 1) return _model.Value;
				break;
			case  ItemKeys.Partition02UseAllDiskSpace:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.Partition03UseAllDiskSpace:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.Partition04UseAllDiskSpace:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.Partition05UseAllDiskSpace:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.Partition06UseAllDiskSpace:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.Partition01NumberofMegabytes:
				// Partition size limits differ per partition: partitions 1 and 2 allow 40
				// characters, 4 and 5 allow 15, and 3 and 6 allow 3.
				if(Value.Length > 40) return _model.Value;
				break;
			case  ItemKeys.Partition02NumberofMegabytes:
				if(Value.Length > 40) return _model.Value;
				break;
			case  ItemKeys.Partition03NumberofMegabytes:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.Partition04NumberofMegabytes:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.Partition05NumberofMegabytes:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.Partition06NumberofMegabytes:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.TimeSetSynchronizationSyncTheTime:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.TrustedCertificatesDetailedSubjectIName:
				if(Value.Length > 20) return _model.Value;
				break;
			case  ItemKeys.HTTPProxyShowPrompt:
				if(Value.Length > 15) return _model.Value;
				break;
			case  ItemKeys.NetworkSettingsIEEE8021XSignalingRetriesDefault:
				if(Value.Length > 40) return _model.Value;
				break;
			case  ItemKeys.NetworkSettingsIEEE8021XConfigControl:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.ADRemoteControlEnabled:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.ADAllowAutomaticProvisioning:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerUnprovision:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerProvisioningModeSelected:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerPKI_DNS_SuffixSelected:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerFQDNSelected:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerProvisioningSource:
				if(Value.Length > 3) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerConfigureHostNameandDomainName:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerAllowPKI_DNS_SRV_Records_Queries:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerProvisioningServerSpecify:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerProvisioningServer:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.SetupAndConfigurationServerPowerSchemeApplyProvisioning:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.WiFiConfigurationServicePowerSchemeApplyProvisioning:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.Link1FallbackTime:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.Link2FallbackTime:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.LinkDetectionAgentInterval:
				if(Value.Length > 2) return _model.Value;
				break;
			case  ItemKeys.FastCall:
				if(Value.Length > 6) return _model.Value;
				break;
			case  ItemKeys.Start:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.Duration:
				if(Value.Length > 4) return _model.Value;
				break;
			case  ItemKeys.Active:
				if(Value.Length > 6) return _model.Value;
				break;
			default:
				break;
			}

			// Reached when the key has no case or the text fits its limit; the caller stores
			// exactly this string.
			return Value;
		}
		

	}
}
