/*
 * Holds one car's stats, weapon slots and collider material, and turns stored upgrade levels into
 * RCC controller and Health values. InitiateCar is the entry point. The player path reads the four
 * upgrade levels of MainMenu.currentCar and equips the saved weapon. The bot path starts from the
 * player's levels, rolls the remaining values at random, and picks its weapon and health from the
 * active level. Both paths finish by building a physics material for the box colliders on
 * mainCollider. FindParent assigns mainCollider when the collider object is enabled.
 */
using UnityEngine;

public class CarCharacteristics : MonoBehaviour
{

    [HideInInspector]
    public float speed, handing, armor, damage;
    public bool isBot;
    public Characteristics.weaponType _type;
    /// <summary>
    /// Every slot must be assigned: each weapon switch calls SetActive on them without null checks,
    /// except for specialWeapon.
    /// </summary>
    public GameObject minigun, bigGun, rocket1, firegun, Saw, machinegun, Jackhammer, rpk, tnt, selfGuidedRocket;
    public GameObject specialWeapon;
    private int botMainWeapon;
    [HideInInspector]
    public bool dontShoot;
    [HideInInspector]
    public bool isVisible;

    public GameObject spark;
    [HideInInspector]
    public bool canMove;
    public float maxTakeDamage = 100;//максимальный исходящий урон
    [HideInInspector]
    public GameObject triggerOnBot;
    [HideInInspector]
    public PhysicMaterial carMaterial;
    [HideInInspector]
    public GameObject activeFirstWeapon;//активное основное оружие
    public GameObject redSphere;
    [HideInInspector]
    public GameObject mainCollider;
    [HideInInspector]
    public float mass, activeDamage;
    private float botKoef = 0.5f;
    void OnEnable()
    {
        // Runs on every enable, so re-enabling a pooled or respawned car also calls
        // KillOrStartEngine.
        GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
    }

