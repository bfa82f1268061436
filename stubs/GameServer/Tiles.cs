// Stand-in for the map tile server (not its code): for each requested "17,a,b" tile pair, records
// in the format the client decodes, computed from the tile: a green region, a road and a building.
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        const string Digits = "ASDFGHJKLQWERTYUIO!sdfghjkle";

        /// <summary>A point of the tile (0..256 each way, y down) as four base-27 characters.</summary>
        static string Point(int x, int y)
        {
            int a = x + 333, b = 256 - y + 333;
            return "" + Digits[a / 27] + Digits[a % 27] + Digits[b / 27] + Digits[b % 27];
        }
        static string Shape(params int[] xy)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < xy.Length; i += 2) sb.Append(Point(xy[i], xy[i + 1]));
            return sb.ToString();
        }

        public string Tiles(string t)
        {
            var sb = new StringBuilder("tiles");
            foreach (var pair in t.Split(';'))
            {
                var p = pair.Split(',');
                if (p.Length != 3 || !int.TryParse(p[1], out var a) || !int.TryParse(p[2], out var b)) continue;
                // The client interleaves the high bits of one block coordinate with the low bits of the other.
                int x = (a & 130560) | (b & 511), y = (b & 130560) | (a & 511);
                string key = "17-" + x + "-" + y + "-";
                // A concave green region, a road across the tile and a building whose height grows with x.
                sb.Append("|[\"").Append(key).Append("region\",[[\"").Append(Shape(16, 16, 240, 16, 240, 240, 128, 128, 16, 240)).Append("\"],0,0,\"regions:green\"]]");
                sb.Append("|[\"").Append(key).Append("road\",[[\"").Append(Shape(0, 128, 128, 140, 256, 128)).Append("\"],0,0,\"roads:secondaryRoad\"]]");
                sb.Append("|[\"").Append(key).Append("building\",[[\"").Append(Shape(40, 40, 90, 40, 90, 90, 40, 90)).Append("\"],0,0,").Append(20 + x % 7 * 10).Append("]]");
            }
            return sb.ToString();
        }

        /// <summary>The image a path names, or null.</summary>
        public byte[] Image(string name) => Images.TryGetValue(name, out var png) ? png : null;
        public readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>();
    }
}
