/*
 * Builds the real forms in-process and finds their controls by designer name, so renaming a
 * control breaks these tests. XDG_DATA_HOME points at a random folder that is never created, so no
 * licence file exists and both windows show the unlicensed state.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DomainCatchPro.Core.Licensing;
using DomainRegister;
using Xunit;

namespace DomainCatchPro.Tests;

/// <summary>
/// The windows under Xvfb, unlicensed, with the licence folder in a temporary XDG_DATA_HOME.
/// </summary>
public class WindowTests
{
    /// <summary>
    /// A static constructor runs once before the class is first used, so every test here shares
    /// this folder.
    /// </summary>
    static WindowTests()
    {
        // Before LicenseManager first reads the local application data folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
    }

    /// <summary>
    /// Single throws when the name matches no control or more than one, which fails the test
    /// instead of returning null.
    /// </summary>
    private static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

    [Fact]
    public void MainWindow_ShowsFreeEvaluationMode()
    {
        using var form = new frmDomain();
        form.Show();
        Assert.Equal("○ Free Evaluation Mode", Find(form, "lblLicense").Text);
    }

    [Fact]
    public void LicenseWindow_ShowsMachineIdAndInactiveStatus()
    {
        using var form = new frmLicense();
        form.Show();
        Assert.Equal(HardwareFingerprint.GetMachineId(), Find(form, "txtMachineId").Text);
        Assert.Equal("○ INACTIVE (Free Evaluation Mode)", Find(form, "lblStatus").Text);
        Assert.Equal("Activate License", Find(form, "btnActivate").Text);
        Assert.False(Find(form, "btnDeactivate").Enabled);
    }

    [Fact]
    public void MainWindowButton_OpensTheLicenceWindowModally_AndCloseCancelsIt()
    {
        frmLicense? dialog = null;
        EventHandler closeDialog = (sender, e) =>
        {
            dialog = Application.OpenForms.OfType<frmLicense>().FirstOrDefault();
            if (dialog != null && dialog.Modal)
            {
                ((Button)Find(dialog, "btnClose")).PerformClick();
            }
        };
        using var form = new frmDomain();
        form.Show();
        // PerformClick blocks inside the modal loop of ShowDialog, so the dialog can only be
        // closed from an Idle handler running in that loop. The Modal check skips any frmLicense
        // that was not opened by ShowDialog.
        Application.Idle += closeDialog;
        try
        {
            ((Button)Find(form, "btnLicense")).PerformClick();
        }
        finally
        {
            // Unhooking stops the handler from closing dialogs in later tests.
            Application.Idle -= closeDialog;
        }
        Assert.Equal(DialogResult.Cancel, dialog?.DialogResult);
        Assert.Equal("○ Free Evaluation Mode", Find(form, "lblLicense").Text);
    }
}
