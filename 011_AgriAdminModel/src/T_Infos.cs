/*
 * Holds one info item with the same title, content, image and creator fields as E_AppInfos, plus
 * receiveids and receivenames, each kept as a single string rather than a collection.
 */
using System;

namespace AgriAdmin.Model
{
    public class T_Infos : GARVIVEX.Base.BaseModel<int>
    {
        public string title { get; set; }
        /// <summary>
        /// 文本内容
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 纯文本内容
        /// </summary>
        public string contenttext { get; set; }

        public string mainimage { get; set; }
        public DateTime? crttime { get; set; }
        /// <summary>
        /// crtuserid holds the creator as a number while crtuser holds the name as text.
        /// </summary>
        public int? crtuserid { get; set; }
        public string crtuser { get; set; }
        /// <summary>
        /// 接收者Id
        /// </summary>
        public string receiveids { get; set; }
        /// <summary>
        /// 接收者姓名
        /// </summary>
        public string receivenames { get; set; }
    }
}
