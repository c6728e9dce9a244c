// Stands in for UnityEngine.SocialPlatforms.UserState: a social user's presence (the code only names the namespace).
namespace UnityEngine.SocialPlatforms
{
    public enum UserState
    {
        Online = 0,
        OnlineAndAway = 1,
        OnlineAndBusy = 2,
        Offline = 3,
        Playing = 4
    }
}
