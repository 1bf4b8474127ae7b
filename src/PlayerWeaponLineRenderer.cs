/*
 * Draws a two-point line each frame from startPos along this object's right axis to the first 2D
 * hit within 200 units.
 */
using UnityEngine;

public class PlayerWeaponLineRenderer : MonoBehaviour {

	private LineRenderer lineRenderer;
	private RaycastHit2D raycastHit2D;
	private int vertCount;
	public GameObject startPos;
	/// <summary>
	/// Layer mask for the raycast; only colliders on the layers it includes can stop the line.
	/// </summary>
	private int mask = -646145;

	private void Start () {
		lineRenderer = GetComponent <LineRenderer> ();
		lineRenderer.sortingLayerName = "Foreground";
		lineRenderer.sortingOrder = 0;
		vertCount = 2;
		lineRenderer.SetWidth (0.04f, 0.04f);

		// Moves startPos to a fixed world point once, at start.
		startPos.transform.position = new Vector2 (1.3f, 0.23f);
	}

	private void Update () {
		raycastHit2D = Physics2D.Raycast (startPos.transform.position, transform.right, 200, mask);

		lineRenderer.SetVertexCount (vertCount);
		lineRenderer.SetPosition (0, startPos.transform.position);
		// When nothing is hit, the line is drawn the whole 200 units along the aim.
		if (raycastHit2D.collider != null)
			lineRenderer.SetPosition (1, raycastHit2D.point);
		else
			lineRenderer.SetPosition (1, startPos.transform.position + transform.right * 200);
	}
}
