/*
 * Calls Messenger.Cleanup whenever this component is disabled or destroyed.
 */
using UnityEngine;

public sealed class PreserveMessenger : MonoBehaviour
{
	void Awake()
	{
	}

	public void OnDisable()
	{
		Messenger.Cleanup();
	}
}
