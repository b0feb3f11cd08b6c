// Stand-in for ubjCLR (the maker's native parameter records): the results of a datum
// transformation, plane adjustment and height adjustment. Names follow CRSCLR's record blocks.
namespace ubjCLR
{
    /// <summary>X2 = X1 + T + m (X1 - C) + R (X1 - C); C is zero except for the ten-parameter model. Angles in radians.</summary>
    public class DatumTransUBJCLR
    {
        public double dx_x;
        public double dy_y;
        public double dz_z;
        public double dx_rx;
        public double dy_ry;
        public double dz_rz;
        public double dRatio;
        public double cx;
        public double cy;
        public double cz;
    }

    /// <summary>N' = x0 + dx_x + (1 + dRatio) (cos dr (N - x0) - sin dr (E - y0)), E' likewise.</summary>
    public class HoriAdjUBJCLR
    {
        public double x0;
        public double y0;
        public double dx_x;
        public double dy_y;
        public double dr;
        public double dRatio;
    }

    /// <summary>h' = h + deltH + slopeX (N - orgX) + slopeY (E - orgY).</summary>
    public class VertlAdjUBJCLR
    {
        public double orgX;
        public double orgY;
        public double slopeX;
        public double slopeY;
        public double deltH;
    }
}
