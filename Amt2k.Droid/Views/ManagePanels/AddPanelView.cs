/*
 * Builds the screen for adding a panel on top of BaseView, using the add_panel_fragment layout.
 * The constructor passes the device language to the view model layer first. OnCreate then looks up
 * the input layouts and labels and fills their hints and text from the translation tables. It also
 * wires two buttons: the eye button switches password masking, tracked in _isPasswordVisible, and
 * the info button shows a snackbar about the response timeout.
 */
using System;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.ManagePanels;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Utilities;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Text.Method;
using Android.Widget;
using Android.Content.PM;
using Android.Graphics;

namespace Amt2k.Droid.Views.ManagePanels
{
    /// <summary>
    /// The screen is locked to portrait orientation.
    /// </summary>
    [Activity(Label = nameof(AddPanelView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddPanelView : BaseView<AddPanelViewModel>
    {
        ImageButton eyeButton;
        /// <summary>
        /// This is the TextInputLayout wrapper rather than an EditText, so only its Hint is set
        /// here.
        /// </summary>
        TextInputLayout panelNameEditText;
        /// <summary>
        /// This is the inner EditText, kept separately because TransformationMethod is set on the
        /// EditText itself, not on its TextInputLayout.
        /// </summary>
        EditText passwordEditText;
        TextInputLayout passwordTextInputLayout; 
        TextInputLayout portEditText;
        TextInputLayout accountEditText;
        TextInputLayout ipReciver;
        TextInputLayout responseTimeout;
        TextView advancedSettingsLabel;
        ImageButton infoButton;

        /// <summary>
        /// This defaults to false, so the first eye-button click takes the reveal branch.
        /// </summary>
        bool _isPasswordVisible;

        public AddPanelView() : base(Resource.Layout.add_panel_fragment)
        {
            // Locale.Default.Language gives the device's ISO language code, for example "en". It
            // is passed on before any hint or label text is read from the translation tables.
            BaseViewModel.SettingLanguage(Java.Util.Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The FindViewById lookups below need the layout that the base class sets up, so this
            // call must come first.
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title; 

            ShowActionBar(false, true);

            eyeButton = FindViewById<ImageButton>(Resource.Id.eyeButton);
            panelNameEditText = FindViewById<TextInputLayout>(Resource.Id.panelTextInputLayout);
            // The panel-name hint comes from WordsAndPhrases, while every other hint comes from
            // Translations.TRANSLATIONS.
            panelNameEditText.Hint = WordsAndPhrases.NomeCentralDeAlarme;
            passwordEditText = FindViewById<EditText>(Resource.Id.passwordEditText);
            passwordTextInputLayout = FindViewById<TextInputLayout>(Resource.Id.passwordTextInputLayout);
            passwordTextInputLayout.Hint = Translations.TRANSLATIONS[Translations.PASSWORD];
            portEditText = FindViewById<TextInputLayout>(Resource.Id.portTextInputLayout);
            portEditText.Hint = Translations.TRANSLATIONS[Translations.PORT];
            accountEditText = FindViewById<TextInputLayout>(Resource.Id.accountTextInputLayout);
            accountEditText.Hint = Translations.TRANSLATIONS[Translations.ACCOUNT];
            ipReciver = FindViewById<TextInputLayout>(Resource.Id.ipReceiverTextInputLayout);
            ipReciver.Hint = Translations.TRANSLATIONS[Translations.IP_RECEIVER];
            advancedSettingsLabel = FindViewById<TextView>(Resource.Id.advancedSettingsLabel);
            advancedSettingsLabel.Text = Translations.TRANSLATIONS[Translations.ADVANCED_SETTINGS];
            responseTimeout = FindViewById<TextInputLayout>(Resource.Id.responseTimeoutTextInputLayout);
            responseTimeout.Hint = Translations.TRANSLATIONS[Translations.PACKET_RESPONSE_TIMEOUT];

            infoButton = FindViewById<ImageButton>(Resource.Id.infoButton);
            // Handlers are attached only after the buttons are found, because the buttons are null
            // before that.
            infoButton.Click += InfoButton_Click;
            eyeButton.Click += EyeButton_Click;
        }
        private void InfoButton_Click(object sender, EventArgs e)
        {
            // The snackbar is anchored to infoButton so it finds a parent layout to show in, and
            // it stays up for Snackbar.LengthLong.
            Snackbar snackbar = Snackbar.Make(infoButton, Translations.TRANSLATIONS[Translations.CONFIGURE_THE_AWAIT_RESPONSE_TIME_THE_APP_MUST_EXPECT_FROM_YOUR_PANEL], Snackbar.LengthLong);
            // The snackbar's message TextView is looked up by the snackbar_text id so that its
            // colour can be overridden.
            TextView textView = (TextView)snackbar.View.FindViewById(Resource.Id.snackbar_text);
            textView.SetTextColor(Color.White);
            snackbar.Show();
        }

        private void EyeButton_Click(object sender, EventArgs e)
        {
            // Each click flips _isPasswordVisible and keeps the field's masking and the button
            // icon in step with it.
            if (_isPasswordVisible)
            {
                _isPasswordVisible = false;
                passwordEditText.TransformationMethod = new PasswordTransformationMethod(); // hide password text
                eyeButton.SetImageDrawable(GetDrawable(Resource.Drawable.password_hide)); // change the image
            }
            else
            {
                _isPasswordVisible = true;
                passwordEditText.TransformationMethod = null; // show password text
                eyeButton.SetImageDrawable(GetDrawable(Resource.Drawable.password_show)); // change the image
            }
        }
    }
}
