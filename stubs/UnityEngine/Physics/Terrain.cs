// Stand-in for the Unity engine: Terrain and TerrainData (flat ground unless heights are set; alphamaps kept as values).
using System;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public static Terrain activeTerrain
        {
            get
            {
                foreach (var t in World.ActiveComponents<Terrain>()) if (t.enabled) return t;
                return null;
            }
        }
        public TerrainData terrainData { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; }
        public Vector3 GetPosition() => transform.position;
        /// <summary>Ground height at a world position, relative to the terrain's position.</summary>
        public float SampleHeight(Vector3 worldPosition)
        {
            var p = transform.position;
            return terrainData != null ? terrainData.Height(worldPosition.x - p.x, worldPosition.z - p.z) : 0;
        }
    }

    public sealed class TerrainData : Object
    {
        float[,] heights;
        float[,,] alphamaps;
        int resolution = 33;

        public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);
        /// <summary>
        /// Any value of 2 or more is kept as given, and the heights are dropped. Unity clamps the
        /// resolution to a power of two plus one, from 33 to 4097.
        /// </summary>
        public int heightmapResolution { get => resolution; set { resolution = Math.Max(2, value); heights = null; } }
        internal bool HasHeights => heights != null;

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            heights = heights ?? new float[resolution, resolution];
            for (int y = 0; y < values.GetLength(0) && yBase + y < resolution; y++)
                for (int x = 0; x < values.GetLength(1) && xBase + x < resolution; x++) heights[yBase + y, xBase + x] = values[y, x];
        }

        /// <summary>Bilinear height at a local position (0 when no heights were set).</summary>
        internal float Height(float x, float z)
        {
            if (heights == null || size.x <= 0 || size.z <= 0) return 0;
            float fx = Math.Clamp(x / size.x, 0, 1) * (resolution - 1), fz = Math.Clamp(z / size.z, 0, 1) * (resolution - 1);
            int x0 = Math.Min((int)fx, resolution - 2), z0 = Math.Min((int)fz, resolution - 2);
            float tx = fx - x0, tz = fz - z0;
            float a = heights[z0, x0] + (heights[z0, x0 + 1] - heights[z0, x0]) * tx;
            float b = heights[z0 + 1, x0] + (heights[z0 + 1, x0 + 1] - heights[z0 + 1, x0]) * tx;
            return (a + (b - a) * tz) * size.y;
        }

        public int alphamapResolution { get; set; } = 16;
        public int alphamapWidth => alphamaps?.GetLength(1) ?? alphamapResolution;
        public int alphamapHeight => alphamaps?.GetLength(0) ?? alphamapResolution;
        public int alphamapLayers => alphamaps?.GetLength(2) ?? 1;

        /// <summary>Weights of each layer in a block (indices clamped to the map); without a map, layer 0 everywhere.</summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = alphamapLayers;
            var r = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++)
                        r[j, i, l] = alphamaps == null ? (l == 0 ? 1 : 0)
                            : alphamaps[Math.Clamp(y + j, 0, alphamapHeight - 1), Math.Clamp(x + i, 0, alphamapWidth - 1), l];
            return r;
        }
    }
}
