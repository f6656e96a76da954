/*
 * Drives the game's Unity UI. Other scripts reach it through the static instance and push in
 * scores, fuel, coins, flips and level progress, which it writes into text and image fields and
 * animates with DOTween sequences. Start adjusts the layout for tall screens and picks the
 * incremental upgrade panel or the levels panel from the cohort string returned by DalmevanSauce.
 * Several later methods branch on the same cohort strings. The looping pulses on the fuel bar and
 * the skin label restart themselves from OnComplete, and each stops only when its stored sequence
 * is killed. For that reason, every method that starts an animation first kills the previous one
 * held in the same field. Update does nothing except run the replay button's countdown fill after
 * ShowGameOver.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Callers use UIManager.instance rather than a scene reference, so if several
    /// UIManagers exist, the one whose Awake runs last wins.
    /// </summary>
    public static UIManager instance;

    public GameObject Canvas;
    public GameObject Settings;
    public GameObject Game;
    public GameObject InGame;
    public GameObject GameOver;
    public GameObject Menu;
    public GameObject Skins;
    public GameObject DebugWindow;
    public GameObject CrossPromo;
    public GameObject IncrementalUI;

    public Text ScoreText;
    public Text ScoreShadowText;
    public Text ScoreProgress;
    public Text FlipText;
    public Text FlipShadowText;
    public Text FlipScoreText;
    public Text FlipScoreShadowText;
    public Text BestScoreText;
    public Text PerfectText;
    public Text PerfectPopText;
    public Text PerfectPopShadowText;
    public Text SpeedTutorial;
    public Text FlipTutorial;
    public Image ScoreProgression;
    public Image ScoreProgressionShadow;
    
    public RectTransform Progress;
    public Image iphoneXbckg;
    public Text OutOfFuelText;
    
    public Color NormalProgColor;
    public Color NormalProgShadowColor;
    public Color LowProgColor;
    public Color LowProgShadowColor;

    /// <summary>
    /// Held so UpdatePerfect can kill a pop that is still running before it starts the next one.
    /// </summary>
    private Sequence perfectSequence;
    private Sequence perfectShadowSequence;

    public PostProcessingProfile bloomProfile;
    Tween bloomTween;
    /// <summary>
    /// Bloom intensities used by Bloom and UnBloom. Bloom jumps to maxBloom and then eases down to
    /// middleBloom or half of it. UnBloom sets minBloom directly.
    /// </summary>
    public float minBloom = 0.01f;
    public float middleBloom = 2f;
    public float maxBloom = 10f;

    public Text FuelText;
    public Light LevelLight;

    public Text CoinText;
    public Transform FlipCoinSpawn;
    public Transform FlipCoinTarget;
    public GameObject UICoinPrefab;

    /// <summary>
    /// Looping pulse on the low-fuel bar. barBumping records whether it is running, so UpdateFuel
    /// starts it once and stops it once.
    /// </summary>
    Sequence barBumpSequence;
    bool barBumping;

    public Button FuelButton;
    public Text FuelDescriptionText;
    public Text FuelPrice;
    public Image FuelButtonImage;
    public Image FuelButtonShadowImage;

    public Button FlipButton;
    public Text FlipDescriptionText;
    public Text FlipPrice;
    public Image FlipButtonImage;
    public Image FlipButtonShadowImage;

    public Button SpeedButton;
    public Text SpeedDescriptionText;
    public Text SpeedPrice;
    public Image SpeedButtonImage;
    public Image SpeedButtonShadowImage;

    public Button IdleButton;
    public Text IdleDescriptionText;
    public Text IdlePrice;
    public Image IdleButtonImage;
    public Image IdleButtonShadowImage;
    public Color InactiveButtonColor;
    public Color InactiveButtonShadowColor;

    public GameObject RewardPanel;
    public RectTransform RewardPopUp;
    public Button CollectButton;
    public Button CollectRVButton;
    public Image CollectRVButtonImage;
    public Image CollectRVButtonShadowImage;
    public Text RewardText;
    public Color CollectRvAvailableColor;
    public Color CollectShadowRvAvailableColor;
    public Color CollectRvUnAvailableColor;
    public Color CollectShadowRvUnAvailableColor;
    
    public Toggle CanPerfectToggle;
    public Toggle AlwaysPerfectToggle;
    public Toggle UIEnabledToggle;
    public Toggle RiverOnlyToggle;
    public Toggle FogEnabledToggle;
    public InputField CameraFoVField;
    public InputField CameraRotationX;
    public InputField CameraRotationY;
    public InputField CameraRotationZ;
    public Image SettingsIcon;
    public Image SettingsIconBckg;
    public GameObject NoadsButton;
    public List<Image> SettingsBckgs;
    public List<Image> SettingsIcons;
    public GameObject GDPRButton;
    /// <summary>
    /// Fade and move tweens from the last TriggerSettings call. They are killed before new ones are
    /// built, so toggling again mid-animation starts from the current alpha and position.
    /// </summary>
    public List<Sequence> settingsSequences = new List<Sequence>();
    /// <summary>
    /// True while the settings buttons are visible. Flipped at the end of every TriggerSettings
    /// call.
    /// </summary>
    bool settingShown;

    public Image ReplayButtonFill;
    public GameObject ReplayButton;
    /// <summary>
    /// While true, Update drains fillTime from 1 toward 0 and copies it into ReplayButtonFill.
    /// </summary>
    bool gameOver;
    float fillTime = 1f;
    public GameObject CoinIcon;

    [Header("Skins")] 
    public GameObject SkinScrollList;
    public GameObject Player;
    public Vector3 ShowSkinTarget;
    public Vector3 HideSkinTarget;
    public Button SkinButton;
    public Button SelectSkinButton;
    public GameObject NewSkinNotif;
    public RectTransform UnlockPopUp;
    public Image UnlockIcon;
    /// <summary>
    /// Guard for ShowUnlockPopUp. Calls made while the pop-up is on screen are dropped, not queued.
    /// </summary>
    bool unlocking;
    public Text SkinButtonText;
    Sequence skinButtonTextSequence;

    [Header("Levels")]
    public GameObject LevelsUI;
    public Color LevelNormalProgColor;
    public Color LevelNormalProgShadowColor;
    public GameObject LevelScoreProgressionContainer;
    public Image LevelScoreProgression;
    public Image LevelScoreProgressionShadow;
    public Image LevelProgressBar;
    public Image LevelProgressBarShadow;
    public Text CurrentLevelText;
    public Text NextLevelText;
    Sequence LevelFillSeq;
    Sequence LevelShadowFillSeq;
    public Text LevelCompleteText;
    public GameObject LeftConfetti;
    public GameObject RightConfetti;

    void Awake()
    {
        // Assigned in Awake so the static reference exists before any Start method asks for it.
        instance = this;
    }

    void Start()
    {
        // ShowGDPRButton is passed as the callback, so the GDPR button's visibility follows
        // whatever value DalmevanSauce hands back.
        DalmevanSauce.RequestGdprApplicability(ShowGDPRButton);
        // Starts from minimum bloom and a light intensity of 1, whatever the profile asset held
        // before.
        UnBloom();

        // Width-to-height below 0.5 means a very tall screen: for example, 1125 x 2436 gives about
        // 0.46. The progress bar is widened by 78 units on each side, the tall-screen background
        // is shown, cross-promo is shrunk and shifted, and the menu is raised by 100 instead of
        // 200.
        if(GameManager.instance.GameCamera.aspect < 0.5f)
        {
            Progress.offsetMin = new Vector2(-78, Progress.offsetMin.y);
            Progress.offsetMax = new Vector2(78, Progress.offsetMax.y);
            iphoneXbckg.gameObject.SetActive(true);
            CrossPromo.transform.localScale = new Vector3(.8f, .8f, .8f);
            CrossPromo.transform.localPosition += Vector3.right * 100;
            Menu.transform.localPosition += Vector3.up * 100;
        }
        else
        {
            Menu.transform.localPosition += Vector3.up * 200;
        }

        UpdateMenu();

        if(DebugManager.instance.IsDebug)
        {
            DebugWindow.SetActive(true);
        }
        else
        {
            DebugWindow.SetActive(false);
        }
        
        if(DalmevanSauce.IsPremium())
            NoadsButton.SetActive(false);

        DalmevanSauce.ShowCrossPromo(null, null);

        // Both LEVELS cohorts show the levels UI in place of the upgrade panel. Every other cohort
        // string gets the incremental UI.
        if (DalmevanSauce.GetPlayerCohort() == "LEVELS" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
        {
            IncrementalUI.SetActive(false);
            LevelsUI.SetActive(true);
        }
        else
        {
            IncrementalUI.SetActive(true);
            LevelsUI.SetActive(false);
        }

        // The fake-incremental cohorts additionally hide the menu, progress bar, coin icon and
        // level fuel container, so only the bare game remains.
        if (DalmevanSauce.GetPlayerCohort() == "FAKE_INCREMENTAL" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
        {
            HideIncrementalUI();
        }

        SetNewSkinNotification(InventoryManager.instance.HasNew);

        // Kept hidden on the menu. HideTutorial shows it once play starts, and only for the LEVELS
        // cohort.
        LevelScoreProgressionContainer.SetActive(false);
    }

    void ShowGDPRButton(bool show)
    {
        GDPRButton.SetActive(show);
    }

    void Update()
    {
        if(gameOver)
        {
            // Dividing deltaTime by 5 makes the fill drop from 1 to 0 over about five seconds.
            fillTime -= Time.deltaTime / 5;
            ReplayButtonFill.fillAmount = fillTime;
        }
    }

    /// <summary>
    /// Rewrites all four upgrade buttons from IncrementalManager. Each button shows its description
    /// and price, and is enabled and coloured normally only when the matching CanIncrement call
    /// returns true. Otherwise it is disabled and greyed with the inactive colours.
    /// </summary>
    public void UpdateMenu()
    {
        // Each fuel level adds ten percent to a base of 100. Level 1 shows "100%", and level 5
        // shows "140%\n(LvL 5)".
        FuelDescriptionText.text = ((IncrementalManager.instance.GetLevelFuel() - 1) * 10 + 100) + "%\n(LvL " + IncrementalManager.instance.GetLevelFuel() + ")";
        FuelPrice.text = IncrementalManager.instance.GetCostFuel().ToShortString();
        if (IncrementalManager.instance.CanIncrementFuel())
        {
            FuelButton.interactable = true;
            FuelButtonImage.color = NormalProgColor;
            FuelButtonShadowImage.color = NormalProgShadowColor;
        }
        else
        {
            FuelButton.interactable = false;
            FuelButtonImage.color = InactiveButtonColor;
            FuelButtonShadowImage.color = InactiveButtonShadowColor;
        }

        // Shows the flip cost times a factor that starts at 0.2 and drops by 0.19 over the first
        // 100 speed levels, never going below 0.01. Speed level 1 gives 0.2. Level 51 gives 0.2 −
        // 0.095 = 0.105, so a cost of 1000 shows 105. Level 101 and above gives 0.01.
        FlipDescriptionText.text = (IncrementalManager.instance.GetCostFlip() * (0.2f-Mathf.Min(0.19f, 0.19f* Mathf.Min(1, (IncrementalManager.instance.GetLevelSpeed() - 1)/100f)))).ToShortString() + "\n(LvL " + IncrementalManager.instance.GetLevelFlip() + ")";
        FlipPrice.text = IncrementalManager.instance.GetCostFlip().ToShortString();
        if (IncrementalManager.instance.CanIncrementFlip())
        {
            FlipButton.interactable = true;
            FlipButtonImage.color = NormalProgColor;
            FlipButtonShadowImage.color = NormalProgShadowColor;
        }
        else
        {
            FlipButton.interactable = false;
            FlipButtonImage.color = InactiveButtonColor;
            FlipButtonShadowImage.color = InactiveButtonShadowColor;
        }

        // Same percentage rule as fuel, driven by the speed level.
        SpeedDescriptionText.text = ((IncrementalManager.instance.GetLevelSpeed() - 1) * 10 + 100) + "%\n(LvL " + IncrementalManager.instance.GetLevelSpeed() + ")";
        SpeedPrice.text = IncrementalManager.instance.GetCostSpeed().ToShortString();
        if (IncrementalManager.instance.CanIncrementSpeed())
        {
            SpeedButton.interactable = true;
            SpeedButtonImage.color = NormalProgColor;
            SpeedButtonShadowImage.color = NormalProgShadowColor;
        }
        else
        {
            SpeedButton.interactable = false;
            SpeedButtonImage.color = InactiveButtonColor;
            SpeedButtonShadowImage.color = InactiveButtonShadowColor;
        }

        IdleDescriptionText.text = IncrementalManager.instance.GetCostIdle().ToShortString() + " / h\n(LvL " + IncrementalManager.instance.GetLevelIdle() + ")";
        IdlePrice.text = IncrementalManager.instance.GetCostIdle().ToShortString();
        if (IncrementalManager.instance.CanIncrementIdle())
        {
            IdleButton.interactable = true;
            IdleButtonImage.color = NormalProgColor;
            IdleButtonShadowImage.color = NormalProgShadowColor;
        }
        else
        {
            IdleButton.interactable = false;
            IdleButtonImage.color = InactiveButtonColor;
            IdleButtonShadowImage.color = InactiveButtonShadowColor;
        }
    }

    /// <summary>
    /// Resets fillTime to 1 and starts the countdown that Update applies to the replay button fill.
    /// </summary>
    public void ShowGameOver()
    {
        Debug.Log("ShowGameOver");
        GameOver.SetActive(true);
        fillTime = 1;
        gameOver = true;
    }

    /// <summary>
    /// Stops the countdown and resets fillTime so the next game over starts from a full fill.
    /// </summary>
    public void HideGameOver()
    {
        GameOver.SetActive(false);
        fillTime = 1;
        gameOver = false;
    }

    public void UpdateCoins(double coins)
    {
        CoinText.text = coins.ToShortString();
    }

    /// <summary>
    /// The same fuel/maxFuel ratio fills the main bar, its shadow and the level bar. For example,
    /// 30 of 120 gives 0.25. At zero fuel or less, the level bar is hidden and the out-of-fuel text
    /// appears.
    /// </summary>
    public void UpdateFuel(float fuel, float maxFuel)
    {
        FuelText.text = fuel.ToString("F0");
        float progress = fuel / maxFuel;
        ScoreProgression.fillAmount = progress;
        ScoreProgressionShadow.fillAmount = progress;
        LevelScoreProgression.fillAmount = progress;

        if (fuel <= 0)
        {
            OutOfFuelText.gameObject.SetActive(true);
            LevelScoreProgression.gameObject.SetActive(false);
        }
        else
        {
            OutOfFuelText.gameObject.SetActive(false);
            LevelScoreProgression.gameObject.SetActive(true);
        }

        // At 25% fuel or less, the bars turn to the low colours and start pulsing. Above 25%, any
        // running pulse is stopped and the bars are set back to their size.
        if (progress > 0.25f)
        {
            ScoreProgression.color = NormalProgColor;
            ScoreProgressionShadow.color = NormalProgShadowColor;
            LevelScoreProgression.color = LevelNormalProgColor;
            LevelScoreProgressionShadow.color = LevelNormalProgShadowColor;

            if (barBumping)
            {
                // Killing the sequence does not run its OnComplete, so the StartBumpBar loop ends
                // here. The scales are then reset because the kill may leave a bar part-way
                // through its stretch.
                barBumpSequence.Kill();
                ScoreProgression.transform.localScale = Vector3.one;
                LevelScoreProgression.transform.localScale = Vector3.one;
                barBumping = false;
            }
        }
        else
        {
            ScoreProgression.color = LowProgColor;
            ScoreProgressionShadow.color = LowProgShadowColor;
            LevelScoreProgression.color = LowProgColor;
            LevelScoreProgressionShadow.color = LowProgShadowColor;

            // The barBumping check stops each fuel update from restarting the pulse from scratch.
            if (!barBumping)
                StartBumpBar();
        }
    }

    /// <summary>
    /// Stretches the bar to double size on one axis and eases it back to 1 over 0.5 s. OnComplete
    /// calls this method again, so the pulse repeats until UpdateFuel kills it. The LEVELS cohorts
    /// pulse the level bar horizontally, and the rest pulse the score bar vertically.
    /// </summary>
    public void StartBumpBar()
    {
        barBumping = true;
        barBumpSequence.Kill();
        barBumpSequence = DOTween.Sequence();
        if (DalmevanSauce.GetPlayerCohort() == "LEVELS" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
        {
            LevelScoreProgression.transform.localScale = new Vector3(2, 1, 1);
            barBumpSequence.Append(LevelScoreProgression.transform.DOScaleX(1, .5f))
                .OnComplete(StartBumpBar);
        }
        else
        {
            ScoreProgression.transform.localScale = new Vector3(1, 2, 1);
            barBumpSequence.Append(ScoreProgression.transform.DOScaleY(1, .5f))
                .OnComplete(StartBumpBar);
        }
    }

    public void UpdateBestScore(int bestScore)
    {
        BestScoreText.text = "BEST " + bestScore.ToString();
    }

    public void UpdateScore(int score)
    {
        ScoreText.text = score.ToString();
        ScoreShadowText.text = score.ToString();

        ScoreProgress.text = score.ToString();
    }

    public void UpdateFlipCount(int flipCount)
    {
        FlipText.gameObject.SetActive(true);
        FlipShadowText.gameObject.SetActive(true);
        
        // Zero and one take the singular: 1 gives "1 FLIP", and 2 gives "2 FLIPS".
        if(flipCount < 2)
        {
            FlipText.text = flipCount + " FLIP";
            FlipShadowText.text = flipCount + " FLIP";
        }
        else
        {
            FlipText.text = flipCount + " FLIPS";
            FlipShadowText.text = flipCount + " FLIPS";
        }
    }

    public void UpdateFlipScore(double flipScore)
    {
        FlipScoreText.gameObject.SetActive(true);
        FlipScoreShadowText.gameObject.SetActive(true);

        // The fake-incremental cohorts have no coin UI, so the " COINS" suffix is left off.
        if (DalmevanSauce.GetPlayerCohort() == "FAKE_INCREMENTAL" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
        {
            FlipScoreText.text = "+" + flipScore.ToShortString();
            FlipScoreShadowText.text = "+" + flipScore.ToShortString();
        }
        else
        {
            FlipScoreText.text = "+" + flipScore.ToShortString() + " COINS";
            FlipScoreShadowText.text = "+" + flipScore.ToShortString() + " COINS";
        }
    }

    public void HideFlip()
    {
        FlipText.gameObject.SetActive(false);
        FlipShadowText.gameObject.SetActive(false);

        FlipScoreText.gameObject.SetActive(false);
        FlipScoreShadowText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the menu-screen UI when play begins.
    /// </summary>
    public void HideTutorial()
    {
        SkinButton.gameObject.SetActive(false);
        SpeedTutorial.gameObject.SetActive(false);
        FlipTutorial.gameObject.SetActive(false);
        Menu.SetActive(false);
        Settings.SetActive(false);
        DalmevanSauce.HideCrossPromo();

        // Only the plain LEVELS cohort gets the fuel container. LEVELS_FAKE_INCREMENTAL keeps it
        // hidden, as set by HideIncrementalUI.
        if (DalmevanSauce.GetPlayerCohort() == "LEVELS")
            LevelScoreProgressionContainer.SetActive(true);
    }

    public void UpdatePerfect(float refill)
    {
        // As with flip score, the unit word " FUEL" is dropped for the fake-incremental cohorts.
        if(DalmevanSauce.GetPlayerCohort() == "FAKE_INCREMENTAL" || DalmevanSauce.GetPlayerCohort() == "LEVELS_FAKE_INCREMENTAL")
        {
            PerfectPopText.text = "PERFECT\n+" + refill;
            PerfectPopShadowText.text = "PERFECT\n+" + refill;
        }
        else
        {
            PerfectPopText.text = "PERFECT\n+" + refill + " FUEL";
            PerfectPopShadowText.text = "PERFECT\n+" + refill + " FUEL";
        }

        // Kills the previous pop and resets the scale to zero, so a quick second perfect restarts
        // the animation instead of mixing with the old one.
        perfectSequence.Kill();
        perfectShadowSequence.Kill();

        PerfectPopText.transform.localScale = Vector3.zero;
        PerfectPopShadowText.transform.localScale = Vector3.zero;

        perfectSequence = DOTween.Sequence();
        perfectShadowSequence = DOTween.Sequence();
        // Grows with an overshoot in 0.3 s, holds for 0.2 s, then shrinks with an anticipation in
        // 0.3 s, about 0.8 s in total. The shadow text runs an identical sequence beside it.
        perfectSequence.Append(PerfectPopText.transform.DOScale(1, .3f).SetEase(Ease.OutBack))
            .AppendInterval(0.2f)
            .Append(PerfectPopText.transform.DOScale(0, .3f).SetEase(Ease.InBack));
        perfectShadowSequence.Append(PerfectPopShadowText.transform.DOScale(1, .3f).SetEase(Ease.OutBack))
            .AppendInterval(0.2f)
            .Append(PerfectPopShadowText.transform.DOScale(0, .3f).SetEase(Ease.InBack));
    }

    /// <summary>
    /// Snaps the profile's bloom to maxBloom, then eases it over 0.5 s to middleBloom when fever is
    /// true, or to half of that otherwise. With the defaults, that is 10 down to 2 or 1. Settings
    /// are built from defaultSettings, so any other bloom values in the profile are overwritten.
    /// </summary>
    public void Bloom(bool fever)
    {
        LevelLight.intensity = 1;
        BloomModel.BloomSettings bloomSettings = BloomModel.BloomSettings.defaultSettings;
        BloomModel bloomModel = bloomProfile.bloom;
        BloomModel.Settings settings = BloomModel.Settings.defaultSettings;
        bloomSettings.intensity = maxBloom;
        settings.bloom = bloomSettings;
        bloomModel.settings = settings;

        if (bloomTween != null)
            bloomTween.Kill();

        if (fever)
        {
            // BloomSettings and Settings are copied into the model on every step. The tween's
            // getter reads the captured local bloomSettings, so each step starts from the last
            // written intensity.
            bloomTween = DOTween.To(() => bloomSettings.intensity, x =>
            {
                bloomSettings.intensity = x;
                settings.bloom = bloomSettings;
                bloomModel.settings = settings;
            }, middleBloom, 0.5f);
        }
        else
        {
            bloomTween = DOTween.To(() => bloomSettings.intensity, x =>
            {
                bloomSettings.intensity = x;
                settings.bloom = bloomSettings;
                bloomModel.settings = settings;
            }, middleBloom / 2f, 0.5f);
        }
    }

    /// <summary>
    /// The running tween is killed before writing minBloom. Otherwise its next step would overwrite
    /// the minimum with a value still on its way down.
    /// </summary>
    public void UnBloom()
    {
        LevelLight.intensity = 1;
        if (bloomTween != null)
            bloomTween.Kill();

        BloomModel.BloomSettings bloomSettings = BloomModel.BloomSettings.defaultSettings;
        BloomModel bloomModel = bloomProfile.bloom;
        BloomModel.Settings settings = BloomModel.Settings.defaultSettings;
        bloomSettings.intensity = minBloom;
        settings.bloom = bloomSettings;
        bloomModel.settings = settings;
    }

    /// <summary>
    /// Spawns ten coins per flip, capped at 100: 3 flips give 30 coins, and 12 flips give 100. Each
    /// coin is placed at random within half the spawn rect's size around its centre, flies to the
    /// target in 0.3 to 0.6 s, and is destroyed on arrival.
    /// </summary>
    public void PopFlipCoins(int flipCount)
    {
        for (int i = 0; i < Mathf.Min(flipCount * 10, 100); i++)
        {
            GameObject newCoin = Instantiate(UICoinPrefab);
            newCoin.transform.SetParent(FlipCoinSpawn);
            newCoin.transform.localScale = Vector3.one;
            float x = FlipCoinSpawn.GetComponent<RectTransform>().sizeDelta.x / 2;
            float y = FlipCoinSpawn.GetComponent<RectTransform>().sizeDelta.y / 2;
            newCoin.transform.localPosition = new Vector2(Random.Range(x, -x), Random.Range(y, -y));

            newCoin.transform.DOMove(FlipCoinTarget.position, Random.Range(0.3f, 0.6f)).OnComplete(() => { Destroy(newCoin); });
        }
    }

    /// <summary>
    /// The pop-up starts 1500 units above centre and slides to 0 in 0.3 s. Collect stays disabled
    /// until it lands, and only then does polling for a rewarded video begin.
    /// </summary>
    public void ShowPassiveReward(float reward)
    {
        RewardText.text = reward.ToShortString();
        CollectButton.interactable = false;
        RewardPanel.SetActive(true);
        RewardPopUp.localPosition = new Vector3(0, 1500, 0);
        RewardPopUp.DOLocalMoveY(0, .3f).SetEase(Ease.OutBack).OnComplete(() => { CollectButton.interactable = true;
        StartCoroutine(CheckRVCollect());
        });
    }

    /// <summary>
    /// Checks for a rewarded video 20 times, 0.5 s apart, which is about ten seconds. The RV
    /// collect button is enabled and coloured according to each check. After the last check, the
    /// button keeps its final state.
    /// </summary>
    public IEnumerator CheckRVCollect()
    {
        for(int i = 0; i < 20; i++)
        {
            if(DalmevanSauce.IsRewardedVideoAvailable())
            {
                CollectRVButton.interactable = true;
                CollectRVButtonImage.color = CollectRvAvailableColor;
                CollectRVButtonShadowImage.color = CollectShadowRvAvailableColor;
            }
            else
            {
                CollectRVButton.interactable = false;


                CollectRVButtonImage.color = CollectRvUnAvailableColor;
                CollectRVButtonShadowImage.color = CollectShadowRvUnAvailableColor;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void HidePassiveReward()
    {
        CollectButton.interactable = false;
        // The panel is deactivated only after the slide-out finishes, and UpdateMenu then
        // refreshes the upgrade buttons.
        RewardPopUp.DOLocalMoveY(1500, .3f).SetEase(Ease.InBack).OnComplete(() => { RewardPanel.SetActive(false); UpdateMenu(); });
    }

    public void TriggerSettings()
    {
        // Hides the settings buttons: the icon rotates to −90°, the backgrounds and icons fade to
        // transparent, and the no-ads button moves to local y 690. The other branch reverses this,
        // moving the no-ads button to y 470.
        if(settingShown)
        {
            SettingsIcon.transform.DORotate(new Vector3(0, 0, -90), .25f, RotateMode.Fast);
            foreach(Sequence seq in settingsSequences)
            {
                seq.Kill();
            }
            settingsSequences.Clear();

            foreach(Image img in SettingsBckgs)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(img.DOFade(0, .25f));
                settingsSequences.Add(seq);
            }

            foreach(Image img in SettingsIcons)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(img.DOFade(0, .25f));
                settingsSequences.Add(seq);
            }

            Sequence seq2 = DOTween.Sequence();
            seq2.Append(NoadsButton.transform.DOLocalMoveY(690, .25f));
            settingsSequences.Add(seq2);
        }
        else
        {
            SettingsIcon.transform.DORotate(new Vector3(0, 0, 0), .25f, RotateMode.Fast);
            foreach(Sequence seq in settingsSequences)
            {
                seq.Kill();
            }
            settingsSequences.Clear();

            foreach(Image img in SettingsBckgs)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(img.DOFade(0.19607843137f, .25f));
                settingsSequences.Add(seq);
            }

            foreach(Image img in SettingsIcons)
            {
                Sequence seq = DOTween.Sequence();
                seq.Append(img.DOFade(1f, .25f));
                settingsSequences.Add(seq);
            }

            Sequence seq2 = DOTween.Sequence();
            seq2.Append(NoadsButton.transform.DOLocalMoveY(470, .25f));
            settingsSequences.Add(seq2);
        }

        settingShown = !settingShown;
    }

    public void ShowPrivacyPolicy()
    {
        DalmevanSauce.ShowGDPRSettings(null);
    }

    /// <summary>
    /// Swaps the menu for the skin screen. The Player object is deactivated and its Player
    /// component disabled, the skin list is refreshed and scaled to 0.6 at once, and the new-skin
    /// flag is cleared both on screen and in InventoryManager.
    /// </summary>
    public void ShowSkinUI()
    {
        DalmevanSauce.HideCrossPromo();
        BoatSkinList.instance.Refresh();
        Menu.SetActive(false);
        Settings.SetActive(false);
        SkinButton.gameObject.SetActive(false);
        InGame.SetActive(false);
        Player.SetActive(false);
        // A zero duration makes this scale change immediate. HideSkinUI uses the same call with 0
        // to hide the list.
        BoatSkinList.instance.transform.DOScale(0.6f, 0f);
        Player.GetComponent<Player>().enabled = false;
        Skins.SetActive(true);

        NewSkinNotif.SetActive(false);
        InventoryManager.instance.SetHasNew(false);
    }

    /// <summary>
    /// Reverses ShowSkinUI. The chosen skin is applied through UseSkin before the Player component
    /// and object are turned back on.
    /// </summary>
    public void HideSkinUI()
    {
        DalmevanSauce.ShowCrossPromo(null, null);
        Player.GetComponent<UseSkin>().RefreshSkin();
        Skins.SetActive(false);
        BoatSkinList.instance.transform.DOScale(0f, 0f);
        Player.GetComponent<Player>().enabled = true;
        Player.SetActive(true);
        SkinButton.gameObject.SetActive(true);
        Menu.SetActive(true);
        Settings.SetActive(true);
        InGame.SetActive(true);
    }

    /// <summary>
    /// Selection is stored before the UI closes, so HideSkinUI's RefreshSkin applies the newly
    /// selected skin.
    /// </summary>
    public void OnSelectSkinPressed()
    {
        BoatSkinList.instance.SelectCurrentSkin();
        HideSkinUI();
    }

    public void EnableSelectSkin(bool enable)
    {
        SelectSkinButton.interactable = enable;
        SelectSkinButton.GetComponent<CustomButton>().enabled = enable;
    }

    public void ShowUnlockPopUp(Sprite icon)
    {
        if (unlocking)
            return;

        unlocking = true;
        UnlockIcon.sprite = icon;
        Sequence seq = DOTween.Sequence();
        // Slides to anchored y 0 in 0.2 s, stays for 1 s, then returns to y 200. The unlocking
        // guard is only cleared when this sequence completes.
        seq.Append(UnlockPopUp.DOAnchorPosY(0, .2f))
           .AppendInterval(1)
           .Append(UnlockPopUp.DOAnchorPosY(200, .2f))
           .OnComplete(() => unlocking = false);
    }

    public void SetNewSkinNotification(bool set)
    {
        NewSkinNotif.SetActive(set);

        // While new skins exist, the label pulses in a loop. Clearing the notification resets the
        // label scale and stops that loop.
        if (set)
        {
            SkinBump();
        }
        else
        {
            SkinButtonText.transform.localScale = Vector3.one;
            skinButtonTextSequence.Kill();
        }
    }

    /// <summary>
    /// Scales the skin button label to 1.2 and back to 1, 0.3 s each. OnComplete calls this method
    /// again, so it loops until SetNewSkinNotification(false) kills it.
    /// </summary>
    void SkinBump()
    {
        skinButtonTextSequence.Kill();
        skinButtonTextSequence = DOTween.Sequence().Append(SkinButtonText.transform.DOScale(1.2f, .3f))
            .Append(SkinButtonText.transform.DOScale(1f, .3f))
            .OnComplete(SkinBump);
    }

    /// <summary>
    /// Each call kills the previous fill tween, so rapid updates retarget from the current fill
    /// instead of stacking. The bar reaches the new value in 0.1 s.
    /// </summary>
    public void UpdateLevelBar(float progress)
    {
        this.LevelFillSeq.Kill();
        this.LevelShadowFillSeq.Kill();

        this.LevelFillSeq = DOTween.Sequence().Append(LevelProgressBar.DOFillAmount(progress, 0.1f));
        this.LevelShadowFillSeq = DOTween.Sequence().Append(this.LevelProgressBarShadow.DOFillAmount(progress, 0.1f));
    }

    public void UpdateLevelDisplay(int currentLevel)
    {
        // currentLevel is zero-based for display: 0 shows "1" and "2".
        this.CurrentLevelText.text = (currentLevel + 1).ToString();
        this.NextLevelText.text = (currentLevel + 2).ToString();
    }

    public void PopLevelComplete()
    {
        DOTween.Sequence().Append(this.LevelCompleteText.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack))
            .AppendInterval(0.2f)
            .Append(this.LevelCompleteText.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));

        this.LeftConfetti.SetActive(true);
        this.RightConfetti.SetActive(true);
        // Turns the confetti off after three seconds. The method is named as a string, so renaming
        // ResetConfetti silently breaks this call.
        Invoke("ResetConfetti", 3);
    }

    void ResetConfetti()
    {
        this.LeftConfetti.SetActive(false);
        this.RightConfetti.SetActive(false);
    }

    public void HideIncrementalUI()
    {
        Menu.SetActive(false);
        Progress.gameObject.SetActive(false);
        CoinIcon.SetActive(false);
        LevelScoreProgressionContainer.SetActive(false);
    }

    /// <summary>
    /// Closing the debug window also hides the whole canvas when DebugManager has UI disabled, then
    /// asks LevelManager for two new waves.
    /// </summary>
    public void CloseDebug()
    {
        DebugWindow.SetActive(false);
        if(!DebugManager.instance.UIEnabled)
            Canvas.SetActive(false);
        
        for(int i = 0; i < 2; i++)
            LevelManager.instance.GenerateNewWave();
    }

    /// <summary>
    /// These setters copy debug values into the debug controls. Setting isOn on a Unity Toggle
    /// raises its onValueChanged when the value changes.
    /// </summary>
    public void SetCanPerfectToggle(bool canPerfect)
    {
        CanPerfectToggle.isOn = canPerfect;
    }

    public void SetAlwaysPerfectToggle(bool alwaysPerfect)
    {
        AlwaysPerfectToggle.isOn = alwaysPerfect;
    }

    public void SetRiverOnlyToggle(bool riverOnly)
    {
        RiverOnlyToggle.isOn = riverOnly;
    }

    public void SetUIEnabledToggle(bool uiEnabled)
    {
        UIEnabledToggle.isOn = uiEnabled;
    }

    public void SetFogEnabledToggle(bool fogEnabled)
    {
        FogEnabledToggle.isOn = fogEnabled;
    }

    /// <summary>
    /// Fills the FoV input with the current camera value, using the default float formatting.
    /// </summary>
    public void SetCameraFovText(float cameraFoV)
    {
        CameraFoVField.text = cameraFoV.ToString();
    }

    /// <summary>
    /// Writes the camera's x, y and z rotation into the three input fields, each formatted as a
    /// plain float string.
    /// </summary>
    public void SetCameraRotation(float x, float y, float z)
    {
        CameraRotationX.text = x.ToString();
        CameraRotationY.text = y.ToString();
        CameraRotationZ.text = z.ToString();
    }
}
