using UnityEngine;

/// <summary>
/// Base of the scene's "CameraFollow" cameras. Each subclass moves the camera toward its target on
/// every step and, while a shake flag is on, puts it up to shakeAmount away from there in x and y;
/// when the flag's time runs out the follow brings it back. Shake amounts are scaled by the
/// CameraShake setting as a percentage (100 = as written, 0 = none).
/// </summary>
public abstract class CameraFollowMain : MonoBehaviour
{
	public static CameraFollowMain Instance = null;

	public enum ShakeAmountType
	{
		ShakeAmountBEPunch,
		ShakeAmountBEDeadBounce,
		ShakeAmountBulletRevolver,
		ShakeAmountBulletMachineGun,
		ShakeAmountBulletBazooka,
		ShakeAmountBROLaser
	}

	/// <summary>
	/// The player to follow. The local player sets it when it spawns, or the subclass finds it.
	/// </summary>
	public PlayerController playerController;
	public Camera gameCamera;
	public Camera liquidCamera;

	/// <summary>
	/// SmoothDamp time in seconds to reach the target.
	/// </summary>
	public float smooth = 0.1f;

	/// <summary>
	/// Camera limits. The beat 'em up cameras keep x (and y, or z in 3D) between them; the spawners
	/// move the x limits to hold the camera during a wave.
	/// </summary>
	public float clampMinPosX;
	public float clampMaxPosX;
	public float clampMinPosY;
	public float clampMaxPosY;
	[HideInInspector]
	public bool cameraFreezed;

	protected Vector2 newPosition;
	protected Vector3 newPositionThree;
	protected Vector3 velocity;
	protected float amount;
	protected Vector3 currentCenterPositionAllPlayers;

	protected bool shakeBullet;
	protected bool shakeExplosion;
	protected bool shakeSpawn;
	protected float shakeBulletTime;
	protected float shakeExplosionTime;
	protected float shakeSpawnTime;
	protected float shakeAmount;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Each camera sets the time and amount for the shot types of its own game.
	/// </summary>
	public virtual void ShakeCameraBullet(ShakeAmountType shakeAmountType)
	{
	}

	/// <summary>
	/// The strongest shake. While it runs, shots and spawns do not change its amount.
	/// </summary>
	public void ShakeCameraExplosion()
	{
		shakeExplosion = true;
		shakeExplosionTime = 0.3f;
		shakeAmount = 0.3f * SettingsManager.Instance.CameraShake * 0.01f;
	}

	public void ShakeSpawn()
	{
		if (!shakeExplosion)
		{
			shakeSpawn = true;
			shakeSpawnTime = 0.5f;
			shakeAmount = 0.2f * SettingsManager.Instance.CameraShake * 0.01f;
		}
	}
}
