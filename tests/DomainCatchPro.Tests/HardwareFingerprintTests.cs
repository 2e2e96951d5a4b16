/*
 * Calls ValidateLicense directly with a null key, a null machine ID, or a key without the DC8
 * prefix, and expects each call to return false.
 */
using DomainCatchPro.Core.Licensing;
using Xunit;

namespace DomainCatchPro.Tests;

public class HardwareFingerprintTests
{
    [Theory]
    [InlineData(null, "0000-0000-0000-0000")]
    [InlineData("DC8-0000-0000-0000", null)]
    [InlineData("DC9-0000-0000-0000", "0000-0000-0000-0000")]
    public void ValidateLicense_MissingOrUnprefixedInput_IsRejected(string? key, string? machineId)
    {
        Assert.False(HardwareFingerprint.ValidateLicense(key!, machineId!));
    }
}
