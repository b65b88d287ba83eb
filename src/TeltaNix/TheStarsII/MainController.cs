/*
 * Main menu controller that tints its backdrop with the shared gradient color and starts the game
 * once. Later StartGame calls return early. The first one plays the start clip, fires the opening
 * animator's StartGame trigger and fades the main panel out over 0.2 seconds.
 */
using UnityEngine;
using TeltaNix.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.TheStarsII
{
    public class MainController : MainUIController
    {
        public MeshRenderer meshRenderer;

        public AudioClip startGameClip;

        protected override void Start()
        {
            base.Start();

            meshRenderer.material.SetColor("_TintColor", GradientManager.instance.GetCurrentColor());
        }

        public override void StartGame()
        {
            if (isGameStarted)
                return;

            isGameStarted = true;

            if (AudioPlayer.IsInstanceExists)
            {
                AudioPlayer.instance.PlaySFX(startGameClip);
            }

            openningAnimator.SetTrigger("StartGame");
            mainPanel.FadeOut(0.2f, unlockFaded: true);
        }
    }
}
