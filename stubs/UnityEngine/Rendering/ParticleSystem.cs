// Stand-in for UnityEngine.ParticleSystem (plain .NET replacement; no particles are simulated or drawn).
// It keeps its settings (the main and emission modules write through to it, as in Unity) and whether it
// plays: from Play until Stop, or until its duration has passed when it does not loop. Emit counts particles.
namespace UnityEngine
{
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

	public sealed class ParticleSystem : Component
	{
		internal float durationValue = 5f;
		internal bool loopValue = true;
		internal bool playOnAwakeValue = true;
		internal MinMaxGradient startColorValue = new MinMaxGradient(Color.white);
		internal MinMaxCurve startSizeValue = new MinMaxCurve(1f);
		internal MinMaxCurve startSpeedValue = new MinMaxCurve(5f);
		internal MinMaxCurve startLifetimeValue = new MinMaxCurve(5f);
		internal MinMaxCurve startRotationValue = new MinMaxCurve(0f);
		internal MinMaxCurve gravityModifierValue = new MinMaxCurve(0f);
		internal float simulationSpeedValue = 1f;
		internal int maxParticlesValue = 1000;
		internal ParticleSystemSimulationSpace simulationSpaceValue;
		internal bool emissionEnabled = true;
		internal MinMaxCurve rateOverTimeValue = new MinMaxCurve(10f);

		// A system plays on awake unless told otherwise; the clock starts at its first Play.
		bool playing = true;
		bool paused;
		float playStart = float.NaN;
		int emitted;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		/// <summary>Until its first Play a system plays on awake (if playOnAwake); after Play it plays until Stop, or for its duration and its particles' lifetime when it does not loop.</summary>
		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (float.IsNaN(playStart)) return playOnAwakeValue;
				// Uses scaled Time.time and ignores simulationSpeed, which in Unity speeds or
				// slows playback.
				return loopValue || Time.time - playStart < durationValue + startLifetimeValue.constantMax - 1e-4f;
			}
		}

		public bool isStopped { get { return !isPlaying && !paused; } }
		public bool isPaused { get { return paused; } }
		public bool isEmitting { get { return isPlaying && emissionEnabled; } }
		/// <summary>
		/// Counts only particles given to Emit, capped at maxParticles, and shows 0 once the system
		/// is neither playing nor paused; Unity counts live particles, including those from the
		/// emission rate.
		/// </summary>
		public int particleCount { get { return isPlaying || paused ? emitted : 0; } }
		/// <summary>
		/// Capped at the duration rather than wrapping back to 0 on each loop as in Unity.
		/// </summary>
		public float time { get { return float.IsNaN(playStart) ? 0f : Mathf.Min(Time.time - playStart, durationValue); } set { playStart = Time.time - value; } }

		public Color startColor { get { return startColorValue.color; } set { startColorValue = new MinMaxGradient(value); } }
		public float startSize { get { return startSizeValue.constant; } set { startSizeValue = new MinMaxCurve(value); } }
		public float startSpeed { get { return startSpeedValue.constant; } set { startSpeedValue = new MinMaxCurve(value); } }
		public float startLifetime { get { return startLifetimeValue.constant; } set { startLifetimeValue = new MinMaxCurve(value); } }
		public float duration { get { return durationValue; } }
		public bool loop { get { return loopValue; } set { loopValue = value; } }
		public bool playOnAwake { get { return playOnAwakeValue; } set { playOnAwakeValue = value; } }
		public float playbackSpeed { get { return simulationSpeedValue; } set { simulationSpeedValue = value; } }
		public bool enableEmission { get { return emissionEnabled; } set { emissionEnabled = value; } }
		public float emissionRate { get { return rateOverTimeValue.constant; } set { rateOverTimeValue = new MinMaxCurve(value); } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			// Playing again from pause keeps the old start, so time spent paused counts towards
			// the duration here; Unity's clock stops while paused.
			if (!paused) { playStart = Time.time; emitted = 0; }
			playing = true;
			paused = false;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			playing = false;
			paused = false;
			if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) emitted = 0;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false, stopBehavior);
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (isPlaying) paused = true; if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false); }

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { emitted = 0; if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false); }

		public bool IsAlive() { return IsAlive(true); }
		/// <summary>
		/// withChildren is ignored and no particle is checked, unlike Unity, which also asks the
		/// children and counts live particles.
		/// </summary>
		public bool IsAlive(bool withChildren) { return isPlaying || paused; }

		public void Emit(int count) { if (count > 0) emitted = Mathf.Min(maxParticlesValue, emitted + count); }

		public void Simulate(float t) { Simulate(t, true, true); }
		/// <summary>
		/// Only moves the clock, and only on restart; Unity also advances the particles and leaves
		/// the system paused.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) { if (restart) playStart = Time.time - t; }

		ParticleSystem[] Children()
		{
			ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>(true);
			System.Collections.Generic.List<ParticleSystem> list = new System.Collections.Generic.List<ParticleSystem>();
			foreach (ParticleSystem p in all) if (p != this) list.Add(p);
			return list.ToArray();
		}

		/// <summary>The main settings; a view that writes through to its system, as in Unity.</summary>
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }

			public float duration { get { return ps.durationValue; } set { ps.durationValue = value; } }
			public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
			public bool playOnAwake { get { return ps.playOnAwakeValue; } set { ps.playOnAwakeValue = value; } }
			public MinMaxGradient startColor { get { return ps.startColorValue; } set { ps.startColorValue = value; } }
			public MinMaxCurve startSize { get { return ps.startSizeValue; } set { ps.startSizeValue = value; } }
			public MinMaxCurve startSpeed { get { return ps.startSpeedValue; } set { ps.startSpeedValue = value; } }
			public MinMaxCurve startLifetime { get { return ps.startLifetimeValue; } set { ps.startLifetimeValue = value; } }
			public MinMaxCurve startRotation { get { return ps.startRotationValue; } set { ps.startRotationValue = value; } }
			public MinMaxCurve gravityModifier { get { return ps.gravityModifierValue; } set { ps.gravityModifierValue = value; } }
			public float simulationSpeed { get { return ps.simulationSpeedValue; } set { ps.simulationSpeedValue = value; } }
			public int maxParticles { get { return ps.maxParticlesValue; } set { ps.maxParticlesValue = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return ps.simulationSpaceValue; } set { ps.simulationSpaceValue = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

			public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return ps.rateOverTimeValue; } set { ps.rateOverTimeValue = value; } }
			public float rateOverTimeMultiplier { get { return ps.rateOverTimeValue.constant; } set { ps.rateOverTimeValue = new MinMaxCurve(value); } }
		}

		/// <summary>A value or a range of values (curves are not evaluated here).</summary>
		public struct MinMaxCurve
		{
			public float constant { get; set; }
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public float curveMultiplier { get; set; }

			public MinMaxCurve(float constant) : this() { this.constant = constant; constantMin = constant; constantMax = constant; curveMultiplier = 1f; }
			public MinMaxCurve(float min, float max) : this() { constant = max; constantMin = min; constantMax = max; curveMultiplier = 1f; }

			public float Evaluate(float time) { return constant; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		/// <summary>A color or a range of colors (gradients are not evaluated here).</summary>
		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public Color colorMin { get; set; }
			public Color colorMax { get; set; }

			public MinMaxGradient(Color color) : this() { this.color = color; colorMin = color; colorMax = color; }
			public MinMaxGradient(Color min, Color max) : this() { color = max; colorMin = min; colorMax = max; }

			public Color Evaluate(float time) { return color; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
