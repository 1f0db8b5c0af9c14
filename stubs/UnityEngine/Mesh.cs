// Stand-in for the Unity engine, written from the game's calls.
using System;

namespace UnityEngine {
	/// <summary>Vertex data and one triangle list per submesh.</summary>
	public class Mesh : Object {
		int[][] m_triangles = { new int[0] };

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; private set; } = new Vector3[0];
		public Bounds bounds { get; private set; }

		public int subMeshCount {
			get => m_triangles.Length;
			set {
				Array.Resize(ref m_triangles, value);
				for (int i = 0; i < value; i++)
					m_triangles[i] ??= new int[0];
			}
		}

		public void SetTriangles(int[] triangles, int submesh) {
			if (Array.Exists(triangles, i => i < 0 || i >= vertices.Length))
				throw new ArgumentException("Mesh.SetTriangles: index out of the vertex range");
			m_triangles[submesh] = triangles;
		}

		public int[] GetTriangles(int submesh) => m_triangles[submesh];

		public void Clear() {
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			normals = new Vector3[0];
			for (int i = 0; i < m_triangles.Length; i++)
				m_triangles[i] = new int[0];
		}

		public void RecalculateBounds() {
			if (vertices.Length == 0) {
				bounds = new Bounds();
				return;
			}
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals() {
			var n = new Vector3[vertices.Length];
			foreach (int[] t in m_triangles)
				for (int i = 0; i + 2 < t.Length; i += 3) {
					Vector3 a = vertices[t[i]], face = Vector3.Cross(vertices[t[i + 1]] - a, vertices[t[i + 2]] - a);
					n[t[i]] += face;
					n[t[i + 1]] += face;
					n[t[i + 2]] += face;
				}
			normals = Array.ConvertAll(n, v => v.normalized);
		}
	}
}
