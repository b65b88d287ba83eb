/*
 * Waits frame by frame until ServicesManager exists, then keeps this object active only if
 * PrivacyPolicyEnabled returns true.
 */
using TeltaNix.Bridge;
using TeltaNix.Utils;

using UnityEngine;
using System.Collections;

namespace TeltaNix.UI
{
	public class PrivacyPolicySwitch : MonoBehaviour
	{
		IEnumerator Start()
		{
			while(!ServicesManager.IsInstanceExists)
			{
				yield return new WaitForEndOfFrame();
			}

			gameObject.SetActive(ServicesManager.instance.PrivacyPolicyEnabled());
		}
	}
}
