/*
 * Defines the contract for a project's lifecycle (create, open, save, save as, close) as abstract
 * members that subclasses implement, along with nested exception types those operations can throw.
 * Most of the exceptions take their message from ResourceUtils.GetResourceString by key, while a
 * few use fixed English text. ProjectEventArgs carries a NORVOVIOProject together with a settable
 * Accept flag.
 */
using GARVIVEX.Common;
using System;

namespace GARVIVEX.NORVOVIO.Common
{
    public abstract class ProjectBase
    {
        /// <summary>
        /// The message is looked up by resource key each time the exception is constructed, not
        /// cached when the class loads.
        /// </summary>
        public class ProjectNotOpened : System.Exception
        {
            public ProjectNotOpened():base(ResourceUtils.GetResourceString("MessageBox_NoOpenedProject"))
            {

            }
        }
        /// <summary>
        /// The parameterless constructor uses the resource message; the string overload lets the
        /// caller supply specific failure text instead.
        /// </summary>
        public class ProjectOpenedException : System.Exception
        {
            public ProjectOpenedException() : base(ResourceUtils.GetResourceString("MessageBox_OpenFailed"))
            {

            }
            public ProjectOpenedException(string msg) : base(msg)
            {

            }
        }
        /// <summary>
        /// Unlike the resource-based exceptions, this message is a fixed English literal.
        /// </summary>
        public class ProjectInfoErrorException : System.Exception
        {
            public ProjectInfoErrorException() : base("Project info error")
            {

            }
            public ProjectInfoErrorException(string msg) : base(msg)
            {

            }
        }
        /// <summary>
        /// The parameterless constructors here and in ProjectCreateFolderException take no detail,
        /// so the message cannot say which project or folder failed.
        /// </summary>
        public class ProjectDeleteErrorException : System.Exception
        {
            public ProjectDeleteErrorException() : base("Delete project error.")
            {
            }
        }
        public class ProjectCreateFolderException : System.Exception
        {
            public ProjectCreateFolderException() : base("Create Folder Failed.")
            {

            }
        }
        public class ProjectExistException : System.Exception
        {
            public ProjectExistException():base(ResourceUtils.GetResourceString("MessageBox_ExistSameProject"))
            {

            }
        }
        /// <summary>
        /// These loader exceptions each map to their own resource key, so catch blocks can tell the
        /// failing stage apart by exception type.
        /// </summary>
        public class LoadProjectConfigException : System.Exception
        {
            public LoadProjectConfigException():base(ResourceUtils.GetResourceString("MessageBox_LoadProjectConfigError"))
            {

            }
        }
        public class LoadTemplateException : System.Exception
        {
            public LoadTemplateException():base(ResourceUtils.GetResourceString("MessageBox_ReadTemplateFail"))
            {

            }
        }
        public class LoadCoordinateException : System.Exception
        {
            public LoadCoordinateException():base(ResourceUtils.GetResourceString("MessageBox_ReadCoordinateFail"))
            {

            }
        }
        public class LoadPropertyDictionaryException : System.Exception
        {
            public LoadPropertyDictionaryException() : base(ResourceUtils.GetResourceString("MessageBox_LoadPropertyDictionaryError"))
            {

            }
        }
        /// <summary>
        /// 创建工程
        /// </summary>
        /// <param name="path"></param>
        public abstract void Create(string path);
        /// <summary>
        /// 打开工程
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public abstract bool Open(string path);
        /// <summary>
        /// 保存工程
        /// </summary>
        /// <returns></returns>
        public abstract bool Save();
        /// <summary>
        /// 工程另存为
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public abstract bool SaveAs(string path);

        /// <summary>
        /// Unlike the other operations, Close returns nothing.
        /// </summary>
        public abstract void Close();
    }

    public class ProjectEventArgs : EventArgs
    {
        public ProjectEventArgs(NORVOVIOProject p)
        {
            Project = p;
            // Accept starts as true. A handler must set it to false for a different outcome to be
            // visible to whoever raised the event.
            Accept = true;
        }

        /// <summary>
        /// The private setter means only the constructor assigns the project, so handlers can read
        /// it but not replace it.
        /// </summary>
        public NORVOVIOProject Project { get; private set;}
        public bool Accept { get; set; }
    }


}
