using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineObject : MonoBehaviour
{
    public GameObject car;
    public GameObject explosion;
    bool canExplosion;
    float radius = 5.0F;
    float power = 350000.0F;

    private void OnEnable()
    {
        // The mine is disarmed on every enable and arms 1 second later. This stops it going off
        // from contacts made as it is placed.
        canExplosion = false;
        StartCoroutine(DelayToExplosion());
    }

    IEnumerator DelayToExplosion()
    {
        yield return new WaitForSeconds(1f);
        canExplosion = true;
    }


    public void ExplosionThis()
    {
        GameObject go = (GameObject)Instantiate(explosion, transform.position, transform.rotation);
        go.transform.position = transform.position;
        // Every car within the radius takes the mine's damage; the push is the explosion's.
        foreach (Collider hit in Physics.OverlapSphere(transform.position, radius))
        {
            if (hit.GetComponent<FindParent>() != null)
                hit.GetComponent<FindParent>()._parent.carHealth.TakeDamage(GetComponent<SpecialDamage>().specialDamage);
        }
        // The mine is disarmed and removed so it can only explode once, though Destroy waits for
        // the end of the frame.
        canExplosion = false;
        Destroy(gameObject);
    }


    private void OnCollisionEnter(Collision collision)
    {
        if(canExplosion)
        {
            // Only objects tagged "Player" or "enemie" set it off.
            if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "enemie")
            {
                ExplosionThis();
            }
        }
    }


}
