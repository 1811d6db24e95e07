/// <summary>
/// Exposes a global game clock: the elapsed value of one shared Timer.
/// </summary>
public class MyTime
{
    public static Timer timer = new Timer(true);
    public static float time { get { return timer.Elapsed(); } }
}
