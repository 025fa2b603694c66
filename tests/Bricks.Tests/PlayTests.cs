using System.Collections.Generic;
using System.Linq;
using Definition_DataType;
using JalreTia;
using UnityEngine;
using Xunit;

// a round, items and skills in play, pause, resume, quit and retry
public class PlayTests
{
	public PlayTests() { Scene.Reset(); }

	// from GameManager's MODE_GAME init through SET_STAGE and the ready animation to GAME
	[Fact]
	public void A_round_starts_with_the_board_of_its_level_file()
	{
		Scene.Round();

		Assert.Equal(GAME_STATE.GAME, BaseGame.game_state);
		Assert.Equal(1, BaseGame.GetPlaywavelevel());
		byte[] level = ((TextAsset)Resources.Load("game_data/level_1_" + BaseGame.GetLoadmaplevel())).bytes;
		var expected = Enumerable.Range(0, 13 * 25).Where(c => level[c] != 0).Select(c => ((BLOCK_KIND)level[c], GridPositions.GetVector(c % 13, c / 13).x, GridPositions.GetVector(c % 13, c / 13).y));
		var built = Tiles().Select(t => (t.blockScript.MyType, t.Tile.transform.localPosition.x, t.Tile.transform.localPosition.y));
		Assert.Equal(expected.OrderBy(e => e.ToString()), built.OrderBy(e => e.ToString()));
		Assert.True(Ball().Get_ActiveLink());
		Assert.Equal(DataManager.instance.Get_CharHP(0, SaveLoad.instance.chr_level[0]).ToString(), Scene.Text("05_hp_value"));
		Assert.True(BaseGame.GetISplay_time());
		// the stand-in's 720x1280 screen is 16:9: the panel is not widened as on a 4:3 tablet
		Assert.Equal(1f, GameObject.FindGameObjectWithTag("GAME_PANEL").transform.localScale.x);
		Assert.Empty(Scene.Exceptions());
	}

	// touch_script drags the paddle and launches the ball; a hit breaks the block, scores and combos
	[Fact]
	public void A_launched_ball_breaks_blocks_for_score_and_combo()
	{
		Scene.Round();
		touch_script touch = GameObject.Find("BaseTouch").GetComponent<touch_script>();
		Input.mousePosition = new Vector3(300, 100, 0);
		touch.SendMessage("OnPress", true);
		Input.mousePosition = new Vector3(400, 100, 0);
		touch.SendMessage("OnDrag", Vector2.zero);
		Assert.Equal(150f, bar_script.obj_player.position.x);
		touch.SendMessage("OnPress", false);
		Assert.False(Ball().Get_ActiveLink());
		Assert.NotEqual(Vector3.zero, Ball().Get_Velocity());

		PlayingTile first = Tiles()[0], second = Tiles()[1];
		Hit(first);
		Assert.False(first.blockScript.Get_Active());
		Assert.Equal(40, BaseGame.GetPlayScore());
		Hit(second);
		// the second break in a row adds 20 a break of the combo, and the partner pet 0 its stat
		int pet = (int)DataManager.instance.Get_PetStat(0, SaveLoad.instance.pet_level[0]);
		Assert.Equal(40 + 40 + 2 * 20 + pet, BaseGame.GetPlayScore());
		Assert.Equal((120 + pet).ToString(), Scene.Text("03_score_value"));
		Assert.Equal("+ 40", Scene.Text("10_combo_text"));

		// the tenth break in a row shows the combo panel until its clip's end frame
		foreach (PlayingTile tile in Tiles().Take(8)) Hit(tile);
		tk2dSpriteAnimator panel = GameObject.Find("00_combo_panel").GetComponent<tk2dSpriteAnimator>();
		Assert.True(panel.IsPlaying("game_combo_panel1"));
		Event(panel, "combo_end");
		Assert.False(panel.renderer.enabled);
		// 60 ticks without a break end the combo
		Engine.RunFrames(61);
		int score = BaseGame.GetPlayScore();
		Hit(Tiles()[0]);
		Assert.Equal(score + 40, BaseGame.GetPlayScore());
		Assert.Empty(Scene.Exceptions());
	}

