/*
 * Loads audio clips on demand from Resources paths indexed by CM_SOUND, keeping each loaded clip
 * cached in an array of the same size. Sound effects play on a pool of AudioSources, either on a
 * chosen slot or round-robin. Background music uses two sources that trade the main role: FadeBgm
 * starts the next track on the idle one, and Update crossfades the two and then swaps them. One
 * looping source has its own fade in and out, also advanced each frame in Update. Every play call
 * checks SaveLoad.instance options first, and Awake registers the first instance as
 * BaseGame.sound.
 */
using UnityEngine;

// ������ ��ȣ
public enum CM_SOUND
{
	/// <summary>
	/// Each value indexes both audio_clips and _audioClipNames, so this order must match the path
	/// list; for example, SFX_BALLPAD is 4 and loads the fifth path, "sound/sfx_ballpad".
	/// </summary>
	MUSIC_GAME = 0,
	MUSIC_GAMEOVER,
	MUSIC_TITLE,
	MUSIC_TITLE_START,
	SFX_BALLPAD,
	SFX_BEAR,
	SFX_BEAR2,
	SFX_BEARGUNE,
	SFX_BEARGUNE2,
	SFX_FAILSCREAM,
	SFX_INCHWORM,
	SFX_ITEM_FIRE,
	SFX_ITEM_GUNE,
	SFX_ITEM_HAMMER,
	SFX_ITEM_LONGPAD,
	SFX_ITEM_SHORTPAD,
	SFX_PET1_SOUND,
	SFX_PET1_EFFECT,
	sfx_pet3,
	sfx_pet4,
	SFX_PET4_EFFECT,
	SFX_CHR7_LAZER,
	SFX_STARTBUTTON,
	sound_baobab_get,
	sound_baobab_growup,
	SOUND_EGGCRACK,
	sound_box_drop,
	SOUND_TREASUREBOX,
	SOUND_COIN,
	CM_COMBO01,
	sound_combosuper,
	sound_comboultra,
	SOUND_SHOWTIME,
	SOUDN_DIE,
	SOUND_ITEMBUY,
	SOUND_ITEMSELECT,
	SOUND_LEVELUP,
	SOUND_READY,
	SOUND_RESULT,
	sound_result_best,
	sound_s1,
	sound_s2,
	sound_s3,
	sound_s4,
	sound_s5,
	sound_s6,
	sound_s7,
	sound_s8,
	sound_s9,
	sound_s10,
	sound_s11,
	SOUND_SELECT,
	SOUND_START,
	SOUND_WAVECLEAR1,
	sound_waveclear2,
	SOUND_WARNING,
	MAX,

	// the same values under the names that cm_sound and block_script use
	game = MUSIC_GAME,
	CM_BLOCK_BREAK_COLOR01 = sound_s1
}

public class cm_sound : MonoBehaviour
{
	// effect 목록
	public AudioSource[] audio_effect;
	public AudioSource	audio_music;
	public AudioSource audio_music2;
	public AudioSource audio_loop;
	public AudioSource audio_oneshot;

	/// <summary>
	/// Whichever of audio_music and audio_music2 now carries the current track; each finished
	/// crossfade swaps it.
	/// </summary>
	private AudioSource audio_music_main;	//�������BaseGameAudioSoundSource

	/// <summary>
	/// Next slot for Play_MultySound, wrapping at audio_Maxindex, the pool size taken once in
	/// Awake.
	/// </summary>
	private int audio_index;
	private int audio_Maxindex;
	/// <summary>
	/// Volume captured when a loop fade starts; the fade lerps from it.
	/// </summary>
	private float audio_loop_volume = 0.5f;
	private float audio_loop_volume_fade_time;
	private bool _fadeInLoop;
	private bool _fadeOutLoop;

