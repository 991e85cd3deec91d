using UnityEngine;

/// <summary>
/// Menu hub: holds the popups that other menu objects open.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public NoAdsWindow m_NoAdsWindow;
    public LevelChange m_LevelWindow;
    public NickName m_NameWindow;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
