/*
 * The player: runs forward through its CharacterController with its own gravity, jumps, shoots,
 * gains and loses flower power (petals), can be made invincible for a while and dies once. It
 * listens to the platform manager (hits, pickups, speed changes) and the GUI controller (jump,
 * shoot, invincibility) and tells the HUDs, effects, weapons and game manager through its events.
 * During an epic event its motion is left to the cutscene's tweens.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    #region Events
    public delegate void PlayerControllerEventHandler();
    public delegate void PlayerControllerEventHandler<T>(T arg);
    public delegate void PlayerControllerEventHandler<T, U>(T arg1, U arg2);

    public event PlayerControllerEventHandler PlayerDied;
    public event PlayerControllerEventHandler PlayerHitByBullet;
    /// <summary>
    /// Carries the new absolute petal count, while DamagePlayer and PowerUpPlayerFlowerPower carry
    /// only the change.
    /// </summary>
    public event PlayerControllerEventHandler<int> ShiftFlowerPowerTier;
    public event PlayerControllerEventHandler<int> DamagePlayer;
    public event PlayerControllerEventHandler<int> PowerUpPlayerFlowerPower;
    public event PlayerControllerEventHandler<int> SetStartingFlowerPower;
    /// <summary>
    /// Distance is the x offset from the position recorded in Start, sent every frame of GAME and
    /// EPICEVENT.
    /// </summary>
    public event PlayerControllerEventHandler<float> UpdateDistanceTraveled;
    public event PlayerControllerEventHandler<Transform> ShowMuzzleFlash;
    public event PlayerControllerEventHandler<Transform> ShowFlowerMuzzleFlash;
    public event PlayerControllerEventHandler<Transform> PlayerFireRocket;
    public event PlayerControllerEventHandler<Transform> PlayerShoots;
    /// <summary>
    /// Sends the invincibility length and the player's own transform.
    /// </summary>
    public event PlayerControllerEventHandler<float, Transform> PowerUpPlayerInvincible;
    #endregion

    #region Inspector Variables
    public GameObject pPlatformManager;
    public GameObject pGUIController;

    public int maxFlowerPower = 4;
    /// <summary>
    /// Clamped into 0..maxFlowerPower in Awake: with a maximum of 4, a value of 6 starts at 4 and a
    /// value of -1 starts at 0.
    /// </summary>
    public int startingFlowerPower = 1;

    public float runSpeed = 12f;
    public float jumpSpeed = 14f;
    /// <summary>
    /// Changed at run time by Jump, JumpPressEnded and landing, so other code should read
    /// OriginalGravity for the inspector value.
    /// </summary>
    public float gravity = 40f;
    // Share of the gravity that pulls while the jump button is held, so a held jump goes higher.
    public float jumpHeldGravityFactor = 0.6f;

    public float bulletSpeed = 40f;
    public float bulletMaxDistance = 30f;
    #endregion

    #region Private Variables
    private Transform myTransform;
    private CharacterController controller;
    private Animation myAnimation;
    private GameObject playersModel;
    private Transform playersBarrelTransform;
    private Transform bazookaTransform;

    private PlatformManager platformManager;
    private GUIController guiController;

    private bool isAlive = true;
    /// <summary>
    /// The petal count, kept between 0 and maxFlowerPower by Awake, TakeDamage and
    /// PlayerPoweredUpFlowerPower.
    /// </summary>
    private int flowerPowerTier;
    private float originalGravity;
    /// <summary>
    /// Units per second, positive upward; Run integrates it and resets it to 0 on landing.
    /// </summary>
    private float verticalSpeed;
    /// <summary>
    /// A fraction added to 1 in Run: 0.25 runs 25% faster. It is the sum of every active temporary
    /// change.
    /// </summary>
    private float speedChangePercent;
    /// <summary>
    /// Seconds left; Update counts it down, so it can end slightly below zero, and IsInvincible
    /// only tests for a value above zero.
    /// </summary>
    private float invincibleTimeLeft;
    private bool startingFlowerPowerSent;
    private float startingX;
    /// <summary>
    /// The clip last cross-faded; null makes the next PlayMoveClip fade in even the same clip
    /// again.
    /// </summary>
    private string currentMoveClip;
    private Vector3 moveVector = Vector3.zero;

    /// <summary>
    /// These names must match clips on the model's Animation; PlayMoveClip and the run-loop setup
    /// look them up by name.
    /// </summary>
    private string runString = "Jalmefen@run";
    private string jumpString = "Jalmefen@jump";
    private string rocketJumpString = "Jalmefen@rocketJump";
    private string roofFallString = "Jalmefen@roofFall";
    private string roofFlipString = "Jalmefen@roofFlip";
    private string roofLandString = "Jalmefen@roofLand";
    private string flailString = "Jalmefen@flail";
    private string flail2String = "Jalmefen@flail2";
    private string catapultString = "Jalmefen@catapult";
    private string supermanString = "Jalmefen@superman";
    #endregion

    #region Properties
    public bool IsAlive
    {
        get { return isAlive; }
    }

    /// <summary>
    /// The petals held, 0 to maxFlowerPower.
    /// </summary>
    public int FlowerPowerTier
    {
        get { return flowerPowerTier; }
    }

    private bool IsInvincible
    {
        get { return invincibleTimeLeft > 0f; }
    }

    public float OriginalGravity
    {
        get { return originalGravity; }
    }

    public GameObject PlayersModel
    {
        get { return playersModel; }
    }

    public Transform PlayersBarrelTransform
    {
        get { return playersBarrelTransform; }
    }

    public string RunString { get { return runString; } }
    public string JumpString { get { return jumpString; } }
    public string RocketJumpString { get { return rocketJumpString; } }
    public string RoofFallString { get { return roofFallString; } }
    public string RoofFlipString { get { return roofFlipString; } }
    public string RoofLandString { get { return roofLandString; } }
    public string FlailString { get { return flailString; } }
    public string Flail2String { get { return flail2String; } }
    public string CatapultString { get { return catapultString; } }
    public string SupermanString { get { return supermanString; } }
    #endregion

    void Awake()
    {
        myTransform = transform;
        // Captured before anything changes gravity, so it holds the inspector value that landing
        // and JumpPressEnded restore.
        originalGravity = gravity;
        flowerPowerTier = Mathf.Clamp(startingFlowerPower, 0, maxFlowerPower);

        controller = GetComponent<CharacterController>();
        if (controller == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find the CharacterController");
        }

        // The first Animation on this object or its children; its GameObject is treated as the
        // visible model.
        myAnimation = GetComponentInChildren<Animation>();
        if (myAnimation != null)
        {
            playersModel = myAnimation.gameObject;
            // The indexer gives null for a missing clip. Only the run clip is set to loop; the
            // jump clip keeps its own wrap mode.
            if (myAnimation[runString] != null)
            {
                myAnimation[runString].wrapMode = WrapMode.Loop;
            }
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find the model's Animation");
        }

        playersBarrelTransform = gameObject.GetChildTransform("AssaultRifleEnd");
        if (playersBarrelTransform == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find AssaultRifleEnd");
            // Falls back to the player's own transform, so shots and flashes still have an origin.
            playersBarrelTransform = myTransform;
        }

        bazookaTransform = gameObject.GetChildTransform("Bazooka");
        if (bazookaTransform == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find Bazooka");
        }
        else
        {
            // The legacy active setter changes only this object's own flag. The bazooka stays
            // hidden, although OnPlayerFireRocket still passes its transform.
            bazookaTransform.gameObject.active = false;
        }
    }

    void Start()
    {
        // GameManager places the player in its Awake, so this is where the run starts.
        startingX = myTransform.position.x;

        // Looks up the scene object that has the referenced object's name, so the inspector may
        // point at any object with that name. The null check keeps GetComponent from being called
        // on nothing.
        if (pPlatformManager != null && GameObject.Find(pPlatformManager.name) != null)
        {
            platformManager = GameObject.Find(pPlatformManager.name).GetComponent<PlatformManager>();
        }
        if (platformManager != null)
        {
            // OnDisable undoes these subscriptions. Start runs only once per component, so
            // re-enabling the player does not subscribe again.
            platformManager.PlayerKilled += PlayerKilled;
            platformManager.PlayerDamaged += PlayerDamaged;
            platformManager.PlayerPoweredUpFlowerPower += PlayerPoweredUpFlowerPower;
            platformManager.PlayerTemporarySpeedChange += PlayerTemporarySpeedChange;
            platformManager.PlayerPermanentSpeedChange += PlayerPermanentSpeedChange;
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find PlatformManager");
        }

        if (pGUIController != null && GameObject.Find(pGUIController.name) != null)
        {
            guiController = GameObject.Find(pGUIController.name).GetComponent<GUIController>();
        }
        if (guiController != null)
        {
            guiController.Jump += Jump;
            guiController.JumpPressEnded += JumpPressEnded;
            guiController.Shoot += Shoot;
            guiController.InvincibilityUsed += InvincibilityUsed;
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find GUIController");
        }

        CameraManager cameraManager = null;
        // Camera.main is null when no enabled camera is tagged MainCamera.
        if (Camera.main != null)
        {
            cameraManager = Camera.main.GetComponent<CameraManager>();
        }
        if (cameraManager != null)
        {
            cameraManager.RegisterObjectToFollow(gameObject);
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find the main camera's CameraManager");
        }
    }

    void OnDisable()
    {
        if (platformManager != null)
        {
            platformManager.PlayerKilled -= PlayerKilled;
            platformManager.PlayerDamaged -= PlayerDamaged;
            platformManager.PlayerPoweredUpFlowerPower -= PlayerPoweredUpFlowerPower;
            platformManager.PlayerTemporarySpeedChange -= PlayerTemporarySpeedChange;
            platformManager.PlayerPermanentSpeedChange -= PlayerPermanentSpeedChange;
        }

        if (guiController != null)
        {
            guiController.Jump -= Jump;
            guiController.JumpPressEnded -= JumpPressEnded;
            guiController.Shoot -= Shoot;
            guiController.InvincibilityUsed -= InvincibilityUsed;
        }
    }

    void Update()
    {
        // The HUDs subscribe in their Start, which has run for every object of the scene by the
        // first Update. The tier shift tells the game manager, GUI and platforms the starting tier.
        if (!startingFlowerPowerSent)
        {
            startingFlowerPowerSent = true;
            OnSetStartingFlowerPower(flowerPowerTier);
            OnShiftFlowerPowerTier(flowerPowerTier);
        }

        // Counts down before the alive and state checks, so invincibility keeps running out while
        // dead, in an epic event, or in any other state.
        if (invincibleTimeLeft > 0f)
        {
            invincibleTimeLeft -= Time.deltaTime;
        }

        // In game states other than GAME and EPICEVENT nothing moves and no distance is reported.
        if (!isAlive || GameManager.instance == null)
        {
            return;
        }

        switch (GameManager.instance.CurrentGameState)
        {
            case GAMESTATE.GAME:
                Run();
                // For example, a start at x = 2 and a position of 152.5 report 150.5.
                OnUpdateDistanceTraveled(myTransform.position.x - startingX);
                break;
            case GAMESTATE.EPICEVENT:
                // The cutscene's tweens move the player; it lands running afterwards.
                verticalSpeed = 0f;
                // Clearing this makes Run fade in the run or jump clip again when GAME resumes,
                // even if it is the clip played before the cutscene.
                currentMoveClip = null;
                OnUpdateDistanceTraveled(myTransform.position.x - startingX);
                break;
        }
    }

    #region Methods
    private void Run()
    {
        float deltaTime = Time.deltaTime;
        // Speed is updated before position each frame. With jumpSpeed 14 and held gravity 40×0.6 =
        // 24, the apex comes after about 0.58 s; with full gravity of 40 it comes after 0.35 s.
        verticalSpeed -= gravity * deltaTime;

        // With runSpeed 12 and speedChangePercent 0.5, the player covers 18 units per second. The
        // speed change also scales any permanent change already added to runSpeed.
        moveVector.x = runSpeed * (1f + speedChangePercent) * deltaTime;
        moveVector.y = verticalSpeed * deltaTime;
        moveVector.z = 0f;
        // CharacterController.Move resolves collisions, and isGrounded below reflects this call.
        controller.Move(moveVector);

        // Requiring verticalSpeed <= 0 keeps a jump set this frame from being cancelled while the
        // controller still touches the ground. Zeroing the speed on each grounded frame stops
        // gravity from building up, and the next frame's small downward step keeps contact.
        if (controller.isGrounded && verticalSpeed <= 0f)
        {
            // Landing gives the full gravity back, so the next jump starts fresh.
            verticalSpeed = 0f;
            gravity = originalGravity;
            PlayMoveClip(runString);
        }
        else
        {
            PlayMoveClip(jumpString);
        }
    }

    /// <summary>
    /// Cross-fades only when the clip changes, so calling this every frame does not restart the
    /// fade.
    /// </summary>
    private void PlayMoveClip(string clipName)
    {
        if (clipName != currentMoveClip && myAnimation != null)
        {
            currentMoveClip = clipName;
            myAnimation.CrossFade(clipName);
        }
    }

    /// <summary>
    /// For example, tier 1 and amount 1 gives tier 0 and the player lives, sending DamagePlayer(1)
    /// and then ShiftFlowerPowerTier(0). Tier 0 and amount 1 sends DamagePlayer(1) and dies. Tier 1
    /// and amount 3 sends DamagePlayer(2) and dies. Amounts of zero or below, invincibility and
    /// death all ignore the call.
    /// </summary>
    private void TakeDamage(int amount)
    {
        if (!isAlive || IsInvincible || amount <= 0)
        {
            return;
        }

        if (flowerPowerTier - amount < 0)
        {
            // No petal left to lose: the HUDs go one below zero and the player dies.
            OnDamagePlayer(flowerPowerTier + 1);
            Die();
            return;
        }

        flowerPowerTier -= amount;
        OnDamagePlayer(amount);
        OnShiftFlowerPowerTier(flowerPowerTier);
    }

    /// <summary>
    /// Guarded so PlayerDied is raised at most once; after this, Update returns early and the
    /// player stops moving.
    /// </summary>
    private void Die()
    {
        if (!isAlive)
        {
            return;
        }
        isAlive = false;
        verticalSpeed = 0f;
        OnPlayerDied();
    }

    /// <summary>
    /// Each change adds its own share and later removes exactly that share, so overlapping changes
    /// stack. For example, +0.5 for 2 s and +0.25 for 3 s give 0.75, then 0.25, then 0.
    /// </summary>
    private IEnumerator TemporarySpeedChange(float percentChange, float duration)
    {
        speedChangePercent += percentChange;
        yield return new WaitForSeconds(duration);
        speedChangePercent -= percentChange;
    }

    private void HitBy(GameObject other)
    {
        if (!isAlive)
        {
            return;
        }

        // Any bullet returns here, so the player's own bullets never reach the enemy check below.
        Bullet bullet = other.GetComponent<Bullet>();
        if (bullet != null)
        {
            if (bullet.BulletType == BULLETTYPE.ENEMYBULLET)
            {
                // Enemy bullets are destroyed even when the player is invincible.
                bullet.Destroy();
                if (!IsInvincible)
                {
                    TakeDamage(1);
                    // Raised after TakeDamage, so when the hit kills, PlayerDied has already
                    // fired.
                    OnPlayerHitByBullet();
                }
            }
            return;
        }

        EnemyController enemy = other.GetComponent<EnemyController>();
        if (enemy != null && enemy.IsAlive)
        {
            // The enemy is told about the contact even while the player is invincible; TakeDamage
            // then ignores the damage.
            enemy.CollidedWithPlayer();
            TakeDamage(1);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        HitBy(other.gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        HitBy(collision.gameObject);
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Calls Die directly rather than TakeDamage, so no DamagePlayer event is sent.
    /// </summary>
    private void PlayerKilled()
    {
        // A pit kills even an invincible player.
        Die();
    }

    private void PlayerDamaged(int amount, TYPESOFDAMAGE typeOfDamage)
    {
        // Platform damage follows the same invincibility and death rules as collisions.
        TakeDamage(amount);
    }

    private void PlayerPoweredUpFlowerPower(int amount, Vector3 location)
    {
        if (!isAlive)
        {
            return;
        }

        // Capped at the room left: tier 3, maximum 4 and amount 2 adds 1. At the maximum, or with
        // an amount of zero or below, added is 0 or less and no event fires.
        int added = Mathf.Min(amount, maxFlowerPower - flowerPowerTier);
        if (added > 0)
        {
            flowerPowerTier += added;
            OnPowerUpPlayerFlowerPower(added);
            OnShiftFlowerPowerTier(flowerPowerTier);
        }
    }

    private void PlayerTemporarySpeedChange(float percentChange, float duration)
    {
        StartCoroutine(TemporarySpeedChange(percentChange, duration));
    }

    private void PlayerPermanentSpeedChange(float amount)
    {
        // Adds units per second to the base speed, which the temporary percentage then scales.
        runSpeed += amount;
    }

    private void Jump()
    {
        // Only from the ground during GAME, so there is no double jump.
        if (!isAlive || GameManager.instance.CurrentGameState != GAMESTATE.GAME || !controller.isGrounded)
        {
            return;
        }
        verticalSpeed = jumpSpeed;
        // Reduced gravity lasts while the button is held. JumpPressEnded gives full gravity back,
        // and landing also restores it if no release arrives.
        gravity = originalGravity * jumpHeldGravityFactor;
        PlayMoveClip(jumpString);
    }

    private void JumpPressEnded()
    {
        // Also runs when no jump happened, and then only writes the value gravity already has.
        gravity = originalGravity;
    }

    private void Shoot()
    {
        if (!isAlive || GameManager.instance.CurrentGameState != GAMESTATE.GAME)
        {
            return;
        }
        // PlayerShoots is raised for every shot; only the flash depends on petals, with the flower
        // flash used while any petal is held.
        OnPlayerShoots(playersBarrelTransform);
        if (flowerPowerTier > 0)
        {
            OnShowFlowerMuzzleFlash();
        }
        else
        {
            OnShowMuzzleFlash(playersBarrelTransform);
        }
    }

    private void InvincibilityUsed(float duration)
    {
        if (!isAlive)
        {
            return;
        }
        // Replaces the time left rather than adding to it: 3 s left plus a new 10 s gives 10 s.
        invincibleTimeLeft = duration;
        OnPowerUpPlayerInvincible(duration, myTransform);
    }
    #endregion

    #region Event Functions
    /// <summary>
    /// Public: the cutscenes show the flower flash through it.
    /// </summary>
    public virtual void OnShowFlowerMuzzleFlash()
    {
        if (ShowFlowerMuzzleFlash != null)
        {
            ShowFlowerMuzzleFlash(playersBarrelTransform);
        }
    }

    /// <summary>
    /// Public: the rooftop cutscene fires the rocket through it.
    /// </summary>
    public virtual void OnPlayerFireRocket()
    {
        // Not raised when Awake found no Bazooka.
        if (PlayerFireRocket != null && bazookaTransform != null)
        {
            PlayerFireRocket(bazookaTransform);
        }
    }

    protected virtual void OnShowMuzzleFlash(Transform barrel)
    {
        if (ShowMuzzleFlash != null)
        {
            ShowMuzzleFlash(barrel);
        }
    }

    protected virtual void OnPlayerShoots(Transform barrel)
    {
        if (PlayerShoots != null)
        {
            PlayerShoots(barrel);
        }
    }

    /// <summary>
    /// Each raiser skips the call when no handler is subscribed; handlers run at once, in the order
    /// they subscribed.
    /// </summary>
    protected virtual void OnPlayerDied()
    {
        if (PlayerDied != null)
        {
            PlayerDied();
        }
    }

    protected virtual void OnPlayerHitByBullet()
    {
        if (PlayerHitByBullet != null)
        {
            PlayerHitByBullet();
        }
    }

    protected virtual void OnShiftFlowerPowerTier(int newTier)
    {
        if (ShiftFlowerPowerTier != null)
        {
            ShiftFlowerPowerTier(newTier);
        }
    }

    protected virtual void OnDamagePlayer(int amount)
    {
        if (DamagePlayer != null)
        {
            DamagePlayer(amount);
        }
    }

    protected virtual void OnPowerUpPlayerFlowerPower(int amount)
    {
        if (PowerUpPlayerFlowerPower != null)
        {
            PowerUpPlayerFlowerPower(amount);
        }
    }

    protected virtual void OnSetStartingFlowerPower(int amount)
    {
        if (SetStartingFlowerPower != null)
        {
            SetStartingFlowerPower(amount);
        }
    }

    protected virtual void OnUpdateDistanceTraveled(float distance)
    {
        if (UpdateDistanceTraveled != null)
        {
            UpdateDistanceTraveled(distance);
        }
    }

    protected virtual void OnPowerUpPlayerInvincible(float duration, Transform effectTransform)
    {
        if (PowerUpPlayerInvincible != null)
        {
            PowerUpPlayerInvincible(duration, effectTransform);
        }
    }
    #endregion
}
