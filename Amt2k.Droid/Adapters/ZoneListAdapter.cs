/*
 * Binds CellViewModel items to item_gridview_cell cells in a grid. Each time a cell is bound, it
 * installs a fresh long-click listener and a fresh scroll listener on the grid, and both use the
 * single ToolTipsManager. That manager reports dismissals to the OnlineZonesView taken from the
 * binding context, so the adapter depends on being hosted there.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Amt2k.Core.DotnetStandard.Debugging;
using Amt2k.Core.DotnetStandard.ViewModels;
using Com.Tomergoldst.Tooltips;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;


namespace Amt2k.Droid
{
    public class ZoneListAdapter : MvxAdapter<CellViewModel>
    {
        private List<CellViewModel> items;
        private Context context;
        ToolTipsManager _toolTipsManager;
        public ZoneListAdapter(Context bind, IMvxAndroidBindingContext bindingContext)

         : base(bind, bindingContext)
        {
            context = bind;
            // The double cast requires the binding context's LayoutInflaterHolder to be an
            // OnlineZonesView that implements ITipListener.
            _toolTipsManager = new ToolTipsManager((ToolTipsManager.ITipListener)(Views.OnlineZonesView)bindingContext.LayoutInflaterHolder);
        }

        public void OnTipDismissed(View p0, int p1, bool p2)
        {
            _toolTipsManager.Dismiss(p0, p2);

        }

        protected override View GetBindableView(View convertView, object source, ViewGroup grid, int templateId)
        {

            var inflater = LayoutInflater.FromContext(context);



            var view = base.GetBindableView(convertView, source, grid, Resource.Layout.item_gridview_cell);
            try
            {
                // If the parent is not an MvxGridView, the cast fails and the cell is returned
                // without listeners.
                var gridView = (MvvmCross.Platforms.Android.Binding.Views.MvxGridView)grid;
                // Both listeners are replaced on every bind, so the grid only keeps the latest
                // pair.
                gridView.OnItemLongClickListener = new IOnItemLongClickListener(context, _toolTipsManager, gridView);
                gridView.SetOnScrollListener(new IOnScrollListener( _toolTipsManager));
                return view;
            }
            catch (System.Exception ex)
            {
                return view;
            }
        }





    }



}
