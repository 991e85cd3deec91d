/*
 * On spawn, plays its AudioSource and applies Unity's explosion force to every rigidbody within
 * radius. Colliders that carry FindParent also push their parent's rigidbody.
 */
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public List<AudioClip> sounds;

    public float radius = 5.0F;
    public float power = 100000.0F;


    void Start()
    {

        GetComponent<AudioSource>().Play();

        // This line overwrites the inspector value of power, so 200000 is the force used whatever
        // is serialized.
        power = 200000f;
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();
            if (hit.GetComponent<FindParent>() != null)
            {
                // A collider that has both FindParent and its own Rigidbody is pushed twice: once
                // through the parent here and once directly below. The 3.0 upwards modifier adds
                // lift.
                hit.GetComponent<FindParent>()._parent.rigid.AddExplosionForce(power, explosionPos, radius, 3.0F);
            }
            if (rb != null)
            {
                rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
            }
        }
    }
}
