/*
 * Builds Unity meshes from 2D point lists: a flat polygon, an extruded prism, a road outline, and
 * a road paired with a 1.5-times-wider outer outline. Every path feeds its outline to Triangulate,
 * an ear-clipping routine. Area picks the winding order, Snip tests each candidate ear, and
 * InsideTriangle checks the remaining vertices against it. Road outlines are built as one closed
 * point loop, left side forward and right side backward, before triangulation.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshUtil : MonoBehaviour {

    public static Mesh Vector2Polygon(List<Vector2> points)
    {
        Mesh mesh = new Mesh();
        // Vertices keep their list order at z = 0, so the indices Triangulate returns address them
        // directly.
        mesh.vertices = points.ConvertAll(m => (Vector3)m).ToArray();
        mesh.triangles = Triangulate(points);
        mesh.RecalculateNormals();
        return mesh;
    }

    public static Mesh Vector2Model(List<Vector2> points, float height)
    {
        int count = points.Count;

        List<Vector3> vertices = points.ConvertAll(m => (Vector3)m); 
        // Indices 0..count-1 form the only triangulated face, the cap. The loop below moves it to
        // z = -height.
        List<int> triangles = new List<int>(Triangulate(points)); 
        //侧面
        var uvs = vertices.ConvertAll(m => new Vector2());
        var a = Vector2.one;
        var b = new Vector2(1, 0);
        for (int i = 0; i < count; i++)
        {
            // Shifts the cap vertex in place, then appends a copy as the ring at count..2count-1
            // with uv (1,1). The cap's own uvs stay zero.
            vertices[i] += Vector3.back * height;
            vertices.Add(vertices[i]);
            uvs.Add(a);
        }
        for (int i = 0; i < count; i++)
        {
            // Because vertices[i] now sits at -height, subtracting back*height returns it to z =
            // 0. This builds the ring at 2count..3count-1 with uv (1,0).
            vertices.Add(vertices[i] - Vector3.back * height);
            uvs.Add(b);
        }
        // Each pass joins vertex i of the -height ring to vertex count+i of the z = 0 ring, then
        // the next pair, as two triangles. With count 4 this makes quads for rings 4–7 and 8–11.
        for (int i = count; i < count * 2 - 1; i++)
        {
            triangles.Add(count + i);
            triangles.Add(i);
            triangles.Add(count + i + 1);

            triangles.Add(count + i + 1);
            triangles.Add(i);
            triangles.Add(i + 1);
        }
        // Closes the side wall by joining the last pair, 2count-1 and 3count-1, back to the first
        // pair, count and 2count.
        triangles.Add(count * 3 - 1);
        triangles.Add(count * 2 - 1);
        triangles.Add(count * 2);
        triangles.Add(count * 2);
        triangles.Add(count * 2 - 1);
        triangles.Add(count);

        Mesh mesh = new Mesh()
        {
            vertices = vertices.ToArray(),
            triangles = triangles.ToArray(),
            uv = uvs.ToArray(),
        };


        mesh.RecalculateNormals();
        return mesh;
    }

    public static Mesh Vector2Road(List<Vector2> points, float w)
    {
        List<float> angles = new List<float>();
        // One heading per segment. At least two points are needed, or angles[0] below throws.
        for (int i = 0; i < points.Count - 1; i++) angles.Add(Mathf.Atan2(points[i + 1].y - points[i].y, points[i + 1].x - points[i].x));

        var upPoints = new List<Vector2>();
        var downPoints = new List<Vector2>();

        // Two start-cap points lie w behind the first point at ±150° from the first heading. For
        // heading 0 they are (-0.866w, -0.5w) and (-0.866w, 0.5w).
        upPoints.Add(points[0] + Rad2Vector(angles[0] + Mathf.PI * 7 / 6) * w);
        upPoints.Add(points[0] + Rad2Vector(angles[0] + Mathf.PI * 5 / 6) * w);

        for (var i = 0; i < points.Count; i++)
        {
            float bisector = 0;
            float diff = 0;
            if (i == 0) bisector = angles[i];

            else if (i == points.Count - 1) bisector = angles[i - 1];
            else
            {
                // diff is half the signed turn at this joint, and bisector the direction halfway between.
                diff = angle_diff(angles[i - 1], angles[i]) / 2;
                bisector = angles[i - 1] - diff;
            }
            // Miter offset from the centerline: the bisector normal is lengthened by 1/|cos diff|
            // so both edges stay w from their segments. At the endpoints diff is 0, which gives a
            // plain perpendicular of length w.
            var miter = Rad2Vector(bisector + Mathf.PI / 2) * w / Mathf.Abs(Mathf.Cos(diff));

            // diff > 0 means the heading turns clockwise, so the left (up) side is outer. It gets
            // three points at distance w along the previous, bisector and next normals, while the
            // inner side takes the miter. For example, heading 0 then -π/2 gives diff π/4 and an
            // inner point at points[i] - (w, w).
            if (diff > 0)
            {
                upPoints.Add(points[i] + Rad2Vector(angles[i - 1] + Mathf.PI / 2) * w);
                upPoints.Add(points[i] + Rad2Vector(bisector + Mathf.PI / 2) * w);
                upPoints.Add(points[i] + Rad2Vector(angles[i] + Mathf.PI / 2) * w);
            }
            else
            {
                upPoints.Add(points[i] + miter);
            }

            if (diff < 0)
            {
                downPoints.Add(points[i] - Rad2Vector(angles[i - 1] + Mathf.PI / 2) * w);
                downPoints.Add(points[i] - Rad2Vector(bisector + Mathf.PI / 2) * w);
                downPoints.Add(points[i] - Rad2Vector(angles[i] + Mathf.PI / 2) * w);
            }
            else
            {
                downPoints.Add(points[i] - miter);
            }

        }

        // End cap: two points w ahead of the last point at ±30° from the last heading.
        downPoints.Add(points[points.Count - 1] + Rad2Vector(angles[angles.Count - 1] - Mathf.PI / 6) * w);
        downPoints.Add(points[points.Count - 1] + Rad2Vector(angles[angles.Count - 1] + Mathf.PI / 6) * w);

        // The down side is appended in reverse so that upPoints forms one closed outline for
        // triangulation.
        for (var i = downPoints.Count - 1; i >= 0; i--) upPoints.Add(downPoints[i]);

        return Vector2Polygon(upPoints);
    }

    public static Mesh[] Vector2Roads(List<Vector2> points, float w)
    {
        List<float> angles = new List<float>();
        // The same outline as Vector2Road, built twice in parallel: once at w and once at outerW =
        // 1.5w.
        for (int i = 0; i < points.Count - 1; i++) angles.Add(Mathf.Atan2(points[i + 1].y - points[i].y, points[i + 1].x - points[i].x));

        float outerW = w * 1.5f;

        var upPoints = new List<Vector2>();
        var downPoints = new List<Vector2>();
        var outerUpPoints = new List<Vector2>();
        var outerDownPoints = new List<Vector2>();

        var startLeft = Rad2Vector(angles[0] + Mathf.PI * 7 / 6);
        var startRight = Rad2Vector(angles[0] + Mathf.PI * 5 / 6);

        upPoints.Add(points[0] + startLeft * w);
        upPoints.Add(points[0] + startRight * w);

        outerUpPoints.Add(points[0] + startLeft * outerW);
        outerUpPoints.Add(points[0] + startRight * outerW);

        for (var i = 0; i < points.Count; i++)
        {
            float bisector = 0;
            float diff = 0;
            if (i == 0) bisector = angles[i];

            else if (i == points.Count - 1) bisector = angles[i - 1];
            else
            {
                diff = angle_diff(angles[i - 1], angles[i]) / 2;
                bisector = angles[i - 1] - diff;
            }
            // Unit-length miter here, scaled separately by w and by outerW.
            var miter = Rad2Vector(bisector + Mathf.PI / 2) / Mathf.Abs(Mathf.Cos(diff));

            // Both branches add the same number of points to the inner and outer lists, which
            // keeps the two outlines index-aligned.
            if (diff > 0)
            {
                var normal1 = Rad2Vector(angles[i - 1] + Mathf.PI / 2);
                var normal2 = Rad2Vector(bisector + Mathf.PI / 2);
                var normal3 = Rad2Vector(angles[i] + Mathf.PI / 2);

                upPoints.Add(points[i] + normal1 * w);
                upPoints.Add(points[i] + normal2 * w);
                upPoints.Add(points[i] + normal3 * w);

                outerUpPoints.Add(points[i] + normal1 * outerW);
                outerUpPoints.Add(points[i] + normal2 * outerW);
                outerUpPoints.Add(points[i] + normal3 * outerW);
            }
            else
            {
                upPoints.Add(points[i] + miter * w);
                outerUpPoints.Add(points[i] + miter * outerW);
            }

            if (diff < 0)
            {
                var normal1 = Rad2Vector(angles[i - 1] + Mathf.PI / 2);
                var normal2 = Rad2Vector(bisector + Mathf.PI / 2);
                var normal3 = Rad2Vector(angles[i] + Mathf.PI / 2);

                downPoints.Add(points[i] - normal1 * w);
                downPoints.Add(points[i] - normal2 * w);
                downPoints.Add(points[i] - normal3 * w);

                outerDownPoints.Add(points[i] - normal1 * outerW);
                outerDownPoints.Add(points[i] - normal2 * outerW);
                outerDownPoints.Add(points[i] - normal3 * outerW);
            }
            else
            {
                downPoints.Add(points[i] - miter * w);
                outerDownPoints.Add(points[i] - miter * outerW);
            }

        }
        var endLeft = Rad2Vector(angles[angles.Count - 1] - Mathf.PI / 6);
        var endRight = Rad2Vector(angles[angles.Count - 1] + Mathf.PI / 6);

        downPoints.Add(points[points.Count - 1] + endLeft * w);
        downPoints.Add(points[points.Count - 1] + endRight * w);

        outerDownPoints.Add(points[points.Count - 1] + endLeft * outerW);
        outerDownPoints.Add(points[points.Count - 1] + endRight * outerW);

        for (var i = downPoints.Count - 1; i >= 0; i--)
        {
            upPoints.Add(downPoints[i]);
            outerUpPoints.Add(outerDownPoints[i]);
        }

        var meshes = new Mesh[2];
        meshes[0] = Vector2Polygon(upPoints);
        meshes[1] = new Mesh();
        meshes[1].vertices = outerUpPoints.ConvertAll(m => (Vector3)m).ToArray();
        // The outer mesh reuses the inner triangle indices, relying on that equal point count and
        // order.
        meshes[1].triangles = meshes[0].triangles;
        meshes[1].RecalculateNormals();
        return meshes;
    }

    static Vector2 Rad2Vector(float rad)
    {
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
    }

    /// <summary>
    /// Returns a - b wrapped to the shorter way around the circle. For example, a 3 and b -3 gives
    /// v 6, but x ≈ -0.283 is smaller and is returned. The Atan2 inputs keep |v| at most 2π.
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
        var indices = new List<int>();
        int n = points.Count;
        // Fewer than three points yields no triangles.
        if (n < 3) return indices.ToArray();

        int[] V = new int[n];

        // V lists vertex indices in counterclockwise order: as given when the signed area is
        // positive, otherwise reversed. Snip and InsideTriangle depend on that order.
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

        // Guard: if no ear is found after about two trips around the remaining polygon, the
        // triangles found so far are returned, as happens with self-intersecting or degenerate
        // input.
        int count = 2 * nv;
        // v starts at nv-1, so the first candidate is (nv-1, 0, 1). Each pass then advances u to
        // the old v, with wraparound.
        for(int v = nv - 1; nv > 2; )
        {
            if ((count--) <= 0)
            {
                //顶点错误
                return indices.ToArray();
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
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                // Clips the ear by removing its middle vertex from V and shifting later entries
                // left. The countdown then resets, so the loop stops after n-2 triangles.
                s = v;
                for (t = v + 1; t < nv; t++)
                {
                    V[s] = V[t];
                    s++;
                }
                nv--;
                count = 2 * nv;
            }
        }
        // Reverses the whole list, which turns every counterclockwise triangle clockwise, the
        // winding Unity draws as front-facing when seen from -z.
        indices.Reverse();
        return indices.ToArray();
    }

    /// <summary>
    /// Shoelace formula, positive for counterclockwise points. For the unit square
    /// (0,0),(1,0),(1,1),(0,1) the terms are 0, 0, 1 and 1, giving 1.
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

        // The cross product of AB and AC must be positive. A reflex or collinear corner at A fails
        // it and cannot be an ear.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
        {
            return false;
        }

        // The corner is not an ear if any other vertex still in V lies inside or on its triangle.
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w)) continue;
            Vector2 P = points[V[p]];
            if (InsideTriangle(A, B, C, P))
            {
                return false;
            }
        }

        return true;
    }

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
        // P counts as inside when all three edge cross products are non-negative, so points on an
        // edge are included. This requires A, B, C in counterclockwise order.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }

}
