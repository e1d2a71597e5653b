/*
 * Shows a VirtualRdsSettings object in a PropertyGrid: the constructor stores the settings, builds
 * the controls and then gives the object to the grid, which lists and edits its properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solbevan.Virtual_RDS
{
    public class SetupForm : Form
    {
        private VirtualRdsSettings cfg;

        public SetupForm(VirtualRdsSettings setting)
        {
            this.cfg = setting;

            InitializeComponent();

            // This is set after InitializeComponent because SetupMenu is only created there.
            SetupMenu.SelectedObject = cfg;
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private PropertyGrid SetupMenu;

        private void InitializeComponent()
        {
            this.SetupMenu = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // SetupMenu
            // 
            this.SetupMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
            this.SetupMenu.Location = new System.Drawing.Point(1, -2);
            this.SetupMenu.Name = "SetupMenu";
            this.SetupMenu.Size = new System.Drawing.Size(437, 280);
            this.SetupMenu.TabIndex = 0;
            // 
            // SetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
            this.ClientSize = new System.Drawing.Size(435, 278);
            this.Controls.Add(this.SetupMenu);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SetupForm";
            this.ShowIcon = false;
            this.Text = "Configuration";
            this.ResumeLayout(false);

        }
    }
}
