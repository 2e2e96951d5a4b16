/*
 * Shows this machine's ID and license state from the LicenseManager singleton, and lets the user
 * copy the ID, activate a key or remove the current one. On load the ID goes into a read-only box,
 * then RefreshLicenseState reloads and validates the stored license and sets the status label, key
 * box and buttons to match. Activate and Remove each change the license through the manager and
 * then call RefreshLicenseState again, so the screen shows the manager's state after the change
 * rather than what the user typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DomainCatchPro.Core.Licensing;

namespace DomainRegister
{
    /// <summary>
    /// Software Licensing configuration window for activating and viewing hardware license key status.
    /// </summary>
    public class frmLicense : Form
    {
        private Label lblTitle;
        private Label lblSubtitle;
        private GroupBox grpStatus;
        private Label lblStatus;
        private Label lblMachineId;
        private TextBox txtMachineId;
        private Button btnCopyMachineId;
        private Label lblLicenseKey;
        private TextBox txtLicenseKey;
        private Button btnActivate;
        private Button btnDeactivate;
        private Button btnClose;
        /// <summary>
        /// Null unless components are added, which is why Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmLicense()
        {
            InitializeComponent();
        }

        private void frmLicense_Load(object sender, EventArgs e)
        {
            // Display machine ID and current license status
            txtMachineId.Text = LicenseManager.Instance.MachineId;
            RefreshLicenseState();
        }

        private void RefreshLicenseState()
        {
            // Reloaded on every refresh so that the status is read only after Activate or
            // Deactivate has changed it.
            LicenseManager.Instance.LoadAndValidate();
            if (LicenseManager.Instance.IsLicensed)
            {
                lblStatus.Text = "● ACTIVE (DomainCatchPro Full License)";
                lblStatus.ForeColor = Color.FromArgb(22, 101, 52); // Emerald Green
                txtLicenseKey.Text = LicenseManager.Instance.CurrentKey;
                // Remove Key is usable only while a license is active.
                btnDeactivate.Enabled = true;
                btnActivate.Text = "Re-Activate";
            }
            else
            {
                lblStatus.Text = "○ INACTIVE (Free Evaluation Mode)";
                lblStatus.ForeColor = Color.FromArgb(180, 83, 9); // Amber/Orange
                // Left blank so an unlicensed user starts with an empty key field.
                txtLicenseKey.Text = string.Empty;
                btnDeactivate.Enabled = false;
                btnActivate.Text = "Activate License";
            }
        }

        private void btnCopyMachineId_Click(object sender, EventArgs e)
        {
            try
            {
                // With no ID shown, the click does nothing and no message appears.
                if (!string.IsNullOrEmpty(txtMachineId.Text))
                {
                    // SetText throws if the clipboard cannot be opened, and the catch below turns
                    // that into a warning.
                    Clipboard.SetText(txtMachineId.Text);
                    MessageBox.Show(
                        "Hardware Machine ID copied to clipboard!\n\n" +
                        "Machine ID: " + txtMachineId.Text + "\n\n" +
                        "Please provide this Machine ID to obtain your DomainCatchPro License Key.",
                        "Machine ID Copied",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to copy Machine ID: " + ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // Trim strips spaces picked up when pasting. The box already upper-cases typed input
            // and caps it at 30 characters.
            string key = txtLicenseKey.Text.Trim();
            // A key of only spaces trims to empty and is rejected here, and focus returns to the
            // box for retyping.
            if (string.IsNullOrWhiteSpace(key))
            {
                MessageBox.Show("Please enter a valid DomainCatchPro license key.", "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtLicenseKey.Focus();
                return;
            }

            if (LicenseManager.Instance.Activate(key))
            {
                MessageBox.Show(
                    "Congratulations! DomainCatchPro has been successfully activated on this machine.",
                    "Activation Successful",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                // The refresh runs before DialogResult is set because, on a form shown with
                // ShowDialog, setting DialogResult closes it and hands OK to the caller.
                RefreshLicenseState();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // The rejected key stays in the box so the user can correct it.
                MessageBox.Show(
                    "Invalid license key for this machine.\n\n" +
                    "• Verify the key was generated for Machine ID: " + LicenseManager.Instance.MachineId + "\n" +
                    "• Format should be: DC8-XXXX-XXXX-XXXX",
                    "Activation Failed",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user answers Yes.
            if (MessageBox.Show("Are you sure you want to remove the current license key and return to Free Evaluation Mode?", "Confirm License Removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                LicenseManager.Instance.Deactivate();
                // The refresh reloads state, so the labels reflect whatever Deactivate left
                // stored.
                RefreshLicenseState();
                MessageBox.Show("License removed. DomainCatchPro has reverted to Free Evaluation Mode.", "License Deactivated", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing a form shown with ShowDialog this way returns DialogResult.Cancel to the
            // caller.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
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
            lblSubtitle = new Label();
            grpStatus = new GroupBox();
            lblStatus = new Label();
            lblMachineId = new Label();
            txtMachineId = new TextBox();
            btnCopyMachineId = new Button();
            lblLicenseKey = new Label();
            txtLicenseKey = new TextBox();
            btnActivate = new Button();
            btnDeactivate = new Button();
            btnClose = new Button();
            grpStatus.SuspendLayout();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Segoe UI", 14F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            lblTitle.Location = new Point(24, 20);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(420, 38);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "DomainCatchPro License Manager";
            // 
            // lblSubtitle
            // 
            lblSubtitle.AutoSize = true;
            lblSubtitle.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSubtitle.ForeColor = Color.FromArgb(100, 116, 139);
            lblSubtitle.Location = new Point(26, 62);
            lblSubtitle.Name = "lblSubtitle";
            lblSubtitle.Size = new Size(585, 25);
            lblSubtitle.TabIndex = 1;
            lblSubtitle.Text = "Offline cryptographic hardware licensing. No internet connection required.";
            // 
            // grpStatus
            // 
            grpStatus.Controls.Add(lblStatus);
            grpStatus.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            grpStatus.Location = new Point(26, 95);
            grpStatus.Name = "grpStatus";
            grpStatus.Size = new Size(610, 65);
            grpStatus.TabIndex = 2;
            grpStatus.TabStop = false;
            grpStatus.Text = "License Status";
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblStatus.Location = new Point(20, 27);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(183, 28);
            lblStatus.TabIndex = 0;
            lblStatus.Text = "Checking status...";
            // 
            // lblMachineId
            // 
            lblMachineId.AutoSize = true;
            lblMachineId.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblMachineId.Location = new Point(26, 175);
            lblMachineId.Name = "lblMachineId";
            lblMachineId.Size = new Size(204, 25);
            lblMachineId.TabIndex = 3;
            lblMachineId.Text = "Hardware Machine ID:";
            // 
            // txtMachineId
            // 
            txtMachineId.BackColor = Color.FromArgb(241, 245, 249);
            txtMachineId.Font = new Font("Consolas", 11F, FontStyle.Bold, GraphicsUnit.Point, 0);
            txtMachineId.Location = new Point(26, 205);
            txtMachineId.Name = "txtMachineId";
            txtMachineId.ReadOnly = true;
            txtMachineId.Size = new Size(465, 33);
            txtMachineId.TabIndex = 4;
            // 
            // btnCopyMachineId
            // 
            btnCopyMachineId.BackColor = Color.FromArgb(37, 99, 235);
            btnCopyMachineId.FlatStyle = FlatStyle.System;
            btnCopyMachineId.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnCopyMachineId.Location = new Point(502, 203);
            btnCopyMachineId.Name = "btnCopyMachineId";
            btnCopyMachineId.Size = new Size(134, 38);
            btnCopyMachineId.TabIndex = 5;
            btnCopyMachineId.Text = "Copy ID";
            btnCopyMachineId.UseVisualStyleBackColor = true;
            btnCopyMachineId.Click += btnCopyMachineId_Click;
            // 
            // lblLicenseKey
            // 
            lblLicenseKey.AutoSize = true;
            lblLicenseKey.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblLicenseKey.Location = new Point(26, 255);
            lblLicenseKey.Name = "lblLicenseKey";
            lblLicenseKey.Size = new Size(337, 25);
            lblLicenseKey.TabIndex = 6;
            lblLicenseKey.Text = "License Key (Format: DC8-XXXX-XXXX-XXXX):";
            // 
            // txtLicenseKey
            // 
            txtLicenseKey.CharacterCasing = CharacterCasing.Upper;
            txtLicenseKey.Font = new Font("Consolas", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtLicenseKey.Location = new Point(26, 285);
            txtLicenseKey.MaxLength = 30;
            txtLicenseKey.Name = "txtLicenseKey";
            txtLicenseKey.Size = new Size(610, 33);
            txtLicenseKey.TabIndex = 7;
            // 
            // btnActivate
            // 
            btnActivate.BackColor = Color.FromArgb(34, 197, 94);
            btnActivate.FlatStyle = FlatStyle.System;
            btnActivate.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnActivate.Location = new Point(26, 335);
            btnActivate.Name = "btnActivate";
            btnActivate.Size = new Size(160, 42);
            btnActivate.TabIndex = 8;
            btnActivate.Text = "Activate License";
            btnActivate.UseVisualStyleBackColor = true;
            btnActivate.Click += btnActivate_Click;
            // 
            // btnDeactivate
            // 
            btnDeactivate.FlatStyle = FlatStyle.System;
            btnDeactivate.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnDeactivate.Location = new Point(195, 335);
            btnDeactivate.Name = "btnDeactivate";
            btnDeactivate.Size = new Size(150, 42);
            btnDeactivate.TabIndex = 9;
            btnDeactivate.Text = "Remove Key";
            btnDeactivate.UseVisualStyleBackColor = true;
            btnDeactivate.Click += btnDeactivate_Click;
            // 
            // btnClose
            // 
            btnClose.FlatStyle = FlatStyle.System;
            btnClose.Location = new Point(516, 335);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(120, 42);
            btnClose.TabIndex = 10;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmLicense
            // 
            AutoScaleDimensions = new SizeF(10F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(665, 400);
            Controls.Add(btnClose);
            Controls.Add(btnDeactivate);
            Controls.Add(btnActivate);
            Controls.Add(txtLicenseKey);
            Controls.Add(lblLicenseKey);
            Controls.Add(btnCopyMachineId);
            Controls.Add(txtMachineId);
            Controls.Add(lblMachineId);
            Controls.Add(grpStatus);
            Controls.Add(lblSubtitle);
            Controls.Add(lblTitle);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmLicense";
            StartPosition = FormStartPosition.CenterParent;
            Text = "DomainCatchPro — License Activation";
            Load += frmLicense_Load;
            grpStatus.ResumeLayout(false);
            grpStatus.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
