/*
 * Flies the second game's ship along its route of waypoints by rolling it with drags, and checks
 * the scoring of close passes, the shield, losing, winning and the layout of the route. Next finds
 * the nearest live waypoint, Angle and Wrap turn positions into roll angles, and Pass steers to a
 * chosen offset from a waypoint's asteroid and flies on past its ring.
 */
using System;
using System.Linq;
using TeltaNix.Camera;
using TeltaNix.TheStarsII;
using TeltaNix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace TeltaNix.Tests
{
    public class TheStarsIITests : Play
    {
        static GameManager Manager => GameManager.instance;
        static Transform Ship => GameObject.FindGameObjectWithTag("PlayerShip").transform;

        /// <summary>
        /// A waypoint is still ahead while its collider is enabled; among those, the lowest z comes
        /// next, and null means none are left.
        /// </summary>
        static Waypoint Next => Object.FindObjectsOfType<Waypoint>().Where(w => w.GetComponent<Collider>().enabled)
            .OrderBy(w => w.transform.position.z).FirstOrDefault();

        /// <summary>
        /// The roll, -180 to 180 degrees, that puts the ship at the angle of p round the route's axis.
        /// </summary>
        static float Angle(Vector3 p) => (float)Math.Atan2(p.x, -p.y) * Mathf.Rad2Deg;

        /// <summary>
        /// Brings any angle into -180 to 180: 190 gives (190 + 540) % 360 - 180 = -170, and -190
        /// gives 170.
        /// </summary>
        static float Wrap(float degrees) => ((degrees % 360) + 540) % 360 - 180;

        void StartGame(params (string, float)[] prefs)
        {
            Start("stars2", 1, prefs.Append(("THE_STAR_II_INTRO_SKIP", 1)).ToArray());
            ToGame("MainController.StartGame", 1);
            Run("drag 0 0");
        }

        /// <summary>
        /// Rolls the ship to pass the next waypoint's first asteroid by offset degrees, and flies
        /// on until it is past that ring, the game is over or paused.
        /// </summary>
        string Pass(float offset)
        {
            var waypoint = Next;
            float ring = waypoint.transform.position.z + waypoint.zOffset;
            // The ship flies on until the waypoint is less than 75 units ahead; the asteroid's
            // angle is then read in two frames in a row to see how fast it turns.
            while (waypoint.transform.position.z - Ship.position.z > 75)
            {
                Engine.Frame();
            }
            var point = waypoint.GetComponentInChildren<Point>().transform;
            float before = Angle(point.position);
            Engine.Frame();
            // The one-frame change in the asteroid's angle is scaled by the distance left to the
            // ring over 13.2, so the roll aims ahead of where the asteroid is now.
            float turn = Wrap(Angle(point.position) - before) * (ring - Ship.position.z) / 13.2f;
            float angle = Wrap(Angle(point.position) + turn + offset);
            // Degrees become drag pixels at Screen.width / 480 each: at the default width of 1080,
            // an angle of 17 is a drag of 38.25.
            string output = Run("drag " + angle * Screen.width / 480 + " 0");
            while (Ship.position.z < ring + 1 && !GameUIController.instance.paused)
            {
                output += Run("wait 0.02");
            }
            return output;
        }

        [Fact]
        public void PassingCloseToAnAsteroidScoresAndRatesAndTwoClosePassesMakeACombo()
        {
            StartGame();
            // A pass 17 degrees off rates PERFECT! and scores about 100, between 88 and 112. Then
            // -17 makes a combo, 35 rates only GOOD!, and 90 shows no HUD text and adds nothing to
            // the score.
            string first = Pass(17);
            Assert.Contains("HUD: PERFECT!", first);
            Assert.InRange(GameUIController.instance.gameScore, 88, 112);
            Assert.Contains("HUD: COMBOx2", Pass(-17));
            Assert.Contains("HUD: GOOD!", Pass(35));
            float score = GameUIController.instance.gameScore;
            Assert.DoesNotContain("HUD", Pass(90));
            Assert.Equal(score, GameUIController.instance.gameScore);

            // A waypoint whose ray meets no plane still counts the pass, as a miss.
            var blind = Next;
            blind.layerMask = 0;
            Pass(17);
            Assert.False(blind.GetComponent<Collider>().enabled);
            Assert.Equal(score, GameUIController.instance.gameScore);

            // Frames shorter than the fixed step: a new press, whatever frame it comes in, starts from the roll the ship has.
            Time.timeScale = 0.5f;
            // One press with a drag of 120 sets a roll, which is kept as the reference once
            // released; each later press with no offset must keep that roll within 0.1 degree.
            Run("release", "drag 120 0", "wait 0.12", "release");
            float roll = Ship.eulerAngles.z;
            for (int i = 0; i < 2; i++)
            {
                Run("drag 0 0", "wait 0.12", "release");
                Assert.InRange(Wrap(Ship.eulerAngles.z - roll), -0.1f, 0.1f);
            }
        }
    
        [Fact]
        public void FullEnergyRaisesTheShieldAfterItsTipAHitCostsEnergyAndTheTerminalWins()
        {
            StartGame();
            var shield = Ship.GetComponentInChildren<ForceShield>().GetComponent<MeshRenderer>();
            string output = "";
            while (!shield.enabled)
            {
                output += Pass(17);
            }
            Assert.Contains("TipsText: Your shield is up!", output);
            Run("wait 1");
            Assert.True(GameUIController.instance.paused);
            Run("click TipsManager.Confirm", "wait 0.3");
            Assert.False(GameUIController.instance.paused);
            Assert.Equal(1, Pref("INTRO_SHIELD"));

            float energy = Manager.energySlider.value;
            // An offset of 0 flies straight at the asteroid. With the shield up, the game goes on,
            // but the energy slider falls by more than 0.4.
            Pass(0);
            Run("wait 0.5");
            Assert.False(GameUIController.instance.isGameOver);
            Assert.True(Manager.energySlider.value < energy - 0.4f);
            while (Next != null)
            {
                Pass(17);
            }
            Run("wait 2");
            Assert.True(GameUIController.instance.winningCanvas.activeSelf);

            // In a fresh game without the shield, the same hit loses, and the screen shake has
            // moved the camera from where it rests.
            StartGame();
            Vector3 rest = ScreenShakeController.instance.transform.localPosition;
            Pass(0);
            Assert.True(GameUIController.instance.losingCanvas.activeSelf);
            Assert.NotEqual(rest, ScreenShakeController.instance.transform.localPosition);
        }

        [Fact]
        public void TheRouteKeepsItsWaypointsAheadAndPutsTheTerminalAfterTheLast()
        {
            // INTRO_SHIELD starts at 1, the value the shield tip leaves once it is confirmed.
            StartGame(("INTRO_SHIELD", 1));
            var route = Manager.route;
            int passed = 0;
            for (; Next != null; passed++)
            {
                int ahead = Object.FindObjectsOfType<Waypoint>().Count(w => w.GetComponent<Collider>().enabled);
                // Live waypoints are capped at maxInScene: with a count of 10 and a maxInScene of
                // 4, four are live at first and three after eight passes.
                Assert.Equal(Math.Min(route.maxInScene, route.count + 1 - passed), ahead);
                Pass(17);
            }
            Assert.Equal(route.count + 1, passed);
            // With a count of 10 and a spawnDistance of 50, the terminal stands at z = 16 × 50 =
            // 800.
            Assert.Equal((route.count + 6) * route.spawnDistance, Find<Terminal>().transform.position.z);
        }
    }
}
