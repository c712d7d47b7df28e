/*
 * Boots each scene after a first run and checks it stays loaded with no engine error after
 * Engine.Run(5).
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Theory]
	[InlineData("MenuScene")]
	[InlineData("GamePlayScene")]
	public void EachSceneLoadsAndPlaysWithoutAnError(string scene)
	{
		Harness.FirstRun();
		Engine.Boot(scene);
		Engine.Run(5);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}
}
