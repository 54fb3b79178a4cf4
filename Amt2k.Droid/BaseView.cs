/*
 * Common base for the app's MvvmCross activities. A subclass passes its layout id to the
 * constructor, and OnCreate applies it, installs a window-insets listener and, on Android 13 and
 * later, routes back gestures to OnBackPressed. A subclass calls ShowActionBar in its own
 * OnCreate; the showMenu flag decides whether OnCreateOptionsMenu adds the About and logout items,
 * which OnOptionsItemSelected then matches by reference.
 */
using Amt2k.Core;
using Amt2k.Core.ViewModels;
using Android.OS;
using Android.Views;
using Android.Window;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Droid
{
    public abstract class BaseView<TViewModel> : MvxActivity where TViewModel : MvxViewModel
    {
        private readonly int _layoutResId;
        private bool _showMenu;
        private IMenuItem _aboutItem;
        private IMenuItem _logoutItem;

        protected BaseView(int layoutResId)
        {
            _layoutResId = layoutResId;
        }

        /// <summary>
        /// Hides the base property with a typed view of the same object; the cast throws if the
        /// view model is of another type.
        /// </summary>
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(_layoutResId);
            Window.DecorView.SetOnApplyWindowInsetsListener(new SafeAreaInsetsListener());
            // Tiramisu is API 33, where back handling goes through OnBackInvokedDispatcher;
            // earlier versions call OnBackPressed by themselves.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                OnBackInvokedDispatcher.RegisterOnBackInvokedCallback(IOnBackInvokedDispatcher.PriorityDefault, new BackCallback(OnBackPressed));
        }

        protected void ShowActionBar(bool displayHomeAsUp, bool showMenu = false)
        {
            ActionBar.Show();
            ActionBar.SetDisplayHomeAsUpEnabled(displayHomeAsUp);
            _showMenu = showMenu;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // When the flag is off, both items stay null, so no selected item can match them
            // below.
            if (_showMenu)
            {
                _aboutItem = menu.Add(WordsAndPhrases.AboutViewTitle);
                _logoutItem = menu.Add("Sair");
            }
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == _logoutItem)
                DoLogout();
            else if (item == _aboutItem)
                GoToAboutView();
            // Every item, the up arrow included, is reported as handled, and base is never called.
            return true;
        }

        protected virtual void DoLogout()
        {
            Finish();
        }

        /// <summary>
        /// Requires the view model to derive from BaseViewModel; otherwise the cast throws.
        /// </summary>
        protected virtual void GoToAboutView()
        {
            ((BaseViewModel)base.ViewModel).GoToAboutCommand.Execute(null);
        }
    }
}
