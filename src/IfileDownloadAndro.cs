/*
 * Contract taking a URL and name and returning a string, without the status and percentage
 * callbacks IFileDownload has.
 */
namespace TelneTo
{
    public interface IfileDownloadAndro
    {
        string GetData(string url, string name);
    }
}
