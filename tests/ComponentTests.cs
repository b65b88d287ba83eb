/*
 * Checks single components: the joystick and pad inside a game started through the host, and the
 * score board and effects on bare objects run with Engine.Run and Engine.Frame. Each assertion
 * reads a result the player would see: an input axis, canvas alpha, text, a light, audio pitch, a
 * rotation or Time.timeScale.
 */
using System.Reflection;
using EpicToonFX;
using TeltaNix.CrossPlatformInput;
using TeltaNix.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

namespace TeltaNix.Tests
{
    public class ComponentTests : Play
    {
        [Fact]
        public void TheJoystickFeedsItsAxesAndThePadFadesOutOnPauseAndBackOnResume()
        {
            Start("stars", 1, ("THE_STAR_INTRO_SKIP", 1));
            ToGame();
            var pad = Find<MobilePadCanvas>().GetComponent<CanvasGroup>();
            Run("wait 0.5");
            Assert.Equal(1, pad.alpha);
            Run("drag 40 0");
            // A 40-pixel horizontal drag is expected to give half of the horizontal axis and none
            // of the vertical.
            Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal"));
            Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"));
            Run("release");
            Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));

            Run("click GameUIController.PauseGame", "wait 0.5");
            Assert.Equal(0, pad.alpha);
            // The pad hides by fading: its alpha reaches 0 while its object stays active.
            Assert.True(pad.gameObject.activeSelf);
            Run("click GameUIController.ResumeGame", "wait 0.5");
            Assert.Equal(1, pad.alpha);
        }

        [Fact]
        public void TheScoreBoardShowsTheNewScoreOnceItsFadeHasRun()
        {
            var text = new GameObject("ScoreText").AddComponent<Text>();
            var board = text.gameObject.AddComponent<ScoreBoard>();
            board.scoreFormat = "{0:F0}";
            board.UpdateScore(120);
            // Two tenths of a second let the board's fade run, after which the F0 text reads 120
            // at full alpha.
            Engine.Run(0.2f);
            Assert.Equal("120", text.text);
            Assert.Equal(1, text.color.a);
        }

        [Fact]
        public void TheEffectsFadeTheLightRandomizeThePitchSpinKeepHeadingAndClampTheTimeScale()
        {
            var impact = new GameObject("Impact");
            impact.AddComponent<Light>();
            impact.AddComponent<ETFXLightFade>().life = 0.2f;
            var source = impact.AddComponent<AudioSource>();
            impact.AddComponent<ETFXPitchRandomizer>();
            var portal = new GameObject("Portal").AddComponent<ETFXRotation>();
            portal.rotateVector = new Vector3(0, 90, 0);
            var ship = new GameObject("Ship");
            ship.transform.Rotate(new Vector3(0, 30, 0));
            var part = new GameObject("Part");
            part.transform.parent = ship.transform;
            part.AddComponent<WontRotate>();

            Engine.Run(0.3f);
            Assert.Null(impact.GetComponent<Light>());
            // Only the Light component goes after its 0.2-second life; the object itself stays.
            Assert.True(impact != null);
            Assert.InRange(source.pitch, 0.9f, 1.1f);
            Assert.NotEqual(1f, source.pitch);
            Engine.Run(0.7f);
            // After 0.3 and then 0.7 seconds, a rotateVector of 90 on y has turned the portal 90
            // degrees, so the rate is per second.
            Assert.InRange(portal.transform.eulerAngles.y, 89.9f, 90.1f);
            ship.transform.Rotate(new Vector3(0, 45, 0));
            Engine.Frame();
            // The parent has turned 30 and then 45 degrees, yet one frame later the child's world
            // rotation is back within 0.1 degree of identity.
            Assert.True(Quaternion.Angle(part.transform.rotation, Quaternion.identity) < 0.1f);

            var scale = new GameObject("TimeScale").AddComponent<TimeScale>();
            var field = typeof(TimeScale).GetField("m_timeScale", BindingFlags.NonPublic | BindingFlags.Instance);
            // The private field is set by reflection, and each frame clamps it into
            // Time.timeScale: 200 gives 100, -5 gives 0, and 0.5 stays 0.5.
            foreach (var (set, expected) in new[] { (200f, 100f), (-5f, 0f), (0.5f, 0.5f) })
            {
                field.SetValue(scale, set);
                Engine.Frame();
                Assert.Equal(expected, Time.timeScale);
            }
        }
    }
}
