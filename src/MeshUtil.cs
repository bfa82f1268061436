using System.Collections.Generic;
using UnityEngine;

public class MeshUtil : MonoBehaviour {

    /// <summary>
    /// Builds a flat mesh at z = 0 with one vertex per point. It has no triangles when there are
    /// fewer than three points.
    /// </summary>
    public static Mesh Vector2Plygon(List<Vector2> points)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = points.ConvertAll(m => (Vector3)m).ToArray();
        mesh.triangles = Triangulate(points);
        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// Extrudes an outline. Cap vertices 0..count-1 are moved to z = -height with zero UVs. A ring
    /// at z = -height (count..2count-1) gets UV (1,1), and a ring at z = 0 (2count..3count-1) gets
    /// UV (1,0). Only the cap at -height is triangulated.
    /// </summary>
    public static Mesh Vector2Model(List<Vector2> points, float height)
    {
        int count = points.Count;

        List<Vector3> vertices = points.ConvertAll(m => (Vector3)m); 
        List<int> trangles = new List<int>(Triangulate(points)); 
        //侧面
        var UVS = vertices.ConvertAll(m => new Vector2());
        var a = new Vector2(1, 1);
        var b = new Vector2(1, 0);
        for (int i = 0; i < count; i++)
        {
            vertices[i] += Vector3.back * height;
            vertices.Add(vertices[i]);
            UVS.Add(a);
        }
        for (int i = 0; i < count; i++)
        {
            vertices.Add(vertices[i] - Vector3.back * height);
            UVS.Add(b);
        }
        // Each pass adds the side quad between ring points i and i+1 and the matching points
        // count+i and count+i+1 on the z = 0 ring.
        for (int i = count; i < count * 2 - 1; i++)
        {
            trangles.Add(count + i);
            trangles.Add(i);
            trangles.Add(count + i + 1);

            trangles.Add(count + i + 1);
            trangles.Add(i);
            trangles.Add(i + 1);
        }
        // Closes the side wall between the last and first ring points. For example, with count = 4
        // the closing triangles are 11,7,8 and 8,7,4.
        trangles.Add(count * 3 - 1);
        trangles.Add(count * 2 - 1);
        trangles.Add(count * 2);
        trangles.Add(count * 2);
        trangles.Add(count * 2 - 1);
        trangles.Add(count);

        Mesh mesh = new Mesh()
        {
            vertices = vertices.ToArray(),
            triangles = trangles.ToArray(),
            uv = UVS.ToArray(),
        };


        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// Builds a flat strip of half width w along a polyline, with two end points 30° off the
    /// segment direction at each end. Needs at least two points.
    /// </summary>
    public static Mesh Vector2Rote(List<Vector2> points, float w)
    {
        List<float> angles = new List<float>();
        // angles[i] is the direction of segment i in radians; n points give n-1 angles.
        for (int i = 0; i < points.Count - 1; i++) angles.Add(Mathf.Atan2(points[i + 1].y - points[i].y, points[i + 1].x - points[i].x));

        var UpPoints = new List<Vector2>();
        var downPoints = new List<Vector2>();

        UpPoints.Add(points[0] + Rad2Vector(angles[0] + Mathf.PI * 7 / 6) * w);
        UpPoints.Add(points[0] + Rad2Vector(angles[0] + Mathf.PI * 5 / 6) * w);

        for (var i = 0; i < points.Count; i++)
        {
            float cell = 0;
            float diff = 0;
            if (i == 0) cell = angles[i];

            else if (i == points.Count - 1) cell = angles[i - 1];
            else
            {
                // diff is half the signed turn at this joint, and cell is the bisector direction.
                diff = angle_diff(angles[i - 1], angles[i]) / 2;
                cell = angles[i - 1] - diff;
            }
            // Dividing by |cos(diff)| keeps width w perpendicular to both segments at a mitred
            // joint. For example, a 90° turn gives diff 45°, so the offset is about 1.414w.
            var norma2 = Rad2Vector(cell + Mathf.PI / 2) * w / Mathf.Abs(Mathf.Cos(diff));

            // When diff > 0 the up side gets three points (previous edge, bisector, next edge) and
            // the down side gets a single mitred point. When diff < 0 this is mirrored.
            if (diff > 0)
            {
                UpPoints.Add(points[i] + Rad2Vector(angles[i - 1] + Mathf.PI / 2) * w);
                UpPoints.Add(points[i] + Rad2Vector(cell + Mathf.PI / 2) * w);
                UpPoints.Add(points[i] + Rad2Vector(angles[i] + Mathf.PI / 2) * w);
            }
            else
            {
                UpPoints.Add(points[i] + norma2);
            }

            if (diff < 0)
            {
                downPoints.Add(points[i] - Rad2Vector(angles[i - 1] + Mathf.PI / 2) * w);
                downPoints.Add(points[i] - Rad2Vector(cell + Mathf.PI / 2) * w);
                downPoints.Add(points[i] - Rad2Vector(angles[i] + Mathf.PI / 2) * w);
            }
            else
            {
                downPoints.Add(points[i] - norma2);
            }

        }

        downPoints.Add(points[points.Count - 1] + Rad2Vector(angles[angles.Count - 1] - Mathf.PI / 6) * w);
        downPoints.Add(points[points.Count - 1] + Rad2Vector(angles[angles.Count - 1] + Mathf.PI / 6) * w);

        // The down side is appended in reverse so that UpPoints forms one closed outline for
        // triangulation.
        for (var i = downPoints.Count - 1; i >= 0; i--) UpPoints.Add(downPoints[i]);

        return Vector2Plygon(UpPoints);
    }

    /// <summary>
    /// Builds the same outline at widths w and 1.5w. The second mesh reuses the first mesh's
    /// triangles, which is valid because both point lists are built with equal counts in the same
    /// order.
    /// </summary>
    public static Mesh[] Vector2Rotes(List<Vector2> points, float w)
    {
        List<float> angles = new List<float>();
        for (int i = 0; i < points.Count - 1; i++) angles.Add(Mathf.Atan2(points[i + 1].y - points[i].y, points[i + 1].x - points[i].x));

        float uw = w * 1.5f;

        var UpPoints = new List<Vector2>();
        var downPoints = new List<Vector2>();
        var UupPoints = new List<Vector2>();
        var DdownPoints = new List<Vector2>();

        var cell = Rad2Vector(angles[0] + Mathf.PI * 7 / 6);
        var norma2 = Rad2Vector(angles[0] + Mathf.PI * 5 / 6);

        UpPoints.Add(points[0] + cell * w);
        UpPoints.Add(points[0] + norma2 * w);

        UupPoints.Add(points[0] + cell * uw);
        UupPoints.Add(points[0] + norma2 * uw);

        for (var i = 0; i < points.Count; i++)
        {
            float _cell = 0;
            float diff = 0;
            if (i == 0) _cell = angles[i];

            else if (i == points.Count - 1) _cell = angles[i - 1];
            else
            {
                diff = angle_diff(angles[i - 1], angles[i]) / 2;
                _cell = angles[i - 1] - diff;
            }
            var _norma2 = Rad2Vector(_cell + Mathf.PI / 2) / Mathf.Abs(Mathf.Cos(diff));

            if (diff > 0)
            {
                var anbor1 = Rad2Vector(angles[i - 1] + Mathf.PI / 2);
                var anbor2 = Rad2Vector(_cell + Mathf.PI / 2);
                var anbor3 = Rad2Vector(angles[i] + Mathf.PI / 2);

                UpPoints.Add(points[i] + anbor1 * w);
                UpPoints.Add(points[i] + anbor2 * w);
                UpPoints.Add(points[i] + anbor3 * w);

                UupPoints.Add(points[i] + anbor1 * uw);
                UupPoints.Add(points[i] + anbor2 * uw);
                UupPoints.Add(points[i] + anbor3 * uw);
            }
            else
            {
                UpPoints.Add(points[i] + _norma2 * w);
                UupPoints.Add(points[i] + _norma2 * uw);
            }

            if (diff < 0)
            {
                var anbor1 = Rad2Vector(angles[i - 1] + Mathf.PI / 2);
                var anbor2 = Rad2Vector(_cell + Mathf.PI / 2);
                var anbor3 = Rad2Vector(angles[i] + Mathf.PI / 2);

                downPoints.Add(points[i] - anbor1 * w);
                downPoints.Add(points[i] - anbor2 * w);
                downPoints.Add(points[i] - anbor3 * w);

                DdownPoints.Add(points[i] - anbor1 * uw);
                DdownPoints.Add(points[i] - anbor2 * uw);
                DdownPoints.Add(points[i] - anbor3 * uw);
            }
            else
            {
                downPoints.Add(points[i] - _norma2 * w);
                DdownPoints.Add(points[i] - _norma2 * uw);
            }

        }
        var zuo = Rad2Vector(angles[angles.Count - 1] - Mathf.PI / 6);
        var you = Rad2Vector(angles[angles.Count - 1] + Mathf.PI / 6);

        downPoints.Add(points[points.Count - 1] + zuo * w);
        downPoints.Add(points[points.Count - 1] + you * w);

        DdownPoints.Add(points[points.Count - 1] + zuo * uw);
        DdownPoints.Add(points[points.Count - 1] + you * uw);

        for (var i = downPoints.Count - 1; i >= 0; i--)
        {
            UpPoints.Add(downPoints[i]);
            UupPoints.Add(DdownPoints[i]);
        }

        var meshs = new Mesh[2];
        meshs[0] = Vector2Plygon(UpPoints);
        meshs[1] = new Mesh();
        meshs[1].vertices = UupPoints.ConvertAll(m => (Vector3)m).ToArray();
        meshs[1].triangles = meshs[0].triangles;
        meshs[1].RecalculateNormals();
        return meshs;
    }

    static Vector2 Rad2Vector(float rad)
    {
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
    }

    /// <summary>
    /// Returns a - b wrapped into [-π, π]. For example, a = 3 and b = -3 give -(2π - 6) ≈ -0.283.
    /// </summary>
    static float angle_diff(float a, float b)
    {
        var v = a - b;
        var x = Mathf.PI * 2 - Mathf.Abs(v);
        if (v > 0) x = -x;
        if (Mathf.Abs(v) < Mathf.Abs(x)) return v;
        return x;
    }

    //多边型 顶点 求 三角索引 https://en.wikipedia.org/wiki/Polygon_triangulation 
    static int[] Triangulate(List<Vector2> points)
    {
        var _points = new List<int>();
        int n = points.Count;
        if (n < 3) return _points.ToArray();

        int[] V = new int[n];

        if (Area(points) > 0)
        {
            for (int v = 0; v < n; v++)
            {
                V[v] = v;
            }
        }
        else
        {
            for (int v = 0; v < n; v++)
            {
                V[v] = (n - 1) - v;
            }
        }

        int nv = n;

        int count = 2 * nv;
        int m = 0;
        for(int v = nv - 1; nv > 2; )
        {
            if ((count--) <= 0)
            {
                //顶点错误
                return _points.ToArray();
            }
            int u = v;
            if (nv <= u)
            {
                u = 0;
            }
            v = u + 1;
            if (nv <= v)
            {
                v = 0;
            }
            int w = v + 1;
            if (nv <= w)
            {
                w = 0;
            }

            if (Snip(points, u, v, w, nv, V))
            {
                int a, b, c, s, t;
                a = V[u];
                b = V[v];
                c = V[w];
                _points.Add(a);
                _points.Add(b);
                _points.Add(c);
                m++;
                s = v;
                // Drops v from the active list by shifting later entries down. The try budget
                // restarts because the polygon has changed.
                for (t = v + 1; t < nv; t++)
                {
                    V[s] = V[t];
                    s++;
                }
                nv--;
                count = 2 * nv;
            }
        }
        // Reversing the flat list also flips each triple, e.g. a,b,c becomes c,b,a. This turns the
        // counter-clockwise triangles clockwise, which Unity treats as front-facing.
        _points.Reverse();
        return _points.ToArray();
    }

    /// <summary>
    /// Shoelace area. It is positive for counter-clockwise order; for example, the unit square
    /// (0,0),(1,0),(1,1),(0,1) gives 1.
    /// </summary>
    static float Area(List<Vector2> points)
    {
        int n = points.Count;
        float A = 0;
        int p = n - 1;
        int q = 0;
        while (q < n)
        {
            Vector2 pval = points[p];
            Vector2 qval = points[q];
            A += pval.x * qval.y - qval.x * pval.y;
            p = q++;
        }
        return A * 0.5f;
    }

    static bool Snip(List<Vector2> points, int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = points[V[u]];
        Vector2 B = points[V[v]];
        Vector2 C = points[V[w]];

        // Zero or negative cross product of AB and AC means v is not a convex corner, so it is not
        // an ear.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
        {
            return false;
        }

        for (p = 0; p < n; p++)
        {
            // p, u, v and w are positions in V, not vertex indices.
            if ((p == u) || (p == v) || (p == w)) continue;
            Vector2 P = points[V[p]];
            if (InsideTriangle(A, B, C, P))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true when P is inside or on an edge of counter-clockwise triangle ABC, so a point
    /// touching an edge also blocks the ear.
    /// </summary>
    static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;
        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;
        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }

}
