/*
 * Runs per-frame player logic for several characters in a DxLib side-scroller. Two key handlers
 * read each key's held state (hitkey) and press frame (trigger) to set jump velocities and state
 * codes in obj.stat. Two state routines then advance those states frame by frame from
 * obj.move_count or obj.slidecnt, spawning hitboxes, effects, sounds and spring gimmicks. All of
 * them share the parallel obj, hit and ef arrays indexed by entity id, and gimmick ids returned by
 * Action_gimic_set also index the obj arrays.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using DxLibDLL;

namespace Gardener
{
	partial class Garden
	{
		/// <summary>
		/// Per-frame input handler for one character: jump, held-item slide and the X-key family
		/// of moves (stat 28 float-up, stat 29 dive, stat 26 otherwise). Runs every frame while
		/// keys are held, so each branch is gated on trigger for the press frame.
		/// </summary>
		private void Action_mw_uniquekey_4(int num,double spd)
		{
			if (hitkey[DX.KEY_INPUT_Z] == 1)//ジャンプ
			{
				// The leap only starts from stat 10 on the press frame; it launches at vy -16.2
				// and 8 px per frame in the facing direction.
				if (trigger[DX.KEY_INPUT_Z] == 1 && obj.stat[num] == 10)
				{
					obj.vy[num] = -16.2;
					obj.vx[num] = 8.0 * obj.direct[num];
					obj.stat[num] = 5;
					obj.jumpcnt[num] = 1;
					Action_se_player("jump.wav");
					
					obj.control_count[num] = 1;
					obj.control_limit[num] = 12;
					obj.control_stop[num] = true;
					// jumpcnt ends at 31, not the 1 set above, so the hold branch (jumpcnt <= 16)
					// never extends this leap, while the jump branch below still accepts 31 and an
					// air jump can follow.
					obj.jumpcnt[num] = 31;
				}
				else if (hitkey[DX.KEY_INPUT_DOWN] == 1 && trigger[DX.KEY_INPUT_Z] == 1 &&
					obj.land[num] == true && !(obj.take_id[num] > -1))
				{
					//持っている場合のスライド
					Action_player_change(4, num);
					// Reached only when take_id is -1 or lower; stat 7 with slidecnt 1 is the pair
					// Action_mw_uniqueact_1 treats as the first slide frame, where it spawns the
					// slide hitbox.
					obj.slidecnt[num] = 1;
					obj.stat[num] = 7;
				}else if( (obj.jumpcnt[num] == 0||obj.jumpcnt[num]==31) && trigger[DX.KEY_INPUT_Z]==1 && obj.jump_num[num]<2){
					// jumpcnt 0 means the last frame ended on the ground and 31 means Z was
					// released in the air; with jump_num < 2 this allows at most two jumps before
					// landing resets the count.
					obj.jump_num[num]++;
					obj.vy[num] = Jump;
					obj.stat[num] = 5;
					obj.jumpcnt[num] = 1;
					//音声
					if (obj.jump_num[num] == 1){
						Action_se_player("jump.wav");
					} else//二段目エフェクト
					{
						//エフェクト
						int add_ef=Action_effect_appear(num,"air_jump.png",0,obj.x[num],obj.y[num]+24,0,0,obj.direct[num]);
						// The second-jump effect sits 24 px below the player and does not follow,
						// so it stays where the air jump began.
						ef.follow[add_ef]=false;
						
						ef.blend_pal[add_ef] = 192;
						Action_se_player("air_jump.wav");
					}
				}else if ( obj.jumpcnt[num]<=16 && obj.stat[num]==5){
					//ジャンプ処理
					if(obj.jumpcnt[num]<=6){
						// While Z stays held the jump speed is reapplied for counts 1–6; from 7 to
						// 16 gravity is left to slow the rise, and from 17 the branch no longer
						// runs.
						obj.vy[num] = Jump;
					}
					// A held jump never pushes downward: once vy reaches 0 it is pinned at 0 until
					// the hold window closes.
					if (obj.vy[num] >= 0) {
						//それ以上ジャンプ出来ない状態にする
						obj.vy[num] = 0;
					}
					obj.stat[num] = 5;
					
					obj.jumpcnt[num] ++;
				}
			}
			else
			{
				//慣性ジャンプの修正
				if (obj.land[num]==true)
				{
					//着地したらリセットする
					obj.jump_num[num] = 0;
					// Touching ground with Z released restores both jumps and makes jumpcnt 0
					// eligible for a fresh jump.
					obj.jumpcnt[num] = 0;
				}
				else
				{ /*ジャンプ不可*/
					// Releasing Z in the air ends any hold extension, and the value 31 still lets
					// the jump branch fire an air jump.
					obj.jumpcnt[num] = 31;
				}
			}
			//	フローター
			if (hitkey[DX.KEY_INPUT_X]==1 && trigger[DX.KEY_INPUT_X]==1 && hitkey[DX.KEY_INPUT_Z]==0 && hitkey[DX.KEY_INPUT_UP]==1 && obj.jump_num[num] <=2){
				// Float-up needs X pressed with Up held and Z not held; jump_num 3 makes the jump
				// branch's jump_num < 2 test fail until landing sets it back to 0.
				obj.stat[num] = 28;
				
				obj.move_count[num] = 0;
				obj.gravity[num] = false;

				obj.jump_num[num] = 3;
			}else if ( hitkey[DX.KEY_INPUT_X]==1 && trigger[DX.KEY_INPUT_X]==1 && hitkey[DX.KEY_INPUT_Z]==0 && hitkey[DX.KEY_INPUT_DOWN]==1 && obj.land[num]==false){
				// The dive is offered only in the air and turns gravity off; Action_mw_uniqueact_1
				// drives stat 29 with its own fall speed.
				obj.stat[num] = 29;
				
				obj.move_count[num] = 0;
				obj.gravity[num] = false;
			
			}else if( hitkey[DX.KEY_INPUT_X]==1 && trigger[DX.KEY_INPUT_X]==1 ){
					// In the air a plain X press leaves stat unchanged but still resets
					// move_count.
					if(obj.land[num]==true){obj.stat[num] = 26;}
					obj.move_count[num] = 0;
			}

		}

		/// <summary>
		/// Per-frame input handler for character 4. The jump here needs solid ground and no
		/// landing frame. Down+jump slides without the ground check used by character 3.
		/// </summary>
		private void Action_mw_uniquekey_5(int num,double spd)
		{
			if (hitkey[DX.KEY_INPUT_Z] == 1)//ジャンプ
			{
				// Unlike character 3's slide, this one has no ground or held-item check and no
				// character switch.
				if (hitkey[DX.KEY_INPUT_DOWN] == 1 && trigger[DX.KEY_INPUT_Z] == 1)
				{
					//足の向きに移動
					obj.slidecnt[num] = 1;
					obj.stat[num] = 7;
				}
				else if (obj.jumpcnt[num] == 0 && trigger[DX.KEY_INPUT_Z] == 1 && obj.land[num] == true && obj.landing[num] == false)
				{
					// A jump needs the ground and no landing frame, so only one jump per landing
					// is possible here; jump_num still counts it, and the sound plays only when it
					// becomes 1.
					obj.jump_num[num]++;
					obj.vy[num] = Jump;
					obj.stat[num] = 5;
					obj.jumpcnt[num] = 1;
					//音声
					if (obj.jump_num[num] == 1)
					{
						Action_se_player("jump.wav");
					}
				}
				else if (obj.jumpcnt[num] <= 5 + 8 * spd / 2 && obj.stat[num] == 5)
				{
					//ジャンプ処理
					if (obj.jumpcnt[num] <= 6 * spd / 2)
					{
						// The hold window scales with spd: at spd 2 the jump speed is reapplied up
						// to count 6 and held through 13; at spd 1 the limits are 3 and 9.
						obj.vy[num] = Jump;
					}
					// As in the other handler, a held jump is pinned at vy 0 once it stops rising.
					if (obj.vy[num] >= 0) {
						//それ以上ジャンプ出来ない状態にする
						obj.vy[num] = 0;
					}
					obj.stat[num] = 5;

					obj.jumpcnt[num]++;
				}
			}
			else
			{
				//慣性ジャンプの修正
				if (obj.land[num] == true)
				{
					//着地したらリセットする
					obj.jump_num[num] = 0;
					obj.jumpcnt[num] = 0;
				}
				else
				{ /*ジャンプ不可*/
					obj.jumpcnt[num] = 31;
				}
			}

			if (hitkey[DX.KEY_INPUT_X] == 1 && trigger[DX.KEY_INPUT_X] == 1)
			{
				//浮遊
				Action_player_change(3,num);
				
				// The character switch to 3 happens on every X press; stat 26 is set only on the
				// ground, and move_count is reset either way.
				if(obj.land[num]==true){obj.stat[num]=26;}
				obj.move_count[num] = 0;

				
				// mode 2 is the value Action_mw_uniqueact_1 reads to pick stat 2 when a slide
				// ends, so clearing it makes that exit choose stat 1.
				if(obj.mode[num]==2){
					obj.mode[num]=0;
				}
			}

			// The attack key switches back to character 3 and flags flict.
			if (hitkey[DX.KEY_INPUT_C] == 1)//攻撃
			{
				Action_player_change(3, num); 
				obj.flict[num] = true;
			}
		}

		//上下に足場があるか計算(direct=-1 or 1) 
		private bool Action_pratform_checker(int num,int direct)
		{
			// Converts the sprite's centre to a 32 px tile: x 100 gives (100 + 16) / 32 = 3.
			int map_x = ((int)obj.x[num] + 16) / 32;
			int map_y = ((int)obj.y[num] + 16) / 32;
			// Rows past 1024 return false without reading stage_collide.
			if(map_y+direct>1024){
				return false;
			}
			// Any collide value of 1 or more counts as a platform.
			if (st_data.stage_collide[map_x,map_y+direct]>=1)
			{
				return true;
			}else
			return false;
		}

		/// <summary>
		/// Per-frame state update for the special states of characters 0 and 2. Returns -1 to stop later
		/// attack handling for this frame and 0 to let it run.
		/// </summary>
		private int Action_mw_uniqueact_1(int num)
		{
			// add_ef is reused by the stat 27 and 29 branches for the effect each one spawns.
			int add_ef = 0;
			if (obj.stat[num] == 7)
			{
			
                // vx copies svx at the start of each slide frame, so a change to svx below takes
                // effect on the next frame.
                obj.vx[num] = obj.svx[num];
				if(obj.slidecnt[num]==1){
					// Only the first slide frame creates the hitbox and stores its id in s_hit_id,
					// so it can be disposed of when the slide ends.
					obj.s_hit_id[num] = Action_hit_appear(obj.element[num],num,obj.element[num],22,18,32,32,20);
					// Invincibility runs for 20 counts from inv_count 1 to inv_limit 20, matching
					// the 20-frame slide limit below.
					obj.invinsible[num] = true;
			        obj.inv_count[num] = 1;
			        obj.inv_limit[num] = 20;
					//hit移動処理
					hit.el_vx[obj.s_hit_id[num]] = 10.0 * obj.direct[num];
					hit.el_vy[obj.s_hit_id[num]] = -3.0;
					hit.power[obj.s_hit_id[num]] = 3;
					Action_se_player("sand_slide.wav");
				}
				// On counts 1–5 svx drops by one unit in the facing direction each frame; after
				// that it is held.
				if(obj.slidecnt[num]>=1 && obj.slidecnt[num]<=5){
					obj.svx[num]-=1.0*obj.direct[num];
				}
			
				// The slide ends at count 20 or as soon as the player leaves the ground, whichever
				// comes first.
				if( obj.slidecnt[num] >= 20 || obj.land[num]==false ){
					//スライド処理解除
					Action_hit_dispose(obj.s_hit_id[num]);
					
					// Mode 0 returns to stat 1 and mode 2 to stat 2; any other mode leaves stat as
					// it is.
					if(obj.mode[num]==0){
						obj.stat[num]=1;
					}else if (obj.mode[num]==2)
					{
						obj.stat[num]=2;
					}
					
					obj.svx[num] = 0;
					obj.slidecnt[num]=0;
					obj.s_hit_id[num]=0;
					
					// Invincibility is cleared only when dmg_count is 0, so damage invincibility
					// that is still running is not cut short.
					if (obj.dmg_count[num] == 0)
						obj.invinsible[num] = false;
					
					obj.inv_limit[num] = 0;
					obj.inv_count[num] = 0;
					
					// Both slide paths return -1, so no later attack starts during a slide frame.
					return -1;
				}else
				{
					obj.slidecnt[num]++;
					return -1;
				}
			}else if (obj.stat[num] == 26)
			{
				// The scan column and start row come from the sprite's centre tile, as in
				// Action_pratform_checker.
				int x = (int)((obj.x[num]+16)/32);
				int _y = (int)((obj.y[num]+16)/32);
				int tile;
				
				// Walks up map_collision from the player's own row toward the top, stopping before
				// row 0; the first magnet tile or solid tile found decides the outcome.
				for (int y=_y;y >0;y--) { 
					tile = map_collision[x,y];
					// Tile 16 pulls only while material 6 is held. vy falls by 1 per frame and is
					// capped at -6, so from rest it reaches -6 after six frames and stays there.
					if (tile == 16 && this.mat.material_num[6]>0) {
						obj.gravity[num] = false;
						obj.vy[num]-= 1.0;
						obj.vy[num] = Math.Max(-6.0, obj.vy[num]);
                        //エフェクト
                        if (obj.child_ef[num] == -1) { 
					        // The hand effect is created once while child_ef is -1 and follows 16
					        // px right and 32 px up; tile 16 shows frame 1 and tile 15 shows frame
					        // 0.
					        obj.child_ef[num] = Action_effect_appear(num, "magnethand.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
					        ef.follow[obj.child_ef[num]] = true;
					        ef.follow_x[obj.child_ef[num]] = 16;
					        ef.follow_y[obj.child_ef[num]] = -32;
					        ef.blender[obj.child_ef[num]] = 1;
					        ef.blend_pal[obj.child_ef[num]] = 192;
					        ef.animanual[obj.child_ef[num]] = true;
					        ef.anima_id[obj.child_ef[num]] = 1;
                        }
				        // The noise plays on every frame the pull is active.
				        Action_se_player("magnet_noise.wav");
						break;
					}else if(tile==15 && this.mat.material_num[5]>0){
						obj.gravity[num] = false;
						obj.vy[num]-= 1.0;
						obj.vy[num] = Math.Max(-6.0, obj.vy[num]);
						//エフェクト
						if (obj.child_ef[num]==-1) {
							obj.child_ef[num] = Action_effect_appear(num, "magnethand.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
							ef.follow[obj.child_ef[num]] = true;
							ef.follow_x[obj.child_ef[num]] = 16;
							ef.follow_y[obj.child_ef[num]] = -32;
							ef.blender[obj.child_ef[num]] = 1;
							ef.blend_pal[obj.child_ef[num]] = 192;
							ef.animanual[obj.child_ef[num]] = true;
							ef.anima_id[obj.child_ef[num]] = 0;
						}
						Action_se_player("magnet_noise.wav");
						break;
					}else if (Action_collide_converter(tile) != 0)
                    {
						// A solid tile between the player and any magnet tile blocks the pull and
						// restores gravity.
						obj.gravity[num] = true;
						break;
					}else if (y==1){
						// Reaching row 1 with no match also restores gravity.
						obj.gravity[num] = true;
					}
				}
                //該当が登場したら、該当の方向へ侵攻

				if(hitkey[DX.KEY_INPUT_X]==0){
					// Releasing X ends the pull: stat 6 in the air, 0 on the ground, with motion
					// stopped.
					obj.stat[num]=6;
					if(obj.land[num]==true){obj.stat[num]=0;}
					
					obj.gravity[num] = true;
					
					obj.move_count[num] = 0;
					obj.vx[num] = 0;
					obj.vy[num] = 0;
					
					
					//マテリアルを追加
					if (mat.material_num[5]>0)
					{
						// One unit moves from material 5 to 6 if any 5 is held, otherwise from 6
						// to 5, so each release swaps which magnet tile the next pull reacts to.
						mat.material_num[5]--;
						mat.material_num[6]++;
					}else
					{
						mat.material_num[5]++;
						mat.material_num[6]--;
					}
					

					// The hand effect is disposed of and child_ef reset to -1, so the next pull
					// creates a new one.
					if (obj.child_ef[num] != -1) { 
					Action_effect_dispose(obj.child_ef[num]);
					obj.child_ef[num]=-1;
					}
				}

				// Returns 0, unlike the other states, so later attack handling still runs during
				// the pull.
				return 0;
			}else if (obj.stat[num] == 27)
            {
                // Count 1 lunges forward with +10 in the facing direction and stays invincible
                // through count 27, past the move's end at 22.
                if (obj.move_count[num] == 1)
                {
						Action_se_player("slash_1.wav");
						obj.vx[num]+=obj.direct[num]*10.0;
						obj.vy[num]=0;
						obj.invinsible[num]=true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 27;
					var s = Action_hit_appear(obj.element[num],num,obj.element[num],12.0,0,64,64,9);
					hit.el_vx[s] = 6.0 * obj.direct[num];
					hit.el_vy[s] = -5.0;
   
                }
                // Count 5 turns the lunge into a rise at vy -16 with a tall 48×128 hitbox that
                // throws targets up and forward.
                if (obj.move_count[num] == 5)
                {
					obj.vx[num] = obj.direct[num];
                    obj.vy[num] = -16.0;
					var s = Action_hit_appear(obj.element[num],num,obj.element[num],24,16,48,128,17);//24 16
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = -10.0;
					hit.power[s] = 3;
                }
				// Count 15 stops the rise and shows the slash effect following 16 px lower.
				if(obj.move_count[num]==15){
					obj.vy[num] = 0;
					add_ef = Action_effect_appear(num,"slash_2.png",0,obj.x[num]+16*obj.direct[num],obj.y[num],0,0,obj.direct[num]);
					
					ef.follow[add_ef]=true;
					ef.follow_y[add_ef]=16;
					
					ef.blender[add_ef]=1;
					ef.blend_pal[add_ef]=192;
				}
				// Count 22 ends the move; as with the slide, invincibility stays on while
				// dmg_count is nonzero.
				if (obj.move_count[num] == 22)
                {
					obj.stat[num] = 0;
					obj.gravity[num] = true;
					
					if(obj.dmg_count[num]==0)
					obj.invinsible[num] = false;
					
					obj.inv_count[num] = 0;
					obj.inv_limit[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;//後発攻撃を起こさない、復帰硬直
            } else if (obj.stat[num] == 29)
            {
				// The first airborne dive frame plays the swing sound and falls at vy 32 with 10
				// counts of invincibility.
				if (obj.land[num]==false && obj.move_count[num] == 1)
                {
					Action_se_player("swing.wav");
					obj.invinsible[num]=true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 10;
					obj.vy[num]=32;
				}
				if(obj.land[num]==false && obj.move_count[num] == 2){
					// Each airborne frame that reaches count 2 is set back to 1, with vy and
					// invincibility renewed, so the count holds at 2 until the player lands.
					obj.move_count[num]=1;
                    obj.inv_count[num] = 1;
					obj.vy[num]=32;
				}
				// On the landing frame at count 2 the player stops and spawns the shockwave
				// effect, stored in child_ef for the trail below.
				if (obj.landing[num] == true && obj.move_count[num] == 2)
                {
					obj.land[num] = true;
					obj.vy[num]=0;
                	obj.vx[num]=0;

                    add_ef = Action_effect_appear(num,"slash_3.png",0,obj.x[num]+16*obj.direct[num],obj.y[num]+16,obj.direct[num]*24      ,0,obj.direct[num]);
                    obj.child_ef[num]=add_ef;
                    ef.blender[add_ef]=1;
                    ef.blend_pal[add_ef]=192;

			        // This hitbox is owned by the effect rather than the player, so it is placed
			        // relative to the effect.
			        var s=Action_hit_appear(obj.element[num],add_ef,(int)Elements_name.Effect,0.0,0.0,64,32,12);
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = -5.0;
					obj.inv_count[num] = 1;
					obj.inv_limit[num] = 20;
					Action_se_player("beat.wav");
				}
				// While the shockwave effect exists, a wave effect with its own hitbox is spawned
				// 16 px behind and above it on every frame from count 2.
				if (obj.child_ef[num]!=-1 && obj.move_count[num] >= 2){
					if (ef.exist[obj.child_ef[num]])
                {
					int orbit=obj.child_ef[num];
					
					add_ef = Action_effect_appear(num,"wave.png",0,ef.x[orbit]-16*ef.direct[orbit],ef.y[orbit]-16,0,0,ef.direct[orbit]);
					
					
					ef.blender[add_ef]=1;
					ef.blend_pal[add_ef]=192;
					
					int u=Action_hit_appear(obj.element[num],add_ef,(int)Elements_name.Effect,0.0,0.0,64,32,12);
					hit.el_vx[u] = 15.0 * obj.direct[num];
					hit.el_vy[u] = -5.0;
				}
				}

					
				// Count 5 starts a small hop: vy -8 with 1 px of forward speed.
				if(obj.move_count[num]==5){
					obj.vx[num]=obj.direct[num];
					obj.vy[num]=-8.0;
				}
                if (obj.move_count[num] >= 6 && obj.move_count[num] <= 17)
                {
                    //放物線を描く
                    obj.vy[num] += 1.5;
                    // Over counts 6–17 vy gains 1.5 per frame (-8 becomes 10 by count 17) while
                    // the player drifts 4 px per frame backward.
                    obj.vx[num] = -4.0 * obj.direct[num];
				}
				// child_ef is set to -1 without disposing of the effect, and move_count is left at
				// 128 rather than 0.
				if(obj.move_count[num]==18)
				{
					obj.stat[num] = 0;
					obj.gravity[num] = true;
					obj.flict[num]=true;
					obj.child_ef[num]=-1;
					obj.move_count[num] = 128;
				}
                return -1;//後発攻撃を起こさない、復帰硬直
            } else if (obj.stat[num] == 30)
            {
				// Count 1 turns gravity off and grants 35 counts of invincibility.
				if (obj.move_count[num] == 1)
                {
					obj.invinsible[num]=true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 35;
					obj.gravity[num] = false;
                }
				if(obj.move_count[num]>=1 && obj.move_count[num]<=10){
					obj.vx[num]=Max_speed*obj.direct[num];
				}
				// This runs after the dash line, so count 10 ends with vx 0 even though the 1–10
				// range set it to Max_speed.
				if(obj.move_count[num]==10)obj.vx[num]=0;
				if(obj.move_count[num]==7){
					add_ef = Action_effect_appear(num,"slash_4.png",0,obj.x[num],obj.y[num],0,0,obj.direct[num]);
					
					ef.follow[add_ef]=true;
					ef.follow_x[add_ef]=0;
					ef.follow_y[add_ef]=0;
					
					ef.blender[add_ef]=1;
					ef.blend_pal[add_ef]=192;
				}
				// The main hit lands on count 10 with a 128×96 box, power 4, lasting 16 counts.
				if(obj.move_count[num]==10){
					int time_limit = 16;//16
					var s = Action_hit_appear(obj.element[num],num,obj.element[num],0.0,0.0,128,96,time_limit);//128 96
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = -5.0;
					hit.power[s] = 4;
					Action_se_player("slash_2.wav");
				}
                if (obj.move_count[num] == 23)
                {
					obj.vx[num] = obj.direct[num];
                    obj.vy[num] = -12.0;
                }
                // Counts 24–35 add 2 per frame to vy: -12 from count 23 becomes 12 by count 35,
                // with a 4 px per frame backward drift.
                if (obj.move_count[num] >= 24 && obj.move_count[num] <= 35)
                {
                    obj.vy[num] += 2.0;
                    obj.vx[num] = -4.0 * obj.direct[num];
                }
                // The move ends at count 36 with gravity restored and move_count left at 128.
                if (obj.move_count[num] == 36)
                {
					obj.stat[num] = 0;
					obj.gravity[num] = true;
					obj.flict[num]=true;
					obj.move_count[num] = 128;
                }
                return -1;//後発攻撃を起こさない、復帰硬直
            }
            return 0;
		}

		/// <summary>
		/// Per-frame update for character 1: dash slide, backstep, spring, thrown spring, float
		/// hand, moonsault and dropped projectile.
		/// </summary>
		private int Action_mw_uniqueact_2(int num)
		{
			// The dash counter starts at 1 and is advanced by the count block below in the same
			// frame, so svx holds 12 in the facing direction until slidecnt reaches 12 at the top
			// of a frame.
			if (obj.stat[num] == 2)
			{
				if(obj.slidecnt[num]==0){
					obj.slidecnt[num]=1;
					Action_se_player("sand_slide.wav");
				}
				if(obj.slidecnt[num]>=1 && obj.slidecnt[num]<=11){
					obj.svx[num]=12.0*obj.direct[num];
				}
				// The dash ends with a little leftover speed of 3 px per frame in the facing
				// direction.
				if(obj.slidecnt[num]>=12){
					obj.stat[num]=1;
					obj.vx[num]=3.0*obj.direct[num];
					obj.svx[num]=0;
					obj.slidecnt[num]=0;
					obj.mode[num]=0;
					return 0;
				}
				obj.vx[num] = obj.svx[num];
			}
			else if (obj.slidecnt[num] > 1)
			{
				// In any state but 2 and 12, the else branch below clears slidecnt to 0 in the
				// same frame, so this 15 survives only into the backstep state.
				obj.svx[num] = 0;
				obj.slidecnt[num] = 15;
			}

			if (obj.stat[num] == 12)
			{
				// The first backstep frame cancels any dash and launches at vy -15.
				if (obj.move_count[num] == 1)
				{
					obj.slidecnt[num]=0;
					obj.mode[num]=0;
					obj.stepcnt[num]=0;
					obj.vy[num] = -15.0;
					Action_se_player("arrow.wav");
					return -1;
				}
				else
				{
					// Counts 2–15 add 1 to vy per frame (-15 becomes -1) while moving 15 px per
					// frame backward.
					if (obj.move_count[num] >= 1 && obj.move_count[num] <= 15)
					{
						obj.vy[num]+=1;
						obj.vx[num] = -15.0 * obj.direct[num];
					}
					// From count 16 the state becomes 6, but this frame still returns -1.
					if (obj.move_count[num] >= 16)
					{
						obj.stat[num] = 6;
					}
					// On a landing frame during the backstep, backward speed is set to 10.
					if (obj.landing[num] == true)
					{
						obj.vx[num] = -10.0 * obj.direct[num];
						
						C_write("step in\n");
					}
					
					C_write("back:" + obj.move_count[num] + "\n");
					return -1;
				}
			}else{
				// Leaving the dash or backstep in any other state drops the slide speed and
				// counter.
				if(obj.stat[num]!=2 && obj.stat[num]!=12 && obj.slidecnt[num]>=1){
					obj.svx[num] = 0;
					obj.slidecnt[num]=0;
				}
				// In stat 1, mode 2 is cleared to 0.
				if(obj.mode[num]==2 && obj.stat[num]==1){
					obj.mode[num]=0;
				}
			}
			//スライドカウント
			if (obj.slidecnt[num] >= 1)
			{
				// Only stat 2 reaches this block with slidecnt ≥ 1, since stat 12 has already
				// returned and every other state had slidecnt cleared above.
				obj.slidecnt[num]++;
				if (obj.slidecnt[num] >= 15 && obj.land[num]==true)
				{
					obj.stat[num] = 1;
					obj.svx[num] = 0;
					obj.slidecnt[num] = 0;
					obj.mode[num]=0;
					return 0;
				}else if (obj.land[num]==false)
				{
					// Leaving the ground mid-dash jumps the counter to 15, so the dash branch ends
					// on the next frame.
					obj.slidecnt[num] = 15;
					return 0;
				}
			}

			// The spring move runs from count 1 to 29 and returns -1 throughout.
			if (obj.stat[num] == 26){
				//スプリング
				if(obj.move_count[num]==1){
					//エフェクト
					var add_ef = Action_effect_appear(num,"spring_eff.png",0,obj.x[num]+32*obj.direct[num],obj.y[num],0,0,obj.direct[num]);
					ef.follow[add_ef]=true;
					ef.follow_x[add_ef]=16;
					ef.follow_y[add_ef]=-16;
					//hit
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],0.0,-32.0,80,80,3);
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = 0.0;
					hit.power[s] = 4;
				}
				if(obj.move_count[num]==5){
					// Count 5 keeps a tenth of the current speed: vx 12 becomes 1.2.
					obj.vx[num]=obj.vx[num]/10.0;
					//hit
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],0.0,0.0,80,80,10);
					// This hitbox is set to the "rotate" move type with a quarter-turn angle and
					// start angle and a radius of -32, launching targets up at vy -10.
					hit.move_type[s]="rotate";
					hit.move_angle[s]=Math.PI/2;
					hit.move_radius[s]=-32;
					hit.move_sang[s]=Math.PI/2;
					hit.el_vx[s] = 5.0 * obj.direct[num];
					hit.el_vy[s] = -10.0;
					hit.power[s] = 4;
					
				}
				if(obj.move_count[num]==15){
					obj.vx[num]=0;
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],32.0,0.0,64,64,8);
					hit.el_vx[s] = 5.0 * obj.direct[num];
					hit.el_vy[s] = -10.0;
					hit.power[s] = 4;
				}
				if(obj.move_count[num]==22){
				Action_se_player("kick_drum.wav");
				}
				// Frame 29 places a spring in front of the player without collision and ends the
				// move.
				if(obj.move_count[num]==29){
					// Action_gimic_set returns an index into the obj arrays, which is why the
					// spring's collide flag is set through obj.
					int spring = Action_gimic_set((int)Gimic_name.spring,obj.x[num]+32*obj.direct[num],obj.y[num],32,64);
					obj.collide[spring]=false;
					obj.stat[num]=0;
					obj.move_count[num]=0;
				}
				
				return -1;
			}else if(obj.stat[num]==27){
				// fx reads child_ef before count 1 replaces it; it is only used from count 10, by
				// which time it holds this move's effect.
				var fx=obj.child_ef[num];
				if(obj.move_count[num]==1){
					obj.child_ef[num]=Action_effect_appear(num,"spring_eff2.png",0,obj.x[num],obj.y[num],0,0,obj.direct[num]);
					var s=Action_hit_appear(obj.element[num],obj.child_ef[num],(int)Elements_name.Effect,0.0,0.0,64,64,26);
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = -24.0;
					hit.power[s] = 4;
				}
				if(obj.move_count[num]==10){
					// The thrown effect starts at vy -40 and gains 2.6 per frame over counts
					// 11–23, reaching -6.2, while drifting 2.6 px per frame backward.
					ef.vx[fx]=-2.6*obj.direct[num];
					ef.vy[fx]=-40.0;
					Action_se_player("throw.wav");
				}
				if(obj.move_count[num]>=11 && obj.move_count[num]<=23){
					ef.vy[fx]+=2.6;
				}
				if(obj.move_count[num]==26){
					// If a gimmick already occupies the landing spot, no spring is placed; the
					// move still ends at count 30.
					if(Action_gimic_check((int)ef.x[fx],(int)ef.y[fx])>=1){
						return -1;
					}
					var spring=Action_gimic_set((int)Gimic_name.spring,ef.x[fx],ef.y[fx],32,64);
					var s=Action_hit_appear((int)Elements_name.Gimic,spring,(int)Elements_name.Gimic,0,0,64,64,8);
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = 0;
					hit.power[s] = 4;
					
					// The new spring slides 3 px per frame backward with collision off.
					obj.vx[spring]=-3.0*obj.direct[num];
					obj.collide[spring]=false;
				}
				if(obj.move_count[num]==30){
					obj.stat[num]=0;
					obj.move_count[num]=0;
				}
				return -1;
			}else if(obj.stat[num]==28){
				var fx=obj.child_ef[num];
				// On the ground the forward speed drops by 1 per frame and is then zeroed: 3.5
				// becomes 2.5, 1.5, 0.5, -0.5, then 0.
				if(obj.land[num]){
					obj.flict[num]=true;
					obj.mode[num]=0;
					if(obj.vx[num]*obj.direct[num]>0){
						obj.vx[num]-=1.0*obj.direct[num];
					}else{
						obj.vx[num]=0;
					}
				}
				
				
				if(obj.move_count[num]==1){
					// The hand effect follows 96 px ahead; its id stays in the local fx and is not
					// stored in child_ef.
					fx= Action_effect_appear(num,"magic_hand.png",0,obj.x[num],obj.y[num],0,0,obj.direct[num]);
					ef.follow[fx]=true;
					ef.follow_x[fx]=96;
					ef.follow_y[fx]=0;
					// Counts 1, 4, 5 and 7 place hitboxes at offsets 40, 72, 120 and 128, so the
					// hit area moves outward with the hand.
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],40.0,0.0,128,48,5);
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = 0.0;
					hit.power[s] = 2;
					
					Action_se_player("beat.wav");
				}
				if(obj.move_count[num]==4){
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],72.0,0.0,128,48,1);
					hit.el_vx[s] = 30.0 * obj.direct[num];
					hit.el_vy[s] = 0.0;
					hit.power[s] = 2;
				}
				if(obj.move_count[num]==5){
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],120.0,0.0,128,48,2);
					hit.el_vx[s] = 20.0 * obj.direct[num];
					hit.el_vy[s] = 0.0;
					hit.power[s] = 2;
				}
				if(obj.move_count[num]==7){
					var s=Action_hit_appear(obj.element[num],num,obj.element[num],128.0,0.0,128,48,5);
					hit.el_vx[s] = 10.0 * obj.direct[num];
					hit.el_vy[s] = 0.0;
					hit.power[s] = 2;
				}
				if(obj.move_count[num]==31){
					obj.stat[num]=0;
					obj.move_count[num]=0;
				}
				
				return -1;
			}else if(obj.stat[num]==29){
				// Writes the moonsault count to the debug console each frame.
				C_write("Moon conunt-"+obj.move_count[num]+"\n");
				var _start=-Math.PI/20;
				var radius = 38;
				obj.vy[num]+=1.5;
				// Gravity adds 1.5 per frame, and fall speed is capped at 13 × 1.6 = 20.8.
				obj.vy[num]=Math.Min(obj.vy[num],13.0*1.6);
				// The effect angle starts at -π/20 and advances a quarter-turn step per count
				// range: +π/4 at 5–6, up to +3π/2 at 17–18; from 19 it returns to -π/20.
				if(obj.move_count[num]<5){
					// Frames 1–4 keep -π/20.
				}else if(obj.move_count[num]<7){
					_start+=Math.PI/4;
				}else if(obj.move_count[num]<9){
					_start+=Math.PI/2;
				}else if(obj.move_count[num]<13){
					_start+=Math.PI*3/4;
				}else if(obj.move_count[num]<15){
					_start+=Math.PI;
				}else if(obj.move_count[num]<17){
					_start+=Math.PI*5/4;
				}else if(obj.move_count[num]<19){
					_start+=Math.PI*3/2;
				}
				// The effect circles 38 px around the player, mirrored by direction: at count 1
				// facing right it sits at about (-37.5, -5.9).
				var _new_x=Math.Cos(_start)*radius*-obj.direct[num];
				var _new_y=Math.Sin(_start)*radius;
				//エフェクト
				int add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				
				// Gravity was applied above, so the launch at vy -32 overrides it on this frame.
				if(obj.move_count[num]==1)
				{
					obj.vx[num]=-6.0*obj.direct[num];
					obj.vy[num]=-32.0;
					obj.invinsible[num]=true;
					obj.inv_count[num]=1;
					obj.inv_limit[num]=60;
					
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],-16,48,64,48,4);
					hit.el_vx[_s] = 20.0 * obj.direct[num];
					hit.el_vy[_s] = 10.0;
					hit.power[_s] = 1;
					Action_se_player("swing.wav");
				}
				if(obj.move_count[num]==5){
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],16,48,64,48,2);
					hit.el_vx[_s] = 20.0 * obj.direct[num];
					hit.el_vy[_s] = 10.0;
					hit.power[_s] = 1;
					
					// The extra trailing effect sits π/360 × 45 = π/8 behind the current angle.
					_start-=Math.PI/360*10*9/4*2;
					_new_x=Math.Cos(_start)*radius*-obj.direct[num];
					_new_y=Math.Sin(_start)*radius;
				//エフェクト
				add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				}
				if(obj.move_count[num]==7){
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],48,16,48,64,2);
					hit.el_vx[_s] = 10.0 * obj.direct[num];
					hit.el_vy[_s] = -30.0;
					hit.power[_s] = 1;
					
					_start-=Math.PI/360*10*9/4*2;
					_new_x=Math.Cos(_start)*radius*-obj.direct[num];
					_new_y=Math.Sin(_start)*radius;
				//エフェクト
				add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				}
				if(obj.move_count[num]==9){
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],48,-16,48,64,4);
					hit.el_vx[_s] = 10.0 * obj.direct[num];
					hit.el_vy[_s] = -30.0;
					hit.power[_s] = 1;
					
					_start-=Math.PI/360*10*9/4*2;
					_new_x=Math.Cos(_start)*radius*-obj.direct[num];
					_new_y=Math.Sin(_start)*radius;
				//エフェクト
				add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				}
				if(obj.move_count[num]==13){
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],-16,-48,64,48,2);
					hit.el_vx[_s] = -20.0 * obj.direct[num];
					hit.el_vy[_s] = -10.0;
					hit.power[_s] = 1;
					
					_start-=Math.PI/360*10*9/4*2;
					_new_x=Math.Cos(_start)*radius*-obj.direct[num];
					_new_y=Math.Sin(_start)*radius;
				//エフェクト
				add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				}
				if(obj.move_count[num]==15){
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],16,48,64,48,2);
					hit.el_vx[_s] = -20.0 * obj.direct[num];
					hit.el_vy[_s] = -10.0;
					hit.power[_s] = 1;
					
					_start-=Math.PI/360*10*9/4*2;
					_new_x=Math.Cos(_start)*radius*-obj.direct[num];
					_new_y=Math.Sin(_start)*radius;
				//エフェクト
				add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				}
				if(obj.move_count[num]==17){
					var _s=Action_hit_appear(obj.element[num],num,obj.element[num],-48,-16,48,64,2);
					hit.el_vx[_s] = -10.0 * obj.direct[num];
					hit.el_vy[_s] = 30.0;
					hit.power[_s] = 1;
					
					_start-=Math.PI/360*10*9/4*2;
					_new_x=Math.Cos(_start)*radius*-obj.direct[num];
					_new_y=Math.Sin(_start)*radius;
				//エフェクト
				add_ef=Action_effect_appear(num,"moonsalt_ex.png",0,obj.x[num]+_new_x,obj.y[num]+_new_y,0,0,obj.direct[num]);
				ef.blender[add_ef]=2;
				ef.blend_pal[add_ef]=192;
				}
				// From count 19 each frame adds a downward-throwing hitbox attached to the effect
				// spawned this frame.
				if(obj.move_count[num]>=19){
					var _s=Action_hit_appear(obj.element[num],add_ef,(int)Elements_name.Effect,0,16,48,64,2);
					hit.el_vx[_s] = -10.0 * obj.direct[num];
					hit.el_vy[_s] = 30.0;
					hit.power[_s] = 1;
				}
				// The move can end only on the ground and from count 20, which clears
				// invincibility and horizontal speed.
				if(obj.land[num] && obj.move_count[num]>19){
					
					obj.stat[num]=0;
					obj.invinsible[num]=false;
					obj.inv_count[num]=0;
					obj.inv_limit[num]=0;
					obj.move_count[num]=0;
					obj.vx[num]=0;
					
					Action_se_player("beat.wav");
				}
				return -1;
			}else if(obj.stat[num]==30){
				
				if(obj.move_count[num]==5){
					// Count 5 drops a spring 48 px below the player, falling at vy 10 with
					// collision off.
					int spring= Action_gimic_set((int)Gimic_name.spring,obj.x[num],obj.y[num]+48,32,64);
					obj.vy[spring]=10.0;
					obj.collide[spring]=false;
					Action_se_player("throw.wav");
				}
				if(obj.move_count[num]==30){
					obj.stat[num]=0;
					obj.move_count[num]=0;
				}
				return -1;
			}
			// Returns 0 for any state not handled above.
			return 0;
		}
	}
}
