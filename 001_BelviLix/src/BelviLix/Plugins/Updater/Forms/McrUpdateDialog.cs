/*
 * A Windows Forms dialog whose two choice buttons both close it with DialogResult.OK. IsInstallNow
 * tells which of them was pressed. Cancel, or Esc, closes it with DialogResult.Cancel and leaves
 * IsInstallNow false, so the caller checks DialogResult before IsInstallNow.
 */
using System;
using System.Windows.Forms;
using BelviLix.Plugins.Updater.Properties;

namespace BelviLix.Plugins.Updater.Forms
{
    /// <summary>
    /// Offers to install the new version now or to download it for later, while the plugins are in use
    /// </summary>
    public class McrUpdateDialog : Form
    {
        private System.Windows.Forms.Label labelInstallNow;
        private System.Windows.Forms.Label labelInstallLater;
        private System.Windows.Forms.Button buttonInstallNow;
        private System.Windows.Forms.Button buttonInstallLater;
        private System.Windows.Forms.Button buttonCancel;

        public McrUpdateDialog()
        {
            InitializeComponent();
            // Set after InitializeComponent, because the controls exist only from then on. The two
            // choice buttons keep the texts set in InitializeComponent.
            labelInstallNow.Text = Resources.InstallNowAcaExe;
            labelInstallLater.Text = Resources.InstallLaterExe;
            buttonCancel.Text = Resources.Cancel;
            Text = Resources.UpdaterExe;
        }

        /// <summary>
        /// True where the user chose to install the new version now
        /// </summary>
        public bool IsInstallNow { get; private set; }

        /// <summary>
        /// Click runs before ShowDialog returns, so the flag is already set when the caller reads
        /// it.
        /// </summary>
        private void buttonInstallNow_Click(object sender, EventArgs e)
        {
            IsInstallNow = true;
        }

        private void buttonInstallLater_Click(object sender, EventArgs e)
        {
            IsInstallNow = false;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// CancelButton maps Esc to buttonCancel and so to DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelInstallNow = new System.Windows.Forms.Label();
            this.labelInstallLater = new System.Windows.Forms.Label();
            this.buttonInstallNow = new System.Windows.Forms.Button();
            this.buttonInstallLater = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 330);
            this.ShowIcon = false;
            this.CancelButton = this.buttonCancel;

            this.labelInstallNow.Location = new System.Drawing.Point(20, 20);
            this.labelInstallNow.Name = "labelInstallNow";
            this.labelInstallNow.Size = new System.Drawing.Size(480, 120);
            this.labelInstallNow.TabIndex = 0;

            this.buttonInstallNow.Location = new System.Drawing.Point(20, 145);
            this.buttonInstallNow.Name = "buttonInstallNow";
            this.buttonInstallNow.Size = new System.Drawing.Size(480, 23);
            this.buttonInstallNow.TabIndex = 1;
            this.buttonInstallNow.Text = "Install now";
            this.buttonInstallNow.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonInstallNow.Click += new System.EventHandler(this.buttonInstallNow_Click);

            this.labelInstallLater.Location = new System.Drawing.Point(20, 185);
            this.labelInstallLater.Name = "labelInstallLater";
            this.labelInstallLater.Size = new System.Drawing.Size(480, 60);
            this.labelInstallLater.TabIndex = 2;

            this.buttonInstallLater.Location = new System.Drawing.Point(20, 250);
            this.buttonInstallLater.Name = "buttonInstallLater";
            this.buttonInstallLater.Size = new System.Drawing.Size(480, 23);
            this.buttonInstallLater.TabIndex = 3;
            this.buttonInstallLater.Text = "Install later";
            this.buttonInstallLater.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonInstallLater.Click += new System.EventHandler(this.buttonInstallLater_Click);

            this.buttonCancel.Location = new System.Drawing.Point(420, 290);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonInstallLater);
            this.Controls.Add(this.labelInstallLater);
            this.Controls.Add(this.buttonInstallNow);
            this.Controls.Add(this.labelInstallNow);
            this.Name = "McrUpdateDialog";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
