// Joins the physics, animation and audio stand-ins to the stand-in frame loop (Host): the Unity engine,
// which would drive them, is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class EngineHooks
	{
#pragma warning disable CA2255   // the stand-in engine starts with its assembly
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void Hook()
		{
			Host.FixedStep += Physics.Step;
			Host.FrameUpdate += Animation.UpdateAll;
			Host.FrameUpdate += AudioSource.UpdateAll;
			Host.Resetting += () =>
			{
				Physics.Reset();
				RenderSettings.Reset();
				AudioListener.volume = 1f;
				RenderTexture.active = null;
				Gizmos.color = Color.white;
			};
		}
	}
}
