/*
 * Plain data class for one info item: title, two content strings, main image and creator id, name
 * and time, each able to hold null.
 */
using System;

namespace AgriAdmin.Model
{
    public class E_AppInfos: GARVIVEX.Base.BaseModel<int>
    {
        public string title { get; set; }
        public string contenttext { get; set; }
        public string content { get; set; }
        public string mainimage { get; set; }
        public DateTime? crttime { get; set; }
        public int? crtuserid { get; set; }
        public string crtuser { get; set; }
    }
}
