namespace Util
{
    /// <summary>
    /// The singleton base under the name Util callers use; all of it is DevelopEngine.MonoSingleton.
    /// </summary>
    public class MonoSingleton<T> : DevelopEngine.MonoSingleton<T> where T : MonoSingleton<T>
    {
    }
}
