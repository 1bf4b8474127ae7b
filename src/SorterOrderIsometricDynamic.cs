/*
 * Depth-sorts a moving sprite by setting its z from its y every LateUpdate, which runs after the
 * frame's Update calls have moved it.
 */
using UnityEngine;

public class SorterOrderIsometricDynamic : MonoBehaviour {

    [SerializeField]
    private float m_floorHeight;
    private float m_spriteLowerBound;
    private float m_spriteHalfWidth;

	void Start () {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        m_spriteLowerBound = spriteRenderer.bounds.size.y * 0.5f;
        m_spriteHalfWidth = spriteRenderer.bounds.size.x * 0.5f;
        // z is y minus half the world-space sprite height plus m_floorHeight. For example, y 2,
        // height 1 and floor 0 give z 1.5, so sprites lower on screen get a smaller z.
        transform.position = new Vector3(transform.position.x, transform.position.y,
            transform.position.y - m_spriteLowerBound + m_floorHeight);

	}

	void LateUpdate () {
        transform.position = new Vector3(transform.position.x, transform.position.y,
            transform.position.y - m_spriteLowerBound + m_floorHeight);
    }
}
