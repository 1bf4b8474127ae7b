/*
 * Passes Destroy on to the linked Bullet, which despawns it.
 */
using UnityEngine;

public class BulletSprite : MonoBehaviour{
	#region variables
	public Bullet	bullet;
	#endregion
	#region destroy

	public void Destroy(){
		bullet.Destroy();
	}
	#endregion
}
