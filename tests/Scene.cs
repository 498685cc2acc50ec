using System;
using UnityEngine;
using Xunit;
using static Build;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene in edit mode and builds its objects as an author would;
// Play runs one edit-mode frame, as the editor does, then enters play mode.
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Clear();
		Innocent.innocents.Clear();
	}

	protected static void Play()
	{
		Host.RunFrame();
		Host.EnterPlayMode();
	}

	protected static void Frames(int count, float deltaTime = 0.25f)
	{
		for (int i = 0; i < count; i++)
		{
			Host.RunFrame(deltaTime);
		}
	}

	protected static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Host.RunFrame();
		}
		Assert.True(done());
	}

	protected static Lump MakeLump(BeatRoot openingBeat = null)
	{
		Lump lump = Add<Lump>("Lump");
		lump.openingBeat = openingBeat;
		lump.showCastingLog = false;
		return lump;
	}

	// A beat adopts its first child condition as its engage condition; this one never holds.
	protected static Condition Never(Beat beat)
	{
		return Add<Condition>("Never", beat);
	}
}
