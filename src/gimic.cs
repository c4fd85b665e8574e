/*
 * Gimmicks and materials live in the shared obj table and are driven as a two-step cycle. A
 * collision scan finds an object over a gimmick's trigger area, sets function and stores that
 * object's slot in func_num; a per-id timeline then advances through gimcnt, pushing or holding
 * the target, and finishing clears function and func_num so the scan can fire again. Movement
 * either applies collision-filtered velocity or pins a carried object to its carrier, then handles
 * friction, gravity and the damage and invincibility counters. Switch and key tiles are handled by
 * rewriting map_collision cells and stage_chip layer tiles in place: collision ids are toggled
 * between a value and value + 1, and tiles are stepped to their neighbouring tile id.
 */
using System;
using System.Linq;
using DxLibDLL;

namespace Gardener
{
	/// <summary>
	/// Unlike Object_Direct, left is 2 here, so these values are not sign multipliers; the spawners
	/// below write Object_Direct values.
	/// </summary>
	enum Gimic_Direct { back = 0, right, left }
	/// <summary>
	/// Explicit values leave gaps: jmp is 6, fall 12, air 26, and each unassigned name takes the
	/// previous value plus one, so inair is 27.
	/// </summary>
	enum Gimic_Stat { cre = 0, run, jmp = 6, inrun, injmp, fall = 12, intfall, damege, knock, live, bad, air = 26, inair }
	partial class Garden
	{
		//動力物の追加
		int Action_gimic_set(int id, double x, double y, double _colx, double _coly)
		{
			int num = -1;
			int i;
			for (i = 0; i < object_max; i++)
			{
				if (obj.exist[i]) continue;
				num = i;
				break;
			}

			// The loop leaves i at object_max only when no free slot exists, the same case as num
			// staying -1; 255 then reports a full table.
			if (i == object_max)
			{
				C_write("object_full!!");
				return 255;
			}

			obj.exist[num] = true;
			obj.element[num] = (int)Elements_name.Gimic;
			obj.g_id[num] = id;
			obj.x[num] = x;
			obj.y[num] = y;
			obj.vx[num] = 0;
			obj.vy[num] = 0;
			obj.direct[num] = (int)Object_Direct.right;
			obj.id[num] = id;
			obj.col_x[num] = _colx;
			obj.col_y[num] = _coly;
			// Gravity, invincibility and rideability come from per-id gm_data tables, so id must
			// index those tables.
			obj.gravity[num] = gm_data.gravity[id];
			obj.stat[num] = (int)Object_Stat.certain;
			obj.gimcnt[num] = 0;
			obj.function[num] = false;
			// func_num -1 means no target is held; gimcnt 0 starts a timeline from its first
			// frame.
			obj.func_num[num] = -1;
			obj.invinsible[num] = gm_data.unbreakable[id];
			obj.collide[num] = gm_data.ride[id];
			return num;
		}

		//ステージとの当たり判定(原点で)
		int Action_gimic_check(int x, int y)
		{
			int ck = 0;
			// Pixel to 32-pixel tile, rounded down, so x from -31 to -1 lands on column -1.
			int chip_x = (int)Math.Floor(x / 32.0);
			int chip_y = (int)Math.Floor(y / 32.0);

			// Pixels beyond either side or below the bottom count as solid (1); pixels above the
			// top count as empty (0), except that the side test comes first, so x -5 with y -10
			// still returns 1.
			if (chip_x < 0 || chip_x >= stage_width || chip_y >= stage_height) return 1;
			if (chip_y < 0) return 0;
			else
			{
				ck = st_data.stage_collide[chip_x, chip_y];
			}
			return ck;
		}

