/// <summary>
/// Values carried across scene loads.
/// </summary>
public class G_Communication
{
    public static string strReplayName;
    public static string strFileName;
    public static string strFrom;
}
