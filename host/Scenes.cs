/*
 * Builds the scene objects that both games share. Obj and Add are the basic builders: Obj makes a
 * named object under a parent at a local position, and Add attaches a component and then runs an
 * optional setter. Label, Canvas, Clip and Particles are built on top of those two. Menu builds
 * scene 0: the managers, the loading screen and the tips dialog, then the menu canvas, its panels
 * and a controller that is given those panels. The second flag selects the game in three places:
 * GradientManager or a ship in PlayerLibrary, the title text, and MainController or
 * MainUIController. GameUI builds the game scene's UI controller and returns it, so the scene
 * builders can add their own objects to its canvases.
 */
using System;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Character;
using TeltaNix.Currency;
using TeltaNix.GameSave;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.TheStarsII;
using TeltaNix.Tips;
using TeltaNix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Host
{
    /// <summary>
    /// What both games' scenes are built from: scene 0 with the managers kept across scenes and
    /// the menu, and the game scene's UI. Art is left out.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The parent is taken as any Component, and its transform is used. The position is always
        /// set as local, so with no parent it is a position in the world.
        /// </summary>
        public static GameObject Obj(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The setter runs only after AddComponent has returned and may be null. Its component is
        /// returned, so calls can be chained.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
        {
            var component = go.AddComponent<T>();
            set?.Invoke(component);
            return component;
        }

        /// <summary>
        /// Names a fresh GameObject and returns whatever Engine.Prefab gives back for it. The scene
        /// builders use the result as the template for their prefab fields and for Place.
        /// </summary>
        public static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

        /// <summary>
        /// The text defaults to empty, and Game.Print skips empty text, so a blank label prints
        /// only after a script fills it in.
        /// </summary>
        public static Text Label(string name, Component parent, string text = "") => Obj(name, parent).Add<Text>(t => t.text = text);

        /// <summary>
        /// The CanvasGroup is added first, then T, and only T is returned. An alpha of 0 makes
        /// Game.Visible treat every Text under the object as hidden.
        /// </summary>
        public static T Canvas<T>(string name, Component parent = null, bool shown = true) where T : Component
        {
            var go = Obj(name, parent);
            go.Add<CanvasGroup>(g => g.alpha = shown ? 1 : 0);
            return go.Add<T>();
        }

        public static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>
        /// Without a parent, the particle system becomes a standalone prefab. With a parent, it
        /// becomes a child at the parent's origin.
        /// </summary>
        public static ParticleSystem Particles(string name, Component parent = null) => (parent == null ? Prefab(name) : Obj(name, parent)).Add<ParticleSystem>();

        /// <summary>
        /// Scene 0: the managers kept across scenes and the menu with its opening.
        /// </summary>
        public static void Menu(bool second)
        {
            Obj("PlayerDataManager").Add<PlayerDataManager>();
            // The count of 2 matches the two balance labels that are wired into
            // CurrencyBarController below.
            Obj("CurrencyManager").Add<CurrencyManager>(c => c.currencyCount = 2);
            var audio = Obj("AudioPlayer").Add<AudioPlayer>();
            // Both audio sources are children of the AudioPlayer object, which AudioPlayer.Awake
            // keeps across scene loads, so they survive the loads too.
            audio.musicSource = Obj("Music", audio).Add<AudioSource>(s => s.clip = Clip("Music"));
            audio.sfxSource = Obj("SFX", audio).Add<AudioSource>();
            audio.clickClip = Clip("Click");
            Obj("SceneLoadManager").Add<SceneLoadManager>();
            LoadingScreen();
            Obj("LocalizationManager").Add<LocalizationManager>();
            var tips = Obj("TipsManager").Add<TipsManager>();
            tips.dialog = Canvas<FadingCanvas>("TipsDialog", tips);
            // The dialog starts inactive, but its labels and cancel button are created and wired
            // up anyway.
            tips.dialog.gameObject.SetActive(false);
            tips.tipsText = Label("TipsText", tips.dialog);
            tips.confirmText = Label("ConfirmText", tips.dialog);
            tips.cancelButton = Obj("CancelButton", tips.dialog);
            Obj("TutorialManager").Add<TutorialManager>();
            Obj("AdsManager").Add<AdsManager>(a => a.noAdsEnabled = true);
            Obj("ServicesManager").Add<ServicesManager>(s => s.privacyPolicyEnabled = true);
            Obj("StoreManager").Add<StoreManager>();
            var library = Obj("PlayerLibrary").Add<PlayerLibrary>();
            if (second)
            {
                Obj("GradientManager").Add<GradientManager>(g => g.colorPool = new[] { Color.red, Color.cyan, Color.yellow, new Color(0.6f, 0.2f, 1f) });
            }
            else
            {
                // Only the first game puts a ship in the library. The ship is the prefab built by
                // TheStarsScene.Ship.
                library.currentActive = new Player { playerPrefab = TheStarsScene.Ship() };
            }

            var canvas = Obj("MenuCanvas").transform;
            var opening = Obj("Opening", canvas);
            opening.Add<MainAnimationController>();
            var animator = opening.Add<Animator>();
            animator.AddEvent("Opening", 1f, "RemoveSlash");
            animator.AddEvent("Opening", 2f, "AnimationEnded");
            animator.AddEvent("StartGame", 1f, "StartAnimationEnded");

            var mainPanel = Canvas<FadingCanvas>("MainPanel", canvas);
            Label("MenuTitle", mainPanel, second ? "THE STARS II" : "THE STARS");
            var bar = Obj("CurrencyBar", mainPanel).Add<CurrencyBarController>();
            bar.currencyText0 = Label("GemBalanceText", bar);
            bar.currencyText1 = Label("CoreBalanceText", bar);
            var noAds = Obj("NoAdsButton", mainPanel).Add<NoAdsButton>();
            Label("NoAdsLabel", noAds, "NO ADS");
            var privacy = Obj("PrivacyPolicyButton", mainPanel).Add<PrivacyPolicySwitch>();
            Label("PrivacyPolicyLabel", privacy, "PRIVACY POLICY");
            // The settings panel has no CanvasGroup, unlike the main panel and the ship panel. It
            // goes into the controller's menuPanel field.
            var settings = Obj("SettingsPanel", canvas);
            Label("SettingsTitle", settings.transform, "SETTINGS");
            var shipPanel = Canvas<PlayerPreviewController>("ShipPanel", canvas);
            // Canvas<T> adds just one component type, so FadingCanvas is added separately here,
            // next to PlayerPreviewController.
            shipPanel.gameObject.Add<FadingCanvas>();
            Label("ShipTitle", shipPanel, "SHIPS");
            Obj("Splash", canvas).Add<SlashController>();

            // The variable has the type MainUIController yet can hold a MainController, so
            // MainController must derive from it. That is what lets the same panel wiring below
            // serve both games.
            MainUIController menu;
            if (second)
            {
                menu = Obj("MainController", canvas).Add<MainController>(m =>
                {
                    // The backdrop renderer is created at the scene root, not under the menu
                    // canvas.
                    m.meshRenderer = Obj("Backdrop").Add<MeshRenderer>();
                    m.startGameClip = Clip("StartGame");
                });
            }
            else
            {
                menu = Obj("MainUIController", canvas).Add<MainUIController>();
            }
            menu.openningAnimator = animator;
            menu.mainPanel = mainPanel;
            menu.menuPanel = settings;
            menu.shipPanel = shipPanel;
        }

        static void LoadingScreen()
        {
            var root = Obj("LoadingScreen");
            Obj("LoadingCamera", root.transform).Add<UnityEngine.Camera>();
            // The group's alpha of 0 hides ProgressText and LoadingTipsText from Game.Print until
            // something raises it.
            var canvas = Obj("LoadingCanvas", root.transform).Add<CanvasGroup>(g => g.alpha = 0);
            // The images and labels are created inside the setter, so they are built after the
            // LoadingScreen component exists.
            root.Add<LoadingScreen>(l =>
            {
                l.screen = Obj("Screen", canvas).Add<Image>();
                l.mask = Obj("Mask", canvas).Add<Image>();
                l.fillImage = Obj("Fill", canvas).Add<Image>();
                l.progressText = Label("ProgressText", canvas);
                l.tipsText = Label("LoadingTipsText", canvas);
            });
        }

        /// <summary>
        /// The game scene's GameUIController with its intro, game, pause, winning and losing canvases.
        /// </summary>
        public static GameUIController GameUI(string gameName)
        {
            var root = Obj("GameUI").transform;
            var ui = root.gameObject.Add<GameUIController>();
            ui.gameName = gameName;
            // F0 rounds to whole numbers, so a score of 12.7 shows as "13".
            ui.scoreFormat = "{0:F0}";
            ui.autoFadeOut = false;
            ui.introCanvas = Canvas<FadingCanvas>("IntroCanvas", root);
            ui.introSkipButton = Obj("SkipButton", ui.introCanvas).Add<Button>();
            ui.gameCanvas = Canvas<FadingCanvas>("GameCanvas", root);
            ui.gameLevelText = Label("LevelText", ui.gameCanvas);
            // The ScoreBoard sits on the ScoreText label's own object and uses the same format.
            ui.scoreBoard = Label("ScoreText", ui.gameCanvas).gameObject.Add<ScoreBoard>(s => s.scoreFormat = "{0:F0}");
            ui.bestScoreText = Label("BestScoreText", ui.gameCanvas);
            ui.pauseCanvas = Canvas<FadingCanvas>("PauseCanvas", root);
            Label("PausedText", ui.pauseCanvas, "PAUSED");
            // The winning and losing canvases are plain objects without a CanvasGroup. They are
            // hidden with SetActive instead.
            ui.winningCanvas = Obj("WinningCanvas", root);
            ui.nativeAdReserveObject = Obj("NativeAdReserve", ui.winningCanvas.transform);
            ui.winningScoreText = Label("WinningScoreText", ui.winningCanvas.transform);
            ui.winningBestScoreText = Label("WinningBestScoreText", ui.winningCanvas.transform);
            // This label has fixed text but sits inside the winning canvas, so it prints only
            // while that canvas is visible.
            ui.newRecordObject = Label("NewRecordText", ui.winningCanvas.transform, "NEW RECORD!").gameObject;
            ui.winningClip = Clip("Win");
            ui.losingCanvas = Obj("LosingCanvas", root);
            ui.losingScoreText = Label("LosingScoreText", ui.losingCanvas.transform);
            ui.losingBestScoreText = Label("LosingBestScoreText", ui.losingCanvas.transform);
            ui.losingClip = Clip("Lose");
            // Hidden until a pause or the game's end, as GameUIController keeps them from its Start on.
            ui.pauseCanvas.gameObject.SetActive(false);
            ui.winningCanvas.SetActive(false);
            ui.losingCanvas.SetActive(false);
            return ui;
        }
    }
}
