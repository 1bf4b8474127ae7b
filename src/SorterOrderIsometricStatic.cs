/*
 * Sets z once at Start to y minus half the sprite's world height plus m_floorHeight. It suits
 * sprites that stay put: an object that later moves keeps its old z.
 */
using UnityEngine;

public class SorterOrderIsometricStatic : MonoBehaviour 
{
    [SerializeField]
    private float m_floorHeight;
    private float m_spriteLowerBound;
    private float m_spriteHalfWidth;

    void Start () 
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        m_spriteLowerBound = spriteRenderer.bounds.size.y * 0.5f;
        m_spriteHalfWidth = spriteRenderer.bounds.size.x * 0.5f;
        transform.position = new Vector3(transform.position.x, transform.position.y,
            transform.position.y - m_spriteLowerBound + m_floorHeight);
    }
}
