/*
 * Declares shared contracts used across the application's modules: string constants that name
 * event topics for project, map, layer, selection, media and UI notifications, small two-value
 * enums for document, layer and property modes, and interfaces for event registration, plugins,
 * projection configuration and windowing. Nothing here holds state or runs logic; the interfaces
 * carry signatures only. Topic producers and consumers meet only through these constant strings,
 * so the constants are the single place where a topic's exact text is fixed.
 */
using System;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;



namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// DataMap has the underlying value 0 and DataList 1, so a default-initialised field or an
    /// unset value of this type reads as DataMap.
    /// </summary>
    public enum DocumentTypeMode
    {
        DataMap,
        DataList
    }
    /// <summary>
    /// Topic names are compared as plain strings, so a publisher and a listener agree only when
    /// their text is identical. Because these are const fields, their values are copied into any
    /// assembly that references them, and changing one requires recompiling those assemblies too.
    /// </summary>
    public static class EventTopics
    {
        public const string ProjectNodeSelected = "topics://NORVOVIO.ProjectNodeSelected";
        public const string ProjectNodeDoubleClicked = "topics://NORVOVIO.ProjectNodeDoubleClicked";

        /// <summary>
        /// Topics in this group and the next few use an MCO prefix instead of NORVOVIO, so the text
        /// after the scheme does not all follow a single naming pattern.
        /// </summary>
        public const string TabSymolSetChanged = "topics://MCO.TabSymolSetChanged";
        public const string SymolSetChanged = "topics://MCO.SymolSetChanged";
        public const string FeatureSelectionChanged = "topcis://MCO.FeatureSelectionChanged";

        public const string MultiMediaSetChanged = "topics://MCO.MultiMediaSetChanged";
        public const string MultiMediaAdded = "topics://MCO.MultiMediaAdded";
        public const string MultiMediaRemoved = "topics://MCO.MultiMediaRemoved";
        public const string MediaPhotoChanged = "topics://MCO.MediaPhotoChanged";

        public const string TrackPlayBackChanged = "topics://MCO.TrackPlayBackChanged";
        public const string TrackPlayBackClosed = "topics://MCO.TrackPlayBackClosed";
        public const string TrackCanPlayEvent = "topics://MCO.TrackCanPlayEvent";
        public const string TrackContinuePlayEvent = "topics://MCO.TrackContinuePlayEvent";


        public const string FeaturePropertiesChanged = "topics://MCO.FeaturePropertiesChanged";

        public const string ProjCoordSystemChangedEvent = "topics://MCO.CoordinateSystem.ChangedEvent";

        public const string ProjectOpenEvent = "topic://NORVOVIO/Project/OpenEvent";
        public const string ProjectCreatedEvent = "topic://NORVOVIO/Project/CreatedEvent";
        public const string ProjectAboutToCloseEvent = "topic://NORVOVIO/Project/AboutToCloseEvent";
        public const string ProjectClosedEvent = "topic://NORVOVIO/Project/ClosedEvent";
        public const string CurrentProjectChangedEvent = "topic://NORVOVIO/Project/CurrentProjectChangedEvent";
        public const string ProjectSaveAsTemplateEvent = "topic://NORVOVIO/Project/ProjectSaveAsTemplateEvent";

        public const string GISProjectCreateEvent = "topic://NORVOVIO/Project/GISProjectCreateEvent";
        public const string GISProjectOpenEvent = "topic://NORVOVIO/Project/GISProjectOpenEvent";
        public const string GISProjectClosedEvent = "topic://NORVOVIO/Project/GISProjectClosedEvent";
        public const string GISProjectChangedEvent = "topic://NORVOVIO/Project/GISProjectChangedEvent";

        public const string WorkSpaceNodeSelected = "topics://NORVOVIO.WorkSpaceNodeSelected";
        public const string WorkSpaceNodeDoubleClicked = "topics://NORVOVIO.WorkSpaceNodeDoubleClicked";

        public const string DataSourcesChangedEvent = "topics://NORVOVIO.DataSourcesChangedEvent";
        public const string DataSourceAddedEvent = "topics://NORVOVIO.DataSourceAddedEvent";
        public const string DataSourceRemovedEvent = "topics://NORVOVIO.DataSourceRemovedEvent";

        public const string DataSetsChangedEvent = "topics://NORVOVIO.DataSetsChangedEvent";
        public const string DataSetsAboutToBeRemovedEvent = "topics://NORVOVIO.DataSetsAboutToBeRemovedEvent";
        public const string DataSetImportedEvent = "topics://NORVOVIO.DataSetImportedEvent";

        public const string MapsInfoChanged = "topics://NORVOVIO.MapsInfoChanged";
        public const string MapCreated = "topics://NORVOVIO.MapCreated";
        public const string MapRemoved = "topics://NORVOVIO.MapRemoved";

        public const string MapOpenEvent = "topics://NORVOVIO.MapOpenEvent";
        public const string MapClosedEvent = "topics://NORVOVIO.MapClosedEvent";
        public const string RefreshMap = "topics://NORVOVIO.RefreshMap";
        public const string CurrentMapModelChanged = "topics://NORVOVIO.CurrentMapModelChanged";
        public const string MapAboutToBeChangedEvent = "topics://NORVOVIO.MapAboutToBeChangedEvent";

        public const string LayerSetChanged = "topics://NORVOVIO.LayerSetChanged";
        public const string LayerAdded = "topics://NORVOVIO.LayerAdded";
        public const string LayerRemoved = "topics://NORVOVIO.LayerRemoved";
        public const string LayerAboutToBeRemovedEvent = "topics://NORVOVIO.LayerAboutToBeRemovedEvent";

        /// <summary>
        /// These four share the scheme prefix of FeatureSelectionChanged, which differs from the
        /// surrounding entries, so a listener written by retyping the string in the neighbours'
        /// form would never match them.
        /// </summary>
        public const string SelectionChanged = "topcis://NORVOVIO.SelectionChanged";
        public const string EditableLayerChanged = "topcis://NORVOVIO.EditableLayerChanged";
        public const string UserActionChanged = "topcis://NORVOVIO.UserActionChanged";
        public const string VertexEditModeChanged = "topcis://NORVOVIO.VertexEditModeChanged";
        public const string GeometryAddedEvent = "topics://NORVOVIO.GeometryAddedEvent";
        public const string GeometryDeletedEvent = "topics://NORVOVIO.GeometryDeletedEvent";
        public const string GeometryModifiedEvent = "topics://NORVOVIO.GeometryModifiedEvent";

        public const string PowerSectionDataChanged = "topics://NORVOVIO.PowerSectionDataChanged";
    }
}



namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// Registration is keyed by a scope string plus the registered object, so Unregister needs the
    /// same scope and the same object that were passed to Register.
    /// </summary>
    public interface IEventService
    {
        void Register(string scope, object item);
        void Unregister(string scope, object item);
    }
}



namespace GARVIVEX.NORVOVIO.Common
{

    /// <summary>
    /// MainWindow and Info are settable, so a plugin host can assign them on an instance before
    /// calling Load.
    /// </summary>
    public interface IPlugin
    {
        IMainWindow MainWindow { get; set; }
        PluginInfo Info { get; set; }

        void Load();
        void UnLoad();
    }
}


namespace GARVIVEX.NORVOVIO.Common
{

    /// <summary>
    /// Projection settings are attached to a SystemConfigBase, with a flag telling the
    /// implementation whether that project is newly created.
    /// </summary>
    public interface IPrjCoordinateSystemManager
    {
        void AttachProjectionConfig(SystemConfigBase project, bool isNewProject);
        bool OutputCRDFile(string filePath);
        void ReadPrjCoordinateTemplate(string filePath);
    }
}


namespace GARVIVEX.NORVOVIO.Common
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    
    /// <summary>
    /// Dialog and window results come back as Nullable&lt;bool&gt;, so callers have three cases to
    /// handle: true, false and no value.
    /// </summary>
    public interface IWindowingService
    {
        Nullable<bool> ShowDialog(object dlgModel);
        Nullable<bool> ShowWindow(object windowModel);
        
        /// <summary>
        /// The single-file and multi-file open methods take the same OpenFileDialogModel type, but
        /// the second returns a sequence of paths instead of one string.
        /// </summary>
        string GetFilePathForOpen(OpenFileDialogModel model);
        IEnumerable<string> GetFilesPathForOpen(OpenFileDialogModel model);
        string GetFilePathForWrite(SaveFileDialogModel model);
        string GetPath();

        /// <summary>
        /// Exposes a WPF Window, so anything using this property depends on System.Windows in
        /// addition to the model-based methods above.
        /// </summary>
        Window LastWindow { get; }
       
    }
}


namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// Common is 0 and Featrue is 1, so an unset value reads as Common.
    /// </summary>
    public enum LayerTypeMode
    {
        Common,
        Featrue
    }
}


namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// Has the same member names and values as LayerTypeMode, but the two are distinct types and
    /// converting between them needs an explicit cast.
    /// </summary>
    public enum PropertyTypeMode
    {
        Common,
        Featrue
    }
}


namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// UI topics sit apart from EventTopics and mix dotted and slash-separated paths, so each
    /// string must be taken from its constant exactly as written.
    /// </summary>
    public static class UIEventTopics
    {
        public const string LanguageChangedEvent = "topics://NORVOVIO.UI.LanguageChangedEvent";
        public const string ZoomToBoundEvent = "topics://NORVOVIO.UI.ZoomToBoundEvent";

        public const string ShowDocumentEvent = "topics://NORVOVIO/UI/Doc/ShowEvent";
        public const string HideDocumentEvent = "topics://NORVOVIO/UI/Doc/HideEvent";
        
        public const string ShowFeaturePropertyTableEvent = "topics://NORVOVIO/UI/Property/ShowFeaturePropertyTableEvent";
        public const string HideFeaturePropertyTableEvent = "topics://NORVOVIO/UI/Property/HideFeaturePropertyTableEvent";
        public const string FeaturePropertyAboutToCleanupEvent = "topics://NORVOVIO/UI/Property/FeaturePropertyAboutToCleanupEvent";

        public const string ShowDocumentViewEvent = "topics://NORVOVIO.UI.ShowDocumentViewEvent";
        public const string ActiveDocumentViewEvent = "topics://NORVOVIO.UI.ActiveDocumentViewEvent";

        public const string ShowPropertyViewEvent = "topics://NORVOVIO.UI.ShowPropertyViewEvent";
        public const string ShowToolViewEvent = "topics://NORVOVIO.UI.ShowToolViewEvent";
        public const string SendToolDataEvent = "topics://NORVOVIO.UI.SendToolDataEvent";
        public const string ShowLayerViewEvent = "topics://NORVOVIO.UI.ShowLayerViewEvent";

        /// <summary>
        /// The four progress-bar topics name the start, update, complete and close steps of a
        /// single progress display.
        /// </summary>
        public const string StartProgressBarEvent = "topics://NORVOVIO.UI.StartProgressBarEvent";
        public const string UpdateProgressBarEvent = "topics://NORVOVIO.UI.UpdateProgressBarEvent";
        public const string CompleteProgressBarEvent = "topics://NORVOVIO.UI.CompleteProgressBarEvent";
        public const string CloseProgressBarEvent = "topics://NORVOVIO.UI.CloseProgressBarEvent";

        public const string ShowGISProjectEvent = "topics://NORVOVIO.UI.ShowGISProjectEvent";
    }
}
