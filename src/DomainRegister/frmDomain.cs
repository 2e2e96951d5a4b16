/*
 * Shows whether LicenseManager.Instance reports a licence by rewriting the text and colour of
 * lblLicense, once on Load and again each time the licence dialog closes. The button opens
 * frmLicense modally, so ShowLicenseState runs only after ShowDialog returns, whatever result the
 * dialog gives.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DomainCatchPro.Core.Licensing;

namespace DomainRegister
{
    /// <summary>
    /// Main window: shows the licence state and opens the licence window.
    /// </summary>
    public class frmDomain : Form
    {
        private Label lblTitle;
        private Label lblLicense;
        private Button btnLicense;
        private System.ComponentModel.IContainer components = null;

        public frmDomain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load fires before the window first appears, so the designer's "Checking status..."
        /// placeholder is replaced before the user sees it.
        /// </summary>
        private void frmDomain_Load(object sender, EventArgs e)
        {
            ShowLicenseState();
        }

        private void ShowLicenseState()
        {
            // frmLicense reloads the stored licence before it closes, so the instance is current here.
            if (LicenseManager.Instance.IsLicensed)
            {
                lblLicense.Text = "● DomainCatchPro Full License";
                lblLicense.ForeColor = Color.FromArgb(22, 101, 52); // Emerald Green
            }
            else
            {
                lblLicense.Text = "○ Free Evaluation Mode";
                lblLicense.ForeColor = Color.FromArgb(180, 83, 9); // Amber/Orange
            }
        }

        private void btnLicense_Click(object sender, EventArgs e)
        {
            // OK after an activation, Cancel after Close; Remove Key may have changed the state either way.
            using (frmLicense dialog = new frmLicense())
            {
                dialog.ShowDialog(this);
            }
            // The ShowDialog result is ignored, and the label is refreshed after every close.
            ShowLicenseState();
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only
            // base.Dispose runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitle = new Label();
            lblLicense = new Label();
            btnLicense = new Button();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Segoe UI", 14F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            lblTitle.Location = new Point(24, 20);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(200, 38);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "DomainCatchPro";
            // 
            // lblLicense
            // 
            lblLicense.AutoSize = true;
            lblLicense.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblLicense.Location = new Point(26, 75);
            lblLicense.Name = "lblLicense";
            lblLicense.Size = new Size(183, 28);
            lblLicense.TabIndex = 1;
            lblLicense.Text = "Checking status...";
            // 
            // btnLicense
            // 
            btnLicense.FlatStyle = FlatStyle.System;
            btnLicense.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnLicense.Location = new Point(26, 125);
            btnLicense.Name = "btnLicense";
            btnLicense.Size = new Size(160, 42);
            btnLicense.TabIndex = 2;
            btnLicense.Text = "License...";
            btnLicense.UseVisualStyleBackColor = true;
            btnLicense.Click += btnLicense_Click;
            // 
            // frmDomain
            // 
            AutoScaleDimensions = new SizeF(10F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(500, 200);
            Controls.Add(btnLicense);
            Controls.Add(lblLicense);
            Controls.Add(lblTitle);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "frmDomain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "DomainCatchPro";
            Load += frmDomain_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
