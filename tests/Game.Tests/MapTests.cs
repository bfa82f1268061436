/*
 * Tests the map: a GPS fix set through Input.GpsFix makes the map request tiles and build them as
 * child blocks of mapTr, and the tests also cover camera drag and pinch, the move into and out of
 * the starry sky, and polygon triangulation. StartMap sets the fix, signs in, starts the map and
 * waits for the first built block. Blocks counts the active children of mapTr that have children
 * of their own, meaning built blocks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class MapTests : WithServer
    {
        static Transform MapTr => Player.Shell.Find("MapMain/map/mapTr").transform;
        static int Blocks => MapTr.Cast<Transform>().Count(b => b.gameObject.activeSelf && b.childCount > 0);

        void StartMap(float lat, float lng)
        {
            Input.GpsFix = new[] { lat, lng };
            SignIn();
            Do("call CommonUtil.StartMap");
            Until(() => Blocks > 0);
        }

        [Fact]
        public void TilesOfTheFixBecomeMeshes()
        {
            StartMap(22.5431f, 114.0579f);
            var block = MapTr.Cast<Transform>().First(b => b.childCount > 0);
            // Each built block holds one child per map feature, named layer:kind, and the region
            // meshes must have vertices.
            Assert.Contains(block.Cast<Transform>(), c => c.name == "regions:green" && c.GetComponent<MeshFilter>().mesh.vertexCount > 0);
            Assert.Contains(block.Cast<Transform>(), c => c.name == "roads:secondaryRoad");
            Assert.Contains(block.Cast<Transform>(), c => c.GetComponent<MapBuilding>() != null);
            // The device fix (WGS-84) is shifted into GCJ-02 by a few hundred metres.
            Assert.Equal(22.54, double.Parse(Player.Shell.Execute("call OriginalUtil.GetLat"), System.Globalization.CultureInfo.InvariantCulture), 2);

            // Another fix far away: other blocks are requested, the old ones hidden.
            var before = MapTr.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => b.name).ToList();
            Input.GpsFix = new[] { 22.6f, 114.2f };
            // Changing the fix alone is enough: the map must notice it and build a block it did
            // not have before.
            Until(() => MapTr.Cast<Transform>().Any(b => b.gameObject.activeSelf && b.childCount > 0 && !before.Contains(b.name)));
            // After the move, none of the earlier blocks may stay active.
            Assert.DoesNotContain(MapTr.Cast<Transform>(), b => b.gameObject.activeSelf && before.Contains(b.name));
        }

        [Fact]
        public void WithTheTileServerStoppedTheMapShowsNoBlocks()
        {
            // The server is stopped before the map starts, so every tile request fails, and after
            // a second no block exists.
            server.Stop();
            Input.GpsFix = new[] { 22.5431f, 114.0579f };
            Do("call CommonUtil.StartMap");
            Do("wait 1");
            Assert.Equal(0, Blocks);
            Do("call CommonUtil.GetGPS_Lua \"function(lat, lng) print('fix', lat, lng) end\"");
            // The GPS callback still gets the shifted fix, which prints as 22.54 even though the
            // tiles failed.
            Until(() => Logged("fix\t22.54"));
            // The server back: the blocks that failed are requested again.
            server.Start(server.Port);
            Until(() => Blocks > 0);
        }

        [Fact]
        public void DraggingTheMapTurnsTheCamera()
        {
            StartMap(22.5431f, 114.0579f);
            var camera = Player.Shell.Find("MapMain/map/Player/camera").transform;
            var before = camera.localPosition;
            Do("drag MapControl 200 300");
            Assert.NotEqual(before, camera.localPosition);
        }

        [Fact]
        public void PinchingZoomsTheMap()
        {
            StartMap(22.5431f, 114.0579f);
            // Do returns the shell's output here, which is parsed with the invariant culture so
            // that the decimal point is read the same in every locale.
            float CameraD() => float.Parse(Do("call MapMain.cameraD"), System.Globalization.CultureInfo.InvariantCulture);
            Do("pinch 400 200 1");   // fingers closing: 200 pixels move the camera out by 0.2
            Assert.Equal(0.2f, CameraD(), 3);
            // Fingers opening by 100 pixels move the camera in by 0.1, from 0.2 back to 0.1, the
            // same 0.001 per pixel as closing.
            Do("pinch 200 300");
            Assert.Equal(0.1f, CameraD(), 3);
        }

        [Fact]
        public void TheStarrySkyRoundTrip()
        {
            // The Room object is inactive at first, so it is activated before its camera is looked
            // up.
            Player.Shell.Find("MapMain/Room", true).SetActive(true);
            var camera = Player.Shell.Find("MapMain/Room/camera").GetComponent<Camera>();
            Do("call CommonUtil.GotoStarrySky");
            Until(() => Logged("[lua] EventManager.Brocast UI_ACTIVE starrySky"));
            Assert.Equal(30f, camera.fieldOfView);
            Do("call CommonUtil.LeaveStarrySky null");
            // Leaving the sky animates the field of view back up, so the test waits until it
            // reaches 72.17 and allows 0.3 seconds for the position to settle.
            Until(() => camera.fieldOfView >= 72.17f);
            Do("wait 0.3");
            Assert.Equal(new Vector3(0, .15f, -0.366f), camera.transform.localPosition);
            Assert.False(camera.GetComponent<CameraChanageEffect>().enabled);
        }

        [Fact]
        public void AConcavePolygonIsTriangulatedInside()
        {
            // An L shape: the notch at (1,1)-(2,2) must stay empty.
            var points = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) };
            var mesh = MeshUtil.Vector2Polygon(points);
            Assert.Equal((points.Count - 2) * 3, mesh.triangles.Length);
            float area = 0;
            for (int i = 0; i < mesh.triangles.Length; i += 3)
            {
                Vector3 a = mesh.vertices[mesh.triangles[i]], b = mesh.vertices[mesh.triangles[i + 1]], c = mesh.vertices[mesh.triangles[i + 2]];
                var centre = (a + b + c) / 3;
                // A triangle whose centre lies in the notch quarter (x > 1 and y > 1) would be
                // outside the L shape.
                Assert.False(centre.x > 1 && centre.y > 1, "a triangle covers the notch");
                // Half the z of the cross product of two edges is the triangle's area, and its
                // absolute value ignores the winding order.
                area += Mathf.Abs(Vector3.Cross(b - a, c - a).z) / 2;
            }
            Assert.Equal(3f, area, 3);
        }
    }
}
