/*
 * Asks AdsManager to show a native ad when it exists; does nothing otherwise.
 */
using TeltaNix.Bridge;

using UnityEngine;

namespace TeltaNix.UI
{
	public class ShowNativeAd : MonoBehaviour
	{

		public void ShowAd()
		{
			if (AdsManager.IsInstanceExists)
			{
				AdsManager.instance.ShowNativeAd();
			}
		}
	}
}