		//動力object(干渉抜き)移動
		void Action_gimic_move(int num)
		{
			if (obj.element[num] != (int)Elements_name.Gimic) return;
			// A negative carried value means the object moves on its own; otherwise it holds the
			// carrier's slot.
			if (obj.carried[num] < 0)
			{
				double[] status = new double[8];

				double new_x;
				double new_y;
				new_x = obj.vx[num] + obj.el_vx[num] + obj.rvx[num];
				new_y = obj.vy[num] + obj.el_vy[num] + obj.rvy[num];

				status = Action_collide(obj.x[num], obj.y[num], new_x, new_y, obj.stat[num], obj.col_x[num], obj.col_y[num], Action_env.hit_any, obj.pratform_down[num]);


				//申請されたステータスを放棄/参照
				Action_colresult_insert(num, status, ref new_x, ref new_y);

				obj.x[num] += new_x;
				obj.y[num] += new_y;
				obj.rvx[num] = 0;
				obj.rvy[num] = 0;
				obj.el_vx[num] = 0;
				obj.el_vy[num] = 0;
			}
			else
			{
				int car_num = obj.carried[num];
				obj.x[num] = obj.x[car_num];
				// A carried object sits 48 px above its carrier and gets the carrier's vx plus
				// Friction in the carrier's direction, so vx 3 facing left (-1) gives 3 -
				// Friction.
				obj.y[num] = obj.y[car_num] - 48;
				obj.vx[num] = obj.vx[car_num] + Friction * obj.direct[car_num];
				obj.vy[num] = 0;
			}

			Action_landeffect(num);

			if (obj.land[num])
			{
				obj.vy[num] = 0;
			}

			// Damage and dead states run their fixed 15-call sequences; the counters, friction and
			// gravity below run only otherwise.
			if (obj.stat[num] == (int)Object_Stat.damage) Action_gimic_damage(num);
			else if (obj.stat[num] == (int)Object_Stat.dead) Action_gimic_knockout(num);
			else
			{
				if (obj.dmg_count[num] >= 1)
				{
					// dmg_count uses a fixed 60-call limit, unlike inv_count, which uses the
					// per-object inv_limit.
					if (obj.dmg_count[num] >= 60)
					{
						obj.invinsible[num] = false;
						obj.dmg_count[num] = 0;
					}
					else obj.dmg_count[num]++;
				}

				//無敵タイマー
				if (obj.inv_count[num] >= 1)
				{
					if (obj.inv_count[num] >= obj.inv_limit[num])
					{
						// Gimmicks flagged unbreakable at spawn keep invinsible when the timer
						// runs out; only the count is reset.
						if (!gm_data.unbreakable[obj.id[num]]) obj.invinsible[num] = false;
						obj.inv_count[num] = 0;
					}
					else obj.inv_count[num]++;
				}

				if (obj.land[num])
				{
					if (obj.vx[num] > Friction) obj.vx[num] -= Friction;
					if (obj.vx[num] < -Friction) obj.vx[num] += Friction;

					//地面摩擦処理
					if (Math.Abs(obj.vx[num]) <= Friction)
					{
						if (obj.stat[num] != (int)Object_Stat.damage)
						{
							obj.stat[num] = (int)Stat_type.Certainly;
						}
						obj.mode[num] = (int)Stat_type.Certainly;
						obj.flict[num] = false;
						obj.vx[num] = 0;
					}
				}

				//重力処理
				Action_gravity_control(num);
			}
		}

		//動力objectダメージ
		void Action_gimic_damage(int num)
		{
			obj.dmgcnt[num]++;
			// The damage state lasts 15 calls, then dmgcnt goes back to 0 and the object returns
			// to the certain state.
			if (obj.dmgcnt[num] == 15)
			{
				obj.dmgcnt[num] = 0;
				obj.stat[num] = (int)Object_Stat.certain;
			}
		}

