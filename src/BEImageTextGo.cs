using UnityEngine;

/// <summary>
/// The "GO" sign of a beat 'em up level, shown after a wave is cleared. The spawners drive its
/// animator with the Blink and Hide triggers.
/// </summary>
public class BEImageTextGo : MonoBehaviour
{
	public static BEImageTextGo Instance = null;

	[HideInInspector]
	public Animator animator;

	void Awake()
	{
		Instance = this;
		animator = GetComponent<Animator>();
	}
}
