// Stand-in for the Shapes library's renderers (Rectangle, Disc, RegularPolygon, Polygon,
// Polyline): components that keep the values and points set on them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Shapes
{
	public class ShapeRenderer : MonoBehaviour
	{
		public Color Color = Color.white;
		public bool meshOutOfDate;
	}

	public class Rectangle : ShapeRenderer
	{
		public float Width = 1, Height = 1;
	}

	public class Disc : ShapeRenderer
	{
		public float Radius = 1;
	}

	public class RegularPolygon : ShapeRenderer { }

	public class Polygon : ShapeRenderer
	{
		public List<Vector2> points = new List<Vector2>();
		public bool UseFill;
		public void AddPoint(Vector2 p) { points.Add(p); meshOutOfDate = true; }
	}

	public struct PolylinePoint
	{
		public Vector3 point;
		public PolylinePoint(Vector3 point) { this.point = point; }
	}

	public class Polyline : ShapeRenderer
	{
		public List<PolylinePoint> points = new List<PolylinePoint>();
		public void AddPoint(Vector3 p) => AddPoint(new PolylinePoint(p));
		public void AddPoint(PolylinePoint p) { points.Add(p); meshOutOfDate = true; }
	}
}
