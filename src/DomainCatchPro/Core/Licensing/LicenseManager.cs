using System;
using System.IO;
using System.Text.Json;

namespace DomainCatchPro.Core.Licensing;

/// <summary>
/// License data persisted in license.json.
/// </summary>
public class LicenseData
{
    public string LicenseKey { get; set; } = string.Empty;
}

/// <summary>
/// Singleton License Manager serving as the single source of truth for all license verification.
/// Reads saved licensing data from %LOCALAPPDATA%\DomainCatchPro\license.json.
/// </summary>
public class LicenseManager
{
    /// <summary>
    /// Lazy is thread-safe by default, and the first access to Instance reads the license file
    /// through the constructor.
    /// </summary>
    private static readonly Lazy<LicenseManager> _instance = new Lazy<LicenseManager>(() => new LicenseManager());
    public static LicenseManager Instance => _instance.Value;

    private static readonly string LicenseDir = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "DomainCatchPro"
    );

    private static readonly string LicenseFilePath = Path.Combine(LicenseDir, "license.json");

    /// <summary>
    /// This initializer runs before the constructor body, so MachineId is already set when
    /// LoadAndValidate runs.
    /// </summary>
    public string MachineId { get; } = HardwareFingerprint.GetMachineId();

    public bool IsLicensed { get; private set; } = false;

    public string CurrentKey { get; private set; } = string.Empty;

    public LicenseManager()
    {
        LoadAndValidate();
    }

    /// <summary>
    /// Loads stored license from disk and validates it against the local machine fingerprint.
    /// </summary>
    public bool LoadAndValidate()
    {
        try
        {
            if (File.Exists(LicenseFilePath))
            {
                string json = File.ReadAllText(LicenseFilePath);
                LicenseData? data = JsonSerializer.Deserialize<LicenseData>(json);
                if (data != null && !string.IsNullOrWhiteSpace(data.LicenseKey))
                {
                    // The key is kept as it appears in the file. ValidateLicense does its own
                    // normalizing.
                    CurrentKey = data.LicenseKey;
                    IsLicensed = HardwareFingerprint.ValidateLicense(CurrentKey, MachineId);
                    return IsLicensed;
                }
            }
        }
        catch
        {
            // Ignore unreadable or corrupted json
        }

        // Reached when the file is missing, unreadable or holds a blank key, so IsLicensed is
        // always false on those paths.
        IsLicensed = false;
        return false;
    }

    /// <summary>
    /// Validates the key against the machine ID, saves it to disk, and sets this active instance.
    /// </summary>
    public bool Activate(string licenseKey)
    {
        // The key is checked before any write, so an invalid key never overwrites a stored
        // license.
        if (HardwareFingerprint.ValidateLicense(licenseKey, MachineId))
        {
            try
            {
                if (!Directory.Exists(LicenseDir))
                {
                    Directory.CreateDirectory(LicenseDir);
                }

                // Stored in normalized form, matching the comparison in ValidateLicense.
                string cleanKey = licenseKey.Trim().ToUpperInvariant();
                LicenseData data = new LicenseData { LicenseKey = cleanKey };
                string json = JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true });
                File.WriteAllText(LicenseFilePath, json);

                // State changes only after the write succeeds. A write error returns false and
                // leaves the current state as it was.
                CurrentKey = cleanKey;
                IsLicensed = true;
                return true;
            }
            catch
            {
                // Fail on disk IO write error
            }
        }

        return false;
    }

    /// <summary>
    /// Deletes the stored license file and resets status to unlicensed.
    /// </summary>
    public void Deactivate()
    {
        try
        {
            if (File.Exists(LicenseFilePath))
            {
                File.Delete(LicenseFilePath);
            }
        }
        catch
        {
            // Ignore delete errors
        }

        // State is cleared even if the delete failed. A file left behind is picked up again by the
        // next LoadAndValidate.
        CurrentKey = string.Empty;
        IsLicensed = false;
    }
}
