/*
 * A Xamarin.Forms page takes a URL and a file name. On a button press it builds 1000 unstarted
 * tasks that each fetch that URL, and hands them to the customeprogressbar element. Each task
 * fetches the content as text, then reads the URL again as a stream in 4 KB chunks and adds up the
 * bytes read. A second button shows two alerts in turn and updates a label.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo

{
    /// <summary>
    /// A custom routing effect.
    /// </summary>
    public class UnderlineEffect : RoutingEffect
    {
        public const string EffectNamespace = "Example";

        /// <summary>
        /// The effect ID resolves to "Example.UnderlineEffect", and a platform effect must be
        /// exported under that same group and name to be found.
        /// </summary>
        public UnderlineEffect() : base(string.Format("{0}.{1}", EffectNamespace, nameof(UnderlineEffect)))
        {
        }
    }
    /// <summary>
    /// Pairs a task with a display name and Wieght, and each item built on download gets Wieght
    /// 100.
    /// </summary>
    public class TaskItem
    {
        public Task Task { get; set; }
        public string TaskName { get; set; }
        public double Wieght { get; set; }
    }

    public partial class DownlaodFileWithProgress : ContentPage
    {
        /// <summary>
        /// Set once by the constructor and read by every YourCode call.
        /// </summary>
        string url = "";

        public DownlaodFileWithProgress(string Urll,string Filename)
        {
            InitializeComponent();
            lblFilename.Text = Filename;
            url = Urll;
         }

        public async Task YourCode()
        {


            int count = 0;
            const int bufferSize = 1024 * 4;
            // A failed download is reported and ends only its own task.
            try
            {
            using (var client = new HttpClient())
            {
                string strContent = await client.GetStringAsync(this.url);
                int total_2 = strContent.Length ;
                using (var stream_content = await client.GetStreamAsync(url))
                {
 
                    var buffer = new byte[bufferSize];
                    int read;
                    while (true)
                    {
                        // ReadAsync returns 0 only at end of stream, which ends the loop, while a
                        // smaller positive count is just a partial chunk.
                        read = await stream_content.ReadAsync(buffer, 0, buffer.Length);
                        if (read == 0)
                        { 
                            await Task.Yield();
                            break;
                        }
                        // For example, reads of 4096, 4096 and 1200 bytes give a count of 9392.
                        count += read;
                    }
                }
            }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        async void OnButtonDownloadClicked(object sender, System.EventArgs args)
        {

            List<TaskItem> myTask = new List<TaskItem>();
            for (int i = 0; i < 1000; i++)
            {
                // Tasks are created but not started here. Each Task waits for YourCode, so it
                // ends when its download finishes.
                myTask.Add(new TaskItem { Task = new Task(() => YourCode().Wait()), TaskName = "Task#: " + i, Wieght = 100 });
            }

            // The list is assigned before Run is called.
            this.customeprogressbar.TaskItems = myTask;
            this.customeprogressbar.Run();
        }

        async void OnButtonClicked(object sender, System.EventArgs args)
        {
            // The alert task is kept without awaiting, so the label changes while the alert is
            // still showing, and awaiting it later gives true for the accept button.
            var alert = DisplayAlert("Simple Alert", "Decide on an option", "yes or ok", "no or cancel");
            label.Text = "Alert is currently displayed";
            bool optionOne = await alert;
            label.Text = $"Alert {(optionOne ? "OK" : "Cancel")} button was pressed";

            bool option = await DisplayAlert("Simple Alert", "Decide on an option", "yes or ok", "no or cancel");
            // Runs once the second alert closes, whichever button was chosen.
            label.Text = "123";
        }

    }
}
