// Stand-in for the host's Microsoft.DirectX math types: only the members the plug-in uses.
namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// The plane A·x + B·y + C·z + D = 0.
    /// </summary>
    public struct Plane
    {
        public float A;
        public float B;
        public float C;
        public float D;

        public Plane(float a, float b, float c, float d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }
    }
}