	// the wave's last block loads the next wave from its level file, with the wave's bonus
	[Fact]
	public void The_last_block_of_a_wave_loads_the_next_wave()
	{
		Scene.Round();
		GameControl control = BaseGame.gamecontrol;
		List<PlayingTile> wave = Tiles().OrderByDescending(t => t.blockScript.MyType).ToList();
		foreach (PlayingTile tile in wave.Take(wave.Count - 1)) Hit(tile);
		Assert.Equal(1, BaseGame.GetPlaywavelevel());

		// one block left: the hunter's bear gun fires itself; without its frame events it hits nothing
		Scene.Until(() => Gun().Get_State() == GUNE_STATE.NULL);
		int score = BaseGame.GetPlayScore();
		control.elapsedTime = 50f;
		Hit(wave.Last());

		Assert.Equal(2, BaseGame.GetPlaywavelevel());
		byte[] level = ((TextAsset)Resources.Load("game_data/level_2_" + BaseGame.GetLoadmaplevel())).bytes;
		Assert.Equal(level.Take(13 * 25).Count(b => b != 0), Tiles().Count);
		Assert.All(Tiles(), t => Assert.Equal(2, t.blockScript.Wave));
		Assert.Equal(TILE_SPEED_STATE.FAST, BaseGame.boardcontrol.tile_movestate);
		// the block, the wave bonus of wave 2 and the clear time
		Assert.Equal(score + 40 + 10000, BaseGame.GetPlayScore());
		Assert.Equal(50f - DataManager.instance.get_AddClearHp(), control.elapsedTime);
		Assert.Empty(Scene.Exceptions());
	}

	// Update_Time runs the time down 1.3 a second; the last ten count on screen; at zero the round ends
	[Fact]
	public void The_timer_runs_down_to_the_end_of_the_round()
	{
		Scene.Round();
		GameControl control = BaseGame.gamecontrol;
		float start = control.elapsedTime;
		Engine.RunSeconds(10);
		Assert.Equal(start + 13f, control.elapsedTime, 0.1f);
		Assert.Equal(1f - control.elapsedTime / 120f, GameObject.Find("05_hp_progress").GetComponent<UISlider>().sliderValue, 0.01f);
		Assert.False(GameObject.Find("03_warning_Count").renderer.enabled);

		control.elapsedTime = 111f;
		Engine.RunSeconds(1);
		Assert.Equal("7", Scene.Text("03_warning_Count"));
		Assert.True(GameObject.Find("00_warning_back").activeSelf);

		Engine.RunSeconds(6);
		Assert.Equal(GAME_STATE.GAMEEND, BaseGame.game_state);
		Assert.Empty(BaseGame.boardcontrol.ballList);
		Assert.Equal(0f, GameObject.Find("16_1up_popup_panel").transform.localPosition.x);
		Assert.Empty(Scene.Exceptions());
	}

	// a lost ball costs the time that Check_MyLife says while there is time for it, else the round
	// (or, for the cat, its extra life)
	[Fact]
	public void A_lost_ball_costs_time_then_the_round()
	{
		Scene.Round();
		GameControl control = BaseGame.gamecontrol;
		control.elapsedTime = 10f;
		Lose();
		Assert.Equal(10f + DataManager.instance.Get_BallOutHp(), control.elapsedTime, 0.1f);
		Assert.Equal(GAME_STATE.GAME, BaseGame.game_state);
		Assert.True(Ball().Get_ActiveLink());

		Lose();
		Assert.Equal(GAME_STATE.GAMEEND, BaseGame.game_state);

		Scene.Reset();
		Scene.Round(4);
		BaseGame.gamecontrol.elapsedTime = 100f;
		Lose();
		Assert.Equal(GAME_STATE.GAME, BaseGame.game_state);
		float back = DataManager.instance.get_CatAddLife(SaveLoad.instance.chr_skill4_level[4]) + DataManager.instance.Get_RevivalCatHP(1);
		Assert.Equal(BaseGame.GetPlayTime() - back, BaseGame.gamecontrol.elapsedTime, 0.1f);
		Lose();
		Assert.Equal(GAME_STATE.GAMEEND, BaseGame.game_state);
		Assert.Empty(Scene.Exceptions());
	}

	// the pause button stops time; resume counts 3, 2, 1 and time goes on; the back key pauses too
	[Fact]
	public void Pause_stops_time_and_resume_goes_on_after_a_countdown()
	{
		Scene.Round();
		GameControl control = BaseGame.gamecontrol;
		GameObject panel = GameObject.FindGameObjectWithTag("GAME_PAUSE_PANEL");
		GameObject.Find("04_pause_button").GetComponent<tk2dButton>().OnClick();
		Assert.True(BaseGame.isPause);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, panel.transform.localPosition.x);
		float elapsed = control.elapsedTime;
		Engine.RunFrames(120);
		Assert.Equal(elapsed, control.elapsedTime);

		GameObject.Find("01_pause_resume").GetComponent<tk2dButton>().OnClick();
		Assert.False(BaseGame.isPause);
		Assert.Equal(5000f, panel.transform.localPosition.x);
		Engine.RunFrames(2);
		Assert.True(GameObject.Find("continueEff").GetComponent<tk2dSpriteAnimator>().IsPlaying("continue_3"));
		Engine.RunFrames(88);
		Assert.Equal(1f, Time.timeScale);
		Engine.RunSeconds(1);
		Assert.Equal(elapsed + 1.3f, control.elapsedTime, 0.1f);

