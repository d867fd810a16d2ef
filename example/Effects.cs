// The effect prefabs the level scenes use, art blank: particles, the face tile's flash cube, the
// shadow under a cube, sparkles, and the builders that put the effect scripts on an object with
// the inspector values they read. Level builders call these; nothing here is a scene of its own.
using UnityEngine;

public static class Effects
{
	/// <summary>A blank particle prefab: a renderer the scripts switch on and off.</summary>
	public static GameObject Particle(string name)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Renderer>();
			return go;
		});
	}

	/// <summary>A one-shot particle prefab: it plays its burst once when made (DoActive).</summary>
	public static GameObject Burst(string name)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Renderer>();
			AnimationClip clip = new AnimationClip { name = "Burst", length = 0.5f, endScale = new Vector3(2f, 2f, 2f) };
			go.AddComponent<Animation>().clip = clip;
			go.AddComponent<DoActive>();
			return go;
		});
	}

	/// <summary>The flash shown over a face tile while it pairs: a cube mesh with its own material.</summary>
	public static GameObject FlashCube()
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject("FlashCube");
			go.Child("Mesh").AddComponent<Renderer>().sharedMaterial = new Material { name = "Flash" };
			return go;
		});
	}

	/// <summary>A face tile's effect (FaceEffect) with its particle and flash cube; the tile has a trigger.</summary>
	public static FaceEffect AddFaceEffect(GameObject face, FaceDesign design, AudioClip coupled, AudioClip failed)
	{
		return face.AddComponent<FaceEffect>()
			.Set("faceDesign", design)
			.Set("particlePrefab", Particle("FaceParticle"))
			.Set("flashCubePrefab", FlashCube())
			.Set("coupledSound", coupled)
			.Set("failedSound", failed);
	}

	/// <summary>The shadow prefab HightShadow drops: a sprite whose alpha fades with height.</summary>
	public static GameObject Shadow()
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject("Shadow");
			go.Make<PackedSprite>("ShadowSprite").color = new Color(0f, 0f, 0f, 0.8f);
			return go;
		});
	}

	/// <summary>A shadow dropped onto the Stage under the object when it wakes.</summary>
	public static HightShadow AddHightShadow(GameObject go)
	{
		return go.AddComponent<HightShadow>().Set("prefabShadow", Shadow());
	}

	/// <summary>A sparkle that faces the main camera and spins (ScintillationEffect).</summary>
	public static GameObject Sparkle(string name)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Renderer>();
			go.AddComponent<ScintillationEffect>();
			return go;
		});
	}

	/// <summary>A sparkle that spins only while it moves and a little after (IsMoveActive).</summary>
	public static GameObject MoveSparkle(string name)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = Sparkle(name);
			go.AddComponent<IsMoveActive>().Set("behaviour", go.GetComponent<ScintillationEffect>());
			return go;
		});
	}

	/// <summary>An effect made at the object and kept following it (EffectCreator), removed with it.</summary>
	public static EffectCreator AddEffectCreator(GameObject go, GameObject effect, Vector3 offset, int level = 1)
	{
		return go.AddComponent<EffectCreator>()
			.Set("effectPrefab", effect)
			.Set("offset", offset)
			.Set("effectLevel", level);
	}

	/// <summary>A direction-change room's effect: a trigger that shows a particle while a cube is in it.</summary>
	public static DirectionEffect AddDirectionEffect(GameObject room, AudioClip sound)
	{
		SphereCollider trigger = room.AddComponent<SphereCollider>();
		trigger.radius = 0.4f;
		trigger.isTrigger = true;
		DirectionEffect effect = room.AddComponent<DirectionEffect>();
		effect.ParticlePrefab = Particle("DirectionParticle");
		effect.OnEffectSound = sound;
		return effect;
	}

	/// <summary>
	/// The level's fall-out zone (GameManager's fallOut): a trigger under the stage that hides a
	/// falling cube and leaves a burst where it fell.
	/// </summary>
	public static GameObject FallOutZone(Vector3 center, Vector3 size, AudioClip sound)
	{
		GameObject go = new GameObject("FallOut");
		go.transform.position = center;
		BoxCollider trigger = go.AddComponent<BoxCollider>();
		trigger.size = size;
		trigger.isTrigger = true;
		FallOut fallOut = go.AddComponent<FallOut>();
		fallOut.ParticlePrefab = Burst("FallOutParticle");
		fallOut.OnEffectSound = sound;
		return go;
	}
}
