// Stand-in for the Unity engine, written from the game's calls.
using System;

namespace UnityEngine {
	/// <summary>Vertex data and one triangle list per submesh.</summary>
	public class Mesh : Object {
		int[][] m_triangles = { new int[0] };

		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		public int subMeshCount {
			get => m_triangles.Length;
			set => Array.Fill(m_triangles = new int[value][], new int[0]);
		}

		public void SetTriangles(int[] triangles, int submesh) {
			if (Array.Exists(triangles, i => (uint)i >= vertices.Length))
				throw new ArgumentException("Mesh.SetTriangles: index out of the vertex range");
			m_triangles[submesh] = triangles;
		}

		public int[] GetTriangles(int submesh) => m_triangles[submesh];

		public void Clear() {
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			Array.Fill(m_triangles, new int[0]);
		}

		/// <summary>Bounds and normals serve drawing, which the stand-in does not do.</summary>
		public void RecalculateBounds() { }

		public void RecalculateNormals() { }
	}
}
