/*
 * Shows a small fixed, non-closable window with a description label over a progress bar that runs
 * from 0 to 100. Callers create it with a description and then push the bar forward with repeated
 * UpdateProgress increments.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BIMReview
{
    public class ProgressForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ProgressBar mProgressBar;
        private Label mDescriptionLabel;

        public ProgressForm()
        {
            InitializeComponent();
        }

        public ProgressForm(string descriptionText) : this()
        {
            mDescriptionLabel.Text = descriptionText;
        }

        public void UpdateProgress(int value)
        {
            // Make the bar reach 100 without flowing out of its reach
           if (mProgressBar.Value + value > 100)
            {
                // Cuts the increment down to exactly what is left; with the bar at 80 and value
                // 30, the total is 110, so value becomes 30 - 10 = 20 and the bar lands on 100.
                value -= (mProgressBar.Value + value) - 100;
            }
            mProgressBar.Value += value;
            // Repaints the form at once instead of waiting for the message loop to do it.
            this.Refresh();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mDescriptionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mProgressBar
            // 
            this.mProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgressBar.Location = new System.Drawing.Point(12, 41);
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Size = new System.Drawing.Size(370, 23);
            this.mProgressBar.TabIndex = 0;
            // 
            // mDescriptionLabel
            // 
            this.mDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDescriptionLabel.Location = new System.Drawing.Point(12, 9);
            this.mDescriptionLabel.Name = "mDescriptionLabel";
            this.mDescriptionLabel.Size = new System.Drawing.Size(370, 29);
            this.mDescriptionLabel.TabIndex = 1;
            this.mDescriptionLabel.Text = "label";
            this.mDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 76);
            this.ControlBox = false;
            this.Controls.Add(this.mDescriptionLabel);
            this.Controls.Add(this.mProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BIM-Review Progress";
            this.ResumeLayout(false);
        }
    }
}
