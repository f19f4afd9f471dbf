/*
 * Two single-method interfaces: one takes a file name and URL, the other a message string.
 */
namespace TelneTo
{
   public interface FIleOpener
    {
        void DisplayFile(string FileName, string url);
    }
    
    public interface ToastMessage
    {
        void ShowToast(string message);
    }
}
