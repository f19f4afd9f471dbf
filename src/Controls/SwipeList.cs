using System;
using Xamarin.Forms;

namespace TelneTo.SwipeList
{
    /// <summary>
    /// List of swipeable rows.
    /// </summary>
    public class SwipeListView : ListView
    {
        /// <summary>
        /// A button pressed inside a row also selects the row; clearing the selection keeps that
        /// press from leaving the row highlighted and lets the row be tapped again.
        /// </summary>
        public void PreventXamarinBug()
        {
            SelectedItem = null;
        }
    }

    /// <summary>
    /// One swipeable row: the first child lies underneath (the row's buttons, at the end), the last
    /// child on top. Swiping the top child left past half the buttons' width leaves it open and
    /// sets App.Completed_swaipe to 1, which the buttons' handlers read; a shorter swipe springs
    /// back.
    /// </summary>
    public class SwipeItemView : Grid
    {
        const double DefaultRevealWidth = 160;

        public SwipeItemView()
        {
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        /// <summary>
        /// The list item this row shows.
        /// </summary>
        public object BoundItem => BindingContext;

        View Front => Children.Count > 0 ? Children[Children.Count - 1] : null;

        double RevealWidth => Children.Count > 1 && Children[0].Width > 0 ? Children[0].Width : DefaultRevealWidth;

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (Front == null)
                return;
            if (e.StatusType == GestureStatus.Running)
            {
                Front.TranslationX = Math.Max(-RevealWidth, Math.Min(0, e.TotalX));
            }
            else if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
            {
                if (Front.TranslationX <= -RevealWidth / 2)
                {
                    Front.TranslationX = -RevealWidth;
                    App.Completed_swaipe = 1;
                }
                else
                {
                    PristineItem();
                }
            }
        }

        /// <summary>
        /// Returns the row to its resting position, closed.
        /// </summary>
        public void PristineItem()
        {
            if (Front != null)
                Front.TranslationX = 0;
            App.Completed_swaipe = 0;
        }
    }
}
