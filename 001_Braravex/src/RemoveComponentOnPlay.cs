using UnityEngine;

/// <summary>
/// Destroys the assigned component when play starts; null does nothing.
/// </summary>
public class RemoveComponentOnPlay : MonoBehaviour 
{
	public Component component;

	// Use this for initialization
	void Awake () 
	{
		if(component != null)
		{
			Destroy(this.component);
		}
	}
}
