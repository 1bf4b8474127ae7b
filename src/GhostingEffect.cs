/*
 * Leaves a trail of afterimages behind a sprite. Each public entry point starts a coroutine that
 * spawns numTimes copies of the GeneralGhostingSprite prefab from the PathLogical pool, one every
 * spawnRate seconds. Each copy takes this component's current sprite and sorting layer. The
 * variants differ in where the ghost is placed and rotated, whether it is mirrored to the player's
 * facing, and whether the tint is copied. Because each spawn reads spriteRenderer at that moment,
 * ghosts show successive animation frames.
 */
using UnityEngine;
using System.Collections;

public class GhostingEffect : MonoBehaviour
{
    /// <summary>
    /// Source of the sprite copied to every ghost; when null, ghosts are still spawned but get no
    /// sprite and no SetActive call.
    /// </summary>
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Used as the ghost's x rotation only in the Beat em Up variant.
    /// </summary>
    public float rotationX;
    /// <summary>
    /// Written onto every ghost so it draws in this layer whatever the prefab's own setting.
    /// </summary>
    public string sortingLayerName = "Player";   

    /// <summary>
    /// Beat em Up
    /// </summary>
    public void GhostEffectBE(PlayerControllerBeatEmUp playerControllerBeatEmUp, int numTimes, float spawnRate)
    {
        StartCoroutine(this.GhostEffectCoroutineBE(playerControllerBeatEmUp, numTimes, spawnRate));
    }

    private IEnumerator GhostEffectCoroutineBE(PlayerControllerBeatEmUp playerControllerBeatEmUp, int numTimes, float spawnRate) // numTimes é o número de ghosts que vai aparecer
    {
        int i = 0;

        // Spawns first and then waits, so numTimes 3 with spawnRate 0.05 places ghosts at 0, 0.05
        // and 0.1 s and ends at 0.15 s; numTimes of 0 or less spawns none.
        while (i < numTimes)
        {
            CreateGhostEffectBE(playerControllerBeatEmUp);
            yield return new WaitForSeconds(spawnRate); // vai aparecendo o spawn rate entre os ghosts
            i++;
        }
    }

    private void CreateGhostEffectBE(PlayerControllerBeatEmUp playerControllerBeatEmUp)
    {
        // The prefab is looked up with Resources.Load on every spawn; the rotation keeps this
        // object's z angle but uses rotationX for x.
        Transform ghosting = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralGhostingSprite") as GameObject).transform, transform.position, Quaternion.Euler(rotationX, 0f, transform.eulerAngles.z));
        // A negative x scale mirrors the ghost to the player's facing; the scale is set outright,
        // replacing any prefab scale.
        if (playerControllerBeatEmUp.facingRight)
        {
            ghosting.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            ghosting.localScale = new Vector3(-1f, 1f, 1f);
        }

        GameObject ghostingGO = ghosting.gameObject;

        if (ghostingGO != null && transform != null)
        {
            SpriteRenderer ghostGO_SpriteRenderer = ghostingGO.GetComponent<SpriteRenderer>();
            if (ghostGO_SpriteRenderer != null && spriteRenderer != null)
            {
                ghostGO_SpriteRenderer.sprite = spriteRenderer.sprite;
                ghostGO_SpriteRenderer.sortingLayerName = sortingLayerName;
                // Only this variant copies the tint, so a flashed or faded sprite keeps its colour
                // in the trail.
                ghostGO_SpriteRenderer.color = spriteRenderer.color;

                ghostingGO.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Beat em Up Double Dragon
    /// </summary>
    public void GhostEffectBEDD(PlayerControllerBeatEmUpDD playerControllerBeatEmUpDD, int numTimes, float spawnRate)
    {
        StartCoroutine(this.GhostEffectCoroutineBEDD(playerControllerBeatEmUpDD, numTimes, spawnRate));
    }

    private IEnumerator GhostEffectCoroutineBEDD(PlayerControllerBeatEmUpDD playerControllerBeatEmUpDD, int numTimes, float spawnRate) // numTimes é o número de ghosts que vai aparecer
    {
        int i = 0;

        while (i < numTimes)
        {
            CreateGhostEffectBEDD(playerControllerBeatEmUpDD);
            yield return new WaitForSeconds(spawnRate); // vai aparecendo o spawn rate entre os ghosts
            i++;
        }
    }

    private void CreateGhostEffectBEDD(PlayerControllerBeatEmUpDD playerControllerBeatEmUpDD)
    {
        // Placed at the player's sprite rather than at this object, with no rotation, while the
        // sprite itself still comes from this component's spriteRenderer.
        Transform ghosting = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralGhostingSprite") as GameObject).transform, playerControllerBeatEmUpDD.spriteRenderer.transform.position, Quaternion.identity);
        if (playerControllerBeatEmUpDD.facingRight)
        {
            ghosting.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            ghosting.localScale = new Vector3(-1f, 1f, 1f);
        }

        GameObject ghostingGO = ghosting.gameObject;

        if (ghostingGO != null && transform != null)
        {
            SpriteRenderer ghostGO_SpriteRenderer = ghostingGO.GetComponent<SpriteRenderer>();
            if (ghostGO_SpriteRenderer != null && spriteRenderer != null)
            {
                ghostGO_SpriteRenderer.sprite = spriteRenderer.sprite;
                ghostGO_SpriteRenderer.sortingLayerName = sortingLayerName;

                ghostingGO.SetActive(true);
            }
        }
    }

    public void GhostEffect(int numTimes, float spawnRate)
    {
        StartCoroutine(this.GhostEffectCoroutine(numTimes, spawnRate));
    }

    private IEnumerator GhostEffectCoroutine(int numTimes, float spawnRate) // numTimes é o número de ghosts que vai aparecer
    {
        int i = 0;

        while (i < numTimes)
        {
            CreateGhostEffect();

            yield return new WaitForSeconds(spawnRate); // vai aparecendo o spawn rate entre os ghosts

            i++;
        }
    }

    private void CreateGhostEffect()
    {
        // Position and rotation follow this object and no scale mirroring is applied.
        Transform ghosting = PathologicalGames.PoolManager.Pools["PathLogical"].Spawn((Resources.Load("GeneralGhostingSprite") as GameObject).transform, transform.position, transform.rotation);
        GameObject ghostingGO = ghosting.gameObject;

        if (ghostingGO != null && transform != null)
        {
            SpriteRenderer ghostGO_SpriteRenderer = ghostingGO.GetComponent<SpriteRenderer>();
            if (ghostGO_SpriteRenderer != null && spriteRenderer != null)
            {
                ghostGO_SpriteRenderer.sprite = spriteRenderer.sprite;
                ghostGO_SpriteRenderer.sortingLayerName = sortingLayerName;

                ghostingGO.SetActive(true);
            }
        }
    }
}
