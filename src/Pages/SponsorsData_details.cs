/*
 * Builds a read-only sponsor details page entirely in code. The constructor takes one sponsor
 * record and builds a themed title bar, a logo image, name, booth and link labels, a scrollable
 * description and two category pairs. It nests these in a white stack inside a bordered frame,
 * places that frame under the title bar and assigns the result as the page content. Theme data
 * supplies the navigation-bar logo and the title colour. Tapping the link checks connectivity and
 * remote reachability before asking the platform to open the address.
 */
using FFImageLoading.Forms;
using Plugin.Connectivity;
using System;
using TelneTo.Models;
using Xamarin.Forms;

namespace TelneTo.Pages
{
    public class SponsorsData_details : ContentPage
    {
        Label lblNameSponsors;
        Label lblDescription;
        Label lblBooths;
        Label lblLink;
        Label lblCompany_category;
        Label lblCompany_categorytxt;
        Label lblProduct_category;
        Label lblProduct_categorytxt;
        /// <summary>
        /// Static, so every instance of this page shares this field, and each newly constructed
        /// page replaces the image held by earlier ones.
        /// </summary>
        static CachedImage exhibitorImage;
        Button button;
        Frame mainframe;
        ScrollView scrollviewMian;
        StackLayout Final;
        TapGestureRecognizer tplink;
        TapGestureRecognizer TapGestureshareMycontact;
        Label lblshareMycontact;
        /// <summary>
        /// Static like exhibitorImage, so the title label is shared across instances and is
        /// reassigned on every construction.
        /// </summary>
        static Label lblSponsorstitle;
        const int BUTTON_HEIGHT = 44;
        const int BUTTON_HEIGHT_WP = 72;
        const int BUTTON_HALF_HEIGHT = 22;
        const int BUTTON_HALF_HEIGHT_WP = 35;
        const int BUTTON_WIDTH = 44;
        const int BUTTON_WIDTH_WP = 72;
        const int BUTTON_BORDER_WIDTH = 2;


        /// <summary>
        /// Takes the sponsor as an object and casts it below. All controls are created, filled and
        /// assembled here, and nothing changes after construction except through the link tap
        /// handler.
        /// </summary>
        public SponsorsData_details(object Data)
        {


            // Writes this page's name into the shared App state before any control is built.
            App.PageName = "SponsorsData_details";
            ThemeData theme = new ThemeData();

           
            string logoImage = "";
            logoImage = theme.GetOtherLogoImage();

            // Uses the theme's logo image as the navigation-bar title icon and forces the bar to
            // show.
            NavigationPage.SetTitleIcon(this, logoImage);
            NavigationPage.SetHasNavigationBar(this, true);

            // The data must be an exhibitors_sponsors_manster_Local; any other type gives null
            // here and the first member access below (sponsor.image) throws during construction.
            var sponsor = (Data as exhibitors_sponsors_manster_Local);

            // The title text is fixed and does not come from the sponsor record. It is centred on
            // one line with no wrapping.
            lblSponsorstitle = new Label
            {
                Text = "Sponsor Details",
                FontSize = 14,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.White,
                FontFamily = "Helvetica-Normal",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            Frame titleFrame = new Frame
            {
                HeightRequest = 35,
                CornerRadius = 0,
                IsClippedToBounds = true,
                Padding = 4,
                Margin = new Thickness(2, 0, 2, 0),
                Content = lblSponsorstitle
            };

            string currentcol = "";
            currentcol = theme.GetBackgroud_Color();

            // Falls back to a fixed dark colour when the theme returns null or an empty string, so
            // Color.FromHex never receives an empty value.
            if (string.IsNullOrEmpty(currentcol))
            {
                titleFrame.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                titleFrame.BackgroundColor = Color.FromHex(currentcol);
            }

            lblNameSponsors = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#333333"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 14,
                FontFamily = "Helvetica-Normal"
            };
            // Caches the downloaded logo for 30 days and retries a failed load 3 times, 500 ms
            // apart. The size is a share of the screen: on a 400×800 screen it requests 80 wide
            // and 80 high.
            exhibitorImage = new CachedImage
            {
                CacheDuration = TimeSpan.FromDays(30),
                RetryCount = 3,
                RetryDelay = 500,
                WidthRequest = App.ScreenWidth * 20 / 100,
                HeightRequest = App.ScreenHeight * 10 / 100,
                Source = sponsor.image
            };
            // The logo's holder requests 25% of the screen width and 6% of the height, so on a
            // 400×800 screen that is 100×48.
            StackLayout logoconimage = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.ScreenWidth * 25 / 100,
                HeightRequest = App.ScreenHeight * 6 / 100,
                Children = { exhibitorImage }
            };

