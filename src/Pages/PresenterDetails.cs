/*
 * Builds a popup-style page that shows one presenter's image, name and bio in a white, scrollable
 * card, over a half-transparent black background. All work happens in the constructor. It casts
 * the passed object to Presenters, fills the labels and the cached image from it, nests the card
 * in a ScrollView inside a Frame, and stacks an "X" button above that frame. Tapping the button
 * pops the modal navigation stack.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using TelneTo.DAL;
using TelneTo.Models;
using Xamarin.Forms;

namespace TelneTo.Pages
{
    public class PresenterDetails : ContentPage

    {
      Label lblNamePresenter, lblDescription;
       static FFImageLoading.Forms.CachedImage img;
        List<PresenterData> lstp { get; set; }
        /// <summary>
        /// Sizes of the round close button. The _WP values are the third Device.OnPlatform
        /// argument, and the others serve the first two platforms.
        /// </summary>
        const int BUTTON_HEIGHT = 44;
        const int BUTTON_HEIGHT_WP = 72;
        /// <summary>
        /// Half of 44 is 22, so a 44x44 button with a radius of 22 is drawn as a circle.
        /// </summary>
        const int BUTTON_HALF_HEIGHT = BUTTON_HEIGHT / 2;
        const int BUTTON_HALF_HEIGHT_WP = 35;
        const int BUTTON_WIDTH = 44;
        const int BUTTON_WIDTH_WP = 72;
        const int BUTTON_BORDER_WIDTH = 2;

        Xamarin.Forms.Button button;
        Xamarin.Forms.Frame mainframe;
        Xamarin.Forms.ScrollView scrollviewMian;
        Xamarin.Forms.StackLayout Final;
        public PresenterDetails(object Data)
        {
            ThemeData objHeader = new ThemeData();
            string iconFilePath = "";
            // The title icon is set only when the theme returns a non-empty logo path, so the
            // navigation bar keeps its default title otherwise.
            iconFilePath = objHeader.GetOtherLogoImage();
            if(!string.IsNullOrEmpty(iconFilePath))
                NavigationPage.SetTitleIcon(this, iconFilePath);
            // Data must be a Presenters instance. The as-cast yields null for anything else, and
            // the first read of content.name then throws.
            var content = Data as Presenters;

           
            
            // Alpha 0.5 makes the black page background half-transparent around the centred card.
            BackgroundColor = new Color(0, 0, 0, 0.5);

            lblNamePresenter = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#333333"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 14,
                FontFamily = "Helvetica-Normal"
            };
            // NoWrap keeps the name on one line beside the image in the header row.
            lblNamePresenter.Text = content.name;
      
            lblDescription  = new Label
            {
                TextColor = Color.FromHex("#777777"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                FontFamily = "Helvetica-Normal"
            };
            // WordWrap lets a long bio wrap inside the scrolling card instead of being cut off.
            lblDescription.Text = content.bio;

            // The image size is a share of the screen. For example, a 640x360 screen gives a
            // height of 64 and a width of 72. Cached copies are kept for 30 days, and a failed
            // load is tried again up to 3 times, 500 ms apart.
            img = new FFImageLoading.Forms.CachedImage()
            {
                LoadingPlaceholder = "loadingIcon.jpg",
                CacheDuration = TimeSpan.FromDays(30),
                RetryCount = 3,
                RetryDelay = 500,
                HeightRequest = (App.ScreenHeight * 10) / 100,
                WidthRequest = (App.ScreenWidth * 20) / 100
            };
            img.Source = content.image;
            var labelMessageBody = new Label
            {
                TextColor = Color.FromHex("#333333"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 14,
                FontFamily = "Helvetica-Normal",
                Text = "Bio:"
            };

            // The scroll view's height is capped at 78% of the screen height, so a long bio
            // scrolls rather than pushing the card off screen.
            scrollviewMian = new Xamarin.Forms.ScrollView
            {
                WidthRequest = App.ScreenWidth * 80 / 100,
                Orientation = ScrollOrientation.Vertical,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = (App.ScreenHeight * 78) / 100
            };


            // The card stacks a thin divider, a header row with the image and name, another
            // divider, the bio, and a closing divider.
            Final = new Xamarin.Forms.StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = App.ScreenWidth * 80 / 100,
                Children =
             {
                new BoxView { HeightRequest = 0.5, Color = Color.DimGray,WidthRequest=App.ScreenWidth },
                 new StackLayout() {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation=StackOrientation.Horizontal,
                    Children={
                        img,
                        lblNamePresenter
                    }
                 },
                 new BoxView { HeightRequest = 0.5, Color = Color.DimGray,WidthRequest=App.ScreenWidth },
                 lblDescription,
                   new BoxView { HeightRequest = 0.5, Color = Color.DimGray,WidthRequest=App.ScreenWidth }
             }
            };
           
            

            // EndAndExpand pushes the button to the right edge of the outer stack, above the
            // frame.
            button = new Xamarin.Forms.Button
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Black,
                BorderColor = Color.Black,
                TextColor = Color.White,
                BorderWidth = 2,
                BorderRadius = (Device.OnPlatform<int>(BUTTON_HALF_HEIGHT, BUTTON_HALF_HEIGHT, BUTTON_HALF_HEIGHT_WP)),
                HeightRequest = Device.OnPlatform<int>(BUTTON_HEIGHT, BUTTON_HEIGHT, BUTTON_HEIGHT_WP),
                MinimumHeightRequest = Device.OnPlatform<int>(BUTTON_HEIGHT, BUTTON_HEIGHT, BUTTON_HEIGHT_WP),
                WidthRequest = Device.OnPlatform<int>(BUTTON_WIDTH, BUTTON_WIDTH, BUTTON_WIDTH_WP),
                MinimumWidthRequest = Device.OnPlatform<int>(BUTTON_WIDTH, BUTTON_WIDTH, BUTTON_WIDTH_WP),
                Text = "X"
            };
            // The card becomes the scroll view's only content, and the frame below then wraps the
            // scroll view.
            scrollviewMian.Content = Final;
            mainframe = new Frame
            {
                WidthRequest = App.ScreenWidth * 78 / 100,
                OutlineColor = Color.Black,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,

                Content = scrollviewMian
            };
            // Closing pops the modal stack, so this page is expected to be shown with
            // PushModalAsync.
            button.Clicked += async (sender, e) =>
            {
                await Navigation.PopModalAsync();
            };
            // The button comes before the frame in Children, which places it above the card. Both
            // are centred on the page.
            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    button,mainframe
                }
            };
            Content = mainLayout;


        }
    }
}
