/*
 * Hosts the panel list as tabs in a TabLayout and ViewPager. MvvmCross attaches the tab fragments,
 * and OnAttachFragment records them so the shared sort button can forward clicks to the fragment
 * that is showing. OnCreate binds the Interaction property one-way from the view model. Whenever
 * the view model raises that interaction, the activity picks the tab whose title matches
 * ViewModel.ConnectionMode and then calls the interaction's Action callback.
 */
using System;
using Android.App;
using Android.OS;
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.ManagePanels;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Support.V4.View;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Support.Design.Widget;
using Amt2k.Core.DotnetStandard.ViewModels;
using MvvmCross.Binding.BindingContext;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using Android.Content.PM;
using Amt2k.Core.DotnetStandard.Entities;
using Amt2k.Core.DotnetStandard.Data;
using Amt2k.Core.DotnetStandard.Products;

namespace Amt2k.Droid.Views.ManagePanels
{
    [MvxActivityPresentation]
    [Activity(Label = nameof(PanelsListView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class PanelsListView : MvxAppCompatActivity<PanelsListViewModel>
    {
        /// <summary>
        /// The tab and pager views are found in OnCreate and read again later when an interaction
        /// arrives.
        /// </summary>
        private TabLayout _tabLayout;
        private ViewPager _viewPager;
        TabFragment fragment;
        TabFragmentIpReceiver fragmentIpReceiver;
        TabFragmentCloud fragmentCloud;
        ImageButton sort;

        #region Fields
        /// <summary>
        /// Starts as null; the binding set in OnCreate assigns it through the Interaction setter.
        /// </summary>
        IMvxInteraction<InteractionViewModel> _interaction = null;
        public IMvxInteraction<InteractionViewModel> Interaction
        {
            get => _interaction;
            set
            {
                // The handler on the previous interaction is removed before a new one is stored,
                // so a rebinding never leaves two subscriptions raising duplicate tab switches.
                if (_interaction != null)
                    _interaction.Requested -= OnInteractionRequested;

                _interaction = value;
                _interaction.Requested += OnInteractionRequested;
            }
        }

        InteractionViewModel interactionViewModel;
        /// <summary>
        /// Indexed by _viewPager.CurrentItem in ToggleButtonClick, so its order must match the
        /// pager order. Entries are appended in the order fragments attach, at most one per type.
        /// </summary>
        private List<Android.Support.V4.App.Fragment> fragments = new List<Android.Support.V4.App.Fragment>();

        #endregion 
        public PanelsListView()
        {
            BaseViewModel.SettingLanguage(Java.Util.Locale.Default.Language);
        }


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Title is read from the view model after base.OnCreate.
            Title = ViewModel.Title;

            SetContentView(Resource.Layout.panels_list_fragment);

            // Get our button from the layout resource,
            // and attach an event to it
            sort = FindViewById<ImageButton>(Resource.Id.sort);
            // The sort button sits in the activity layout but acts on whichever tab is current.
            sort.Click += ToggleButtonClick;

            // When the layout includes a toolbar, the close button is shown and the done button is
            // hidden.
            if (FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar) != null)
            {
                FindViewById<Button>(Resource.Id.closeButton).Visibility = ViewStates.Visible;
                FindViewById<Button>(Resource.Id.doneButton).Visibility = ViewStates.Gone;
            }

            _tabLayout = FindViewById<TabLayout>(Resource.Id.panels_list_tabs);

            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);

            var set = this.CreateBindingSet<PanelsListView, PanelsListViewModel>();

            // OneWay pushes the view model's Interaction into this view, which runs the setter and
            // subscribes OnInteractionRequested.
            set.Bind(this).For(view => view.Interaction)
                   .To(viewModel => viewModel.Interaction)
                   .OneWay();

            // The bindings declared in the set take effect only once Apply is called.
            set.Apply();
        }


        protected override async void OnResume()
        {
            // Initialize runs on every resume while ViewModel.FirstTime is false, and it runs
            // before base.OnResume.
            if (!ViewModel.FirstTime ? true : false)
                ViewModel.Initialize();

            base.OnResume();
        }

        private void ToggleButtonClick(object sender, EventArgs e)
        {
            // This throws if no fragment has been recorded at the pager's current position.
            var currentTab = fragments[_viewPager.CurrentItem];

            // The tab is matched by its exact runtime type and dispatched to the stored instance
            // of that type. Nothing happens if that instance is null.
            if (typeof(TabFragment) == currentTab.GetType() && fragment != null)
                fragment.Sort_Click(sender, e);
            else if (typeof(TabFragmentIpReceiver) == currentTab.GetType() && fragmentIpReceiver != null)
           fragmentIpReceiver.Sort_Click();
            else if (typeof(TabFragmentCloud) == currentTab.GetType() && fragmentCloud != null)
                fragmentCloud.Sort_Click();
        }

        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragmentView)
        {
            base.OnAttachFragment(fragmentView);

            // Only the IP-receiver and cloud fragments are tracked. The Find check keeps a
            // reattached fragment from adding a second list entry, while the field is still
            // refreshed to the newest instance.
            if (fragmentView is TabFragmentIpReceiver)
            {
                fragmentIpReceiver = fragmentView as TabFragmentIpReceiver;
                if (fragments.Find(frag => frag is TabFragmentIpReceiver) == null)
                    fragments.Add(fragmentView);
            }
            else if (fragmentView is TabFragmentCloud)
            {
                fragmentCloud = fragmentView as TabFragmentCloud;
                if (fragments.Find(frag => frag is TabFragmentCloud) == null) fragments.Add(fragmentView);
            }
        }


        private void OnInteractionRequested(object sender, MvvmCross.Base.MvxValueEventArgs<InteractionViewModel> e)
        {

            // Stored so that Action can be called on this same request once the tab has been
            // chosen.
            interactionViewModel = e.Value;

            // CLOUD is the default title, used for any ConnectionMode other than Local or
            // IpReceiver.
            string title = Translations.TRANSLATIONS[Translations.CLOUD];

            if (ViewModel.ConnectionMode == (int)PanelConnectionMode.Local)
                title = Translations.TRANSLATIONS[Translations.LOCAL_IP];
            else if (ViewModel.ConnectionMode == (int)PanelConnectionMode.IpReceiver)
                title = Translations.TRANSLATIONS[Translations.IP_RECEIVER];

            // Tabs are matched by their text, which comes from the same translation strings that
            // the fragments return in PresentationAttribute. For example, with ConnectionMode
            // Local the loop looks for the tab titled LOCAL_IP and jumps to it with no animation.
            // If no tab title matches, the current tab stays selected.
            for (int i = 0; i < _tabLayout.TabCount; i++)
            {
                if (_tabLayout.GetTabAt(i).Text == title)
                {
                    _viewPager.SetCurrentItem(i, false);
                    break;
                }
            }

            // The interaction's callback is called with an empty string whether or not a matching
            // tab was found.
            interactionViewModel.Action("");
        }
    }
}
