namespace WMbusConcentratorLocation
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.textSite = new System.Windows.Forms.TextBox();
            this.buttonAddSite = new System.Windows.Forms.Button();
            this.gridSite = new System.Windows.Forms.DataGridView();
            this.Serial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Signal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comPorts = new System.Windows.Forms.ComboBox();
            this.buttonBestLocation = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonExcludedMeters = new System.Windows.Forms.Button();
            this.listSites = new System.Windows.Forms.DataGridView();
            this.listSites_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.listSites_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridSite)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listSites)).BeginInit();
            this.SuspendLayout();
            // 
            // textSite
            // 
            this.textSite.Location = new System.Drawing.Point(12, 27);
            this.textSite.Name = "textSite";
            this.textSite.Size = new System.Drawing.Size(175, 20);
            this.textSite.TabIndex = 1;
            // 
            // buttonAddSite
            // 
            this.buttonAddSite.Location = new System.Drawing.Point(193, 27);
            this.buttonAddSite.Name = "buttonAddSite";
            this.buttonAddSite.Size = new System.Drawing.Size(61, 23);
            this.buttonAddSite.TabIndex = 2;
            this.buttonAddSite.Text = "Add Site";
            this.buttonAddSite.UseVisualStyleBackColor = true;
            this.buttonAddSite.Click += new System.EventHandler(this.buttonAddSite_Click);
            // 
            // gridSite
            // 
            this.gridSite.AllowUserToAddRows = false;
            this.gridSite.AllowUserToDeleteRows = false;
            this.gridSite.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSite.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSite.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Serial,
            this.Signal,
            this.Time,
            this.Count});
            this.gridSite.Location = new System.Drawing.Point(193, 54);
            this.gridSite.Name = "gridSite";
            this.gridSite.ReadOnly = true;
            this.gridSite.RowHeadersVisible = false;
            this.gridSite.Size = new System.Drawing.Size(472, 355);
            this.gridSite.TabIndex = 8;
            // 
            // Serial
            // 
            this.Serial.HeaderText = "Serial";
            this.Serial.Name = "Serial";
            this.Serial.ReadOnly = true;
            // 
            // Signal
            // 
            this.Signal.HeaderText = "Signal";
            this.Signal.Name = "Signal";
            this.Signal.ReadOnly = true;
            // 
            // Time
            // 
            this.Time.HeaderText = "Time";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            // 
            // Count
            // 
            this.Count.HeaderText = "Count";
            this.Count.Name = "Count";
            this.Count.ReadOnly = true;
            // 
            // comPorts
            // 
            this.comPorts.FormattingEnabled = true;
            this.comPorts.Location = new System.Drawing.Point(341, 28);
            this.comPorts.Name = "comPorts";
            this.comPorts.Size = new System.Drawing.Size(121, 21);
            this.comPorts.TabIndex = 4;
            this.comPorts.SelectedIndexChanged += new System.EventHandler(this.comPorts_SelectedIndexChanged);
            // 
            // buttonBestLocation
            // 
            this.buttonBestLocation.Location = new System.Drawing.Point(468, 27);
            this.buttonBestLocation.Name = "buttonBestLocation";
            this.buttonBestLocation.Size = new System.Drawing.Size(93, 23);
            this.buttonBestLocation.TabIndex = 5;
            this.buttonBestLocation.Text = "Best Locations";
            this.buttonBestLocation.UseVisualStyleBackColor = true;
            this.buttonBestLocation.Click += new System.EventHandler(this.buttonBestLocation_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(677, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(260, 27);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 3;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonExcludedMeters
            // 
            this.buttonExcludedMeters.Location = new System.Drawing.Point(567, 27);
            this.buttonExcludedMeters.Name = "buttonExcludedMeters";
            this.buttonExcludedMeters.Size = new System.Drawing.Size(98, 23);
            this.buttonExcludedMeters.TabIndex = 6;
            this.buttonExcludedMeters.Text = "Excluded Meters";
            this.buttonExcludedMeters.UseVisualStyleBackColor = true;
            this.buttonExcludedMeters.Click += new System.EventHandler(this.buttonExcludedMeters_Click);
            // 
            // listSites
            // 
            this.listSites.AllowUserToAddRows = false;
            this.listSites.AllowUserToDeleteRows = false;
            this.listSites.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listSites.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.listSites.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.listSites_name,
            this.listSites_count});
            this.listSites.Location = new System.Drawing.Point(12, 54);
            this.listSites.MultiSelect = false;
            this.listSites.Name = "listSites";
            this.listSites.ReadOnly = true;
            this.listSites.RowHeadersVisible = false;
            this.listSites.RowTemplate.ReadOnly = true;
            this.listSites.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.listSites.Size = new System.Drawing.Size(175, 355);
            this.listSites.TabIndex = 7;
            this.listSites.SelectionChanged += new System.EventHandler(this.listSites_SelectionChanged);
            // 
            // listSites_name
            // 
            this.listSites_name.HeaderText = "Site Name";
            this.listSites_name.Name = "listSites_name";
            this.listSites_name.ReadOnly = true;
            // 
            // listSites_count
            // 
            this.listSites_count.HeaderText = "Count";
            this.listSites_count.Name = "listSites_count";
            this.listSites_count.ReadOnly = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(677, 419);
            this.Controls.Add(this.listSites);
            this.Controls.Add(this.buttonExcludedMeters);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonBestLocation);
            this.Controls.Add(this.comPorts);
            this.Controls.Add(this.gridSite);
            this.Controls.Add(this.buttonAddSite);
            this.Controls.Add(this.textSite);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(638, 458);
            this.Name = "Form1";
            this.Text = "WMbus Concentrator Location v3";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridSite)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listSites)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textSite;
        private System.Windows.Forms.Button buttonAddSite;
        private System.Windows.Forms.DataGridView gridSite;
        private System.Windows.Forms.ComboBox comPorts;
        private System.Windows.Forms.Button buttonBestLocation;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn Serial;
        private System.Windows.Forms.DataGridViewTextBoxColumn Signal;
        private System.Windows.Forms.DataGridViewTextBoxColumn Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Count;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonExcludedMeters;
        private System.Windows.Forms.DataGridView listSites;
        private System.Windows.Forms.DataGridViewTextBoxColumn listSites_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn listSites_count;
    }
}