            lblBooths = new Label
            {
                TextColor = Color.FromHex("#333333"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 13,
                FontFamily = "Helvetica-Normal"
            };

            lblCompany_category = new Label
            {
                Text = "Company Category",
                TextColor = Color.FromHex("#333333"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 13,
                FontFamily = "Helvetica-Normal"
            };

            lblProduct_category = new Label
            {
                Text = "Product Category",
                TextColor = Color.FromHex("#333333"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 13,
                FontFamily = "Helvetica-Normal"
            };

            lblCompany_categorytxt = new Label
            {
                
                TextColor = Color.FromHex("#777777"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 12,
                FontFamily = "Helvetica-Normal"
            };

            lblProduct_categorytxt = new Label
            {

                TextColor = Color.FromHex("#777777"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 12,
                FontFamily = "Helvetica-Normal"
            };

            lblLink = new Label
            {
                TextColor = Color.FromHex("#9c2f23"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 13,
                FontFamily = "Helvetica-Normal"
            };

            // Looks up the underline effect by its registered group and name so the link looks
            // tappable.
            lblLink.Effects.Add(Effect.Resolve("Example.UnderlineEffect"));
            tplink = new TapGestureRecognizer();
            lblLink.GestureRecognizers.Add(tplink);
            // The handler reads lblLink.Text at tap time rather than the value captured at
            // construction, so it opens whatever text the label currently shows.
            tplink.Tapped += async (sender, e) =>
            {
                // The first gate is the device-level connection state. The remote check below runs
                // only when the device is connected.
                if (CrossConnectivity.Current.IsConnected == true)
                {
                    try
                    {

                        // Tries port 80 on a fixed host with a 5000 ms timeout. Reaching that host
                        // is the only condition for opening the sponsor link.
                        bool ping = await CrossConnectivity.Current.IsRemoteReachable("www.eventhost.example", 80, 5000); ;

                        if (ping == true)
                        {

                            Device.OpenUri(new Uri("http://" + lblLink.Text.Trim()));
                        }
                        else
                        {

                            await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");

                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception from the reachability check, the URI build or the open
                        // call shows the same message as an unreachable server.
                        await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");

                    }
                }
                else
                {
                    // Reached only when the device reports no connection, so no remote check is
                    // attempted.
                    await DisplayAlert("", "You are not connected to the network please try again later", "ok");
                }
            };

            // This is the only label that uses WordWrap, since it is placed inside the vertical
            // ScrollView below so long descriptions scroll instead of being cut.
            lblDescription = new Label
            {
                TextColor = Color.FromHex("#777777"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 12,
                FontFamily = "Helvetica-Normal"
            };


            // Copies the sponsor fields into the labels after all labels exist. A null field
            // leaves that label empty.
            lblNameSponsors.Text = sponsor.name;
            lblLink.Text = sponsor.link;
            lblDescription.Text = sponsor.description;
            lblCompany_categorytxt.Text = sponsor.company_category;
            lblProduct_categorytxt.Text = sponsor.product_category;
            // Concatenation turns a null booth value into an empty string, so the label then reads
            // just "Booth #".
            lblBooths.Text = "Booth #" + sponsor.booths;




            scrollviewMian = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                IsVisible = true
            };
            // The ScrollView holds only the description, so only that text scrolls while the
            // header and category rows stay in place.
            scrollviewMian.Content = lblDescription;





            // Child order sets the visual order: logo, name, booth, link, a separator, the
            // description, another separator, then the two heading and value pairs. Each separator
            // is 0.5 high and spans the full screen width.
            Final = new StackLayout()
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                     logoconimage,
                        lblNameSponsors,
                        lblBooths,
                        lblLink,
                        new BoxView()
                        {
                            HeightRequest=0.5,
                            Color=Color.DimGray,
                            WidthRequest=App.ScreenWidth
                        },
                        scrollviewMian,
                        new BoxView()
                        {
                            HeightRequest=0.5,
                            Color=Color.DimGray,
                            WidthRequest=App.ScreenWidth
                        },
                        lblCompany_category,
                        lblCompany_categorytxt,
                        lblProduct_category,
                        lblProduct_categorytxt,
                }
            };

            // Gives the card a grey outline and asks for the full screen height, clipping children
            // that overflow.
            mainframe = new Frame
            {
                OutlineColor = Color.Gray,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 0,
                HeightRequest = App.ScreenHeight,
                IsClippedToBounds = true,
                Margin = 4,
                Content =
                Final
            };

            // Stacks the title bar above the card and centres both. This stack becomes the page
            // content.
            StackLayout content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children =
                    {
                        titleFrame,
                        mainframe
                    }
            };

            // Assigning Content last shows the page only after every control has been built and
            // filled.
            Content = content;


        }
    }
}
