using UnityEngine;

/*Script used to destroy gameObjects(e.g. Particle systems) after a certain time */
public class DestroyGO : MonoBehaviour {

	public float lifeTime = 0.5f;

	#region on enable

	void OnEnable () {
		// lifeTime is in seconds and is rearmed on every enable. The object is destroyed, not
		// pooled.
		Invoke("Destroy",lifeTime);
	}
	#endregion
	#region destroy

	void Destroy(){
		Destroy(gameObject);
	}
	#endregion
	#region cancel Invoke destroy

	/// <summary>
	/// Call this before lifeTime runs out to keep the object alive.
	/// </summary>
	public void CancelInvokeDestroy(){
		CancelInvoke("Destroy");
	}
	#endregion
}
