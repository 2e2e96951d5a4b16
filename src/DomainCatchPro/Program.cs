/*
 * Handles licensing commands given on the command line. When the first argument names a known
 * command, it prints a single line to the console and exits without opening any window. If there
 * are no arguments, the first argument is unknown, or the key argument is missing, the Windows
 * Forms UI starts instead.
 */
using System;
using System.Windows.Forms;
using DomainCatchPro.Core.Licensing;

namespace DomainCatchPro
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args != null && args.Length > 0)
            {
                // 1. Get Local Machine ID
                if (args[0] == "--get-machine-id")
                {
                    Console.WriteLine(HardwareFingerprint.GetMachineId());
                    return;
                }
                // 2. Verify License Key Signature
                else if (args[0] == "--verify-key" && args.Length > 1)
                {
                    // Only checks the key against this machine's ID. Nothing is written to disk
                    // and no stored license state changes.
                    bool valid = HardwareFingerprint.ValidateLicense(args[1], HardwareFingerprint.GetMachineId());
                    Console.WriteLine(valid ? "VALID" : "INVALID");
                    return;
                }
                // 3. Activate License
                else if (args[0] == "--activate" && args.Length > 1)
                {
                    // Saves the key to license.json only if it validates.
                    bool success = LicenseManager.Instance.Activate(args[1]);
                    Console.WriteLine(success ? "ACTIVATED" : "FAILED");
                    return;
                }
                // 4. Check Activation Status
                else if (args[0] == "--status")
                {
                    // Re-reads license.json so the output shows the file as it is now.
                    LicenseManager.Instance.LoadAndValidate();
                    // Prints a single line of semicolon-separated NAME:value pairs. KEY is empty
                    // when no key is stored.
                    Console.WriteLine($"LICENSED:{LicenseManager.Instance.IsLicensed};KEY:{LicenseManager.Instance.CurrentKey};MID:{LicenseManager.Instance.MachineId}");
                    return;
                }
                // 5. Deactivate
                else if (args[0] == "--deactivate")
                {
                    LicenseManager.Instance.Deactivate();
                    Console.WriteLine("DEACTIVATED");
                    return;
                }
            }

            ApplicationConfiguration.Initialize();
            Application.Run(new DomainRegister.frmDomain());
        }
    }
}
