// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject: the Unity player's activity. Every call
// is printed; requestPermission and a rewarded showAd answer ADManager on a later frame, as the Java
// side does with UnitySendMessage.
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // the activity: the only static field the game asks for
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject { return (T)new AndroidJavaObject(); }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[android] " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
            if (methodName == "requestPermission") Answer("permissionCallback");
            if (methodName == "showAd" && args.Length > 0 && args[0] is int type && type == 0) Answer("OnWatchADCallback");
        }

        static void Answer(string method)
        {
            Engine.later.Add(() =>
            {
                foreach (GameObject go in Engine.All())
                    if (go.name == "ADManager") { go.SendMessage(method, "1"); return; }
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
