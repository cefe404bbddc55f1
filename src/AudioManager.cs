/*
 * Loads Unity AudioClips from Resources folders and plays them through five AudioSource components
 * that Initialize adds to this singleton's GameObject: one for general clips, three for the
 * current screen's effects and one for background music. Clips are cached in three arrays: general
 * clips loaded once, pipe clips loaded and released on request, and the current screen's clips,
 * which PrepareAudioForScreen swaps on every screen change. Every Play method turns a string
 * constant into a clip by exact name through GetSound and stays silent when no loaded clip
 * matches. Initialize must run before any other call, because the sources are null until then.
 * Player settings read through GameManager decide whether anything plays and scale every volume,
 * and per-source flags let each Continue method resume only what the matching Pause method paused.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Because it calls gameObject, AddComponent and StartCoroutine, this is a Unity component reached
/// through Singleton&lt;AudioManager&gt;. All its state (sources, loaded clip arrays, pause flags)
/// belongs to the one instance, so every screen shares the same five sources and whatever clips are
/// currently loaded.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	#region sound paths
	/// <summary>
	/// Each value is compared by GetSound with AudioClip.name in the array that a Play method
	/// searches. A constant makes sound only if a clip with exactly that name has been loaded, from
	/// the General folder for PlayGeneralSound, or from the current screen folder or the pipes
	/// folder for PlaySound, PlaySound2 and PlaySound3.
	/// </summary>
	public static string Sound_general_popin = "popin";
	public static string Sound_general_popout = "popout";
	public static string Sound_general_button_click = "button_click";
	public static string Sound_general_camera_sound = "camera_sound";
	/// <summary>
	/// The string hero_walk is also the value of the s3, s7, s8 and s27 to s34 walk fields. Equal
	/// strings are interchangeable at lookup, so they all resolve to the first clip named hero_walk
	/// in whichever array is searched.
	/// </summary>
	public static string Sound_general_hero_walk = "hero_walk";

	/// <summary>
	/// Screen-specific names like these are found through the sounds array, which holds only the
	/// folder loaded by the latest PrepareAudioForScreen call. Outside that screen they resolve
	/// only if the loaded pipes array happens to hold the same name, and otherwise the Play methods
	/// do nothing.
	/// </summary>
	public static string Sound_s1_heroIdle1 = "heroIdle1";
	public static string Sound_s1_banana = "banana";
	public static string Sound_s1_heroOut = "heroOut";
	public static string Sound_s1_heroRed = "heroRed";
	public static string Sound_s1_heroWork = "heroWork";
	public static string Sound_s1_redOut = "redOut";

	/// <summary>
	/// The value open is shared with Sound_s4_open, so which clip plays depends only on which
	/// screen folder is loaded when the call is made.
	/// </summary>
	public static string Sound_s2_open = "open";
	public static string Sound_s2_cap = "cap";
	/// <summary>
	/// fly is also the value of Sound_s5_fly; both fields resolve to the same loaded clip name.
	/// </summary>
	public static string Sound_s2_fly = "fly";
	public static string Sound_s2_tap = "tap";
	public static string Sound_s2_tap_water = "tap_water";
	public static string Sound_s2_walk_01 = "walk_01";
	public static string Sound_s2_walk_02 = "walk_02";

	public static string Sound_s3_alarm = "alarm";
	public static string Sound_s3_boss_hair = "boss_hair";
	public static string Sound_s3_hero_walk = "hero_walk";
	public static string Sound_s3_boss_walkToButton = "boss_walkToButton";
	public static string Sound_s3_hero_boss_bossShout = "hero_boss_bossShout";
	public static string Sound_s3_hero_boss_breakWithHammer = "hero_boss_breakWithHammer";
	public static string Sound_s3_hero_boss_breakWithToy = "hero_boss_breakWithToy";
	public static string Sound_s3_hero_boss_goBoss = "hero_boss_goBoss";
	public static string Sound_s3_hero_boss_idleToHide = "hero_boss_idleToHide";
	public static string Sound_s3_hero_boss_open = "hero_boss_open";
	public static string Sound_s3_hero_boss_pressOnButton = "hero_boss_pressOnButton";
	public static string Sound_s3_hero_boss_switch = "hero_boss_switch";
	public static string Sound_s3_hero_boss_takeBroom = "hero_boss_takeBroom";
	public static string Sound_s3_hero_boss_takeHammer = "hero_boss_takeHammer";
	public static string Sound_s3_hero_break = "hero_break";
	public static string Sound_s3_hero_kick = "hero_kick";
	public static string Sound_s3_hero_open = "hero_open";
	public static string Sound_s3_hero_open2 = "hero_open2";
	public static string Sound_s3_hero_takeToy = "hero_takeToy";
	public static string Sound_s3_hero_walk1 = "hero_walk1";
	public static string Sound_s3_hero_walkOut1 = "hero_walkOut1";
	public static string Sound_s3_hero_walkOut2 = "hero_walkOut2";
	public static string Sound_s3_hero_walkOut3 = "hero_walkOut3";
	public static string Sound_s3_man_hammer = "man_hammer";
	public static string Sound_s3_man_toy = "man_toy";
	public static string Sound_s3_music_part3 = "music_part3";
	public static string Sound_s3_pinyata_open = "pinyata_open";
	public static string Sound_s3_water = "water";

	public static string Sound_s4_elevator1 = "elevator1";
	public static string Sound_s4_enterElevator = "enterElevator";
	public static string Sound_s4_finish_bells = "finish_bells";
	public static string Sound_s4_finish_elevator = "finish_elevator";
	public static string Sound_s4_game_click = "game_click";
	public static string Sound_s4_goGame = "goGame";
	public static string Sound_s4_goStairs = "goStairs";
	public static string Sound_s4_noStairs = "noStairs";
	/// <summary>
	/// Same string as Sound_s2_open; the call resolves against the folder loaded at that moment,
	/// not against the screen the field name refers to.
	/// </summary>
	public static string Sound_s4_open = "open";
	public static string Sound_s4_outElevator = "outElevator";
	public static string Sound_s4_blast = "blast";

	public static string Sound_s5_takeFly = "takeFly";
	public static string Sound_s5_floor2_intro = "floor2_intro";
	public static string Sound_s5_takeLight = "takeLight";
	public static string Sound_s5_piece_move1 = "piece_move1";
	public static string Sound_s5_piece_move2 = "piece_move2";
	public static string Sound_s5_up_down = "up_down";
	public static string Sound_s5_finish = "finish";
	public static string Sound_s5_safe_up = "safe_up";
	public static string Sound_s5_safe_Out = "safe_Out";
	public static string Sound_s5_safe_open = "safe_open";
	public static string Sound_s5_safe_finish = "safe_finish";
	public static string Sound_s5_safe_fail = "safe_fail";
	public static string Sound_s5_button = "button";
	public static string Sound_s5_makeFire = "makeFire";
	public static string Sound_s5_makeLove = "makeLove";
	public static string Sound_s5_noPepper = "noPepper";
	public static string Sound_s5_goCoffee = "goCoffee";
	public static string Sound_s5_goIdle = "goIdle";
	public static string Sound_s5_pushFire = "pushFire";
	public static string Sound_s5_push_fire_2 = "push_fire_2";
	public static string Sound_s5_pushLove = "pushLove";
	public static string Sound_s5_takePepper = "takePepper";
	public static string Sound_s5_take = "take";
	public static string Sound_s5_fly = "fly";
	/// <summary>
	/// The lookup key is the value up, not the field name, so any loaded clip named up matches this
	/// field.
	/// </summary>
	public static string Sound_s5_fly_game_up = "up";
	public static string Sound_s5_fly_game_ambiant = "fly_ambiant";
	public static string Sound_s5_fly_game_try = "try";
	public static string Sound_s5_fly_game_catch = "catch";
	public static string Sound_s5_pic_code_up = "pic_code_up";
	public static string Sound_s5_pic_code_down = "pic_code_down";

	public static string Sound_s6_hero_takeWorm = "hero_takeWorm";
	public static string Sound_s6_book_book_up = "book_book_up";
	public static string Sound_s6_book_down = "book_down";
	public static string Sound_s6_book_turnPaper = "book_turnPaper";
	public static string Sound_s6_board_boardSwitch = "board_boardSwitch";
	public static string Sound_s6_bunny_bunny_worm = "bunny_bunny_worm";
	public static string Sound_s6_candy_takeCandy = "candy_takeCandy";
	public static string Sound_s6_carrot_fly = "carrot_fly";
	public static string Sound_s6_fan_fan_1 = "fan_fan_1";
	public static string Sound_s6_fan_fan_2 = "fan_fan_2";
	public static string Sound_s6_fan_fan_3 = "fan_fan_3";
	public static string Sound_s6_fan_fan_stop = "fan_fan_stop";
	public static string Sound_s6_hero_back = "hero_back";
	public static string Sound_s6_hero_fanNo = "hero_fanNo";
	public static string Sound_s6_hero_flyOut = "hero_flyOut";
	public static string Sound_s6_hero_lightNo = "hero_lightNo";
	public static string Sound_s6_hero_openFan = "hero_openFan";
	public static string Sound_s6_hero_openLight = "hero_openLight";
	public static string Sound_s6_hero_out_out2 = "hero_out_out2";
	public static string Sound_s6_hero_putLight = "hero_putLight";
	public static string Sound_s6_hero_startFan = "hero_startFan";
	public static string Sound_s6_hero_takeBird = "hero_takeBird";
	public static string Sound_s6_hero_under = "hero_under";
	public static string Sound_s6_leaf_takeLeaf = "leaf_takeLeaf";
	public static string Sound_s6_pan_takePen = "pan_takePen";
	public static string Sound_s6_pig_fire_2 = "pig_fire_2";
	public static string Sound_s6_pig_love_1 = "pig_love_1";
	public static string Sound_s6_pineApple_fire = "pineApple_fire";
	public static string Sound_s6_pineApple_fly = "pineApple_fly";
	public static string Sound_s6_pineApple_love = "pineApple_love";
	public static string Sound_s6_carrot_Up = "carrot_Up";
	public static string Sound_s6_party_music_start = "party_music_start";

	/// <summary>
	/// Prefixes such as toilet_ani_p1_ are part of the clip's own asset name. GetSound compares
	/// AudioClip.name, which holds no folder part, so these prefixes never select a subfolder.
	/// </summary>
	public static string Sound_s7_red	= "toilet_red";
	public static string Sound_s7_knock	= "toilet_ani_p1_knock";
	public static string Sound_s7_knock_and_open	= "toilet_ani_p1_kncok2";
	public static string Sound_s7_open_toilet_b	= "toilet_ani_p2_toliet_B_open";
	public static string Sound_s7_toilet_flush_empty	= "toilet_ani_p2_flash_empty";
	public static string Sound_s7_flush_water	= "toilet_ani_p2_flash_again_without_take";
	public static string Sound_s7_walk_and_flush	= "toilet_ani_p2_walk_flash";
	public static string Sound_s7_throw_paper	= "toilet_ani_p1_paper";
	public static string Sound_s7_riddle2	= "toilet_ani_p1_riddle_2nd_version";
	/// <summary>
	/// Whitespace around the equals sign has no effect. Only the string value takes part in the
	/// lookup.
	/// </summary>
	public static string Sound_s7_riddle1 = "toilet_ani_p1_riddle";
	public static string Sound_s7_riddle_win	= "toilet_ani_p1_win";
	public static string Sound_s7_riddle_wrong	= "toilet_ani_p1_wrong";
	public static string Sound_s7_take_screw	= "toilet_ani_p2_take";
	public static string Sound_s7_hero_walk = "hero_walk";

	public static string Sound_s7_vx4 = "toilet_ani_p1_vx4";

	/// <summary>
	/// These pipes_room_ values are ordinary names found in whichever array is searched; the prefix
	/// does not route them to the pipes array.
	/// </summary>
	public static string Sound_s8_red = "pipes_room_red_out";
	public static string Sound_s8_open_try = "pipes_room_open_try";
	public static string Sound_s8_open_screw = "pipes_room_open_screw";
	public static string Sound_s8_open_water = "pipes_room_open_pipe";
	public static string Sound_s8_back_to_room = "pipes_room_back_to_room";
	public static string Sound_s8_open_enter = "pipes_room_open_enter";
	public static string Sound_s8_hero_walk = "hero_walk";

	/// <summary>
	/// PlaySound, PlaySound2 and PlaySound3 search pipeSounds when the current screen array has no
	/// match. Names here resolve either way, through sounds or through pipeSounds once
	/// PreparePipesAudio has loaded a clip with that name.
	/// </summary>
	public static string Sound_pipes_crawl_loop = "CrawlingInPipes_Loop";
	public static string Sound_pipes_red = "p2_in_red_fly";
	public static string Sound_pipes_wheel_in = "pipes4_weel_in";
	public static string Sound_pipes_need_wheel = "pipes4_need_weel";
	public static string Sound_pipes_wheel_popup = "pipes4_weel_PopUp";
	public static string Sound_pipes_open_gate = "pipes4_gate_open_in_sync";
	public static string Sound_pipes_wheel_turn = "pipes4_weel_turn";
	public static string Sound_pipes_wheel_popout = "pipes4_weel_turn_popup_close";
	public static string Sound_pipes_land = "pipes_land-01";
	public static string Sound_pipes_jump = "pipes_jump1";
	public static string Sound_pipes_walk_and_jump = "pipes_walk_and_jump";
	public static string Sound_pipes_slide = "pipes_slide";
	/// <summary>
	/// Matching is exact string equality, so pipes_land and the pipes_land-01 value of
	/// Sound_pipes_land are two different clips and never stand in for each other.
	/// </summary>
	public static string Sound_pipes_grab_after_jump = "pipes_land";
	public static string Sound_pipes_jump_and_hang = "pipes_jump_and_hang_on_side";
	public static string Sound_pipes_toilet_take = "pipes_toliet_take";

	/// <summary>
	/// No spaces around the equals sign from here on; the values are still plain clip names
	/// compared the same way.
	/// </summary>
	public static string Sound_s27_hero_walk="hero_walk";
	public static string Sound_s27_coin1="forest_1_coin1";
	public static string Sound_s27_coin2="forest_1_coin2";
	public static string Sound_s27_owl_idleA="forest_1_idleA";
	public static string Sound_s27_idleD="forest_1_idleD";
	public static string Sound_s27_hero_enter="forest_1_enter";
	public static string Sound_s27_take_coin="forest_1_take_coin";

	public static string Sound_s28_hero_walk="hero_walk";
	public static string Sound_s28_tv1="forest_2_tv1";
	public static string Sound_s28_tv2="forest_2_tv2";
	public static string Sound_s28_tv3="forest_2_tv3";
	public static string Sound_s28_swing1="forest_2_swing1";
	public static string Sound_s28_swing2="forest_2_swing2";
	public static string Sound_s28_swing3="forest_2_swing3";
	public static string Sound_s28_swing4="forest_2_swing4";
	public static string Sound_s28_swing5="forest_2_swing5";
	public static string Sound_s28_swing6="forest_2_swing6";
	public static string Sound_s28_string="forest_2_string";
	public static string Sound_s28_spoon1="forest_2_spoon1";
	public static string Sound_s28_spoon2="forest_2_spoon2";


	public static string Sound_s29_hero_walk="hero_walk";
	public static string Sound_s29_game_pop="forest_3_game_pop";
	public static string Sound_s29_pop_down="forest_3_pop_down";
	public static string Sound_s29_win="forest_3_win";
	public static string Sound_s29_level_end="forest_3_InGameSounds_LevelEnd";
	public static string Sound_s29_restart_level="forest_3_InGameSounds_RestartLevel";
	public static string Sound_s29_bulb_on="forest_3_InGameSounds_LightBulbOn-ForEachOne";
	public static string Sound_s29_in_game_select="forest_3_InGameSounds_SelectOne";
	public static string Sound_s29_lights_win="forest_3_InGameSounds_LightsWinSequence-01";

	public static string Sound_s30_hero_walk="hero_walk";
	public static string Sound_s30_out_bush="forest_4_man_OutFromBush";
	public static string Sound_s30_out_bush_press="forest_4_man_OutFromBush_Press";
	public static string Sound_s30_out_tree="forest_4_man_OutFromTree";
	public static string Sound_s30_out_tree_press="forest_4_man_OutFromTree_Press";
	public static string Sound_s30_take_remote="forest_4_take_remote";

	public static string Sound_s31_hero_walk="hero_walk";
	public static string Sound_s31_take_coin="forest_5_piece_take";
	public static string Sound_s31_dig_spoon="forest_5_dig_spoon";
	public static string Sound_s31_take_scissors="forest_5_dig_scissors";
	public static string Sound_s31_dig_no_spoon="forest_5_dig_NoSpoon";

	public static string Sound_s32_hero_walk="hero_walk";
	public static string Sound_s32_ask_red="forest_6_ask_red";
	public static string Sound_s32_ai_move="forest_6_game_AI_turn_move";
	public static string Sound_s32_ai_line="forest_6_game_AIMakeAFullLine";
	public static string Sound_s32_game_close="forest_6_game_GameClose";
	public static string Sound_s32_player_line="forest_6_game_PlayerMakeAFullLine";
	public static string Sound_s32_game_start="forest_6_game_starts_and_tutorial";
	public static string Sound_s32_give="forest_6_give";
	public static string Sound_s32_lose="forest_6_lose";
	public static string Sound_s32_out="forest_6_out";
	public static string Sound_s32_red_enter="forest_6_red_enter";
	public static string Sound_s32_win="forest_6_win";

	public static string Sound_s33_hero_walk="hero_walk";

	public static string Sound_s34_hero_walk="hero_walk";
	public static string Sound_s34_red="forest_8_red_flower";
	public static string Sound_s34_take_flower="forest_8_flower";

	public static string Sound_s35_cable="Island_1_cable";
	public static string Sound_s35_fishing1="Island_1_fishing1";
	public static string Sound_s35_fishing2="Island_1_fishing2";
	public static string Sound_s35_goFish1="Island_1_go_fish1";
	public static string Sound_s35_goWater1="Island_1_go_water1";
	public static string Sound_s35_goWater2="Island_1_go_water2";
	public static string Sound_s35_open="Island_1_open";
	public static string Sound_s35_take_1_fish="Island_1_take1_fish";
	public static string Sound_s35_take_2_fish="Island_1_take2_fish";
	public static string Sound_s35_takeCable="Island_1_take_cable";
	public static string Sound_s35_takeFish1="Island_1_take_fish1";
	public static string Sound_s35_takeFish2="Island_1_take_fish2";
	public static string Sound_s35_waterIdle="Island_1_water_idle1";

	/// <summary>
	/// Values may contain spaces and hyphens. They must equal the asset name character for
	/// character, case included, because GetSound uses ordinary string equality.
	/// </summary>
	public static string Sound_s35_memoryGameFailedPair="Ref- Memory - 1 failed";
	public static string Sound_s35_memoryGameWonPair="Ref- Memory - 1 pair";
	public static string Sound_s35_memoryGameFailed="Ref- Memory - Failed the game";
	public static string Sound_s35_memoryGameOpen="Ref- Memory - Open game";
	public static string Sound_s35_memoryGameWon="Ref- Memory - won the game";

	public static string Sound_s35_idle1_idle2="Island_1_idle1_idle2";
	public static string Sound_s35_idle1_out="Island_1_idle1_out";
	public static string Sound_s35_idle2_idle1="Island_1_idle2_idle1";


	/// <summary>
	/// Long descriptive values like this one are still matched as a whole against AudioClip.name; a
	/// clip whose file name differs by even one space is not found.
	/// </summary>
	public static string Sound_s36_cassete_out="Island_02_p1 - cassete out";
	public static string Sound_s36_fishFeedLoop="Island_02_p1 - fish_feed loop - better sync";
	public static string Sound_s36_shark_back_no_tv="Island_02_p1_shark_back_no_tv";
	public static string Sound_s36_shark_back_tv="Island_02_p1_shark_back_tv";
	public static string Sound_s36_pickup_eye="Island_02_p1_pickUp_eye";
	public static string Sound_s36_shark_mad="Island_02_p1_shark_mad";
	public static string Sound_s36_take_phone="Island_02_p1_take_phone";
	public static string Sound_s36_take_tv="Island_02_p1_take_tv";
	public static string Sound_s36_vcr_empty="Island_02_p1_vcr_empty";
	public static string Sound_s36_fishin1="Island_02_p2_fish_in_1";
	public static string Sound_s36_fishin2="Island_02_p2_fish_in_2";
	public static string Sound_s36_cable="Island_02_p2_hero_cable";
	public static string Sound_s36_shark_empty_message="Island_02_p2_shark_empty message";
	public static string Sound_s36_smsCrabSharkAndSharkCrab="Island_02_p1 - LobstersendSMStoSharksendSMStoLobster";
	public static string Sound_s36_sportLoop="Island_02_p1 - SportMusicLoop";
	public static string Sound_s36_selfi="Island_02_p2_shark_selfi";
	public static string Sound_s36_simon_sound1="SimonGame-SimonSounds-00";
	public static string Sound_s36_simon_sound2="SimonGame-SimonSounds-01";
	public static string Sound_s36_simon_sound3="SimonGame-SimonSounds-02";
	public static string Sound_s36_simon_sound4="SimonGame-SimonSounds-03";
	public static string Sound_s36_simon_sound5="SimonGame-SimonSounds-04";
	public static string Sound_s36_simon_sound6="SimonGame-SimonSounds-05";
	/// <summary>
	/// Holds the same value as Sound_s36_simon_sound1, so the seventh entry plays the same clip as
	/// the first.
	/// </summary>
	public static string Sound_s36_simon_sound7="SimonGame-SimonSounds-00";
	public static string Sound_s36_simon_win="SimonGame-Win-Sequence-01";
	public static string Sound_s36_simon_wrong="SimonGame-Wrong-Sequence";
	public static string Sound_s36_enter="Island_02_PlanetEnter";
	public static string Sound_s36_switch_fish="Island_02_SwitchTVinAquarium";
	/// <summary>
	/// AquariumElectricloop is also the value of Sound_s37_electric_loop, so both fields name one
	/// clip, found in whichever array is loaded at call time.
	/// </summary>
	public static string Sound_s36_electric_loop="AquariumElectricloop";
	public static string Sound_s36_vcr_cassette="Island_02_p1_vcr_cassette - including phone fall on ground";


	public static string Sound_s37_open="island_3_open";
	public static string Sound_s37_pipe_eye1="island_3_pipe_eye1";
	public static string Sound_s37_pipe_eye2="island_3_pipe_eye2";
	public static string Sound_s37_move_tv="island_3_move_tv";
	public static string Sound_s37_move_feather="island_3_move_feather";
	public static string Sound_s37_mask="island_3_mask";
	public static string Sound_s37_guitar="island_3_guitar";
	public static string Sound_s37_fix_antenna="island_3_fix_antenna";
	public static string Sound_s37_cable="island_3_cable";
	public static string Sound_s37_ask_flower="island_3_ask_flower";
	public static string Sound_s37_antenna_to="island_3_antenna_to";
	public static string Sound_s37_electric_loop="AquariumElectricloop";

	public static string Sound_s38_cave_idle1="Island_water_cave_idle1";
	public static string Sound_s38_fish1="Island_water_fish1";
	public static string Sound_s38_fish2="Island_water_fish2";
	public static string Sound_s38_fish3="Island_water_fish3";
	public static string Sound_s38_hook_anchor="Island_water_hook_anchor";
	public static string Sound_s38_idle1_cave="Island_water_idle1_cave";
	public static string Sound_s38_idle1_out="Island_water_idle1_out";
	public static string Sound_s38_idle2_door="Island_water_idle2_door";
	public static string Sound_s38_idle2_idle1="Island_water_idle2_idle1";
	public static string Sound_s38_idle3_cave="Island_water_idle3_cave";
	public static string Sound_s38_idle3_idle1="Island_water_idle3_idle1";
	public static string Sound_s38_leave_anchor="Island_water_leave_anchor";
	public static string Sound_s38_leave_hook="Island_water_leave_hook";
	public static string Sound_s38_open="Island_water_open";
	public static string Sound_s38_open_door1="Island_water_open_door1";
	public static string Sound_s38_open_door2="Island_water_open_door2";
	public static string Sound_s38_take_hook="Island_water_take_hook";
	public static string Sound_s38_take_tape="Island_water_take_tape";
	public static string Sound_s38_worm="Island_water_worm";

	public static string Sound_s38_ref_game_one="Ref-iconGame_ChooseTV-One";
	public static string Sound_s38_ref_game_two="Ref-iconGame_ChooseTV-Two";
	public static string Sound_s38_ref_game_right="Ref-iconGame_ChooseTheRightPair-OnlyRightAnimation";
	public static string Sound_s38_ref_game_wrong="Ref-iconGame_ChooseTheWrongPair-OnlyWrongAnimation";
	public static string Sound_s38_ref_game_open="Ref-iconGame_Open";
	public static string Sound_s38_ref_game_win="Ref-iconGame_Win-OnlyWinAnimation";



	public static string Sound_s39_cable="island_cave_cable";
	public static string Sound_s39_CableNo="island_cave_cable_no";
	public static string Sound_s39_EyeIn="island_cave_eye_in";
	public static string Sound_s39_EyeOut="island_cave_eye_out";
	public static string Sound_s39_freeGuitar="island_cave_free_guitar";
	public static string Sound_s39_GuitarCable="island_cave_guitar_cable";
	public static string Sound_s39_GuitarStuck="island_cave_guitar_stuck";

	public static string Sound_s39_idle1_idle2="island_cave_idle1_idle2";
	public static string Sound_s39_idle1_out="island_cave_idle1_out";
	public static string Sound_s39_idle2_idle1="island_cave_idle2_idle1";
	public static string Sound_s39_idle2_out="island_cave_idle2_out";
	public static string Sound_s39_lights_on="island_cave_light_on";
	public static string Sound_s39_monster="island_cave_monster";
	public static string Sound_s39_out_idle1="island_cave_out_idle1";
	public static string Sound_s39_take_guitar="island_cave_take_guitar";


	/// <summary>
	/// These names are searched like every other constant, so they need the matching clips in the
	/// sounds array or in the loaded pipes array.
	/// </summary>
	public static string Sound_birdgame_jump="Bird Jump A";
	public static string Sound_birdgame_walk="Bird Walk A";
	public static string Sound_birdgame_press="Button Press A";
	public static string Sound_birdgame_die_electricity="Die from Electricity A";
	public static string Sound_birdgame_die_spike="Die from Spike C";
	public static string Sound_birdgame_win="Game Win Music F";
	public static string Sound_birdgame_gate_open="Gate Open A";
	public static string Sound_birdgame_jumper="Jump on Jumper A";
	public static string Sound_birdgame_lights_off="Lights off C";
	public static string Sound_birdgame_switch="Switch Activate B";
	public static string Sound_birdgame_time_warning="Time Warning Loop C";
	/// <summary>
	/// GameWinSound is shared with Sound_numbersgame_win, so both games resolve the same name in
	/// whatever array is searched.
	/// </summary>
	public static string Sound_birdgame_win_music="GameWinSound";
	public static string Sound_birdgame_wrong_buzz="wrong_buzz";

	public static string Sound_numbersgame_battery="Battery Enter C";
	public static string Sound_numbersgame_add="Cube Added A";
	public static string Sound_numbersgame_delete="Cube Deleted C";
	public static string Sound_numbersgame_start="Level Start A";
	public static string Sound_numbersgame_select="Select Cube A";
	public static string Sound_numbersgame_unselect="Unselect Cube A";
	public static string Sound_numbersgame_win="GameWinSound";

	public static string Sound_rivergame_ina="boat_in_1_A";
	public static string Sound_rivergame_inb="boat_in_1_B";
	public static string Sound_rivergame_move="boat_left";
	public static string Sound_rivergame_outa="boat_out_A";
	public static string Sound_rivergame_outb="boat_out_B";
	public static string Sound_rivergame_lose="Lose_A";
	public static string Sound_rivergame_open="Open_A";
	public static string Sound_rivergame_win="win_B";


	public static string Sound_s43_traffic_p1_birdMan_horse_end="traffic_p1_birdMan_horse_end";
	public static string Sound_s43_traffic_p1_birdMan_horse_play="traffic_p1_birdMan_horse_play";
	public static string Sound_s43_traffic_p1_birdMan_Idl1_to_Idle3="traffic_p1_birdMan_Idl1_to_Idle3";
	public static string Sound_s43_traffic_p1_birdMan_idle1_to_horse="traffic_p1_birdMan_idle1_to_horse";
	public static string Sound_s43_traffic_p1_birdMan_idle3_horse="traffic_p1_birdMan_idle3_horse";
	public static string Sound_s43_traffic_p1_birdMan_idle3_to_idle1="traffic_p1_birdMan_idle3_to_idle1";
	public static string Sound_s43_traffic_p1_birdMan_lizard_start="traffic_p1_birdMan_lizard_start";
	public static string Sound_s43_traffic_p1_birdMan_lizard_loop="traffic_p1_birdMan_lizard_loop";
	public static string Sound_s43_traffic_p1_birdMan_lizard_end="traffic_p1_birdMan_lizard_end";
	public static string Sound_s43_traffic_p1_birdMan_Up="traffic_p1_birdMan_Up";
	public static string Sound_s43_traffic_p1_BM_idle_1_sit="traffic_p1_BM_idle_1_sit";
	public static string Sound_s43_traffic_p1_door_key="traffic_p1_door_key";
	public static string Sound_s43_traffic_p1_elephant_play="traffic_p1_elephant_play";
	public static string Sound_s43_traffic_p1_enter="traffic_p1_enter";
	public static string Sound_s43_traffic_p1_hero_elephant="traffic_p1_hero_elephant";
	public static string Sound_s43_traffic_p1_hero_horse="traffic_p1_hero_horse";
	public static string Sound_s43_traffic_p1_hero_idle1_to_idle3="traffic_p1_hero_idle1_to_idle3";
	public static string Sound_s43_traffic_p1_hero_idle2_sit="traffic_p1_hero_idle2_sit";
	public static string Sound_s43_traffic_p1_hero_idle2_to_idle1="traffic_p1_hero_idle2_to_idle1";
	public static string Sound_s43_traffic_p1_hero_idle2_to_idle3="traffic_p1_hero_idle2_to_idle3";
	public static string Sound_s43_traffic_p1_hero_idle2_up="traffic_p1_hero_idle2_up";
	public static string Sound_s43_traffic_p1_hero_idle3_sit="traffic_p1_hero_idle3_sit";
	public static string Sound_s43_traffic_p1_hero_idle3_to_idle2="traffic_p1_hero_idle3_to_idle2";
	public static string Sound_s43_traffic_p1_hero_idle3_up="traffic_p1_hero_idle3_up";
	public static string Sound_s43_traffic_p1_hero_pickKey="traffic_p1_hero_pickKey";
	public static string Sound_s43_traffic_p1_hero_tail2="traffic_p1_hero_tail2";
	public static string Sound_s43_traffic_p1_hero_tail3="Traffic_p1_hero_tail3";
	public static string Sound_s43_traffic_p1_hero_tail_no="traffic_p1_hero_tail_no";
	public static string Sound_s43_traffic_p1_horse_close="traffic_p1_horse_close";
	public static string Sound_s43_traffic_p1_idle1_sit_idle="traffic_p1_idle1_sit_idle";
	public static string Sound_s43_traffic_p1_idle1_to_idle2="traffic_p1_idle1_to_idle2";
	public static string Sound_s43_traffic_p1_idle_1_sit="traffic_p1_idle_1_sit";
	public static string Sound_s43_traffic_p1_idle_1_up="traffic_p1_idle_1_up";
	public static string Sound_s43_traffic_p1_mini_game_close="traffic_p1_mini_game_close";
	public static string Sound_s43_traffic_p1_mini_game_finish="traffic_p1_mini_game_finish";
	public static string Sound_s43_traffic_p1_pick_battery="traffic_p1_pick_battery";
	public static string Sound_s43_traffic_p1_rodeo="traffic_p1_rodeo";
	public static string Sound_s43_traffic_p1_rodeo_end="traffic_p1_rodeo_end";
	public static string Sound_s43_traffic_p1_rodeo_guitar_play="traffic_p1_rodeo_guitar_play";
	public static string Sound_s43_traffic_p1_rodeo_loop="traffic_p1_rodeo_loop";

	public static string Sound_s43_traffic_p1_horse_part_jump="horse_part_jump";



	public static string Sound_s44_Cash_ball="Cash_ball";
	public static string Sound_s44_Cash_bird_mouth_in="Cash_bird_mouth_in";
	public static string Sound_s44_Cash_bird_music="Cash_bird_music";
	public static string Sound_s44_Cash_bird_music_finish="Cash_bird_music_finish";
	public static string Sound_s44_Cash_bird_music_loop="Cash_bird_music_loop";
	public static string Sound_s44_Cash_bird_nose_to_idle1="Cash_bird_nose_to_idle1";
	public static string Sound_s44_Cash_bird_out1="Cash_bird_out1";
	public static string Sound_s44_Cash_bird_out2="Cash_bird_out2";
	public static string Sound_s44_Cash_bird_sit="Cash_bird_sit";
	public static string Sound_s44_Cash_bird_to_idle1="Cash_bird_to_idle1";
	public static string Sound_s44_Cash_bird_up="Cash_bird_up";
	public static string Sound_s44_Cash_cash_bird1="Cash_cash_bird1";
	public static string Sound_s44_Cash_caspomat_choose_amount="Cash_caspomat_choose_amount";
	public static string Sound_s44_Cash_caspomat_close="Cash_caspomat_close";
	public static string Sound_s44_Cash_caspomat_enter="Cash_caspomat_enter";
	public static string Sound_s44_Cash_caspomat_fail="Cash_caspomat_fail";
	public static string Sound_s44_Cash_caspomat_success="Cash_caspomat_success";
	public static string Sound_s44_Cash_caspomat_number1="Cash_caspomat_number1";
	public static string Sound_s44_Cash_caspomat_number2="Cash_caspomat_number2";
	public static string Sound_s44_Cash_caspomat_number3="Cash_caspomat_number3";
	public static string Sound_s44_Cash_caspomat_number4="Cash_caspomat_number4";

	public static string Sound_s44_Cash_elephant_enter="Cash_elephant_enter";
	public static string Sound_s44_Cash_enter1="Cash_enter1";
	public static string Sound_s44_Cash_flower_out_all="Cash_flower_out_all";
	public static string Sound_s44_Cash_giraffe_and_armadillo_fight_loop="Cash_giraffe_and_armadillo_fight_loop";
	public static string Sound_s44_Cash_hero_cash="Cash_hero_cash";
	public static string Sound_s44_Cash_hero_idle5_to_idle1="Cash_hero_idle5_to_idle1";
	public static string Sound_s44_Cash_hero_out_no="Cash_hero_out_no";
	public static string Sound_s44_Cash_hero_sit="Cash_hero_sit";
	public static string Sound_s44_Cash_idle1_loop="Cash_idle1_loop";
	public static string Sound_s44_Cash_idle1_to_cactus="Cash_idle1_to_cactus";
	public static string Sound_s44_Cash_idle1_to_pipe="Cash_idle1_to_pipe";
	public static string Sound_s44_Cash_idle1_to_traffic="Cash_idle1_to_traffic";
	public static string Sound_s44_Cash_inflates1="Cash_inflates1";
	public static string Sound_s44_Cash_inflates2="Cash_inflates2";
	public static string Sound_s44_Cash_inflates3="Cash_inflates3";
	public static string Sound_s44_Cash_jump="Cash_jump";
	public static string Sound_s44_Cash_jump_loop_one_jump="Cash_jump_loop_one_jump";
	public static string Sound_s44_Cash_jump_to_idle5="Cash_jump_to_idle5";
	public static string Sound_s44_Cash_money="Cash_money";
	public static string Sound_s44_Cash_news_enter="Cash_news_enter";
	public static string Sound_s44_Cash_news_exit="Cash_news_exit";
	public static string Sound_s44_Cash_no_money="Cash_no_money";
	public static string Sound_s44_Cash_nose="Cash_nose";
	public static string Sound_s44_Cash_nose_to_cash="Cash_nose_to_cash";
	public static string Sound_s44_Cash_nose_to_pipe="Cash_nose_to_pipe";
	public static string Sound_s44_Cash_open="Cash_open";
	public static string Sound_s44_Cash_stick="Cash_stick";
	public static string Sound_s44_Cash_stop="Cash_stop";
	public static string Sound_s44_Cash_take_money="Cash_take_money";
	public static string Sound_s44_Cash_talk_boss1="Cash_talk_boss1";
	public static string Sound_s44_Cash_to_money="Cash_to_money";
	public static string Sound_s44_Cactus_to_idle1="Cactus_to_idle1";

	public static string Sound_s45_Cactus_bird_drunk_music_loop="Cactus_bird_drunk_music_loop";
	public static string Sound_s45_Cactus_bird_music_finish="Cactus_bird_music_finish";
	public static string Sound_s45_Cactus_bird_music_loop_guitar="Cactus_bird_music_loop_guitar";
	public static string Sound_s45_Cactus_bird_toMusic="Cactus_bird_toMusic";
	public static string Sound_s45_Cactus_boss_clouds="Cactus_boss_clouds";

	public static string Sound_s45_Cactus_boss_loseRiddle="Cactus_boss_loseRiddle";
	public static string Sound_s45_Cactus_boss_toClouds="Cactus_boss_toClouds";
	public static string Sound_s45_Cactus_cactus1_drunk_idle_loop="Cactus_cactus1_drunk_idle_loop";
	public static string Sound_s45_Cactus_cactus1_toDrunk="Cactus_cactus1_toDrunk";
	public static string Sound_s45_Cactus_cactus1_toIdle="Cactus_cactus1_toIdle";
	public static string Sound_s45_Cactus_dance="Cactus_dance";
	public static string Sound_s45_Cactus_enter="Cactus_enter";
	public static string Sound_s45_Cactus_finish="Cactus_finish";
	public static string Sound_s45_Cactus_funny="Cactus_funny";
	public static string Sound_s45_Cactus_funny_all="Cactus_funny_all";
	public static string Sound_s45_Cactus_funny_balls="Cactus_funny_balls";
	public static string Sound_s45_Cactus_funny_banana="Cactus_funny_banana";
	public static string Sound_s45_Cactus_funny_bananaBalls="Cactus_funny_bananaBalls";
	public static string Sound_s45_Cactus_funny_bike="Cactus_funny_bike";
	public static string Sound_s45_Cactus_funny_bikeBalls="Cactus_funny_bikeBalls";
	public static string Sound_s45_Cactus_funny_bikeBanana="Cactus_funny_bikeBanana";
	public static string Sound_s45_Cactus_hero_idle1ToIdle2="Cactus_hero_idle1ToIdle2";
	public static string Sound_s45_Cactus_hero_idle1ToOut="Cactus_hero_idle1ToOut";
	public static string Sound_s45_Cactus_hero_idle2ToIdle1="Cactus_hero_idle2ToIdle1";
	public static string Sound_s45_Cactus_hero_idle3ToIdle1="Cactus_hero_idle3ToIdle1";
	public static string Sound_s45_Cactus_hero_look="Cactus_hero_look";
	public static string Sound_s45_Cactus_hero_takeBall1="Cactus_hero_takeBall1";
	public static string Sound_s45_Cactus_hero_takeBall2="Cactus_hero_takeBall2";
	public static string Sound_s45_Cactus_hero_takeBottle="Cactus_hero_takeBottle";
	public static string Sound_s45_Cactus_open="Cactus_open";
	public static string Sound_s45_Cactus_putAlcohol="Cactus_putAlcohol";
	public static string Sound_s45_Cactus_stop1="Cactus_stop1";
	public static string Sound_s45_Cactus_stop2="Cactus_stop2";
	public static string Sound_s45_Cactus_strong1="Cactus_strong1";
	public static string Sound_s45_Cactus_strong2="Cactus_strong2";
	public static string Sound_s45_Cactus_takeSabres="Cactus_takeSabres";
	public static string Sound_s45_Cactus_talkBoss1="Cactus_talkBoss1";
	public static string Sound_s45_Cactus_talkBoss2="Cactus_talkBoss2";
	public static string Sound_s45_Cactus_throwBall="Cactus_throwBall";
	public static string Sound_s45_Cactus_toDizzy2="Cactus_toDizzy2";
	public static string Sound_s45_Cactus_toDizzy3="Cactus_toDizzy3";
	public static string Sound_s45_Cactus_winRiddle="Cactus_winRiddle";
	public static string Sound_s45_Cactus_Cactus_boss_river_riddle="Cactus_boss_river_riddle";


	public static string Sound_s46_traffic_p2_birdman_birdy_cycleloop="traffic_p2_birdman_birdy_cycle-loop";
	public static string Sound_s46_traffic_p2_birdman_birdy_down="traffic_p2_birdman_birdy_down";
	public static string Sound_s46_traffic_p2_birdman_birdy_hero="traffic_p2_birdman_birdy_hero";
	public static string Sound_s46_traffic_p2_birdman_birdy_up="traffic_p2_birdman_birdy_up";
	public static string Sound_s46_traffic_p2_birdman_elephant_nose="traffic_p2_birdman_elephant_nose";
	public static string Sound_s46_traffic_p2_birdman_idle1_left="traffic_p2_birdman_idle1_left";
	public static string Sound_s46_traffic_p2_birdman_nose_down="traffic_p2_birdman_nose_down";
	public static string Sound_s46_traffic_p2_birdman_nose_idle="traffic_p2_birdman_nose_idle";
	public static string Sound_s46_traffic_p2_birdman_try_birdy="traffic_p2_birdman_try_birdy";
	public static string Sound_s46_traffic_p2_elephant_push="traffic_p2_elephant_push";
	public static string Sound_s46_traffic_p2_enter_left="traffic_p2_enter_left";
	public static string Sound_s46_traffic_p2_hero_clap_birdy="traffic_p2_hero_clap_birdy";
	public static string Sound_s46_traffic_p2_hero_elephant_down="traffic_p2_hero_elephant_down";
	public static string Sound_s46_traffic_p2_hero_elephant_push_idle1="traffic_p2_hero_elephant_push_idle1";
	public static string Sound_s46_traffic_p2_hero_idle1_sit="traffic_p2_hero_idle1_sit";
	public static string Sound_s46_traffic_p2_hero_idle1_to_left="traffic_p2_hero_idle1_to_left";
	public static string Sound_s46_traffic_p2_hero_idle1_up="traffic_p2_hero_idle1_up";
	public static string Sound_s46_traffic_p2_hero_stick_in="traffic_p2_hero_stick_in";
	public static string Sound_s46_traffic_p2_hero_stick_try="traffic_p2_hero_stick_try";
	public static string Sound_s46_traffic_p2_hero_stick_try_elephant="traffic_p2_hero_stick_try_elephant";
	public static string Sound_s46_traffic_p2_wheel_pickUp="traffic_p2_wheel_pickUp";

	public static string Sound_s47_Limo_back_to_monkey_game="Limo_back_to_monkey_game";
	public static string Sound_s47_Limo_balloon1="Limo_balloon1";
	public static string Sound_s47_Limo_balloon1_short="Limo_balloon1_short";
	public static string Sound_s47_Limo_balloon_balloon="Limo_balloon_balloon";
	public static string Sound_s47_Limo_balloon_feather="Limo_balloon_feather";
	public static string Sound_s47_Limo_balloon_paper="Limo_balloon_paper";
	public static string Sound_s47_Limo_balloon_present="Limo_balloon_present";
	public static string Sound_s47_Limo_ball_pick="Limo_ball_pick";
	public static string Sound_s47_Limo_banana1="Limo_banana1";
	public static string Sound_s47_Limo_banana_balloon="Limo_banana_balloon";
	public static string Sound_s47_Limo_banana_feather="Limo_banana_feather";
	public static string Sound_s47_Limo_banana_paper="Limo_banana_paper";
	public static string Sound_s47_Limo_banana_paper2="Limo_banana_paper2";
	public static string Sound_s47_Limo_banana_present="Limo_banana_present";
	public static string Sound_s47_Limo_cry1="Limo_cry1";
	public static string Sound_s47_Limo_cry_balloon="Limo_cry_balloon";
	public static string Sound_s47_Limo_cry_feather="Limo_cry_feather";
	public static string Sound_s47_Limo_cry_paper="Limo_cry_paper";
	public static string Sound_s47_Limo_cry_present="Limo_cry_present";
	public static string Sound_s47_Limo_enter="Limo_enter";
	public static string Sound_s47_Limo_hero_armadila="Limo_hero_armadila";
	public static string Sound_s47_Limo_hero_banana="Limo_hero_banana";
	public static string Sound_s47_Limo_hero_bottle="Limo_hero_bottle";
	public static string Sound_s47_Limo_hero_giraff_talk2="Limo_hero_giraff_talk2";
	public static string Sound_s47_Limo_hero_give_moeny1="Limo_hero_give_moeny1";
	public static string Sound_s47_Limo_hero_give_money_wrong="Limo_hero_give_money_wrong";
	public static string Sound_s47_Limo_mad1="Limo_mad1";
	public static string Sound_s47_Limo_mad_balloon="Limo_mad_balloon";
	public static string Sound_s47_Limo_mad_feather="Limo_mad_feather";
	public static string Sound_s47_Limo_mad_paper="Limo_mad_paper";
	public static string Sound_s47_Limo_mad_present="Limo_mad_present";
	public static string Sound_s47_Limo_memory_game="Limo_memory_game";
	public static string Sound_s47_Limo_memory_game_door_close="Limo_memory_game_door_close";
	public static string Sound_s47_Limo_memory_popup="Limo_memory_popup";
	public static string Sound_s47_Limo_memory_popup_down="Limo_memory_popup_down";
	public static string Sound_s47_Limo_memory_v="Limo_memory_v";
	public static string Sound_s47_Limo_memory_win="Limo_memory_win";
	public static string Sound_s47_Limo_memory_x="Limo_memory_x";
	public static string Sound_s47_Limo_monkey_game_idle_to_idle1="Limo_monkey_game_idle_to_idle1";
	public static string Sound_s47_Limo_sleep1="Limo_sleep1";
	public static string Sound_s47_Limo_sleep_balloon="Limo_sleep_balloon";
	public static string Sound_s47_Limo_sleep_feather="Limo_sleep_feather";
	public static string Sound_s47_Limo_sleep_paper="Limo_sleep_paper";
	public static string Sound_s47_Limo_sleep_present="Limo_sleep_present";
	public static string Sound_s47_weel_limo="weel_limo";
	public static string Sound_s47_time_buzzer="time_buzzer";

	public static string Sound_s47_Limo_hero_giraff_short="Limo_hero_giraff_short";
	public static string Sound_s47_Limo_idle_to_left="Limo_idle_to_left";

	public static string Sound_s48_cactus_end_finish_walk="cactus_end_finish_walk";
	public static string Sound_s48_cactus_end_finish_hug="cactus_end_finish_hug";

	public static string Sound_s49_cactus_end_enter="cactus_end_enter";
	public static string Sound_s49_cactus_end_idle2_loop="cactus_end_idle2_loop";
	public static string Sound_s49_cactus_end_enter_elevator="cactus_end_enter_elevator";
	public static string Sound_s49_cactus_end_flower_pick="cactus_end_flower_pick";
	public static string Sound_s49_cactus_end_idle1_to_idle2="cactus_end_idle1_to_idle2";
	public static string Sound_s49_cactus_end_open_elevator="cactus_end_open_elevator";

	public static string Sound_s50_elevator_end_button_0_1="elevator_end_button_0_1";
	public static string Sound_s50_elevator_end_button_0_2="elevator_end_button_0_2";
	public static string Sound_s50_elevator_end_button_1_0="elevator_end_button_1_0";
	public static string Sound_s50_elevator_end_button_2_0="elevator_end_button_2_0";
	public static string Sound_s50_elevator_end_button_2_1="elevator_end_button_2_1";
	public static string Sound_s50_elevator_end_button_to_idle="elevator_end_button_to_idle";
	public static string Sound_s50_elevator_end_Elevator_Speed1_Loop="elevator_end_Elevator_Speed1_Loop";
	public static string Sound_s50_elevator_end_falling="elevator_end_falling";
	public static string Sound_s50_elevator_end_game_computerTurnThinkingBubble="elevator_end_game_computerTurnThinkingBubble";
	public static string Sound_s50_elevator_end_game_enter="elevator_end_game_enter";
	public static string Sound_s50_elevator_end_game_handAndTakeOne="elevator_end_game_handAndTakeOne";
	public static string Sound_s50_elevator_end_game_playerTurnThinkBubble_start="elevator_end_game_playerTurnThinkBubble_start";
	public static string Sound_s50_elevator_end_game_playerTurnThinkBubble_end="elevator_end_game_playerTurnThinkBubble_end";
	public static string Sound_s50_elevator_end_give_flower="elevator_end_give_flower";
	public static string Sound_s50_elevator_end_go_button="elevator_end_go_button";
	public static string Sound_s50_elevator_end_magicFlowerEnterAndExit="elevator_end_magicFlowerEnterAndExit";
	public static string Sound_s50_elevator_end_open1="elevator_end_open1";
	public static string Sound_s50_elevator_end_open_window="elevator_end_open_window";
	public static string Sound_s50_elevator_end_out="elevator_end_out";
	public static string Sound_s50_elevator_end_put_water="elevator_end_put_water";
	public static string Sound_s50_elevator_end_take_flower="elevator_end_take_flower";
	public static string Sound_s50_elevator_end_take_water="elevator_end_take_water";
	public static string Sound_s50_elevator_end_win="elevator_end_win";
	public static string Sound_s50_elevator_end_window_time="elevator_end_window_time";
	public static string Sound_s50_elevator_end_game_lose_blink="elevator_end_game_lose_blink";

	public static string Sound_s50_hero_elevator_end_go_locker="hero_elevator_end_go_locker";

	public static string Sound_s51_sky_1_game_chooseCircle="sky_1_game_chooseCircle";
	public static string Sound_s51_sky_1_game_enterNotIncludingIntroLights="sky_1_game_enterNotIncludingIntroLights";
	public static string Sound_s51_sky_1_game_gameClose="sky_1_game_gameClose";
	public static string Sound_s51_sky_1_game_jumpTwo="sky_1_game_jumpTwo";
	public static string Sound_s51_sky_1_idle1_to_idle3="sky_1_idle1_to_idle3";
	public static string Sound_s51_sky_1_idle1_to_out="sky_1_idle1_to_out";
	public static string Sound_s51_sky_1_idle3_to_idle1="sky_1_idle3_to_idle1";
	public static string Sound_s51_sky_1_idle3_to_out="sky_1_idle3_to_out";
	public static string Sound_s51_sky_1_look_totem="sky_1_look_totem";
	public static string Sound_s51_sky_1_open="sky_1_open";
	public static string Sound_s51_hero_sky1_open_elevator2="hero_sky1_open_elevator2";
	public static string Sound_s51_sky_1_out_to_idle1="sky_1_out_to_idle1";
	public static string Sound_s51_sky_1_put_coins="sky_1_put_coins";
	public static string Sound_s51_sky_1_take_coin1="sky_1_take_coin1";
	public static string Sound_s51_sky_1_take_coin2="sky_1_take_coin2";
	public static string Sound_s51_sky_1_take_hook="sky_1_take_hook";
	public static string Sound_s51_sky_1_take_pliers="sky_1_take_pliers";
	public static string Sound_s51_sky_1_totem_in="sky_1_totem_in";
	public static string Sound_s51_sky_1_totem_out="sky_1_totem_out";
	public static string Sound_s51_sky_1_win="sky_1_win";
	public static string Sound_s51_sky_1_game_win="sky_1_game_win";

	public static string Sound_s52_sky2_ClockTick_1SecLoop_03="sky2_ClockTick_1SecLoop_03";
	public static string Sound_s52_sky_2_book_closeBook="sky_2_book_closeBook";
	public static string Sound_s52_sky_2_book_turnPage="sky_2_book_turnPage";
	public static string Sound_s52_sky2_ClockTurn_ShortLoop_01="sky2_ClockTurn_ShortLoop_01";
	public static string Sound_s52_sky_2_book_open="sky_2_book_open";
	public static string Sound_s52_sky_2_hold_handle="sky_2_hold_handle";
	public static string Sound_s52_sky_2_idle_to_left="sky_2_idle_to_left";
	public static string Sound_s52_sky_2_idle_to_right="sky_2_idle_to_right";
	public static string Sound_s52_sky_2_left_to_idle="sky_2_left_to_idle";
	public static string Sound_s52_sky_2_look_handle="sky_2_look_handle";
	public static string Sound_s52_sky_2_man_break="sky_2_man_break";
	public static string Sound_s52_sky_2_man_break_finish="sky_2_man_break_finish";
	public static string Sound_s52_sky_2_man_work="sky_2_man_work";
	public static string Sound_s52_sky_2_man_work_finish="sky_2_man_work_finish";
	public static string Sound_s52_sky_2_open="sky_2_open";
	public static string Sound_s52_sky_2_put_handle="sky_2_put_handle";
	public static string Sound_s52_sky_2_right_to_idle="sky_2_right_to_idle";
	public static string Sound_s52_sky_2_take_coin1="sky_2_take_coin1";
	public static string Sound_s52_sky_2_take_coin2="sky_2_take_coin2";
	public static string Sound_s52_hero_sky2_handle_totem="hero_sky2_handle_totem";
	public static string Sound_s52_hero_sky2_totem_back="hero_sky2_totem_back";

	public static string Sound_s53_sky_3_back_to_work_no_rope="sky_3_back_to_work_no_rope";
	public static string Sound_s53_sky_3_back_to_work_rope="sky_3_back_to_work_rope";
	public static string Sound_s53_sky_3_boss="sky_3_boss";
	public static string Sound_s53_sky_3_break="sky_3_break";
	public static string Sound_s53_sky_3_break_no_rope="sky_3_break_no_rope";
	/// <summary>
	/// Same value as Sound_s53_sky_3_hero_ratach1; the two fields are interchangeable.
	/// </summary>
	public static string Sound_s53_sky_3_sky_3_hero_ratach1="sky_3_hero_ratach1";
	public static string Sound_s53_sky_3_hero_pick_ratach="sky_3_hero_pick_ratach";
	public static string Sound_s53_sky_3_hero_ratach1="sky_3_hero_ratach1";
	public static string Sound_s53_sky_3_hero_rope_break="sky_3_hero_rope_break";
	public static string Sound_s53_sky_3_idle1_left="sky_3_idle1_left";
	public static string Sound_s53_sky_3_idle1_right="sky_3_idle1_right";
	public static string Sound_s53_sky_3_left_idle1="sky_3_left_idle1";
	public static string Sound_s53_sky_3_right_idle1="sky_3_right_idle1";
	public static string Sound_s53_sky_3_rope_no="sky_3_rope_no";
	public static string Sound_s53_sky_3_cuc_break_coin="sky_3_cuc_break_coin";
	public static string Sound_s53_sky_3_cuc_hello2="sky_3_cuc_hello2";
	public static string Sound_s53_sky_3_cuc_hello3="sky_3_cuc_hello3";
	public static string Sound_s53_sky_3_hero_ratach_2="sky_3_hero_ratach_2";
	public static string Sound_s53_sky_3_hero_ratach_break="sky_3_hero_ratach_break";
	public static string Sound_s53_sky_3_hero_ratach_break2="sky_3_hero_ratach_break2";
	public static string Sound_s53_sky_3_hero_ratach3="sky_3_hero_ratach3";
	public static string Sound_s53_sky_3_phone_down="sky_3_phone_down";
	public static string Sound_s53_sky_3_phone_popup="sky_3_phone_popup";

	public static string Sound_s54_sky_4_boss_in="sky_4_boss_in";
	public static string Sound_s54_sky_4_cart_1="sky_4_cart_1";
	public static string Sound_s54_sky_4_cart_in2="sky_4_cart_in2";
	public static string Sound_s54_sky_4_cart_out="sky_4_cart_out";
	public static string Sound_s54_sky_4_cart_rope="sky_4_cart_rope";
	public static string Sound_s54_sky_4_cart_rope_hook="sky_4_cart_rope_hook";
	public static string Sound_s54_sky_4_cart_try="sky_4_cart_try";
	public static string Sound_s54_sky_4_cart_try_hook="sky_4_cart_try_hook";
	public static string Sound_s54_sky_4_coin_door="sky_4_coin_door";
	public static string Sound_s54_sky_4_coin_pick="sky_4_coin_pick";
	public static string Sound_s54_sky_4_idle1_to_idle2="sky_4_idle1_to_idle2";
	public static string Sound_s54_sky_4_idle1_to_right="sky_4_idle1_to_right";
	public static string Sound_s54_sky_4_idle2_door="sky_4_idle2_door";
	public static string Sound_s54_sky_4_idle2_to_idle1="sky_4_idle2_to_idle1";
	public static string Sound_s54_sky_4_idle2_to_right="sky_4_idle2_to_right";
	public static string Sound_s54_sky_4_in_right="sky_4_in_right";
	public static string Sound_s54_sky_4_manuela="sky_4_manuela";
	public static string Sound_s54_sky_4_right_to_idle1="sky_4_right_to_idle1";
	/// <summary>
	/// Although grouped with s54, these fields hold sky_3_ names; lookup uses only the string
	/// value.
	/// </summary>
	public static string Sound_s54_sky_3_roll_loop="sky_3_roll_loop";
	public static string Sound_s54_sky_3_win="sky_3_win";
	public static string Sound_s54_sky_3_wrong="sky_3_wrong";
	public static string Sound_s54_sky_3_light_single="sky_3_light_single";

	public static string Sound_s55_sky_5_left1_part1 = "sky_5_left1_part1";
	public static string Sound_s55_sky_5_left1_part2 = "sky_5_left1_part2";
	public static string Sound_s55_sky_5_left2_part2 = "sky_5_left2_part2";
	public static string Sound_s55_sky_5_left3 = "sky_5_left3";
	public static string Sound_s55_sky_5_right1 = "sky_5_right1";
	public static string Sound_s55_sky_5_right2 = "sky_5_right2";

	public static string Sound_s56_sky_6_anyfruit_catch_anyfruit = "sky_6_anyfruit_catch_anyfruit";
	public static string Sound_s56_sky_6_anyfruit_throw = "sky_6_anyfruit_throw";
	public static string Sound_s56_sky_6_band_idle_to_idle1 = "sky_6_band_idle_to_idle1";
	public static string Sound_s56_sky_6_band_idle_to_left = "sky_6_band_idle_to_left";
	public static string Sound_s56_sky_6_boss_in = "sky_6_boss_in";
	public static string Sound_s56_sky_6_burp_food_finish = "sky_6_burp_food_finish";
	public static string Sound_s56_sky_6_burp_wrong = "sky_6_burp_wrong";
	public static string Sound_s56_sky_6_burps_win = "sky_6_burps_win";
	public static string Sound_s56_sky_6_C = "sky_6_C";
	public static string Sound_s56_sky_6_D = "sky_6_D";
	public static string Sound_s56_sky_6_E = "sky_6_E";
	public static string Sound_s56_sky_6_F = "sky_6_F";
	public static string Sound_s56_sky_6_G = "sky_6_G";
	public static string Sound_s56_sky_6_tape_down = "sky_6_tape_down";
	public static string Sound_s56_sky_6_hero_apple = "sky_6_hero_apple";
	public static string Sound_s56_sky_6_hero_chips = "sky_6_hero_chips";
	public static string Sound_s56_sky_6_hero_coke = "sky_6_hero_coke";
	public static string Sound_s56_sky_6_hero_melon = "sky_6_hero_melon";
	public static string Sound_s56_sky_6_hero_pear = "sky_6_hero_pear";
	public static string Sound_s56_sky_6_idle1_to_band = "sky_6_idle1_to_band";
	public static string Sound_s56_sky_6_idle1_to_left = "sky_6_idle1_to_left";
	public static string Sound_s56_sky_6_idle1_to_right = "sky_6_idle1_to_right";
	public static string Sound_s56_sky_6_left_to_idle1 = "sky_6_left_to_idle1";
	public static string Sound_s56_sky_6_right_to_idle1 = "sky_6_right_to_idle1";
	public static string Sound_s56_sky_6_song = "sky_6_song";
	public static string Sound_s56_sky_6_song_idle_to_idle1 = "sky_6_song_idle_to_idle1";
	public static string Sound_s56_sky_6_song_idle_to_left = "sky_6_song_idle_to_left";
	public static string Sound_s56_sky_6_tape = "sky_6_tape";

	public static string Sound_s57_sky_7_finish = "sky_7_finish";
	public static string Sound_s57_sky_7_give_flowers = "sky_7_give_flowers";
	public static string Sound_s57_sky_7_go_left = "sky_7_go_left";
	public static string Sound_s57_sky_7_idle_to_out = "sky_7_idle_to_out";
	public static string Sound_s57_sky_7_loss = "sky_7_loss";
	public static string Sound_s57_sky_7_open = "sky_7_open";
	public static string Sound_s57_sky_7_out_to_idle = "sky_7_out_to_idle";
	public static string Sound_s57_sky_7_win = "sky_7_win";

	public static string Sound_s59_sky_8_finish = "sky_8_finish";
	public static string Sound_s59_sky_8_flower1 = "sky_8_flower1";
	public static string Sound_s59_sky_8_flower2 = "sky_8_flower2";
	public static string Sound_s59_sky_8_flower3 = "sky_8_flower3";
	public static string Sound_s59_sky_8_open = "sky_8_open";
	public static string Sound_s59_sky_8_open_gate = "sky_8_open_gate";

	public static string Sound_s60_sky_9_open1 = "sky_9_open1";
	public static string Sound_s60_sky_9_move_fog = "sky_9_move_fog";
	public static string Sound_s60_sky_9_red_light = "sky_9_red_light";
	public static string Sound_s60_sky_9_go_to_balloon = "sky_9_go_to_balloon";
	public static string Sound_s60_sky_9_throw_bags = "sky_9_throw_bags";
	public static string Sound_s60_sky_9_open_door = "sky_9_open_door";
	public static string Sound_s60_sky_9_throw_mustache = "sky_9_throw_mustache";
	public static string Sound_s60_sky_9_open2_WithSwooshSound = "sky_9_open2_WithSwooshSound";
	public static string Sound_s60_sky_9_open3_WithSwooshSound = "sky_9_open3_WithSwooshSound";

	public static string Sound_s61_sky_9_finish = "sky_9_finish";
	public static string Sound_s61_sky_9_go_left1 = "sky_9_go_left1";
	public static string Sound_s61_sky_9_go_left2 = "sky_9_go_left2";
	public static string Sound_s61_sky_9_open4_WithSwooshSound = "sky_9_open4_WithSwooshSound";
	public static string Sound_s61_sky_9_open5_WithSwooshSound = "sky_9_open5_WithSwooshSound";
	public static string Sound_s61_sky_9_open6_WithSwooshSound = "sky_9_open6_WithSwooshSound";
	public static string Sound_s61_sky_9_take_flower1 = "sky_9_take_flower1";
	public static string Sound_s61_sky_9_take_flower2 = "sky_9_take_flower2";
	public static string Sound_s61_sky_9_take_flower3 = "sky_9_take_flower3";
	public static string Sound_s61_sky_9_take_flower4 = "sky_9_take_flower4";
	public static string Sound_s61_sky_9_think = "sky_9_think";

	/// <summary>
	/// Last entry of the name table. Everything below is the playback state and the methods that
	/// resolve these names.
	/// </summary>
	public static string Sound_s62_office3_sounds = "office3_sounds";


	#endregion	


	/// <summary>
	/// Each flag records that its Pause method found the source playing and paused it. The matching
	/// Continue method unpauses only when its flag is set, and PrepareAudioForScreen resets all
	/// four to false, so a source paused on one screen is not resumed by a Continue call after a
	/// screen change. The background source has no flag.
	/// </summary>
	private bool mSoundGeneral1IsPaused;
	private bool mSound1IsPaused;
	private bool mSound2IsPaused;
	private bool mSound3IsPaused;

	/// <summary>
	/// Created by Initialize and null before it, so any method that touches a source throws a
	/// NullReferenceException if Initialize has not run. soundsAudioSource receives PlayOneShot
	/// calls, soundsAudioSource2 and soundsAudioSource3 each hold one assigned clip with optional
	/// loop and delay, and the general source plays clips from generalSounds only.
	/// </summary>
	private AudioSource soundsAudioGenerealSource;
	private AudioSource soundsAudioSource;
	private AudioSource soundsAudioSource2;
    private AudioSource soundsAudioSource3;
    /// <summary>
    /// Carries background or party music. Its volume is always a requested level multiplied by the
    /// player's musicVolume, which GetBackgroundMusicVolume reverses.
    /// </summary>
    private AudioSource backgroundMusicAudioSource;
	/// <summary>
	/// Clips of the screen folder most recently loaded by PrepareAudioForScreen. This is the first
	/// array searched by PlaySound, PlaySound2 and PlaySound3, and the -1 branch of
	/// PlayBackgroundMusicScreen reads from it too.
	/// </summary>
	private AudioClip[] sounds;
	/// <summary>
	/// Null except between PreparePipesAudio and UnLoadPipesAudio. It is searched only when a name
	/// is missing from sounds, so a name present in both arrays always plays the screen's copy.
	/// </summary>
	private AudioClip[] pipeSounds;
	/// <summary>
	/// Loaded at most once, by PrepareGeneralSounds, and not released by any method of this class,
	/// so general clips stay loaded across screen changes.
	/// </summary>
	private AudioClip[] generalSounds;

	/// <summary>
	/// Maps a screen index to a Resources folder name. There are 66 entries: index 0 is
	/// OpeningScreen, 1 is IntroMovie, 2 to 40 are Screen1 to Screen39, 41 to 43 are BirdGame,
	/// NumbersGame and RiverGame, and 44 to 65 are Screen43 to Screen64. An index outside 0..65
	/// throws IndexOutOfRangeException wherever it is used.
	/// </summary>
	private string[] ScreenNames = new string[]
	{ 
		"OpeningScreen",
		"IntroMovie",
		"Screen1",
		"Screen2",
		"Screen3",
		"Screen4",
		"Screen5",
		"Screen6",
		"Screen7",
		"Screen8",
		"Screen9",
		"Screen10",
		"Screen11",
		"Screen12",
		"Screen13",
		"Screen14",
		"Screen15",
		"Screen16",
		"Screen17",
		"Screen18",
		"Screen19",
		"Screen20",
		"Screen21",
		"Screen22",
		"Screen23",
		"Screen24",
		"Screen25",
		"Screen26",
		"Screen27",
		"Screen28",
		"Screen29",
		"Screen30",
		"Screen31",
		"Screen32",
		"Screen33",
		"Screen34",
		"Screen35",
		"Screen36",
		"Screen37",
		"Screen38",
		"Screen39",
		"BirdGame",
		"NumbersGame",
		"RiverGame",
		"Screen43",
		"Screen44",
		"Screen45",
		"Screen46",
		"Screen47",
		"Screen48",
		"Screen49",
		"Screen50",
		"Screen51",
		"Screen52",
		"Screen53",
		"Screen54",
		"Screen55",
		"Screen56",
		"Screen57",
		"Screen58",
		"Screen59",
		"Screen60",
		"Screen61",
		"Screen62",
		"Screen63",
		"Screen64"
	};

	/// <summary>
	/// Protected, so code outside this class and its subclasses cannot create an instance with new;
	/// the instance comes through the Singleton base.
	/// </summary>
	protected AudioManager()
	{
	}


	/// <summary>
	/// Must be called once before any play, pause or stop method. Each call adds five more
	/// AudioSource components to this GameObject and points the fields at the new ones, so a second
	/// call leaves the earlier sources attached but no longer reachable from these fields.
	/// </summary>
	public void Initialize()
	{
        // Drops the references without unloading, so the next PrepareAudioForScreen call finds no
        // previous screen clips to release and the pipe fallback is off until PreparePipesAudio
        // runs.
        sounds = null;
        pipeSounds = null;

        // The general source is added first; the order only decides which component each field
        // refers to, and every source starts with Unity's default settings.
        soundsAudioGenerealSource = gameObject.AddComponent<AudioSource> ();
		soundsAudioSource = gameObject.AddComponent<AudioSource>();
        soundsAudioSource2 = gameObject.AddComponent<AudioSource>();
        soundsAudioSource3 = gameObject.AddComponent<AudioSource>();
        backgroundMusicAudioSource = gameObject.AddComponent<AudioSource>();

        // Loads the General folder now, so PlayGeneralSound works right after Initialize without a
        // screen having been prepared.
        PrepareGeneralSounds();
	}



    /// <summary>
    /// Idempotent: the General folder is loaded only while generalSounds is null, so calling this
    /// again, including through a second Initialize, does not reload or duplicate clips.
    /// </summary>
    public void PrepareGeneralSounds()
    {
        if (generalSounds == null)
        {
            Debug.Log("Loading general sounds");
            // LoadAll returns every AudioClip under Resources/General, including subfolders, as
            // one array. An empty folder gives a zero-length array, which is not null, so later
            // calls still skip the load.
            generalSounds = Resources.LoadAll<AudioClip>("General");
            Debug.Log("Number of general sounds loaded: " + generalSounds.Length);
        }
    }


    /// <summary>
    /// Loads the Pipes folder once and keeps it until UnLoadPipesAudio. While loaded, these clips
    /// act as a fallback for PlaySound, PlaySound2 and PlaySound3 on every screen.
    /// </summary>
    public void PreparePipesAudio()
    {
        // The null check makes repeated calls free. A reload happens only after UnLoadPipesAudio
        // has set the array back to null.
        if (pipeSounds == null)
        {
            Debug.Log("Loading sounds for pipes screens");
            pipeSounds = Resources.LoadAll<AudioClip>("Pipes");
            Debug.Log("Number of sounds loaded: " + pipeSounds.Length);
        }
    }


    /// <summary>
    /// Releases the pipe clips and switches the fallback off. Calling it when nothing is loaded
    /// does nothing, and PreparePipesAudio can load the folder again afterwards.
    /// </summary>
    public void UnLoadPipesAudio()
    {
        if (pipeSounds != null)
        {
            Debug.Log("UnLoading " + pipeSounds.Length + " pipes sounds");

            // Each clip is unloaded and its slot cleared before the array itself is dropped, so no
            // part of this class keeps a reference to the released assets.
            for (int i = 0; i < pipeSounds.Length; i++)
            {
                Resources.UnloadAsset(pipeSounds[i]);
                pipeSounds[i] = null;
            }

            // With pipeSounds null, the Play methods skip the fallback search, because they test
            // for null before calling GetSound on this array.
            pipeSounds = null;
        }
    }



    /// <summary>
    /// Call on every screen change. It releases the previous screen's clips, loads the folder
    /// ScreenNames[screenIndex] into sounds and clears every pause flag. For example, screenIndex 2
    /// loads Resources/Screen1 and screenIndex 41 loads Resources/BirdGame. The index must be
    /// within 0..65.
    /// </summary>
    public void PrepareAudioForScreen(int screenIndex, bool keepBackgroundMusic)
    {
        // Skipped on the first call after Initialize, because Initialize leaves sounds null.
        if (sounds != null)
        {
            Debug.Log("UnLoading " + sounds.Length + " sounds for previous screen");

            for (int i = 0; i < sounds.Length; i++)
            {
                // Every clip except backround_music is unloaded. That one clip is kept only when
                // keepBackgroundMusic is true, so music started from it through
                // PlayBackgroundMusicScreen(-1) can keep its audio data across the change. With
                // keepBackgroundMusic false, it is unloaded like the rest.
                if( (sounds[i].name != "backround_music") || (!keepBackgroundMusic))
                {
                    Resources.UnloadAsset(sounds[i]);
                }

                // The slot is cleared even for a clip that stayed loaded; from here on, only the
                // background source holds that clip.
                sounds[i] = null;
            }

            // sounds stays null until the load below, so a Play call made in between searches
            // nothing and falls through to the pipes array.
            sounds = null;
        }

        Debug.Log("Loading sounds for screen " + screenIndex);

        // No offset is applied here. This differs from PlayBackgroundMusicScreen, which reads
        // ScreenNames[screenIndex + 1] for the same index value.
        string _screenName = ScreenNames[screenIndex];

        // Replaces the array wholesale. A folder with no clips yields an empty array, so every
        // later lookup on this screen misses sounds and tries pipeSounds.
        sounds = Resources.LoadAll<AudioClip>(_screenName);

        Debug.Log("Number of sounds loaded: " + sounds.Length);
        // Resets the flags of all four effect sources, so a Continue call made after the change
        // does nothing for sources paused earlier, even though those sources are still paused.
        mSound1IsPaused = false;
        mSound2IsPaused = false;
        mSound3IsPaused = false;

		mSoundGeneral1IsPaused = false;
	}


    /// <summary>
    /// AudioSource.isPlaying is false while the source is paused or stopped, and also when sounds
    /// were disabled so Play was never called.
    /// </summary>
    public bool IsBackgroundMusicPlaying()
    {
        return backgroundMusicAudioSource.isPlaying;
    }

    
    /// <summary>
    /// Returns the requested level without the player's scaling, the inverse of what
    /// BackgroundMusicVolumeChange and the play methods store. For example, with musicVolume 0.5
    /// and a source volume of 0.25 it returns 0.5. During a DOFade it reports the current
    /// in-between volume.
    /// </summary>
    public float GetBackgroundMusicVolume()
    {
        // A player music volume of zero would make the division below meaningless, so zero is
        // returned instead.
        if (GameManager.Instance.playerData.general.musicVolume == 0)
        {
            return 0f;
        }

        return (backgroundMusicAudioSource.volume / GameManager.Instance.playerData.general.musicVolume);
    }

    
    /// <summary>
    /// toVolume is a level from 0 to 1 that is scaled by the player's musicVolume before it is
    /// applied. For example, toVolume 0.4 with musicVolume 0.5 sets or fades to 0.2.
    /// </summary>
    public void BackgroundMusicVolumeChange(float toVolume, float effectTime)
    {
        // Exactly zero applies the volume at once; any other value goes through a tween instead.
        if (effectTime == 0f)
        {
            backgroundMusicAudioSource.volume = toVolume * GameManager.Instance.playerData.general.musicVolume;
        }
        else
        {
            // DOFade tweens the source's volume from its current value to the target over
            // effectTime seconds, so GetBackgroundMusicVolume called mid-fade returns an
            // in-between level.
            backgroundMusicAudioSource.DOFade(toVolume * GameManager.Instance.playerData.general.musicVolume, effectTime);
        }
    }


    /// <summary>
    /// With an index, the clip is loaded from the folder one position further along ScreenNames;
    /// for example, screenIndex 2 reads ScreenNames[3] and loads Screen2/backround_music. The valid
    /// range is 0..64. With the default -1, the backround_music clip already held in the current
    /// sounds array is used instead.
    /// </summary>
    public void PlayBackgroundMusicScreen(int screenIndex = -1, float volume = 1f, bool loop = true)
    {
        if (screenIndex != -1)
        {
            // The path is the folder name plus the fixed asset name backround_music, spelled as it
            // is here, so the asset must carry that exact name.
            string _bgFilePath = ScreenNames[screenIndex + 1] + "/" + "backround_music";
            AudioClip _soundClip = Resources.Load<AudioClip>(_bgFilePath);

            // Clip, volume and loop are assigned even when sounds are disabled.
            // ContinueBackgroundMusicScreen can then start this music later without loading it
            // again.
            backgroundMusicAudioSource.clip = _soundClip;
            backgroundMusicAudioSource.volume = volume * GameManager.Instance.playerData.general.musicVolume;
            backgroundMusicAudioSource.loop = loop;

            // Only the start of playback depends on the setting; everything before it has already
            // been stored on the source.
            if (GameManager.Instance.playerData.general.soundsEnabled)
            {
                backgroundMusicAudioSource.Play();
            }
        }
        else
        {
            // Depends on PrepareAudioForScreen having loaded the current folder. If sounds is null
            // or holds no backround_music, GetSound returns null and the source keeps its previous
            // clip and settings untouched.
            AudioClip _soundClip = GetSound(sounds, "backround_music");

            if (_soundClip != null)
            {
                backgroundMusicAudioSource.clip = _soundClip;
                backgroundMusicAudioSource.volume = volume * GameManager.Instance.playerData.general.musicVolume;
                backgroundMusicAudioSource.loop = loop;

                if (GameManager.Instance.playerData.general.soundsEnabled)
                {
                    backgroundMusicAudioSource.Play();
                }
            }
        }
    }


    /// <summary>
    /// Pauses only the three effect sources, through PauseSound, PauseSound1 and PauseSound2 (which
    /// act on soundsAudioSource, soundsAudioSource2 and soundsAudioSource3). The general and
    /// background sources are left running.
    /// </summary>
    public void PauseAllSounds()
    {
		PauseSound();
		PauseSound1 ();
		PauseSound2();
	}

	/// <summary>
	/// Calls all four Continue methods, the general one included. Each one acts only if its own
	/// flag was set by its Pause method, so sources that were not paused that way are left alone.
	/// </summary>
	public void ContinueAllSounds()
	{
		ContinueGeneralSound ();
		ContinueSound ();
		ContinueSound2 ();
        ContinueSound3();
	}

	/// <summary>
	/// Stops only the music source. ContinueBackgroundMusicScreen can start the same clip again,
	/// since Stop keeps the clip assigned.
	/// </summary>
	public void StopBackgroundMusic()
	{
		backgroundMusicAudioSource.Stop ();
	}

	/// <summary>
	/// Calls Play on whatever clip the music source holds, keeping its last volume and loop
	/// settings. It does nothing when sounds are disabled, and it has no paused flag to consult.
	/// </summary>
	public void ContinueBackgroundMusicScreen()
	{
		if (GameManager.Instance.playerData.general.soundsEnabled) 
		{
			backgroundMusicAudioSource.Play ();
		}
	}

	/// <summary>
	/// Stops the four effect sources but leaves the background music playing. The pause flags are
	/// not changed here.
	/// </summary>
	public void StopAllSound()
	{
		StopGeneralSound ();
		StopSound ();
		StopSound2 ();
        StopSound3();
	}



    /// <summary>
    /// Unlike PlayBackgroundMusicScreen, the clip and settings are stored only when sounds are
    /// enabled, so with sounds off the music source keeps its previous clip. Looping is always on.
    /// </summary>
    public void PlayPartyMusicScreen(float volume)
    {
        if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
        {
            // Loads an asset named party_music from the Resources root rather than from a screen
            // folder; if it is missing, the source is left as it was.
            AudioClip _soundClip = Resources.Load("party_music", typeof(AudioClip)) as AudioClip;

            if (_soundClip != null)
            {
                backgroundMusicAudioSource.clip = _soundClip;
                backgroundMusicAudioSource.loop = true;
                // The same scaling as the other music methods, so GetBackgroundMusicVolume returns
                // the volume argument given here.
                backgroundMusicAudioSource.volume = volume * GameManager.Instance.playerData.general.musicVolume;

                backgroundMusicAudioSource.Play();
            }
        }
    }


    /// <summary>
    /// Resolves the name in the current screen clips first and then in the pipe clips, and plays it
    /// as a one-shot. The source's own clip, loop and volume settings are left unchanged, and
    /// overlapping calls layer instead of cutting each other off.
    /// </summary>
    public void PlaySound(string sound)
    {
        // With sounds disabled, nothing is looked up or played; the call returns silently.
        if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
        {
            AudioClip _soundClip = GetSound(sounds, sound);

            // The fallback search runs only while pipe clips are loaded, so a name missing from
            // the screen folder makes no sound unless PreparePipesAudio has run.
            if (_soundClip == null && pipeSounds != null)
            {
                _soundClip = GetSound(pipeSounds, sound);
            }

            if (_soundClip != null)
            {
                // The second argument scales this one shot only. soundsVolume is applied directly,
                // with no per-call volume multiplier.
                soundsAudioSource.PlayOneShot(_soundClip, Singleton<GameManager>.Instance.playerData.general.soundsVolume);
            }
        }
    }

	/// <summary>
	/// Searches only generalSounds, never the screen or pipe arrays. It replaces the single clip on
	/// the general source, so a new call cuts off whatever the previous call was playing.
	/// </summary>
	public void PlayGeneralSound(string sound, bool loop = false)
	{
		if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
		{
            AudioClip _soundClip = GetSound(generalSounds, sound);

			if (_soundClip != null)
			{
				// loop is set on every call, so a looping general sound keeps going until
				// StopGeneralSound or the next PlayGeneralSound replaces it.
				soundsAudioGenerealSource.loop = loop;
				soundsAudioGenerealSource.clip = _soundClip;
				soundsAudioGenerealSource.volume = Singleton<GameManager>.Instance.playerData.general.soundsVolume;

				// The volume is the player's soundsVolume alone; this method has no per-call
				// volume parameter.
				soundsAudioGenerealSource.Play ();
			}
		}
	}

	/// <summary>
	/// Stops the general source without clearing mSoundGeneral1IsPaused.
	/// </summary>
	public void StopGeneralSound()
	{
		soundsAudioGenerealSource.Stop ();
		
	}

	/// <summary>
	/// Plays one clip on soundsAudioSource2, replacing the clip it had. Volume is the argument
	/// times soundsVolume; for example, volume 0.5 with soundsVolume 0.8 gives 0.4. pitch is
	/// written on every call, so the default of 1 restores normal pitch after a shifted call. A
	/// nonzero delay starts the clip after that many seconds.
	/// </summary>
	public void PlaySound2(string sound, bool loop = false, float delay = 0f, float volume = 1f, float pitch = 1f)
	{
		if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
		{
			AudioClip _soundClip = GetSound(sounds, sound);

			// A name is searched in the current screen clips first, then in the loaded pipe clips.
			if (_soundClip == null && pipeSounds != null)
			{
				_soundClip = GetSound(pipeSounds, sound);	
			}

			if (_soundClip != null)
			{
					// Clip, loop, pitch and volume are applied right away, even for a delayed
					// start, so another PlaySound2 call before the delay ends replaces the clip
					// the pending start will play.
					soundsAudioSource2.clip = _soundClip;
					soundsAudioSource2.loop = loop;
					soundsAudioSource2.pitch = pitch;
					soundsAudioSource2.volume = volume * Singleton<GameManager>.Instance.playerData.general.soundsVolume;
				
				// Exactly zero plays at once; any other value defers the start through a coroutine
				// on this component.
				if (delay == 0f)
				{
					soundsAudioSource2.Play ();
				}
				else
				{
					// Each call with a delay starts its own coroutine. StopSound2 does not cancel
					// a pending start, so that start still begins playback when its wait ends.
					StartCoroutine(PlaySound2Delayed(delay, volume));
				}


			}
		}
	}

	/// <summary>
	/// Works like PlaySound2 on soundsAudioSource3, but has no pitch parameter and never sets pitch
	/// on this source.
	/// </summary>
	public void PlaySound3(string sound, bool loop = false, float delay = 0f, float volume = 1f)
	{
		if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
		{
			AudioClip _soundClip = GetSound(sounds, sound);

			if (_soundClip == null && pipeSounds != null)
			{
				_soundClip = GetSound(pipeSounds, sound);	
			}

			if (_soundClip != null)
			{
				// Set before any delay, like PlaySound2, so the later start plays whatever clip
				// this source holds at that moment.
				soundsAudioSource3.clip = _soundClip;
                soundsAudioSource3.loop = loop;
                soundsAudioSource3.volume = volume * Singleton<GameManager>.Instance.playerData.general.soundsVolume;
				
				// Exactly zero means play now; otherwise PlaySound3Delayed starts the clip after
				// the wait.
				if (delay == 0f)
				{
					soundsAudioSource3.Play ();
				}
				else
				{
					// As with PlaySound2, StopSound3 does not cancel a pending delayed start.
					StartCoroutine(PlaySound3Delayed(delay, volume));
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless PauseGeneralSound set the flag. The flag is cleared before the settings
	/// check, so with sounds disabled the source stays paused and a later call will not retry.
	/// </summary>
	public void ContinueGeneralSound()
	{
		if (mSoundGeneral1IsPaused) 
		{
			mSoundGeneral1IsPaused = false;

			if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled) 
			{
				soundsAudioGenerealSource.UnPause ();
			}
		}
	}

	/// <summary>
	/// Resumes soundsAudioSource only if PauseSound paused it since the last screen change; the
	/// flag is cleared even when sounds are disabled, which leaves the source paused.
	/// </summary>
	public void ContinueSound()
	{
		if (mSound1IsPaused)
		{
			mSound1IsPaused = false;
			
			if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled) 
			{
				soundsAudioSource.UnPause();
			}
		}
	}

	/// <summary>
	/// Resumes soundsAudioSource2, paired with PauseSound1, which is the method that sets
	/// mSound2IsPaused.
	/// </summary>
	public void ContinueSound2()
	{
		if (mSound2IsPaused)
		{
			mSound2IsPaused = false;
			
			if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled) 
			{
				soundsAudioSource2.UnPause();
			}
		}
	}

    /// <summary>
    /// Resumes soundsAudioSource3, paired with PauseSound2, which is the method that sets
    /// mSound3IsPaused.
    /// </summary>
    public void ContinueSound3()
    {
        if (mSound3IsPaused)
        {
            mSound3IsPaused = false;

            if (Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
            {
                soundsAudioSource3.UnPause();
            }
        }
    }

	/// <summary>
	/// Pauses and flags only when the source is playing, so an idle or stopped source is not later
	/// unpaused by ContinueGeneralSound.
	/// </summary>
	public void PauseGeneralSound()
	{
		if (soundsAudioGenerealSource.isPlaying)
		{
			soundsAudioGenerealSource.Pause();
			mSoundGeneral1IsPaused = true;
		}
	}
	
	/// <summary>
	/// Pairs with ContinueSound; a source that is not playing leaves mSound1IsPaused unchanged.
	/// </summary>
	public void PauseSound()
	{
		if (soundsAudioSource.isPlaying)
		{
			soundsAudioSource.Pause();
			mSound1IsPaused = true;
		}
	}

	/// <summary>
	/// Acts on soundsAudioSource2 and sets mSound2IsPaused, which ContinueSound2 reads.
	/// </summary>
	public void PauseSound1 ()
	{
		if (soundsAudioSource2.isPlaying) 
		{
			soundsAudioSource2.Pause ();
			mSound2IsPaused = true;
		}
	}

	/// <summary>
	/// Acts on soundsAudioSource3 and sets mSound3IsPaused, which ContinueSound3 reads.
	/// </summary>
	public void PauseSound2()
	{
		if (soundsAudioSource3.isPlaying)
		{
			soundsAudioSource3.Pause();
			mSound3IsPaused = true;
		}
	}
	
	/// <summary>
	/// Stops soundsAudioSource. mSound1IsPaused is not cleared here; PrepareAudioForScreen is what
	/// resets it.
	/// </summary>
	public void StopSound()
	{
		soundsAudioSource.Stop();
	}
	
	/// <summary>
	/// Stops the current clip on soundsAudioSource2 but leaves any delayed start from PlaySound2
	/// pending.
	/// </summary>
	public void StopSound2()
	{
		soundsAudioSource2.Stop();
	}

    /// <summary>
    /// Stops the current clip on soundsAudioSource3 but leaves any delayed start from PlaySound3
    /// pending.
    /// </summary>
    public void StopSound3()
    {
        soundsAudioSource3.Stop();
    }
	
	/// <summary>
	/// Runs on this component, so the wait uses scaled game time and is cut short if the
	/// component's GameObject is disabled or destroyed. The soundsEnabled setting is not checked
	/// again after the wait.
	/// </summary>
	private IEnumerator PlaySound2Delayed(float delay, float volume)
	{
		// WaitForSeconds counts scaled time, so setting Time.timeScale to zero holds the start
		// back until time runs again.
		yield return new WaitForSeconds(delay);
		
		// The caller's volume is applied again after the wait, with soundsVolume as it is then.
		soundsAudioSource2.volume = volume * Singleton<GameManager>.Instance.playerData.general.soundsVolume;
		// Plays whatever clip soundsAudioSource2 holds when the wait ends, with the loop and pitch
		// from the latest PlaySound2 call.
		soundsAudioSource2.Play();
	}

	/// <summary>
	/// Same pattern as PlaySound2Delayed, applied to soundsAudioSource3.
	/// </summary>
	private IEnumerator PlaySound3Delayed(float delay, float volume)
	{
		yield return new WaitForSeconds(delay);

		// Recomputed after the wait, so a soundsVolume change made during the delay is applied;
		// for example, volume 0.5 with soundsVolume now 0.6 gives 0.3.
		soundsAudioSource3.volume = volume * Singleton<GameManager>.Instance.playerData.general.soundsVolume;
		soundsAudioSource3.Play();
	}

	/// <summary>
	/// Linear search by exact, case-sensitive name that returns the first match. A null array or a
	/// missing name gives null, which every caller treats as "play nothing".
	/// </summary>
	private AudioClip GetSound(AudioClip[] list, string sound)
	{
		AudioClip _result = null;

		// Lets callers pass sounds or pipeSounds while they are null, for example before any
		// screen is prepared, without checking first.
		if (list != null)
		{
			for (int i = 0; i < list.Length; ++i)
			{
				// Compares the asset name only, with no folder or extension. If two clips in one
				// array share a name, the earlier one in LoadAll's order always wins.
				if (list[i].name == sound)
				{
					_result = list[i];
					// Stops at the first hit, so the cost grows with the clip's position in the
					// array.
					break;
				}
			}
		}		
		
		// Still null when nothing matched; callers then leave their source untouched.
		return _result;
	}



}
