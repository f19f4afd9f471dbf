using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TelneTo
{
    /// <summary>
    /// Progress bar that runs its TaskItems one after another and advances by each item's
    /// weight, so it is full when the last task ends.
    /// </summary>
    public class CustomProgressBar : ProgressBar
    {
        public List<TaskItem> TaskItems { get; set; }

        public async void Run()
        {
            double total = TaskItems.Sum(t => t.Wieght), done = 0;
            Progress = 0;
            foreach (var item in TaskItems)
            {
                item.Task.Start();
                await item.Task;
                done += item.Wieght;
                Progress = total > 0 ? done / total : 1;
            }
        }
    }
}
