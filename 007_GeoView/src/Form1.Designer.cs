using System;
using System.Drawing;

namespace GeoView
{
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SharpMap.Forms.MapBox mapBox1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private string backgroundFile;
        private string foregroundFile;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mapBox1 = new SharpMap.Forms.MapBox();
            this.SuspendLayout();
            // 
            // mapBox1
            // 
            this.mapBox1.ActiveTool = SharpMap.Forms.MapBox.Tools.None;
            this.mapBox1.FineZoomFactor = 10D;
            this.mapBox1.Location = new System.Drawing.Point(10, 10);
            this.mapBox1.MapQueryMode = SharpMap.Forms.MapBox.MapQueryType.LayerByIndex;
            this.mapBox1.Name = "mapBox1";
            this.mapBox1.QueryGrowFactor = 5F;
            this.mapBox1.QueryLayerIndex = 0;
            this.mapBox1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.mapBox1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.mapBox1.ShowProgressUpdate = false;
            this.mapBox1.Size = new System.Drawing.Size(260, 238);
            this.mapBox1.TabIndex = 0;
            this.mapBox1.Text = "mapBox1";
            this.mapBox1.WheelZoomMagnitude = -2D;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.mapBox1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }

        #endregion
        public Form1(string backgroundFile= @"world.tif", string foregroundFile = @"world.dxf")
        {
            this.InitializeComponent();
            this.Text = "GeoView";
            this.backgroundFile = backgroundFile;
            this.foregroundFile = foregroundFile;
            this.WindowState= System.Windows.Forms.FormWindowState.Maximized;
            this.mapBox1.Size = this.ClientSize- new Size(20,20);
            this.mapBox1.BackColor = System.Drawing.Color.White;
            this.SizeChanged += Form1_SizeChanged;
            this.mapBox1.ActiveTool = SharpMap.Forms.MapBox.Tools.Pan;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(this.backgroundFile))
            {
                if (string.Compare(System.IO.Path.GetExtension(this.backgroundFile), ".tif", true) == 0)
                {
                    this.LoadTif(this.backgroundFile);
                }
                else if (string.Compare(System.IO.Path.GetExtension(this.backgroundFile), ".dxf", true) == 0)
                {
                    this.LoadDxf(this.backgroundFile);
                }
            }
            if (System.IO.File.Exists(this.foregroundFile))
            {
                if (string.Compare(System.IO.Path.GetExtension(this.foregroundFile), ".dxf", true) == 0)
                {
                    this.LoadDxf(this.foregroundFile);
                }else if (string.Compare(System.IO.Path.GetExtension(this.foregroundFile), ".cdt", true) == 0) {
                    this.LoadNORVOVIOData(this.foregroundFile);
                }

            }
            if (this.mapBox1.Map.Layers.Count > 0)
            {
                this.mapBox1.Map.ZoomToExtents();
            }
            this.mapBox1.Refresh();
        }

        private bool LoadNORVOVIOData(string file) {
            System.IO.FileInfo cdtFile = new System.IO.FileInfo(file);
            if (!cdtFile.Exists)
            {
                return false;
            }
            if (string.Compare(cdtFile.Extension, ".cdt", true) != 0)
            {
                return false;
            }
            System.Collections.ObjectModel.Collection<GeoAPI.Geometries.IGeometry> geometries = new System.Collections.ObjectModel.Collection<GeoAPI.Geometries.IGeometry>();
            GeoAPI.GeometryServiceProvider.Instance = new NetTopologySuite.NtsGeometryServices();
            GeoAPI.Geometries.IGeometryFactory geometryFactory = GeoAPI.GeometryServiceProvider.Instance.CreateGeometryFactory();
            try
            {
                string[] textToDraw= System.IO.File.ReadAllLines(cdtFile.FullName);
                string[] sa;
                foreach (var item in textToDraw)
                {
                    sa = item.Split(',');
                    if (sa.Length == 3)
                    {
                        double x;
                        double y;
                        if (double.TryParse(sa[1], out x) && double.TryParse(sa[2], out y))
                        {
                            geometries.Add(geometryFactory.CreatePoint(new GeoAPI.Geometries.Coordinate(x, y)));
                        }
                    }else if (sa.Length == 5)
                    {
                        double x, y,x1,y1;
                        if (double.TryParse(sa[1], out x) && double.TryParse(sa[2], out y) && double.TryParse(sa[3], out x1) && double.TryParse(sa[4], out y1))
                        {
                            var coordinates = new GeoAPI.Geometries.Coordinate[2];
                            coordinates[0] = new GeoAPI.Geometries.Coordinate(x, y);
                            coordinates[1] = new GeoAPI.Geometries.Coordinate(x1, y1);
                            geometries.Add(geometryFactory.CreateLineString(coordinates));
                        }
                    }
                  
                  
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.ToString());
            }
            {
                var layer = new SharpMap.Layers.VectorLayer("GeometryLayer");
                layer.DataSource = new SharpMap.Data.Providers.GeometryProvider(geometries);

                this.mapBox1.Map.Layers.Add(layer);
                return true;
            }
        }

        private bool LoadTif(string file) {
            System.IO.FileInfo gdalFile = new System.IO.FileInfo(file);
            if (!gdalFile.Exists)
            {
                return false;
            }
            if (string.Compare(gdalFile.Extension, ".tif", true) != 0)
            {
                return false;
            }
            try
            {
                var gdalLayer = new SharpMap.Layers.GdalRasterLayer(gdalFile.Name, gdalFile.FullName);
                this.mapBox1.Map.Layers.Add(gdalLayer);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.ToString());
            }
            return true;
        }
        private bool LoadDxf(string file)
        {
            System.IO.FileInfo dxfFile = new System.IO.FileInfo(file);
            if (!dxfFile.Exists)
            {
                return false;
            }
            if (string.Compare(dxfFile.Extension, ".dxf",true)!=0)
            {
                return false;
            }
            System.Collections.ObjectModel.Collection<GeoAPI.Geometries.IGeometry> geometries = new System.Collections.ObjectModel.Collection<GeoAPI.Geometries.IGeometry>();
            GeoAPI.GeometryServiceProvider.Instance = new NetTopologySuite.NtsGeometryServices();
            GeoAPI.Geometries.IGeometryFactory geometryFactory = GeoAPI.GeometryServiceProvider.Instance.CreateGeometryFactory();
            try
            {
                netDxf.DxfDocument dxf = netDxf.DxfDocument.Load(dxfFile.FullName);
                if(dxf== null)
                {
                    return false;
                }
                
                {
                    var lineEntities = dxf.Lines;
                    foreach (var line in lineEntities)
                    {
                        var coordinates = new GeoAPI.Geometries.Coordinate[2];
                        coordinates[0] = new GeoAPI.Geometries.Coordinate(line.StartPoint.X, line.StartPoint.Y,line.StartPoint.Z);
                        coordinates[1] = new GeoAPI.Geometries.Coordinate(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);
                        geometries.Add(geometryFactory.CreateLineString(coordinates));
                    }
                }
                {
                    var mLineEntities = dxf.MLines;
                    foreach (var mLine in mLineEntities)
                    {
                        if (mLine.Vertexes.Count >= 2)
                        {
                            var coordinates = new GeoAPI.Geometries.Coordinate[mLine.Vertexes.Count];
                            foreach (var vertex in mLine.Vertexes)
                            {
                                coordinates[mLine.Vertexes.IndexOf(vertex)] = new GeoAPI.Geometries.Coordinate(vertex.Location.X, vertex.Location.Y);
                            }
                            geometries.Add(geometryFactory.CreateLineString(coordinates));
                        }

                    }

                }
                {
                    var lwpolylineEntities = dxf.LwPolylines;
                    foreach (var lwpolylineEntity in lwpolylineEntities)
                    {
                        if (lwpolylineEntity.Vertexes.Count >= 2)
                        {
                            var coordinates = new GeoAPI.Geometries.Coordinate[lwpolylineEntity.Vertexes.Count];
                            foreach (var vertex in lwpolylineEntity.Vertexes)
                            {
                                coordinates[lwpolylineEntity.Vertexes.IndexOf(vertex)] = new GeoAPI.Geometries.Coordinate(vertex.Location.X, vertex.Location.Y);
                            }
                            geometries.Add(geometryFactory.CreateLineString(coordinates));
                        }
                       
                    }
                }
                {
                    var circleEntities = dxf.Circles;
                    foreach (var circle in circleEntities)
                    {
                        var lwpolyline = circle.ToPolyline(120);
                        var coordinates = new GeoAPI.Geometries.Coordinate[lwpolyline.Vertexes.Count+1];
                        foreach (var vertex in lwpolyline.Vertexes)
                        {
                            coordinates[lwpolyline.Vertexes.IndexOf(vertex)] = new GeoAPI.Geometries.Coordinate(vertex.Location.X, vertex.Location.Y);
                        }
                        coordinates[coordinates.Length - 1] = new GeoAPI.Geometries.Coordinate(coordinates[0]);
                        geometries.Add(geometryFactory.CreateLinearRing(coordinates));
                    }
                }
                {
                    var ellipseEntities = dxf.Ellipses;
                    foreach (var ellipse in ellipseEntities)
                    {
                        var lwpolyline = ellipse.ToPolyline(120);
                        var coordinates = new GeoAPI.Geometries.Coordinate[lwpolyline.Vertexes.Count + 1];
                        foreach (var vertex in lwpolyline.Vertexes)
                        {
                            coordinates[lwpolyline.Vertexes.IndexOf(vertex)] = new GeoAPI.Geometries.Coordinate(vertex.Location.X, vertex.Location.Y);
                        }
                        coordinates[coordinates.Length - 1] = new GeoAPI.Geometries.Coordinate(coordinates[0]);
                        geometries.Add(geometryFactory.CreateLinearRing(coordinates));
                    }
                }
                {
                    var polylineEntities = dxf.Polylines;
                    foreach (var polylineEntity in polylineEntities)
                    {
                        if (polylineEntity.Vertexes.Count >= 2)
                        {
                            var coordinates = new GeoAPI.Geometries.Coordinate[polylineEntity.Vertexes.Count];
                            foreach (var vertex in polylineEntity.Vertexes)
                            {
                                coordinates[polylineEntity.Vertexes.IndexOf(vertex)] = new GeoAPI.Geometries.Coordinate(vertex.Location.X, vertex.Location.Y);
                            }
                            geometries.Add(geometryFactory.CreateLineString(coordinates));
                        }
                       
                    }
                }
                {
                    var pointEntities = dxf.Points;
                    foreach (var pointEntity in pointEntities)
                    {
                        geometries.Add(geometryFactory.CreatePoint(new GeoAPI.Geometries.Coordinate(pointEntity.Location.X, pointEntity.Location.Y)));
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.ToString());
            }
            {
                var layer = new SharpMap.Layers.VectorLayer("GeometryLayer");
                layer.DataSource = new SharpMap.Data.Providers.GeometryProvider(geometries);
               
                this.mapBox1.Map.Layers.Add(layer);
                return true;
            }
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            this.mapBox1.Size = this.ClientSize - new Size(20, 20);
            this.mapBox1.Refresh();
        }
    }
}