    private void OnDisable()
    {
    }
    public void InitiateCar()//вызывать когда убеждаемся, что получены актуальные данные о машине(стабилизатор и тд)
    {
        // The mass is cached from the Rigidbody at the moment of initiation.
        mass = GetComponent<Rigidbody>().mass;

        if (!isBot)//если игрок
        {

            speed = Characteristics.GetSpeed(MainMenu.currentCar);
            handing = Characteristics.GetHanding(MainMenu.currentCar);
            armor = Characteristics.GetArmor(MainMenu.currentCar);
            damage = Characteristics.GetDamage(MainMenu.currentCar);
            botKoef = 1;
            // Handling is scaled by steeringSensivity (10). Level 5 gives strengths 0.5 and 0.6,
            // and level 10 gives 1.0 and 0.1, so the first rises as the second falls.
            RCC_Customization.SetSHStrength(GetComponent<RCC_CarControllerV3>(), handing / Characteristics.steeringSensivity, 1.1f - handing / Characteristics.steeringSensivity);
            // Max speed is the car's base speed times (level/10 + 1). Level 0 keeps the base
            // speed, level 5 gives 1.5x and level 10 doubles it.
            GetComponent<RCC_CarControllerV3>().maxspeed = StartInitialiser.Instance._carData.carList[MainMenu.currentCar].startSpeed * (speed / 10 + 1);
            // Health scales the same way. For example, armor level 3 gives 1.3 times the car's
            // startHealth.
            GetComponent<Health>().maxHealth = StartInitialiser.Instance._carData.carList[MainMenu.currentCar].startHealth * (armor / 10 + 1);
            armor = GetComponent<Health>().maxHealth;
            // The stored activeWeapon index goes through ChangeMainWeaponOnPlayer's own index
            // mapping, not the weaponType enum order.
            int weaponType = Prefs.GetIntPrefs(Prefs.activeWeapon);
            ChangeMainWeaponOnPlayer(weaponType);
        }
        else//если бот
        {
            float plHandling = Characteristics.GetHanding(MainMenu.currentCar);//параметры игрока
            float plDamage = Characteristics.GetDamage(MainMenu.currentCar);
            speed = Characteristics.GetSpeed(MainMenu.currentCar);
            // The float Random.Range includes both ends, so a bot's handling and damage are never
            // below the player's level and can reach the maximum of 10.
            handing = Random.Range(plHandling, Characteristics.maxCharacteristics);
            armor = Characteristics.GetArmor(MainMenu.currentCar);
            damage = Random.Range(plDamage, Characteristics.maxCharacteristics);
            // The integer Random.Range excludes its upper bound, so this yields 1 or 2.
            botMainWeapon = Random.Range(1, 3);

            GetComponent<RCC_AICarController>().enabled = true;

            // A red sphere is spawned as a child centred on the bot.
            GameObject _red = Instantiate(redSphere, transform.position, Quaternion.identity) as GameObject;
            _red.transform.SetParent(transform);
            _red.transform.localPosition = Vector3.zero;
            _red.SetActive(true);
            botKoef = 0.4f;
            // Bot steering strengths are rolled independently in 0.4–0.8 and do not use the rolled
            // handling level.
            RCC_Customization.SetSHStrength(GetComponent<RCC_CarControllerV3>(), Random.Range(0.4f, 0.8f), Random.Range(0.4f, 0.8f));
            // With player speed level 5, charac falls between 0.9 and 1.2. That makes the bot's
            // max speed 0.9–1.2 times the car's startSpeed, while the player's is 1.5 times.
            float charac = (speed / 10) + Random.Range(0.4f, 0.7f);
            GetComponent<RCC_CarControllerV3>().maxspeed = StartInitialiser.Instance._carData.carList[MainMenu.currentCar].startSpeed * charac;
            // The level index widens the bot's weapon pool and raises its health. Integer ranges
            // exclude the top, so (0,2) gives minigun or bigGun, (0,3) adds rocket1 and (0,4) adds
            // firegun. For example, level 3 rolls armor 800–999 and health of 1.3 times that,
            // about 1040–1299.
            switch (Prefs.GetIntPrefs(Prefs.activeLevel))//параметры на локации
            {
                case 0:
                    {
                        ChangeMainWeaponOnBot(0);
                        // Level 0 always gives the minigun, and health equals the rolled armor of
                        // 500–699.
                        armor = 500 + Random.Range(0, 200);
                        GetComponent<Health>().maxHealth = armor;
                        break;
                    }
                case 1:
                    {
                        int weaponNumber = Random.Range(0, 2);
                        ChangeMainWeaponOnBot(weaponNumber);
                        armor = 600 + Random.Range(0, 200);
                        GetComponent<Health>().maxHealth = armor;
                        break;
                    }
                case 2:
                    {
                        int weaponNumber = Random.Range(0, 3);
                        ChangeMainWeaponOnBot(weaponNumber);
                        armor = 600 + Random.Range(0, 200);
                        GetComponent<Health>().maxHealth = armor * 1.2f;
                        break;
                    }
                case 3:
                    {
                        int weaponNumber = Random.Range(0, 4);
                        ChangeMainWeaponOnBot(weaponNumber);
                        armor = 800 + Random.Range(0, 200);
                        GetComponent<Health>().maxHealth = armor * (1.3f);
                        break;
                    }
                case 4:
                    {
                        int weaponNumber = Random.Range(0, 4);
                        ChangeMainWeaponOnBot(weaponNumber);
                        armor = 1000 + Random.Range(0, 200);
                        GetComponent<Health>().maxHealth = armor * (1.4f);
                        break;
                    }
                case 5:
                    {
                        int weaponNumber = Random.Range(0, 4);
                        ChangeMainWeaponOnBot(weaponNumber);
                        armor = 1200 + Random.Range(0, 200);
                        GetComponent<Health>().maxHealth = armor * (1.4f);
                        break;
                    }
                default:
                    {
                        int weaponNumber = Random.Range(0, 4);
                        ChangeMainWeaponOnBot(weaponNumber);
                        armor = 800 + Random.Range(0, 100);
                        GetComponent<Health>().maxHealth = armor * 1.1f;
                        break;
                    }
            }
        }
        // This must come after mainCollider has been assigned, because the material is applied to
        // its box colliders.
        CreatePhysicsMaterial();
    }

