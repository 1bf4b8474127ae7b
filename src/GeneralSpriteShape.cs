/*
 * Drives the look of a sprite object. On start it tags itself SpriteShape and runs an endless
 * pulse that grows and shrinks its scale. SetSpriteShape swaps the sprite and base scale according
 * to the level's light style, and OnDead plays a shrink-to-nothing animation. All of these write
 * transform.localScale directly. A pulse still running when SetSpriteShape or OnDead sets a new
 * scale keeps adding to and subtracting from that new base.
 */
using System;
using System.Collections;
using UnityEngine;

public class GeneralSpriteShape : MonoBehaviour
{
    [HideInInspector]
    public float localScaleX = 1f;
    [HideInInspector]
    public float localScaleY = 1f;
    /// <summary>
    /// Base scales applied by SetSpriteShape, one pair per sprite style; styles 4 and 5 reuse the
    /// CircularOneColor pair.
    /// </summary>
    public float localScaleXCircularLiquid = 0.7f;
    public float localScaleYCircularLiquid = 0.7f;
    public float localScaleXCircularOneColor = 1f;
    public float localScaleYCircularOneColor = 1f;
    public float localScaleXCircularTwoColors = 1f;
    public float localScaleYCircularTwoColors = 1f;
    void Start()
    {
        this.gameObject.tag = "SpriteShape";
        StartCoroutine(ScaleSpriteShapePlayer());
    }

    /// <summary>
    /// Pulses the scale forever: two steps of +0.05, then two of -0.05, so each cycle returns x and
    /// y to where they started (e.g. 1 → 1.1 → 1) and leaves z alone.
    /// </summary>
    private IEnumerator ScaleSpriteShapePlayer()
    {
        while (true)
        {
            for (int iteration = 0; iteration < 2; iteration++)
            {
                this.transform.localScale += new Vector3(0.05f, 0.05f, 0f);
                // The random wait is far shorter than a frame, so each step resumes on a later
                // frame and one full cycle spans about four frames.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.00000000000001f, 0.00000000000005f));

            }
            for (int iteration = 0; iteration < 2; iteration++)
            {
                this.transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.00000000000001f, 0.00000000000005f));
            }
        }
    }

    private IEnumerator ScaleSpriteShapeObstacle()
    {
        while (true)
        {
            for (int i = 0; i < 2; i++)
            {
                this.transform.localScale += new Vector3(0.03f, 0.03f, 0f);
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.00000000000001f, 0.00000000000005f));
            }
            for (int j = 0; j < 2; j++)
            {
                this.transform.localScale -= new Vector3(0.03f, 0.03f, 0f);
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.00000000000001f, 0.00000000000005f));
            }
        }
    }
    public void OnDead()
    {
        StartCoroutine(OnDeadCoroutine());
    }
    /// <summary>
    /// Jumps to scale 3, with z becoming 0 through the Vector2 conversion, then waits briefly. It
    /// then subtracts 0.5 per step: 3, 2.5, 2, 1.5, 1, 0.5, 0, leaving the loop at exactly 0 after
    /// six steps.
    /// </summary>
    private IEnumerator OnDeadCoroutine()
    {
        this.transform.localScale = new Vector2(3f, 3f);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.02f));
        while (this.transform.localScale.x > 0f)
        {
            this.transform.localScale -= new Vector3(0.5f, 0.5f, 0f);
            yield return new WaitForSeconds(0.000001f);
        }
    }

    /// <summary>
    /// Picks the sprite and base scale from LevelManager's lightEffectStyle; values outside 1–5
    /// change nothing. Any pulse offset currently in localScale is overwritten by the new base.
    /// </summary>
    public void SetSpriteShape()
    {
        switch (LevelManager.Instance.lightEffectStyle)
        {
            case 1:
                this.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeCircularLiquid;
                this.transform.localScale = new Vector3(localScaleXCircularLiquid, localScaleYCircularLiquid, 0f);
                break;
            case 2:
                this.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeCircularOneColor;
                this.transform.localScale = new Vector3(localScaleXCircularOneColor, localScaleYCircularOneColor, 0f);
                // In styles 2 and 3, objects carrying one of these tags are hidden and their
                // coroutines stopped, so they neither show nor keep pulsing. The tag tested is
                // whatever the object carries at call time; Start sets it to SpriteShape.
                if (this.gameObject.CompareTag("EnemyLive") || this.gameObject.CompareTag("EnemyDead") || this.gameObject.CompareTag("EnemyLiveBoss") || this.gameObject.CompareTag("Bullet") || this.gameObject.CompareTag("PickupItem"))
                {
                    this.gameObject.SetActive(false);
                    StopAllCoroutines();
                }
                break;
            case 3:
                this.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeCircularTwoColors;
                this.transform.localScale = new Vector3(localScaleXCircularTwoColors, localScaleYCircularTwoColors, 0f);
                if (this.gameObject.CompareTag("EnemyLive") || this.gameObject.CompareTag("EnemyDead") || this.gameObject.CompareTag("EnemyLiveBoss") || this.gameObject.CompareTag("Bullet") || this.gameObject.CompareTag("PickupItem"))
                {
                    this.gameObject.SetActive(false);
                    StopAllCoroutines();
                }
                break;
            case 4:
                this.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeElipseOneColor;
                this.transform.localScale = new Vector3(localScaleXCircularOneColor, localScaleYCircularOneColor, 0f);
                break;
            case 5:
                this.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.spriteShapeElipseThreeColors;
                this.transform.localScale = new Vector3(localScaleXCircularOneColor, localScaleYCircularOneColor, 0f);
                break;

        }
    }
}
