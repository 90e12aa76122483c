/*
 * Shows a message with OK and Cancel buttons whose texts the caller gives. Enter answers OK, Esc
 * answers Cancel, and the answer is read from DialogResult. The title is always "Updater".
 */
using System.Windows.Forms;

namespace BelviLix.Plugins.Updater.Forms
{
    /// <summary>
    /// Asks the user a question, answered OK or Cancel
    /// </summary>
    public class PromptDialog : Form
    {
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Texts are set after InitializeComponent, once the controls exist.
        /// </summary>
        public PromptDialog(string message, string okText, string cancelText)
        {
            InitializeComponent();
            labelMessage.Text = message;
            buttonOk.Text = okText;
            buttonCancel.Text = cancelText;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 150);
            this.ShowIcon = false;
            this.Text = "Updater";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;

            this.labelMessage.Location = new System.Drawing.Point(20, 20);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(380, 80);
            this.labelMessage.TabIndex = 0;

            this.buttonOk.Location = new System.Drawing.Point(230, 110);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(80, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;

            this.buttonCancel.Location = new System.Drawing.Point(320, 110);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.labelMessage);
            this.Name = "PromptDialog";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
