/// <summary>
/// Requires a readable and writable raw address, __Instance, on implementing types.
/// </summary>
public interface ICppInstance
{
    global::System.IntPtr __Instance
    {
        get;
        set;
    }
}
