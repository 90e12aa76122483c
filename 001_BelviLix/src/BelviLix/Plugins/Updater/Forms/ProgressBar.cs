/*
 * A window with a marquee bar and a message. It has no control box, so the user can't close it and
 * the caller has to close it.
 */
using System.Windows.Forms;

namespace BelviLix.Plugins.Updater.Forms
{
    /// <summary>
    /// Shows that work goes on, until the caller closes it
    /// </summary>
    public class ProgressBar : Form
    {
        private System.Windows.Forms.Label labelMessage;
        /// <summary>
        /// Fully qualified, because this class's own name, ProgressBar, would otherwise be used.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar;

        public ProgressBar(string title, string message)
        {
            InitializeComponent();
            Text = title;
            labelMessage.Text = message;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 120);
            this.ControlBox = false;
            this.ShowIcon = false;

            this.labelMessage.Location = new System.Drawing.Point(20, 20);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(380, 50);
            this.labelMessage.TabIndex = 0;

            this.progressBar.Location = new System.Drawing.Point(20, 80);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(380, 20);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;

            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelMessage);
            this.Name = "ProgressBar";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
