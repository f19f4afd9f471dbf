/*
 * Exposes a struct holding one Locked flag; as a value type, change it by assigning a whole new
 * TapLockVars.
 */
namespace TelneTo
{
    public interface ITapLock
    {
       TapLockVars TapLockVars { get; set; }
    
    }

    public struct TapLockVars
    {
        public bool Locked;
    }
}