	// ���ҽ�������
	private AudioClip[] audio_clips;
	/// <summary>
	/// Paths in CM_SOUND order; Awake logs an error if the count differs from MAX.
	/// </summary>
	private string[] _audioClipNames = new string[]{
		"sound/music_game",
		"sound/music_gameover",
		"sound/music_title",
		"sound/music_title_start",
		"sound/sfx_ballpad",
		"sound/sfx_bear",
		"sound/sfx_bear2",
		"sound/sfx_beargune",
		"sound/sfx_beargune2",
		"sound/sfx_failscream",
		"sound/inchworm_1",
		"sound/sfx_item_fire",
		"sound/sfx_item_gune",
		"sound/sfx_item_hammer",
		"sound/sfx_item_longpad",
		"sound/sfx_item_shortpad",
		"sound/sfx_pet1",
		"sound/sfx_pet1_effect",
		"sound/sfx_pet3",
		"sound/sfx_pet4",
		"sound/sfx_pet4_effect",
		"sound/sfx_chr7_lazer",
		"sound/sfx_startbutton",
		"sound/sound_baobab_get",
		"sound/sound_baobab_growup",
		"sound/egg_breaking",
		"sound/sound_baobab_growup",
		"sound/treasure_box",
		"sound/sound_coin",
		"sound/sound_combo",
		"sound/sound_combosuper",
		"sound/sound_comboultra",
		"sound/sound_showtime",
		"sound/soudn_die",
		"sound/sound_itembuy",
		"sound/sound_itemselect",
		"sound/sound_levelup",
		"sound/sound_ready",
		"sound/sound_result",
		"sound/sound_result_best",
		"sound/sound_s1",
		"sound/sound_s2",
		"sound/sound_s3",
		"sound/sound_s4",
		"sound/sound_s5",
		"sound/sound_s6",
		"sound/sound_s7",
		"sound/sound_s8",
		"sound/sound_s9",
		"sound/sound_s10",
		"sound/sound_s11",
		"sound/sound_select",
		"sound/sound_start",
		"sound/sound_waveclear1",
		"sound/sound_waveclear2",
		"sound/sound_warning",
	};

	// Fade������Ʈ
	private float _fadeTime;
	/// <summary>
	/// Seconds elapsed in the current music crossfade, compared against _fadeTime.
	/// </summary>
	private float _fadeDeltaTime;
	private bool _fadeBgm;

	// ����� �Ѵܰ���
	public bool _testSoundList = false;

	/// <summary>
	/// Drops every cached clip so the next GetAudioClip call loads it again; the array is allocated
	/// in Awake, so this works only after Awake has run.
	/// </summary>
	public void Clear()
	{
		for (int i = (int)CM_SOUND.game; i < (int)CM_SOUND.MAX; i++)
		{
			audio_clips [i] = null;
		}
	}
	
	
	~cm_sound()
	{}
	
