/*
 * Event objects share the obj slot table with every other object: they are spawned into a free
 * slot, moved each frame through collision and timers, and checked against current_player to start
 * scripted events. Movement sums the per-frame velocity sources, lets the collision result trim
 * the step, then clears the one-frame sources before state handling. While an event object
 * overlaps the player, the trigger key stored on it decides when a script named from stage, room
 * and event id is loaded through ev_data. A successful load raises event_run, so no second script
 * starts until it drops.
 */
using System;
using DxLibDLL;

namespace Gardener
{
	/// <summary>
	/// Values are used as sign multipliers on speed elsewhere: right is +1 and left is -1, so 20 *
	/// direct gives 20 or -20.
	/// </summary>
	enum Object_Direct { back = 0, right = 1, left = -1 }
	/// <summary>
	/// Certainly = 0, Run = 1, Jump = 2, Int = 3; these are written into obj.stat alongside
	/// Object_Stat values.
	/// </summary>
	enum Stat_type { Certainly = 0, Run, Jump, Int }
	partial class Garden
	{
		//イベントの追加
		int Action_event_spawn(int id, double x, double y, double _colx, double _coly, int _event_id)
		{
			// Stays -1 when every slot is taken; 255 is then reported as a full table, as the
			// gimic and material spawners do.
			int num = -1;
			for (int i = 0; i < object_max; i++)
			{
				if (obj.exist[i]) continue;
				num = i;
				break;
			}
			if (num == -1)
			{
				C_write("object_full!!");
				return 255;
			}
			obj.exist[num] = true;
			// The Event element is what Action_event_move and Action_event_play filter on; other
			// slots are skipped by both.
			obj.element[num] = (int)Elements_name.Event;
			obj.event_id[num] = _event_id;
			obj.x[num] = x;
			obj.y[num] = y;
			obj.vx[num] = 0;
			obj.vy[num] = 0;
			obj.direct[num] = (int)Object_Direct.left;
			obj.id[num] = id;
			obj.g_id[num] = id;
			obj.collide[num] = true;
			obj.col_x[num] = _colx;
			obj.col_y[num] = _coly;
			obj.gravity[num] = true;
			obj.no_grafic[num] = false;
			return num;
		}

		//イベントitemの移動
		void Action_event_move(int num)
		{
			if (obj.element[num] != (int)Elements_name.Event) return;

			double[] status = new double[8];

			double new_x;
			double new_y;
			// The step is the object's own velocity plus the el_ and r velocity terms; those two
			// are zeroed after the move, so they act for one frame only.
			new_x = obj.vx[num] + obj.el_vx[num] + obj.rvx[num];
			new_y = obj.vy[num] + obj.el_vy[num] + obj.rvy[num];


			// Collision uses the hit_event filter, while gimmicks and materials use hit_any; the
			// ref arguments let the result adjust the step before it is applied.
			status = Action_collide(obj.x[num], obj.y[num], new_x, new_y, obj.stat[num], obj.col_x[num], obj.col_y[num], Action_env.hit_event, obj.pratform_down[num]);

			//申請されたステータスを放棄/参照
			Action_colresult_insert(num, status, ref new_x, ref new_y);

			obj.x[num] += new_x;
			obj.y[num] += new_y;

			obj.rvx[num] = 0;
			obj.rvy[num] = 0;
			obj.el_vx[num] = 0;
			obj.el_vy[num] = 0;
			if (obj.land[num])
			{
				obj.vy[num] = 0;
			}

			//無敵タイマー
			if (obj.inv_count[num] >= 1)
			{
				// With inv_limit 30, a count started at 1 grows by one per call and the flag
				// clears on the call that finds 30, after which the count is back to 0 and idle.
				if (obj.inv_count[num] >= obj.inv_limit[num])
				{
					obj.invinsible[num] = false;
					obj.inv_count[num] = 0;
				}
				else obj.inv_count[num]++;
			}

			// Damage and dead states go to the enemy routines; landing recovery and scripted
			// orders run only outside them.
			if (obj.stat[num] == (int)Object_Stat.damage) Action_enemy_damage(num);
			else if (obj.stat[num] == (int)Object_Stat.dead) Action_enemy_knockout(num);
			else
			{
				// landing is a one-shot flag: mode 0 resumes Run, mode 2 resumes Jump, any other
				// mode leaves stat as it is, and gravity is switched back on.
				if (obj.landing[num] && obj.stat[num] != (int)Object_Stat.damage)
				{
					if (obj.mode[num] == 0) obj.stat[num] = (int)Stat_type.Run;
					else if (obj.mode[num] == (int)Stat_type.Jump) obj.stat[num] = (int)Stat_type.Jump;

					obj.gravity[num] = true;
					obj.landing[num] = false;
				}

				//自由動作処理
				if (obj.event_order[num]) Action_event_order(num);
			}
		}

