/*
 * Backs the about screen: exposes a bindable document address, wraps the shared user-dialog
 * loading and error popups for the view to call around page loading, and goes back to the login
 * screen with two empty navigation parameters before closing itself.
 */
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Protocol;

namespace Amt2k.Core.ViewModels
{
	public class AboutViewModel : BaseViewModel
	{
		private string _documentUrl = "http://manual.example";
		public string DocumentUrl { 
			get { return _documentUrl; }
			set { _documentUrl = value; RaisePropertyChanged(() => DocumentUrl); }
		}

		private readonly ICentralService _centralService;
		public AboutViewModel(ICentralService centralService)
		{
			Title = WordsAndPhrases.AboutViewTitle;
			_centralService = centralService;
		}

		public async void Init()
		{
		}

		public void ShowLoading() {
			Acr.UserDialogs.UserDialogs.Instance.ShowLoading ("Carregando página...");
		}

		public void HideLoading() {
			Acr.UserDialogs.UserDialogs.Instance.HideLoading ();
		}

		public void ErrorMessage() {
			// The second argument is the popup's display time in milliseconds, so the error shows
			// for two seconds.
			Acr.UserDialogs.UserDialogs.Instance.ShowError ("Erro ao tentar carregar a página.", 2000);
		}

		public void goToLogin() {
			string[] param = {"",""} ;
			ShowViewModel<LoginViewModel>(param);    
			Close (this);
		}

		public override async Task Refresh()
		{
		}
	}
}
