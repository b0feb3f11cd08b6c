/*
 * Stores one antenna's parameters as a data contract: four text fields, three distances, and three
 * offset lists (OffGPS, OffGLO, OffBDS). The constructor sets the lists to empty lists, so a newly
 * constructed instance never has null lists. A private helper reads OffGPS as consecutive triples
 * and averages the third value of each.
 */
using System;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class AntannaParameter
    {
        [System.Runtime.Serialization.DataMember]
        public string Type { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Code { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Manufacturer { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double Radius { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double ToPhase { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double ToBottom { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<double> OffGPS { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<double> OffGLO { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<double> OffBDS { get; set; }
        /// <summary>
        /// 计算相位中心高
        /// </summary>
        /// <returns></returns>
        private double CalPhaseCenterHeight()
        {
            double height = 0;
            // Only whole triples count, so one or two trailing values are ignored; with 7 values
            // con is 2 and the values at indexes 2 and 5 are averaged.
            int con = OffGPS.Count / 3;
            for (int i = 0; i < con; i++)
            {
                height += OffGPS[i * 3 + 2];
            }
            // Fewer than three values gives con 0, so the division is skipped and 0 is returned
            // instead of dividing by zero.
            if (con > 0)
            {
                height /= con;
            }
            return height;
        }
        public AntannaParameter()
        {

            OffGPS = new List<double>();
            OffGLO = new List<double>();
            OffBDS = new List<double>();
        }
    }
}
