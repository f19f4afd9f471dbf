using Xamarin.Forms;

namespace TelneTo
{
    /// <summary>
    /// A translucent busy page showing a spinner above a message. It publishes its label through
    /// App.lblmessage so other code can update the text while the page is shown.
    /// </summary>
    public class InProccess : ContentPage
    {
        StackLayout finalstack;
        ActivityIndicator indicator1;
        GeneralLabel lblmessage;
        public InProccess(string message)
    {

            App.lblmessage = lblmessage = new GeneralLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Font = Font.SystemFontOfSize(40),
                TextColor = Color.Black,
                Text = message
            };
            // An alpha of 0.4 lets the page underneath show through.
            this.BackgroundColor = Color.FromRgba(255, 255, 255, 0.4);
            indicator1 = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.Black
            };
            indicator1.IsRunning = true;
            indicator1.IsEnabled = true;
            indicator1.BindingContext = this;
            // Visibility is bound to the page's IsBusy. The explicit true on the next line holds
            // only until IsBusy next raises a change, which then sets the visibility.
            indicator1.SetBinding(IsVisibleProperty, "IsBusy", BindingMode.Default);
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
            Content = finalstack;

            // Not awaited. The page is already built when the fade starts from transparent.
            Content.Opacity = 0;
            Content.FadeTo(1, 300);

           


        }
        /// <summary>
        /// Publishes this page's label again when the page shows after another page covered it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.lblmessage = lblmessage;
        }

        /// <summary>
        /// Clears the shared label, when it is still this page's, so that later writes to
        /// App.lblmessage do not target a page that is gone. Callers must null-check it.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (App.lblmessage == lblmessage)
                App.lblmessage = null;
        }
    }

    public class GeneralLabel : Label
    {
        public string src { get; set; }

        public GeneralLabel()
        {
            // On the third platform the value is null, which means the default font is used.
            FontFamily = Device.OnPlatform<string>("RalewayMedium", "RalewayMedium", null);
        }
    }
}
