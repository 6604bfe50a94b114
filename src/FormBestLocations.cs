using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace WMbusConcentratorLocation
{
    public class FormBestLocations : Form
    {
        private System.ComponentModel.IContainer components = null;

        public FormBestLocations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ShowDialog blocks until the dialog is closed, so the grid is filled before it, on the
        /// UI thread, each time the dialog opens.
        /// </summary>
        public void ShowIt()
        {
            RankSites();
            ShowDialog();
        }
        /// <summary>
        /// Collects the serials flagged true in the main form's excludeMeters, then lists each
        /// site with the number of its other meters, the site that sees the most first.
        /// </summary>
        private void RankSites()
        {
            List<String> exclude = new List<string>();
            foreach (KeyValuePair<string, bool> p in Form1.global.excludeMeters)
            {
                if (p.Value)
                    exclude.Add(p.Key);
            }
            dataGridBest.Rows.Clear();
            foreach (KeyValuePair<string, int> p in Form1.global.data.ToDictionary(p => p.Key, p => p.Value.Count(s => !exclude.Contains(s.serial))).OrderByDescending(p => p.Value))
            {
                dataGridBest.Rows.Add(new object[] { p.Key, p.Value });
            }
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBestLocations));
            this.dataGridBest = new System.Windows.Forms.DataGridView();
            this.Site = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MetersVisible = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridBest)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridBest
            // 
            this.dataGridBest.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridBest.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridBest.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Site,
            this.MetersVisible});
            this.dataGridBest.Location = new System.Drawing.Point(12, 12);
            this.dataGridBest.Name = "dataGridBest";
            this.dataGridBest.RowHeadersVisible = false;
            this.dataGridBest.Size = new System.Drawing.Size(260, 237);
            this.dataGridBest.TabIndex = 0;
            // 
            // Site
            // 
            this.Site.HeaderText = "Site";
            this.Site.Name = "Site";
            this.Site.Width = 130;
            // 
            // MetersVisible
            // 
            this.MetersVisible.HeaderText = "# Meters Visible";
            this.MetersVisible.Name = "MetersVisible";
            this.MetersVisible.Width = 110;
            // 
            // FormBestLocations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.dataGridBest);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormBestLocations";
            this.Text = "Best Locations";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridBest)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridBest;
        private System.Windows.Forms.DataGridViewTextBoxColumn Site;
        private System.Windows.Forms.DataGridViewTextBoxColumn MetersVisible;
    }
}
