/*
 * Avatar icon button whose click passes its id to the name window's ChangeIcon.
 */
using UnityEngine;

public class NickIcon : MonoBehaviour
{
    public int _id;

    public GameObject chooseIcon;

	void OnEnable ()
    {
		
	}

    public void ChangeIcon()
    {
        UIController.Instance.m_NameWindow.ChangeIcon(_id);
    }
}
