/*
 * A flame-style gun: while the shot button is held it turns on four particle emitters, the
 * damaging FireCollider and a looping fire sound. It turns all of them off on release. Start tells
 * the FireCollider which car owns it.
 */
using System.Collections.Generic;
using UnityEngine;
 

public class SpecialCar9 : Gun {
    public ParticleSystem fire;
    public ParticleSystem fire1;
    public ParticleSystem fire2;
    public ParticleSystem fire3;
    
    public GameObject fireCollider;
    
    public AudioSource firegunSource;
    public List<AudioClip> firegunClips;
     
    public float fireDamage = 0.5f;
    
    public override void ShotGun () {
        base.ShotGun ();
     
    }

    public override void Start () {
        base.Start ();
        // Gives the collider the owning car, taken from _parent.
        fireCollider.GetComponent<FireCollider>().car = _parent.gameObject;
    }
    void EnableGunEffect(){
        // EmissionModule is a handle onto its particle system, so setting enabled on this local
        // copy changes the system itself.
        ParticleSystem.EmissionModule fireEmission = fire.emission;
        fireEmission.enabled = true;
        ParticleSystem.EmissionModule fire1Emission = fire1.emission;
        fire1Emission.enabled = true;
        ParticleSystem.EmissionModule fire2Emission = fire2.emission;
        fire2Emission.enabled = true;
        ParticleSystem.EmissionModule fire3Emission = fire3.emission;
        fire3Emission.enabled = true;
    }
    void DisableGunEffect(){
        ParticleSystem.EmissionModule fireEmission = fire.emission;
        fireEmission.enabled = false;
        ParticleSystem.EmissionModule fire1Emission = fire1.emission;
        fire1Emission.enabled = false;
        ParticleSystem.EmissionModule fire2Emission = fire2.emission;
        fire2Emission.enabled = false;
        ParticleSystem.EmissionModule fire3Emission = fire3.emission;
        fire3Emission.enabled = false;
    }
    public override void LateUpdate () {
        base.LateUpdate ();
        if (ShotBTN.isPress) {
            EnableGunEffect();
             fireCollider.GetComponent<FireCollider>().EnableCollider();
            // Checked so the clip starts once and is not restarted every frame while the button is
            // held; index 5 requires at least six clips in firegunClips.
            if (!firegunSource.isPlaying) {
                firegunSource.clip = firegunClips[5];
                firegunSource.Play ();
            }
        } else {
            DisableGunEffect();
             fireCollider.GetComponent<FireCollider>().DisableCollider();
            firegunSource.Stop ();
         }
    }
}
