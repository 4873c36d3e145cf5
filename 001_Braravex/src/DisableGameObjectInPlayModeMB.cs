/*
 * Deactivates its own GameObject as soon as Awake runs, so it stays hidden during play.
 */
using UnityEngine;

public class DisableGameObjectInPlayModeMB : MonoBehaviour 
{
	void Awake () 
	{
		this.gameObject.SetActive(false);
	}
}