    void CreatePhysicsMaterial()//физический материал и присведение его всем коллайдерам
    {
        // A new material is made for each car. With Multiply friction, two cars at 0.5 touch with
        // 0.25 friction, and Maximum bounce keeps at least 0.5 bounciness.
        carMaterial = new PhysicMaterial();
        carMaterial.name = "carMat";
        carMaterial.dynamicFriction = 0.5f;
        carMaterial.staticFriction = 0.5f;
        carMaterial.bounciness = 0.5f;
        carMaterial.frictionCombine = PhysicMaterialCombine.Multiply;
        carMaterial.bounceCombine = PhysicMaterialCombine.Maximum;
        // GetComponents searches only the mainCollider object itself, not its children.
        BoxCollider[] rCollider = mainCollider.GetComponents<BoxCollider>();
        foreach (var item in rCollider)
        {
            item.material = carMaterial;
        }
    }
    /// <summary>
    /// Disables every weapon slot, clears the self-guided lock and timer, and hides the aim marker.
    /// It then enables the slot for the given index. The index order differs from the weaponType
    /// enum: 2 is saw here but rocket1 in the enum. An index outside 0–10 leaves every slot off and
    /// _type unchanged.
    /// </summary>
    public void ChangeMainWeaponOnPlayer(int _typeWeapon)
    {
        minigun.SetActive(false);
        bigGun.SetActive(false);
        rocket1.SetActive(false);
        firegun.SetActive(false);
        Saw.SetActive(false);
        machinegun.SetActive(false);
        Jackhammer.SetActive(false);
        rpk.SetActive(false);
        tnt.SetActive(false);
        selfGuidedRocket.SetActive(false);
        if (specialWeapon != null)
            specialWeapon.SetActive(false);

        // The lock is cleared even when the self-guided rocket is chosen again, so it always
        // starts without a target.
        selfGuidedRocket.GetComponent<SelfGuidedWeapon>().ResetAIM();
        selfGuidedRocket.GetComponent<SelfGuidedWeapon>().timer = 0;
        if (AIMPosition.Instance != null)
        {
            AIMPosition.Instance.HideAIM();
        }

        switch (_typeWeapon)
        {
            case 0:
                {
                    _type = Characteristics.weaponType.Minigun;
                    minigun.GetComponent<Minigun>()._parent = GetComponent<CarCharacteristics>();
                    minigun.SetActive(true);
                    activeDamage = minigun.GetComponent<Minigun>().damageBullet;
                    break;
                }
            case 1:
                {
                    _type = Characteristics.weaponType.bigMinigun;
                    bigGun.GetComponent<BigGun>()._parent = GetComponent<CarCharacteristics>();
                    bigGun.SetActive(true);
                    activeDamage = bigGun.GetComponent<BigGun>().damageBullet;
                    break;
                }
            case 2:
                {
                    _type = Characteristics.weaponType.saw;
                    Saw.SetActive(true);
                    activeDamage = Saw.GetComponent<Saw>().damageBullet;

                    break;
                }
            case 3:
                {
                    _type = Characteristics.weaponType.jackhammer;
                    Jackhammer.SetActive(true);
                    activeDamage = Jackhammer.GetComponent<Jackhammer>().damageBullet;
                    break;
                }
            case 4:
                {
                    _type = Characteristics.weaponType.rocket1;
                    rocket1.GetComponent<Rocket1Gun>()._parent = GetComponent<CarCharacteristics>();
                    rocket1.SetActive(true);
                    activeDamage = rocket1.GetComponent<Rocket1Gun>().damageBullet;
                    break;
                }
            case 5:
                {
                    _type = Characteristics.weaponType.rpk;
                    rpk.GetComponent<RPK>()._parent = GetComponent<CarCharacteristics>();
                    rpk.SetActive(true);
                    activeDamage = rpk.GetComponent<RPK>().damageBullet;
                    break;
                }
            case 6:
                {
                    _type = Characteristics.weaponType.tnt;
                    // The tnt object needs both a Gun component, which receives the owner, and a
                    // Mine component, which supplies the damage.
                    tnt.GetComponent<Gun>()._parent = GetComponent<CarCharacteristics>();
                    tnt.SetActive(true);
                    activeDamage = tnt.GetComponent<Mine>().damageBullet;
                    break;
                }

            case 7:
                {
                    _type = Characteristics.weaponType.mashingun;
                    machinegun.GetComponent<Machinegun>()._parent = GetComponent<CarCharacteristics>();
                    machinegun.SetActive(true);
                    activeDamage = machinegun.GetComponent<Machinegun>().damageBullet;
                    break;
                }
            case 8:
                {
                    _type = Characteristics.weaponType.firegun;
                    firegun.GetComponent<Firegun>()._parent = GetComponent<CarCharacteristics>();
                    firegun.SetActive(true);
                    activeDamage = firegun.GetComponent<Firegun>().fireDamage;
                    break;
                }
            case 9:
                {
                    _type = Characteristics.weaponType.selfGuidedRocket;
                    selfGuidedRocket.GetComponent<SelfGuidedWeapon>()._parent = GetComponent<CarCharacteristics>();
                    selfGuidedRocket.SetActive(true);
                    activeDamage = selfGuidedRocket.GetComponent<SelfGuidedWeapon>().damageBullet;
                    break;
                }
            case 10:
                {
                    // This case does not assign activeDamage, so it keeps the value from the
                    // previous weapon.
                    _type = Characteristics.weaponType.special;
                    if (specialWeapon != null)
                        specialWeapon.SetActive(true);
                    break;
                }
        }
    }

