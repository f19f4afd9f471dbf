// Downloads a handout or session introduction with HttpClient into the Downloads folder of the app's data folder.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TelneTo.Phone;

namespace TelneTo.Head
{
    /// <summary>
    /// Both GetData overloads choose the target path first, start the download on a thread-pool
    /// task and return the path at once, so the file may not exist yet when the caller gets it.
    /// </summary>
    public class FileDownload : IFileDownload, IfileDownloadAndro
    {
        /// <summary>
        /// Shared by every instance, and Interlocked.Increment runs before each use, so the first
        /// Android download gets id 1001 and parallel downloads get distinct ids.
        /// </summary>
        static int notificationId = 1000;

        /// <summary>
        /// Creates the Downloads directory on each access if it is missing; an existing one is kept
        /// as it is.
        /// </summary>
        static string Folder => Directory.CreateDirectory(Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "Downloads")).FullName;

        static string FileName(string url, string name = null)
        {
            // A blank name falls back to the URL's last path segment, decoded, so a path ending in
            // /docs/Intro%20Deck.pdf gives "Intro Deck.pdf".
            if (string.IsNullOrWhiteSpace(name) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                name = WebUtility.UrlDecode(Path.GetFileName(uri.LocalPath));
            // GetFileName drops any directory part of a given name, so "a/b.pdf" becomes "b.pdf"
            // and the file stays in Folder; a relative URL or one ending in "/" gives "download".
            return Path.GetFileName(string.IsNullOrWhiteSpace(name) ? "download" : name);
        }

        // The iOS way: progress in percent while it runs, then whether the file was written. The file's path
        // goes into the app's DownloadedFiles rows of the URL, where the page looks for it.
        public string GetData(string url, object lblDownload, Action<bool> downloadStatus, Action<int> downloadpercentage)
        {
            string path = Path.Combine(Folder, FileName(url));
            Task.Run(async () =>
            {
                bool written = false;
                try
                {
                    await Download(url, path, downloadpercentage);
                    // The row is updated only after the whole file is written; if no row has this
                    // URL, nothing changes and the status is still reported as true.
                    App.GetConnection().Execute("update DownloadedFiles set localpath = ?, isDownloadComleted = 1 where URL = ?", path, url);
                    written = true;
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                // Called exactly once, with true or false, on the task's thread rather than the
                // caller's.
                downloadStatus(written);
            });
            return path;
        }

        // The Android way: the system's downloader, which tells of its progress in a device notification.
        public string GetData(string url, string name)
        {
            string file = FileName(url, name), path = Path.Combine(Folder, file);
            int id = Interlocked.Increment(ref notificationId);
            Task.Run(async () =>
            {
                try
                {
                    Screen.Notify(id, file, "Downloading");
                    await Download(url, path, percent => Screen.Notify(id, file, "Downloading " + percent + "%"));
                    Screen.Notify(id, file, "Download complete");
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Screen.Notify(id, file, "Download failed");
                }
            });
            return path;
        }

        static async Task Download(string url, string path, Action<int> percentage)
        {
            // Reading from the headers on lets the body stream through in chunks instead of being
            // buffered whole in memory first.
            using (var client = new HttpClient())
            using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                // Throws on a non-success status before File.Create runs, so a failed request
                // creates no file.
                response.EnsureSuccessStatusCode();
                long? length = response.Content.Headers.ContentLength;
                int reported = -1;
                using (var source = await response.Content.ReadAsStreamAsync())
                using (var target = File.Create(path))
                {
                    var buffer = new byte[81920];
                    long total = 0;
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read);
                        total += read;
                        // With a length of 2000 bytes, 500 bytes read gives 25; a missing or zero
                        // length gives 0 throughout, which is reported once.
                        int percent = length > 0 ? (int)(total * 100 / length.Value) : 0;
                        if (percent != reported)
                            percentage(reported = percent);
                    }
                }
                // Guarantees a final 100, for example when the length was unknown and only 0 had
                // been reported.
                if (reported != 100)
                    percentage(100);
            }
        }
    }
}
