/*
 * Each physics step, shows one child sprite chosen by where the wall sits between Wall.MinX and
 * MaxX, and broadcasts that normalized position. At start the child sprites are sorted by name,
 * reversed, and the last one is dropped.
 */
using UnityEngine;
using System;

public class WallFaceChanger : MonoBehaviour {

	private SpriteRenderer[] _faces;
	private int _prevFace;

	private Wall _wall;

	public static event Action<float> OnNormalizedWallPositionChange;

	void Start () {
		_wall = GetComponent<Wall> ();
		_faces = GetComponentsInChildren<SpriteRenderer> ();
		Array.Sort (_faces, new PlayerSpriteReplacer.GameObjectNameComparer ());
		Array.Reverse (_faces);
		Array.Resize(ref _faces, _faces.Length - 1);
		_prevFace = -1;
	}

	void FixedUpdate () {
		UpdateFace ();
	}

	void UpdateFace(){
		float normalizedWallPosition = GetNormalizedWallPosition ();
		// For example, with 5 faces a position of 0.3 gives ceil(1.2) = 2, and positions above 1
		// are capped at 4.
		int i = Math.Min (Mathf.CeilToInt (normalizedWallPosition * (_faces.Length - 1)), _faces.Length - 1);

		if (OnNormalizedWallPositionChange != null)
			OnNormalizedWallPositionChange (normalizedWallPosition);

		if (_prevFace == i)
			return;
		
		Debug.Log ("_faces.Length " + _faces.Length);
		Debug.Log("_prevFace " + _prevFace);
		Debug.Log ("i " + i);

		// -1 means no face has been shown yet, so there is none to hide.
		if (_prevFace != -1)
			_faces [_prevFace].enabled = false;

		_faces [i].enabled = true;
		_prevFace = i;
	}

	float GetNormalizedWallPosition(){
		return (transform.position.x - _wall.MinX) / (_wall.MaxX - _wall.MinX);
	}
}
