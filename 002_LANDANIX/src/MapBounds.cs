using System;
using UnityEngine;

public class MapBounds
{
	public MapCoord MinCoord;
	public MapCoord MaxCoord;

	public Vector3 WorldCentre { get { throw new NotImplementedException(); } }
	public Vector3 WorldSize { get { throw new NotImplementedException(); } }
}
