// Stand-in for Mono.Android's Android.Webkit.WebView: keeps the page it is given to show.
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebView(Context context) : base(context)
        {
        }

        public string Data { get; private set; }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Data = data;
        }
    }
}
