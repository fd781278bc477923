// Stand-in for the analytics service: events are written to the log instead of being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Acme.Analytics
{
    public class AnalyticsManager
    {
        public void Event(string name, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + name + values);
        }
    }
}
