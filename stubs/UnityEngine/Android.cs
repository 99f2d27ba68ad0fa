// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the game's Android
// activity behind UnityPlayer.currentActivity. The activity prints each call. Its store answers every
// callPurchase as a store does when nothing was paid: PurchaseFailedEvent to the scene object EventListener.
// As in Unity, the bridge is there only on Android: elsewhere making a Java object throws.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className)
        {
            if (Application.platform != RuntimePlatform.Android) throw new System.Exception("JNI: no Java VM outside Android");
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("currentActivity");
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Engine.Print("activity." + methodName + "(" + string.Join(", ", args) + ")");
            if (className == "currentActivity" && methodName == "callPurchase")
            {
                Engine.SendMessageLater("EventListener", "PurchaseFailedEvent", string.Empty);
            }
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
