using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace DomainCatchPro.Core.Licensing;

/// <summary>
/// Deterministic SHA-256 hardware fingerprint scanner.
/// Builds a deterministic Machine ID (MID) from registry hardware values and the computer name.
/// </summary>
public static class HardwareFingerprint
{
    private const string SecretSalt = "YOUR_LICENSE_SALT";
    private const string LicensePrefix = "DC8-";
    /// <summary>
    /// Filled on the first call and kept for the life of the process, so registry changes after
    /// that first call do not change the ID.
    /// </summary>
    private static string? _cachedMachineId = null;

    /// <summary>
    /// Generates a deterministic SHA-256 hardware identifier.
    /// Uses MachineGuid (Registry), BaseBoardProduct, BIOSVendor, CPU name and the computer name.
    /// </summary>
    public static string GetMachineId()
    {
        // An empty string is never cached, because both branches below always store a 19-character
        // ID.
        if (!string.IsNullOrEmpty(_cachedMachineId))
        {
            return _cachedMachineId;
        }

        try
        {
            string machineGuid = "";
            string baseBoard = "";
            string bios = "";
            string cpu = "";

            // 1. Get MachineGuid from Registry
            try
            {
                using (RegistryKey? key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    // A missing key or value becomes an empty string, so the hash still runs. Each
                    // read has its own try, so one failure does not blank the other parts.
                    machineGuid = key?.GetValue("MachineGuid")?.ToString() ?? "";
                }
            }
            catch { }

            // 2. Get BaseBoardProduct / BIOSVendor from Registry
            try
            {
                using (RegistryKey? key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS"))
                {
                    baseBoard = key?.GetValue("BaseBoardProduct")?.ToString() ?? "";
                    bios = key?.GetValue("BIOSVendor")?.ToString() ?? "";
                }
            }
            catch { }

            // 3. Get CPU name from Registry
            try
            {
                using (RegistryKey? key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
                {
                    cpu = key?.GetValue("ProcessorNameString")?.ToString() ?? "";
                }
            }
            catch { }

            // The field order, separators and prefix are part of the ID. Changing any of them
            // changes every machine ID and invalidates every key already issued.
            string raw = $"DCP-HW-{machineGuid}-{baseBoard}-{bios}-{cpu}-{Environment.MachineName}";
            using (SHA256 sha = SHA256.Create())
            {
                // Only the first 16 of the 64 uppercase hex characters are kept, giving for
                // example "1A2B-3C4D-5E6F-7081".
                string hash = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(raw)));
                // Format as 16-character hardware key: XXXX-XXXX-XXXX-XXXX
                _cachedMachineId = $"{hash.Substring(0, 4)}-{hash.Substring(4, 4)}-{hash.Substring(8, 4)}-{hash.Substring(12, 4)}";
            }
        }
        catch
        {
            // Fallback using just computer name and user name
            string fallbackRaw = "DCP-FALLBACK-" + Environment.MachineName + "-" + Environment.UserName;
            using (SHA256 sha = SHA256.Create())
            {
                // The fallback adds the user name, so on this path each Windows user gets a
                // different ID.
                string hash = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(fallbackRaw)));
                _cachedMachineId = $"{hash.Substring(0, 4)}-{hash.Substring(4, 4)}-{hash.Substring(8, 4)}-{hash.Substring(12, 4)}";
            }
        }

        return _cachedMachineId;
    }

    /// <summary>
    /// Validates a license key against a target Machine ID fingerprint.
    /// Format: DC8-XXXX-XXXX-XXXX
    /// </summary>
    public static bool ValidateLicense(string licenseKey, string machineId)
    {
        if (string.IsNullOrWhiteSpace(licenseKey) || string.IsNullOrWhiteSpace(machineId))
        {
            return false;
        }

        // Trimming and uppercasing let lowercase keys and keys with surrounding spaces match.
        string cleanKey = licenseKey.Trim().ToUpperInvariant();
        if (!cleanKey.StartsWith(LicensePrefix))
        {
            return false;
        }

        // The ID is normalized the same way, so a pasted lowercase ID hashes to the same key.
        string cleanMid = machineId.Trim().ToUpperInvariant();

        using (SHA256 sha = SHA256.Create())
        {
            // The salt goes after the ID. Changing SecretSalt invalidates every key already
            // issued.
            string combined = cleanMid + SecretSalt;
            string hash = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(combined)));
            // The prefix plus the first 12 hex characters give an 18-character key, for example
            // "DC8-9F3A-0B7C-E412".
            string expectedKey = $"{LicensePrefix}{hash.Substring(0, 4)}-{hash.Substring(4, 4)}-{hash.Substring(8, 4)}";

            // Return true if keys match perfectly
            return string.Equals(cleanKey, expectedKey, StringComparison.OrdinalIgnoreCase);
        }
    }
}
