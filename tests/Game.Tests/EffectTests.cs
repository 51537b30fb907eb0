/*
 * Puts the CFX_ helpers, UVani and a ParticleSystem on new objects, advances game time with
 * Play.Do waits and checks what each did to the objects; the last test reads SceneManager's scene
 * calls from console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The CFX_ and UVani helpers on an object of the scene, and SceneManager's calls.</summary>
public class EffectTests
{
	static GameObject Made(string name)
	{
		// The object is made after Play.Fresh through the public constructor: it joins the
		// engine's object list but is not a scene object, so GetComponent never makes components
		// for it.
		Play.Fresh(Play.DrawnToday());
		return new GameObject(name);
	}

	[Fact]
	public void AParticleEffectDestroysOrHidesItselfOnceNoLongerAlive()
	{
		GameObject effect = Made("effect");
		effect.AddComponent<CFX_AutoDestructShuriken>();
		Play.Do("wait 0.6");
		// Object's bool conversion is false once the object is destroyed, so this checks it is
		// still alive at 0.6 s and gone by 1.6 s.
		Assert.True(effect);
		Play.Do("wait 1");
		Assert.False(effect);

		GameObject kept = new GameObject("kept");
		kept.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		Play.Do("wait 1.6");
		Assert.True(kept);
		Assert.False(kept.activeSelf);
	}

	[Fact]
	public void AnEffectWithoutChildrenIsDestroyed()
	{
		GameObject empty = Made("empty");
		empty.AddComponent<CFX_AutodestructWhenNoChildren>();
		GameObject parent = new GameObject("parent");
		parent.AddComponent<CFX_AutodestructWhenNoChildren>();
		// Setting parent adds the child to the parent's children list, so only the empty object is
		// childless.
		new GameObject("child").transform.parent = parent.transform;
		Play.Do("wait 0.1");
		Assert.False(empty);
		Assert.True(parent);
	}

	[Fact]
	public void RotateDriftOrbitAndRandomDirectionMoveTheObject()
	{
		GameObject spinner = Made("spinner");
		spinner.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
		GameObject drifter = new GameObject("drifter");
		CFX_Demo_RandomDirectionTranslate drift = drifter.AddComponent<CFX_Demo_RandomDirectionTranslate>();
		drift.axis = new Vector3(0, 0, 1);
		drift.speed = 3;
		GameObject orbiter = new GameObject("orbiter");
		orbiter.transform.position = new Vector3(2, 0, 0);
		CFX_Demo_RotateCamera orbit = orbiter.AddComponent<CFX_Demo_RotateCamera>();
		orbit.rotationCenter = new GameObject("centre").transform;
		GameObject pointer = new GameObject("pointer");
		pointer.AddComponent<CFX_Demo_RandomDir>();
		Play.Do("wait 1");

		// 90 degrees per second over one second gives a z of 90.
		Assert.Equal(90f, spinner.transform.eulerAngles.z, 1);
		Vector3 moved = drifter.transform.position;
		Assert.Equal(0f, moved.x, 4);
		Assert.Equal(0f, moved.y, 4);
		// Movement stays on the z axis; speed 3 over one second bounds its length at 3, with slack
		// for frame timing.
		Assert.InRange(Math.Abs(moved.z), 0.01f, 3.01f);
		Assert.Equal(2f, orbiter.transform.position.magnitude, 3);
		// The orbiter keeps radius 2 about the centre at the origin; a z of -2·sin(π/6) = -1 means
		// 30 degrees of travel.
		Assert.Equal(-Math.Sin(Math.PI / 6) * 2, orbiter.transform.position.z, 2);
		Assert.InRange(pointer.transform.eulerAngles.y, 0f, 360f);
		Assert.Equal(0f, pointer.transform.eulerAngles.x, 3);
	}

	[Fact]
	public void TheShurikenFixRestartsItsSystemsAfterAFrame()
	{
		GameObject effect = Made("effect");
		GameObject child = new GameObject("sparks");
		child.transform.parent = effect.transform;
		ParticleSystem sparks = child.AddComponent<ParticleSystem>();
		Play.Do("wait 2");
		Assert.False(sparks.IsAlive(true));
		effect.SetActive(false);
		effect.AddComponent<CFX_ShurikenThreadFix>();
		effect.SetActive(true);
		// SetActive(true) wakes the new component with Awake and OnEnable at once, and emission is
		// already off; a frame later it is back on and the system alive.
		Assert.False(sparks.enableEmission);
		Play.Do("wait 0.1");
		Assert.True(sparks.enableEmission);
		Assert.True(sparks.IsAlive(true));
	}

	[Fact]
	public void UVAnimationStepsThroughEightTilesInAThirdOfASecond()
	{
		GameObject tile = Made("tile");
		Renderer renderer = tile.AddComponent<Renderer>();
		tile.AddComponent<UVani>();
		Play.Do("wait 0.1");
		// A texture scale of 0.125 by 1 splits the texture into eight tiles along one row.
		Assert.Equal(0.125f, renderer.material.GetTextureScale("_MainTex").x);
		Assert.Equal(1f, renderer.material.GetTextureScale("_MainTex").y);
		Assert.Equal(0.125f, renderer.material.GetTextureOffset("_MainTex").x, 4);
		Play.Do("wait 0.17");
		Assert.Equal(0.75f, renderer.material.GetTextureOffset("_MainTex").x, 4);
		Play.Do("wait 0.5");
		float last = renderer.material.GetTextureOffset("_MainTex").x;
		Play.Do("wait 0.5");
		Assert.Equal(last, renderer.material.GetTextureOffset("_MainTex").x);
	}

	[Fact]
	public void SceneManagerLoadsAndAddsScenes()
	{
		Play.Fresh(Play.DrawnToday());
		StringWriter log = new StringWriter();
		// Console output goes to the writer, where the scene loads must appear.
		Console.SetOut(log);
		SceneManager.Instance.CreateScene("Game");
		SceneManager.Instance.PopScene("Game", "Shop");
		Assert.Contains("Application.LoadLevel Game", log.ToString());
		Assert.Contains("Application.LoadLevelAdditive Shop", log.ToString());
	}
}
