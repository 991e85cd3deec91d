// The prefabs, built once in code: cars with their weapons, level items, the leaderboard row, the
// health pickup, explosion, mine, red sphere and spark. Art is blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    /// <summary>
    /// Both lists hold one car per entry of the car list.
    /// </summary>
    public static List<RCC_CarControllerV3> PlayerCars, EnemyCars;
    public static GameObject RedSphere, Spark, Explosion, Mine, HealthPickup;
    public static LeaderboardItem LeaderboardRow;

    /// <summary>Builds every prefab; each level item is registered under the name its level gives.</summary>
    public static void Make(int cars, IList<string> levelItems)
    {
        Engine.BuildPrefabs(() =>
        {
            RedSphere = Build.Make("RedSphere", active: false);
            RedSphere.AddComponent<MeshRenderer>();
            // Spark, RedSphere and Mine are made before the cars, whose stats and tnt slot point
            // at them.
            Spark = Build.Make<Spark>("Spark").gameObject;
            Explosion = Build.Make<Explosion>("Explosion").gameObject;
            Explosion.AddComponent<AudioSource>().clip = Art<AudioClip>("explosion");

            var mine = Build.Make<MineObject>("Mine");
            mine.explosion = Explosion;
            mine.gameObject.AddComponent<BoxCollider>();
            mine.gameObject.AddComponent<SpecialDamage>();
            mine.gameObject.AddComponent<MeshRenderer>();
            Mine = mine.gameObject;

            HealthPickup = Build.Make("HealthPickup");
            // The HealthRecovery sits on a child object. Its trigger is a sphere of radius 1.5
            // centred 1 above that child.
            var pickup = Build.Make<HealthRecovery>("Pickup", HealthPickup.transform);
            pickup.root = Build.Make("Model", pickup.transform);
            var trigger = pickup.gameObject.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 1.5f;
            trigger.center = new Vector3(0, 1, 0);

            // Fill makes back and playerBack as child objects, which the next lines give an Image
            // and hide.
            LeaderboardRow = Fill(Build.Make<LeaderboardItem>("LeaderboardItem"));
            LeaderboardRow.back.AddComponent<Image>();
            LeaderboardRow.playerBack.SetActive(false);

            // Player car i passes i as special, so only cars 1 and 2 get a special weapon, and
            // bots pass 0 and get none. A bot's minigun hits for 10 × 0.2 = 2.
            PlayerCars = Enumerable.Range(0, cars).Select(i => Car("PlayerCar" + i, "Player", i, 1)).ToList();
            EnemyCars = Enumerable.Range(0, cars).Select(i => Car("EnemyCar" + i, "enemie", 0, 0.2f)).ToList();

            for (int i = 0; i < levelItems.Count; i++)
            {
                var item = Build.Make<LevelItem>(levelItems[i]);
                item._id = i;
                // Only the last level item is marked coming soon. _id is the item's index in the
                // level list.
                item.comingSoon = i == levelItems.Count - 1;
                // The panel is made and filled here, so Fill(item) finds it set and leaves it.
                item.killEnemiesInfoPanel = Fill(Build.Make<KillEnemiesInfo>("killEnemiesInfoPanel", item.transform));
                Engine.RegisterPrefab(levelItems[i], Fill(item).gameObject);
            }
        });
    }

    /// <summary>A car: the controller, body, stats, health, every weapon slot (off until chosen) and
    /// a collider child tagged like the car. Car 1 carries the nitro, car 2 the flamethrower. The bots'
    /// weapons hit with a part of the player's damage, four of them being on one.</summary>
    static RCC_CarControllerV3 Car(string name, string tag, int special, float strength)
    {
        GameObject car = Build.Make(name, null, tag);
        var controller = car.AddComponent<RCC_CarControllerV3>();
        var body = car.AddComponent<Rigidbody>();
        body.mass = 1500;
        var stats = car.AddComponent<CarCharacteristics>();
        controller.carCharacteristics = stats;
        controller.carHealth = car.AddComponent<Health>();
        controller.rigid = body;
        stats.spark = Spark;
        stats.redSphere = RedSphere;

        stats.minigun = Weapon<Minigun>(car, 10 * strength, 50, 5);
        stats.bigGun = Weapon<BigGun>(car, 20 * strength, 50, 3);
        stats.rocket1 = Weapon<Rocket1Gun>(car, 60 * strength, 70, 1);
        stats.Saw = Weapon<Saw>(car, 30 * strength, 6, 4);
        stats.machinegun = Weapon<Machinegun>(car, 8 * strength, 50, 8);
        stats.Jackhammer = Weapon<Jackhammer>(car, 40 * strength, 6, 2);
        stats.rpk = Weapon<RPK>(car, 12 * strength, 60, 6);
        // 60 from the car keeps a target inside the 70 from the camera (8 behind) that AIMPosition aims within.
        stats.selfGuidedRocket = Weapon<SelfGuidedWeapon>(car, 80 * strength, 60, 1);
        // Mine damage is not scaled by strength, so a bot's mine hits as hard as the player's.
        stats.tnt = Weapon<Mine>(car, 100, 0, 0.5f);
        stats.tnt.GetComponent<Mine>().mine = Mine;
        stats.firegun = Weapon<Firegun>(car, 0, 10, 5);
        stats.firegun.GetComponent<Firegun>().fireCollider = FireZone(stats.firegun.transform);

        if (special == 1) stats.specialWeapon = Build.Make<SpecialCar8>("Nitro", car.transform).gameObject;
        if (special == 2)
        {
            var flame = Build.Make<SpecialCar9>("Flamethrower", car.transform);
            flame.fire = Build.Make<ParticleSystem>("fire", flame.transform);
            flame.fire1 = Build.Make<ParticleSystem>("fire1", flame.transform);
            flame.fire2 = Build.Make<ParticleSystem>("fire2", flame.transform);
            flame.fire3 = Build.Make<ParticleSystem>("fire3", flame.transform);
            flame.fireCollider = FireZone(flame.transform);
            flame.damageBullet = 0;//it burns through its FireCollider only, as the Firegun does
            flame.range = 10;
            flame.firegunSource = flame.gameObject.AddComponent<AudioSource>();
            flame.firegunClips = Clips("flame", 6).ToList();
            stats.specialWeapon = flame.gameObject;
        }
        // Car 0 and every bot have no special weapon, hence the null check.
        if (stats.specialWeapon != null) stats.specialWeapon.SetActive(false);

        // The collider child gets the car's own tag, Player or enemie.
        GameObject shell = Build.Make("Body", car.transform, tag);
        // The 1.5-high box centred 0.75 up spans y 0 to 1.5, so it rests on the car's origin.
        shell.transform.localPosition = new Vector3(0, 0.75f, 0);
        shell.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        shell.AddComponent<MeshRenderer>();
        shell.AddComponent<FindParent>()._parent = controller;
        return controller;
    }

    static GameObject Weapon<T>(GameObject car, float damage, float range, float rate) where T : Gun
    {
        GameObject slot = Build.Make(typeof(T).Name, car.transform, active: false);
        T gun = slot.AddComponent<T>();
        gun.damageBullet = damage;
        gun.range = range;
        gun.fireRate = rate;
        return slot;
    }

    /// <summary>The flame's reach: a trigger in front of the car, off until fired.</summary>
    static GameObject FireZone(Transform weapon)
    {
        var zone = Build.Make<FireCollider>("FireCollider", weapon);
        var box = zone.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.enabled = false;
        // Centre z 5 with depth 6 spans z 2 to 8 ahead of the weapon, 3 wide and 2 high.
        box.center = new Vector3(0, 0.75f, 5);
        box.size = new Vector3(3, 2, 6);
        return zone.gameObject;
    }
}
