/*
 * Builds the list of selectable modules and reports whether each one is chosen; it also supplies
 * small XML serialization helpers. GetModules reads one boolean per RegisteredModels property from
 * Register.RegModels and labels it with that property's DisplayName. It then restores saved
 * choices from ModulesConfig.xml through XmlUtil.DeserializeObject. The list is built lazily on
 * the first read of ModuleList and held by the shared Instance. The *_Choosed properties read the
 * list by fixed position, and a module that is not registered is never left chosen.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// Holds a module name and a registration flag, with the flag kept as a string rather than a
    /// bool.
    /// </summary>
    public class Module
    {
        private string _moduleName;
        private string isRegistered;

        public string ModuleName
        {
            get
            {
                return _moduleName;
            }
            set
            {
                _moduleName = value;
            }
        }

        public string IsRegistered
        {
            get
            {
                return isRegistered;
            }
            set
            {
                isRegistered = value;
            }
        }
    }

    public class RegisterModuleManager
    {
        public RegisterModuleManager()
        {
        }

        /// <summary>
        /// Built once, on the first read while the backing field is null; later reads return the
        /// same collection, so changes to its items last for the life of this manager.
        /// </summary>
        public  ObservableCollection<ModuleListBoxItem> ModuleList
        {
            get
            {
                if (_moduleslist == null)
                {
                    _moduleslist = new ObservableCollection<ModuleListBoxItem>();
                    GetModules();
                }
                return _moduleslist;
            }
        }

        /// <summary>
        /// True if any of the four GNSS entries at positions 0 to 3 is chosen.
        /// </summary>
        public  bool GNSS_Choosed { get { return GNSS_PostProcess_Choosed || GNSS_PPK_Choosed || GNSS_PPP_Choosed || GNSS_LongBaseLine_Choosed; } }

        /// <summary>
        /// Each flag reads a fixed index, so these positions must match the order in which
        /// GetModules adds items.
        /// </summary>
        public  bool GNSS_PostProcess_Choosed { get { return ModuleList[0].IsChoosed; } }
        public  bool GNSS_PPK_Choosed { get { return ModuleList[1].IsChoosed; } }
        public  bool GNSS_PPP_Choosed { get { return ModuleList[2].IsChoosed; } }
        public  bool GNSS_LongBaseLine_Choosed { get { return ModuleList[3].IsChoosed; } }
        public  bool GIS_Choosed { get { return ModuleList[4].IsChoosed; } }
        public  bool RTK_Choosed { get { return ModuleList[5].IsChoosed; } }
        public  bool POWER_Choosed { get { return ModuleList[6].IsChoosed; } }
        public  bool ROAD_Choosed { get { return ModuleList[7].IsChoosed; } }
        /// <summary>
        /// Checks Count first, so it reports false rather than throwing when the list has eight
        /// items or fewer.
        /// </summary>
        public  bool TPS_Choosed { get { return ModuleList.Count > 8 && ModuleList[8].IsChoosed; } }

        public static readonly RegisterModuleManager Instance = new RegisterModuleManager();

 
        private  ObservableCollection<ModuleListBoxItem> _moduleslist;

        /// <summary>
        /// Each property's value sets IsRegistered, sets IsChoosed to the same value, and selects
        /// the Message text; for example, Power registered gives IsChoosed true and "(Registered)".
        /// </summary>
        private   void GetModules()
        {
            int res = new Register().CheckRegistState();//检查是否注册
            Type type = typeof(RegisteredModels);
            PropertyInfo[] info = type.GetProperties();//获取注册模块属性
            ObservableCollection<ModuleListBoxItem> registeredModuleListBoxItems = new ObservableCollection<ModuleListBoxItem>();
            foreach (PropertyInfo i in info)
            {
                ModuleListBoxItem module = new ModuleListBoxItem();
                // Element [0] is read below, so every property needs a DisplayNameAttribute.
                Object[] objDisplayNameAttributes = i.GetCustomAttributes(typeof(DisplayNameAttribute),
                                                                          false);
                registeredModuleListBoxItems.Add(new ModuleListBoxItem()
                {
                    Name = ((DisplayNameAttribute)objDisplayNameAttributes[0]).DisplayName,
                    IsRegistered = (bool)i.GetValue(Register.RegModels),
                    IsChoosed = (bool)i.GetValue(Register.RegModels) ? true : false,
                    Message =(bool)i.GetValue(Register.RegModels)? "(Registered)" :"(Not Registered)"
                });
            }

             var items = new ObservableCollection<ModuleListBoxItem>();
            // A missing or malformed file is logged and leaves items as the empty collection,
            // which then fails the count check below.
            try
            {
                string s1 = File.ReadAllText("ModulesConfig.xml");
                items = XmlUtil.DeserializeObject<ObservableCollection<ModuleListBoxItem>>(s1);
            }
            catch (Exception e)
            {
                AppBase.Log.Error(e.Message);
            }

            // Saved choices are matched only by position, so the file is applied only when its
            // entry count equals the property count; otherwise the registration defaults stay.
            if (registeredModuleListBoxItems.Count != items.Count)
            {
                _moduleslist = registeredModuleListBoxItems;
                AppBase.Log.Error("ModulesConfig file error!");
            }
            else
            {
                _moduleslist = registeredModuleListBoxItems;
                for (int i = 0;i<registeredModuleListBoxItems.Count;i++)
                {
                    // Registered modules take the saved choice and unregistered ones keep false;
                    // for example, a file with GIS false and RTK true, where only GIS is
                    // registered, leaves both false.
                    _moduleslist[i].IsChoosed = registeredModuleListBoxItems[i].IsRegistered ? items[i].IsChoosed : registeredModuleListBoxItems[i].IsChoosed;
                }
            }
        }


    }

    public class XmlUtil
    {
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="type"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static object Deserialize(Type type, string xml)
        {
            // Any parse or type error is logged and returns null, while the other deserialize
            // methods here let exceptions reach the caller.
            try
            {
                using (StringReader sr = new StringReader(xml))
                {
                    XmlSerializer xmldes = new XmlSerializer(type);
                    return xmldes.Deserialize(sr);
                }
            }
            catch (Exception e)
            {
                AppBase.Log.Error(e.Message);
                return null;
            }
        }

        public static object Deserialize(Type type, Stream stream)
        {
            XmlSerializer xmldes = new XmlSerializer(type);
            return xmldes.Deserialize(stream);
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serializer(Type type, object obj)
        {
            var memoryStream = new MemoryStream();
            var xmlSerializer = new XmlSerializer(type);
            try
            {
                //序列化对象
                xmlSerializer.Serialize(memoryStream, obj);
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            // Rewinds the stream before reading, because after Serialize the position is at the
            // end and ReadToEnd would return an empty string.
            memoryStream.Position = 0;
            var sr = new StreamReader(memoryStream);
            var str = sr.ReadToEnd();

            sr.Dispose();
            memoryStream.Dispose();

            return str;
        }

        /// <summary> 
        /// 将一个对象序列化为XML字符串 
        /// </summary> 
        /// <param name="serialObject">要序列化的对象</param> 
        /// <returns>序列化产生的XML字符串</returns> 
        public static string XmlSerializer<T>(T serialObject) where T : class
        {
            // The single empty namespace mapping stops the serializer from adding its default
            // xmlns:xsi and xmlns:xsd attributes to the root.
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces(new XmlQualifiedName[] { XmlQualifiedName.Empty });

            // Uses the runtime type rather than T, so a derived object is written with its own
            // members; a null argument throws here.
            XmlSerializer serializer = new XmlSerializer(serialObject.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Encoding = Encoding.UTF8;
            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    serializer.Serialize(xmlWriter, serialObject, namespaces);
                    return textWriter.ToString();
                }
            }
        }

        /// <summary> 
        /// 将一个XML字符串反序列化为对象 
        /// </summary> 
        /// <typeparam name="T"></typeparam> 
        /// <param name="xml">XML字符串</param> 
        /// <returns>反序列化得到的对象</returns> 
        public static T DeserializeObject<T>(string xml) where T : class
        {
            // Errors from malformed XML or a type mismatch propagate; GetModules catches them
            // around its call.
            using (StringReader sr = new StringReader(xml))
            {
                XmlSerializer xmldes = new XmlSerializer(typeof(T));
                var t = (T)xmldes.Deserialize(sr);
                return t;
            }
        }
    }
}
