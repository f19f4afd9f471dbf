/*
 * Contract to create a notification from action text, body text and integer ID, and to clear
 * notifications.
 */
namespace TelneTo
{
    public interface INotification
    {
        void CreateNotification(string alertAction, string alertBody, int ID);

        void ClearNotification();

    }
}
