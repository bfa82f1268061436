/*
 * Mesh effect that removes repeated triangles from a UI graphic's mesh. It reads the vertex
 * stream, groups it into triples, drops duplicate triangles and writes the remaining stream back,
 * logging the vertex count before and after.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//顶点过滤
public class UIVertexOptimize : BaseMeshEffect
{
    // This method is called by Unity when Mesh generation happens  
    public override void ModifyMesh(VertexHelper vh)
    {
        vh.GetUIVertexStream(verts); 
        Debug.Log(verts.Count);
        OptimizeVert(ref verts);
        Debug.Log(verts.Count);
         vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
       
    }
    /// <summary>
    /// Reused on every rebuild to avoid allocating a new list each time.
    /// </summary>
    List<UIVertex> verts = new List<UIVertex>();
    // Optimize the vert that attached to this modifier.  
    void OptimizeVert(ref List<UIVertex> vertices)
    {
        List<Triangle> triangles = new List<Triangle>();
        // Vertices are taken in groups of three, and any one or two left at the end are dropped.
        for (int i = 0; i <= vertices.Count - 3; i += 3)
        {
            triangles.Add(new Triangle
            {
                v1 = vertices[i],
                v2 = vertices[i + 1],
                v3 = vertices[i + 2],
            });
        }
        // Distinct compares Triangle structs field by field, so only triangles with identical
        // vertices in the same order are merged, keeping the first.
        vertices = triangles.Distinct()
                        .SelectMany(tri => new[] { tri.v1, tri.v2, tri.v3 }).ToList();
    }
    struct Triangle
    {
        public UIVertex v1;
        public UIVertex v2;
        public UIVertex v3;
    }
}
