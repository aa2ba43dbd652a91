// Stand-in for Unity's iOS namespace (UnityEngine.iOS): the one type a `using` needs to see it.
namespace UnityEngine.iOS
{
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
}
