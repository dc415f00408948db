// Stand-in for the FMOD Studio API (FMOD, FMOD.Studio): the studio system's global parameters,
// event instances and VCAs. It is a stand-in: nothing is played; parameters and volumes are stored.
using System.Collections.Generic;

namespace FMOD
{
	public enum RESULT
	{
		OK,
	}
}

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOWFADEOUT,
	}

	public class System
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
		{
			parameters[name] = value;
			return RESULT.OK;
		}
	}

	public struct EventInstance
	{
		public RESULT start()
		{
			return RESULT.OK;
		}

		public RESULT stop(STOP_MODE mode)
		{
			return RESULT.OK;
		}

		public RESULT release()
		{
			return RESULT.OK;
		}
	}

	public struct VCA
	{
		static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
		readonly string path;

		public VCA(string path)
		{
			this.path = path;
		}

		public RESULT setVolume(float volume)
		{
			volumes[path] = volume;
			return RESULT.OK;
		}

		public RESULT getVolume(out float volume)
		{
			if (!volumes.TryGetValue(path, out volume))
				volume = 1f;
			return RESULT.OK;
		}
	}
}
