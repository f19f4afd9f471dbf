// The app's start on this machine, in place of the Android and iOS heads: it starts the stand-in phone
// (stubs/Phone), registers this machine's implementations of the app's platform services, creates the app
// and hands it to the phone's text screen, which reads commands from standard input.
// --ios runs the app's iOS branches instead of the Android ones.
using System;
using System.Linq;
using TelneTo.Phone;
using Xamarin.Forms;

namespace TelneTo.Head
{
    static class Program
    {
        static void Main(string[] args)
        {
            Screen.Init(args.Contains("--ios"));
            DependencyService.RegisterSingleton<ISQLite>(new MachineSQLite());
            DependencyService.Register<ILoginDetailsEncryptDycrypt, LoginDetailsEncrypt>();
            DependencyService.Register<INetworkConnection, NetworkConnection>();
            DependencyService.Register<IFileDownload, FileDownload>();
            DependencyService.Register<IfileDownloadAndro, FileDownload>();
            DependencyService.Register<FIleOpener, PhoneDevice>();
            DependencyService.Register<ToastMessage, PhoneDevice>();
            DependencyService.Register<INotification, PhoneDevice>();
            App.ScreenWidth = Device.Info.ScaledScreenSize.Width;
            App.ScreenHeight = Device.Info.ScaledScreenSize.Height;
            Screen.Run(new App(), Console.In);
        }
    }
}
