/*
 * Switches the on-screen control layouts, keeping one child of controlsList active at a time. The
 * static flags isJoistick, autoshot and autogas tell other code how input should behave. Once
 * StartInitialiser has finished, Init restores the saved layout through ChangeControlOnPauseId.
 * That method also stores the choice, enlarges the matching button, points Dashboard at the
 * layout's labels and raises changeControlsEvent. ChangeControl instead steps to the next layout
 * in the list and sets the flags from that layout's TypeControls type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Controls : MonoBehaviour
{
    public List<GameObject> controlsList;
    private int currentControl;
    
    /// <summary>
    /// Static, so they are shared across every Controls instance and read without a reference; the
    /// last layout switch wins.
    /// </summary>
    public static bool isJoistick;
    public static bool autoshot;
    public static bool autogas;
    public List<GameObject> changeBtns;


    /// <summary>
    /// If StartInitialiser has not run yet, Init waits for AllInitEvent; otherwise it runs at once.
    /// OnDisable removes the handler so a disabled object is not called.
    /// </summary>
    private void OnEnable () {
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            Init ();
        }
    }
    private void OnDisable () {
        StartInitialiser.AllInitEvent -= Init;
    }

    void Init () {
        currentControl = 0;
        ChangeControlOnPauseId(Prefs.GetIntPrefs(Prefs.activeControl));
    }
     /// <summary>
     /// The id doubles as an index into controlsList, so each ControlTypeBTN _id must match the
     /// position of its layout; an id outside the list throws at the SetActive call below.
     /// </summary>
     public void ChangeControlOnPauseId (int _typeControlObject) {
        for (int i = 0; i < controlsList.Count; i++) {
            controlsList[i].SetActive(false);
        }
        // Every button is reset to normal size first, then the one whose _id matches is scaled to
        // 1.1, so only the chosen button stands out.
        for (int i = 0; i < changeBtns.Count; i++) {
             
                changeBtns[i].transform.localScale = Vector2.one;
          
         }
        for (int i = 0; i < changeBtns.Count; i++) {
            if (changeBtns[i].GetComponent<ControlTypeBTN>()._id == _typeControlObject)
                changeBtns[i].transform.localScale = new Vector2(1.1f,1.1f);
          
         }
      
        // Only the Joistic and Buttons values set the flags here; any other id leaves them as they
        // were.
        switch (_typeControlObject) {
            case (int) typeControlEnum.Joistic:
                isJoistick = true;
                autoshot = false;
                autogas =false;
                break;
            case (int) typeControlEnum.Buttons:
                isJoistick = false;
                autoshot = false;
                autogas =false;
                break;
        }
        // Stored so Init reapplies this layout on the next start.
        Prefs.SetIntPrefs (Prefs.activeControl, _typeControlObject);
        currentControl = _typeControlObject;
        
        controlsList[_typeControlObject].SetActive(true);
        // Dashboard writes kill counts and the timer into whichever labels belong to the active
        // layout, so they are repointed on each switch.
        Dashboard.Instance.activekillEnemiesLabel = controlsList[_typeControlObject].GetComponent<TypeControls>().activeKillEnemiesLabel;
        Dashboard.Instance.activeTimerLabel = controlsList[_typeControlObject].GetComponent<TypeControls>().activeTimerLabel;
        // Listeners run only after the flags, the saved pref and the Dashboard labels are updated.
        if (changeControlsEvent != null) {
            changeControlsEvent.Invoke ();
        }
    }
    public delegate void Action ();
    public static Action changeControlsEvent;

     /// <summary>
     /// Cycles to the next layout, wrapping at the end: with three layouts, index 2 becomes 3,
     /// which is past Count - 1, so it resets to 0. Unlike ChangeControlOnPauseId it neither saves
     /// the choice nor raises changeControlsEvent.
     /// </summary>
     public void ChangeControl () {


        for (int i = 0; i < controlsList.Count; i++) {
            controlsList[i].SetActive(false);
        }

        currentControl++;

        if (currentControl > controlsList.Count - 1) {
            currentControl = 0;
        }
        print (controlsList[currentControl].GetComponent<TypeControls>().currentTypeControl);
        controlsList[currentControl].SetActive(true);
         Dashboard.Instance.activekillEnemiesLabel = controlsList[currentControl].GetComponent<TypeControls>().activeKillEnemiesLabel;
        Dashboard.Instance.activeTimerLabel = controlsList[currentControl].GetComponent<TypeControls>().activeTimerLabel;
        Dashboard.Instance.activeShotButton = controlsList[currentControl].GetComponent<TypeControls>().shotButton;
        // The joystick types (left, right, static) set isJoistick; the button types choose between
        // auto-shooting, auto-gas or neither.
        switch (controlsList[currentControl].GetComponent<TypeControls>().currentTypeControl) {
            case typeControl.joisticLeft:
                isJoistick = true;
                autoshot = false;
                autogas =false;
                break;
            case typeControl.joisticRight:
                isJoistick = true;
                autoshot = false;
                autogas =false;
                break;
            case typeControl.buttonsAutoShot:
                isJoistick = false;
                autoshot = true;
                autogas =false;
                break;
            case typeControl.buttonsSimple:
                isJoistick = false;
                autoshot = false;
                autogas =false;
                break;
                 case typeControl.buttonAutogas:
                isJoistick = false;
                autoshot = false;
                autogas =true;
                break;
                 case typeControl.joysticStatic:
                isJoistick = true;
                autoshot = false;
                autogas =false;
                break;
        }

       
        
    }

 

 
}
