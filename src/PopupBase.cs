using UnityEngine;

/// <summary>
/// Base of every popup. Popups stay active; they are shown and hidden only through the
/// CanvasGroup in fadeManager.
/// </summary>
public class PopupBase : MonoBehaviour
{
    public CanvasGroup fadeManager;

    public virtual void OnEnable()
    {
        if (fadeManager == null)
        {
            fadeManager = GetComponent<CanvasGroup>();
        }
    }

    public virtual void OnDisable()
    {
    }

    /// <summary>
    /// Leaves the popup hidden until OpenPopup is called.
    /// </summary>
    public virtual void Init()
    {
        ClosePopup();
    }

    public void OpenPopup()
    {
        fadeManager.alpha = 1;
        fadeManager.interactable = true;
        fadeManager.blocksRaycasts = true;
    }

    public void ClosePopup()
    {
        fadeManager.alpha = 0;
        fadeManager.interactable = false;
        fadeManager.blocksRaycasts = false;
    }
}
