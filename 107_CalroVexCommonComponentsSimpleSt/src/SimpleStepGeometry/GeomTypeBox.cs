using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
    /// <summary>
    /// Summary description for GeomTypeBox.
    /// </summary>
    public class GeomTypeBox : System.Windows.Forms.UserControl
    {
        private SimpleStepGeomType _geomType;

        private SimpleStepGeomSet _set;

        public SimpleStepGeomType GeomType
        {
            get { return _geomType; }
            // The private setter rebuilds the image, so _set has to be assigned before the type
            // changes or the icon is taken from the old set.
            private set
            {
                _geomType = value;

                // Look up the icon corresponding to the geometry we want to show
                Image image;
                using (Icon icon = new Icon(SimpleStepGeometryImage.GetIcon(_geomType, _set), 48, 48))
                {
                    image = icon.ToBitmap();
                }
                Image oldImage = this.geomBox.Image;
                this.geomBox.Image = image;
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Updates the geometry icon corresponding to the given type and standard/high-temp geometry set.
        /// </summary>
        public void SetGeometryType(SimpleStepGeomType type, SimpleStepGeomSet set)
        {
            _set = set;
            this.GeomType = type;
        }

        public GeomTypeBox()
        {
            InitializeComponent();
            // The box starts with the standard cantilever icon, so it is never empty before a
            // caller picks a geometry.
            this.SetGeometryType(SimpleStepGeomType.Cantilever, SimpleStepGeomSet.Standard);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This displays the image of the currently selected geometry set.
        /// </summary>
        /// <remarks>
        /// Changes to the component name of this object will require changes to the language properties values.
        /// </remarks>
        private System.Windows.Forms.PictureBox geomBox;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.geomBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.geomBox)).BeginInit();
            this.SuspendLayout();
            //
            // geomBox
            //
            this.geomBox.Location = new System.Drawing.Point(2, 2);
            this.geomBox.Name = "geomBox";
            this.geomBox.Size = new System.Drawing.Size(48, 48);
            this.geomBox.TabIndex = 0;
            this.geomBox.TabStop = false;
            //
            // GeomTypeBox
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.geomBox);
            this.Name = "GeomTypeBox";
            this.Size = new System.Drawing.Size(52, 52);
            ((System.ComponentModel.ISupportInitialize)(this.geomBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
