using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SumatorZK
{
    partial class frmRealizacja
    {
        private IContainer components;
        private RadioButton rbPA;
        private RadioButton rbPAi;
        private RadioButton rbFS;
        private Label label4;
        private Button cmdOK;
        private Button cmdCancel;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmRealizacja));
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.label4 = new Label();
            this.rbFS = new RadioButton();
            this.rbPAi = new RadioButton();
            this.rbPA = new RadioButton();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(182, 33);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Anuluj";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.CmdCancelClick);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = DialogResult.OK;
            this.cmdOK.Location = new Point(182, 6);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.CmdOKClick);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(7, 11);
            this.label4.Name = "label4";
            this.label4.Size = new Size(128, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Realizuj zamówienie jako:";
            // 
            // rbFS
            // 
            this.rbFS.AutoSize = true;
            this.rbFS.Checked = true;
            this.rbFS.Location = new Point(33, 31);
            this.rbFS.Name = "rbFS";
            this.rbFS.Size = new Size(124, 17);
            this.rbFS.TabIndex = 0;
            this.rbFS.TabStop = true;
            this.rbFS.Text = "fakturę sprzedaży FS";
            this.rbFS.UseVisualStyleBackColor = true;
            // 
            // rbPAi
            // 
            this.rbPAi.AutoSize = true;
            this.rbPAi.Location = new Point(33, 54);
            this.rbPAi.Name = "rbPAi";
            this.rbPAi.Size = new Size(102, 17);
            this.rbPAi.TabIndex = 1;
            this.rbPAi.Text = "paragon imienny";
            this.rbPAi.UseVisualStyleBackColor = true;
            // 
            // rbPA
            // 
            this.rbPA.AutoSize = true;
            this.rbPA.Location = new Point(33, 77);
            this.rbPA.Name = "rbPA";
            this.rbPA.Size = new Size(64, 17);
            this.rbPA.TabIndex = 2;
            this.rbPA.Text = "paragon";
            this.rbPA.UseVisualStyleBackColor = true;
            // 
            // frmRealizacja
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(264, 110);
            this.ControlBox = false;
            this.Controls.Add(this.rbPA);
            this.Controls.Add(this.rbPAi);
            this.Controls.Add(this.rbFS);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRealizacja";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Realizacja zamówienia";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
