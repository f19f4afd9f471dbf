using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PCLStorage;
using TelneTo.Models;

namespace TelneTo
{
    /// <summary>
    /// JSON files in the app's local storage.
    /// </summary>
    public static class FileIO
    {
        public static bool FileExists(string path, IFolder folder)
        {
            return File.Exists(Path.Combine(folder.Path, path));
        }

        public static async Task WriteFile_async(object data, IFolder folder, string fileName)
        {
            IFile file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            using (var writer = new StreamWriter(await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite)))
            {
                await writer.WriteAsync(JsonConvert.SerializeObject(data));
            }
        }
    }

    /// <summary>
    /// Writes the downloaded contact lists and evaluations to their cache files. The file holds
    /// the reply itself, so its root keys (MyPresenters, MyExhibitors) are read back directly.
    /// </summary>
    public class LocalFileManager
    {
        static readonly LocalFileManager instance = new LocalFileManager();

        public static LocalFileManager getInstance()
        {
            return instance;
        }

        public void UpdateFile(string path, Return_Sharelist_folder content)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(content.MyPressentersList ?? content.Presentereval));
        }
    }
}
