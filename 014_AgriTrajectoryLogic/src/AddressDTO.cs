using System.Collections.Generic;

namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 批量逆地理编码的结果: status "0" 为成功, areas 与请求的坐标一一对应
    /// </summary>
    public class AddressDTO
    {
        public string status { get; set; }

        public List<AddressComponent> areas { get; set; }
    }

    /// <summary>
    /// 逆地理编码的行政区: 省, 市, 区县, 街道(乡镇)
    /// </summary>
    public class AddressComponent
    {
        public string province { get; set; }

        public string city { get; set; }

        public string district { get; set; }

        public string street { get; set; }
    }
}
