/*
 * Checks combat in a race: firing by key and by button, weapon range and damage, bot return fire,
 * kill counting and bot respawn, player death and respawn, the self-guided rocket's lock, nitro,
 * flamethrowers and the TNT mine. Arena builds every scene: a race in a chosen car, silenced bots
 * parked in a row at z -90, and the player at the origin facing +z. Tests then place targets on
 * the +z axis, switch slots by calling ChangeWeaponBTN, hold T, and compare Play.Hp with damage
 * derived from the weapon and Factor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    static RCC_CarControllerV3 Me => Main3D.Instance.playerCar;

    /// <summary>
    /// Damage multiplier from the car's damage stat: a stat of 10 gives 2, so a bullet of 8 takes
    /// 16.
    /// </summary>
    static float Factor => Me.carCharacteristics.damage / 10 + 1;

    /// <summary>A race in the given car; the bots stopped, silent and parked far off; the player in the middle facing +z.</summary>
    static List<RCC_CarControllerV3> Arena(int car = 0)
    {
        Play.Race();
        if (car != 0)
        {
            // Play.Quiet and the placing below run only after the 1.5 s wait, so they act on the
            // cars present after the change.
            Play.Tap("call ChangeCarBTN#" + car + ".ChangeCar");
            Play.Wait(1.5f);
        }
        Play.Quiet();
        List<RCC_CarControllerV3> bots = Play.Bots;
        // Bots go to x 40, 55, 70 and 85 at z -90, out of line of fire along the +z axis.
        for (int i = 0; i < bots.Count; i++) Play.Put(bots[i], 40 + 15 * i, -90);
        Play.Put(Me, 0, 0);
        Play.Wait(0.1f);
        return bots;
    }

    static void Hold(float seconds)
    {
        Play.Tap("key T down");
        Play.Wait(seconds);
        Play.Tap("key T up");
    }

    [Theory]
    [InlineData("key T down", "key T up")]
    [InlineData("call ShotBTN.OnPointerDown", "call ShotBTN.OnPointerUp")]
    public void HoldingFireHitsTheNearestCarInFrontAtTheWeaponsRateUntilReleased(string down, string up)
    {
        List<RCC_CarControllerV3> bots = Arena();
        // Two bots straight ahead at 30 and 40; only the nearer one may take hits.
        Play.Put(bots[0], 0, 30);
        Play.Put(bots[1], 0, 40);
        float near = Play.Hp(bots[0]), far = Play.Hp(bots[1]);
        Play.Tap(down);
        Play.Wait(0.5f);
        // isPress goes up and down for both the key and the on-screen button.
        Assert.True(ShotBTN.isPress);
        Play.Tap(up);
        Play.Wait(1);
        Assert.False(ShotBTN.isPress);
        // Exactly three minigun bullets, times Factor, must land during the 0.5 s hold. No more
        // may land in the second after release.
        Assert.Equal(near - 3 * Me.carCharacteristics.minigun.GetComponent<Minigun>().damageBullet * Factor, Play.Hp(bots[0]), 3);
        Assert.Equal(far, Play.Hp(bots[1]));
    }

    /// <summary>
    /// Slot 2 is the Saw in the slot table below; it reaches 5 but not 9. Slot 0 must miss a car
    /// behind (z -30) and one off to the side at x 25.
    /// </summary>
    [Theory]
    [InlineData(2, 0f, 5f, true)]
    [InlineData(2, 0f, 9f, false)]
    [InlineData(0, 0f, -30f, false)]
    [InlineData(0, 25f, 30f, false)]
    public void TheWeaponHitsOnlyACarInFrontWithinItsRange(int weapon, float x, float z, bool hit)
    {
        RCC_CarControllerV3 bot = Arena()[0];
        Play.Tap("call ChangeWeaponBTN#" + weapon + ".ChangeWeapon");
        Play.Put(bot, x, z);
        float before = Play.Hp(bot);
        Hold(0.5f);
        Assert.Equal(hit, Play.Hp(bot) < before);
    }

    [Theory]
    [InlineData(180f, 20f, false, true)]
    [InlineData(0f, 20f, false, false)]
    [InlineData(180f, 60f, false, false)]
    [InlineData(180f, 20f, true, false)]
    public void ABotFiresAtACarInFrontWithinRangeUnlessToldNotTo(float yaw, float z, bool dontShoot, bool hit)
    {
        RCC_CarControllerV3 bot = Arena()[0];
        // Yaw 180 points the bot at the player at the origin, and yaw 0 points it away. z 60 is
        // out of range, and dontShoot must hold fire even when aimed.
        Play.Put(bot, 0, z, yaw);
        bot.carCharacteristics.dontShoot = dontShoot;
        float before = Play.Hp(Me);
        Play.Wait(0.5f);
        Assert.Equal(hit, Play.Hp(Me) < before);
    }

    [Fact]
    public void AKilledBotIsCountedOnHudAndLeaderboardAndReplacedAtAFreeStartPoint()
    {
        RCC_CarControllerV3 bot = Arena()[0];
        Play.Put(bot, 0, 30);
        // Leaves the bot 1 point, so the 0.1 s of fire below finishes it.
        bot.carHealth.TakeDamage(Play.Hp(bot) - 1);
        Hold(0.1f);
        Assert.Equal(1, Dashboard.Instance.countEnemiesKill);
        Assert.Equal(1, Dashboard.Instance.countEnemiesKillInCurrentLevel);
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.allKillEnemiesCount));
        // The HUD text from "look" must show the kill next to activeKillEnemiesLabel.
        Assert.Contains("activeKillEnemiesLabel: 1", Play.Tap("look"));
        Assert.True(bot == null);
        Assert.Equal(4, Play.Bots.Count);
        // The newest bot, last in Play.Bots, must stand within 1 unit of some start point.
        Vector3 spawn = Play.Bots.Last().transform.position;
        Assert.Contains(Main3D.Instance.startPos, p => Vector3.Distance(p.transform.position, spawn) < 1);
    }

    [Fact]
    public void ABotIsCountedOnceAndItsReplacementWaitsForAStartPointWithNoCarNear()
    {
        List<RCC_CarControllerV3> bots = Arena();
        GameObject[] points = Main3D.Instance.startPos;
        RCC_CarControllerV3[] sitters = { Me, bots[0], bots[1], bots[2], bots[3] };
        // Each of the five cars sits 3 units in x off one of the first five start points, so every
        // one of those points has a car near.
        for (int i = 0; i < 5; i++) Play.Put(sitters[i], points[i].transform.position.x + 3, points[i].transform.position.z);
        bots[3].carHealth.TakeDamage(1e6f);
        // A second lethal hit on a destroyed bot must not count again.
        bots[3].carHealth.TakeDamage(1e6f);
        Assert.Equal(1, Dashboard.Instance.countEnemiesKill);
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.allKillEnemiesCount));
        // Waits up to 30 steps of 1/30 s. The replacement must land exactly on points[4], the only
        // point whose nearby car is gone.
        for (int f = 0; f < 30 && Main3D.Instance.carsOnTrack.Count < 5; f++) Play.Wait(1f / 30);
        Assert.Equal(5, Main3D.Instance.carsOnTrack.Count);
        Assert.Equal(points[4].transform.position, Main3D.Instance.carsOnTrack.Last().transform.position);
    }

    [Fact]
    public void ThePlayerKilledCountsADeathCannotFireOrRespawnAndComesBackUprightWithFullHealth()
    {
        Arena();
        Slider slider = Dashboard.Instance.playerHealthSlider.GetComponent<Slider>();
        Me.carHealth.TakeDamage(Me.carHealth.maxHealth / 4);
        // After a quarter of maxHealth in damage the slider shows health over maxHealth; with a
        // maximum of 400 that is 300 / 400 = 0.75.
        Assert.Equal(Play.Hp(Me) / Me.carHealth.maxHealth, slider.value, 3);
        // Rolled 70 degrees with T held, so the respawn must set the car upright and the fire
        // state must come back.
        Me.transform.rotation = Quaternion.Euler(0, 90, 70);
        Play.Tap("key T down");
        Me.carHealth.TakeDamage(1e6f);
        Me.carHealth.TakeDamage(1e6f);
        Play.Wait(0.1f);
        Assert.Equal(1, Dashboard.Instance.deathPlayerCount);
        Assert.False(ShotBTN.isPress);
        Assert.Equal(0f, slider.value);
        // Opening the spawn window while dead must leave its fade at alpha 0 and the car active.
        Play.Tap("call SpawnWindow.OpenWindow");
        Assert.Equal(0f, SpawnWindow.Instance.fadeManager.alpha);
        Assert.True(Me.gameObject.activeSelf);
        Play.Wait(3);
        Assert.False(Me.carHealth.isDestroy);
        Assert.Equal(Me.carHealth.maxHealth, Play.Hp(Me));
        Assert.Equal(1f, slider.value);
        Assert.True(Vector3.Angle(Me.transform.up, Vector3.up) < 0.1f);
        // T was never released, so the respawned player is firing again, and the death count stays
        // at 1.
        Assert.True(ShotBTN.isPress);
        Assert.Equal(1, Dashboard.Instance.deathPlayerCount);
    }

    [Theory]
    [InlineData(0, "Minigun")]
    [InlineData(1, "BigGun")]
    [InlineData(2, "Saw")]
    [InlineData(3, "Jackhammer")]
    [InlineData(4, "Rocket1Gun")]
    [InlineData(5, "RPK")]
    [InlineData(6, "Mine")]
    [InlineData(7, "Machinegun")]
    [InlineData(8, "Firegun")]
    [InlineData(9, "SelfGuidedWeapon")]
    [InlineData(10, null)]
    public void ChangeWeaponSwitchesOnExactlyThatWeaponAndTakesItsDamage(int id, string slot)
    {
        Arena();
        Play.Tap("call ChangeWeaponBTN#" + id + ".ChangeWeapon");
        CarCharacteristics c = Me.carCharacteristics;
        // The ten weapon slots. Exactly the named one must be active; id 10 turns all ten off and
        // is the slot the nitro and flame tests use for specialWeapon.
        GameObject[] on = new[] { c.minigun, c.bigGun, c.rocket1, c.firegun, c.Saw, c.machinegun, c.Jackhammer, c.rpk, c.tnt, c.selfGuidedRocket }
            .Where(w => w.activeSelf).ToArray();
        Assert.Equal(slot == null ? new string[0] : new[] { slot }, on.Select(w => w.name));
        if (slot == null) return;
        Gun gun = on[0].GetComponent<Gun>();
        // activeDamage takes fireDamage for a Firegun and damageBullet for any other Gun.
        Assert.Equal(gun is Firegun f ? f.fireDamage : gun.damageBullet, c.activeDamage);
    }

    [Fact]
    public void TheSelfGuidedRocketAimsAtTheEnemyAheadHitsItAndDropsItBeyond70OrOnSwitch()
    {
        RCC_CarControllerV3 bot = Arena()[0];
        Play.Put(bot, 0, 30);
        Play.Tap("call ChangeWeaponBTN#9.ChangeWeapon");
        Play.Wait(0.2f);
        SelfGuidedWeapon rocket = Me.carCharacteristics.selfGuidedRocket.GetComponent<SelfGuidedWeapon>();
        GameObject aim = AIMPosition.Instance.root;
        // The bot 30 ahead must be locked, with the AIM marker shown.
        Assert.Same(bot.gameObject, rocket.SingleTarget);
        Assert.True(aim.activeSelf);
        float before = Play.Hp(bot);
        Hold(0.5f);
        // One rocket in the 0.5 s hold, scaled by Factor.
        Assert.Equal(before - rocket.damageBullet * Factor, Play.Hp(bot), 3);
        Play.Put(bot, 0, 65);
        Play.Wait(0.2f);
        // The car is at z 0 and the bot at 65, so more than 70 from the camera puts the camera at
        // least 5 behind the car. Past 70 the lock and the marker must go.
        Assert.True(Vector3.Distance(AIMPosition.Instance.mainCam3D.transform.position, bot.transform.position) > 70);
        Assert.Null(rocket.SingleTarget);
        Assert.False(aim.activeSelf);
        Play.Put(bot, 0, 30);
        Play.Wait(0.2f);
        Assert.True(aim.activeSelf);
        // Switching to slot 0 must clear the lock and hide the marker.
        Play.Tap("call ChangeWeaponBTN#0.ChangeWeapon");
        Assert.False(aim.activeSelf);
        Assert.Null(rocket.SingleTarget);
    }

    [Fact]
    public void TheRocketTargetsTheNearestVisibleEnemyInFront()
    {
        List<RCC_CarControllerV3> bots = Arena();
        // Candidates: bots[0] is behind, bots[1] is nearest ahead but has its renderer off, and
        // bots[3] at 30 is placed after bots[2] at 40. The lock must fall on bots[3], so distance
        // decides, not list order.
        Play.Put(bots[0], 0, -10);
        Play.Put(bots[1], 0, 15);
        bots[1].carCharacteristics.mainCollider.GetComponent<MeshRenderer>().enabled = false;
        Play.Put(bots[2], 0, 40);
        Play.Put(bots[3], 0, 30);
        Play.Tap("call ChangeWeaponBTN#9.ChangeWeapon");
        Play.Wait(0.2f);
        Assert.Same(bots[3].gameObject, Me.carCharacteristics.selfGuidedRocket.GetComponent<SelfGuidedWeapon>().SingleTarget);
    }

    [Fact]
    public void NitroDoublesTheTopSpeedForItsReloadTime()
    {
        Arena(1);
        // z -100 gives room to reach top speed.
        Play.Put(Me, 0, -100);
        Play.Tap("call ChangeWeaponBTN#10.ChangeWeapon");
        SpecialCar8 nitro = Me.carCharacteristics.specialWeapon.GetComponent<SpecialCar8>();
        Play.Tap("axis Vertical 1");
        Play.Wait(1.5f);
        // The speed after 1.5 s at full throttle is taken as top speed.
        float top = Me.rigid.velocity.magnitude;
        Hold(0.1f);
        Play.Wait(1.5f);
        Assert.True(nitro.isNitro);
        Assert.Equal(2 * top, Me.rigid.velocity.magnitude, 2);
        Play.Tap("axis Vertical 0");
        // 0.1 + 1.5 + (reloadTime - 1.4) = reloadTime + 0.2 s since the nitro began; with
        // reloadTime 5 the wait is 3.6 s and the total is 5.2 s.
        Play.Wait(nitro.reloadTime - 1.4f);
        Assert.False(nitro.isNitro);
    }

    [Theory]
    [InlineData(2, 10, 0)]
    [InlineData(2, 10, 90)]
    [InlineData(0, 8, 0)]
    public void FlameBurnsOnlyTheCarInsideItsReachEachFrameWhileFireIsHeld(int car, int weapon, float heading)
    {
        // Car 2 uses its special flamethrower in slot 10 at two headings, and car 0 uses the
        // Firegun in slot 8. The bots stand at 9 and 15 along the heading.
        List<RCC_CarControllerV3> bots = Arena(car);
        Vector3 ahead = Quaternion.Euler(0, heading, 0) * Vector3.forward;
        Play.Put(Me, 0, 0, heading);
        Play.Put(bots[0], 9 * ahead.x, 9 * ahead.z, heading);
        Play.Put(bots[1], 15 * ahead.x, 15 * ahead.z, heading);
        Play.Tap("call ChangeWeaponBTN#" + weapon + ".ChangeWeapon");
        Play.Wait(0.1f);
        SpecialCar9 flame = Me.carCharacteristics.specialWeapon?.GetComponent<SpecialCar9>();
        // Car 0 has no SpecialCar9, so its zone comes from the Firegun and there are no particle
        // systems to check.
        GameObject zone = flame != null ? flame.fireCollider : Me.carCharacteristics.firegun.GetComponent<Firegun>().fireCollider;
        ParticleSystem[] fires = flame != null ? new[] { flame.fire, flame.fire1, flame.fire2, flame.fire3 } : new ParticleSystem[0];
        float near = Play.Hp(bots[0]), far = Play.Hp(bots[1]);
        Play.Tap("key T down");
        Play.Wait(1);
        Assert.True(zone.GetComponent<Collider>().enabled);
        Assert.All(fires, f => Assert.True(f.emission.enabled));
        // While fire is held the flame must play clip 5 of firegunClips.
        if (flame != null) Assert.True(flame.firegunSource.isPlaying && flame.firegunSource.clip == flame.firegunClips[5]);
        Play.Tap("key T up");
        Play.Wait(0.1f);
        // 26 to 30 ticks of fireDamage over the held second; the bot at 15 must be untouched.
        Assert.InRange(near - Play.Hp(bots[0]), 26 * Characteristics.fireDamage, 30 * Characteristics.fireDamage);
        Assert.Equal(far, Play.Hp(bots[1]));
        Assert.False(zone.GetComponent<Collider>().enabled);
        Assert.All(fires, f => Assert.False(f.emission.enabled));
        if (flame != null) Assert.False(flame.firegunSource.isPlaying);
    }

    [Fact]
    public void TheTntSlotDropsAMineBehindTheCarThatOnceArmedHurtsEveryCarWithinFive()
    {
        List<RCC_CarControllerV3> bots = Arena();
        Play.Tap("call ChangeWeaponBTN#6.ChangeWeapon");
        Hold(0.1f);
        MineObject mine = Object.FindObjectsOfType<MineObject>().Single();
        Assert.Same(Me.gameObject, mine.car);
        // The player is at the origin facing +z, so the mine must fall 4 behind, at (0, 0, -4).
        Assert.True(Vector3.Distance(new Vector3(0, 0, -4), mine.transform.position) < 0.01f);
        float near = Play.Hp(bots[0]), far = Play.Hp(bots[1]), me = Play.Hp(Me);
        Play.Put(bots[0], 0, -4);
        Play.Wait(0.1f);
        // Play.Show reads MineObject.canExplosion. 0.1 s after the drop it is still false, and a
        // bot on the mine takes no damage.
        Assert.False(Play.Show<bool>("MineObject.canExplosion"));
        Assert.Equal(near, Play.Hp(bots[0]));
        Play.Put(bots[0], 0, -30);
        // bots[1] at (10, -4) is 10 from the mine, outside five.
        Play.Put(bots[1], 10, -4);
        // The bot steps off and a second passes so the mine arms; stepping back on then sets it
        // off.
        Play.Wait(1);
        Play.Put(bots[0], 0, -4);
        Play.Wait(0.1f);
        Assert.True(mine == null);
        float damage = Me.carCharacteristics.tnt.GetComponent<Mine>().damageBullet * Factor;
        // The bot on the mine and the player 4 away each lose damageBullet times Factor, and the
        // bot 10 away loses nothing.
        Assert.Equal((near - damage, me - damage, far), (Play.Hp(bots[0]), Play.Hp(Me), Play.Hp(bots[1])));
    }
}
