// Stand-in for the Shapes library's mesh generator: a polygon mesh gets the points as its
// vertices; no triangulation, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Shapes
{
	public enum PolygonTriangulation { FastConvexOnly, EarClipping }

	public static class ShapesMeshGen
	{
		public static void GenPolygonMesh(Mesh mesh, List<Vector2> points, PolygonTriangulation triangulation)
		{
			mesh.Clear();
			mesh.vertices = points.Select(p => new Vector3(p.x, p.y, 0)).ToArray();
		}
	}
}