		// the back key in play pauses too, and the revival popup, not in, takes no part
		Input.SetKeyUp(KeyCode.Escape);
		Engine.RunFrame();
		Assert.True(BaseGame.isPause);
		Assert.Equal(GAME_STATE.GAME, BaseGame.game_state);

		// the app suspended pauses, and goes on when it comes back (Unity passes true on suspend)
		GameObject.Find("01_pause_resume").GetComponent<tk2dButton>().OnClick();
		Engine.RunFrames(90);
		GameObject touch = GameObject.Find("BaseTouch");
		touch.SendMessage("OnApplicationPause", true);
		Assert.True(BaseGame.isPause);
		Assert.Equal(0f, panel.transform.localPosition.x);
		touch.SendMessage("OnApplicationPause", false);
		Assert.False(BaseGame.isPause);
		Assert.Equal(5000f, panel.transform.localPosition.x);
		Assert.Empty(Scene.Exceptions());
	}

	// retry in the pause panel starts a new round: wave 1, no score, a new board and ball
	[Fact]
	public void Retry_starts_a_new_round()
	{
		Scene.Round();
		foreach (PlayingTile tile in Tiles().Take(3)) Hit(tile);
		BaseGame.gamecontrol.elapsedTime = 50f;
		GameObject.Find("04_pause_button").GetComponent<tk2dButton>().OnClick();

		// no code gives the retry button its target: the test sends its message as the button would
		BaseGame.gamecontrol.SendMessage("ReTryGame");
		Assert.False(BaseGame.isPause);
		Assert.Equal(GAME_STATE.VIEW_STAGEINFO, BaseGame.game_state);
		Assert.Equal(0, BaseGame.GetPlayScore());
		Assert.Equal(0f, BaseGame.gamecontrol.elapsedTime, 0.05f);
		byte[] level = ((TextAsset)Resources.Load("game_data/level_1_" + BaseGame.GetLoadmaplevel())).bytes;
		Assert.Equal(level.Take(13 * 25).Count(b => b != 0), Tiles().Count);

		Scene.Until(() => BaseGame.game_state == GAME_STATE.GAME, 1200);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Ball().Get_ActiveLink());
		Assert.Empty(Scene.Exceptions());

		// hero 4's ready intro jumps along its path again in the retried round
		Scene.Reset();
		Scene.Round(4);
		GameObject.Find("04_pause_button").GetComponent<tk2dButton>().OnClick();
		BaseGame.gamecontrol.SendMessage("ReTryGame");
		Scene.Until(() => BaseGame.game_state == GAME_STATE.GAME, 1200);
		Assert.Empty(Scene.Exceptions());
	}

	// quit in the pause panel ends the round for its result, whose OK asks for the main menu
	[Fact]
	public void Quit_ends_the_round_and_asks_for_the_main_menu()
	{
		GameManager manager = Scene.Round();
		// the main menu's rank row has loaded the player's rank, which the result compares with
		UserRank.Instance.GetMyRank(rank => { });
		Engine.RunFrames(2);
		GameObject.Find("04_pause_button").GetComponent<tk2dButton>().OnClick();
		GameObject.Find("03_pause_exit").GetComponent<tk2dButton>().OnClick();

		Assert.False(BaseGame.isPause);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(5000f, GameObject.FindGameObjectWithTag("GAME_PAUSE_PANEL").transform.localPosition.x);
		Assert.Equal(GAME_STATE.GAMERESULT, BaseGame.game_state);
		Assert.Empty(BaseGame.boardcontrol.ballList);
		Assert.Equal(0f, GameObject.FindGameObjectWithTag("GAME_RESULT_PANEL").transform.localPosition.x);
		Assert.Empty(Scene.Exceptions());

		Engine.Log.Clear();
		GameObject.FindGameObjectWithTag("GAME_RESULT_PANEL").SendMessage("OKButtonClick");
		Engine.RunFrame();
		Assert.Equal(ChangeModeOption.MAIN_MODE.MODE_TITLE, manager.GetCurMainMode());
		Assert.Contains(Engine.Log, l => l.Contains("no asset at Prefabs/002_Main_Panel"));
	}

	// a block's item falls when it breaks, and the paddle that catches it takes its kind
	[Fact]
	public void A_broken_blocks_item_falls_to_the_paddle_that_catches_it()
	{
		Scene.Round();
		byte[] level = ((TextAsset)Resources.Load("game_data/level_1_" + BaseGame.GetLoadmaplevel())).bytes;
		int cell = Enumerable.Range(0, 13 * 25).First(c => level[c] != 0 && level[13 * 25 + c] != 0);
		ITEM_KIND kind = (ITEM_KIND)level[13 * 25 + cell];
		Vector3 at = GridPositions.GetVector(cell % 13, cell / 13);
		PlayingTile tile = Tiles().Single(t => t.Tile.transform.localPosition.x == at.x && t.Tile.transform.localPosition.y == at.y);
		Hit(tile);

		item_script item = Items().Single();
		float y = item.transform.position.y;
		Engine.RunSeconds(0.5f);
		Assert.True(item.transform.position.y < y);
		item.SendMessage("OnTriggerEnter", GameObject.Find("mover_bar").collider);
		Assert.Empty(Items());
		Assert.Equal(kind, BaseGame.boardcontrol.item_state);
		Assert.Empty(Scene.Exceptions());
	}

	// Set_GameItemState gives each kind its state
	[Fact]
	public void Each_item_kind_caught_changes_its_state()
	{
		Scene.Round();
		BoardControl board = BaseGame.boardcontrol;
		GameControl control = BaseGame.gamecontrol;
		tk2dSpriteAnimator head = GameObject.Find("mover_bar").GetComponent<tk2dSpriteAnimator>();

		Catch(ITEM_KIND.FIRE);
		Assert.Equal(BALL_STATE.FIRE, Ball().state);
		Assert.All(Tiles(), t => Assert.True(t.Tile.collider.isTrigger));
		// another lasting item puts the fire out
		Catch(ITEM_KIND.LARGE);
		Assert.Equal(BALL_STATE.NORMAL, Ball().state);
		Assert.All(Tiles(), t => Assert.False(t.Tile.collider.isTrigger));
		Assert.True(head.IsPlaying("chr1_head_large_0"));
		Catch(ITEM_KIND.SMALL);
		Assert.True(head.IsPlaying("chr1_head_small_0"));
		Catch(ITEM_KIND.MAGNETIC);
		Assert.True(BaseGame.barscript.Get_Magnetic());
		Assert.True(GameObject.Find("mover_magnetcollider").collider.enabled);
		Catch(ITEM_KIND.MULTY);
		Assert.Equal(3, board.ballList.Count);
		Catch(ITEM_KIND.HAMMER);
		Assert.Equal(1f, GameObject.Find("03_game_effect_glass").GetComponent<tk2dSprite>().color.a);
		Catch(ITEM_KIND.GUNE);
		Assert.True(GameObject.Find("0_mover_gune").GetComponent<tk2dSpriteAnimator>().IsPlaying("paddle_gune_shot_start"));
		Vector3 first = Tiles()[0].Tile.transform.position;
		Catch(ITEM_KIND.SPEED);
		Assert.Equal(first, Tiles()[0].Tile.transform.position);
		Catch(ITEM_KIND.SHILD);
		Assert.True(GameObject.Find("worm_ani").GetComponent<tk2dSpriteAnimator>().IsPlaying("worm_jump"));

		// coins, hearts and letters take effect once and leave the lasting state as it was
		Catch(ITEM_KIND.COIN);
		Catch(ITEM_KIND.COIN_DIA);
		Assert.Equal(DataManager.instance.get_Coin() + DataManager.instance.get_DiaCoin(0), BaseGame.GetPlayGold());
		Assert.Equal(BaseGame.GetPlayGold().ToString(), Scene.Text("01_gold_value"));
		control.elapsedTime = 50f;
		Catch(ITEM_KIND.HEART_SMALL);
		Catch(ITEM_KIND.HEART_BIG);
		Assert.Equal(50f - DataManager.instance.get_SmallHP() - DataManager.instance.get_LargeHP(), control.elapsedTime);
		int score = BaseGame.GetPlayScore();
		Catch(ITEM_KIND.BONUS_3);
		Assert.Equal(score + 40, BaseGame.GetPlayScore());
		Assert.Equal(1f, GameObject.Find("03_alphabet").GetComponent<tk2dSprite>().color.a);
		Assert.Equal(ITEM_KIND.SHILD, board.item_state);
		Assert.Empty(Scene.Exceptions());
	}

	// the paddle gun starts, shoots a bullet from each gun at each shot frame, and ends after its volleys
	[Fact]
	public void The_paddle_gun_shoots_its_volleys_and_ends()
	{
		Scene.Round();
		tk2dSpriteAnimator[] guns = { GameObject.Find("0_mover_gune").GetComponent<tk2dSpriteAnimator>(), GameObject.Find("1_mover_gune").GetComponent<tk2dSpriteAnimator>() };
		Catch(ITEM_KIND.GUNE);
		Engine.RunSeconds(0.6f);
		Assert.All(guns, g => Assert.True(g.IsPlaying("paddle_gune_shot_loop")));

		for (int volley = 0; volley < 8; volley++)
		{
			foreach (tk2dSpriteAnimator gun in guns) Event(gun, "gune_shot");
			Assert.Equal(2 * Mathf.Min(volley + 1, 5), Object.FindObjectsOfType(typeof(bullet_script)).Count(b => ((bullet_script)b).Get_Active()));
			Engine.RunSeconds(0.5f);
		}
		Assert.All(guns, g => Assert.True(g.IsPlaying("paddle_gune_shot_end")));
		Engine.RunSeconds(0.5f);
		Assert.All(guns, g => Assert.False(g.renderer.enabled));

		// a board that starts to move (a new wave) sends the guns away
		Catch(ITEM_KIND.GUNE);
		Engine.RunFrame();
		Assert.All(guns, g => Assert.True(g.IsPlaying("paddle_gune_shot_start")));
		BaseGame.boardcontrol.Set_TileMoveState(TILE_SPEED_STATE.FAST);
		Engine.RunFrame();
		Assert.All(guns, g => Assert.True(g.IsPlaying("paddle_gune_shot_end")));
		Assert.Empty(Scene.Exceptions());

		// in the angry hunter's bonus stage the guns shoot at once, and a gun caught again there
		// gives its full volleys again
		Scene.Reset();
		Scene.Round(0, () => SaveLoad.instance.shopitem_buy[7] = 1);
		guns = new[] { GameObject.Find("0_mover_gune").GetComponent<tk2dSpriteAnimator>(), GameObject.Find("1_mover_gune").GetComponent<tk2dSpriteAnimator>() };
		Catch(ITEM_KIND.GUNE);
		Assert.All(guns, g => Assert.True(g.IsPlaying("paddle_gune_shot_loop")));
		for (int volley = 0; volley < 3; volley++)
		{
			foreach (tk2dSpriteAnimator gun in guns) Event(gun, "gune_shot");
			Engine.RunSeconds(0.5f);
		}
		Catch(ITEM_KIND.GUNE);
		for (int volley = 0; volley < 7; volley++)
		{
			foreach (tk2dSpriteAnimator gun in guns) Event(gun, "gune_shot");
			Engine.RunSeconds(0.5f);
			Assert.All(guns, g => Assert.True(g.IsPlaying("paddle_gune_shot_loop")));
		}
		Assert.Empty(Scene.Exceptions());
	}

	// the pet helper chosen before the round comes in, attacks at its time, and goes back to idling
	[Fact]
	public void The_pet_helper_comes_in_attacks_and_goes_back_to_idling()
	{
		// helper 1 is the chick; its sprite collection is art, which the test builds as the scene's prefab
		Scene.Prefab("pet_resources/pet_3_sprite Data/pet_3_sprite", root => root.AddComponent<tk2dSpriteCollectionData>());
		Scene.Round(0, () => BaseGame.helper_number = 1);
		pet_script pet = BaseGame.petscript;
		tk2dSpriteAnimator clip = pet.GetComponent<tk2dSpriteAnimator>();
		Assert.True(pet.Get_Active());
		Assert.Equal(0, BaseGame.helper_number);

		Scene.Until(() => clip.IsPlaying("pet_3_action1"), 60 * 6);
		// its throw frame sends the bomb to the lowest block, where the bomb's collider breaks it
		Event(clip, "fire");
		SphereCollider bomb = GameObject.Find("pet_bombcollider").GetComponent<SphereCollider>();
		Scene.Until(() => bomb.enabled, 60);
		PlayingTile lowest = Tiles().Single(t => t.Tile.transform.position == bomb.transform.position);
		lowest.Tile.SendMessage("OnTriggerEnter", bomb);
		Assert.False(lowest.blockScript.Get_Active());
		// two frames after the landing the bomb's collider is off again
		Engine.RunFrames(2);
		Assert.False(bomb.enabled);

		Scene.Until(() => clip.IsPlaying("pet_3_idle") || clip.IsPlaying("pet_3_move"), 120);
		// from idling, a move to a spot where the pet already stands is no move: it idles on and
		// leaves no tween to fight its next move
		Scene.Until(() => clip.IsPlaying("pet_3_idle") && pet.gameObject.GetComponent<TweenPosition>() == null, 60 * 30);
		UnityEngine.Random.seed = 7;
		float x = UnityEngine.Random.Range(-200f, 200f);
		UnityEngine.Random.seed = 7;
		pet.transform.position = new Vector3(x, bar_script.obj_player.position.y - 150f, bar_script.obj_player.position.z - 2f);
		pet.Set_StateAction(PET_STATE.MOVE);
		Assert.True(clip.IsPlaying("pet_3_idle"));
		Assert.Null(pet.gameObject.GetComponent<TweenPosition>());
		Assert.Empty(Scene.Exceptions());
	}

	// with one block left the hunter's bear gun comes in, its shot frame takes the block, and it goes
	[Fact]
	public void The_bear_gun_takes_the_last_block_and_goes()
	{
		Scene.Round();
		List<PlayingTile> wave = Tiles();
		foreach (PlayingTile tile in wave.Take(wave.Count - 1)) Hit(tile);
		gune_script gun = Gun();
		Assert.Equal(GUNE_STATE.START1, gun.Get_State());

		Scene.Until(() => gun.Get_State() == GUNE_STATE.GUNE);
		Event(gun.GetComponent<tk2dSpriteAnimator>(), "shot");
		GameObject shot = GameObject.Find("02_gune_collider");
		Assert.Equal(wave.Last().Tile.transform.position, shot.transform.position);
		wave.Last().Tile.SendMessage("OnTriggerEnter", shot.collider);
		Assert.Equal(2, BaseGame.GetPlaywavelevel());
		// the next wave slides in, which sends the gun away
		Engine.RunFrame();
		Assert.Equal(GUNE_STATE.NULL, gun.Get_State());
		Assert.Empty(Scene.Exceptions());
	}

	// the bear gun's zigzag aim takes the lowest row from one end and the row above from the other
	[Fact]
	public void The_bear_guns_zigzag_aim_turns_at_each_row()
	{
		Scene.Round();
		Util_Game.InitZigZagPos();
		Vector3 first = Util_Game.Check_ZigZagPos_TilePos();
		List<PlayingTile> lowest = Tiles().Where(t => t.Tile.transform.position.y == first.y).ToList();
		Assert.Equal(lowest.Min(t => t.Tile.transform.position.x), first.x);
		foreach (PlayingTile tile in lowest) Hit(tile);
		Vector3 second = Util_Game.Check_ZigZagPos_TilePos();
		Assert.True(second.y > first.y);
		Assert.Equal(Tiles().Where(t => t.Tile.transform.position.y == second.y).Max(t => t.Tile.transform.position.x), second.x);
		Assert.Empty(Scene.Exceptions());
	}

	// the shield of a player up to level 5 comes up with the round, guards 30 seconds and goes
	[Fact]
	public void The_shield_guards_for_its_time_and_goes()
	{
		Scene.Round();
		GameObject shield = GameObject.Find("wall_shild");
		Assert.True(BaseGame.inShildTime);
		Assert.True(shield.collider.enabled);
		Engine.RunSeconds(29.5f);
		Assert.True(BaseGame.inShildTime);
		Assert.Equal("1", Scene.Text("shieldRemainTime"));
		Engine.RunSeconds(1f);
		Assert.False(BaseGame.inShildTime);
		Assert.False(shield.collider.enabled);
		Assert.Null(GameObject.Find("worm_ani"));
		Assert.Empty(Scene.Exceptions());
	}

	// hero 6's laser shoots at its time and breaks what its bolt hits; hero 7's alchemy comes and goes
	[Fact]
	public void The_hero_skills_laser_and_alchemy_come_at_their_time()
	{
		Scene.Round(6);
		tk2dSpriteAnimator head = GameObject.Find("mover_bar").GetComponent<tk2dSpriteAnimator>();
		tk2dSpriteAnimator lazer = GameObject.Find("mover_lazer").GetComponent<tk2dSpriteAnimator>();
		Scene.Until(() => head.IsPlaying("chr7_head_normal_lazer"), 60 * 6);
		Event(head, "shot");
		Assert.True(lazer.IsPlaying("chr7_head_fire"));
		Event(lazer, "lazer_shot");
		GameObject bolt = GameObject.FindGameObjectWithTag("lazer_obj");
		PlayingTile tile = Tiles()[0];
		tile.Tile.SendMessage("OnTriggerEnter", bolt.collider);
		Assert.False(tile.blockScript.Get_Active());
		Engine.RunSeconds(0.5f);
		Assert.False(lazer.renderer.enabled);
		Assert.True(head.IsPlaying("chr7_head_normal_0"));
		Assert.Empty(Scene.Exceptions());

		Scene.Reset();
		Scene.Round(7);
		Scene.Until(() => BaseGame.boardcontrol.bisAlchemy, 60 * 6);
		Engine.RunSeconds(5.5f);
		Assert.False(BaseGame.boardcontrol.bisAlchemy);
		Assert.Empty(Scene.Exceptions());
	}

	// the eighth letter starts show time: the bombs clear the board for a bonus stage that the bear gun
	// shoots empty, and the round goes on with its balls and time back
	[Fact]
	public void Eight_letters_run_show_time_through_its_bonus_stage()
	{
		Scene.Round();
		BoardControl board = BaseGame.boardcontrol;
		GameControl control = BaseGame.gamecontrol;
		foreach (ITEM_KIND letter in new[] { ITEM_KIND.BONUS_1, ITEM_KIND.BONUS_2, ITEM_KIND.BONUS_3, ITEM_KIND.BONUS_4, ITEM_KIND.BONUS_6, ITEM_KIND.BONUS_7, ITEM_KIND.BONUS_8 })
			Catch(letter);
		Assert.False(board.bisBonusEvent);
		// the letter caught takes the same letter still falling with it, and nothing else
		board.Create_GameItem(ITEM_KIND.SPEED, Vector3.zero);
		board.Create_GameItem(ITEM_KIND.BONUS_5, Vector3.zero);
		control.elapsedTime = 50f;
		Catch(ITEM_KIND.BONUS_5);
		Assert.Equal(ITEM_KIND.SPEED, Items().Single().itemtype);

		Assert.True(board.bisBonusEvent);
		Assert.Empty(board.ballList);
		Scene.Until(() => board.Get_State() == BONUS_EFFECT.BOMB, 60 * 4);
		Scene.Until(() => board.bisBonusStage, 60 * 2);
		byte[] level = ((TextAsset)Resources.Load("game_data/level_bonus_" + BaseGame.GetLoadmaplevel())).bytes;
		Assert.Equal(level.Take(13 * 25).Count(b => b != 0), Tiles().Count);
		Assert.Equal(2, BaseGame.GetPlaywavelevel());

		StopBoard();
		Event(GameObject.Find("00_wave_panel").GetComponent<tk2dSpriteAnimator>(), "wave_end");
		Scene.Until(() => Gun().Get_State() == GUNE_STATE.GUNE_FEVER, 60 * 2);
		// the bonus stage's last block brings the next wave, which sends the gun away
		Fever(() => Gun().Get_State() == GUNE_STATE.NULL);
		Assert.True(board.bisBonusStage);
		// the bonus stage doesn't count as a wave
		Assert.Equal(2, BaseGame.GetPlaywavelevel());

		StopBoard();
		Event(GameObject.Find("00_wave_panel").GetComponent<tk2dSpriteAnimator>(), "wave_end");
		Assert.False(board.bisBonusEvent);
		Scene.Until(() => board.ballList.Count == 1, 60);
		Assert.Equal(BONUS_EFFECT.NULL, board.Get_State());
		Assert.All(board.obj_bonusitem, letter => Assert.Equal(0f, letter.color.a));
		// the time stood still through the show and its bonus stage, less the show's time bonus
		Assert.Equal(50f - DataManager.instance.get_AddShowTimeClearHp(), control.elapsedTime, 1f);
		Assert.Empty(Scene.Exceptions());
	}

	// the show-time button starts the same show from the stock bought before the round
	[Fact]
	public void The_show_time_button_starts_show_time_from_its_stock()
	{
		Scene.Round(0, () =>
		{
			SaveLoad.instance.shopitem_buy[5] = 1;
			RalrevikServer.Get_Account("tester@mail.example").m_Items[(2, 10)] = 1;
		});
		GameObject button = GameObject.Find("17_BtnShowTime");
		Assert.True(button.renderer.enabled);
		Assert.Equal("1", Scene.Text("ShowTimeNum"));

		button.GetComponent<tk2dButton>().OnClick();
		Assert.True(BaseGame.boardcontrol.bisBonusEvent);
		Assert.Equal(BONUS_EFFECT.START, BaseGame.boardcontrol.Get_State());
		Assert.Equal(0, SaveLoad.instance.shopitem_buy[5]);
		Assert.False(button.renderer.enabled);
		Engine.RunFrames(2);
		Assert.Equal(0, RalrevikServer.Get_Account("tester@mail.example").Get_Item(2, 10));
		Assert.Empty(Scene.Exceptions());
	}

	// with pet 17 the show-time button's wait after each show is 50 seconds less the pet's stat,
	// the second time as the first
	[Fact]
	public void Pet_17_shortens_the_show_time_wait_the_same_each_time()
	{
		Scene.Round(0, () =>
		{
			SaveLoad.instance.selectpet = 17;
			SaveLoad.instance.pet_level[17] = 10;
			SaveLoad.instance.shopitem_buy[5] = 3;
		});
		GameObject button = GameObject.Find("17_BtnShowTime");
		UISprite gauge = button.GetComponent<UISprite>();
		float wait = 50f - DataManager.instance.Get_PetStat(17, 10);
		for (int show = 0; show < 2; show++)
		{
			button.GetComponent<tk2dButton>().OnClick();
			Assert.True(BaseGame.boardcontrol.bisBonusEvent);
			ShowTime();
			Engine.RunSeconds(10);
			Assert.Equal(1f - 10f / wait, gauge.fillAmount, 0.01f);
			Scene.Until(() => gauge.fillAmount == 0, 60 * 60);
		}
		Assert.Empty(Scene.Exceptions());
	}

	// the angry hunter bought before the round takes the first ball's place: its bear gun shoots five
	// waves empty, then the balls come
	[Fact]
	public void The_angry_hunter_shoots_five_waves_then_gives_the_balls()
	{
		Scene.Round(0, () => SaveLoad.instance.shopitem_buy[7] = 1);
		BoardControl board = BaseGame.boardcontrol;
		Assert.True(BaseGame.useAngryHunter);
		Assert.Empty(board.ballList);
		Assert.Equal(0, SaveLoad.instance.shopitem_buy[7]);

		Scene.Until(() => Gun().Get_State() == GUNE_STATE.GUNE_FEVER, 60 * 2);
		Fever(() => BaseGame.useAngryHunter_time == 0 && Gun().Get_State() == GUNE_STATE.NULL);
		Assert.Equal(6, BaseGame.GetPlaywavelevel());
		StopBoard();
		Scene.Until(() => !BaseGame.useAngryHunter, 60);
		Assert.Equal(5, board.ballList.Count);
		Assert.False(board.bisBonusStage);
		Assert.Empty(Scene.Exceptions());
	}

	static List<PlayingTile> Tiles() { return BoardControl.PlayingTiles.Where(t => t.blockScript.Get_Active()).ToList(); }

	static ball_script Ball() { return BaseGame.boardcontrol.ballList[0].GetComponent<ball_script>(); }

	static item_script[] Items() { return Object.FindObjectsOfType(typeof(item_script)).Cast<item_script>().Where(i => i.Get_Active()).ToArray(); }

	// an item of the kind falls and the paddle catches it
	static void Catch(ITEM_KIND kind)
	{
		BaseGame.boardcontrol.Create_GameItem(kind, bar_script.obj_player.position);
		Items().Last().SendMessage("OnTriggerEnter", GameObject.Find("mover_bar").collider);
	}

	// the animator reaches a frame whose event is the given one
	static void Event(tk2dSpriteAnimator animator, string eventInfo)
	{
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { frames = new[] { new tk2dSpriteAnimationFrame { eventInfo = eventInfo } } };
		animator.AnimationEventTriggered(animator, clip, 0);
	}

	// the board slides in until its wave's highest block leaves the speed line, which stops it
	static void StopBoard()
	{
		GameObject line = GameObject.Find("line_speedstop");
		Scene.Until(() => Util_Game.Check_HighPos_TilePos().y < line.transform.position.y, 60 * 10);
		line.SendMessage("OnTriggerExit", Tiles()[0].Tile.collider);
		Assert.Equal(TILE_SPEED_STATE.STOP, BaseGame.boardcontrol.tile_movestate);
	}

	// the bear gun's fever shoots the block it aims at on each shot frame, until done
	static void Fever(System.Func<bool> done)
	{
		GameObject shot = GameObject.Find("02_gune_collider");
		tk2dSpriteAnimator gun = Gun().GetComponent<tk2dSpriteAnimator>();
		for (int i = 0; i < 60 * 300 && !done(); i++)
		{
			if (Gun().Get_State() == GUNE_STATE.GUNE_FEVER && gun.IsPlaying("gune_effect_3_1") && Tiles().Count > 0)
			{
				Event(gun, "shot");
				Tiles().First(t => t.Tile.transform.position == shot.transform.position).Tile.SendMessage("OnTriggerEnter", shot.collider);
				Engine.RunSeconds(0.5f);
			}
			else if (BaseGame.boardcontrol.tile_movestate != TILE_SPEED_STATE.STOP) StopBoard();
			else Engine.RunFrame();
		}
		Assert.True(done());
	}

	// a show time started runs through its bomb and bonus stage back to play
	static void ShowTime()
	{
		BoardControl board = BaseGame.boardcontrol;
		Scene.Until(() => board.bisBonusStage, 60 * 6);
		StopBoard();
		Event(GameObject.Find("00_wave_panel").GetComponent<tk2dSpriteAnimator>(), "wave_end");
		Scene.Until(() => Gun().Get_State() == GUNE_STATE.GUNE_FEVER, 60 * 2);
		Fever(() => Gun().Get_State() == GUNE_STATE.NULL);
		StopBoard();
		Event(GameObject.Find("00_wave_panel").GetComponent<tk2dSpriteAnimator>(), "wave_end");
		Assert.False(board.bisBonusEvent);
	}

	// the ball falls on the bottom wall
	static void Lose()
	{
		BaseGame.boardcontrol.ballList[0].SendMessage("OnCollisionEnter", new Collision(GameObject.Find("wall_bottom")));
		Engine.RunFrame();
	}

	static gune_script Gun() { return GameObject.Find("01_gune_animation").GetComponent<gune_script>(); }

	// the ball's hit on the block, as physics would report it
	static void Hit(PlayingTile tile)
	{
		GameObject ball = BaseGame.boardcontrol.ballList[0];
		tile.Tile.SendMessage("OnCollisionEnter", new Collision(ball, new ContactPoint(tile.Tile.transform.position, ball.collider)));
	}
}
