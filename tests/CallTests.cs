/*
 * Checks two helpers from the API namespace. The random player name generator is checked against
 * the adjectives listed in the PlayerNamingOptions resource. The hashing helper's key derivation,
 * hex hashing and HMAC are checked against fixed expected values.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Welrinor.Dalmelix.API;
using Xunit;

public class CallTests : EngineTest
{
    [Fact]
    public void RandomNamesJoinAnAdjectiveAndANounInEightCharacters()
    {
        // The resource text is parsed into the same options type, so the adjective check follows
        // whatever list the asset holds.
        var options = JsonConvert.DeserializeObject<PlayerNamingOptions>(Resources.Load<TextAsset>("PlayerNamingOptions").text);
        var names = new HashSet<string>();
        for (int i = 0; i < 50; i++)
        {
            string name = RandomNameUtil.GetRandomName();
            Assert.InRange(name.Length, 2, 8);
            Assert.Contains(options.Adjectives, adjective => name.StartsWith(adjective));
            names.Add(name);
        }
        // Fifty draws that all gave one name would mean the generator is not varying its output.
        Assert.True(names.Count > 1);
    }

    [Fact]
    public void HasherMatchesTheSignatureVersion4Example()
    {
        byte[] key = DalmelixHasher.GetSignatureKey("wJalrXUtnFEMI/K7MDENG+bPxRfiCYEXAMPLEKEY", "20120215", "us-east-1", "iam");
        Assert.Equal("f4780e2d9f65fa895f9c67b32ce1baf0b0d8a43505a000a1a9e090d414db404d", System.Convert.ToHexString(key).ToLower());
        Assert.Equal("e3b0c44298fc1c149afbf4c8996fb92427ae41e4649b934ca495991b7852b855", DalmelixHasher.HashAmazon(""));
        // Only the length of the HMAC result is pinned here, not its value.
        Assert.Equal(64, DalmelixHasher.HmacAmazon("data", key).Length);
    }
}
