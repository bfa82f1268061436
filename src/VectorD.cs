/*
 * Holds a point both as longitude/latitude in degrees and as X/Y on a square Mercator plane 131072
 * units wide. Each setter rewrites its partner field (Lon with X, Lat with Y), so the two pairs
 * stay in step. Static helpers shift WGS-84 coordinates into GCJ-02 inside a fixed box and measure
 * great-circle distance in metres. Instance methods list nearby X/Y tiles and move a point by a
 * given number of metres.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// WGS84/GCJ-02 TOOL
/// </summary>
public struct VectorD
{
    /// <summary>
    /// AXIS and EE are the ellipsoid's semi-major axis and squared eccentricity used by the offset
    /// formulas; Distance also uses AXIS as the sphere radius.
    /// </summary>
    static double AXIS = 6378245.0;
    static double EE = 0.00669342162296594323;
    static double X_PI = Math.PI * 3000.0 / 180.0;
    /// <summary>
    /// Width of the projected plane: longitude -180 maps to X 0, longitude 0 to 65536, and
    /// longitude 180 to 131072.
    /// </summary>
    const double scale = 128 * 1024;


    public double X
    {
        get
        {
            return x;
        }

        set
        {
            x = value;
            lon = (x / scale - 0.5d) / (0.5 / Math.PI) * (180.0d / Math.PI);
        }
    }
    double x;

    public double Y
    {
        get
        {
            return y;
        }

        set
        {
            y = value;
            // Inverse Mercator: y 65536 makes the exponent 0 and atan(1) equal pi/4, so lat is 0;
            // larger y gives more southern latitudes.
            lat = ((2.0d * Math.Atan(
                Math.Exp((y / scale - 0.5d) / (0.5 / -Math.PI)))) - (Math.PI / 2.0d)) * (180.0d / Math.PI);
        }
    }
    double y;

    public double Lon
    {
        get
        {
            return lon;
        }

        set
        {
            lon = value;
            x = (lon * (Math.PI / 180.0d) * (0.5 / Math.PI) + 0.5) * scale;
        }
    }
    double lon;

    public double Lat
    {
        get
        {
            return lat;
        }

        set
        {
            lat = value;
            // Forward Mercator with a negative factor, so Y grows southward; at lat -90 the
            // tangent is 0, the log is negative infinity, and y becomes positive infinity.
            y = (Math.Log(Math.Abs(Math.Tan((lat * (Math.PI / 180.0d) + (Math.PI / 2.0d)) / 2.0d))) * (0.5 / -Math.PI) + 0.5) * scale;
        }
    }
    double lat;

    const double pi = Math.PI;

    public VectorD(double[] lonlat)
    {
        // A struct constructor must assign every field before it may call a property setter; the
        // Lon and Lat setters then overwrite all four fields.
        this.x = this.y = this.lon = this.lat = 0;
        // Element 0 is longitude and element 1 is latitude, the same order ToArray returns; an
        // array shorter than two elements throws.
        Lon = lonlat[0];
        Lat = lonlat[1];
    }

    public VectorD(double lon, double lat)
    {
        this.x = this.y = this.lon = this.lat = 0;
        Lon = lon;
        Lat = lat;
    }

    public double[] ToArray()
    {
        return new double[2] { lon, lat };
    }

    public override string ToString()
    {
        return string.Format("P:{0},{1} L:{2},{3}", X, Y, Lon, Lat);
    }



    const double Rad2Deg = 180 / pi;
    const double Deg2Rad = pi / 180;


    #region wgs转gcj偏移
    public static VectorD wgs2GCJ(double wgLon, double wgLat)
    {
        // Outside the box the input comes back unchanged; inside it, delta's lat-first pair is
        // added crosswise, with [1] going to lon and [0] to lat.
        if (VectorD.outOfChina(wgLat, wgLon))
        {
            return new VectorD(wgLon, wgLat);
        }
        double[] dLatLon = VectorD.delta(wgLat, wgLon);
        return new VectorD(wgLon + dLatLon[1], wgLat + dLatLon[0]);
    }
    /// <summary>
    /// 不同坐标系偏移
    /// </summary>
    public static double[] delta(double wgLat, double wgLon)
    {
        double[] latlng = new double[2];
        // Offsets are measured from lon 105, lat 35, and the results are then treated as metres
        // along each axis.
        double dLat = VectorD.transformLat(wgLon - 105, wgLat - 35);
        double dLon = VectorD.transformLon(wgLon - 105, wgLat - 35);
        double radLat = wgLat / 180.0 * pi;
        double magic = Math.Sin(radLat);
        magic = 1 - VectorD.EE * magic * magic;
        double sqrtMagic = Math.Sqrt(magic);
        // Converts metres to degrees by dividing by one degree of meridian, M·pi/180, where M =
        // AXIS(1−EE)/(1−EE·sin²φ)^1.5.
        dLat = (dLat * 180.0) / ((VectorD.AXIS * (1 - VectorD.EE)) / (magic * sqrtMagic) * pi);
        // Longitude uses AXIS/sqrt(1−EE·sin²φ)·cos φ instead, so a degree of longitude shortens
        // toward the poles.
        dLon = (dLon * 180.0) / (VectorD.AXIS / sqrtMagic * Math.Cos(radLat) * pi);
        latlng[0] = dLat;
        latlng[1] = dLon;
        return latlng;
    }
    /// <summary>
    /// 判断点是否在国外,在国外返回true,否则返回false
    /// </summary>
    public static bool outOfChina(double lat, double lon)
    {
        // A plain box test that takes lat before lon; points on the edges count as inside because
        // every comparison is strict.
        if (lon < 72.004 || lon > 137.8347)
            return true;
        if (lat < 0.8293 || lat > 55.8271)
            return true;
        return false;
    }
    public static double transformLat(double x, double y)
    {
        double ret = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
        ret += (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0;
        ret += (20.0 * Math.Sin(y * pi) + 40.0 * Math.Sin(y / 3.0 * pi)) * 2.0 / 3.0;
        ret += (160.0 * Math.Sin(y / 12.0 * pi) + 320 * Math.Sin(y * pi / 30.0)) * 2.0 / 3.0;
        return ret;
    }
    /// <summary>
    /// Same structure as transformLat with different coefficients; its last two sine groups use x,
    /// where transformLat uses y.
    /// </summary>
    public static double transformLon(double x, double y)
    {
        double ret = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
        ret += (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0;
        ret += (20.0 * Math.Sin(x * pi) + 40.0 * Math.Sin(x / 3.0 * pi)) * 2.0 / 3.0;
        ret += (150.0 * Math.Sin(x / 12.0 * pi) + 300.0 * Math.Sin(x / 30.0 * pi)) * 2.0 / 3.0;
        return ret;
    }
    #endregion

    ///<summary>
    /// 计算两点位置的距离，返回两点的距离，单位 米 
    ///</summary>
    public static double Distance(VectorD a, VectorD b)
    {
        double radLat1 = a.Lat * pi / 180.0;
        double radLng1 = a.Lon * pi / 180.0;
        double radLat2 = b.Lat * pi / 180.0;
        double radLng2 = b.Lon * pi / 180.0;
        double dLat = radLat1 - radLat2;
        double dLng = radLng1 - radLng2;
        // Haversine formula: two points one degree of latitude apart on the same meridian come out
        // at about 111,321 m.
        double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(dLng / 2), 2))) * AXIS;
        return result;
    }

    /// <summary>
    /// 获取该点四周被完整框住的瓦片点
    /// </summary>
    public List<Vector2Int> GetRangePoint(int range)
    {
        // The centre of the tile holding the point; each candidate tile is scored by the distance
        // from the exact point to that tile's centre.
        double cx = Math.Floor(X) + 0.5d;
        double cy = Math.Floor(Y) + 0.5d;

        List<Vector2Int> point = new List<Vector2Int>();

        Dictionary<Vector2Int, double> dis = new Dictionary<Vector2Int, double>();

        for (int j = -range; j <= range; j++)
        {
            for (int i = -range; i <= range; i++)
            {
                var dist = Math.Sqrt(Math.Pow(X - (cx + i), 2) + Math.Pow(Y - (cy + j), 2));
                // The test is strict, so range 0 returns an empty list. Example with range 1 at
                // (10.2, 20.7): (10,20) at 0.36, (9,20) at 0.73 and (10,21) at 0.85 pass, and the
                // other six are 1 or more away.
                if (dist < range)
                {
                    var v = new Vector2Int((int)(X + i), (int)(Y + j));
                    point.Add(v);
                    dis.Add(v, dist);
                }
            }
        }

        //按半径距离排序
        point.Sort((m, n) => { return dis[m].CompareTo(dis[n]); });
        return point;
    }

    /// <summary>
    /// 按方向和距离平移该点
    /// </summary>
    /// <param name="rad">角度</param>
    /// <param name="distance">距离</param>
    public VectorD Translate(float rad, double distance)
    {
        // A flat-earth step: rad goes straight into Sin and Cos, so 0 moves toward higher latitude
        // and pi/2 moves east. One degree is pi·AXIS/180 metres, scaled by cos(lat) for longitude,
        // so 111,321 m at rad 0 adds about 1 degree of latitude.
        var lon0 = Lon + distance * Math.Sin(rad) * 180.0 / (pi * AXIS * Math.Cos(Lat * pi / 180.0));
        var lat0 = Lat + distance * Math.Cos(rad) / (pi * AXIS / 180.0);

        return new VectorD(lon0, lat0);
    }
}
