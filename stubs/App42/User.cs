// Replacement of App42's user and social services (com.shephertz.app42.paas.sdk.csharp.user / .social):
// the game only declares a UserService field and names the social namespace, so these are empty.
namespace com.shephertz.app42.paas.sdk.csharp.user
{
	public class UserService
	{
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.social
{
	/// <summary>Keeps the namespace in existence; the game uses nothing from it.</summary>
	internal static class SocialNamespace
	{
	}
}
