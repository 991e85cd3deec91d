/*
 * Runs a full race through Play and checks the arena's hazards: health pickups and their points,
 * explosive barrels, mines, walls and respawn zones, and sparks. Each test starts from QuietRace,
 * then places cars with Play.Put, drives with the Vertical axis or fires with the T key, and lets
 * time pass with Play.Wait. Results are read through Main3D, Dashboard, Play.Show and
 * FindObjectsOfType. The player's health is read as the dashboard slider's 0 to 1 fraction.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
    static RCC_CarControllerV3 Player { get { return Main3D.Instance.playerCar; } }
    static RCC_CarControllerV3 Bot(int i) { return Main3D.Instance.carsOnTrack[i].GetComponent<RCC_CarControllerV3>(); }
    /// <summary>
    /// A fraction where 1 is full health; a test multiplies a drop in it by maxHealth to get points
    /// lost.
    /// </summary>
    static float Bar { get { return Dashboard.Instance.playerHealthSlider.GetComponent<Slider>().value; } }
    /// <summary>
    /// Roll about z. Play.Put's fifth argument sets it (20 in the tests), and a car that was put
    /// back reads about 0.
    /// </summary>
    static float Tilt(RCC_CarControllerV3 car) { return car.transform.eulerAngles.z; }
    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    /// <summary>The race with the bots stopped, not shooting, parked far from everything, the player
    /// back on its start point, and no spark left from their first shots.</summary>
    static void QuietRace()
    {
        Play.Race();
        Play.Quiet();
        // Moves entries 1 to 4 of carsOnTrack: i = 1 goes to (-90, -82), and each next one sits 8
        // further along z.
        for (int i = 1; i < 5; i++) Play.Put(Bot(i), -90, -90 + 8 * i);
        Play.Put(Player, 0, 40, 180);
        // 0.6 s outlasts the half second that the spark test shows a spark lives.
        Play.Wait(0.6f);
    }

    static void Drive(float seconds)
    {
        // Full throttle until the wait ends. Tests place the player 10 or 12 units on +z of a
        // target, facing 180, so driving closes in on it.
        Play.Tap("axis Vertical 1");
        Play.Wait(seconds);
        Play.Tap("axis Vertical 0");
    }

    static GameObject Body(string tag, Vector3 at)
    {
        // A bare tagged body on a hazard tests the tag filter alone, without a car's own scripts.
        var body = new GameObject("Body") { tag = tag };
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        body.transform.position = at;
        return body;
    }

    [Fact]
    public void DrivingIntoAHealthPickupGivesFullHealthBackAndFreesItsPoint()
    {
        QuietRace();
        // With the 0.6 s in QuietRace the clock stands at 9.0 s. The next test finds no pickup at
        // 8.4 s, so the first one comes between those times.
        Play.Wait(8.4f);
        HealthRecovery pickup = Assert.Single(All<HealthRecovery>());
        HealthPosition point = pickup._position;
        Assert.False(point.isEmpty);
        // 300 points of damage leave the bar below full, so the later check for exactly 1 shows a
        // refill.
        Player.carHealth.TakeDamage(300);
        Assert.True(Bar < 1);
        Play.Put(Player, pickup.transform.position.x, pickup.transform.position.z + 10, 180);
        Drive(1);
        Assert.Equal(1f, Bar);
        Assert.True(point.isEmpty);
        Assert.Empty(All<HealthRecovery>());
    }

    [Fact]
    public void PickupsComeEveryTenSecondsToFreePointsOnlyAndSpin()
    {
        QuietRace();
        // 0.6 + 7.8 = 8.4 s with no pickup yet; one second later there is exactly one.
        Play.Wait(7.8f);
        Assert.Empty(All<HealthRecovery>());
        Play.Wait(1);
        Transform model = Assert.Single(All<HealthRecovery>()).root.transform;
        float angle = model.localEulerAngles.y;
        Play.Wait(0.1f);
        // Within 0.1 s the model's local yaw must change, so it spins.
        Assert.NotEqual(angle, model.localEulerAngles.y);
        // At about 39.4 s there are three pickups on three different points and no point is free,
        // so spawning stops when the points are full.
        Play.Wait(30);
        HealthRecovery[] pickups = All<HealthRecovery>();
        Assert.Equal(3, pickups.Length);
        Assert.Equal(3, pickups.Select(p => p._position).Distinct().Count());
        Assert.All(All<HealthPosition>(), p => Assert.False(p.isEmpty));

        HealthPosition freed = pickups[1]._position;
        Play.Put(Player, freed.transform.position.x, freed.transform.position.z + 10, 180);
        Drive(1);
        // The player is moved off to z 60 so that a pickup returning to the freed point is not
        // taken at once.
        Play.Put(Player, 0, 60);
        Assert.True(freed.isEmpty);
        Play.Wait(10);
        Assert.Equal(3, All<HealthRecovery>().Length);
        Assert.False(freed.isEmpty);
    }

    [Fact]
    public void DrivingIntoABarrelBlowsItUpHurtingAndPushingCarsWithin25()
    {
        QuietRace();
        // The first barrel with negative x, in FindObjectsOfType order.
        ExplozionBarrel barrel = All<ExplozionBarrel>().First(b => b.transform.position.x < 0);
        Vector3 at = barrel.transform.position;
        RCC_CarControllerV3 near = Bot(1), far = Bot(2);
        // The near bot stands 15 from the barrel and the far one 40, on either side of the radius
        // of 25 in the test name.
        Play.Put(near, at.x + 15, at.z);
        Play.Put(far, at.x + 40, at.z);
        float bar = Bar, nearHp = Play.Hp(near), farHp = Play.Hp(far);
        Play.Put(Player, at.x, at.z + 12, 180);
        Drive(1.2f);
        Play.Wait(1);

        // Comparing with null tells whether the barrel object was destroyed.
        Assert.True(barrel == null);
        Assert.Contains(All<Explosion>(), e => e.transform.position == at);
        // Turns the slider's drop back into points; 49.9 to 99.1 allows float slack around a blast
        // of 50 to 99.
        Assert.InRange((bar - Bar) * Player.carHealth.maxHealth, 49.9f, 99.1f);
        Assert.InRange(nearHp - Play.Hp(near), 50, 99);
        // The near bot must be pushed at least 0.2 further out along x; the far bot must stay
        // exactly where it was put.
        Assert.True(near.transform.position.x > at.x + 15.2f);
        Assert.Equal(farHp, Play.Hp(far));
        Assert.Equal(at.x + 40, far.transform.position.x);
    }

    [Theory]
    [InlineData("enemie", true)]
    [InlineData("Player", true)]
    [InlineData("Untagged", false)]
    public void ABarrelGoesOffOnlyForCarsTaggedPlayerOrEnemie(string tag, bool goesOff)
    {
        // Each case puts a tagged body straight onto a barrel; only "enemie" and "Player" must set
        // it off and add exactly one Explosion.
        QuietRace();
        ExplozionBarrel barrel = All<ExplozionBarrel>().First(b => b.transform.position.x < 0);
        int explosions = All<Explosion>().Length;
        Body(tag, barrel.transform.position);
        Play.Wait(0.1f);
        Assert.Equal(goesOff, barrel == null);
        Assert.Equal(explosions + (goesOff ? 1 : 0), All<Explosion>().Length);
    }

    [Fact]
    public void AMineUnderACarBlowsUpOncePushingCarsWithinFive()
    {
        QuietRace();
        GameObject mine = Object.Instantiate(Prefabs.Mine, new Vector3(0, 0, 25), Quaternion.identity);
        // Bot 1 is 3 from the mine (inside five) and bot 2 is 10 (outside).
        Play.Put(Bot(1), 3, 25);
        Play.Put(Bot(2), 10, 25);
        // 1.1 s passes the arming delay shown by the next test before the player drives in from z
        // 40.
        Play.Wait(1.1f);
        Drive(1.2f);
        Play.Wait(0.5f);
        Assert.True(mine == null);
        Assert.Contains(All<Explosion>(), e => e.transform.position == new Vector3(0, 0, 25));
        Assert.True(Bot(1).transform.position.x > 3.2f);
        Assert.Equal(10, Bot(2).transform.position.x);
    }

    [Theory]
    [InlineData("Player", 0.5f, false)]
    [InlineData("Player", 1.1f, true)]
    [InlineData("enemie", 1.1f, true)]
    [InlineData("Untagged", 1.1f, false)]
    public void AMineWaitsASecondThenGoesOffOnlyForTaggedCars(string tag, float after, bool goesOff)
    {
        QuietRace();
        int explosions = All<Explosion>().Length;
        GameObject mine = Object.Instantiate(Prefabs.Mine, new Vector3(0, 0, 25), Quaternion.identity);
        // With after = 0.5 the body is already lying on the mine when it arms, and it stays there
        // for another second. The test still expects no blast, so only a tagged body arriving
        // after arming sets it off.
        Play.Wait(after);
        Body(tag, mine.transform.position);
        Play.Wait(1);
        Assert.Equal(goesOff, mine == null);
        Assert.Equal(explosions + (goesOff ? 1 : 0), All<Explosion>().Length);
    }

    [Fact]
    public void DrivingIntoAWallLetsTheCameraGoThenPutsThePlayerBackTwoSecondsLater()
    {
        QuietRace();
        // Facing -z at z -100 with a tilt of 20, so the drive runs into a wall.
        Play.Put(Player, 0, -100, 180, 20);
        Drive(0.8f);
        // Play.Show reads the camera's playerCar; null means the camera has let go of the car.
        Assert.Null(Play.Show<Transform>("RCC_Camera.playerCar"));
        // At 0.8 + 1.8 = 2.6 s the car is still tilted and unfollowed. At 2.9 s it must be upright
        // and followed again.
        Play.Wait(1.8f);
        Assert.Equal(20, Tilt(Player), 1);
        Assert.Null(Play.Show<Transform>("RCC_Camera.playerCar"));
        Play.Wait(0.3f);
        Assert.Equal(0, Tilt(Player), 1);
        Assert.Same(Player.transform, Play.Show<Transform>("RCC_Camera.playerCar"));
    }

    [Theory]
    [InlineData("Wall", true, true)]
    [InlineData("RespawnZone", true, true)]
    [InlineData("RespawnZone", false, false)]
    public void WallsPutBotsBackAtOnceRespawnZonesOnlyBots(string zone, bool bot, bool putBack)
    {
        QuietRace();
        RCC_CarControllerV3 car = bot ? Bot(1) : Player;
        // The first trigger collider named after the zone. The car is dropped onto it with yaw 90
        // and tilt 20.
        Vector3 at = All<Collider>().First(c => c.name == zone && c.isTrigger).transform.position;
        Play.Put(car, at.x, at.z, 90, 20);
        Play.Wait(0.1f);
        Assert.Equal(putBack ? 0 : 20, Tilt(car), 1);
        // The camera stays on the player in every case, so a put-back that happens at once never
        // releases it.
        Assert.Same(Player.transform, Play.Show<Transform>("RCC_Camera.playerCar"));
    }

    [Fact]
    public void ASparkRemovesItselfHalfASecondAfterItAppears()
    {
        QuietRace();
        // The bot stands at z 20, in front of the player, who faces -z from z 40.
        Play.Put(Bot(1), 0, 20);
        Play.Tap("key T down");
        // Holds fire for up to 60 steps of 1/30 s (2 s) until the first spark appears.
        for (int i = 0; i < 60 && All<Spark>().Length == 0; i++) Play.Wait(1f / 30);
        Play.Tap("key T up");
        Spark spark = Assert.Single(All<Spark>());
        // Alive at 0.45 s and gone by 0.55 s, which brackets half a second.
        Play.Wait(0.45f);
        Assert.True(spark != null);
        Play.Wait(0.1f);
        Assert.True(spark == null);
    }
}
