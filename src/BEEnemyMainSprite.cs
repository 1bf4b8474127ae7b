/*
 * Passes its public calls to the BEEnemyMain found on a parent in Start. It also adds a
 * punch-sized camera shake and the dead-bounce sound.
 */
using UnityEngine;

public class BEEnemyMainSprite : MonoBehaviour
{
    public BEEnemyMain beEnemyMain;

    void Start()
    {
        beEnemyMain = GetComponentInParent<BEEnemyMain>();
    }

    public void ResetSpeed()
    {
        beEnemyMain.ResetSpeed();
    }

    public void ZeroSpeed()
    {
        beEnemyMain.ZeroSpeed();
    }

    public void ShakeCamera()
    {
        CameraFollowMain.Instance.ShakeCameraBullet(CameraFollowMain.ShakeAmountType.ShakeAmountBEPunch);
    }

    public void PlayAudioDeadBounce()
    {
        AudioManager.Instance.EnemyDeadBounce();
    }
}
