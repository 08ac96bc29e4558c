/*
 * Builds a flat mesh facing up from vertices laid out in consecutive pairs, where each pair is one
 * edge of a strip. Every odd vertex from index 3 onward closes a quad with the pair before it. UVs
 * alternate between pairs so that each quad spans the full texture height.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Code.Gameplay.Road
{
    public static class MeshGenerator
    {
        public static Mesh CreateMesh(List<Vector3> vertices)
        {
            Mesh mesh = new Mesh();
            List<Vector3> normals = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> triangles = new List<int>();

            for (int i = 0; i < vertices.Count; i++)
            {
                normals.Add(Vector3.up);
                uvs.Add(CreateUVs(i));
                triangles.AddRange(CreateTriangles(i));
            }

            // MarkDynamic hints that the mesh will be rewritten often.
            mesh.MarkDynamic();
            mesh.Clear();

            mesh.SetVertices(vertices);
            mesh.SetNormals(normals);
            mesh.SetTriangles(triangles, 0);
            mesh.SetUVs(0, uvs);
            return mesh;
        }

        private static Vector2 CreateUVs(int index)
        {
            // The pattern repeats every four vertices: even pairs get v = 1 and odd pairs v = 0,
            // so neighbouring quads map the texture in opposite vertical directions.
            switch (index % 4)
            {
                case 0:
                    return new Vector2(0f, 1f);

                case 1:
                    return new Vector2(1f, 1);

                case 2:
                    return new Vector2(0f,0f);

                case 3:
                    return new Vector2(1f, 0f);
            }
            return Vector2.zero;
        }

        private static List<int> CreateTriangles(int index)
        {
            List<int> triangles = new List<int>();
            // Index 3 adds (0,2,3) and (0,3,1), the quad of vertices 0–3, and index 5 adds (2,4,5)
            // and (2,5,3). Even indices and indices below 3 add nothing, so fewer than four
            // vertices give no triangles and a trailing odd-count vertex is left unused.
            if (index > 2)
            {
                int offset = index % 2;
                if (offset != 0)
                {
                    triangles.Add(index - 3);
                    triangles.Add(index - 1);
                    triangles.Add(index);
                    triangles.Add(index - 3);
                    triangles.Add(index);
                    triangles.Add(index - 2);
                }
            }
            return triangles;
        }
    }
}
