/*
 * Sets up the FAQ page. It records the page name on App and puts the theme's logo in the
 * navigation title. It then colours and sizes the title frame and main frame as percentages of
 * App's screen size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo
{
    public partial class FAQ : ContentPage
    {
        public FAQ()
        {
			App.PageName = "FAQ";
			ThemeData themeData = new ThemeData();
			string imgicon = "";
			imgicon = themeData.GetOtherLogoImage();
			NavigationPage.SetTitleIcon(this, imgicon);
			// Loads the XAML layout, which creates FrmTitleLable and frmMain, so all the styling
			// below must come after this call.
			InitializeComponent();
            string BackgroundColor = "";
			BackgroundColor = themeData.GetBackgroud_Color();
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
            frmMain.Margin = new Thickness(10, 0, 10, 10);
            frmMain.HeightRequest = (App.ScreenHeight * 90) / 100;
        }
    }
}
