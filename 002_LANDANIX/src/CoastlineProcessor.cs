using System;
using System.Collections.Generic;
using UnityEngine;

public class CoastlineProcessor
{
	public enum eBuildMode
	{
		LAND
	}

	public class Coastline
	{
		public List<Vector2> Points = new List<Vector2>();
	}

	public class CoastlineSet
	{
		public List<Coastline> CoastlinesToRender = new List<Coastline>();
	}

	public CoastlineSet CoastlinesProcessed { get; private set; }

	public CoastlineProcessor(PoiVectors vectors, eBuildMode mode) { throw new NotImplementedException(); }
	public void SetProcessingBounds(Bounds2d bounds) { throw new NotImplementedException(); }
	public void Process() { throw new NotImplementedException(); }
}
