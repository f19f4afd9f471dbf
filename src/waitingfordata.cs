/*
 * Builds a waiting page showing a running activity indicator above a large bold message on
 * translucent white, sharing the message label through App.lblmessage until the page disappears.
 */
using Xamarin.Forms;

namespace TelneTo
{
    public class waitingfordata : ContentPage
    {
        StackLayout finalstack;
        ActivityIndicator indicator1;
        public waitingfordata(string message)
        {
            // The label goes into the static App.lblmessage instead of a field, so code outside
            // this page can reach it.
            App.lblmessage = new GeneralLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Font = Font.SystemFontOfSize(30),
                TextColor = Color.Black,
                Text = message,
                FontAttributes = FontAttributes.Bold,
            };
            this.BackgroundColor = Color.FromRgba(255, 255, 255, 0.4);
            indicator1 = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.Black
            };
            indicator1.IsRunning = true;
            indicator1.IsEnabled = true;
            indicator1.BindingContext = this;
            // Visibility follows this page's own IsBusy, since the binding context is the page
            // itself.
            indicator1.SetBinding(ActivityIndicator.IsVisibleProperty, "IsBusy");
            indicator1.IsVisible = true;
            finalstack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent
            };
            finalstack.Children.Add(indicator1);
            finalstack.Children.Add(App.lblmessage);
            this.Content = finalstack;
            // The 300 ms fade is not awaited, so the constructor returns before it completes.
            this.Content.FadeTo(1, 300);
        }
        protected override void OnDisappearing()
        {
            // Once the page leaves, readers of App.lblmessage get null and must check for it.
            App.lblmessage = null;
        }
    }
}
