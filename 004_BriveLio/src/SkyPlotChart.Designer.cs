namespace BriveLio
{
    partial class SkyPlotChart
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SkyPlotChart));
            this.SuspendLayout();
            // 
            // SkyPlotChart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "SkyPlotChart";
            this.Load += new System.EventHandler(this.SkyPlotChart_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
