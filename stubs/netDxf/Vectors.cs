// Stand-in for netDxf's Vector2/Vector3 (netDxf is not served).
namespace netDxf
{
    /// <summary>
    /// Unlike netDxf's vectors, these have no arithmetic operators or methods.
    /// </summary>
    public struct Vector2
    {
        public Vector2(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct Vector3
    {
        public Vector3(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
