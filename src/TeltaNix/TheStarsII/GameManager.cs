/*
 * Runs a flying round: waypoints report how well the ship passed through them, and each pass
 * becomes a floating label, combo sounds, score and shield energy. Energy lives in 0–1; reaching 1
 * raises the ship's shield, which drains each fixed step and absorbs asteroid hits until energy
 * runs out. An unshielded asteroid hit ends the round as a loss, reaching the terminal ends it as
 * a win, and either one advances the shared gradient color. While enabled it listens to
 * GameUIController's init event, which sizes the route and tints the backdrop, and its start
 * event, which clears the combo.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;
using TeltaNix.UI;
using TeltaNix.Camera;
using TeltaNix.GameSave;
using TeltaNix.Tips;
using TeltaNix.Localization;

namespace TeltaNix.TheStarsII
{
    public class GameManager : Singleton<GameManager>
    {
        public MeshRenderer renderer;
        public Route route;
        public Slider routeSlider;
        public Spaceship player;
        public ParticleSystem turboSpeed;
        public Slider energySlider;
        public Text comboTextWinning;
        public Text comboTextLosing;
        public AudioClip engineStartClip;
        public AudioClip greatClip;
        public AudioClip perfectClip;
        public AudioClip[] comboClips;
        public float energyDampTime = 0.2f;
        AudioSource audioSource;
        /// <summary>
        /// Shield energy, kept in 0–1 by UpdateEnergy; the energy slider eases toward it.
        /// </summary>
        float energy;
        float energyVelocity;
        bool shieldActivated;
        /// <summary>
        /// Current run of passes rated 0.7 or more; it only counts as a combo at 2 or above.
        /// </summary>
        int combo;
        /// <summary>
        /// Number of passes made while combo was above 1, shown on the win or loss screen.
        /// </summary>
        int comboTotal;

        const string INTRO_SHIELD = "INTRO_SHIELD";

        private void Start()
        {
            audioSource = GetComponent<AudioSource>();
            ResetShield();
        }

        private void OnEnable()
        {
            GameUIController.GameStart += OnGameStart;
            GameUIController.GameInit += OnGameInit;
        }

        private void OnDisable()
        {
            GameUIController.GameStart -= OnGameStart;
            GameUIController.GameInit -= OnGameInit;
        }

        private void FixedUpdate()
        {
            // Skips everything while the game UI is missing or paused, so the shield does not
            // drain while the shield tip is open.
            if (!GameUIController.IsInstanceExists || GameUIController.instance.paused)
            {
                return;
            }

            if(routeSlider != null && route != null)
            {
                // Progress fraction; currentIndex 10 of count 40 gives 0.25.
                routeSlider.value = (float)route.currentIndex / route.count;
            }

            var emission = turboSpeed.emission;
            // Emission grows by 2 per second of elapsed time and caps at 100 after 50 seconds.
            emission.rateOverTime = Mathf.Clamp((int)(GameUIController.instance.timeElapsed * 2f), 0, 100);

            if (shieldActivated)
            {
                // consumeRate is the share of the 0–1 energy range drained per second.
                energy -= player.consumeRate * Time.fixedDeltaTime;

                if (energy <= 0)
                {
                    ResetShield();

                    if(player != null)
                    {
                        player.ShieldDown();
                    }
                }
            }

            // The slider eases toward energy over roughly energyDampTime seconds instead of
            // jumping.
            energySlider.value = Mathf.SmoothDamp(energySlider.value, energy, ref energyVelocity, energyDampTime);
        }

        public void ReachWaypoint(Transform target, float rate)
        {
            // Grades: rate 0.8 or more is PERFECT and 0.7–0.8 is GREAT, both extending the combo.
            // 0.5–0.7 is GOOD and leaves the combo unchanged. Below 0.5 the combo breaks.
            if(rate >= 0.5f)
            {
                string msg = "GOOD!";

                if(rate >= 0.8f)
                {
                    msg = "PERFECT!";
                    combo++;
                }
                else if(rate >= 0.7f)
                {
                    msg = "GREAT!";
                    combo++;
                }

                // Moves the ship's message anchor to the waypoint's target point so the label
                // appears there.
                player.messagePoint.position = target.position;
                var comboHUD = new HUDTextInfo(player.messagePoint, msg);
                // The label tint runs from white at rate 0 to cyan at rate 1.
                comboHUD.Color = Color.Lerp(Color.white, Color.cyan, rate);
                comboHUD.Size = Random.Range(40, 55);
                comboHUD.Speed = Random.Range(10, 20);
                comboHUD.VerticalAceleration = 1;
                comboHUD.VerticalFactorScale = Random.Range(1.2f, 3f);
                comboHUD.Side = bl_Guidance.Up;
                comboHUD.VerticalPositionOffset = 2.5f;
                comboHUD.AnimationSpeed = 0.5f;
                comboHUD.ExtraDelayTime = 0.8f;
                comboHUD.FadeSpeed = 400;

                bl_UHTUtils.GetHUDText.NewText(comboHUD);
            }
            else
            {
                combo = 0;
            }

            // A combo first counts at its second consecutive qualifying pass.
            if (combo > 1)
            {
                comboTotal++;

                if(AudioPlayer.IsInstanceExists)
                {
                    // Combo 2 plays comboClips[0], combo 3 plays comboClips[1], and so on. Past
                    // the end of the array the last clip repeats.
                    if(comboClips.Length > (combo - 2))
                    {
                        AudioPlayer.instance.PlaySFX(comboClips[combo - 2], Random.Range(0.7f, 1f));
                    }
                    else
                    {
                        AudioPlayer.instance.PlaySFX(comboClips[comboClips.Length - 1], Random.Range(0.7f, 1f));
                    }
                }

                var comboHUD = new HUDTextInfo(player.comboPoint, "COMBOx" + combo);
                // The tint goes from yellow toward red and reaches red at combo 10.
                comboHUD.Color = Color.Lerp(Color.yellow, Color.red, combo / 10f);
                comboHUD.Size = Random.Range(60, 85);
                comboHUD.Speed = Random.Range(10, 20);
                comboHUD.VerticalAceleration = 1;
                comboHUD.VerticalFactorScale = Random.Range(1.2f, 3f);
                comboHUD.Side = bl_Guidance.Up;
                comboHUD.VerticalPositionOffset = 2.5f;
                comboHUD.AnimationSpeed = 0.5f;
                comboHUD.ExtraDelayTime = 0.8f;
                comboHUD.FadeSpeed = 400;

                bl_UHTUtils.GetHUDText.NewText(comboHUD);
            }

            if(rate > 0)
            {
                // Score is 100 × rate × (1 + level/100) × (1 + m/10), where m is combo when above
                // 1 and 1 otherwise. For example, rate 0.9, level 5 and combo 3 give 100 × 0.9 ×
                // 1.05 × 1.3 = 122.85.
                GameUIController.instance.Score(100 * rate * (1 + GameUIController.instance.gameLevel / 100f) * (1 + (combo > 1 ? combo : 1) / 10f));
                // Energy gain scales with the pass rating; UpdateEnergy clamps the total at 1.
                UpdateEnergy(rate * player.generateRate);
            }
        }

        public void HitAsteroid()
        {
            // A raised shield absorbs the hit and then loses shieldStrength energy below.
            if (shieldActivated)
            {
                if(player != null)
                {
                    player.ShieldHit();
                }
            }
            else
            {
                // An unshielded hit ends the round as a loss, and the return skips the energy loss
                // below. If the game is already over, the hit falls through to the milder shake
                // and an energy loss clamped at 0.
                if (!GameUIController.instance.isGameOver)
                {
                    if(ScreenShakeController.IsInstanceExists)
                    {
                        ScreenShakeController.instance.DoShake(player.transform.position, 2, 0.2f);
                    }

                    if(comboTextLosing != null)
                    {
                        comboTextLosing.text = comboTotal.ToString();
                    }

                    GradientManager.instance.NextColor();
                    GameUIController.instance.GameOver(false);
                    return;
                }
            }

            if (ScreenShakeController.IsInstanceExists)
            {
                ScreenShakeController.instance.DoShake(player.transform.position, 1, 0.2f);
            }

            UpdateEnergy(-player.shieldStrength);
        }

        public void ReachTerminal()
        {
            if(comboTextWinning != null)
            {
                comboTextWinning.text = comboTotal.ToString();
            }

            // Advances the gradient color so the next scene uses a different tint.
            GradientManager.instance.NextColor();
            GameUIController.instance.GameOver(true);
        }

        void OnGameInit()
        {
            renderer.material.SetColor("_TintColor", GradientManager.instance.GetCurrentColor());

            // Route length grows by 10 per level, within 20–100. Level 0 or 1 gives 20, level 3
            // gives 40, and level 9 or above gives 100.
            route.count = Mathf.Clamp(10 + GameUIController.instance.gameLevel * 10, 20, 100);
        }


        void OnGameStart()
        {
            combo = 0;
        }

        private void PlayAudio(AudioClip clip)
        {
            if(audioSource != null && !audioSource.isPlaying)
            {
                audioSource.clip = clip;
                audioSource.Play();
            }
        }

        private void ResetShield()
        {
            // Snaps the displayed bar to empty; energy itself is not changed here.
            energySlider.value = 0f;
            shieldActivated = false;
        }

        private void UpdateEnergy(float amount)
        {
            // The clamp keeps energy in 0–1 whether amount adds or subtracts.
            energy = Mathf.Clamp01(energy + amount);

            if (!shieldActivated)
            {
                // The shield rises only when energy is completely full.
                if(energy >= 1f)
                {
                    shieldActivated = true;

                    if(player != null)
                    {
                        player.ShieldUp();
                    }

                    // A stored pref of 0 means the shield tip has not been shown yet.
                    var intro = PlayerDataManager.instance.GetUserPref(INTRO_SHIELD, 0f);
                    if (intro.value == 0f)
                    {
                        var tips = new TipsConfig();
                        tips.tips = LocalizationManager.instance.GetLocalizedValue(INTRO_SHIELD);
                        tips.confirm = LocalizationManager.instance.GetLocalizedValue("THE_STAR_II_INTRO_CONFIRM");

                        // The game pauses while the tip is open and resumes in the tip's callback,
                        // whatever its result.
                        GameUIController.instance.SetPause();
                        TipsManager.instance.ShowTips(tips, (success) =>
                        {
                            GameUIController.instance.SetResume();
                        });

                        // Sets the pref value to 1 and saves player data; the tip is shown only
                        // while that value reads 0.
                        intro.value = 1;
                        PlayerDataManager.instance.SaveData();
                    }
                }
            }
            else
            {
                // Hits pass negative amounts and can empty the shield early; this lowers it the
                // same way the drain in FixedUpdate does.
                if(energy <= 0f)
                {
                    ResetShield();

                    if(player != null)
                    {
                        player.ShieldDown();
                    }
                }
            }
        }
    }
}
