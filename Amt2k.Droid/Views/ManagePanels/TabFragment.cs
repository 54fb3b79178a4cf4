/*
 * Provides three panel-list screens that share the hard_drives_list_fragment layout.
 * TabFragmentCloud and TabFragmentIpReceiver are MvvmCross fragments shown as tabs in
 * PanelsListView's ViewPager, and each one's tab title comes from its PresentationAttribute
 * override. TabFragment is a standalone BaseView activity built on the same layout, with extra
 * select-all and save-passwords labels. Each screen lays its bound recycler view out as a
 * four-column grid and forwards search text to ViewModel.Search. Each calls Initialize on resume
 * while FirstTime is false, and each offers a popup with an "A-z" entry that calls SortAz and a
 * MODEL entry that shows or hides the grid. The fragments anchor that popup to the host activity's
 * sort button and are driven by PanelsListView through Sort_Click.
 */
using System;
using Amt2k.Core.DotnetStandard.Presentation.ManagePanels;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Droid.Utilities;
using Android.App;
using Android.Content.PM;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Amt2k.Core.DotnetStandard;
using View = Android.Views.View;
using SearchView = Android.Widget.SearchView;
using PopupMenu = Android.Widget.PopupMenu;
using MvvmCross.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;

namespace Amt2k.Droid.Views.ManagePanels
{
    /// <summary>
    /// This places the fragment in the ViewPager and TabLayout of the activity that hosts
    /// PanelsListViewModel. The PresentationAttribute method below supplies the same ids together
    /// with a translated tab title.
    /// </summary>
    [MvxTabLayoutPresentation(
        ActivityHostViewModelType = typeof(PanelsListViewModel), 
        ViewPagerResourceId = Resource.Id.viewpager, 
        TabLayoutResourceId = Resource.Id.panels_list_tabs)]
    [Android.Runtime.Register("TabFragmentCloud")]
    public class TabFragmentCloud : MvxFragment<TabFragmentCloudViewModel>, IMvxOverridePresentationAttribute
    {
        private MvxRecyclerView gridView;
        private SearchView searchView;
        ImageButton sort;
        /// <summary>
        /// The inflated root is kept because Sort_Click needs its Context.
        /// </summary>
        View view;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState); // important for platform specific ViewModel init!

