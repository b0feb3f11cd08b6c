/*
 * Plain data record: an id, nullable x and y coordinates, and non-nullable height and deepth
 * values.
 */
namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 计算作业面积与达标用的轨迹点(X(curpoint), Y(curpoint))
    /// </summary>
    public class CalculatePoint
    {
        public int id { get; set; }

        public decimal? pointx { get; set; }

        public decimal? pointy { get; set; }

        public decimal height { get; set; }

        public decimal deepth { get; set; }
    }
}
