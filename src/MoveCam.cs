/*
 * Spins the cam object about its local Y axis from mouse drags. OnPress marks press and release,
 * and drag input is ignored for the first 0.1 s of each press. While pressed, Update converts
 * horizontal mouse movement into a smoothed yaw per frame; after release that speed decays towards
 * zero. After more than one second without a press, a slow constant spin takes over.
 */
using UnityEngine;
using System.Collections;
 
 public class MoveCam : MonoBehaviour
 {
     float sensitivity = 20;
     float maxDelta = 10;
     public GameObject cam;
 
     float X;
     float Y;
 
     bool _isPress;
 
     float y1;
     float offsetY;
 
     float timer;
 
     void OnPress(bool isPress)
     {
         if (isPress)
         {
             _isPress = true;
 
             canMove = false;
             // The coroutine is stopped by name before restarting, so an older one cannot set
             // canMove early; canMove stays true after release so the decay keeps running.
             StopCoroutine("Delay");
 
             StartCoroutine("Delay");
         }
         else
         {
             offsetY = cam.transform.localEulerAngles.y;
 
             y1 = Y;
 
             maxDelta = Y;
 
             _isPress = false;
         }
     }

    bool canMove;
     IEnumerator Delay()
     {
         yield return new WaitForSeconds(0.1f);
 
         canMove = true;
     }

    float x, y;
    
     void Update()
     {
         if (canMove)
         {
             if (_isPress)
             {
                 // The axis is scaled by 21, then filtr_up keeps a dt*10 share of it: at 60 fps
                 // that is about 0.17, so an axis value of 1 gives about 3.5 degrees this frame.
                 x = filtr_up(Input.GetAxis("Mouse X") * (1 + sensitivity));
                y = filtr_up(Input.GetAxis("Mouse Y") * (1 + sensitivity));
             }
             else
             {
                 // Each frame keeps about (1 - 2*dt) of the previous speed, roughly 0.97 at 60
                 // fps.
                 x = filtr_down(x);
                y = filtr_down(y);
             }
         }        
 
         if (!_isPress)
         {
             timer += Time.deltaTime;
         }
         else
         {
             timer = 0;
         }
 
         if (timer > 1)
         {
            // Lerp clamps t at 1, so whenever dt is at least 0.01 this is a fixed 0.05 degrees per
            // frame.
            x = Mathf.Lerp(0, 0.05f, Time.deltaTime * 100);
         }
 
         cam.transform.Rotate(0, x, 0);
     }
 
     float filtr_up(float number)
     {
         return Mathf.Lerp(0, number, Time.deltaTime * 10);
     }
 
     float filtr_down(float number)
     { 
         return Mathf.Lerp(number, 0, Time.deltaTime * 2);
     }
 }
