/*
 * Launches the built executable through mono with command-line switches and compares its trimmed
 * standard output with the expected text. Each instance gets a random XDG_DATA_HOME that Run hands
 * to the child, so the licence file under it belongs to one test. Store seeds that file before a
 * run, and Dispose deletes the folder afterwards. xUnit creates a new instance for each test case,
 * so no case sees another's file.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DomainCatchPro.Tests;

/// <summary>
/// Runs DomainCatchPro.exe under mono as a user does, with the licence folder in a temporary XDG_DATA_HOME.
/// </summary>
public class CommandLineTests : IDisposable
{
    /// <summary>
    /// Has the DC8 prefix, but the tests expect every command that uses it to reject it on this
    /// machine.
    /// </summary>
    private const string WrongKey = "DC8-0000-0000-0000";
    private readonly string _dataHome = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    private string LicenseFile => Path.Combine(_dataHome, "DomainCatchPro", "license.json");

    private string Run(params string[] args)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DomainCatchPro.exe");
        // Only the exe path is quoted, and the arguments are joined with single spaces, so no
        // argument may contain a space.
        var start = new ProcessStartInfo("mono", $"\"{exe}\" {string.Join(" ", args)}")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        start.EnvironmentVariables["XDG_DATA_HOME"] = _dataHome;
        using Process process = Process.Start(start);
        // Output is read to the end before WaitForExit, so a full output pipe cannot stall the
        // child.
        string output = process.StandardOutput.ReadToEnd().Trim();
        process.WaitForExit();
        return output;
    }

    private void Store(string json)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(LicenseFile));
        File.WriteAllText(LicenseFile, json);
    }

    public void Dispose()
    {
        if (Directory.Exists(_dataHome))
        {
            Directory.Delete(_dataHome, true);
        }
    }

    [Fact]
    public void GetMachineId_PrintsTheSameUpperHexFingerprintOnEveryRun()
    {
        string id = Run("--get-machine-id");
        Assert.Matches("^[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}$", id);
        Assert.Equal(id, Run("--get-machine-id"));
    }

    [Fact]
    public void VerifyKey_KeyNotMadeForThisMachine_PrintsInvalid()
    {
        Assert.Equal("INVALID", Run("--verify-key", WrongKey));
    }

    [Fact]
    public void Activate_KeyNotMadeForThisMachine_PrintsFailedAndStoresNothing()
    {
        Assert.Equal("FAILED", Run("--activate", WrongKey));
        Assert.False(File.Exists(LicenseFile));
    }

    [Theory]
    [InlineData(null, "")]
    [InlineData("{\"LicenseKey\":\"" + WrongKey + "\"}", WrongKey)]
    [InlineData("not json", "")]
    public void Status_WithoutAValidLicence_PrintsUnlicensedWithTheStoredKey(string? stored, string key)
    {
        if (stored != null)
        {
            Store(stored);
        }
        // The expected machine ID comes from a separate run, so this also relies on the ID being
        // the same on every run.
        Assert.Equal($"LICENSED:False;KEY:{key};MID:{Run("--get-machine-id")}", Run("--status"));
    }

    [Fact]
    public void Deactivate_DeletesTheStoredLicence()
    {
        Store("{\"LicenseKey\":\"" + WrongKey + "\"}");
        Assert.Equal("DEACTIVATED", Run("--deactivate"));
        Assert.False(File.Exists(LicenseFile));
    }
}
