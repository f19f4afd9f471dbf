/*
 * Builds a scrolling report page for one session evaluation, with a coloured header frame above
 * the session title and one block per question. The constructor walks dt.Responses alongside the
 * fixed Questions list. The first three questions get a text line from Summary. The last two get a
 * button that pushes Additioncomment_surveyReport with the question text and its 1-based number.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TelneTo.Models;
using Xamarin.Forms;

namespace TelneTo.Pages
{
    /// <summary>
    /// Results of one session's evaluations from AllSessionEvaluations: Responses[i] holds the
    /// answers to question i+1 of SessionSurveyPage. Rated questions show their average score and
    /// the yes/no question its count per answer; the two comment questions open their comments in
    /// Additioncomment_surveyReport (qstNo 4 or 5).
    /// </summary>
    public class session_Evaluation_Report : ContentPage
    {
        static readonly string[] Questions =
        {
            "1. Content, presenter's knowledge, presentation skills, handouts and materials:",
            "2. Would you recommend this session to others?",
            "3. Overall rating of the session:",
            "4. What did you like most about the session?",
            "5. What could be improved?"
        };

        public session_Evaluation_Report(SessionEval dt)
        {
            App.PageName = "session_Evaluation_Report";
            ThemeData theme = new ThemeData();
            NavigationPage.SetTitleIcon(this, theme.GetOtherLogoImage());
            string background = theme.GetBackgroud_Color();
            Label sessionTitle = new Label { FontAttributes = FontAttributes.Bold, BindingContext = dt };
            sessionTitle.SetBinding(Label.TextProperty, "title");
            StackLayout report = new StackLayout { Padding = new Thickness(10), Children = { sessionTitle } };
            // Both bounds matter: a SessionEval with fewer than five responses shows only those
            // questions, and responses past the fifth are ignored instead of indexing beyond
            // Questions.
            for (int i = 0; i < Questions.Length && i < dt.Responses.Count; i++)
            {
                // A null answer list counts as empty, so a rated question reads "No answers yet"
                // and a comment button shows "(0)".
                List<string> answers = dt.Responses[i].text ?? new List<string>();
                report.Children.Add(new Label { Text = Questions[i], FontAttributes = FontAttributes.Bold });
                if (i < 3)
                {
                    report.Children.Add(new Label { Text = Summary(answers) });
                    continue;
                }
                // Copied into locals so each Clicked handler captures this iteration's question
                // and number; capturing i itself would give every button the value i has when the
                // loop ends.
                string question = Questions[i];
                int qstNo = i + 1;
                Button comments = new Button { Text = "View comments (" + answers.Count + ")" };
                comments.Clicked += async (sender, e) => await Navigation.PushAsync(new Additioncomment_surveyReport(dt, question, qstNo));
                report.Children.Add(comments);
            }
            Content = new StackLayout
            {
                Children =
                {
                    new Frame
                    {
                        // Falls back to a fixed dark colour when the theme supplies no background.
                        BackgroundColor = Color.FromHex(string.IsNullOrEmpty(background) ? "#003336" : background),
                        Content = new Label { Text = "Session Evaluation Report", TextColor = Color.White }
                    },
                    new ScrollView { Content = report }
                }
            };
        }

        /// <summary>
        /// Scores (one answer may hold several, comma-separated) give "Average: 4.3 of 5"; other
        /// answers are counted per value, e.g. "yes: 3, no: 1".
        /// </summary>
        static string Summary(List<string> answers)
        {
            // Each answer may hold several comma-separated values, which are split, trimmed and
            // stripped of blanks, so the answers "5, 4" and "3" give the values 5, 4 and 3.
            List<string> values = answers.SelectMany(a => (a ?? "").Split(',')).Select(v => v.Trim()).Where(v => v != "").ToList();
            if (values.Count == 0)
                return "No answers yet";
            // The average is used only when every value parses as an invariant-culture number, and
            // a single "yes" switches to counting. With the values 5, 4 and 3 from two answers
            // this gives "Average: 4.0 of 5 (2 answers)", because the count is of answers and not
            // of values.
            if (values.All(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
                return "Average: " + values.Average(v => double.Parse(v, CultureInfo.InvariantCulture)).ToString("0.0", CultureInfo.InvariantCulture) + " of 5 (" + answers.Count + " answers)";
            // Groups keep first-seen order and compare case-sensitively, so "yes" and "Yes" are
            // counted separately.
            return string.Join(", ", values.GroupBy(v => v).Select(g => g.Key + ": " + g.Count()));
        }
    }
}
