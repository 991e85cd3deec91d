/*
 * Keeps changing which transform a bot's RCC AI controller chases. Start switches the controller
 * to chase mode and picks a first target. A coroutine then picks again after each random 1–5
 * second wait until the controller is gone. Each pick is redrawn whenever it repeats the previous
 * target or, in the car branch, is the bot itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_myController : MonoBehaviour {

    Transform target, oldTarget;
    RCC_AICarController aiCarController;
    // Use this for initialization
    void Start()
    {
        aiCarController = GetComponent<RCC_AICarController>();
        aiCarController._AIType = RCC_AICarController.AIType.ChasePlayer;
        FindTarget();
        StartCoroutine(IE_FindTarget());
    }

    IEnumerator IE_FindTarget()
    {
        // Random.Range with floats can return any value from 1 to 5 inclusive, so bots re-target
        // out of step with each other.
        yield return new WaitForSeconds(Random.Range(1f, 5f));
        // A chased car may be destroyed meanwhile, so the bot picks again all the same.
        if (aiCarController != null)
        {
            FindTarget();
            StartCoroutine(IE_FindTarget());

        }
    }

    public void FindTarget()
    {
        // A roll below 50 takes the car-chasing branch; any other roll takes the branch that may
        // also pick a start position.
        int divine = Random.Range(0, 100);
        if (divine < 50)
        {
            // Within the car branch, half of the picks are a random car on track and the rest are
            // the player.
            int cars = Random.Range(0, 100);
            if (cars<50)
            {
                int nCar = Random.Range(0, Main3D.Instance.carsOnTrack.Count);
                // An empty slot in carsOnTrack falls back to the player car rather than leaving
                // targetChase null.
                if (Main3D.Instance.carsOnTrack[nCar] != null)
                    aiCarController.targetChase = Main3D.Instance.carsOnTrack[nCar].transform;
                else
                    aiCarController.targetChase = Main3D.Instance.playerCar.transform;

            }
            else
            {
                aiCarController.targetChase = Main3D.Instance.playerCar.transform;
            }
            // Picking its own transform or the last target calls FindTarget again. For example, a
            // bot that just chased the player and draws the player again keeps drawing until
            // something else comes up.
            if (aiCarController.targetChase == gameObject.transform || aiCarController.targetChase == oldTarget)
            {
                FindTarget();
                return;
            }
            oldTarget = aiCarController.targetChase;
            target = oldTarget;
        }
        else
        {
            int playerCar = Random.Range(0, 100);
            // A roll below 30 sends the bot to a random start position. Otherwise it targets the
            // player.
            if (playerCar<30)
            {
                // In this branch the choice is held in target and copied into targetChase only
                // after the repeat check passes.
                target = Main3D.Instance.startPos[Random.Range(0, Main3D.Instance.startPos.Length)].transform;
            }
            else
            {
                target = Main3D.Instance.playerCar.transform;
            }
            if (target == oldTarget)
            {
                FindTarget();
                return;
            }
            oldTarget = target;
            aiCarController.targetChase = target;
        }
    }

}
