/*
 * Builds a menu list whose rows come from MenuListData for a given type number. Each row is a
 * SearchCell showing a 30 by 30 icon, then a bold centered title, bound to the item's IconSource
 * and Title properties.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using TelneTo.Models;
using TelneTo.Data;

namespace TelneTo.Controls
{
    public class MenuListView : ListView
    {
        public MenuListView(int type)
        {
            // MenuListData fills itself in its constructor, so the list is complete before it is
            // bound; a type with no case gives an empty menu.
            List<TelneTo.Models.MenuItem> data = new MenuListData(type);
            ItemsSource = data;
            VerticalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.White;
            SeparatorVisibility = SeparatorVisibility.None;
            // The template creates a new SearchCell for each row, and that cell's bindings resolve
            // against the row's MenuItem.
            ItemTemplate = new DataTemplate(typeof(SearchCell));
        }

        public class SearchCell : ViewCelll
        {
            public SearchCell()
            {
                var nameLabel = new Label
                {
                        FontSize = 15,
                        TextColor = Color.Black,
                        FontAttributes = FontAttributes.Bold,
                    
                };
                nameLabel.HorizontalOptions = LayoutOptions.Center;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                nameLabel.IsVisible = true;
                nameLabel.SetBinding(Label.TextProperty, "Title");
                var iconImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };

                iconImage.WidthRequest = 30;
                iconImage.HeightRequest = 30;
                iconImage.SetBinding(Image.SourceProperty, "IconSource");
                StackLayout cellWrapper = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal


                };
                // A left padding of 20 indents the icon, and the title follows it in the
                // horizontal stack.
                cellWrapper.Padding = new Thickness(20, 0, 0, 0);
                cellWrapper.Children.Add(iconImage);
                cellWrapper.Children.Add(nameLabel);
               
                View = cellWrapper;
            }
        }
    }


    public class ViewCelll : ViewCell
    {
        public ViewCelll()
        {

        }
    }

}
