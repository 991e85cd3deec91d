using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health of a car. Damage is ignored while the car is destroyed. At zero a bot counts as a kill
/// and is replaced by a new bot; the player counts a death and comes back after respawnDelay
/// seconds with full health.
/// </summary>
public class Health : MonoBehaviour {
    public float maxHealth = 100;
    [HideInInspector]
    public bool isDestroy;

    private float health;
    // InitiateCar sets maxHealth right after spawning, so health is taken from it the first time
    // it is needed (Start or the first hit), not when the car is created.
    private bool isHealthSet;
    private float respawnDelay = 3f;

    void Start() {
        if (!isHealthSet) {
            ReturnMaxHealth();
        }
    }

    public void TakeDamage(float damage) {
        if (isDestroy) {
            return;
        }
        if (!isHealthSet) {
            ReturnMaxHealth();
        }
        health -= damage;
        if (health <= 0) {
            health = 0;
            // Set before anything else, so a car is counted only once.
            isDestroy = true;
        }
        ShowHealth();
        if (isDestroy) {
            if (GetComponent<CarCharacteristics>().isBot) {
                DestroyBot();
            } else {
                Dashboard.Instance.deathPlayerCount++;
                StartCoroutine(RespawnPlayer());
            }
        }
    }

    public void ReturnMaxHealth() {
        health = maxHealth;
        isHealthSet = true;
        ShowHealth();
    }

    private void DestroyBot() {
        Dashboard.Instance.countEnemiesKill++;
        Dashboard.Instance.countEnemiesKillInCurrentLevel++;
        Dashboard.Instance.activekillEnemiesLabel.text = Dashboard.Instance.countEnemiesKill.ToString();
        Prefs.SetIntPrefs(Prefs.allKillEnemiesCount, Prefs.GetIntPrefs(Prefs.allKillEnemiesCount) + 1);
        Main3D.Instance.carsOnTrack.Remove(gameObject);
        Destroy(gameObject);
        Main3D.Instance.CreateBotCar();
    }

    private IEnumerator RespawnPlayer() {
        yield return new WaitForSeconds(respawnDelay);
        ReturnMaxHealth();
        GetComponent<RCC_CarControllerV3>().RestartCar();
        isDestroy = false;
    }

    /// <summary>
    /// Only the player's health is on the HUD.
    /// </summary>
    private void ShowHealth() {
        if (GetComponent<CarCharacteristics>().isBot || Dashboard.Instance == null || Dashboard.Instance.playerHealthSlider == null) {
            return;
        }
        Dashboard.Instance.playerHealthSlider.GetComponent<Slider>().value = health / maxHealth;
    }
}
