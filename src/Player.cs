/*
 * Drives the player boat. The first tap off the UI launches the run; holding while two contacts
 * touch water accelerates and burns fuel, and holding in the air flips the hull and pays out per
 * counted flip. Update handles input, speed clamps, particles, engine audio and the out-of-fuel
 * stop, while FixedUpdate handles airtime, a downward water probe and rotation. Collision
 * callbacks keep the live contact count that both updates read, judge each landing after a jump as
 * perfect or not, and switch sky, fog, material, bloom and trails to match. Capsizing into a wave
 * ends the run; RVResetBoat revives it.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    private Rigidbody rigidbody;
    private float flipSpeedFactor;

    /// <summary>
    /// Base forward force; Accelerate adds Acceleration times the multiplier capped at 5, so the
    /// default 25 gives 50 with no perfect landings and at most 150.
    /// </summary>
    public float Acceleration = 25f;
    /// <summary>
    /// One plus the number of perfect landings in a row; each non-perfect landing or reset puts it
    /// back to 1.
    /// </summary>
    private float accelerationMultiplier = 1f;
    /// <summary>
    /// Degrees per second of a held flip; coasting in the air rotates at a fifth of this, 2 degrees
    /// per second for the default 10.
    /// </summary>
    public int FlipSpeed = 10;

    /// <summary>
    /// Set by the tap that launches the run and never cleared here, so the launch happens once.
    /// </summary>
    private bool isRunning;
    /// <summary>
    /// Latched when a flip is counted and released once the pitch angle drops below 180, so one
    /// rotation is counted only once.
    /// </summary>
    private bool loopingCheck;

    public Transform BackCollider;
    public Transform FrontCollider;
    public Transform DeathTrigger;

    /// <summary>
    /// Number of contacts currently touching, raised in OnCollisionEnter and lowered, not below
    /// zero, in OnCollisionExit; two means the boat sits on the water, zero means it is in the air.
    /// </summary>
    private int collisionNumber;
    /// <summary>
    /// Seconds spent with no contact, added in FixedUpdate and zeroed on every contact change; 0.1
    /// s is the threshold for airborne effects, flipping and engine sound.
    /// </summary>
    private float timeWithNoCollision;
    private CustomGravity customGravity;
    /// <summary>
    /// Stops both updates; set on crash, on the out-of-fuel stop and in ResetBoat, and cleared only
    /// by RVResetBoat.
    /// </summary>
    private bool isDead;
    private bool firstLanded;

    private int currentRotation;
    /// <summary>
    /// Flips in the current jump; zeroed on each collision exit, so the payout for the n-th flip of
    /// one jump scales with n.
    /// </summary>
    private int flipCount;

    /// <summary>
    /// Set when the water below is more than 1 unit away, marking a real jump; the next contact
    /// consumes it and judges the landing.
    /// </summary>
    private bool fly;
    private bool wasFlying;

    public GameObject Waves;
    public GameObject Trail;
    public GameObject Trail2;
    public GameObject WaterParticles;
    public GameObject PerfectTrail;
    public GameObject PerfectTrail2;
    public Light PlayerLight;

    /// <summary>
    /// Tween on PlayerLight intensity; each restyle kills it before starting a new one so only one
    /// runs at a time.
    /// </summary>
    private Sequence lightSequence;

    public GameObject WaterSplash;

    /// <summary>
    /// Cached once in Start; setting rateOverTime on these modules changes the emission of the
    /// matching particle systems.
    /// </summary>
    private ParticleSystem.EmissionModule waveEmissionModule;
    private ParticleSystem.EmissionModule trailEmissionModule;
    private ParticleSystem.EmissionModule trail2EmissionModule;
    private ParticleSystem.EmissionModule waterEmissionModule;
    private ParticleSystem.EmissionModule perfectTrailEmissionModule;
    private ParticleSystem.EmissionModule perfectTrail2EmissionModule;

    public Material NormalMaterial;
    public Material PerfectMaterial;
    public MeshRenderer MeshRenderer;

    public GameObject NormalSky;
    public GameObject PerfectSky;

    public Color NormalFogColor;
    public Color PerfectFogColor;

    private Sequence deathSequence;

    public AudioSource SplashSource;
    public AudioSource EngineSource;

    /// <summary>
    /// True while the engine clip is playing or fading in; guards Play and the fade-out so each
    /// runs once per change of state.
    /// </summary>
    private bool _playingEngineSound;

    void Start()
    {
        // The Rigidbody and CustomGravity must sit on this GameObject and all six effect objects
        // must be assigned, since the updates and collision handlers use these without checks.
        rigidbody = GetComponent<Rigidbody>();
        customGravity = GetComponent<CustomGravity>();
        waveEmissionModule = Waves.GetComponent<ParticleSystem>().emission;
        trailEmissionModule = Trail.GetComponent<ParticleSystem>().emission;
        trail2EmissionModule = Trail2.GetComponent<ParticleSystem>().emission;
        waterEmissionModule = WaterParticles.GetComponent<ParticleSystem>().emission;
        perfectTrailEmissionModule = PerfectTrail.GetComponent<ParticleSystem>().emission;
        perfectTrail2EmissionModule = PerfectTrail2.GetComponent<ParticleSystem>().emission;
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }

        // With the default skin the renderer comes from the first child of the skin slot, fetched
        // lazily once it exists; the cast needs Renderers[0] to be a MeshRenderer.
        if (InventoryManager.instance.IsCurrentSkinDefault() && MeshRenderer == null)
        {
            MeshRenderer = (MeshRenderer)GetComponent<UseSkin>().SkinPlace.GetChild(0).GetComponent<SkinModel>().Renderers[0];
        }

        // Vertical speed is clamped to -150..250 every frame, so -180 becomes -150 while
        // horizontal motion is left untouched.
        if (rigidbody.velocity.y < -150f)
        {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, -150f, rigidbody.velocity.z);
        }
        if (rigidbody.velocity.y > 250f)
        {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 250f, rigidbody.velocity.z);
        }
        // The launch tap is ignored while the pointer is over UI, so pressing a menu button does
        // not start the run.
        if (Input.GetMouseButtonDown(0) && !isRunning && !IsPointerOverUIObject(Input.mousePosition))
        {
            GameManager.instance.Launch();
            DalmevanSauce.OnGameStarted();
            // Physics stays off until launch; ResetBoat switches it back off.
            rigidbody.isKinematic = false;
            isRunning = true;
            UIManager.instance.HideTutorial();
        }

        if (firstLanded)
        {
            // Flooring makes small forward drift count as stopped: 0.7 floors to 0. At the -90 yaw
            // that RVResetBoat sets, the local back axis that Accelerate pushes along is world +x.
            if (Mathf.FloorToInt(rigidbody.velocity.x) <= 0)
            {
                // The run ends only when the boat is neither moving forward nor rising and fuel is
                // spent.
                if (Mathf.FloorToInt(rigidbody.velocity.y) <= 0 && GameManager.instance.Fuel <= 0)
                {
                    if (isDead)
                    {
                        return;
                    }

                    isDead = true;

                    _playingEngineSound = false;
                    EngineSource.DOFade(0f, .3f).OnComplete(() =>
                    {
                        EngineSource.Pause();
                    });

                    // A continue is offered when a rewarded video can be shown and none was
                    // watched this run; otherwise the run is lost at once.
                    if (DalmevanSauce.IsRewardedVideoAvailable() && !GameManager.instance.WatchedRv)
                    {
                        GameManager.instance.PlayerCrashed();
                        UIManager.instance.ShowGameOver();
                    }
                    else
                    {
                        GameManager.instance.Lose();
                    }
                }
            }
            // Driving needs the button held, both contacts down and fuel left; it sets full spray
            // and trail rates and pushes the boat.
            if (Input.GetMouseButton(0) && (collisionNumber == 2) && (GameManager.instance.Fuel > 0))
            {
                WaterParticles.SetActive(true);
                waveEmissionModule.rateOverTime = 20f;
                trailEmissionModule.rateOverTime = 600f;
                trail2EmissionModule.rateOverTime = 600f;
                waterEmissionModule.rateOverTime = 50f;
                perfectTrailEmissionModule.rateOverTime = 600f;
                perfectTrail2EmissionModule.rateOverTime = 600f;
                Accelerate();
            }
            else
            {
                waterEmissionModule.rateOverTime = 0f;
                trail2EmissionModule.rateOverTime = 0f;
                waveEmissionModule.rateOverTime = 0f;
                perfectTrailEmissionModule.rateOverTime = 0f;
                perfectTrail2EmissionModule.rateOverTime = 0f;
                // The main trail keeps emitting after release until forward speed drops under 5.
                if (rigidbody.velocity.x < 5f)
                {
                    trailEmissionModule.rateOverTime = 0f;
                }
            }

            // Engine audio runs only for the "SOUNDS" cohort.
            if (DalmevanSauce.GetPlayerCohort() == "SOUNDS")
            {
                // The engine plays while held with fuel and with contact within the last 0.1 s, so
                // short hops keep it running.
                if (Input.GetMouseButton(0) && timeWithNoCollision < 0.1f && (GameManager.instance.Fuel > 0))
                {
                    if (!_playingEngineSound)
                    {
                        _playingEngineSound = true;
                        EngineSource.Play();
                        // A zero-length fade sets full volume at once, undoing an earlier fade-out
                        // to 0.
                        EngineSource.DOFade(1f, 0f);
                    }
                }
                else
                {
                    if (_playingEngineSound)
                    {
                        _playingEngineSound = false;
                        // The flag is cleared before the 0.3 s fade so a new press can start
                        // playback again while the fade is still running.
                        EngineSource.DOFade(0f, .3f).OnComplete(() =>
                        {
                            EngineSource.Pause();
                        });
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isDead)
        {
            return;
        }

        if (firstLanded)
        {
            if (collisionNumber == 0)
            {
                // Physics spin is zeroed each step so pitch is set only by Flip or the coasting
                // rotation below.
                rigidbody.angularVelocity = Vector3.zero;
                // In FixedUpdate Time.deltaTime is the fixed step, so this sums real airtime.
                timeWithNoCollision += Time.deltaTime;
                // Casts straight down through everything and keeps only hits on objects tagged
                // Wave.
                var hits = Physics.RaycastAll(transform.position, Vector3.down);
                var waterHits = new List<RaycastHit>();
                foreach (var hit in hits)
                {
                    if (hit.transform.gameObject.CompareTag("Wave"))
                    {
                        waterHits.Add(hit);
                    }
                }
                if (waterHits.Count > 0)
                {
                    // The first Wave hit in the array sets the jump flag when it is over 1 unit
                    // away, and its raw distance is fed to the camera's SplinePercent.
                    if (waterHits[0].distance > 1)
                    {
                        fly = true;
                    }
                    GameManager.instance.GameCamera.GetComponent<FollowCamera>().SplinePercent = waterHits[0].distance;
                }

                // After 0.1 s in the air all spray and trails stop; contact breaks shorter than
                // that leave them on.
                if (timeWithNoCollision >= 0.1f)
                {
                    waveEmissionModule.rateOverTime = 0f;
                    trailEmissionModule.rateOverTime = 0f;
                    trail2EmissionModule.rateOverTime = 0f;
                    perfectTrailEmissionModule.rateOverTime = 0f;
                    perfectTrail2EmissionModule.rateOverTime = 0f;
                    WaterParticles.SetActive(false);
                    if (WaterSplash)
                    {
                        WaterSplash.SetActive(false);
                    }
                }

                // Holding with fuel flips only after 0.1 s of airtime; otherwise the boat coasts
                // into a slow pitch.
                if (Input.GetMouseButton(0) && (GameManager.instance.Fuel > 0))
                {
                    if (timeWithNoCollision >= 0.1f)
                    {
                        Flip();
                    }
                }
                else
                {
                    transform.Rotate(Vector3.right * FlipSpeed / 5 * Time.deltaTime);
                }
            }
        }
    }

    /// <summary>
    /// True while any contact touches, not only when both do.
    /// </summary>
    public bool Grounded()
    {
        if (collisionNumber > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports firstLanded, so callers see false before the first two-contact landing and again
    /// after RVResetBoat.
    /// </summary>
    public bool Started()
    {
        return firstLanded;
    }

    /// <summary>
    /// One step of a held flip: burns fuel, counts a completed rotation at most once, then turns
    /// the body about its local x axis.
    /// </summary>
    private void Flip()
    {
        ConsumeFuel();

        // eulerAngles.x is already in 0..360, so the Abs calls leave it unchanged; the 180..300
        // window counts the flip and the latch stops a recount until the angle falls back below
        // 180.
        var currentAngle = transform.eulerAngles.x;

        if (!loopingCheck && Mathf.Abs(currentAngle) > 180 && Mathf.Abs(currentAngle) < 300)
        {
            flipCount += 1;
            AchievementManager.instance.IncrementTemporaryData(AchievementKeys.GameFlipCount, 1);
            AchievementManager.instance.IncrementPersistentData(AchievementKeys.AllTimeFlipCount, 1);
            loopingCheck = true;

            // The fake-incremental cohorts score 10 points times the flip count: the third flip in
            // one jump adds 30.
            if (DalmevanSauce.GetPlayerCohort() == "FAKE_INCREMENTAL" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
            {
                UIManager.instance.UpdateFlipCount(flipCount);
                UIManager.instance.UpdateFlipScore(flipCount * 10);
                GameManager.instance.IncrementScore(flipCount * 10);
            }
            else
            {
                // Otherwise coins are flipCount times flip cost times the rate below; with cost
                // 100 at speed level 1 the third flip of a jump pays 3 × 100 × 0.2 = 60.
                UIManager.instance.PopFlipCoins(flipCount);
                // The coin rate falls from 0.2 to 0.01 per flip cost as speed level rises from 1
                // to 101; level 51 gives 0.2 - 0.095 = 0.105.
                IncrementalManager.instance.IncrementCoins(flipCount * IncrementalManager.instance.GetCostFlip() * (0.2f - Mathf.Min(0.19f, 0.19f * Mathf.Min(1, (IncrementalManager.instance.GetLevelSpeed() - 1) / 100f))));
                UIManager.instance.UpdateFlipCount(flipCount);
                // The flip score shows the same amount that was just added as coins.
                UIManager.instance.UpdateFlipScore(flipCount * IncrementalManager.instance.GetCostFlip() * (0.2f - Mathf.Min(0.19f, 0.19f * Mathf.Min(1, (IncrementalManager.instance.GetLevelSpeed() - 1) / 100f))));
            }
        }
        if (loopingCheck && Mathf.Abs(currentAngle) < 180)
        {
            loopingCheck = false;
        }

        // Grows by 0.002 per step up to 1.5; every new contact sets it back to 1.
        flipSpeedFactor += 0.002f;
        flipSpeedFactor = Mathf.Min(flipSpeedFactor, 1.5f);

        // Multiplying on the right turns the body about its own x axis; at FlipSpeed 10 and a 0.02
        // s step that is 0.2 degrees.
        rigidbody.MoveRotation(rigidbody.rotation * Quaternion.Euler(Vector3.right * FlipSpeed * Time.deltaTime));
    }

    /// <summary>
    /// Burns 20 fuel per second of holding, charged by both driving and flipping; the two
    /// fake-incremental cohorts never lose fuel.
    /// </summary>
    private void ConsumeFuel()
    {
        if (DalmevanSauce.GetPlayerCohort() == "FAKE_INCREMENTAL" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
        {
            return;
        }

        GameManager.instance.Fuel -= 20 * Time.deltaTime;
    }

    private void Accelerate()
    {
        // The force runs along the local back axis and is added on every frame the drive
        // conditions hold.
        rigidbody.AddRelativeForce(-Vector3.forward * (Acceleration + Acceleration * Mathf.Min(5f, accelerationMultiplier)));
        ConsumeFuel();
    }

    /// <summary>
    /// Each new contact sets gravity back to 1 and restarts airtime, and if it ends a real jump the
    /// landing is judged before the two-contact effects below.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        collisionNumber++;
        timeWithNoCollision = 0f;
        customGravity.gravityScale = 1f;
        flipSpeedFactor = 1f;

        // Only the first contact after a jump is judged, since fly is cleared here.
        if (fly)
        {
            fly = false;
            WaterSplash.SetActive(true);
            WaterSplash.transform.position = other.contacts[0].point;
            
            if (DalmevanSauce.GetPlayerCohort() == "SOUNDS")
            {
                SplashSource.Stop();
                SplashSource.Play();
            }

            // Rays from both colliders run along the boat's down axis; a miss leaves 1000, so that
            // end counts as far from the surface.
            var direction = Vector3.Normalize(transform.up * -1);
            var maxFrontDistance = 1000f;
            var maxBackDistance = 1000f;

            RaycastHit hit;
            if (Physics.Raycast(FrontCollider.position, direction, out hit, 1000))
            {
                maxFrontDistance = hit.distance;
            }
            if (Physics.Raycast(BackCollider.position, direction, out hit, 1000))
            {
                maxBackDistance = hit.distance;
            }
            
            // A perfect landing needs both ends within 0.75 of a surface, that is a flat
            // touchdown; the debug AlwaysPerfect switch forces this branch.
            if ((maxFrontDistance < 0.75f && maxBackDistance < 0.75f) || (DebugManager.instance.IsDebug && DebugManager.instance.AlwaysPerfect))
            {
                // With debug on and CanPerfect off, a perfect landing is handled like a failed
                // one.
                if (DebugManager.instance.IsDebug && !DebugManager.instance.CanPerfect)
                {
                    // Force goes on the end farther from the surface, along the boat's down axis,
                    // to pull it in; when both are near or both far, both ends get it.
                    if (maxFrontDistance < 0.75f && maxBackDistance > 0.75f)
                    {
                        rigidbody.AddForceAtPosition(direction * 500f, BackCollider.position);
                    }
                    else if (maxFrontDistance > 0.75f && maxBackDistance < 0.75f)
                    {
                        rigidbody.AddForceAtPosition(direction * 500f, FrontCollider.position);
                    }
                    else
                    {
                        rigidbody.AddForceAtPosition(direction * 500f, BackCollider.position);
                        rigidbody.AddForceAtPosition(direction * 500f, FrontCollider.position);
                    }

                    PerfectSky.SetActive(false);
                    NormalSky.SetActive(true);
                    // In debug mode the fog is set only when DebugManager.FogColor is empty, so a
                    // debug fog choice is kept.
                    if (DebugManager.instance.IsDebug)
                    {
                        if (DebugManager.instance.FogColor == string.Empty)
                        {
                            RenderSettings.fogColor = NormalFogColor;
                        }
                    }
                    else
                    {
                        RenderSettings.fogColor = NormalFogColor;
                    }
                    UIManager.instance.UnBloom();

                    // Only the default skin swaps material slot 0; the array is edited and
                    // assigned back whole so the renderer takes the change.
                    if (InventoryManager.instance.IsCurrentSkinDefault())
                    {
                        var materials = MeshRenderer.materials.ToArray();
                        materials[0] = NormalMaterial;
                        MeshRenderer.materials = materials;
                    }

                    accelerationMultiplier = 1f;

                    lightSequence.Kill();
                    lightSequence = DOTween.Sequence();
                    lightSequence.Append(PlayerLight.DOIntensity(1f, 0.3f));

                    GameManager.instance.ResetMultiplier();

                    VibrationUtils.Vibrate(VibrationUtils.VibrationType.ExtraSmall);
                }
                else
                {
                    // Consecutive perfect landings: the first raises the multiplier to 2 and
                    // starts a partial bloom, the second reaches 3 and switches to the perfect
                    // sky, fog, material and full bloom.
                    accelerationMultiplier++;
                    if (accelerationMultiplier == 2f)
                    {
                        UIManager.instance.Bloom(false);
                    }
                    if (accelerationMultiplier >= 3f)
                    {
                        UIManager.instance.Bloom(true);
                        PerfectSky.SetActive(true);
                        NormalSky.SetActive(false);

                        if (DebugManager.instance.IsDebug)
                        {
                            if (DebugManager.instance.FogColor == string.Empty)
                            {
                                RenderSettings.fogColor = PerfectFogColor;
                            }
                        }
                        else
                        {
                            RenderSettings.fogColor = PerfectFogColor;
                        }

                        if (InventoryManager.instance.IsCurrentSkinDefault())
                        {
                            var materials = MeshRenderer.materials.ToArray();
                            materials[0] = PerfectMaterial;
                            MeshRenderer.materials = materials;
                        }

                        lightSequence.Kill();
                        lightSequence = DOTween.Sequence();
                        lightSequence.Append(PlayerLight.DOIntensity(1f, 0.3f));
                    }

                    // GameManager is told of every perfect landing, including the first one that
                    // changes no visuals.
                    GameManager.instance.TriggerPerfect();

                    VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
                }
            }
            else
            {
                // A failed landing tips the hull as above, restores the normal look and resets
                // both this multiplier and GameManager's.
                if (maxFrontDistance < 0.75f && maxBackDistance > 0.75f)
                {
                    rigidbody.AddForceAtPosition(direction * 500f, BackCollider.position);
                }
                else if (maxFrontDistance > 0.75f && maxBackDistance < 0.75f)
                {
                    rigidbody.AddForceAtPosition(direction * 500f, FrontCollider.position);
                }
                else
                {
                    rigidbody.AddForceAtPosition(direction * 500f, BackCollider.position);
                    rigidbody.AddForceAtPosition(direction * 500f, FrontCollider.position);
                }

                PerfectSky.SetActive(false);
                NormalSky.SetActive(true);
                if (DebugManager.instance.IsDebug)
                {
                    if (DebugManager.instance.FogColor == string.Empty)
                    {
                        RenderSettings.fogColor = NormalFogColor;
                    }
                }
                else
                {
                    RenderSettings.fogColor = NormalFogColor;
                }
                UIManager.instance.UnBloom();

                if (InventoryManager.instance.IsCurrentSkinDefault())
                {
                    var materials = MeshRenderer.materials.ToArray();
                    materials[0] = NormalMaterial;
                    MeshRenderer.materials = materials;
                }

                accelerationMultiplier = 1f;

                lightSequence.Kill();
                lightSequence = DOTween.Sequence();
                lightSequence.Append(PlayerLight.DOIntensity(1f, 0.3f));

                GameManager.instance.ResetMultiplier();

                VibrationUtils.Vibrate(VibrationUtils.VibrationType.ExtraSmall);
            }
        }

        // firstLanded is set on the first two-collider contact and stays set until RVResetBoat
        // clears it; updates ignore input and stopping until then.
        if (collisionNumber == 2 && !firstLanded)
        {
            firstLanded = true;
        }

        // Two contacts mean the boat sits on the water: waves and spray start, and the trails
        // follow the multiplier just updated, so perfect trails show from 3.
        if (collisionNumber == 2)
        {
            if (Waves)
            {
                Waves.SetActive(true);
            }
            if (accelerationMultiplier > 2f)
            {
                if (PerfectTrail)
                {
                    PerfectTrail.SetActive(true);
                }
                if (PerfectTrail2)
                {
                    PerfectTrail2.SetActive(true);
                }
                if (Trail)
                {
                    Trail.SetActive(false);
                }
                if (Trail2)
                {
                    Trail2.SetActive(false);
                }
            }
            else
            {
                if (Trail)
                {
                    Trail.SetActive(true);
                }
                if (Trail2)
                {
                    Trail2.SetActive(true);
                }
                if (PerfectTrail)
                {
                    PerfectTrail.SetActive(false);
                }
                if (PerfectTrail2)
                {
                    PerfectTrail2.SetActive(false);
                }
            }
            if (WaterParticles)
            {
                WaterParticles.SetActive(true);
            }
            UIManager.instance.HideFlip();
        }
    }

    /// <summary>
    /// Freezes the boat: isDead stops both updates, the normal look is restored and physics and
    /// gravity are turned off; firstLanded and the contact count are left as they are.
    /// </summary>
    public void ResetBoat()
    {
        isDead = true;
        if (Trail)
        {
            Trail.SetActive(true);
        }
        if (Trail2)
        {
            Trail2.SetActive(true);
        }
        if (PerfectTrail)
        {
            PerfectTrail.SetActive(false);
        }
        if (PerfectTrail2)
        {
            PerfectTrail2.SetActive(false);
        }
        PerfectSky.SetActive(false);
        NormalSky.SetActive(true);
        if (DebugManager.instance.IsDebug)
        {
            if (DebugManager.instance.FogColor == string.Empty)
            {
                RenderSettings.fogColor = NormalFogColor;
            }
        }
        else
        {
            RenderSettings.fogColor = NormalFogColor;
        }
        UIManager.instance.UnBloom();

        if (InventoryManager.instance.IsCurrentSkinDefault())
        {
            var materials = MeshRenderer.materials.ToArray();
            materials[0] = NormalMaterial;
            MeshRenderer.materials = materials;
        }


        accelerationMultiplier = 1f;

        lightSequence.Kill();
        lightSequence = DOTween.Sequence();
        lightSequence.Append(PlayerLight.DOIntensity(1f, 0.3f));

        rigidbody.isKinematic = true;
        customGravity.gravityScale = 0f;
    }

    /// <summary>
    /// Revives after a continue: stops the sinking, lifts the boat 10 units, faces it at yaw -90,
    /// and restores the normal look, physics and gravity.
    /// </summary>
    public void RVResetBoat()
    {
        deathSequence.Kill();
        isDead = false;
        transform.position = transform.position + Vector3.up * 10f;
        transform.eulerAngles = new Vector3(0f, -90f, 0f);
        if (Trail)
        {
            Trail.SetActive(true);
        }
        if (Trail2)
        {
            Trail2.SetActive(true);
        }
        if (PerfectTrail)
        {
            PerfectTrail.SetActive(false);
        }
        if (PerfectTrail2)
        {
            PerfectTrail2.SetActive(false);
        }
        PerfectSky.SetActive(false);
        NormalSky.SetActive(true);
        if (DebugManager.instance.IsDebug)
        {
            if (DebugManager.instance.FogColor == string.Empty)
            {
                RenderSettings.fogColor = NormalFogColor;
            }
        }
        else
        {
            RenderSettings.fogColor = NormalFogColor;
        }
        UIManager.instance.UnBloom();

        if (InventoryManager.instance.IsCurrentSkinDefault())
        {
            var materials = MeshRenderer.materials.ToArray();
            materials[0] = NormalMaterial;
            MeshRenderer.materials = materials;
        }


        accelerationMultiplier = 1f;

        lightSequence.Kill();
        lightSequence = DOTween.Sequence();
        lightSequence.Append(PlayerLight.DOIntensity(1f, 0.3f));

        rigidbody.isKinematic = false;
        customGravity.gravityScale = 1f;

        // Zeroing contacts and firstLanded makes both updates wait for a fresh two-contact landing
        // before driving or judging a stop again.
        collisionNumber = 0;
        firstLanded = false;
    }

    /// <summary>
    /// Clamping at zero keeps extra exits from driving the count negative; when the last contact
    /// leaves, gravity rises from 1 to 9 so jumps fall faster.
    /// </summary>
    void OnCollisionExit(Collision other)
    {
        collisionNumber--;
        collisionNumber = Mathf.Max(collisionNumber, 0);
        if (collisionNumber == 0)
        {
            customGravity.gravityScale = 9f;
        }
        timeWithNoCollision = 0f;
        // Any contact leaving starts the flip count of a new jump.
        flipCount = 0;
        currentRotation = 0;
    }

    /// <summary>
    /// A Wave trigger is a crash only when the ray along the boat's up axis from DeathTrigger hits
    /// something and neither collider finds anything within 10 units along its down axis, meaning
    /// the hull is capsized.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Wave"))
        {
            var direction = Vector3.Normalize(transform.up);
            var waterDirection = Vector3.Normalize(transform.up * -1);
            if (Physics.Raycast(DeathTrigger.position, direction) && !Physics.Raycast(FrontCollider.position, waterDirection, 10f) && !Physics.Raycast(BackCollider.position, waterDirection, 10f))
            {
                if (isDead)
                {
                    return;
                }
                _playingEngineSound = false;
                EngineSource.DOFade(0f, .3f).OnComplete(() =>
                {
                    EngineSource.Pause();
                });
                isDead = true;
                // Motion is cleared and the body made kinematic so the sinking tween alone moves
                // it.
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
                rigidbody.isKinematic = true;
                var lastPosition = transform.position.y;
                deathSequence = DOTween.Sequence();
                // Sinks the wreck one unit over five seconds; RVResetBoat kills this sequence.
                deathSequence.Append(transform.DOMoveY(lastPosition - 1f, 5f));
                AchievementManager.instance.IncrementPersistentData(AchievementKeys.CrashCount, 1);

                if (DalmevanSauce.IsRewardedVideoAvailable() && !GameManager.instance.WatchedRv)
                {
                    GameManager.instance.PlayerCrashed();
                    UIManager.instance.ShowGameOver();
                }
                else
                {
                    GameManager.instance.Lose();
                }
            }
        }
        // Rainbow triggers fire only while the boat is alive.
        if (other.gameObject.CompareTag("Rainbow") && !isDead)
        {
            var rainbow = other.gameObject.GetComponent<Rainbow>();
            rainbow.TriggerRainbow();
        }
    }

    /// <summary>
    /// Raycasts every UI raycaster of the current EventSystem at the pointer; any hit means the
    /// press is over UI.
    /// </summary>
    private bool IsPointerOverUIObject(Vector3 mousePosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(mousePosition.x, mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
