using System;
using UnityEngine;
using Xunit;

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

	protected static T Add<T>(string name, Component parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
		{
			gameObject.transform.parent = parent.transform;
		}
		return gameObject.AddComponent<T>();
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

	protected static Entity Actor(string label, params string[] tags)
	{
		Entity entity = Add<Entity>(label);
		entity.uniqueLabel = label;
		entity.tags.AddRange(tags);
		return entity;
	}

	protected static Lump MakeLump(BeatRoot openingBeat = null)
	{
		Lump lump = Add<Lump>("Lump");
		lump.openingBeat = openingBeat;
		lump.showCastingLog = false;
		return lump;
	}

	// The cast comes in pairs: a role, then the entity markup that fills it.
	protected static Beat NewBeat(string name, Component parent, params string[] cast)
	{
		Beat beat = Add<Beat>(name, parent);
		for (int i = 0; i < cast.Length; i += 2)
		{
			beat.actingRoles.Add(cast[i]);
			beat.actingEntities.Add(cast[i + 1]);
		}
		return beat;
	}

	// A child performance: the edit-mode frame makes it its parent's sub-performance or Next.
	protected static T Perf<T>(Component parent) where T : Performance
	{
		return Add<T>(typeof(T).Name, parent);
	}

	// A beat adopts its first child condition as its engage condition; this one never holds.
	protected static Condition Never(Beat beat)
	{
		return Add<Condition>("Never", beat);
	}
}