	void Awake()
	{
		audio_index = 0;
		// Later changes to the size of audio_effect don't change where Play_MultySound wraps.
		audio_Maxindex = audio_effect.Length;

		// static�����ϱ�
		if (BaseGame.sound == null)
		{
			// Only the first instance to wake is registered; later ones leave BaseGame.sound as it
			// is.
			BaseGame.sound = GetComponent<cm_sound>();
		}

		// ����Ʈ �� ���� ����.
		for (int i = 0; i < audio_effect.Length; i++)
		{	
			// Empty effect slots and missing music sources fall back to this object's own
			// AudioSource, so several roles can share one source.
			if ((!audio_effect[i])&&(audio)) audio_effect[i] = audio;
		}
		if (!audio_music)
		{
			if (audio) audio_music = audio;
		}
		if (!audio_music2)
		{
			if (audio) audio_music2 = audio;
		}

		// The crossfade starts with audio_music as the main track.
		audio_music_main = audio_music;

		// ���ҽ�������
		audio_clips = new AudioClip[(int)CM_SOUND.MAX];
		for (int i = (int)CM_SOUND.game; i < (int)CM_SOUND.MAX; i++)
		{
			audio_clips [i] = null;
		}

		if (_audioClipNames.Length != (int)CM_SOUND.MAX)
		{
			Debug.LogError ("_audioClipNames�� ������ ���� ���θ� �߰��� ������ �ּ���.");
		}

		// Optional check that loads every path and stops at the first one missing.
		if (_testSoundList == true)
		{
			for (int i = (int)CM_SOUND.game; i < (int)CM_SOUND.MAX; i++)
			{
				if (Resources.Load (_audioClipNames [i]) == null)
				{
					Debug.LogError (_audioClipNames [i] + " ������ ������ �����ϴ�.");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Preloads sound_s1 through sound_s11, so their first play does not wait on Resources.Load.
	/// </summary>
	public void Awkeup_Load()
	{
		// ȿ����
		for (int i = (int)CM_SOUND.sound_s1; i <= (int)CM_SOUND.sound_s11; i++)
			GetAudioClip (i);
	}

	void Update()
	{
		_FadeIn_Loop ();
		_FadeOut_Loop ();

		if (_fadeBgm == true)
		{
			_fadeDeltaTime += Time.deltaTime;
			// For example, with fadeTime 2, after 0.5 s blend is 0.25: the outgoing source is at
			// 0.75 and the incoming one at 0.25. A fadeTime of zero ends on the first frame,
			// because a positive value divided by zero is infinity.
			float blend = _fadeDeltaTime / _fadeTime;
			if (blend >= 1.0f)
			{
				// ����
				blend = 1.0f;
				_fadeBgm = false;
			}

			// With music off, volumes are left as Play_Music set them, at zero.
			if (SaveLoad.instance.option_sound == 1)
			{
				// ����
				if (audio_music_main == audio_music)
				{
					audio_music.volume = 1.0f - blend;
					audio_music2.volume = blend;
				}
				else
				{
					audio_music2.volume = 1.0f - blend;
					audio_music.volume = blend;
				}
			}

			// When the fade ends, the incoming source becomes main and the outgoing one is
			// stopped.
			if (_fadeBgm == false)
			{
				if (audio_music_main == audio_music)
				{
					audio_music_main = audio_music2;
					audio_music.Stop();
				}
				else
				{
					audio_music_main = audio_music;
					audio_music2.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Caches on first use; a path that fails to load leaves the slot null, so it is tried again on
	/// every call.
	/// </summary>
	public AudioClip GetAudioClip(int index)
	{
		AudioClip audioClip = audio_clips[index];
		if (audioClip == null)
		{
			audioClip = (AudioClip)Resources.Load(_audioClipNames[index]);
			audio_clips[index] = audioClip;
		}

		return audioClip;
	}

	/// <summary>
	/// Starts the next track on the idle source at volume 0, and Update ramps it up. Calling again
	/// mid-fade restarts the timer and replaces the clip on that same idle source.
	/// </summary>
	public void FadeBgm(float fadeTime, CM_SOUND nextBgm)
	{
		_fadeTime = fadeTime;
		_fadeDeltaTime = 0.0f;
		_fadeBgm = true;

		if (audio_music_main == audio_music)
		{
			audio_music2.volume = 0.0f;
			Play_Music (nextBgm, true, audio_music2);
		}
		else
		{
			audio_music.volume = 0.0f;
			Play_Music (nextBgm, true, audio_music);
		}
	} 

	// 효과음 플레이
	public void Play_Sound(CM_SOUND _index, int _audioindex, bool _isloop)
	{
		// The clip is loaded and cached even when effects are off.
		AudioClip audioClip = GetAudioClip ((int)_index);

		if (SaveLoad.instance.option_effect == 1)
		{
			audio_effect [_audioindex].loop = _isloop;
			audio_effect [_audioindex].clip = audioClip;
			audio_effect [_audioindex].Play ();
		}
	}

	// 한번 만 플레이
	public void Play_OneShot(CM_SOUND _index)
	{
		AudioClip audioClip = GetAudioClip ((int)_index);
		
		if (SaveLoad.instance.option_effect == 1)
		{
			// PlayOneShot layers the clip on top of whatever the source is playing and does not
			// change its clip.
			audio_oneshot.PlayOneShot(audioClip);
		}
	}
	
	// ������ ��������
	public void Play_MultySound(CM_SOUND _index)
	{
		// With three effect sources, successive calls use slots 0, 1, 2, 0.
		Play_Sound(_index, audio_index, false);
		audio_index++;
		if (audio_index > audio_Maxindex - 1)
		{
			audio_index = 0;
		}
	}
	
	// �������
	private void Play_Music(CM_SOUND _index, bool _isloop, AudioSource source)
	{
		AudioClip audioClip = GetAudioClip ((int)_index);
		// With music off, the source still plays at volume zero, so Play_SoundOn can make it heard
		// without restarting it.
		if (SaveLoad.instance.option_sound == 0)
		{
			source.volume = 0.0f;
		}

		source.loop = _isloop;
		source.clip = audioClip;
		source.Play();
	}
	
	// ������������
	public void Play_Music(CM_SOUND _index, bool _isloop)
	{
		// Plays straight on the main source, with no crossfade.
		Play_Music (_index, _isloop, audio_music_main);
	}
	
	//현재 Bgm이 재생중인 음악이냐?
	public bool Play_MusicIsPlaying(CM_SOUND _index)
	{
		// During a crossfade the incoming track is on the other source, so this stays false until
		// the swap.
		AudioClip audioClip = GetAudioClip ((int)_index);

		if (audio_music_main.isPlaying == true && audio_music_main.clip == audioClip)
		{
			return true;
		}
		return false;
	}
	
	// ������
	public void Play_Loop(CM_SOUND _index)
	{
		// Resets volume and cancels any fade even when effects are off and nothing starts.
		audio_loop.volume = 1;
		_fadeInLoop = false;
		_fadeOutLoop = false;
		if (SaveLoad.instance.option_effect == 1)
		{
			audio_loop.loop = true;
			audio_loop.clip = GetAudioClip ((int)_index);
			audio_loop.Play ();
		}
	}

	// ��������
	public void Stop_Loop()
	{
		_fadeInLoop = false;
		_fadeOutLoop = false;
		audio_loop.Stop ();
	}

	// 루프 사운드 페이드인셋팅
	public void FadeIn_Loop()
	{
		// The fade is armed only if the loop is already playing, but the start volume and timer
		// reset either way.
		audio_loop_volume = audio_loop.volume;
		audio_loop_volume_fade_time = 0.0f;
		if (audio_loop.isPlaying == true) {
			_fadeOutLoop = false;
			_fadeInLoop = true;
		}
	}


	// 루프 사운드 페이드아웃셋팅
	public void FadeOut_Loop()
	{
		audio_loop_volume = audio_loop.volume;
		audio_loop_volume_fade_time = 0.0f;
		if(audio_loop.isPlaying == true) {
			_fadeOutLoop = true;
			_fadeInLoop = false;
		}
	}
	
	private void _FadeOut_Loop()
	{
		if(_fadeOutLoop == false) return;
		
		audio_loop_volume_fade_time += Time.deltaTime;
		// The lerp parameter is elapsed seconds, so the fade takes about one second whatever the
		// start volume; from 0.8, after 0.5 s it is at 0.4.
		audio_loop.volume = Mathf.Lerp (audio_loop_volume, 0.0f, audio_loop_volume_fade_time);
		
		if (audio_loop.volume <= 0.0f) {
			_fadeOutLoop = false;
		}
	}
	
	private void _FadeIn_Loop()
	{
		if(_fadeInLoop == false) return;

		audio_loop_volume_fade_time += Time.deltaTime;
		// Same timing as the fade-out, but rising toward full volume.
		audio_loop.volume = Mathf.Lerp (audio_loop_volume, 1, audio_loop_volume_fade_time);
		
		if (audio_loop.volume >= 1.0f) {
			_fadeInLoop = false;
		}
	}

	// 사운드 모두 재생하기
	public void Play_SoundOn()
	{
		// Effect sources are not touched here, because the effect option is checked at play time.
		audio_music_main.volume = 1.0f;
		audio_loop.volume = 1.0f;
	}
	
	// 사운드 모두 정지하기
	public void Play_SoundOff()
	{
		// Music and loop keep playing, only muted.
		Stop_Sound ();
		audio_music_main.volume = 0.0f;
		audio_loop.volume = 0.0f;
	}

	// 사운드 정지하기
	public void Stop_Sound()
	{
		for (int i = 0; i < audio_effect.Length; i++)
		{
			audio_effect[i].Stop();
		}
	}
	
	// ������������
	public void Stop_Sound(int _index)
	{
		audio_effect[_index].Stop();
	}
	
	// ������������
	public void Stop_Music()
	{
		audio_music_main.Stop();
	}
	
	// �����Ͻ���
	public void Pause_Play()
	{
		// Pauses the effect sources and the main music; the loop source and the idle music source
		// keep going.
		for (int i = 0; i < audio_effect.Length; i++)
		{
			audio_effect[i].Pause();
		}
		audio_music_main.Pause();
	}
	
	// ��������� ������
	public void Pause_MainPlay()
	{
		// Mutes by volume only, so the track keeps its position; Reaume_MainPlay sets it back to
		// 1.
		audio_music_main.volume = 0.0f;
	}
	
	public void Reaume_MainPlay()
	{
		audio_music_main.volume = 1f;
	}
	
	// ���弼�� �߿��߿���������-������
	public void Stop_ALLPlay()
	{
		// Stops effects and main music; the loop source is left playing.
		for (int i = 0; i < audio_effect.Length; i++)
		{
			audio_effect[i].Stop();
		}
		audio_music_main.Stop();
	}
}
