/*
 * Asset holding a version string, parsed on request into System.Version.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VersionSO", menuName = "VersionSO", order = 0)]
public class VersionSO : ScriptableObject
{
    public string version;

    public System.Version GetVersion()
    {
        if (System.Version.TryParse(version, out System.Version result))
        {
            return result;
        }
        // Text that does not parse falls back to 0.0.0.
        return new System.Version(0,0,0);
    }
}
