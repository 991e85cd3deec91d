/*
 * Applies the same drag-to-spin scheme as the camera controller to the podium object. It rotates
 * about the podium's local Z axis instead of Y, negates horizontal mouse movement and uses a lower
 * sensitivity of 5. Drags count only 0.1 s after each press. The speed decays after release, and
 * after more than one idle second a constant spin of about 0.5 degrees per frame replaces it.
 */
using UnityEngine;
using System.Collections;
 
 public class MovePodium : MonoBehaviour
 {
     float sensitivity = 5;
     float maxDelta = 10;
     public GameObject cam;
     public GameObject podium;
 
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
             StopCoroutine("Delay");
 
             StartCoroutine("Delay");
         }
         else
         {
             offsetY = podium.transform.localEulerAngles.y;
 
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
                 // The negated axis reverses the spin direction. The factor is 6, and at 60 fps
                 // filtr_up keeps about 0.17 of it, so an axis value of 1 gives about 1 degree
                 // this frame.
                 x = filtr_up(-Input.GetAxis("Mouse X") * (1 + sensitivity));
                 y = filtr_up(Input.GetAxis("Mouse Y") * (1 + sensitivity));
             }
             else
             {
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
             // Lerp clamps t at 1, so this is 0.5 degrees per frame once dt is at least 0.01.
             x = Mathf.Lerp(0, 0.5f, Time.deltaTime * 100);
         }

        podium.transform.Rotate(0, 0, x);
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
