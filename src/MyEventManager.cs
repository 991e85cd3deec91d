/// <summary>
/// Game-wide events raised by the ads script.
/// </summary>
public class MyEventManager
{
    public delegate void Action();
    public static Action closeInterstitialEvent;

    public static void SendCloseInterstitial()
    {
        if (closeInterstitialEvent != null)
        {
            closeInterstitialEvent();
        }
    }
}
