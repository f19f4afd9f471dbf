/*
 * Contract returning a string from a URL, reporting a bool status and an int percentage through
 * callbacks.
 */
using Acr.UserDialogs;
using System;

namespace TelneTo
{
    public interface IFileDownload
    {
        string GetData(string url, object lblDownload, Action<bool> downloadStatus, Action<int> downloadpercentage);

    }
}