		//Eventitem動作支持の処理(単純な移動処理のみ)
		void Action_event_order(int num)
		{
			//待機/移動命令
			switch (obj.order_name[num])
			{
				case "wait":
					// The state and move_count change only when entering the order, so the counter
					// is not restarted on every frame of the same order.
					if (obj.stat[num] != (int)Stat_type.Certainly)
					{
						obj.stat[num] = (int)Stat_type.Certainly;
						obj.move_count[num] = 0;
					}
					obj.vx[num] = 0;
					obj.vy[num] = 0;
					break;

				case "walk":
					if (obj.stat[num] != (int)Stat_type.Run)
					{
						obj.stat[num] = (int)Stat_type.Run;
						obj.move_count[num] = 0;
					}
					// When the routine counter reaches its wait value, the wait is reset to 0 and
					// moving and walking are cleared.
					if (obj.rutain_count[num] == obj.rutain_wait[num])
					{
						obj.rutain_wait[num] = 0;
						obj.moving[num] = false;
						obj.walking[num] = false;
					}
					break;
			}

			// Runs for every order name, including names this switch does not handle.
			Action_enemy_act(num);
		}

		//Eventitemの挙動など
		void Action_event_base(int num)
		{
			Action_gravity_control(num);

			if (obj.land[num])
			{
				obj.vy[num] = 0;

				// Friction is taken off toward zero each landed frame; if Friction were 0.5, vx
				// 1.2 becomes 0.7, then 0.2, and the next check snaps it to 0 and resets the
				// state.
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

			//方向転換処理
			if (obj.wallflag[num] == 1) obj.direct[num] = (int)Object_Direct.left;
			// wallflag 2 turns the object right, as 1 turns it left on the line before; any other
			// value keeps the direction.
			if (obj.wallflag[num] == 2) obj.direct[num] = (int)Object_Direct.right;
		}

		//Eventへの分岐
		void Action_event_play()
		{
			int key = 0;
			double _colx, _coly;
			bool key_down;
			for (int i = 0; i < object_max; i++)
			{
				if (!obj.exist[i]) continue; //存在を確認

				//素通りする物体
				if (obj.element[i] != (int)Elements_name.Event) continue;

				//支点の設定//
				double px1, py1;
				double px2, py2;

				//プレイヤの支点
				px1 = obj.x[current_player] + obj.vx[current_player];
				py1 = obj.y[current_player] + obj.vy[current_player];

				//判定対象の支点
				px2 = obj.x[i] + obj.vx[i];
				py2 = obj.y[i] + obj.vy[i];

				//支点の間
				_colx = (obj.col_x[current_player] + obj.col_x[i]) / 2;
				// The overlap limit is the mean of both col values, so col_x 32 and 16 give 24 px,
				// compared with centre distances taken after this frame's velocity.
				_coly = (obj.col_y[current_player] + obj.col_y[i]) / 2;
				//

				//距離算出//
				double dis_x, dis_y;

				dis_x = Math.Abs(px1 - px2);
				dis_y = Math.Abs(py1 - py2);
				//

				if (dis_x <= _colx && dis_y <= _coly)
				{
					key_down = false;

					// Any overlapping event whose trigger_key is not -1 gets fukidashi 1; leaving
					// the range resets it and fuki_count.
					if (obj.trigger_key[i] != -1) obj.fukidashi[i] = 1;

					// The Z trigger (code 0) needs this sum of the four direction hitkey entries
					// to be 0; codes 1, 2, 4 and 8 need the left, up, right or down trigger entry
					// to be 1.
					key = hitkey[DX.KEY_INPUT_UP] + hitkey[DX.KEY_INPUT_LEFT] + hitkey[DX.KEY_INPUT_RIGHT] + hitkey[DX.KEY_INPUT_DOWN];
					if (obj.trigger_key[i] == 0 && trigger[DX.KEY_INPUT_Z] == 1 && key == 0) key_down = true;
					if (obj.trigger_key[i] == 1 && trigger[DX.KEY_INPUT_LEFT] == 1) key_down = true;
					if (obj.trigger_key[i] == 2 && trigger[DX.KEY_INPUT_UP] == 1) key_down = true;
					if (obj.trigger_key[i] == 4 && trigger[DX.KEY_INPUT_RIGHT] == 1) key_down = true;
					if (obj.trigger_key[i] == 8 && trigger[DX.KEY_INPUT_DOWN] == 1) key_down = true;

					if (key_down && !event_run)
					{
						// The script name is stage, room and event id, so stage 3, room 2, event 5
						// gives "3/2_5".
						string eveorder = stage_id + "/" + stage_room + "_" + obj.event_id[i];

						event_run = ev_data.event_load(area_name[area_cursor], eveorder);

						if(event_run == true) {
							event_read = true;
							key_wait = false;
							control_stop = true;
						}
						// Returns after the first matching object whether or not the load
						// succeeded, so later slots are not checked this frame.
						return;
					}
					// trigger_key -1 needs no key: overlap alone sets illust_show, and the return
					// again stops the scan at this object.
					if(obj.trigger_key[i] == -1&&!event_run) {
						if(!obj.illust_show[i]) {
							obj.illust_show[i] = true;
						}
						return;
					}
				} else {
					//差し絵表示条件リセット
					if(obj.illust_show[i]) obj.illust_show[i]=false;
					obj.fukidashi[i] = 0;
					obj.fuki_count[i] = 0;
				}
			}
		}
	}
}
