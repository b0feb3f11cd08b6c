/*
 * Gives static access to two shared services: a windowing service created on first request, and an
 * event service built once when the class is initialised. The event service keeps one broker from
 * the bbv.Common event broker library for each of the three EventScope strings. Register and
 * Unregister pass an object to the broker for the named scope. Any other scope string causes
 * EventScopeNotFoundException, which carries the requested scope in its Scope property.
 */
using System;
using System.Collections.Generic;
using GARVIVEX.NORVOVIO.Common;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 事件范围定义
    /// </summary>
    public static class EventScope
    {
        /// <summary>
        /// 地图视图范围
        /// </summary>
        public static readonly string MapViewScope = "scope://MapViewScope";

        /// <summary>
        /// 当前项目范围
        /// </summary>
        public static readonly string ProjectScope = "scope://ProjectScope";

        /// <summary>
        /// 全局范围
        /// </summary>
        public static readonly string GlobalScope = "scope://GlobalScope";

    }


    /// <summary>
    /// 服务管理类
    /// </summary>
    public class Services
    {
        #region 公共静态方法

        /// <summary>
        /// 获取窗口服务
        /// </summary>
        /// <returns>
        /// 创建和管理应用程序窗口的服务
        /// </returns>
        public static IWindowingService GetWindowingService()
        {
            // The ?? assignment creates the service on the first call and returns the stored
            // instance on every later call.
            return mWindowingService ?? (mWindowingService = new WindowingService());
        }


        /// <summary>
        /// 事件范围未找到的异常类
        /// </summary>
        public class EventScopeNotFoundException : Exception
        {
            /// <summary>
            /// 初始化异常
            /// </summary>
            /// <param name="scope">事件范围</param>
            public EventScopeNotFoundException(string scope)
            {
                // Callers read the failing scope from Scope; no message text is passed to the base
                // Exception.
                this.Scope = scope;
            }

            /// <summary>
            /// 事件范围
            /// </summary>
            public string Scope { get; private set; }
        }


        #endregion

        #region 静态只读变量

        /// <summary>
        /// 窗口对象 (created on first use: WindowingService is WPF, which cannot load under Mono)
        /// </summary>
        private static IWindowingService mWindowingService;

        /// <summary>
        /// 事件服务
        /// </summary>
        private static readonly EventBrokerService mEventService = new EventBrokerService();

        #endregion




        #region 属性

        /// <summary>
        /// 获取事件服务
        /// </summary>
        public static IEventService EventService
        {
            // Returns the single instance built by the static field initialiser, typed as the
            // interface so the nested class can stay private.
            get { return mEventService; }
        }
        #endregion


        #region 嵌套类 事件中心服务

        /// <summary>
        /// Maps each scope string to its own broker, so objects registered under one scope are kept
        /// by a different broker from those registered under another.
        /// </summary>
        private class EventBrokerService : IEventService
        {
            /// <summary>
            /// 构造对象
            /// </summary>
            public EventBrokerService()
            {
                // Only the global broker gets the LogExtension; the project and map-view brokers
                // are created without it.
                var GlobalEventBroker = new bbv.Common.EventBroker.EventBroker();
                GlobalEventBroker.AddExtension(new bbv.Common.EventBroker.Extensions.LogExtension());

                // Keys are the exact EventScope strings, so Register and Unregister succeed only
                // with one of these three values.
                this.mEventBrokers.Add(EventScope.GlobalScope, GlobalEventBroker);
                this.mEventBrokers.Add(EventScope.ProjectScope, new bbv.Common.EventBroker.EventBroker());
                this.mEventBrokers.Add(EventScope.MapViewScope, new bbv.Common.EventBroker.EventBroker());

            }

            #region IEventService Members

            /// <summary>
            /// 注册范围
            /// </summary>
            /// <param name="scope">范围</param>
            /// <param name="item">项</param>
            public void Register(string scope, object item)
            {
                bbv.Common.EventBroker.EventBroker eventBroker = null;

                // A scope missing from the dictionary, or mapped to null, falls through to the
                // exception at the end of the method.
                if (this.mEventBrokers.TryGetValue(scope, out eventBroker))
                {
                    if (eventBroker != null)
                    {
                        try
                        {
                            eventBroker.Register(item);

                        }
                        catch (Exception ex)
                        {
                            // 应该不会产生异常
                            AppBase.Log.Debug(ex);
                            // throw; rethrows the original exception with its stack trace intact
                            // after it has been logged.
                            throw;
                        }

                        return;
                    }
                }

                // Reached only when the scope lookup failed, because every path through a found
                // broker either returns or rethrows.
                throw new EventScopeNotFoundException(scope);
            }


            /// <summary>
            /// 反注册
            /// </summary>
            /// <param name="scope">范围</param>
            /// <param name="item">项</param>
            public void Unregister(string scope, object item)
            {
                bbv.Common.EventBroker.EventBroker eventBroker = null;

                if (this.mEventBrokers.TryGetValue(scope, out eventBroker))
                {
                    if (eventBroker != null)
                    {
                        // Unlike Register, exceptions from the broker here are not logged and
                        // simply propagate to the caller.
                        eventBroker.Unregister(item);

                        return;
                    }
                }

                // Thrown for the same unknown or null-mapped scope cases as in Register.
                throw new EventScopeNotFoundException(scope);
            }

            #endregion


            #region 成员变量

            /// <summary>
            /// 事件中心
            /// </summary>
            private Dictionary<string, bbv.Common.EventBroker.EventBroker> mEventBrokers = new Dictionary<string, bbv.Common.EventBroker.EventBroker>();

            #endregion

        }

        #endregion


    }
}
