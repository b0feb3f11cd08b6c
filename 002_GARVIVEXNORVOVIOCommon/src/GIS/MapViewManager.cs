/*
 * Coordinates the shared map view model with the rest of the application through event broker
 * topics. Project create and open events attach the project's workspace and hook six view-model
 * events, which are then republished as broker events; project close detaches the workspace and
 * unhooks them. OpenMap works only while a workspace is attached, closes the current map first,
 * and records the matching MapInfo in _currentMap, which Close clears. When a feature is added,
 * its fields get automatic names or default values before the addition is republished. A
 * coordinate system change rewrites every map in the workspace and then reopens the map that was
 * current.
 */
using System;
using static System.AppBase;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Garvivex.Gis;
using bbv.Common.EventBroker;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 获取地图操作相关的信息
    /// </summary>
    public class MapViewManager
    {
        /// <summary>
        /// Created when the type is initialised, so the lazy branch in the Instance getter only
        /// runs if this field has been cleared.
        /// </summary>
        private static MapViewManager _instance = new MapViewManager();
        public static MapViewManager Instance
        {
            get
            {
                if (_instance == null) _instance = new MapViewManager();
                return _instance;
            }
        }

        #region Map operation

        /// <summary>
        /// Returns false and leaves the view alone when no project workspace is attached. Otherwise
        /// it also returns false when the view model cannot open the named map.
        /// </summary>
        public bool OpenMap(string mapName)
        {
            if (_workspace != null)
            {
                // Close runs before the open is attempted, so the previous map is saved and closed
                // even when the new map then fails to open.
                Close();
                var mapVM = MapViewModel.Instance;
                if (mapVM.Open(mapName))
                {
                    // 获取指定名称的地图对应的MapInfo, 用于应用.
                    _currentMap = MapManager.Instance.MapsInfo.FirstOrDefault(x => x.Name == mapName);
                    
                    // The view ends in Select mode. Pan is assigned first, so the last assignment
                    // is always a switch away from Pan and never a repeat of the current mode.
                    mapVM.UserAction = MapViewModel.MapUserAction.Pan;
                    mapVM.UserAction = MapViewModel.MapUserAction.Select;

                    // Subscribers receive a new MapInfo that carries only the name, not the
                    // MapInfo stored in _currentMap.
                    MapOpen(this, new MapEventArgs(new MapInfo() { Name = mapName }));

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The open map is saved before it is closed so that edits are kept. If saving or closing
        /// throws, the rest is skipped: _currentMap keeps its value, MapClosed is not raised, and
        /// the error is only logged.
        /// </summary>
        public void Close()
        {
            try
            {
                var mv = MapViewModel.Instance;
                mv.Save();
                mv.Close();

                _currentMap = null;

                MapClosed(this, new MapEventArgs(new MapInfo() { Name = string.Empty }));
            }
            catch (Exception ex)
            {
                System.AppBase.Log.Error("MapViewManager.Close():" + ex.Message);
            }
        }

        #endregion

        #region Others

        /// <summary>
        /// Called directly and also through the NORVOVIO.RefreshMap broker topic handled by OnRefresh.
        /// </summary>
        public void Refresh()
        {
            MapViewModel.Instance.Refresh(true);            
        }

        public void ViewEntire()
        {
            MapViewModel.Instance.ViewEntire();
        }

        #endregion

        /// <summary>
        /// _workspace is non-null only while a project's workspace is attached, and it gates
        /// OpenMap and the coordinate system update. _currentMap is null when no map is open or
        /// when no MapInfo has the opened name.
        /// </summary>
        private Workspace _workspace = null;
        private MapInfo _currentMap = null;


        #region Events & Event Handlers

        /// <summary>
        /// 地图打开事件
        /// </summary>
        [EventPublication("topics://NORVOVIO.MapOpenEvent")]
        public event EventHandler<MapEventArgs> MapOpen;

        /// <summary>
        /// 地图关闭事件
        /// </summary>
        [EventPublication("topics://NORVOVIO.MapClosedEvent")]
        public event EventHandler<MapEventArgs> MapClosed;

        /// <summary>
        /// 地图操作状态改变事件
        /// </summary>
        [EventPublication("topcis://NORVOVIO.UserActionChanged")]
        public event EventHandler<UserActionChangedEventArgs> UserActionChanged;

        /// <summary>
        /// 顶点编辑模式发生变化
        /// </summary>
        [EventPublication("topcis://NORVOVIO.VertexEditModeChanged")]
        public event EventHandler<VertexEditModeChangedEventArgs> VertexEditModeChanged;

        /// <summary>
        /// 当前图层的选择发生变化
        /// </summary>
        [EventPublication("topcis://NORVOVIO.SelectionChanged")]
        public event EventHandler<SelectionInfoEventArgs> SelectionChanged;

        /// <summary>
        /// 几何对象添加事件
        /// </summary>
        [EventPublication("topics://NORVOVIO.GeometryAddedEvent")]
        public event EventHandler<GeometryEditEventArgs> GeometryAdded;

        /// <summary>
        /// 几何对象删除事件
        /// </summary>
        [EventPublication("topics://NORVOVIO.GeometryDeletedEvent")]
        public event EventHandler<GeometryEditEventArgs> GeometryDeleted;

        /// <summary>
        /// 几何对象修改事件
        /// </summary>
        [EventPublication("topics://NORVOVIO.GeometryModifiedEvent")]
        public event EventHandler<GeometryEditEventArgs> GeometryModified;

        [EventSubscription("topics://NORVOVIO.RefreshMap", typeof(Handlers.Publisher))]
        public void OnRefresh(object sender, EventArgs args)
        {
            Refresh();
        }

        /// <summary>
        /// Both creating and opening a project attach its workspace. A null project is ignored.
        /// </summary>
        [EventSubscription("topic://NORVOVIO/Project/GISProjectCreateEvent", typeof(Handlers.Publisher))]
        [EventSubscription("topic://NORVOVIO/Project/GISProjectOpenEvent", typeof(Handlers.Publisher))]
        public void OnProjectInitialized(object sender, GISProjectEventArgs args)
        {
            if (args.GISProject != null)
            {
                /// 挂到测量工程的工作空间.
                AttachWorkspace(args.GISProject.WorkSpace);
            }
        }

        [EventSubscription("topic://NORVOVIO/Project/GISProjectClosedEvent", typeof(Handlers.Publisher))]
        public void OnProjectClosed(object sender, GISProjectEventArgs args)
        {            
            DetachWorkspace();
        }

        private void AttachWorkspace(Workspace wk)
        {            
            // While a workspace is held, later calls do nothing, so a project must be closed
            // through DetachWorkspace before another workspace can be attached. The guard also
            // keeps the six handlers from being hooked twice.
            if (_workspace == null)
            {
                var mapVM = MapViewModel.Instance;
                mapVM.AttachWorkspace(wk);

                mapVM.AfterGeometryAdded += OnAfterGeometryAdded;
                mapVM.SelectionChanged += OnMapSelectionChanged;
                mapVM.UserActionChanged += OnUserActionChanged;
                mapVM.VertexEditModeChanged += OnVertexEditModeChanged;
                mapVM.AfterGeometryDeleted += OnAfterGeometryDeleted;
                mapVM.AfterGeometryModified += OnAfterGeometryModified;

                _workspace = wk;
            }
        }
        /// <summary>
        /// Unlike Close, this does not call Save first and does not raise MapClosed, but it
        /// does clear _currentMap.
        /// </summary>
        private void DetachWorkspace()
        {
            var mapVM = MapViewModel.Instance;
            mapVM.Close();

            _workspace = null;
            _currentMap = null;

            // Removing a handler that was never added has no effect in C#, so this also runs
            // correctly when nothing was attached.
            mapVM.AfterGeometryAdded -= OnAfterGeometryAdded;
            mapVM.SelectionChanged -= OnMapSelectionChanged;
            mapVM.UserActionChanged -= OnUserActionChanged;
            mapVM.VertexEditModeChanged -= OnVertexEditModeChanged;
            mapVM.AfterGeometryDeleted -= OnAfterGeometryDeleted;
            mapVM.AfterGeometryModified -= OnAfterGeometryModified;
        }

        /// <summary>
        /// 通知选择要素发生变化
        /// </summary>
        /// <param name="selections"></param>
        public void NotifySelectionChanged(IEnumerable<Selection> selections)
        {
            // Pairs the selections with the current property dictionary before publishing them.
            var dict = PropertyDictionaryManager.Instance.Current;
            var eventArgs = new SelectionInfoEventArgs(selections, dict);

            SelectionChanged(this, eventArgs);
        }
         
        /// <summary>
        /// 几何对象添加后触发添加事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnAfterGeometryAdded(object sender, GeometryEditEventArgs args)
        {
            // Looks up the layer's field definitions by data source alias and dataset name. It
            // then loads the new record by its ID, fills its fields, commits it, and republishes
            // the addition. The cast expects the layer to hold a vector dataset.
            var dict = PropertyDictionaryManager.Instance.Current;
            int id = args.ID;            
            var ds = args.Layer.Dataset as DatasetVector;
            var spatialProp = dict[ds.DataSource.Alias, ds.Name];
            
            // 查询到当前添加的几何对象,提高效率使用不检索几何对象.
            var recordset = ds.QueryByID(new int[] { id });
            // 把当前对象放到字典集合中管理.
            var feature = new Feature(recordset, spatialProp, false);

            // Each field gets at most one value: a string auto-naming field gets the next
            // automatic name, and any other field gets its default value when one is set.
            foreach (var item in spatialProp.Fields)
            {
                Enums.AdvancedFieldInfoType mType = item.AdvandedType;
                switch (mType)
                {
                    case Enums.AdvancedFieldInfoType.AutoNaming:
                        if (item.ValueType == typeof(string))
                        {
                            /// 对要素进行命名.
                            feature.SetValue(item.Name, item.AutoNaming.Name);

                            /// 保存编码器.
                            var tmp = item.AutoNaming;
                            // The current name has already been written to the feature. The namer
                            // is then advanced with Next, committed, and the dictionary is saved,
                            // so the next added feature receives the following name.
                            var editor = item.BeginEdit();
                            editor.AutoNaming = tmp.Next();
                            editor.Commit();

                            dict.Save();

                            break;
                        }
                        // A non-string auto-naming field ends up here and moves on to the next
                        // field without any value being set, not even its default.
                        continue;
                    default:
                        if (item.DefaultValue != null)
                        {
                            feature.SetValue(item.Name, item.DefaultValue);
                        }
                        break;
                }
            }
            // The feature is committed before it is released, and GeometryAdded is raised only
            // afterwards, so subscribers see the filled-in fields.
            feature.CommitEdit();
            feature.Release();

            GeometryAdded(this, args);
        }

        private void OnAfterGeometryDeleted(object sender, GeometryEditEventArgs args)
        {
            GeometryDeleted(this, args);
        }

        /// <summary>
        /// 响应当前图层的选择发生改变后产生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OnMapSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            var selections = args.Selections;

            NotifySelectionChanged(selections);
        }

        private void OnUserActionChanged(object sender, UserActionChangedEventArgs args)
        {
            if (UserActionChanged != null)
            {
                UserActionChanged(this, args);
            }
        }

        private void OnVertexEditModeChanged(object sender, VertexEditModeChangedEventArgs args)
        {
            if (VertexEditModeChanged != null)
            {
                VertexEditModeChanged(this, args);
            }
        }

        private void OnAfterGeometryModified(object sender, GeometryEditEventArgs args)
        {
            if (GeometryModified != null)
            {
                GeometryModified(this, args);
            }
        }

        #endregion

        /// <summary>
        /// INotifyPropertyChanged 组件统一的事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a concurrent unsubscribe cannot null it
            // between the check and the call.
            var handler = PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        [EventSubscription("topics://MCO.CoordinateSystem.ChangedEvent",
            typeof(Handlers.Publisher))]
        public void OnProjCoordSystemChanged(object sender, ProjCoordSystemEventArgs args)
        {
            // Does nothing when no workspace is attached.
            if (_workspace != null)
            {
                var mapVM = MapViewModel.Instance;
                // Captured before Close clears _currentMap, because it is needed to reopen the
                // same map afterwards.
                var lastMapInfo = _currentMap;

                //修改地图之前先关闭地图，否则修改地图会重载报错。
                if (lastMapInfo != null)
                    this.Close();

                // Every map in the workspace is updated, not only the one on screen. For example,
                // with two maps, map 0 is opened, given the new system, saved and closed, and then
                // map 1 goes through the same steps.
                for (int i = 0; i < _workspace.MapCount; i++)
                {
                    mapVM.Open(_workspace.GetMapNameAt(i));
                    mapVM.PrjCoordSys = args.ProjCoordSystem;
                    mapVM.Save();
                    mapVM.Close();
                }

                // Reopening goes through OpenMap, so MapOpen is raised again and Select mode is
                // restored.
                if (lastMapInfo != null)
                {
                    // 关闭后 重新打开, 相应地应用于此地图中图层的样式信息就要修改.
                    this.OpenMap(lastMapInfo.Name);
                }
            }
        }
    }
}
