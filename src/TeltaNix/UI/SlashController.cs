/*
 * Asks ServicesManager to RemoveSlash and starts music, each only when that instance exists.
 */
using TeltaNix.Audio;
using TeltaNix.Bridge;

using UnityEngine;

namespace TeltaNix.UI
{
	public class SlashController : MonoBehaviour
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
	}
}
