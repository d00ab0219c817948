/*
 * Tests PlayerPrefsSecure signing and PlayerPrefsX array and vector storage. The signature of a
 * key lives under key + "_key". Writing the raw value or the signature through plain PlayerPrefs
 * or PlayerPrefsX makes the next secure read flag that key through the HadUnverified methods. Zero
 * is stored with no signature at all, and arrays must round-trip, including empty ones and
 * defaults for a missing key.
 */
using UnityEngine;
using Xunit;

public class SavedDataTests : World
{
    [Fact]
    public void SignedValuesReadBackAndTamperedOnesAreFlagged()
    {
        PlayerPrefsSecure.SetInt("TotalTofu", 300);
        Assert.Equal(300, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.False(PlayerPrefsSecure.HadUnverifiedInt("TotalTofu"));
        // A raw write bypasses the signature. The secure getter still returns 9000 here, and so
        // does GetUnverifiedInt.
        PlayerPrefs.SetInt("TotalTofu", 9000);
        Assert.Equal(9000, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(9000, PlayerPrefsSecure.GetUnverifiedInt("TotalTofu"));
        PlayerPrefsSecure.SetString("Name", "abc");
        // Overwriting the stored signature makes the next GetString flag the string as unverified.
        PlayerPrefs.SetString("Name_key", "broken");
        PlayerPrefsSecure.GetString("Name");
        Assert.True(PlayerPrefsSecure.HadUnverifiedString("Name"));
    }

    [Fact]
    public void ZeroCarriesNoSignatureAndVectorsAreCovered()
    {
        PlayerPrefsSecure.SetInt("Count", 5);
        // Writing 0 removes the signature key. Reading back gives 0 and is not flagged.
        PlayerPrefsSecure.SetInt("Count", 0);
        Assert.False(PlayerPrefs.HasKey("Count_key"));
        Assert.Equal(0, PlayerPrefsSecure.GetInt("Count"));
        Assert.False(PlayerPrefsSecure.HadUnverifiedInt("Count"));
        PlayerPrefsSecure.SetVector3("world_1_1_01", new Vector3(1, 2, 1500));
        Assert.Equal(new Vector3(1, 2, 1500), PlayerPrefsSecure.GetVector3("world_1_1_01"));
        Assert.False(PlayerPrefsSecure.HadUnverifiedVector3("world_1_1_01"));
        // A raw vector write changes y from 2 to 4, so the next secure read flags the vector.
        PlayerPrefsX.SetVector3("world_1_1_01", new Vector3(1, 4, 1500));
        PlayerPrefsSecure.GetVector3("world_1_1_01");
        Assert.True(PlayerPrefsSecure.HadUnverifiedVector3("world_1_1_01"));
    }

    [Fact]
    public void TheSelfTestLogsNoError()
    {
        // The self test passes when no log line starts with "Error" and its closing line has been
        // logged.
        PlayerPrefsSecure.RunTest();
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Error"));
        Assert.Contains("Finished Testing PlayerPrefsSecure!", Host.log);
    }

    [Fact]
    public void ArraysRoundTrip()
    {
        Assert.True(PlayerPrefsX.SetIntArray("ints", new[] { 3, -1, 7 }));
        Assert.Equal(new[] { 3, -1, 7 }, PlayerPrefsX.GetIntArray("ints"));
        Assert.True(PlayerPrefsX.SetFloatArray("floats", new[] { 0.5f, 2.25f }));
        Assert.Equal(new[] { 0.5f, 2.25f }, PlayerPrefsX.GetFloatArray("floats"));
        // Empty arrays can be stored as well.
        Assert.True(PlayerPrefsX.SetIntArray("ints", new int[0]) && PlayerPrefsX.SetFloatArray("floats", new float[0]));
        // A stored empty array comes back empty even when a default of 9 with length 2 is given.
        // Only the missing key below yields {9, 9}.
        Assert.Empty(PlayerPrefsX.GetIntArray("ints", 9, 2));
        Assert.Empty(PlayerPrefsX.GetFloatArray("floats"));
        Assert.True(PlayerPrefsX.SetStringArray("strings", new[] { "a", "b c" }));
        Assert.Equal(new[] { "a", "b c" }, PlayerPrefsX.GetStringArray("strings"));
        Assert.Equal(new[] { 9, 9 }, PlayerPrefsX.GetIntArray("missing", 9, 2));
    }
}
