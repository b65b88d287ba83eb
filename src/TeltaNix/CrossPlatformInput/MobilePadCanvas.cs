/*
 * Fades the touch pad canvas out when the game pauses and back in when it resumes, 0.2 s each way.
 * Start waits for the GameUIController singleton, then records the last state as paused, so an
 * unpaused game triggers a fade-in on the next check.
 */
using UnityEngine;
using System.Collections;
using TeltaNix.UI;

namespace TeltaNix.CrossPlatformInput
{
    public class MobilePadCanvas : FadingCanvas
    {
        private bool isLastFramePaused;
        
        IEnumerator Start()
        {
            while (!GameUIController.IsInstanceExists)
            {
                yield return new WaitForEndOfFrame();
            }
            isLastFramePaused = true;
        }

        void Update()
        {
            // Acting only on a change keeps the fades from restarting every frame.
            if (isLastFramePaused != GameUIController.instance.paused)
            {
                if (GameUIController.instance.paused)
                {
                    FadeOut(0.2f);
                }
                else
                {
                    FadeIn(0.2f);
                }
            }
            isLastFramePaused = GameUIController.instance.paused;
        }
    }
}
