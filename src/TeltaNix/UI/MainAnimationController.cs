/*
 * Three forwards from this object to managers, each skipped when that manager instance does not
 * exist. RemoveSlash also starts music. StartAnimationEnded loads build index 1.
 */
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Manager;

using UnityEngine;

namespace TeltaNix.UI
{
	public class MainAnimationController : MonoBehaviour
	{
		public void RemoveSlash()
		{
			if (ServicesManager.IsInstanceExists)
			{
				ServicesManager.instance.RemoveSlash();
			}

			if (AudioPlayer.IsInstanceExists)
			{
				AudioPlayer.instance.PlayMusic();
			}
		}

		public void AnimationEnded()
		{
			if (MainUIController.IsInstanceExists)
			{
				MainUIController.instance.OnAnimationEnded();
			}
		}

		public void StartAnimationEnded()
		{
			if (SceneLoadManager.IsInstanceExists)
			{
				SceneLoadManager.instance.LoadSceneById(1, false, false);
			}
		}
	}
}
