// Stand-in for the Heyzap ad SDK (com.heyzap.sdk): the game only names the namespace, so it holds nothing.
namespace com.heyzap.sdk
{
	internal static class HeyzapNamespace
	{
	}
}
