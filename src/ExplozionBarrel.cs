/*
 * Makes a barrel explode when a Player- or enemie-tagged object hits it. It spawns the effect,
 * pushes every Rigidbody within 25 units and damages cars, then destroys itself.
 */
using UnityEngine;

public class ExplozionBarrel : MonoBehaviour
{
    public GameObject explosion;
    float radius = 25.0F;
    float power = 130000.0F;

    private void OnCollisionEnter(Collision _col) {
        if (_col.transform.tag =="Player" || _col.transform.tag == "enemie" ) {
             GameObject _explosion = Instantiate (explosion);
            _explosion.transform.position = transform.position;
                Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            
            Rigidbody rb = hit.GetComponent<Rigidbody>();
            // Car colliders with FindParent push the car's rigidbody and deal 50 to 99 damage,
            // since integer Random.Range excludes the upper bound. This happens once for each such
            // collider in range.
            if (hit.GetComponent<FindParent>()!=null)
            {
              hit.GetComponent<FindParent>()._parent.rigid.AddExplosionForce (power, explosionPos, radius, 3.0F);
              hit.GetComponent<FindParent>()._parent.carHealth.TakeDamage( (float) Random.Range(50,100));
            }
            if (rb != null)
            rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
        }
             Destroy(gameObject);
        }
    }
}
