/*
 * Each frame pushes the inspector value, clamped to 0..100, into Time.timeScale.
 */
using UnityEngine;

public sealed class TimeScale : MonoBehaviour {

	[SerializeField]
	float m_timeScale = 1f;

	void Update() {
		Time.timeScale = Mathf.Clamp(m_timeScale, 0f, 100f);
	}
}
