/*
 * Builds the side-menu page. It picks a MenuListView variant from the signed-in user's role flags
 * and wraps it in a white, padded stack. Both the list and the stack are kept in static
 * properties. FilterdataFrom_Web is a plain data holder, and its nested RootObject carries a list
 * of them under schedule.
 */
using System;
using System.Collections.Generic;
using TelneTo.Controls;
using TelneTo.Models;
using Xamarin.Forms;

namespace TelneTo
{
    public class MenuPage : ContentPage
    {

        /// <summary>
        /// These are static, so each new MenuPage replaces the list and layout that every other
        /// reader of these properties sees.
        /// </summary>
        public static ListView Menu { get; set; }
        public static StackLayout layout { get; set; }

        public MenuPage()
        {
            Icon = "menutoggle.png";
            Title = "menu";

            // The checks run in order and the first match wins. An organiser value of "1" gets 5
            // whatever the role flags are. Exhibitor "yes" with presenter "no" gets 1. Any
            // combination not matched below, such as both "no", falls through to 2.
            if (App.isORG_User == "1")
            {
                Menu = new MenuListView(5);
            }
            else if (App.userInfo.is_exhibitor == "yes" && App.userInfo.is_presenter == "yes")
            {
                Menu = new MenuListView(4);
            }
            else if (App.userInfo.is_exhibitor == "yes" && App.userInfo.is_presenter == "no")
            {
                Menu = new MenuListView(1);
            }
            else if (App.userInfo.is_presenter == "yes" && App.userInfo.is_exhibitor == "no")
            {
                Menu = new MenuListView(3);
            }
            else
            {
                Menu = new MenuListView(2);
            }


            StackLayout StListViewLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(Device.OnPlatform(0, 0, 10), 58, 0, 0),
                BackgroundColor = Color.White,
                Children =
                {
                    Menu
                }
            };
            layout = StListViewLayout;
            layout.WidthRequest = 100;

            Content = layout;
        }
    }


    public class FilterdataFrom_Web
    {

        public int ID { get; set; }
        public int EventID { get; set; }
        public string Type { get; set; }
        public string Label { get; set; }
        public string Colour { get; set; }
        public string SortOrder { get; set; }
        public int Ischecked { get; set; }
        public string LabelToLower { get; set; }


        public class RootObject
        {
            public List<FilterdataFrom_Web> schedule { get; set; }
        }
    }

}
