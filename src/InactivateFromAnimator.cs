/*
 * Despawns this object into the PathLogical pool when Destroy runs, unless it is already inactive.
 */
using UnityEngine;
using PathologicalGames;

public class InactivateFromAnimator : MonoBehaviour
{
    private bool isVisible;
    private float elapsedTime;

    private void Destroy()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        PoolManager.Pools["PathLogical"].Despawn(transform);
    }
}
