// Stand-in for FMOD's Unity integration (FMODUnity): event references and the RuntimeManager.
// It is a stand-in: no sound is played; global parameters and VCA volumes are kept so they can be read.
using System;
using UnityEngine;

namespace FMODUnity
{
	[Serializable]
	public struct EventReference { }

	public static class RuntimeManager
	{
		public static FMOD.Studio.System StudioSystem { get; } = new FMOD.Studio.System();

		public static void PlayOneShot(EventReference eventReference, Vector3 position = default)
		{
		}

		public static FMOD.Studio.EventInstance CreateInstance(EventReference eventReference)
		{
			return new FMOD.Studio.EventInstance();
		}

		public static FMOD.Studio.VCA GetVCA(string path)
		{
			return new FMOD.Studio.VCA(path);
		}
	}
}
