// Stand-in for the usual SteamManager helper script (global namespace): Steam is always
// "initialized" here, the Steamworks stand-ins being a local service.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized => true;
}
