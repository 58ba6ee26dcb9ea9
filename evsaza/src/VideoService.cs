namespace evsaza
{
    /// <summary>
    /// App keeps one; nothing is called on it.
    /// </summary>
    public class VideoService
    {
    }
}
