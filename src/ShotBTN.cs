/*
 * Handles the fire button, from either the T key held on a keyboard or a pointer press on this UI
 * element. The state is exposed in the static isPress, and the static isPressShot and
 * isEndPressShot events are raised. Each entry point first checks whether the player car's Health
 * reports isDestroy; if so, it clears the press and raises isEndPressShot. While no pointer press
 * is active, Update raises one of the two events every frame, so subscribers get repeated calls
 * rather than only changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShotBTN : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public delegate void ShotBtn();
    public static event ShotBtn isPressShot;
    public static event ShotBtn isEndPressShot;

    public static bool isPress;
    /// <summary>
    /// True while a pointer press is active, so Update does not overwrite it with the keyboard
    /// state.
    /// </summary>
    private bool mobilePress;

    private void Update() {
        if (Main3D.Instance.playerCar.GetComponent<Health>().isDestroy) {
            mobilePress = false;
            isPress = false;
            if (isEndPressShot != null) {
                isEndPressShot();
            }
            return;
        }

        if (!mobilePress) {
            if (Input.GetKey(KeyCode.T)) {
                isPress = true;
                if (isPressShot != null) {
                    isPressShot();
                }
            } else {
                isPress = false;
                if (isEndPressShot != null) {
                    isEndPressShot();
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (Main3D.Instance.playerCar.GetComponent<Health>().isDestroy) {
            mobilePress = false;
            isPress = false;
            if (isEndPressShot != null) {
                isEndPressShot();
            }
            return;
        }

        // A pointer press while isPress is already true, such as with T held, raises no second
        // event.
        if (!isPress) {
            isPress = true;
            mobilePress = true;
            if (isPressShot != null) {
                isPressShot();
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (Main3D.Instance.playerCar.GetComponent<Health>().isDestroy) {
            mobilePress = false;
            isPress = false;
            if (isEndPressShot != null) {
                isEndPressShot();
            }
            return;
        }
        if (isPress) {
            mobilePress = false;
            isPress = false;
            if (isEndPressShot != null) {
                isEndPressShot();
            }
        }
    }

    private void DestroyPlayerState() {
        if (Main3D.Instance.playerCar.GetComponent<Health>().isDestroy) {
            mobilePress = false;
            isPress = false;
            if (isEndPressShot != null) {
                isEndPressShot();
            }
            return;
        }
    }

}
