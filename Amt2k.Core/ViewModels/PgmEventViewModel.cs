/*
 * Lets the user pick one PGM's activation event from a set of radio cells. Init reads the firmware
 * list once from the online service. The first firmware entry's value decides which RadioOption
 * list is offered, and the 1-based pgmId picks the PGM in the pgm service wrapper. Tapping a cell
 * passes the list through CheckRadioButton and then toggles that cell. Saving writes the Id of the
 * first cell valued "true" into ActivationEvent and calls UpdateAsync8000 or UpdateAsync depending
 * on the firmware. Refresh polls the central as in the other detail screens.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Acr.UserDialogs;
using Cirrious.CrossCore.Platform;
using Amt2k.Core.Services;


namespace Amt2k.Core.ViewModels
{
    public class PgmEventViewModel : BaseCellViewModel
    {
        private IMvxJsonConverter _jsonConverter;
        readonly IPgmService _pgmService;
        readonly ICentralService _centralService;
        private int pgmId;
        private string typeCentral;
        private string _itemDetailsJson = string.Empty;
        /// <summary>
        /// Filled in Init, and only its first entry is used. Init must finish reading it before
        /// LoadCellVMs or UpdateData runs, since both index firmware[0].
        /// </summary>
        List<Item> firmware;
        readonly IOnlineService _onlineService;

        public PgmEventViewModel(IPgmService pgmService,
            ICentralService centralService, IOnlineService onlineService)
        {
            _pgmService = pgmService;
            _centralService = centralService;
            _onlineService = onlineService;
            ShowBottomBar = true;
        }

		public async void Init(DetailParameters detailParameters)
		{	
			this.IsBusy = false;
			// inicia o task timer e refreshcommand
            this.TimePeriodicTask = 10;
            this.StartPeriodicTaskCommand.Execute(null);
            this.StartPeriodicRefreshCommand.Execute(null);
			// passa a base de informacoes
            Title = detailParameters.Name;
			pgmId = detailParameters.Index;
			
			// The firmware must be read before the cells are built, because the option list
			// depends on firmware[0].
			firmware = (await _onlineService.ReadFirmware ()).FirmwareList;
			
			this.CellsVMs = await LoadCellVMs();
		}

		// refresh da tela pra atualizar o menu do drawer
		public async override Task Refresh()
		{
			if(IsBusy)
				return;
			
			try
			{	
				// inicializa as variaveis
				this.IsBusy = true;
				// chama o refresh na thread da UI
				Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
				{
					// usa a central service para atualizar o status da central
					if(await _centralService.RefreshAsync())
						Mvx.Trace("... Menu Refreshed");
					else
					{
						// caso a conexão seja perdida, chama o dialog
						UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
						Mvx.Trace("... Connection Lost");
						// tenta se reconectar
						if(await _centralService.ConnectAsync())
							// dismiss da dialog
							UserDialogs.Instance.HideLoading();
					}
					this.IsBusy = false;
				});
			}
			catch (Exception ex) 
			{
				Mvx.Error(ex.Message);
			}
		}

		// dispara a carga dos itens do formulario
        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();

            var activationOption = await LoadData();
            List<RadioOption> options = new List<RadioOption>();
			// The checks run in order. PgmEvent4To19 applies to pgmId 4 or more only when none of
			// the earlier named firmware values matched. For example, pgmId 5 on a firmware that
			// receives PgmEventAMT2018 still gets that list.
			if (firmware [0].Value == "AMT 2018 E/EG" || firmware [0].Value == "AMT 2118 EG"
				|| firmware [0].Value == "AMT 2018 E3G")
				options = RadioOption.PgmEventAMT2018;
			else if (firmware [0].Value == "AMT 1016 NET" || firmware [0].Value == "AMT 2016 E3G")
				options = RadioOption.PgmEventAMT1016;
			else if (firmware [0].Value == "ANM 24 NET")
				options = RadioOption.PgmEventANM24Net;
				else if (pgmId >= 4 && firmware [0].Value != "AMT 8000")
                options = RadioOption.PgmEvent4To19;
            else if(firmware [0].Value != "AMT 8000")
                options = RadioOption.PgmEvent;
            else
                options = RadioOption.PgmEventAmt8000;
            // Builds one radio item per option, each taking its Key from the stored activation
            // event. Only the option whose Id equals the stored value starts as "true", so none is
            // checked if no Id matches.
            foreach (var option in options)
            {
                var item = new Item()
                {
                    Id = option.Id,
                    Key = activationOption.Key,
                    Value = (option.Id == activationOption.Value ? "true" : "false"),
                    TargetType = ItemType.radio
                };
                // pgmId 1, 2 and 3 get the suffixes B, C and D. Any other id gets an empty suffix.
                string t = string.Empty;
                switch(pgmId)
                {
                    case 1:
                        t = "B";
                        break;
                    case 2:
                        t = "C";
                        break;
                    case 3:
                        t = "D";
                        break;
                }
                // The suffix is appended only to option Id "13", and only when the firmware is not
                // the one that receives PgmEventAmt8000. For example, pgmId 2 shows that option's
                // name followed by "C".
                var name = (option.Id != "13" ? 
                    option.Name : (firmware[0].Value != "AMT 8000") ? 
                    option.Name + t : option.Name);
                // The command replaces the captured cells list with the result of CheckRadioButton
                // before toggling the tapped cell.
                cells.Add(new CellViewModel(item) { CellDisplayText = name, ItemCommand = new MvxCommand<CellViewModel>(cell => { cells = CheckRadioButton(cells); cell.ItemValue = (cell.ItemValue == "true" ? "false" : "true"); }) });

            }

            return cells.ToObservableCollection<CellViewModel>();
        }
		// carrega os valores do teclado 
		async Task<Item> LoadData()
		{	
			await _pgmService.ReadAsync();
			// pgmId is 1-based, so PGM 1 is read from index 0.
			return _pgmService.Wrapper.PGMs[pgmId - 1].ActivationEvent;
		}
		
		// recarrega o formulario 
		async Task ReloadData()
		{
			this.CellsVMs = await LoadCellVMs();
		}

		// desfaz as alteracoes no formulario
		public async override Task ExecuteResetChangesCommand()
		{
			await ReloadData();

			await base.ExecuteResetChangesCommand(); 
		}

		// salva as alteracoes feitas
		public async override Task ExecuteSaveChangesCommand()
		{
			// No validation step runs here; only the IsBusy guard stops a second save from
			// starting.
			if (IsBusy)
				return;
			
				IsBusy = true;
				UserDialogs.Instance.ShowLoading (WordsAndPhrases.SavingMessage);
				await UpdateData ();
				UserDialogs.Instance.HideLoading ();
				IsBusy = false;
		}

		// itera os itens e popula os itens para alteracao
		async Task UpdateData()
		{	
			try
			{

                    // Takes the first cell valued "true" and carries its option Id as the new
                    // Value. If no cell is "true", item is null, and the item.Value access below
                    // throws into the catch.
                    var item = CellsVMs
                    .Where(i => i.ItemValue == "true")
                    .Select(i =>
                        new Item()
                        {
                            Key = i.CurrentItemModel.Key,
                            Value = i.CurrentItemModel.Id,
                            TargetType = i.CurrentItemModel.TargetType
                        })
                        .FirstOrDefault();

                if (firmware[0].Value == "ANM 24 NET") 
                {
                    // For the firmware that receives PgmEventANM24Net, option "2" is rejected
                    // while OperationMode is "0". The method returns without writing or reloading,
                    // and the caller still hides the loading dialog.
                    if (item.Value == "2" && _pgmService.Wrapper.PGMs[pgmId - 1].OperationMode.Value == "0") 
                    {
                        UserDialogs.Instance.ShowError("Configuração inválida!", 2000 );
                        return;
                    } 
                    else 
                    {
                        _pgmService.Wrapper.PGMs[pgmId - 1].ActivationEvent.Value = item.Value;
                    }
                } 
			    else 
                {
                    _pgmService.Wrapper.PGMs[pgmId - 1].ActivationEvent.Value = item.Value;
                }
				bool result = false;
				// Two firmware values go through UpdateAsync8000 with the PGM id; all others call
				// UpdateAsync.
				if(firmware [0].Value == "AMT 8000" || firmware[0].Value == "ANM 24 NET") 
				{
					result = await _pgmService.UpdateAsync8000 (pgmId);	
				}else
					result = await _pgmService.UpdateAsync ();
				UserDialogs.Instance.HideLoading ();
					// A false result is reported as success. A true result re-reads the PGMs from
					// the service before the error is shown.
					if (result == false) {
						UserDialogs.Instance.ShowSuccess ("Salvo com sucesso.", 3000);
					} else {
						await _pgmService.ReadAsync ();
						UserDialogs.Instance.ShowError ("Erro ao salvar configurações.", 3000);
					}
			// The reload rebuilds the radios from the values the service now holds.
			await ReloadData();
			}
			catch(Exception ex)
			{
				Mvx.Trace(ex.Message);
			}
		}
    }
}
