using System.IO;
using UnityEngine;
using Xunit;

// The game's parts share static state (the engine's objects, Messenger, Scores), so the tests run
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	static class Launch
	{
		/// <summary>
		/// An empty engine, as at a new launch, saving into a new folder.
		/// </summary>
		internal static string Fresh()
		{
			Engine.Reset();
			Messenger.Cleanup();
			var folder = Directory.CreateTempSubdirectory().FullName;
			Application.persistentDataPath = folder;
			return folder;
		}
	}
}
