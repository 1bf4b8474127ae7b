using UnityEngine;

/// <summary>
/// One line that fades out. Alpha starts at 1.5 and drops by 0.03 per UpdateBolt, so IsComplete is
/// true after 50 calls.
/// </summary>
public class LightningBoltOneLine : MonoBehaviour {	
	#region variables
	private GameObject					line;
	public GameObject					LinePrefab;
	#endregion

	public float Alpha {
		get;set;
	}

	public float FadeOutRate {
		get;set;
	}

	public Color Tint {
		get;set;
	}

	/// <summary>
	/// Start and End read the instantiated copy's Line, the one ActivateBolt moves.
	/// </summary>
	public Vector2 Start{
		get{ return line.GetComponent<Line>().A; }
	}

	public Vector2 End{
		get{ return line.GetComponent<Line>().B; }
	}

	public bool IsComplete {
		get { return Alpha <= 0f; }
	}
	#region initialize

	public void Initialize() {
		// Call Initialize before ActivateBolt, Draw, DeactivateLine, GetPoint, Start or End,
		// because line stays null until then.
		line = (GameObject)Instantiate(LinePrefab);
		line.transform.parent = transform;
		line.SetActive(false);
	}

	//Activates the energy circle around a player when he gets shot by an enemy (Sniper for example)
	public void ActivateBolt(Vector2 source, Vector2 dest, Color color, float thickness) {
		Tint = color;
		Alpha = 1.5f;
		FadeOutRate = 0.03f;
		activateLine(source, dest, thickness);
	}
	#endregion

	#region deactivate line
	//Deactivates the energy circle around a player when he doesn't get shot by an enemy (Sniper for example)
	public void DeactivateLine() {
		line.SetActive(false);
	}
	#endregion

	#region actvate line

	void activateLine(Vector2 A, Vector2 B, float thickness) {
		line.SetActive(true);
		Line L = line.GetComponent<Line>();
		L.SetColor(Color.white);
		L.A = A;
		L.B = B;
		L.Thickness = thickness;
	}
	#endregion

	#region draw
	//Drawing the particle system around the player when he gets shot by an enemy (Sniper for example)
	public void Draw() {
		if (Alpha <= 0f)
			return;
		Line L = line.GetComponent<Line>();
		// The color and its alpha are scaled together. At Alpha 1.5 the factor is 0.9, and at 0.5
		// it is 0.3.
		L.SetColor(Tint * (Alpha * 0.6f));
		L.Draw();
	}
	#endregion
	#region update
	//Used to lower the brightness of the particle system around the player when he gets shot by an enemy (Sniper for example)
	public void UpdateBolt() {
		Alpha -= FadeOutRate;
	}
	#endregion

	#region get point

	//Only here to make Boltcontroller work
	public Vector2 GetPoint(float position)
	{
		Vector2 start = Start;
		
		float dist = Vector2.Distance(start, End);
		Vector2 distDir = (End - start) / dist;
		position *= dist;
		float startDot = Vector2.Dot(line.GetComponent<Line>().A - start, distDir);
		float endDot = Vector2.Dot(line.GetComponent<Line>().B - start, distDir);
		// Start and End are the copy's ends, so factor equals position: 0.5 returns the midpoint.
		float factor = (position - startDot) / (endDot - startDot);
		return Vector2.Lerp(line.GetComponent<Line>().A, line.GetComponent<Line>().B, factor);
	}
	#endregion
}
