using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using TelneTo.Models;
using TelneTo.Pages;
using Xamarin.Forms;

namespace TelneTo
{
    /// <summary>
    /// Form shared by the event and exhibitor surveys, answered as in SessionSurveyPage: each
    /// option is a tick image beside its label, both tappable. Rating rows score Excellent 5 to
    /// Poor 1 and are required (red); yes/no rows and comments may stay empty. On save the survey
    /// is sent when the survey host is reachable and the server holds none from this user yet,
    /// then always stored locally: synced 1 when the server holds it, else 0 for the upload queue
    /// of App.Manage and the menu refresh. The page then returns to Home.
    /// </summary>
    public abstract class SurveyPage : ContentPage
    {
        static readonly string[] Ratings = { "Excellent", "Good", "Average", "Fair", "Poor" };
        static readonly string[] Scores = { "5", "4", "3", "2", "1" };
        readonly RootPage root;
        readonly string title;
        readonly Frame FrmTitleLable;
        readonly StackLayout form = new StackLayout { Padding = new Thickness(5) };
        /// <summary>
        /// One getter per question, in question order; "" while unanswered.
        /// </summary>
        readonly List<Func<string>> answers = new List<Func<string>>();
        readonly List<Func<string>> required = new List<Func<string>>();

        protected SurveyPage(RootPage root, string pageName, string title)
        {
            App.PageName = pageName;
            this.root = root;
            this.title = title;
            ThemeData theme = new ThemeData();
            NavigationPage.SetTitleIcon(this, theme.GetOtherLogoImage());
            string background = theme.GetBackgroud_Color();
            FrmTitleLable = new Frame
            {
                BackgroundColor = Color.FromHex(string.IsNullOrEmpty(background) ? "#003336" : background),
                Content = new Label { Text = title, TextColor = Color.White }
            };
        }

        protected void Heading(string text) => form.Children.Add(new Label { Text = text, FontAttributes = FontAttributes.Bold });

        protected void Rating(string question) => required.Add(Choice(question, Color.Red, Ratings, Scores));

        protected void YesNo(string question) => Choice(question, Color.Black, new[] { "Yes", "No" }, new[] { "yes", "no" });

        protected void Comment(string question)
        {
            Editor editor = new Editor();
            form.Children.Add(new Label { Text = question });
            form.Children.Add(editor);
            answers.Add(() => editor.Text ?? "");
        }

        Func<string> Choice(string question, Color color, string[] captions, string[] values)
        {
            form.Children.Add(new Label { Text = question, TextColor = color });
            StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal };
            List<Image> images = new List<Image>();
            string chosen = "";
            for (int i = 0; i < captions.Length; i++)
            {
                Image image = new Image { Source = "uncheck.png", WidthRequest = 25, HeightRequest = 25 };
                Label label = new Label { Text = captions[i] };
                TapGestureRecognizer tap = new TapGestureRecognizer();
                string value = values[i];
                tap.Tapped += (sender, e) =>
                {
                    foreach (Image other in images)
                        other.Source = "uncheck.png";
                    image.Source = "check.png";
                    chosen = value;
                };
                image.GestureRecognizers.Add(tap);
                label.GestureRecognizers.Add(tap);
                images.Add(image);
                row.Children.Add(image);
                row.Children.Add(label);
            }
            form.Children.Add(row);
            Func<string> answer = () => chosen;
            answers.Add(answer);
            return answer;
        }

        protected string[] Answers() => answers.Select(answer => answer()).ToArray();

        /// <summary>
        /// Shows the thank-you text when the survey was already submitted, else the form.
        /// </summary>
        protected void Show(bool submitted)
        {
            View body;
            if (submitted)
            {
                body = new Label { Text = "Thank you, your " + title.ToLower() + " is already submitted." };
            }
            else
            {
                Button btnsave = new Button { Text = "Submit" };
                btnsave.Clicked += Handle_Clicked;
                form.Children.Add(btnsave);
                body = new ScrollView { Content = form };
            }
            Content = new StackLayout { Children = { FrmTitleLable, body } };
        }

        /// <summary>
        /// The server's check for a survey from this user: status "0" means it holds none.
        /// </summary>
        protected abstract CheckEventSurveyCount CheckServer();

        /// <summary>
        /// Sends the answers; true when the server replies error "0".
        /// </summary>
        protected abstract bool Submit();

        protected abstract void Store(int synced);

        async void Handle_Clicked(object sender, EventArgs e)
        {
            using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
            {
                if (required.Any(answer => answer() == ""))
                {
                    await DisplayAlert("", "Red marked questions are required.", "OK");
                    return;
                }
                int synced = 0;
                try
                {
                    // A failed check or submit throws on its empty reply and leaves synced 0.
                    if (CrossConnectivity.Current.IsConnected && await CrossConnectivity.Current.IsRemoteReachable("www.survey-host.example", 80, 5000))
                    {
                        synced = CheckServer().result.status != "0" || Submit() ? 1 : 0;
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                Store(synced);
                await DisplayAlert("", title + " submitted successfully, Thank You..", "OK");
                root.LoadHome();
            }
        }
    }
}