    /// <summary>
    /// Bots use indexes 0–3: minigun, bigGun, rocket1 and firegun. Tnt is switched off too, but no
    /// bot index enables it.
    /// </summary>
    private void ChangeMainWeaponOnBot(int _typeWeaponBot)
    {
        minigun.SetActive(false);
        bigGun.SetActive(false);
        rocket1.SetActive(false);
        firegun.SetActive(false);
        tnt.SetActive(false);

        switch (_typeWeaponBot)
        {
            case 0:
                {
                    _type = Characteristics.weaponType.Minigun;
                    minigun.GetComponent<Minigun>()._parent = GetComponent<CarCharacteristics>();
                    minigun.SetActive(true);
                    activeDamage = minigun.GetComponent<Minigun>().damageBullet;
                    break;
                }
            case 1:
                {
                    _type = Characteristics.weaponType.bigMinigun;
                    bigGun.GetComponent<BigGun>()._parent = GetComponent<CarCharacteristics>();
                    bigGun.SetActive(true);
                    activeDamage = bigGun.GetComponent<BigGun>().damageBullet;
                    break;
                }
            case 2:
                {
                    _type = Characteristics.weaponType.rocket1;
                    rocket1.GetComponent<Rocket1Gun>()._parent = GetComponent<CarCharacteristics>();
                    rocket1.SetActive(true);
                    activeDamage = rocket1.GetComponent<Rocket1Gun>().damageBullet;
                    break;
                }
            case 3:
                {
                    _type = Characteristics.weaponType.firegun;
                    firegun.GetComponent<Firegun>()._parent = GetComponent<CarCharacteristics>();
                    firegun.SetActive(true);
                    activeDamage = firegun.GetComponent<Firegun>().fireDamage;
                    break;
                }
        }
    }

    /// <summary>
    /// Switches off the four weapons a bot can hold.
    /// </summary>
    public void DisableWeaponOnBot()
    {
        minigun.SetActive(false);
        bigGun.SetActive(false);
        rocket1.SetActive(false);
        firegun.SetActive(false);
    }
    /// <summary>
    /// Counts the car as airborne or tipped when it is above height 1 or its roll is between 60 and
    /// 300 degrees. Euler z runs from 0 to 360, so 350 (a 10-degree lean) gives false and 290 gives
    /// true.
    /// </summary>
    public bool isFly()
    {
        if (transform.position.y > 1 || (transform.eulerAngles.z < 300 && transform.eulerAngles.z > 60))
        {
            return true;
        }

        return false;
    }

    void CheckToFlyCar()//проверяем не в багу ли. Пока не используется
    {
        if (isFly())
        {
        }
    }
}