            // A null view model is only logged, and execution carries on.
            if (ViewModel == null)
            {
                // handle logic if VM is still null after base init
                Android.Util.Log.Error("Fragment", "ViewModel is still null after OnActivityCreated");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate attaches the layout's bindings to this fragment's view model. The
            // returned view is the one this method gives back.
            view = this.BindingInflate(Resource.Layout.hard_drives_list_fragment, null);

            inflater.Inflate(Resource.Layout.hard_drives_list_fragment, container, false);

            // The sort button belongs to the host activity's layout, so it is looked up through
            // Activity and is used here only as the popup anchor.
            sort = ((Activity)this.Activity).FindViewById<ImageButton>(Resource.Id.sort);
            gridView = view.FindViewById<MvxRecyclerView>(Resource.Id.rv_hd);
            // The GridLayoutManager is set with a span count of 4, so items fill rows of four
            // columns.
            gridView.SetLayoutManager(new GridLayoutManager(view.Context, 4));
            // The value is in milliseconds, so scrollbars stay visible for 60 seconds before
            // fading.
            gridView.ScrollBarDefaultDelayBeforeFade = 60000;

            searchView = view.FindViewById<SearchView>(Resource.Id.searchView);
            // The query is cleared before the QueryTextChange handler is attached, so this reset
            // is not sent to ViewModel.Search.
            searchView.SetQuery("", true);
            searchView.QueryTextChange += SearchView_QueryTextChange;
            searchView.SetQueryHint(Translations.TRANSLATIONS[Translations.PANEL_NAME_MAC_OR_MODEL]);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume while FirstTime is false.
            if (!ViewModel.FirstTime)
                ViewModel.Initialize();
        }

        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // Each keystroke sends the full current query text, including an empty string when the
            // box is cleared.
            ViewModel.Search(e.NewText);
        }
        /// <summary>
        /// A new popup is built on each call. It relies on OnCreateView having set view and sort.
        /// </summary>
        public void Sort_Click()
        {
            PopupMenu popup = new PopupMenu(view.Context, sort);

            string[] sortOptions = { "A-z", Translations.TRANSLATIONS[Translations.MODEL] };

            foreach (string  element in sortOptions)
                popup.Menu.Add(element);
            

            popup.MenuItemClick += (s, args) =>
            {
                // The chosen item is identified by comparing its title text with the translated
                // MODEL string. Any other item, which here means "A-z", calls SortAz.
                if(args.Item.TitleFormatted.ToString() == Translations.TRANSLATIONS[Translations.MODEL])
                {
                    if (gridView == null) return;
                    // The MODEL entry toggles the grid's visibility. For example, a visible grid
                    // becomes Gone, and choosing MODEL again makes it Visible.
                    if (gridView.Visibility == ViewStates.Visible)
                    {
                        gridView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        gridView.Visibility = ViewStates.Visible;
                    }

                }
                else
                    ViewModel.SortAz();

            };
            popup.Show();

        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Tabs are titled with the CLOUD translation, which PanelsListView matches when the
            // connection mode is neither Local nor IpReceiver.
            return new MvxTabLayoutPresentationAttribute(Translations.TRANSLATIONS[Translations.CLOUD], Resource.Id.viewpager, Resource.Id.panels_list_tabs, typeof(PanelsListViewModel));
        }
    }

    /// <summary>
    /// Uses the same tab placement as TabFragmentCloud, but with its own view model and tab title.
    /// </summary>
    [MvxTabLayoutPresentation(
        ActivityHostViewModelType = typeof(PanelsListViewModel),
         ViewPagerResourceId = Resource.Id.viewpager, 
        TabLayoutResourceId = Resource.Id.panels_list_tabs)]
    [Android.Runtime.Register("TabFragmentIpReceiver")]
    public class TabFragmentIpReceiver : MvxFragment<TabFragmentIpReceiverViewModel>, IMvxOverridePresentationAttribute
    {
        private MvxRecyclerView gridView;
        private SearchView searchView;
        ImageButton sort;
        View view;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState); // important for platform specific ViewModel init!

            // As in the cloud fragment, a missing view model is only logged.
            if (ViewModel == null)
            {
                // handle logic if VM is still null after base init
                Android.Util.Log.Error("Fragment", "ViewModel is still null after OnActivityCreated");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The layout is the same as the cloud tab's and is bound to
            // TabFragmentIpReceiverViewModel.
            view = this.BindingInflate(Resource.Layout.hard_drives_list_fragment, null);

            inflater.Inflate(Resource.Layout.hard_drives_list_fragment, container, false);

            // The popup anchor is the host activity's shared sort button.
            sort = ((Activity)this.Activity).FindViewById<ImageButton>(Resource.Id.sort);
            gridView = view.FindViewById<MvxRecyclerView>(Resource.Id.rv_hd);
            gridView.SetLayoutManager(new GridLayoutManager(view.Context, 4));
            gridView.ScrollBarDefaultDelayBeforeFade = 60000;

            searchView = view.FindViewById<SearchView>(Resource.Id.searchView);
            // The query is cleared before the handler is subscribed, so Search is not called for
            // the reset.
            searchView.SetQuery("", true);
            searchView.QueryTextChange += SearchView_QueryTextChange;
            searchView.SetQueryHint(Translations.TRANSLATIONS[Translations.PANEL_NAME_MAC_OR_MODEL]);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Initialize runs on each resume while FirstTime is false.
            if (!ViewModel.FirstTime)
                ViewModel.Initialize();
        }

        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            ViewModel.Search(e.NewText);
        }
        /// <summary>
        /// PanelsListView calls this when this tab is current and the shared sort button is tapped.
        /// </summary>
        public void Sort_Click()
        {
            PopupMenu popup = new PopupMenu(view.Context, sort);

            string[] sortOptions = { "A-z", Translations.TRANSLATIONS[Translations.MODEL] };

            foreach (string element in sortOptions)
                popup.Menu.Add(element);


            popup.MenuItemClick += (s, args) =>
            {
                // The translated MODEL title toggles the grid's visibility, and any other title
                // calls SortAz.
                if (args.Item.TitleFormatted.ToString() == Translations.TRANSLATIONS[Translations.MODEL])
                {
                    if (gridView == null) return;
                    if (gridView.Visibility == ViewStates.Visible)
                    {
                        gridView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        gridView.Visibility = ViewStates.Visible;
                    }

                }
                else
                    ViewModel.SortAz();

            };
            popup.Show();

        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The IP_RECEIVER title is the text that PanelsListView looks for when ConnectionMode
            // is IpReceiver.
            return new MvxTabLayoutPresentationAttribute(Translations.TRANSLATIONS[Translations.IP_RECEIVER], Resource.Id.viewpager, Resource.Id.panels_list_tabs, typeof(PanelsListViewModel));
        }
    }



    /// <summary>
    /// An activity rather than a fragment, locked to portrait, that shows the list layout as a
    /// whole screen.
    /// </summary>
    [Activity(Label = nameof(TabFragment), ScreenOrientation = ScreenOrientation.Portrait)]
    public class TabFragment : BaseView<TabFragmentViewModel>
    {
        private MvxRecyclerView gridView;
        private SearchView searchView;
        ImageButton sort;
        View view;
        TextView selectAllText;
        TextView saveAllPasswordsText;

        /// <summary>
        /// The layout id is handed to BaseView, and the device language is set before OnCreate
        /// reads any translations.
        /// </summary>
        public TabFragment() : base(Resource.Layout.hard_drives_list_fragment)
        {
            BaseViewModel.SettingLanguage(Java.Util.Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The lookups run after base.OnCreate, once the list layout is in place.
            gridView = FindViewById<MvxRecyclerView>(Resource.Id.rv_hd);
            // The four-column GridLayoutManager is built with ApplicationContext instead of a
            // view's context.
            gridView.SetLayoutManager(new GridLayoutManager(ApplicationContext, 4));
            gridView.ScrollBarDefaultDelayBeforeFade = 60000;
            
            selectAllText = FindViewById<TextView>(Resource.Id.selectAllText);
            selectAllText.Text = Translations.TRANSLATIONS[Translations.SELECT_ALL];

            saveAllPasswordsText = FindViewById<TextView>(Resource.Id.saveAllPasswordsText);
            // The select-all and save-all-passwords labels only get their translated text here; no
            // handlers are attached to them.
            saveAllPasswordsText.Text = Translations.TRANSLATIONS[Translations.SAVE_ALL_PASSWORDS];

            searchView = FindViewById<SearchView>(Resource.Id.searchView);
            // Clearing the query before subscribing keeps this reset out of ViewModel.Search.
            searchView.SetQuery("", true);
            searchView.QueryTextChange += SearchView_QueryTextChange;
            searchView.SetQueryHint(Translations.TRANSLATIONS[Translations.PANEL_NAME_MAC_OR_MODEL]);

            sort = FindViewById<ImageButton>(Resource.Id.sort);
            // Here the sort button is part of this activity's own layout and is wired directly to
            // Sort_Click.
            sort.Click += Sort_Click; 

            ShowActionBar(false, true);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Initialize runs on every resume while FirstTime is false.
            if (!ViewModel.FirstTime)
                ViewModel.Initialize();
        }

        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            ViewModel.Search(e.NewText);
        }

        public void Sort_Click(object sender, EventArgs e)
        {
            // The popup is built with ApplicationContext and anchored to this screen's own sort
            // button.
            PopupMenu popup = new PopupMenu(this.ApplicationContext, sort);

            string[] sortOptions = { "A-z", Translations.TRANSLATIONS[Translations.MODEL] };

            foreach (string element in sortOptions)
                popup.Menu.Add(element);


            popup.MenuItemClick += (s, args) =>
            {
                // Choosing MODEL toggles the grid between Visible and Gone, and "A-z" calls
                // SortAz.
                if (args.Item.TitleFormatted.ToString() == Translations.TRANSLATIONS[Translations.MODEL])
                {
                    if (gridView == null) return;
                    if (gridView.Visibility == ViewStates.Visible)
                    {
                        gridView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        gridView.Visibility = ViewStates.Visible;
                    }

                }
                else
                    ViewModel.SortAz();

            };
            popup.Show();

        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Returns a tab attribute titled with the LOCAL_IP translation, the title
            // PanelsListView selects when ConnectionMode is Local.
            return new MvxTabLayoutPresentationAttribute(Translations.TRANSLATIONS[Translations.LOCAL_IP], Resource.Id.viewpager, Resource.Id.panels_list_tabs, typeof(PanelsListViewModel));
        }


    }


}
