using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel on a level item showing how many enemies the level asks to destroy.
/// </summary>
public class KillEnemiesInfo : MonoBehaviour
{
    public GameObject levelItem;
    public Text killCountLabel;

    public void ShowInfo(int levelId)
    {
        killCountLabel.text = StartInitialiser.Instance._levelData.levelList[levelId].mustKillingEnemies.ToString();
    }
}
