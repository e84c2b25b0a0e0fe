/*
 * Builds dialog cutscenes and the It boss and checks, frame by frame, which sprite shows, which
 * script is on and when Main Menu loads. line makes sprites that differ only by name, so the tests
 * compare names.
 */
using UnityEngine;
using Xunit;

public class CutsceneTests
{
	static Sprite line(string name)
	{
		return new Sprite { name = name };
	}

	static void click()
	{
		Engine.Step(KeyCode.Mouse0);
		Engine.Step();
	}

	[Fact]
	public void TimedDialogThenClickedDialogThenItsSpeechThenLevel()
	{
		Engine.Reset();
		Levels.Register();
		Levels.Camera(0, 0);
		GameObject intro = Levels.Make("Intro", 0, 0);
		// Alpha starts at 0, so each piece fades in from invisible.
		intro.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		intro.GetComponent<SpriteRenderer>().sprite = line("a");
		DialogScroller timed = intro.AddComponent<DialogScroller>();
		timed.dialog = new[] { line("a"), line("b") };
		timed.dialogDuration = new[] { 0.2f, 0.2f };
		timed.fadeDuration = 0.2f;
		// At its end the timed scroller turns on the PreFinalBossCutscene on dialogObject, which
		// starts disabled; that one in turn starts the It speech, which ends by loading Main Menu.
		timed.activateDialogAtEnd = true;
		timed.dialogObject = Levels.Make("Talk", 0, 0);
		timed.dialogObject.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		PreFinalBossCutscene talk = timed.dialogObject.AddComponent<PreFinalBossCutscene>();
		talk.enabled = false;
		talk.dialog = new[] { line("girl"), line("old man") };
		// personDialog gives each line's speaker: 0 places the text at girlTextPos and 1 at
		// oldManTextPos, as the old man line's position check shows.
		talk.personDialog = new[] { 0, 1 };
		talk.girlTextPos = new Vector3(-3, 2, 0);
		talk.oldManTextPos = new Vector3(3, 2, 0);
		talk.fadeDuration = 0.2f;
		talk.startItSpeech = true;
		talk.itDialog = Levels.Make("It Speech", 0, 0);
		talk.itDialog.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		talk.itDialog.AddComponent<AudioSource>().clip = new AudioClip();
		DialogScroller speech = talk.itDialog.AddComponent<DialogScroller>();
		speech.enabled = false;
		speech.dialog = new[] { line("it") };
		speech.dialogDuration = new[] { 0.2f };
		speech.fadeDuration = 0.2f;
		speech.switchToLevelOnDialogEnd = true;
		speech.level = "Main Menu";

		Scene.Run(25);
		Assert.Equal("a", intro.GetComponent<SpriteRenderer>().sprite.name);
		Scene.Run(25);
		Assert.Equal("b", intro.GetComponent<SpriteRenderer>().sprite.name);
		// After both 0.2-second lines and their fades, the scroller switches itself off and the
		// clicked dialog on.
		Scene.Run(30);
		Assert.False(timed.enabled);
		Assert.True(talk.enabled);

		Scene.Run(20);
		click();
		Scene.Run(20);
		Assert.Equal("old man", talk.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(talk.oldManTextPos, talk.transform.position);
		Assert.False(speech.enabled);
		click();
		Scene.Run(20);
		Assert.True(speech.enabled);
		Assert.True(talk.itDialog.audio.isPlaying);
		Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
		Scene.Run(40);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ClickedDialogWaitsForTheClick()
	{
		Engine.Reset();
		Levels.Camera(0, 0);
		GameObject talk = Levels.Make("Talk", 0, 0);
		talk.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		PreFinalBossCutscene cutscene = talk.AddComponent<PreFinalBossCutscene>();
		cutscene.dialog = new[] { line("girl"), line("old man") };
		cutscene.personDialog = new[] { 0, 1 };
		cutscene.fadeDuration = 0.2f;
		// With no click in 200 frames, the dialog fades in to alpha 1 but never receives a line
		// sprite.
		Scene.Run(200);
		Assert.Equal(1f, talk.GetComponent<SpriteRenderer>().color.a, 1);
		Assert.Null(talk.GetComponent<SpriteRenderer>().sprite);
	}

	static It boss()
	{
		// It starts hidden at y 5 with its collider off; bats lists the scene's Bat, so boss needs
		// a scene that has one.
		GameObject it = Levels.Make("It", 0, 5);
		it.AddComponent<SpriteRenderer>();
		it.AddComponent<PolygonCollider2D>().enabled = false;
		it.AddComponent<AudioSource>();
		It boss = it.AddComponent<It>();
		boss.health = 2;
		boss.exposureDuration = 1f;
		boss.grunts = new[] { new AudioClip() };
		boss.bats = new[] { GameObject.Find("Bat") };
		boss.level = "Main Menu";
		boss.cutsceneWait = 0.5f;
		return boss;
	}

	[Fact]
	public void ItFadesBringsBatsBackIsExposedWhenTheyDieAndDiesToArrows()
	{
		Scene.Load("Island");
		It it = boss();
		ItOscilate bob = it.gameObject.AddComponent<ItOscilate>();
		bob.oscilationDuration = 1f;
		bob.distance = 1f;
		GameObject bat = GameObject.Find("Bat");
		// 3 damage is the bat's whole health, since in EnemyTests one hit leaves 2.
		bat.SendMessage("DamageEnemy", 3);
		// ItOscilate moves It 1 down and back over 51 frames each way; meanwhile the bat returns
		// and It's collider stays off.
		Scene.Run(51);
		Assert.Equal(4f, it.transform.position.y, 2);
		Scene.Run(51);
		Assert.Equal(5f, it.transform.position.y, 2);
		Assert.True(bat.GetComponent<SpriteRenderer>().enabled);
		Assert.False(it.GetComponent<PolygonCollider2D>().enabled);

		// The bat's second death exposes It by the next frame; 2 damage equals its health, so the
		// fade out starts at once and Main Menu loads between 25 and 27 frames later.
		bat.SendMessage("DamageEnemy", 3);
		Engine.Step();
		Assert.True(it.GetComponent<PolygonCollider2D>().enabled);
		it.SendMessage("DamageEnemy", 2);
		Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
		Scene.Run(25);
		Assert.Equal("Island", Application.loadedLevelName);
		Scene.Run(2);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ItHidesAgainWhenExposureEndsAlive()
	{
		Scene.Load("Island");
		It it = boss();
		GameObject bat = GameObject.Find("Bat");
		Scene.Run(105);
		bat.SendMessage("DamageEnemy", 3);
		Engine.Step();
		// One damage leaves health 1, so when exposure ends It hides, the bat returns and no level
		// loads.
		it.SendMessage("DamageEnemy", 1);
		Scene.Run(51);
		Assert.False(it.GetComponent<PolygonCollider2D>().enabled);
		Scene.Run(100);
		Assert.True(bat.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("Island", Application.loadedLevelName);
	}
}
