/// <summary>
/// Held by App42LeaderBoard as a static instance; no member of it is read.
/// </summary>
public class UserFriendData {
}
