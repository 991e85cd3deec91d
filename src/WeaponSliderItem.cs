/*
 * Holds a weapon slider entry's ids and images; ChangeWeapon only prints its _id.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSliderItem : MonoBehaviour {
    public int _id;
    public int _lineNumber;
    public bool isSpecial;
    public Image back;
    public Image currentImage;
    public void ChangeWeapon () {
        print(_id);
    }
}
