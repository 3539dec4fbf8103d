// Stand-in for the Play Games plugin's native platform configuration, which IClientImpl creates.
namespace GooglePlayGames.Native.PInvoke
{
	internal class PlatformConfiguration
	{
	}
}
