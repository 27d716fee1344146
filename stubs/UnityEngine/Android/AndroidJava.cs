// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject and the game's Android activity behind
// them (billing, ads, analytics, notifications, clock), answering each Call the game makes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Off: billing answers unpaid. A test sets it so purchases succeed.</summary>
        public static bool BillingPays;

        /// <summary>The object the phone's UnitySendMessage calls back (the game's GameManger).</summary>
        public static string CallbackObject = "GameManger";

        /// <summary>Every call the activity got, as "name(arg, arg)".</summary>
        public static List<string> Calls = new List<string>();

        private string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            return default(FieldType);
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Debug.Log("Android activity: " + call);
            switch (methodName)
            {
                case "getServerTime":
                    return (ReturnType)(object)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                case "getElapsedRealTime":
                    return (ReturnType)(object)Environment.TickCount64;
                case "internalPurchase":
                    // args: the product id. Paid, the phone answers with UnitySendMessage.
                    if (BillingPays)
                    {
                        UnitySendMessage(CallbackObject, "onPurcaseSuccess", (string)args[0]);
                    }
                    break;
            }
            // Ads are never ready or showing; everything else is recorded only.
            return default(ReturnType);
        }

        private static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Debug.LogWarning("UnitySendMessage: no object " + objectName);
                return;
            }
            target.SendMessage(methodName, message);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
