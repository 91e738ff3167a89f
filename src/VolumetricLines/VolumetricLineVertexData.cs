namespace VolumetricLines
{
    using UnityEngine;

    /// <summary>
    /// Each line uses eight vertices, and TexCoords and VertexOffsets are read in parallel, so
    /// entry i of both arrays belongs to vertex i. Both arrays must stay at length 8.
    /// </summary>
    public static class VolumetricLineVertexData
    {
        public static readonly Vector2[] TexCoords = new[]
        {
            // lineA - generated on a cube 
            new Vector2(1, 1),
            new Vector2(1, 0),
            new Vector2(0.5f, 1),
            new Vector2(0.5f, 0),

            // lineB
            new Vector2(0.5f, 0),
            new Vector2(0.5f, 1),
            new Vector2(0, 0),
            new Vector2(0, 1),
        };

        public static readonly Vector2[] VertexOffsets = new Vector2[8]
        {
            new Vector2(1,  1), 
            new Vector2(1,  -1), 
            new Vector2(0,  1), 
            new Vector2(0,  -1), 
            new Vector2(0,  1),
            new Vector2(0,  -1), 
            new Vector2(1,  1), 
            new Vector2(1,   -1)
        };

        /// <summary>
        /// The 18 indices make 6 triangles: two for each visible side and two joining them. Every
        /// index must stay below 8.
        /// </summary>
        public static readonly int[] Indices = new int[18]
        {
            2, 1, 0, // lineA - cube side, first triangle 
            3, 1, 2, // lineA - cube side, second triangle

            // not visible - connects the visible part of lineA with the visible part of lineB 
            4,
            3,
            2,
            5,
            4,
            2,

            4, 5, 6, // lineB - cube side, first triangle
            6, 5, 7, // lineB - cube side, second triangle
        };
    }
}