		//動力objectノックアウト
		void Action_gimic_knockout(int num)
		{
			obj.dmgcnt[num]++;
			// On the 15th call the object plays a sound, spawns an effect at its position and
			// facing, and is removed through Action_deth.
			if (obj.dmgcnt[num] == 15)
			{
				Action_se_player("parn.wav");
				int efa = Action_effect_appear(num, "bomb_1.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
				ef.follow[efa] = false;

				Action_deth(num);
			}
		}

		//動力objectの判定(飛距離がわからんからとりあえずぶち込んでみる)
		void Action_gimic_collide(int num)
		{
			//自らの判定が能動状態(意図しない動作を防ぐ)
			if (obj.function[num]) return;
			// Empty slots are not scanned for targets.
			if (!obj.exist[num]) return;

			// These start as the gimmick's own extents but are overwritten for each target inside
			// the loop.
			double col_x = obj.col_x[num]; //判定に使うx軸(物体軸)
			double col_y = obj.col_y[num]; //判定に使うy軸(物体軸)
			double move_x = 0; //判定のずらし量x
			double move_y = 0; //判定のずらし量y
			double plus_x = 0; //判定基準の追加　+x軸
			double plus_y = 0; //判定基準の追加　+y軸

			// move shifts the gimmick's test point and plus adds to the target's half extents; ids
			// with no case, booli and the switches test the target's plain half extents at the
			// gimmick's centre.
			switch (obj.id[num])
			{
				case (int)Gimic_name.spring:
					move_x = 0;
					// For a spring, a target with col_y 48 must be within 24 - 8 = 16 px
					// vertically of a point 40 px above the spring.
					move_y = -40; //上に判定
					plus_x = 0;
					plus_y = -8;
					break;

				case (int)Gimic_name.booli:
					//物理範囲を用いる
					break;

				case (int)Gimic_name.switch_blue:
				case (int)Gimic_name.switch_red:
					//足の判定
					//物理範囲を用いる
					break;

				case (int)Gimic_name.stingbomb:
					move_x = 0;
					move_y = -16; //上に判定
					plus_y = 0;
					// Widens the x range by half the gimmick's own width: with col_x 32 for both
					// objects the limit is 16 + 16 = 32 px, and the test point sits 16 px up.
					plus_x = obj.col_x[num] / 2;//範囲調整x
					break;

				case (int)Gimic_name.crawl:
					move_x = 0;
					move_y = -32; //上に判定
					plus_y = 0;
					plus_x = obj.col_x[num] / 2; //範囲調整x
					break;
			}

			for (int i = 0; i < object_max; i++)
			{
				if (!obj.exist[i]) continue;
				// Skips objects already in gimicrun, any object whose take_id is this gimmick, and
				// the gimmick itself.
				if (obj.gimicrun[i]) continue; //能動状態は捨てる
				if (obj.take_id[i] == num) continue; //掴んでるのは捨てる
				if (i == num) continue; //自分も捨てる

				//支点の設定//
				double px1, py1;
				double px2, py2;

				//引っかけたい物体の支点
				px1 = obj.x[num] + obj.vx[num] + move_x;
				py1 = obj.y[num] + obj.vy[num] + move_y;
				//すり抜けるべきかの判定対象支点
				px2 = obj.x[i] + obj.vx[i];
				py2 = obj.y[i] + obj.vy[i];

				//支点の間
				col_x = obj.col_x[i] / 2 + plus_x;
				col_y = obj.col_y[i] / 2 + plus_y;
				//

				//距離算出//
				double dis_x, dis_y;

				dis_x = Math.Abs(px1 - px2);
				dis_y = Math.Abs(py1 - py2);
				//

				if (dis_x <= col_x && dis_y <= col_y)
				{
					// A target moving upward (vy < 0) does not set off a spring.
					if (obj.vy[i] < 0 && obj.id[num] == (int)Gimic_name.spring) continue; //ばねの真上を飛んでるときは鳴らさない

					// The scan does not stop at a hit, so when several objects overlap, the last
					// overlapping slot in scan order is the one stored in func_num.
					obj.function[num] = true;
					obj.func_num[num] = i;
				}
			}
		}

		//ギミック稼働
		void Action_gimic_run(int num_gim, int num_obj)
		{
			// gimcnt is the frame number of each timeline; it is increased at the end of every
			// call that reaches the end, while the early returns reset it to 0 and skip that step.
			switch (obj.id[num_gim])
			{
				case (int)Gimic_name.spring:
					// A spring within 56 px of the top aborts and resets, since the target is
					// placed 56 px above it.
					if (obj.y[num_gim] - 56 < 0)
					{
						obj.handle[num_gim] = 0;
						obj.gimcnt[num_gim] = 0;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
						return;
					}
					// On counts 0 and 1 the target is caught: a falling target is marked landing,
					// any state from air (26) up is switched to jmp with gravity and move_count
					// reset, and a child effect is removed.
					if (obj.gimcnt[num_gim] <= 1)
					{
						if (obj.stat[num_obj] == (int)Gimic_Stat.fall)
						{
							obj.landing[num_obj] = true;
						}
						if (obj.stat[num_obj] >= (int)Gimic_Stat.air)
						{
							obj.stat[num_obj] = (int)Gimic_Stat.jmp;
							obj.gravity[num_obj] = true;
							obj.move_count[num_obj] = 0;
							if (obj.child_ef[num_obj] >= 0)
							{
								Action_effect_dispose(obj.child_ef[num_obj]);
								obj.child_ef[num_obj] = -1;
							}
						}
						Math.Min(obj.x[num_obj], obj.x[num_gim] + 16);
						Math.Max(obj.x[num_obj], obj.x[num_gim] - 16);
						// The target is held 56 px above, then 50 px on counts 2 to 4 and 32 px (x
						// centred) on 5 to 7, with handle set to 0, 1 or 2 on those spans.
						obj.y[num_obj] = obj.y[num_gim] - 56;
						obj.handle[num_gim] = 0;
					}
					if (obj.gimcnt[num_gim] >= 2 && obj.gimcnt[num_gim] <= 4)
					{
						obj.y[num_obj] = obj.y[num_gim] - 50;
						obj.handle[num_gim] = 1;
					}
					if (obj.gimcnt[num_gim] >= 5 && obj.gimcnt[num_gim] <= 7)
					{
						obj.x[num_obj] = obj.x[num_gim];
						obj.y[num_obj] = obj.y[num_gim] - 32;
						obj.handle[num_gim] = 2;
					}
					if (obj.gimcnt[num_gim] == 8)
					{
						Action_se_player("spring.wav");
						obj.y[num_obj] = obj.y[num_gim] - 64;
						obj.handle[num_gim] = 0;
						obj.vy[num_obj] = -20;
					}
					if (obj.gimcnt[num_gim] >= 8 && obj.gimcnt[num_gim] <= 12)
					{
						obj.vy[num_obj] = -20;
					}
					if (obj.gimcnt[num_gim] == 10)
					{
						obj.handle[num_gim] = 0;
					}
					if (obj.gimcnt[num_gim] == 12)
					{
						obj.handle[num_gim] = 1;
					}
					if (obj.gimcnt[num_gim] == 14)
					{
						obj.handle[num_gim] = 0;
						obj.gimcnt[num_gim] = 0;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
						return;
					}
					break;

				case (int)Gimic_name.booli://ぼうり
					// Booli aborts when it is within 32 px of either side of the stage, whose
					// pixel width is stage_width * 32.
					if (obj.x[num_gim] - 32 < 0 || obj.x[num_gim] + 32 > stage_width * 32)
					{
						obj.handle[num_gim] = 0;
						obj.gimcnt[num_gim] = 0;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
						return;
					}
					if (obj.gimcnt[num_gim] <= 1)
					{
						obj.handle[num_gim] = 0;
						Action_se_player("swing.wav");
					}
					if (obj.gimcnt[num_gim] >= 2 && obj.gimcnt[num_gim] <= 6)
					{
						obj.vx[num_obj] = 20 * obj.direct[num_gim];
					}
					if (obj.gimcnt[num_gim] == 2)
					{
						obj.handle[num_gim] = 1;
					}
					if (obj.gimcnt[num_gim] == 3)
					{
						obj.handle[num_gim] = 2;
					}
					if (obj.gimcnt[num_gim] == 4)
					{
						obj.handle[num_gim] = 3;
					}
					if (obj.gimcnt[num_gim] == 5)
					{
						obj.handle[num_gim] = 0;
					}
					if (obj.gimcnt[num_gim] == 6)
					{
						obj.handle[num_gim] = 1;
					}
					if (obj.gimcnt[num_gim] == 7)
					{
						obj.vx[num_obj] = 18 * obj.direct[num_gim];
						obj.handle[num_gim] = 2;
					}
					if (obj.gimcnt[num_gim] == 8)
					{
						obj.vx[num_obj] = Max_speed * obj.direct[num_gim];
						obj.handle[num_gim] = 3;
						obj.gimcnt[num_gim] = 0;
						obj.flict[num_obj] = true;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
						return;
					}
					break;

				case (int)Gimic_name.lifeup:
					// Heals the target by 1 and removes the gimmick; gimcnt is still increased
					// after the removal.
					Action_life_gain((short)num_obj, 1);
					Action_object_dispose(num_gim);
					Action_se_player("lifegain.wav");
					break;

				case (int)Gimic_name.jampear:
					// function is cleared first, so one contact deals at most one hit; invincible
					// or dead targets take none.
					obj.function[num_gim] = false;
					obj.func_num[num_gim] = -1;

					//Actionの逆干渉の受けない
					if (obj.invinsible[num_obj]) break;
					if (obj.stat[num_obj] == (int)Object_Stat.dead) break;

					Action_damage_deal(num_obj, 1);
					break;

				case (int)Gimic_name.shergreat://ハート
					Action_se_player("power_up.wav");
					// Both branches give 1 life and remove the gimmick; a target in slot 0 also
					// raises Player_hp by 1 first.
					if(num_obj!=0) {
						Action_life_gain((short)num_obj, 1);
						Action_object_dispose(num_gim);
					} else {
						Player_hp++;
						Action_life_gain((short)num_obj, 1);
						Action_object_dispose(num_gim);
					}
					break;

				case (int)Gimic_name.leftdoor:
				case (int)Gimic_name.rightdoor:
				case (int)Gimic_name.updoor:
				case (int)Gimic_name.downdoor:
					// Only a Player-element object pressing up, and only while no stage change is
					// pending, moves to the next room; point_num is the door id's offset from
					// leftdoor.
					if (trigger[DX.KEY_INPUT_UP] == 1 && obj.element[num_obj] == (int)Elements_name.Player && !next_stage)
					{
						stage_room++;
						point_num = obj.id[num_gim] - (int)Gimic_name.leftdoor;
						next_stage = true;
					}
					// Cleared whether or not the door was used, so the scan can pick up the target
					// again on a later frame.
					obj.function[num_gim] = false;
					obj.func_num[num_gim] = -1;
					break;

				case (int)Gimic_name.post:
					// Opens the result screen once: control stops, the clear timer and record are
					// handled, and the area_ura flag picks the track after Clear.
					if (trigger[DX.KEY_INPUT_UP] == 1 && obj.element[num_obj] == (int)Elements_name.Player && !next_stage && !result_draw)
					{
						result_draw = true;
						control_stop = true;
						result_pal = 0;
						result_flame_cnt = 0;
						if(arcade_play) pl_hp = obj.hp[num_obj];
						Clear_timer();
						// On a first clear of this stage the room is advanced and clear_event
						// records whether a "clear" entry exists for it.
						if (!stage_clear[stage_id + stage_ini[area_cursor]])
						{
							stage_room++;
							clear_event = st_data.stage_exist(area,stage_id,stage_room,"clear");
						}
						if(area_ura) Action_sound_player((int)AreaMusic.Clear + 1, true);
						else Action_sound_player((int)AreaMusic.Clear, true);
						Action_clear_recoder();
					}
					obj.function[num_gim] = false;
					obj.func_num[num_gim] = -1;
					break;

				case (int)Gimic_name.switch_blue:
					// Count 1 toggles every id 11 and 12 collision cell with its tiles and sets
					// swb_palse, which count 2 clears again; handle steps through 1 to 3 on counts
					// 2, 4 and 6.
					if (obj.gimcnt[num_gim] == 1)
					{
						Action_switch_replace(11);
						Action_se_player("switch.wav");
						swb_palse = true;
					}
					if (obj.gimcnt[num_gim] == 2)
					{
						obj.handle[num_gim] = 1;
						swb_palse = false;
					}
					if (obj.gimcnt[num_gim] == 4) obj.handle[num_gim] = 2;
					if (obj.gimcnt[num_gim] == 6) obj.handle[num_gim] = 3;
					// function stays set until count 60, so the scan skips this switch until then
					// and it cannot fire again in that span.
					if (obj.gimcnt[num_gim] == 60)
					{
						obj.handle[num_gim] = 0;
						obj.gimcnt[num_gim] = 0;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
					}
					break;

				case (int)Gimic_name.switch_red:
					if (obj.gimcnt[num_gim] == 1)
					{
						Action_switch_replace(13);
						Action_se_player("switch.wav");
						swr_palse = true;
					}
					if (obj.gimcnt[num_gim] == 2)
					{
						obj.handle[num_gim] = 1;
						swr_palse = false;
					}
					if (obj.gimcnt[num_gim] == 4) obj.handle[num_gim] = 2;
					if (obj.gimcnt[num_gim] == 6) obj.handle[num_gim] = 3;
					if (obj.gimcnt[num_gim] == 60)
					{
						obj.handle[num_gim] = 0;
						obj.gimcnt[num_gim] = 0;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
					}
					break;
				case (int)Gimic_name.stingbomb:
					// A stingbomb with gravity on just releases; one without gravity switches it
					// on once its target rides it, and otherwise stays active so the check
					// repeats.
					if (obj.gravity[num_gim])
					{
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;
					}
					else if (obj.ride_id[num_obj] == num_gim)
					{
						obj.gravity[num_gim] = true;
						obj.function[num_gim] = false;
						obj.func_num[num_gim] = -1;

					}
					break;
				case (int)Gimic_name.crawl:
					// While the target rides the crawl it moves 4 px per frame in the rider's
					// direction; function is not cleared in this case.
					if (obj.ride_id[num_obj] == num_gim)
					{
						obj.vx[num_gim] = 4 * obj.direct[num_obj];
					}
					break;
				case (int)Gimic_name.mumbura:
					// Reverses on any positive wallflag and moves 2 px per frame; with direct 1
					// from the spawner this gives vx 2, then -2 after a wall.
					if (obj.wallflag[num_gim] > 0)
					{
						obj.direct[num_gim] = -obj.direct[num_gim];
					}
					obj.vx[num_gim] = obj.direct[num_gim] * 2;
					break;
				case (int)Gimic_name.corrugate:
					// Sets check_point to 1 and removes itself, unless check_point is already 2.
					if (check_point == 2)
					{
						break;
					}
					check_point = 1;
					Action_object_dispose(num_gim);
					break;
			}
			// Reached by every case that does not return early, including gimmicks just removed.
			obj.gimcnt[num_gim]++;
		}

		//物質の追加
		int Action_material_set(int id, double x, double y, double _colx, double _coly)
		{
			int num = -1;
			int i;
			for (i = 0; i < object_max; i++)
			{
				if (obj.exist[i]) continue;
				num = i;
				break;
			}

			// Same first-free-slot search and 255 full-table result as the gimmick spawner.
			if (i == object_max)
			{
				C_write("object_full!!");
				return 255;
			}

			obj.exist[num] = true;
			obj.element[num] = (int)Elements_name.Material;
			obj.g_id[num] = id;
			obj.x[num] = x;
			obj.y[num] = y;
			obj.vx[num] = 0;
			obj.vy[num] = 0;
			obj.direct[num] = (int)Object_Direct.right;
			obj.id[num] = id;
			obj.col_x[num] = _colx;
			obj.col_y[num] = _coly;
			obj.gravity[num] = true;
			obj.stat[num] = (int)Object_Stat.certain;
			obj.collide[num] = true;
			obj.function[num] = false;
			obj.func_num[num] = -1;
			// Materials are always created invincible.
			obj.invinsible[num] = true;
			return num;
		}

		//物質移動
		void Action_material_move(int num)
		{
			// Follows the free-moving branch of the gimmick movement with no carrying, damage or
			// timer handling: collision step, landing effect, friction, then gravity.
			if (obj.element[num] != (int)Elements_name.Material) return;

			double[] status = new double[8];

			double new_x;
			double new_y;
			new_x = obj.vx[num] + obj.el_vx[num] + obj.rvx[num];
			new_y = obj.vy[num] + obj.el_vy[num] + obj.rvy[num];

			status = Action_collide(obj.x[num], obj.y[num], new_x, new_y, obj.stat[num], obj.col_x[num], obj.col_y[num], Action_env.hit_any, obj.pratform_down[num]);


			//申請されたステータスを放棄/参照
			Action_colresult_insert(num, status, ref new_x, ref new_y);

			obj.x[num] += new_x;
			obj.y[num] += new_y;
			obj.rvx[num] = 0;
			obj.rvy[num] = 0;
			obj.el_vx[num] = 0;
			obj.el_vy[num] = 0;
			Action_landeffect(num);

			if (obj.land[num])
			{
				obj.vy[num] = 0;
			}

			//重力処理
			if (obj.land[num])
			{
				if (obj.vx[num] > Friction) obj.vx[num] -= Friction;
				if (obj.vx[num] < -Friction) obj.vx[num] += Friction;

				//地面摩擦処理
				if (Math.Abs(obj.vx[num]) <= Friction)
				{
					if (obj.stat[num] != (int)Object_Stat.damage)
					{
						obj.stat[num] = (int)Stat_type.Certainly;
					}
					obj.mode[num] = (int)Stat_type.Certainly;
					obj.flict[num] = false;
					obj.vx[num] = 0;
				}
			}

			Action_gravity_control(num);
		}

		//スイッチ反応
		void Action_switch_replace(int col_id)
		{
			int tileset, tile_num, tile_chip, col_type;
			// The fixed 1024 by 1024 scan requires map_collision and stage_chip to be at least
			// that large; with col_id 11, cells holding 11 become 12 and cells holding 12 become
			// 11.
			for (int x = 0; x < 1024; x++)
			{
				for (int y = 0; y < 1024; y++)
				{
					if (map_collision[x, y] == col_id) map_collision[x, y]++;
					else if (map_collision[x, y] == col_id + 1) map_collision[x, y]--;
					else continue;
					// Each of the 8 layers is checked, because the tile carrying the switchable
					// collision can be on any of them.
					for (int i = 0; i < 8; i++)
					{
						tile_chip = stage_chip[i, x, y];
						// An empty chip reads collide_option[0, 1]; a non-empty one is turned into
						// a tileset index and a local tile number from the tileset's first gid.
						if (tile_chip == 0)
						{
							tileset = 0;
							tile_num = 0;
						}
						else
						{
							tileset = st_data.Stage_tile_identified(tile_chip);
							tile_num = st_data.stage_chip_id[tileset];
							tile_chip = (stage_chip[i, x, y] - st_data.tile_firstgid[tileset]);
						}

						col_type = st_data.collide_option[tile_num, tile_chip + 1];
						// Tiles marked col_id step to the next tile id and tiles marked col_id + 1
						// step back, so each switchable pair sits in adjacent tile ids.
						if (col_type == col_id)
						{
							// The y > 0 guard keeps row -1 out; the layer-0 tile of the cell above
							// is cleared unless that cell is also part of the pair.
							if (y > 0) if (map_collision[x, y - 1] != col_id + 1) stage_chip[0, x, y - 1] = 0;
							stage_chip[i, x, y]++;
						}
						else if (col_type == col_id + 1)
						{
							// The cell above gets, on layer 0, this tile's id before the step back
							// plus one, unless that cell holds col_id.
							if (y > 0) if (map_collision[x, y - 1] != col_id) stage_chip[0, x, y - 1] = (short)(stage_chip[i, x, y] + 1);
							stage_chip[i, x, y]--;
						}
					}
				}
			}
		}
		/// <summary>
		/// Ids 17 and 19 need a stock in material_num 8 or 9 and use one up; other ids run at no
		/// cost. The target cell is erased, then each unbroken run of col_id + 1 cells directly
		/// above and below it.
		/// </summary>
		void Action_unlock_replace(int col_id, int x, int check_y)
		{
			if (mat.material_num[8] <= 0 && col_id == 17) return;
			if (mat.material_num[9] <= 0 && col_id == 19) return;
				Action_chip_eraser(col_id, x, check_y);
				Action_se_player("switch.wav");
			//placeable off
			for (int y = check_y - 1; y > -1; y--)
			{
				// With a 17 lock at row 10 and 18 in rows 8 and 9, both are erased and the walk
				// stops at row 7 if it holds anything else; the walk up stops after row 0.
				if (map_collision[x, y] != col_id + 1) break;
				Action_chip_eraser(col_id + 1, x, y);
			}
			// The downward walk has the same rule and stops at row 1023, the edge of the 1024-row
			// grid.
			for (int y = check_y + 1; y < 1024; y++)
			{
				if (map_collision[x, y] != col_id + 1) break;
				Action_chip_eraser(col_id + 1, x, y);
			}
			if(col_id==17) mat.material_num[8]--;
			if(col_id==19) mat.material_num[9]--;
		}

		void Action_chip_eraser(int col_id, int x, int y)
		{
			// The collision cell is always set to 0, but on each layer only a tile whose collision
			// option equals col_id is cleared; tiles on the other layers stay.
			map_collision[x, y] = 0;
			int tileset, tile_num, tile_chip, col_type;
			for (int i = 0; i < 8; i++)
			{
				tile_chip = stage_chip[i, x, y];
				if (tile_chip == 0)
				{
					tileset = 0;
					tile_num = 0;
				}
				else
				{
					tileset = st_data.Stage_tile_identified(tile_chip);
					tile_num = st_data.stage_chip_id[tileset];
					tile_chip = (stage_chip[i, x, y] - st_data.tile_firstgid[tileset]);
				}

				col_type = st_data.collide_option[tile_num, tile_chip + 1];
				if (col_type == col_id)
				{
					stage_chip[i, x, y] = 0;
				}
			}
		}
	}
}
