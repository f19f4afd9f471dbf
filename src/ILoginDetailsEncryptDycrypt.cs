/*
 * Single-method contract that maps an input string to a returned string.
 */
namespace TelneTo
{
    public interface ILoginDetailsEncryptDycrypt
    {
        string StringEncrypt(string Text);
    }
}
