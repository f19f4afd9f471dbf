// Replaces the NuGet package "Acr.UserDialogs", which NuGet does not serve here. Dialogs are drawn by the phone:
// the phone stand-in sets UserDialogs.Instance to its own implementation. Until then the default one below
// keeps the titles of the open loading dialogs in a list, each shown until its dialog is disposed.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public interface IProgressDialog : IDisposable
    {
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new LoadingList();
    }

    // The default dialogs: the open loading dialogs' titles, oldest first.
    public class LoadingList : IUserDialogs
    {
        readonly List<string> titles = new List<string>();

        public IReadOnlyList<string> Titles
        {
            get { lock (titles) return titles.ToArray(); }
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new Dialog(this, title ?? "");
            if (show)
                lock (titles) titles.Add(dialog.Title);
            else
                dialog.Closed = true;
            return dialog;
        }

        class Dialog : IProgressDialog
        {
            readonly LoadingList owner;
            public readonly string Title;
            public bool Closed;

            public Dialog(LoadingList owner, string title) { this.owner = owner; Title = title; }

            public void Dispose()
            {
                lock (owner.titles)
                {
                    if (Closed)
                        return;
                    Closed = true;
                    owner.titles.Remove(Title);
                }
            }
        }
    }
}
