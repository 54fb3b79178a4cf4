/*
 * Activity for an EventsImageDownloadViewModel that, after the usual title and action bar setup,
 * finds its WebView and asks the view model for an image. It renders the result as an inline JPEG
 * in an HTML page, and the view model's periodic task is cancelled on stop and restarted on
 * restart.
 */
using Android.App;
using Android.OS;
using System;
using Android.Views;
using Android.Widget;
using Amt2k.Core;
using Amt2k.Core.ViewModels;
using Cirrious.MvvmCross.Binding.BindingContext;
using Android.Content;
using Android.Webkit;
using Android.Graphics;

namespace Amt2k.Droid.Views
{    
    [Activity(Label = "Evento")]
    public class EventsImageDownloadView : BaseView<EventsImageDownloadViewModel>
    {
        WebView webViewImage;
        public EventsImageDownloadView() : base(Resource.Layout.view_events_image_download) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;
            ShowActionBar(false, true);
            webViewImage = FindViewById<WebView>(Resource.Id.webViewImage);
            this.start();
        }

        protected override void OnStop()
        {
            ViewModel.CancelPeriodicTaskCommand.Execute(null);
            base.OnStop();
        }


        protected override void OnRestart()
        {
            ViewModel.StartPeriodicTaskCommand.Execute(null);
            base.OnRestart();
        }

        /// <summary>
        /// OnCreate does not await this method, and when DownloadImage yields null the WebView is
        /// left as it is.
        /// </summary>
        private async void start()
        {
            var imageDownload = await ViewModel.DownloadImage();
            if (imageDownload != null)
            {
                System.Console.WriteLine("Imagem:" + imageDownload);
                
                // The result is spliced into a base64 data URI, so it must already be base64 JPEG
                // text.
                string data = "<!DOCTYPE html><html> <body> <div style='width:100%; text-align:center'> <img src='data:image/jpeg;base64, "+ imageDownload + " ' /> </div> </body> </html>";
                webViewImage.LoadDataWithBaseURL("", data, "text/html", "UTF-8", "");
            }
        }
    }
}
