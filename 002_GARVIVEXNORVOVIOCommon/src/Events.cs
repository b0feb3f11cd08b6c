/*
 * Defines EventArgs payloads that carry a tool datum, a property object or a layer object to event
 * handlers. Each payload is fixed at construction through a private setter, while the name and
 * type tags stay writable afterwards.
 */
using System;
using System.Drawing;

namespace GARVIVEX.NORVOVIO.Common
{
    public class ToolDataEventArgs : EventArgs
    {
        /// <summary>
        /// 数据
        /// </summary>
        public object Data { get; private set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// CAD工具数据传入
        /// </summary>
        public ToolDataEventArgs(object data,string type="Point")
        {
            // Type falls back to "Point" when omitted, and a null data object is stored without a
            // check.
            Data = data;
            Type = type;
        }
    }


    public class PropertyEventArgs : EventArgs
    {
        /// <summary>
        /// 属性
        /// </summary>
        public object Property { get; private set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 属性对象的类型
        /// </summary>
        public PropertyTypeMode TypeMode { get; set; }

        public PropertyEventArgs(object property)
        {
            Property = property;
            // This overload always picks Common. Name is left null by both constructors until
            // someone sets it.
            TypeMode = PropertyTypeMode.Common;
        }
        public PropertyEventArgs(object property, PropertyTypeMode typeMode)
        {
            Property = property;
            TypeMode = typeMode;
        }
    }

    public class LayerViewEventArgs : EventArgs
    {
        /// <summary>
        /// 属性
        /// </summary>
        public object Layer { get; private set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 属性对象的类型
        /// </summary>
        public PropertyTypeMode TypeMode { get; set; }
        /// <summary>
        /// 图层操作类型事件信息，如新增、删除、打开、关闭等
        /// </summary>
        public LayerViewEventArgs(object layer)
        {
            Layer = layer;
            // Layer events are always tagged with the Featrue member, spelled as the enum declares
            // it.
            TypeMode = PropertyTypeMode.Featrue;
        }
    }
}
