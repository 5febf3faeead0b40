/*
 * One cutscene shot: its camera supplies the position and size.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScenePart : Script {
	public float timeToNext = 2.0f;
	public Interpolation interpolationToNext;
	public FadeType[] types;
}
