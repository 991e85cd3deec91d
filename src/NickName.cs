/*
 * Runs the nickname popup. After initialisation it localises its labels, fills the input with the
 * saved nickname or a localised placeholder, restores the saved icon selection and shows the name
 * label. Closing saves the input text as the nickname and refreshes the label. ChangeIcon stores
 * the chosen icon id and turns on the marker only on the matching NickIcon.
 */
using UnityEngine;
using UnityEngine.UI;

public class NickName : PopupBase
{
    public Text nickLabel;
    public InputField inputLabel;
    public Text doneLabel;
    public Text mainLabel;

    public override void OnEnable()
    {
        base.OnEnable();

        if (!StartInitialiser.isInitiate)
            StartInitialiser.AllInitEvent += Init;
        else
            Init();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        StartInitialiser.AllInitEvent -= Init;
    }

    public override void Init()
    {
        base.Init();

        mainLabel.font = FontSelector.GetFont();
        doneLabel.font = FontSelector.GetFont();

        mainLabel.text = Words.GetWords("name").ToUpper();
        doneLabel.text = Words.GetWords("done").ToUpper();

        // An empty saved name means none has been chosen yet; the input then shows the upper-case
        // placeholder.
        if (Prefs.GetStringPrefs(Prefs.nickName) == string.Empty)
        {
            inputLabel.text = Words.GetWords("yourNickname").ToUpper();
        }
        else
        {
            inputLabel.text = Prefs.GetStringPrefs(Prefs.nickName);
        }

        ChangeIcon(Prefs.GetIntPrefs(Prefs.nickIcons));

        Initialize();
    }

    void Initialize()
    {
        nickLabel.font = FontSelector.GetFont();

        if (Prefs.GetStringPrefs(Prefs.nickName) == string.Empty)
        {
            // Stores the placeholder itself as the nickname, so later checks no longer see an
            // empty name.
            Prefs.SetStringPrefs(Prefs.nickName, Words.GetWords("yourNickname"));
            nickLabel.text = Prefs.GetStringPrefs(Prefs.nickName);
        }
        else
        {
            nickLabel.text = Prefs.GetStringPrefs(Prefs.nickName);
        }

       
    }

    public void OpenNickNameWindow()
    {
        OpenPopup();
    }

    public void CloseNickNameWindow()
    {
        ClosePopup();
        // The input text is saved as it stands, including an untouched placeholder, and Initialize
        // then reloads the label from prefs.
        Prefs.SetStringPrefs(Prefs.nickName, inputLabel.text);
        Initialize();
        UIController.Instance.m_NoAdsWindow.OpenNoAdsWindow();
    }

    public void ChangeIcon(int _id)
    {
        Prefs.SetIntPrefs(Prefs.nickIcons, _id);

        // FindObjectsOfType returns only active icons, so inactive ones keep their previous marker
        // state.
        NickIcon[] allIcons = FindObjectsOfType<NickIcon>();

        foreach (NickIcon nI in allIcons)
        {
            if (nI._id == Prefs.GetIntPrefs(Prefs.nickIcons))
            {
                nI.chooseIcon.SetActive(true);
            }
            else
            {
                nI.chooseIcon.SetActive(false);
            }
        }
    }
}
