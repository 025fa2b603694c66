using UnityEngine;
using Xunit;

public class StartTests
{
	public StartTests() { Scene.Reset(); }

	[Fact]
	public void Boot_sets_the_sound_and_the_mode_machine_commits_login()
	{
		GameObject manager = Program.Boot();
		Assert.NotNull(BaseGame.sound);
		Assert.Equal(60, Application.targetFrameRate);

		Engine.RunFrame();
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_LOGIN, manager.GetComponent<GameManager>().GetCurMainMode());

		// a frame later Initialize asks for the login panel, a prefab that isn't shipped
		Engine.RunFrame();
		Assert.Contains(Engine.Log, l => l.Contains("no asset at prefabs/000_Login_Panel"));
	}
}
