/*
 * Process-wide static state used for debug logging. addcontrol counts calls per control name and
 * per frame depth in a nested dictionary, and getControlCount turns those counts into a
 * tab-separated text report. The static constructor starts logString with an empty line.
 */
using System.Collections.Generic;
using System.Text;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  public static class GlobalVars
  {
    public static Dictionary<string, Dictionary<int, int>> mDebugLogDictionary = new Dictionary<string, Dictionary<int, int>>();
    public static StringBuilder logString = new StringBuilder();
    public static bool isDWParent = true;

    static GlobalVars()
    {
      logString.AppendLine();
    }

    public static void addcontrol(string controlName, int frameDepth)
    {
      
      if (!mDebugLogDictionary.ContainsKey(controlName)) mDebugLogDictionary.Add(controlName, new Dictionary<int, int>());
      // Sets the counter to zero on a new depth so the increment below always finds a key.
      if (!mDebugLogDictionary[controlName].ContainsKey(frameDepth)) mDebugLogDictionary[controlName][frameDepth] = 0;
      
      mDebugLogDictionary[controlName][frameDepth] = mDebugLogDictionary[controlName][frameDepth]+1;
    }
    public static string getControlCount()
    {
      StringBuilder returnString = new StringBuilder();
      foreach (string CName in mDebugLogDictionary.Keys)
      {
        int CNameCount = 0;
        foreach (KeyValuePair<int, int> kv in mDebugLogDictionary[CName])
        {
          CNameCount += kv.Value;
        }
        // One line per name with its total over all depths, then one line per depth. Example:
        // addcontrol("grid", 3) twice and ("grid", 5) once give "grid\t3", then depth lines for 3
        // with 2 and 5 with 1.
        returnString.AppendLine(CName + "\t" + CNameCount.ToString());
        foreach (KeyValuePair<int, int> kv in mDebugLogDictionary[CName])
        {
          returnString.AppendLine("\t\t\tStack Depth count\t" + kv.Key.ToString() + "\t" + kv.Value.ToString());
        }
      }
      return returnString.ToString();
    }
    
  }
}
