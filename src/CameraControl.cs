/*
 * Data structs for an optional bounded area and camera placement.
 */
using UnityEngine;

struct BoundedArea {
	public bool hasArea;
	public Vector3 topRight, bottomLeft;
};

struct CameraPositioning {
	public float orthographicSize;
	public Vector3 position;
};
