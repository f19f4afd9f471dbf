/*
 * Sets up the JoinUs page. It records its name on App, puts the theme's logo in the navigation
 * title, and styles the title frame, then shows one fixed image scaled to the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo
{
    public partial class JoinUs : ContentPage
    {
        public JoinUs()
        {
			App.PageName = "JoinUs";
			ThemeData themeData = new ThemeData();
			string imgicon = "";
			imgicon = themeData.GetOtherLogoImage();
			NavigationPage.SetTitleIcon(this, imgicon);
			InitializeComponent();
            string BackgroundColor = "";
			BackgroundColor = themeData.GetBackgroud_Color();
			// When the theme gives no colour, the title frame falls back to a fixed hex colour.
			if (BackgroundColor == "" || BackgroundColor == null)
			{
				FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
			}
			else
			{
				FrmTitleLable.BackgroundColor = Color.FromHex(BackgroundColor);
			}
			FrmTitleLable.WidthRequest = App.ScreenWidth;
            FrmTitleLable.HeightRequest = App.ScreenHeight * 5 / 100;
            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
            stkimage.Padding = new Thickness(0, 0, 0,5);
            // The image takes 80% of the screen height and 99% of its width; for example, a 1000
            // by 500 screen gives 800 by 495.
            imgjoinUS.HeightRequest = (App.ScreenHeight * 80) / 100;
            imgjoinUS.WidthRequest = (App.ScreenWidth * 99) / 100;
            imgjoinUS.Source = "joinusNextYearImage.png";
        }
    }
}
