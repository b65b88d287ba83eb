/*
 * Plays the first game from its opening through the menu, the loading screen, the intro and play.
 * It checks the menus, pause, scene changes, winning, losing, steering, pickups, firing, zones,
 * and the UFO and portal at level three. Most tests set the intro-skip preference so that ToGame
 * goes straight into play, and some set GAME_LEVEL to start higher. Ahead puts a copy of a drop or
 * an asteroid in the ship's path, and FireInterval times the ship's shots frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using TeltaNix.Currency;
using TeltaNix.TheStars;
using TeltaNix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TeltaNix.Tests
{
    public class TheStarsTests : Play
    {
        static readonly (string, float) SkipIntro = ("THE_STAR_INTRO_SKIP", 1);

        static Transform Ship => GameObject.FindGameObjectWithTag("Player").transform;

        /// <summary>
        /// A pickup or asteroid that the game drops, placed ahead of the ship.
        /// </summary>
        static void Ahead(Component prefab, float distance) =>
            Object.Instantiate(prefab.gameObject, Ship.position + Ship.forward * distance, Quaternion.identity);

        /// <summary>
        /// The drop list of the first zone asteroid. Going by what picking each one up changes, the
        /// tests use entry 0 as a gem, entry 1 as a core and entry 2 as a power-up.
        /// </summary>
        static DropWeight[] Drops => Find<ZoneManager>().asteriods[0].dropList;

        /// <summary>
        /// At level one, a core picked up soon after the start is expected to bring up the winning
        /// canvas within 3 seconds.
        /// </summary>
        void WinLevelOne()
        {
            Start("stars", 1, SkipIntro);
            ToGame();
            Run("drag 100 100", "wait 0.5");
            Ahead(Drops[1].prefab.transform, 1);
            Run("wait 3");
            Assert.True(GameUIController.instance.winningCanvas.activeSelf);
        }

        /// <summary>
        /// Seconds between the next two missiles the ship fires.
        /// </summary>
        static float FireInterval()
        {
            // Projectiles already there are marked as seen first, so only shots fired from now on
            // are timed.
            var seen = new HashSet<Projectile>(Object.FindObjectsOfType<Projectile>());
            var times = new List<float>();
            while (times.Count < 2)
            {
                Engine.Frame();
                // HashSet.Add is true only for a projectile not seen before, so each new shot
                // records the time of the frame it first appears in; two shots in one frame would
                // give 0.
                times.AddRange(Object.FindObjectsOfType<Projectile>().Where(seen.Add).Select(p => Time.time));
            }
            return times[1] - times[0];
        }

        [Fact]
        public void OpeningEndsInTheMenuWhoseSettingsAndShopOpenAndClose()
        {
            Assert.Contains("Services: splash removed", Start("stars"));
            var menu = MainUIController.instance;
            Assert.True(menu.mainPanel.gameObject.activeSelf);
            Run("click MainUIController.OpenSetting");
            Assert.True(menu.menuPanel.activeSelf);
            Run("click MainUIController.MaskButtonClicked");
            Assert.False(menu.menuPanel.activeSelf);
            Assert.Contains("SettingsTitle: SETTINGS", Run("click MainUIController.OpenSetting", "click MainUIController.MaskButtonClicked"));
            Run("click MainUIController.OpenShop", "wait 1");
            Assert.True(menu.shipPanel.gameObject.activeSelf);
            Assert.False(menu.mainPanel.gameObject.activeSelf);
            Assert.Contains("MenuTitle: THE STARS", Run("click MainUIController.CloseShop", "wait 1"));
            Assert.False(menu.shipPanel.gameObject.activeSelf);
            Assert.True(menu.mainPanel.gameObject.activeSelf);
        }

        [Fact]
        public void StartingRunsTheLoadingScreenThenTheIntroOnlyUntilSkipped()
        {
            Start("stars");
            // The loading screen's progress reaches 99% within 3.4 seconds; 1.2 seconds later its
            // mask is mid-fade, with alpha between 0.2 and 0.8.
            Assert.Contains("ProgressText: 99%", Run("click MainUIController.StartGame", "wait 3.4"));
            Run("wait 1.2");
            Assert.InRange(LoadingScreen.instance.mask.color.a, 0.2f, 0.8f);
            Run("wait 1.5");
            var ui = GameUIController.instance;
            Assert.True(ui.introCanvas.gameObject.activeSelf);
            Assert.False(ui.isGameStart);
            // With no skip preference the intro plays, and 2.5 seconds later its first tip
            // appears.
            Assert.Contains("TipsText: Drag the pad", Run("wait 2.5"));
            Run("click TipsManager.Confirm", "click GameUIController.SkipIntro", "wait 1");
            Assert.True(ui.isGameStart);

            // After a restart, the game is expected to be running within 6.5 seconds with the
            // intro canvas off.
            Run("click GameUIController.RestartGame", "wait 6.5");
            Assert.True(GameUIController.instance.isGameStart);
            Assert.False(GameUIController.instance.introCanvas.gameObject.activeSelf);
        }

        [Fact]
        public void PauseStopsTheGameResumeRestartsItAndTheButtonsLoadTheirScenes()
        {
            Start("stars", 1, SkipIntro);
            ToGame();
            var ui = GameUIController.instance;
            Run("click GameUIController.PauseGame");
            float time = ui.timeElapsed;
            Vector3 position = Ship.position;
            Run("wait 1");
            Assert.True(ui.pauseCanvas.gameObject.activeSelf);
            // While the game is paused, both the elapsed time and the ship's position stay exactly
            // the same for a second.
            Assert.Equal(time, ui.timeElapsed);
            Assert.Equal(position, Ship.position);
            Run("click GameUIController.ResumeGame", "wait 1");
            Assert.True(ui.timeElapsed > time + 0.9f);
            // After resuming, one second of play moves the ship more than 4 units forward along z.
            Assert.True(Ship.position.z > position.z + 4);
            Assert.Contains("PausedText: PAUSED", Run("click GameUIController.PauseGame", "click GameUIController.ResumeGame", "wait 1"));

            ui.Score(20);
            ui.Score(15);
            Run("wait 0.5");
            // Scores of 20 and 15 add up, and half a second is enough for the board to show 35.
            Assert.Equal("35", GameObject.Find("ScoreText").GetComponent<UnityEngine.UI.Text>().text);

            Run("click GameUIController.RestartGame");
            // Restarting builds a new controller in scene 1; leaving then loads scene 0 with the
            // menu controller.
            Assert.NotSame(ui, GameUIController.instance);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Run("click GameUIController.LeaveGame");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.True(MainUIController.IsInstanceExists);
        }

        [Fact]
        public void WinningLevelOneRaisesTheLevelAndEarnsTheGemsAndCoresShownInTheMenu()
        {
            WinLevelOne();
            // The saved level rises to 2, and the 3 gems and 1 core appear on the winning canvas
            // and again in the menu after leaving.
            Assert.Equal(2, Pref("GAME_LEVEL"));
            Assert.Equal("3", Shown("WinningGemText"));
            Assert.Equal("1", Shown("WinningCoreText"));
            Assert.Equal(3, CurrencyManager.instance.GetCurrency((int)CurrencyType.GEM));
            Run("click Victory.LeaveGame", "wait 6");
            Assert.True(MainUIController.IsInstanceExists);
            Assert.Equal("3", Shown("GemBalanceText"));
            Assert.Equal("1", Shown("CoreBalanceText"));
        }

        [Fact]
        public void CrashingIntoAnAsteroidLosesAndKeepsTheLevelAndTheBetterBestScore()
        {
            Start("stars", 1, SkipIntro, ("THE_STAR_SCORE", 50));
            // Each round gives a score, the best score the losing canvas should show, and whether
            // to keep the explosion particle. A score of 30 leaves the preset best of 50 and 80
            // replaces it, and the second round must lose without an explosion particle.
            foreach (var (score, best, explosion) in new[] { (30, "50", true), (80, "80", false) })
            {
                ToGame();
                if (!explosion)
                {
                    Ship.GetComponent<PlayerController>().explosionParticle = null;
                }
                GameUIController.instance.Score(score);
                Ahead(GameManager.instance.asteroidPrefab, 3);
                Run("wait 2");
                Assert.True(GameUIController.instance.losingCanvas.activeSelf);
                Assert.Equal(best, Shown("LosingBestScoreText"));
                Assert.Equal(1, Pref("GAME_LEVEL"));
                Run("click GameUIController.RestartGame");
            }
        }

        [Fact]
        public void DraggingTurnsTheShipWhichFliesTheNewWay()
        {
            Start("stars", 1, SkipIntro);
            ToGame();
            Run("drag 80 0", "wait 1");
            // A horizontal drag of 80 turns the ship to a heading of 90 degrees; over the next
            // second it moves 5 units along x and none along z.
            Assert.InRange(Ship.eulerAngles.y, 89.9f, 90.1f);
            Vector3 position = Ship.position;
            Run("wait 1");
            Assert.InRange(Ship.position.x - position.x, 4.9f, 5.1f);
            Assert.InRange(Ship.position.z - position.z, -0.01f, 0.01f);
        }

        [Fact]
        public void PickupsCountGemsAndCoresAndAPowerUpShortensTheFireInterval()
        {
            Start("stars", 1, SkipIntro, ("GAME_LEVEL", 2));
            ToGame();
            Run("drag -80 0", "wait 0.6");
            Ahead(Drops[0].prefab.transform, 1);
            Ahead(Drops[1].prefab.transform, 2);
            Ahead(Drops[1].prefab.transform, 3);
            // The base interval is about one second; a gem at 1 unit and cores at 2 and 3 units
            // ahead set the counters to 1 and 2.
            Assert.InRange(FireInterval(), 0.99f, 1.05f);
            Assert.Equal("1", Shown("GemText"));
            Assert.Equal("2", Shown("CoreText"));
            Ahead(Drops[2].prefab.transform, 1);
            Run("wait 1");
            // After the power-up at 1 unit ahead and one second's wait, the interval falls to
            // between 0.65 and 0.7 seconds.
            Assert.InRange(FireInterval(), 0.65f, 0.7f);
        }

        [Fact]
        public void AShotBreaksAZoneAsteroidIntoFragmentsAndDropsAndItsZoneSpawnsAnother()
        {
            Start("stars", 1, SkipIntro, ("GAME_LEVEL", 3));
            ToGame();
            var zone = Find<ZoneManager>().downZone;
            var target = zone.GetComponentInChildren<Asteroid>();
            // One asteroid of the down zone is moved 6 units ahead so that the ship's shots reach
            // it within 1.5 seconds.
            target.transform.position = Ship.position + Ship.forward * 6;
            Run("wait 1.5");
            Assert.True(target == null);
            Assert.NotNull(GameObject.Find("Fragments(Clone)"));
            Assert.NotEmpty(Object.FindObjectsOfType<Pickup>());
            Assert.Single(zone.GetComponentsInChildren<Asteroid>());
        }

        [Fact]
        public void EnteringASideZoneMovesTheZonesRoundTheShipAndLevelThreeFillsThem()
        {
            Start("stars", 1, SkipIntro);
            ToGame();
            var zones = Find<ZoneManager>();
            var top = zones.topZone;
            // Flying ahead for 2.5 seconds crosses into the top zone, which becomes the center;
            // the new top zone then sits at z 40, and the left one at x -20, z 20.
            Run("wait 2.5");
            Assert.Same(top, zones.centerZone);
            Assert.Equal(new Vector3(0, 0, 40), zones.topZone.transform.position);
            Assert.Equal(new Vector3(-20, 0, 20), zones.leftZone.transform.position);

            Start("stars", 1, SkipIntro, ("GAME_LEVEL", 3));
            ToGame();
            zones = Find<ZoneManager>();
            // At level three the center zone is empty, and each of the four side zones holds
            // maxAsteriod asteroids.
            Assert.Empty(zones.centerZone.GetComponentsInChildren<Asteroid>());
            foreach (var zone in new[] { zones.leftZone, zones.topZone, zones.rightZone, zones.downZone })
            {
                Assert.Equal(GameManager.instance.maxAsteriod, zone.GetComponentsInChildren<Asteroid>().Length);
            }
        }

        [Fact]
        public void AtLevelThreeTheUfoComesAfter30SecondsShieldedAtTimesAndThePortalAfter60()
        {
            Start("stars", 1, SkipIntro, ("GAME_LEVEL", 3));
            ToGame();
            // There is no UFO at 29.5 seconds, but by 45.5 seconds one has come with its shield
            // up.
            Run("drag 0 80", "wait 29.5");
            Assert.Null(Find<UFO>());
            Run("wait 16");
            var ufo = Find<UFO>();
            Assert.True(ufo.shieldMesh.activeSelf);
            ufo.Damage(100);
            // Damage taken while the shield is up leaves the main mesh showing.
            Assert.True(ufo.mainMesh.activeSelf);
            Assert.Null(GameObject.FindGameObjectWithTag("Portal"));
            // The portal tip and the portal appear within the next 15 seconds, by 60.5 seconds of
            // play.
            Assert.Contains("TipsText: A portal has opened!", Run("wait 15"));
            Assert.NotNull(GameObject.FindGameObjectWithTag("Portal"));
        }

        [Fact]
        public void NextLevelReloadsTheGameAtLevelTwoWhereTheShipFires()
        {
            WinLevelOne();
            Run("click Victory.NextLevel", "wait 6");
            Assert.Equal(2, GameManager.instance.gameLevel);
            Assert.True(GameUIController.instance.isGameStart);
            Assert.InRange(FireInterval(), 0.99f, 1.05f);
        }
    }
}
