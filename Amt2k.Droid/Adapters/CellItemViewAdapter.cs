/*
 * Binds each CellViewModel row to the item_cell_view layout and wires the row's QR and eye buttons
 * to the activity that hosts the list. The click handlers find that activity by checking the exact
 * type of the button parent's Context. They then call ScanQrCode on it, or flip its
 * IsPasswordVisible flag and switch the text field between masked and plain. The eye-click
 * debounce timestamp is one adapter field, so it is shared by every row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Amt2k.Core.DotnetStandard.Debugging;
using Amt2k.Core.DotnetStandard.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;


namespace Amt2k.Droid
{
    /// <summary>
    /// The host activity must be one of the views checked in the handlers; the eye handler casts
    /// any other host to WifiConfigView.
    /// </summary>
    public class CellItemViewAdapter : MvxAdapter<CellViewModel>
    {
        private List<CellViewModel> items;
        private Context context;
        /// <summary>
        /// SystemClock.ElapsedRealtime value, in milliseconds, of the last eye click that was
        /// accepted; 0 until the first one.
        /// </summary>
        private long mLastClickTime = 0;
        public CellItemViewAdapter(Context bind, IMvxAndroidBindingContext bindingContext)
            : base(bind, bindingContext)
        {
            context = bind;
        }

        /// <summary>
        /// templateId is ignored, and the row is always inflated from item_cell_view. If the row
        /// has no QR button, it is returned before the spinner and eye button are set up. Any
        /// exception makes this return null.
        /// </summary>
        protected override View GetBindableView(View convertView, object source, ViewGroup parent, int templateId)
        {
            var inflater = LayoutInflater.FromContext(context);
            try
            {
                var view = base.GetBindableView(convertView, source, parent, Resource.Layout.item_cell_view);
                var image = view.FindViewById<ImageButton>(Resource.Id.id_qr_button);
                if (image == null)
                    return view;
                // Unsubscribing first keeps exactly one handler on a recycled convertView, so one
                // tap never runs the handler twice.
                image.Click -= CellItemImageButton_Click;
                image.Click += CellItemImageButton_Click;


                var recylcer = view.FindViewById<MvxRecyclerView>(Resource.Id.cellSpinner);
                if (recylcer != null)
                {
                    var layoutManager = new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false);
                    // The horizontal spinner's scroll bar waits 60000 ms, which is one minute,
                    // before it fades.
                    recylcer.ScrollBarDefaultDelayBeforeFade = 60000;
                    recylcer.SetLayoutManager(layoutManager);
                }


                var eye = view.FindViewById<ImageButton>(Resource.Id.id_eye_button);
                eye.Click -= EyeButton_Click;
                eye.Click += EyeButton_Click;
                // Every freshly bound row starts masked, whatever the host's IsPasswordVisible
                // flag currently holds.
                view.FindViewById<EditText>(Resource.Id.id_text_cell).TransformationMethod = new PasswordTransformationMethod();

                return view;
            }
            catch (Exception )
            {
                return null;
            }
        }

        private void CellItemImageButton_Click(object sender, EventArgs e)
        {
            // Assumes the QR button sits directly in a RelativeLayout. The type checks use exact
            // equality, so a subclass of either view does not match.
            var parent = (RelativeLayout)((ImageButton)sender).Parent;
            var isManualConfigation = parent.Context.GetType() == typeof(ManualConfigurationView);
            var isWifiConfigation = parent.Context.GetType() == typeof(Views.WifiConfigView);
            if (isManualConfigation)
            {
                var manualView = (ManualConfigurationView)parent.Context;
                manualView.ScanQrCode();
            }

            if (isWifiConfigation)
            {
                var manualView = (Views.WifiConfigView)parent.Context;
                manualView.ScanQrCode();
            }
        }

        private void EyeButton_Click(object sender, EventArgs e)
        {


            // Example: clicks at 1000 ms and 1050 ms differ by 50, which is under 100, so the
            // second one is dropped.
            if (Android.OS.SystemClock.ElapsedRealtime() - mLastClickTime < 100)
                return;
            mLastClickTime = Android.OS.SystemClock.ElapsedRealtime();


            // Assumes the eye button sits directly in a LinearLayout. The text field is searched
            // only inside that parent.
            var parent = (LinearLayout)((ImageButton)sender).Parent;
            var text = parent.FindViewById<EditText>(Resource.Id.id_text_cell);

            var isManualConfigation = parent.Context.GetType() == typeof(ManualConfigurationView);
            var isCameraConfigation = parent.Context.GetType() == typeof(Views.IpCamera.CameraConfigurationView);
            var isGprsConfigation = parent.Context.GetType() == typeof(Views.Gprs.FourGCommunicatorGprsView);


            if (isManualConfigation)
            {
                var manualView = (ManualConfigurationView)parent.Context;
                if (manualView.IsPasswordVisible)
                {
                    manualView.IsPasswordVisible = false;
                    text.TransformationMethod = new PasswordTransformationMethod();
                }
                else
                {
                    manualView.IsPasswordVisible = true;
                    // A null transformation shows the characters as typed.
                    text.TransformationMethod = null;
                }
                return;
            }

            if (isCameraConfigation)
            {
                var cameraView = (Views.IpCamera.CameraConfigurationView)parent.Context;
                if (cameraView.IsPasswordVisible)
                {
                    cameraView.IsPasswordVisible = false;
                    text.TransformationMethod = new PasswordTransformationMethod();
                }
                else
                {
                    cameraView.IsPasswordVisible = true;
                    text.TransformationMethod = null;
                }
                return;
            }

            if (isGprsConfigation)
            {
                var gprsView = (Views.Gprs.FourGCommunicatorGprsView)parent.Context;
                if (gprsView.IsPasswordVisible)
                {
                    gprsView.IsPasswordVisible = false;
                    text.TransformationMethod = new PasswordTransformationMethod();
                }
                else
                {
                    gprsView.IsPasswordVisible = true;
                    text.TransformationMethod = null;
                }
                return;
            }

            // Any host not matched above is treated as WifiConfigView.
            var wifiView = (Views.WifiConfigView)parent.Context;
            if (wifiView.IsPasswordVisible)
            {
                wifiView.IsPasswordVisible = false;
                text.TransformationMethod = new PasswordTransformationMethod();
            }
            else
            {
                wifiView.IsPasswordVisible = true;
                text.TransformationMethod = null;
            }
        }

    }
}
