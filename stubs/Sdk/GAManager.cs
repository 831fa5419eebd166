// Stand-in for the Google Analytics SDK (GAManager with its GoogleAnalyticsV4 tracker). It is not
// the real SDK: nothing is sent; each event is kept in a list and written to the log.
using System.Collections.Generic;
using UnityEngine;

public class GAManager : MonoBehaviour
{
    private static GAManager instance;

    public static GAManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GAManager>();
            }
            if (instance == null)
            {
                instance = new GameObject("GAManager").AddComponent<GAManager>();
            }
            return instance;
        }
    }

    public GoogleAnalyticsV4 analytics = new GoogleAnalyticsV4();
}

public class GoogleAnalyticsV4
{
    public class LoggedEvent
    {
        public string category;
        public string action;
        public string label;
        public long value;
    }

    public List<LoggedEvent> events = new List<LoggedEvent>();

    public void LogEvent(string category, string action, string label, long value)
    {
        events.Add(new LoggedEvent { category = category, action = action, label = label, value = value });
        Debug.Log("GAManager (stand-in): " + category + " / " + action + " / " + label + " / " + value);
    }
}
