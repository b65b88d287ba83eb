/*
 * Runs one round of play in response to GameUIController's static init, start and win events. Init
 * spawns the selected ship, resets counters and loads the saved level; start resets the round
 * clock and shows a level tutorial; win pays collected gems and cores out as currency. Each
 * unpaused frame from level 3 onward, once 30 seconds have passed, it spawns one UFO, then one
 * portal after 60 seconds, plus asteroids near the player on a timer. Pickup instances report to
 * Pickup here. Other scripts read the level-derived values maxAsteriod, weaponEnabled and
 * radarEnabled.
 */
using TeltaNix.Character;
using TeltaNix.Currency;
using TeltaNix.GameSave;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.UI;
using TeltaNix.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.TheStars
{
    /// <summary>
    /// Wrapper to run the game, harvest the Singleton instance
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        /// <summary>
        /// Per-zone asteroid cap read by Zone.Update: levels 1 and 2 give 0, so zones spawn
        /// nothing; level 5 gives 3; level 17 and above are capped at 15.
        /// </summary>
        public int maxAsteriod { get { return Mathf.Clamp(gameLevel - 2, 0, 15); } }

        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        /// <summary>
        /// Set in OnGameInit from the saved GAME_LEVEL preference. It drives every difficulty rule
        /// in this class, in Zone and in PlayerController.CanFire.
        /// </summary>
        public int gameLevel { get; set; }

        public AudioSource audioSource;
        public AudioClip gemClip;
        public AudioClip coreClip;
        public AudioClip powerupClip;

        public Text gameLevelIntroText;
        public Text gameLevelText;
        public Text gemText;
        public Text coreText;
        public Text timeElaspedText;

        public Text gemTextWinning;
        public Text coreTextWinning;

        public GameObject playerPrefab;
        public UFO ufoPrefab;
        public GameObject portalPrefab;
        public Rigidbody asteroidPrefab;

        private GameObject player;

        /// <summary>
        /// Gem collected
        /// </summary>
        private int gemCount;
        /// <summary>
        /// Core collect
        /// </summary>
        private int coreCount;

        /// <summary>
        /// How long since you play the game
        /// </summary>
        private float timeline;
        /// <summary>
        /// The UFO and the portal each spawn at most once per round, and OnGameInit clears both
        /// flags.
        /// </summary>
        private bool isUFOSpawned;
        private bool isPortalSpawned;

        /// <summary>
        /// Starts at 0, so the first asteroid comes on the first eligible frame. SpawnAsteriod
        /// reloads it afterwards.
        /// </summary>
        private float spawnTimer;
        public float minSpawnInterval = 10f;
        public float maxSpawnInterval = 15f;
        public float spawnDistance = 10f;
        public float targetDistance = 0.5f;

        #region Bridge to GameSave to prevent nullreference error
        /// <summary>
        /// Read by PlayerController.CanFire, so the ship only shoots from level 2 upward.
        /// </summary>
        public bool weaponEnabled { get { return gameLevel > 1; } }

        public bool radarEnabled
        {
            get
            {
                // Without the save manager the radar counts as off. Otherwise the "Radar"
                // preference, which defaults to 0, must be exactly 1. UFO.UpdateHud reads this to
                // show or hide its marker.
                if (PlayerDataManager.IsInstanceExists)
                {
                    GameSave.UserPref pref = PlayerDataManager.instance.GetUserPref("Radar", 0);
                    return pref.value == 1;
                }
                return false;
            }
        }
        #endregion

        #region MonoBehaviour

        /// <summary>
        /// OnDisable removes the same handlers, so a disabled or destroyed manager is not called by
        /// the static events.
        /// </summary>
        private void OnEnable()
        {
            GameUIController.GameInit += OnGameInit;
            GameUIController.GameStart += OnGameStart;
            GameUIController.GameWin += OnGameWin;
        }

        private void OnDisable()
        {
            GameUIController.GameInit -= OnGameInit;
            GameUIController.GameStart -= OnGameStart;
            GameUIController.GameWin -= OnGameWin;
        }

        private void Update()
        {
            // Don't do anything when game paused
            if (GameUIController.instance.paused)
                return;

            // Enable spawn behaviour if game start
            spawnTimer -= Time.deltaTime;
            // timeline counts only unpaused frames since OnGameStart and gates the 30 s and 60 s
            // spawns. The HUD shows GameUIController's own elapsed time instead, with one decimal.
            timeline += Time.deltaTime;
            timeElaspedText.text = GameUIController.instance.timeElapsed.ToString("F1");

            // Spawn UFO and Portal
            if (gameLevel > 2 && timeline > 30)
            {
                if (!isUFOSpawned && player != null)
                {
                    isUFOSpawned = true;
                    // gameLevel / 20 is integer division, so the factor is 1 for levels 3–19 and 2
                    // for 20–39. The UFO therefore appears 15, then 30, units away on the XZ
                    // plane, at the player's height.
                    Vector2 offset = Random.insideUnitCircle.normalized * 15 * (1 + gameLevel / 20);
                    Instantiate(ufoPrefab, new Vector3(player.transform.position.x + offset.x, player.transform.position.y, player.transform.position.z + offset.y), Quaternion.identity);
                }

                if (!isPortalSpawned && timeline > 60)
                {
                    isPortalSpawned = true;
                    Vector2 offset = Random.insideUnitCircle.normalized * 30 * (1 + gameLevel / 20);
                    Instantiate(portalPrefab, new Vector3(player.transform.position.x + offset.x, player.transform.position.y, player.transform.position.z + offset.y), Quaternion.identity);

                    // This block already requires gameLevel > 2, so the tip only shows at level 3.
                    if (gameLevel <= 3)
                    {
                        TutorialManager.instance.ShowTutorial("PORTAL_SPAWN_TIPS");
                    }
                }

                // These asteroids come on top of the Zone spawns and need both level 3+ and 30 s
                // elapsed.
                if (spawnTimer <= 0)
                {
                    SpawnAsteriod();
                }
            }
        }

        /// <summary>
        /// Pickup s
        /// </summary>
        /// <param name="pickup">Pickup reference</param>
        public void Pickup(Pickup pickup)
        {
            switch (pickup.pickupType)
            {
                case PickupType.GEM:
                    // Each count updates both the in-game HUD and the win-screen text; OnGameWin
                    // pays them out.
                    PlaySFX(gemClip);
                    gemCount++;
                    gemText.text = gemCount.ToString();
                    gemTextWinning.text = gemCount.ToString();
                    break;
                case PickupType.CORE:
                    PlaySFX(coreClip);
                    coreCount++;
                    coreText.text = coreCount.ToString();
                    coreTextWinning.text = coreCount.ToString();
                    break;
                case PickupType.POWERUP:
                    PlaySFX(powerupClip);
                    if (player != null)
                    {
                        player.GetComponent<PlayerController>().PowerUp();
                    }
                    break;
            }
        }

        /// <summary>
        /// Play Audio FX with randomness
        /// </summary>
        /// <param name="clip">AudioClip to be play</param>
        private void PlaySFX(AudioClip clip)
        {
            // One AudioSource is shared, so a second pickup restarts it and cuts off the first
            // sound. Volume is randomised in 0.5–0.8 and pitch in 0.8–1.5.
            audioSource.clip = clip;
            audioSource.volume = Random.Range(0.5f, 0.8f);
            audioSource.pitch = Random.Range(0.8f, 1.5f);
            audioSource.Play();
        }
        #endregion

        #region Game Status Related

        /// <summary>
        /// Game init and become ready to start
        /// </summary>
        private void OnGameInit()
        {
            Player playerCharacter = PlayerLibrary.instance.currentActive;
            // The ship spawns at the origin. The reference is kept for UFO and portal placement
            // and for power-ups.
            player = Object.Instantiate(playerCharacter.playerPrefab, Vector3.zero, Quaternion.identity);

            gemCount = 0;
            coreCount = 0;
            gemText.text = "0";
            coreText.text = "0";
            gameLevel = 1;

            if (PlayerDataManager.IsInstanceExists)
            {
                // Level 1 is the fallback both when no save manager exists and through the default
                // argument here.
                var gameLevelCounter = PlayerDataManager.instance.GetUserPref("GAME_LEVEL", 1);

                gameLevel = (int)gameLevelCounter.value;
            }

            gameLevelText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("GAME_LEVEL"), gameLevel);
            gameLevelIntroText.text = string.Format(LocalizationManager.instance.GetLocalizedValue("GAME_LEVEL"), gameLevel);

            isUFOSpawned = false;
            isPortalSpawned = false;
        }

        /// <summary>
        /// Game start and running
        /// </summary>
        private void OnGameStart()
        {
            // Resetting the clock here rather than at init makes the UFO and portal delays count
            // from the actual start.
            timeline = 0.0f;

            // At most one tutorial shows, for levels 1–3; from level 4 all are hidden.
            tutorial1.SetActive(gameLevel == 1);
            tutorial2.SetActive(gameLevel == 2);
            tutorial3.SetActive(gameLevel == 3);
        }

        /// <summary>
        /// Player won the game
        /// </summary>
        private void OnGameWin()
        {
            if (CurrencyManager.IsInstanceExists)
            {
                // Payouts happen only on a win: gems go to GEM currency and cores to TROPHY.
                CurrencyManager.instance.Earn(gemCount, (int)CurrencyType.GEM);
                CurrencyManager.instance.Earn(coreCount, (int)CurrencyType.TROPHY);
            }
        }
        #endregion

        #region Monobehaviour
        /// <summary>
        /// A shortcut to Player object without serialization
        /// </summary>
        private void LazyLoadPlayer()
        {
            if (player != null)
                return;

            // Falls back to the object tagged "Player" when no reference is held.
            player = GameObject.FindGameObjectWithTag("Player");
        }

        /// <summary>
        /// Spawn aseriod
        /// </summary>
        private void SpawnAsteriod()
        {
            LazyLoadPlayer();

            if (player == null)
                return;

            // The point is random within a disc of radius spawnDistance (10 by default) around the
            // player on the XZ plane, so it can land very close.
            Vector2 offset = Random.insideUnitCircle * spawnDistance;
            Vector3 position = new Vector3(offset.x, 0, offset.y) + player.transform.position;
            Instantiate(asteroidPrefab, position, Quaternion.identity);
            
            // gameLevel / 20 is integer division. With the defaults, level 10 gives 15 s, level 40
            // gives 13 s, and level 100 or more is clamped to 10 s.
            spawnTimer = Mathf.Clamp(maxSpawnInterval - gameLevel / 20, minSpawnInterval, maxSpawnInterval);
        }
        #endregion
    }
}
