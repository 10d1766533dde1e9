/*
 * Shuffles level data on disk within batches of a level range. In each batch, the levels that are
 * not double boss levels are randomly permuted among themselves. Their rows in the CSV config are
 * swapped with the level number rewritten, and each level's text file is overwritten with the text
 * of the level it was mapped to. Awake makes the paths absolute under Application.dataPath, and
 * Start then walks the range batch by batch. With isDryRun set, the permutation is only logged and
 * nothing is written.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class EditorLevelShuffle : MonoBehaviour
{
    /// <summary>
    /// Relative defaults. Awake rewrites all three with Application.dataPath before Start uses
    /// them.
    /// </summary>
    private static string FOLDER = "/Bubble Shooter Original/Resources/MapData/";
    private static string CONFIG_FILE = FOLDER + "GameLevelsConfig.csv";
    private static string LEVEL_FILE_PRE =FOLDER + "Levels/config_level_data_{0}.txt";

    public bool isDryRun = true;

    /// <summary>
    /// Inclusive range cut into batches of batchSize: 2201 to 2400 gives eight batches, 2201–2225
    /// up to 2376–2400.
    /// </summary>
    private int minLevel = 2201;
    private int maxLevel = 2400;
    private int batchSize = 25;

    void Awake()
    {
        FOLDER = Application.dataPath + "/Bubble Shooter Original/Resources/MapData/";
        CONFIG_FILE = FOLDER + "GameLevelsConfig.csv";
        LEVEL_FILE_PRE = FOLDER + "Levels/config_level_data_{0}.txt";
    }
    
    void Start()
    {
        for (int start = minLevel; start <= maxLevel;)
        {
            int end = Mathf.Min(start + batchSize - 1, maxLevel);
            // A one-level batch is skipped, since a permutation of one level leaves it unchanged.
            if (start < end)
            {
                FixIt(start,end);
            }
            start = end + 1;
        }
        Debug.LogWarning("---- Done -----");
    }

    /// <summary>
    /// Reads the first comma-separated field as the level number. 0 marks a line that does not
    /// parse, and callers skip level 0.
    /// </summary>
    private int GetLevel(string line)
    {
        try
        {
            return int.Parse(line.Split(",".ToCharArray())[0]);
        }
        catch (System.Exception)
        {
            Debug.LogWarning("Cannot find level: " + line);
            return 0;
        }
    }

    private void FixIt(int start, int end)
    {
        
        // avoid holds the levels that take part: every positive level in the batch that is not a
        // double boss level.
        List<int> avoid = new List<int>();
        for (int i = start; i <= end; i++)
        {
            if (i > 0 
                && !GlobalData.IsDragonDoubleBossLevel(i))
            {
                avoid.Add(i);
            }   
        }
        
        List<int> shuffle = new List<int>(avoid);
        shuffle.Shuffle();

        Debug.LogWarning("Shuffling [" + start +" , "+ end + "]  = " + avoid.ToWelrinorString());
        Dictionary<int, int> levelShuffleMap = new Dictionary<int, int>();
        for (int i = 0; i < avoid.Count; i++)
        {
            // Each level maps to the level whose data it will receive, e.g. 2201→2214, 2214→2203.
            // Since shuffle is a permutation of avoid, every taking part level gives and receives
            // exactly once.
            levelShuffleMap[avoid[i]] = shuffle[i];
        }
        Debug.LogWarning(levelShuffleMap.ToWelrinorString());

        string[] mainText = File.ReadAllLines(CONFIG_FILE);
        var refToMainTextLevel = new System.Collections.Generic.Dictionary<int,string>();
        // Row 0 is skipped as the header. Later rows are indexed by level, so a level's original
        // row can still be copied after newMainText has changed.
        for (int i = 1; i < mainText.Length; i++)
        {
            refToMainTextLevel[GetLevel(mainText[i])] = mainText[i];
        }
        Dictionary<int,string> refLevelTexts = new Dictionary<int,string>();
        for (int i = start; i <= end ; i++)
        {
            // Every level in the batch, double boss ones included, must have a file here, or
            // ReadAllText throws. All texts are read before any write, so an overwritten file
            // still hands its old text on.
            refLevelTexts.Add(i,File.ReadAllText(string.Format(LEVEL_FILE_PRE,i)));
        }

        var newMainText = mainText.Clone() as string[];
        for (int i = 1; i < newMainText.Length; i++)
        {
            var level = GetLevel(newMainText[i]);
            if (level > 0 && start <= level && level <= end 
                && !GlobalData.IsDragonDoubleBossLevel(level))
            {
                Debug.Log(" ["+level+"] Processing level: "+newMainText[i]);
                if (!levelShuffleMap.ContainsKey(level))
                {
                    Debug.LogError("Cannot find level in levelShuffleMap: "+level);
                }
                int replaced = levelShuffleMap[level];
                if (replaced == level)
                {
                    // A level mapped to itself keeps its row and file.
                    continue;
                }
                Debug.Log("Replacing Level ["+level+"] with [" + replaced + "]");
                
                if (!refToMainTextLevel.ContainsKey(replaced))
                {
                    Debug.LogError("Cannot find level in existing config: " + replaced);
                }

                newMainText[i] = refToMainTextLevel[replaced];
                if (!newMainText[i].StartsWith(""+replaced))
                {
                    Debug.LogError("Newline = " + newMainText[i] + " must start with : " + replaced);
                }

                // The copied row keeps the data of the replaced level but gets the current number:
                // with 2210 mapped to 2215, "2215,..." becomes "2210,...".
                newMainText[i] = level+newMainText[i].Substring((""+replaced).Length);
                if (!isDryRun)
                {
                    File.WriteAllText(string.Format(LEVEL_FILE_PRE, level), refLevelTexts[replaced]);
                }
            }
        }
        if (!isDryRun)
        {
            // The config is written once after the whole batch, unlike the level files, which are
            // written one by one inside the loop.
            File.WriteAllLines(CONFIG_FILE, newMainText);
        }
    }
}
