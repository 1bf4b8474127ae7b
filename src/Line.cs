/*
 * Draws a straight segment from A to B with three sprites: a start cap, a stretched middle and an
 * end cap. Draw must run after A, B, Thickness and the three pieces are set; it scales, rotates
 * and positions them. DecreaseAlpha starts a fade toward transparent plus a thickness pulse, and
 * stops both when the fade ends. SetTintColor must come before DecreaseAlpha, since every fade
 * color is a multiple of Tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Line : MonoBehaviour
{
    public Vector2 A;

    public Vector2 B;

    public float Thickness;

    public GameObject LineStart;

    public GameObject LineMiddle;

    public GameObject LineEnd;

    private float Alpha = 1.5f;

    private float FadeOutRate = 0.03f;

    public Line(Vector2 a, Vector2 b, float thickness)
    {
        this.A = a;
        this.B = b;
        this.Thickness = thickness;
    }

    private Color Tint
    {
        get;
        set;
    }

    public void SetTintColor(Color color)
    {
        this.Tint = color;
    }

    public void SetColor(Color color)
    {
        this.LineStart.GetComponent<SpriteRenderer>().color = color;
        this.LineMiddle.GetComponent<SpriteRenderer>().color = color;
        this.LineEnd.GetComponent<SpriteRenderer>().color = color;
    }

    /// <summary>
    /// Example: A=(0,0), B=(3,4) gives length 5 and an angle of about 53.13°. With a middle sprite
    /// 64 px wide, its x scale becomes 100·5/64 = 7.8125 and its half length 7.8125·64/2 = 250. The
    /// 0.01 factor then moves it 2.5 units along the line.
    /// </summary>
    public void Draw()
    {
        Vector2 direction = this.B - this.A;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        this.LineMiddle.transform.localScale = new Vector3(100f * (direction.magnitude / this.LineMiddle.GetComponent<SpriteRenderer>().sprite.rect.width), this.Thickness, this.LineMiddle.transform.localScale.z);
        this.LineStart.transform.localScale = new Vector3(this.LineStart.transform.localScale.x, this.Thickness, this.LineStart.transform.localScale.z);
        this.LineEnd.transform.localScale = new Vector3(this.LineEnd.transform.localScale.x, this.Thickness, this.LineEnd.transform.localScale.z);
        this.LineMiddle.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        this.LineStart.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        // The end cap is turned 180° so its sprite faces back toward the start.
        this.LineEnd.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180f));
        // All three pieces start at A and are then pushed along the direction below.
        this.LineMiddle.transform.position = new Vector3(this.A.x, this.A.y, this.LineMiddle.transform.position.z);
        this.LineStart.transform.position = new Vector3(this.A.x, this.A.y, this.LineStart.transform.position.z);
        this.LineEnd.transform.position = new Vector3(this.A.x, this.A.y, this.LineEnd.transform.position.z);
        angle *= Mathf.Deg2Rad;
        float middleHalfLength = this.LineMiddle.transform.localScale.x * this.LineMiddle.GetComponent<SpriteRenderer>().sprite.rect.width / 2f;
        float startHalfWidth = this.LineStart.transform.localScale.x * this.LineStart.GetComponent<SpriteRenderer>().sprite.rect.width / 2f;
        float endHalfWidth = this.LineEnd.transform.localScale.x * this.LineEnd.GetComponent<SpriteRenderer>().sprite.rect.width / 2f;
        // The 100 and 0.01 factors cancel, so the middle moves by half the segment length. The end
        // cap moves the full length to B, then outward by its own half width. The start cap moves
        // backward by its own half width.
        this.LineMiddle.transform.position += new Vector3(0.01f * Mathf.Cos(angle) * middleHalfLength, 0.01f * Mathf.Sin(angle) * middleHalfLength, 0f);
        this.LineStart.transform.position -= new Vector3(0.01f * Mathf.Cos(angle) * startHalfWidth, 0.01f * Mathf.Sin(angle) * startHalfWidth, 0f);
        this.LineEnd.transform.position += new Vector3(0.01f * Mathf.Cos(angle) * middleHalfLength * 2f, 0.01f * Mathf.Sin(angle) * middleHalfLength * 2f, 0f);
        this.LineEnd.transform.position += new Vector3(0.01f * Mathf.Cos(angle) * endHalfWidth, 0.01f * Mathf.Sin(angle) * endHalfWidth, 0f);
    }

    public void DecreaseAlpha()
    {
        StartCoroutine(DecreaseAlphaCoroutine());
        StartCoroutine(ScaleLineCoroutine());
    }

    /// <summary>
    /// After 0.15 s, colors go Tint·0.9, then down by 0.084 per step. init runs 1.5, 1.36 … 0.10,
    /// eleven steps 0.03 s apart, before reaching -0.04 and exiting. Color times float scales alpha
    /// too, so the line ends fully transparent.
    /// </summary>
    private IEnumerator DecreaseAlphaCoroutine()
    {
        yield return new WaitForSeconds(0.15f);
        float init = 1.5f;

        while (init > 0f)
        {
            SetColor(Tint * (init * 0.6f));
            init -= 0.14f;
            yield return new WaitForSeconds(0.03f);
        }

        SetColor(Tint * 0f);
        // This also ends ScaleLineCoroutine, which has no exit of its own.
        StopAllCoroutines();
    }

    /// <summary>
    /// Each 0.1 s cycle adds 0.5 to every piece's y scale, then subtracts 0.6. The line pulses
    /// while its thickness drops by 0.1 per cycle, about four to five cycles over the roughly 0.48
    /// s fade.
    /// </summary>
    private IEnumerator ScaleLineCoroutine()
    {
        while (true)
        {
            this.LineStart.transform.localScale += new Vector3(0f, 0.1f, 0f);
            this.LineMiddle.transform.localScale += new Vector3(0f, 0.1f, 0f);
            this.LineEnd.transform.localScale += new Vector3(0f, 0.1f, 0f);

            this.LineStart.transform.localScale += new Vector3(0f, 0.2f, 0f);
            this.LineMiddle.transform.localScale += new Vector3(0f, 0.2f, 0f);
            this.LineEnd.transform.localScale += new Vector3(0f, 0.2f, 0f);

            this.LineStart.transform.localScale += new Vector3(0f, 0.2f, 0f);
            this.LineMiddle.transform.localScale += new Vector3(0f, 0.2f, 0f);
            this.LineEnd.transform.localScale += new Vector3(0f, 0.2f, 0f);

            yield return new WaitForSeconds(0.05f);

            this.LineStart.transform.localScale += new Vector3(0f, -0.1f, 0f);
            this.LineMiddle.transform.localScale += new Vector3(0f, -0.1f, 0f);
            this.LineEnd.transform.localScale += new Vector3(0f, -0.1f, 0f);

            this.LineStart.transform.localScale += new Vector3(0f, -0.2f, 0f);
            this.LineMiddle.transform.localScale += new Vector3(0f, -0.2f, 0f);
            this.LineEnd.transform.localScale += new Vector3(0f, -0.2f, 0f);

            this.LineStart.transform.localScale += new Vector3(0f, -0.3f, 0f);
            this.LineMiddle.transform.localScale += new Vector3(0f, -0.3f, 0f);
            this.LineEnd.transform.localScale += new Vector3(0f, -0.3f, 0f);
            yield return new WaitForSeconds(0.05f);
        }
    }
}
