using System.Collections.Generic;
using System.Windows.Forms;

namespace WMbusConcentratorLocation
{
    /// <summary>
    /// Lists every meter in the main form's excludeMeters; a ticked box marks the meter excluded.
    /// </summary>
    public class FormInEx : Form
    {
        private System.ComponentModel.IContainer components = null;

        public FormInEx()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the list afresh from excludeMeters, then shows the dialog modally. The handler is
        /// detached while filling, so adding a ticked item changes no flag.
        /// </summary>
        public void ShowIt()
        {
            checkedMeters.ItemCheck -= checkedMeters_ItemCheck;
            checkedMeters.Items.Clear();
            foreach (KeyValuePair<string, bool> p in Form1.global.excludeMeters)
            {
                checkedMeters.Items.Add(p.Key, p.Value);
            }
            checkedMeters.ItemCheck += checkedMeters_ItemCheck;
            ShowDialog();
        }

        /// <summary>
        /// Sets the meter's flag and redraws the main grid, which leaves excluded meters out.
        /// </summary>
        private void checkedMeters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            Form1.global.excludeMeters[(string)checkedMeters.Items[e.Index]] = e.NewValue == CheckState.Checked;
            Form1.global.loadSite(null);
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
            this.checkedMeters = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // checkedMeters
            // 
            this.checkedMeters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedMeters.CheckOnClick = true;
            this.checkedMeters.FormattingEnabled = true;
            this.checkedMeters.Location = new System.Drawing.Point(12, 12);
            this.checkedMeters.Name = "checkedMeters";
            this.checkedMeters.Size = new System.Drawing.Size(260, 229);
            this.checkedMeters.TabIndex = 0;
            this.checkedMeters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedMeters_ItemCheck);
            // 
            // FormInEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.checkedMeters);
            this.Name = "FormInEx";
            this.Text = "Excluded Meters";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckedListBox checkedMeters;
    }
}
