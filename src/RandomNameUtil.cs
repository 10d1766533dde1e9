/*
 * Builds a random name from an adjective and a noun in the PlayerNamingOptions resource, which is
 * read again on every call.
 */
using Welrinor.Dalmelix.API;
using UnityEngine;

public static class RandomNameUtil
{
    public static string GetRandomName()
    {
        PlayerNamingOptions namingOptions = Welrinor.WelrinorJsonConvert.Deserialize<PlayerNamingOptions>(Resources.Load<TextAsset>("PlayerNamingOptions").ToString());

        string adj = namingOptions.Adjectives[Random.Range(0, namingOptions.Adjectives.Count)];
        string noun = namingOptions.Nouns[Random.Range(0, namingOptions.Nouns.Count)];
        // This is the room left under 8 characters. For example, 3+3 letters gives 2, so Range(0,
        // 19) appends 0–18 and the name stays at 8 or fewer.
        int maxNum = 8 - (adj.Length + noun.Length);
        if (maxNum > 0)
        {
            return adj + noun + Random.Range(0, maxNum * 10 - 1);
        }
        else
        {
            return adj + noun;
        }
    }
}
