/*
 * A window holding one DataGridView, FilePathsList, which fills the top 210 pixels of a 415-by-261
 * client area; the grid is styled here but gets no columns or rows.
 */
using System.Windows.Forms;

namespace Solbevan.Virtual_RDS
{
    public class PathsForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private DataGridView FilePathsList;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.FilePathsList = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.FilePathsList)).BeginInit();
            this.SuspendLayout();
            // 
            // FilePathsList
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.FilePathsList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.FilePathsList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.FilePathsList.DefaultCellStyle = dataGridViewCellStyle2;
            this.FilePathsList.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
            this.FilePathsList.Location = new System.Drawing.Point(0, 0);
            this.FilePathsList.Name = "FilePathsList";
            this.FilePathsList.Size = new System.Drawing.Size(415, 210);
            this.FilePathsList.TabIndex = 0;
            // 
            // PathsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 261);
            this.Controls.Add(this.FilePathsList);
            this.Name = "PathsForm";
            this.ShowIcon = false;
            this.Text = "Text File Path";
            ((System.ComponentModel.ISupportInitialize)(this.FilePathsList)).EndInit();
            this.ResumeLayout(false);

        }

        public PathsForm()
        {
            InitializeComponent();
        }
    }
}
