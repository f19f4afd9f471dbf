/*
 * Contract with one parameterless void method, DownloadContent, that returns no result.
 */
namespace TelneTo
{
    public interface ITestView
    {
        void DownloadContent();
    }
}
