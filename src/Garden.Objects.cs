/*
 * Runs per-slot game logic over parallel arrays indexed by object number, covering two swimming
 * handlers, a rail-riding handler, falling and off-screen removal, spawning from the stage tile
 * grids, pooled effects and hit boxes, damage, stage restart and end, and sound playback through
 * DxLib. Spawning walks st_data grids and records each placement in check, respawn and slot-id
 * arrays, so Action_object_flamein can tell placed ids apart from ids that may be placed again. An
 * attack creates an ef slot first and then a hit slot whose parent is that effect.
 * Action_effect_general and Action_hit_general then advance both pools once per call, and
 * Action_hit_collide applies knockback and Action_damage_deal to overlapping objects. Shared flags
 * such as map_restart, control_stop, fade_end and deth_count link falling, the dead line,
 * Action_restart and Action_end.
 */
namespace Gardener {
    using System;
    using System.Linq;
    using DxLibDLL;

    partial class Garden {
        //#####=ここからジュムゆ独自アクション=#####
        void Action_unique_swim2(int num) {
            // Out of water, Z or C only adds an upward kick of -6.75 when its hitkey entry is
            // exactly 1. The object then always drops out of swimming below.
            if (!obj.in_water[num]) {
                if (hitkey[DX.KEY_INPUT_Z] == 1 || hitkey[DX.KEY_INPUT_C] == 1) {
                    obj.vy[num] += -6.75;
                    obj.jump_num[num] = 1;
                    obj.jumpcnt[num] = 1;
                }

                // Whether or not a kick happened, stat and mode go back to 0, flict is set and
                // modechange is raised, so the object switches to mode 0 on leaving the water.
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.flict[num] = true;

                obj.modechange[num] = true;
            } else {
                // Outside stat 17, vy is overwritten with 1 on every call, giving a fixed sink
                // speed. Only stat 17 keeps the vy built up by the arrow keys.
                if(obj.stat[num] != 17){
                    obj.vy[num] = 1; //ほんとはグラビティを使いたいのです
                }
                // A vy of 4 or more loses 1 per call, for example 4.5 becomes 3.5. In practice
                // this is reached only in stat 17, since other stats have just set vy to 1.
                if (obj.vy[num] >= 4) {
                    obj.vy[num]--;
                }

                // Stat 29 is a timed attack. Counter value 1 spawns the effect, hit box, sound and
                // invincibility, and counter value 22 returns to stat 17. Arrow keys and X are
                // ignored until then.
                if (obj.stat[num] == 29) {
                    if (obj.move_count[num] == 1) {
                        // follow makes Action_effect_move pin the effect to this object every
                        // call. follow_x and follow_y are not set here, so the offset is whatever
                        // the slot holds, which Action_effect_dispose leaves at 0.
                        int efa = Action_effect_appear(num, "moonsalt.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                        ef.follow[efa] = true;
                        ef.blender[efa] = 1;
                        ef.blend_pal[efa] = 255;

                        // The hit box is 96 by 96 and lasts until Action_hit_general disposes it
                        // when flame reaches 15. Its parent is the effect slot efa, so
                        // Action_hit_move keeps it on the effect's position.
                        int hitnum = Action_hit_appear(obj.element[num], efa, (int)Elements_name.Effect,
                                                       0, 0, 96, 96, 16);
                        hit.el_vx[hitnum] = 10 * obj.direct[num];
                        hit.el_vy[hitnum] = 5;

                        Action_se_player("swing.wav");

                        // The invincibility window of 22 matches the counter value at which the
                        // attack ends.
                        obj.invinsible[num] = true;
                        obj.inv_limit[num] = 22;
                        obj.inv_count[num] = 1;
                    }

                    if (obj.move_count[num] == 22) {
                        obj.stat[num] = 17;
                        obj.move_count[num] = 0;
                    }
                } else {
                    // Either vertical key enters stat 17 and resets its counter only on entry. vy
                    // then moves in 0.5 steps, and because the check happens before the change it
                    // can reach -6.5 or 6.5, for example -6 becomes -6.5 and then stops.
                    if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1) {
                        if (obj.stat[num] != 17) {
                            obj.stat[num] = 17;
                            obj.move_count[num] = 0;
                        }

                        if (hitkey[DX.KEY_INPUT_UP] == 1) {
                            if (obj.vy[num] >= -6) obj.vy[num] -= 0.5;
                        }

                        if (hitkey[DX.KEY_INPUT_DOWN] == 1) {
                            if (obj.vy[num] <= 6) obj.vy[num] += 0.5;
                        }
                    }

                    // Horizontal keys only enter stat 17 here and do not change vx.
                    if (hitkey[DX.KEY_INPUT_RIGHT] == 1 || hitkey[DX.KEY_INPUT_LEFT] == 1) {
                        if (obj.stat[num] != 17) {
                            obj.stat[num] = 17;
                            obj.move_count[num] = 0;
                        }
                    }

                    // X wins over the arrow keys and restarts the counter at 0, so the attack's
                    // counter value 1 is the first step after this one.
                    if (hitkey[DX.KEY_INPUT_X] == 1) {
                        obj.stat[num] = 29;
                        obj.move_count[num] = 0;
                    } else if (hitkey[DX.KEY_INPUT_LEFT] == 0 && hitkey[DX.KEY_INPUT_RIGHT] == 0 &&
                        hitkey[DX.KEY_INPUT_UP] == 0 && hitkey[DX.KEY_INPUT_DOWN] == 0) {
                        // With no arrow key held, the character goes back to idle.
                        obj.stat[num] = 0;
                        obj.move_count[num] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Second swimming variant with gravity-style sinking, a stroke on Z, two shots (stat 26
        /// and stat 29), and a switch from stat 3 to stat 6 after 20 counts without landing.
        /// </summary>
        void Action_unique_swim3(int num) {
            // On leaving the water, a kick of -6.75 is added only when the object was mid-stroke
            // in stat 3.
            if (!obj.in_water[num]) {
                if (obj.stat[num] == 3) {
                    obj.vy[num] += -6.75;
                    obj.jump_num[num] = 1;
                }

                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.flict[num] = true;

                obj.modechange[num] = true;
            } else {
                // Sinking is applied only while gravity is set. Outside stat 6, vy gains 0.125
                // while it is at most 1, so it settles near 1.125, for example 1 becomes 1.125 and
                // then stays. In stat 6 it gains 1 while at most 2.
                if (obj.stat[num] != 6) {
                    if (obj.vy[num] <= 1 && obj.gravity[num])
                        obj.vy[num] += 0.125;
                } else {
                    if (obj.vy[num] <= 2 && obj.gravity[num])
                        obj.vy[num] += 1;
                }

                // Paired with the stat 6 step, this holds vy at 2: 2 + 1 = 3, then 3 - 1 = 2 on
                // the same call.
                if (obj.vy[num] >= 2) {
                    obj.vy[num]--;
                }

                // vx is clamped to the range -12 to 12 on every call in water, before any attack
                // recoil.
                obj.vx[num] = Math.Min(12, obj.vx[num]);
                obj.vx[num] = Math.Max(-12, obj.vx[num]);

                // Stat 26 fires once at counter value 1 and returns to stat 3 at counter value 4.
                if (obj.stat[num] == 26) {
                    if (obj.move_count[num] == 1) {
                        // The effect starts 32 pixels ahead in the facing direction and 2 below,
                        // with no horizontal speed and a vertical speed of Max_speed. animanual
                        // stops Action_effect_animation from changing its frame.
                        int efa = Action_effect_appear(num, "Energy_ball.png", 0,
                                                       obj.x[num] + 32 * obj.direct[num],
                                                       obj.y[num] + 2,
                                                       0,
                                                       Max_speed, obj.direct[num]);
                        ef.blender[efa] = 1;
                        ef.blend_pal[efa] = 255;
                        ef.animanual[efa] = true;

                        // The 32 by 32 hit box lasts 24 and, as in the other attacks, knocks
                        // targets by 10 times direct horizontally and 5 vertically.
                        int hitnum = Action_hit_appear(obj.element[num], efa, (int)Elements_name.Effect,
                                                       0, 0,
                                                       32, 32, 24);
                        hit.el_vx[hitnum] = 10 * obj.direct[num];
                        hit.el_vy[hitnum] = 5;

                        Action_se_stop("charge_bullet.wav");
                        Action_se_player("shot.wav");

                        // Adding -0 leaves vy unchanged, so these lines only clamp vy to the range
                        // -Max_speed to Max_speed.
                        obj.vy[num] += -0;
                        obj.vy[num] = Math.Min(Max_speed, obj.vy[num]);
                        obj.vy[num] = Math.Max(-Max_speed, obj.vy[num]);

                        Action_se_player("shot.wav");
                    }

                    if (obj.move_count[num] == 4) {
                        obj.stat[num] = 3;
                        obj.move_count[num] = 0;
                    }
                } else if (obj.stat[num] == 29) {
                    // Stat 29 shoots an effect moving at 15 per step in the facing direction,
                    // starting 12 pixels ahead.
                    if (obj.move_count[num] == 1) {
                        int efa = Action_effect_appear(num, "Energy_ball.png", 0,
                                                       obj.x[num] + 12 * obj.direct[num],
                                                       obj.y[num],
                                                       obj.direct[num] * 15,
                                                       0, obj.direct[num]);
                        ef.blender[efa] = 1;
                        ef.blend_pal[efa] = 255;
                        ef.animanual[efa] = true;

                        int hitnum = Action_hit_appear(obj.element[num], efa, (int)Elements_name.Effect,
                                                       0, 0,
                                                       32, 32, 16);
                        hit.el_vx[hitnum] = 10 * obj.direct[num];
                        hit.el_vy[hitnum] = 5;

                        Action_se_player("shot.wav");

                        // The recoil pushes against the facing direction by 1.25, for example
                        // direct 1 with vx 0 gives -1.25, and adds a 0.5 lift. vx is then clamped
                        // to the range -6 to 6.
                        obj.vx[num] += (obj.direct[num] * 0.5) * -2.5;
                        obj.vy[num] -= 0.5;

                        obj.vx[num] = Math.Min(6, obj.vx[num]);
                        obj.vx[num] = Math.Max(-6, obj.vx[num]);
                    }

                    // At counter value 4 the shot ends in stat 1 on land or stat 3 otherwise, with
                    // the counter restarted.
                    if (obj.move_count[num] == 4) {
                        if (obj.land[num]) {
                            obj.stat[num] = 1;
                        } else {
                            obj.stat[num] = 3;
                        }
                        obj.move_count[num] = 0;
                    }
                } else {
                    // A stroke requires both hitkey and trigger for Z to be 1. It subtracts 2 from
                    // vy and restarts stat 3's counter.
                    if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1) {
                        obj.vy[num] -= 2;
                        obj.stat[num] = 3;
                        obj.move_count[num] = 0;

                        Action_se_player("jump.wav");
                    }

                    // X is checked after Z, so pressing both on one call leaves stat 29 in place
                    // instead of the stroke.
                    if (hitkey[DX.KEY_INPUT_X] == 1) {
                        obj.stat[num] = 29;
                        obj.move_count[num] = 0;
                    }

                    // A stroke that lasts 20 counts without land switches to stat 6, which uses
                    // the faster sinking branch above.
                    if (!obj.land[num]) {
                        if (obj.stat[num] == 3) {
                            if (obj.move_count[num] >= 20) {
                                obj.stat[num] = 6;
                                obj.move_count[num] = 0;
                            }
                        }
                    }

                    // landing resets the stat to 0 but keeps the counter.
                    if (obj.landing[num]) {
                        obj.stat[num] = 0;
                        obj.flict[num] = true;
                    }
                }
            }
        }
        //#####=ここまでジュムゆ独自アクション=#####

        //#####=ステージギミック的なのの関数=#####
        void Action_moverail(int num) {
            //変数宣言!
            int tx, ty;
            // Starts at 0 so that the 9/10 check lets the first in-bounds sample through.
            int tile_type = 0;

            // Once a 9 or 10 has been read it is kept over the second sample, while an 8 from the
            // first sample can be replaced. An out-of-bounds sample sets 0 even after a 9 or 10
            // was read.
            for (int i = 0; i < 2; i++) {
                // Samples the tile 16 pixels ahead, at the top-quarter and bottom-quarter
                // heights of the 32-pixel cell (offsets 16 and 48 for i = 0 and 1).
                tx = (int)((obj.x[num] + 16) / 32);
                ty = (int)((obj.y[num] + (32 * (i * 2 + 1) / 2)) / 32);

                if (tx >= 0 && ty >= 0 && tx < stage_width && ty < stage_height) {
                    if (tile_type != 9 && tile_type != 10) {
                        tile_type = st_data.stage_collide[tx, ty];
                    }
                } else {
                    tile_type = 0;
                }
            }

            // Entering the rail sets stat 14 and restarts the counter. The tile cases below may
            // then override the stat.
            if (obj.stat[num] != 14) {
                obj.stat[num] = 14;
                obj.move_count[num] = 0;
            }

            // Every fourth counter value spawns a half-transparent spark 16 pixels behind the
            // direction of travel and 16 below. A vx of exactly 0 counts as moving right.
            if (obj.move_count[num] % 4 == 0) {
                int efa;
                int wx;
                if (obj.vx[num] < 0) {
                    wx = -1;
                } else {
                    wx = 1;
                }
                efa = Action_effect_appear(num, "scrach.png", 0, obj.x[num] - 16 * wx, obj.y[num] + 16, 0, 0, obj.direct[num]);
                ef.blender[efa] = 1;
                ef.blend_pal[efa] = 128;
            }

            if (obj.move_count[num] % 4 == 0) {
                Action_se_player("noize.wav");
            }

            //動作あれこれ!
            switch (tile_type) {
                // On tile 8 the stat changes only while rising: stat 15 when facing the direction
                // of travel, stat 16 otherwise.
                case 8:
                    int x = 1;
                    if (obj.vx[num] < 0) x = -1;

                    if (obj.vy[num] < 0) {
                        if (obj.stat[num] != 15 && obj.direct[num] == x) {
                            obj.stat[num] = 15;
                            obj.move_count[num] = 0;
                        }

                        if (obj.stat[num] != 16 && obj.direct[num] != x) {
                            obj.stat[num] = 16;
                            obj.move_count[num] = 0;
                        }
                    }
                    break;
                // Tile 9 reduces vx by 0.25 per call, and tile 10 raises it by 0.25. The facing
                // direction picks stat 15 or 16, mirrored between the two tiles.
                case 9:
                    obj.vx[num] -= 0.25;

                    if (obj.stat[num] != 15 && obj.direct[num] == 1) {
                        obj.stat[num] = 15;
                        obj.move_count[num] = 0;
                    }

                    if (obj.stat[num] != 16 && obj.direct[num] == -1) {
                        obj.stat[num] = 16;
                        obj.move_count[num] = 0;
                    }
                    break;
                case 10:
                    obj.vx[num] += 0.25;

                    if (obj.stat[num] != 16 && obj.direct[num] == 1) {
                        obj.stat[num] = 16;
                        obj.move_count[num] = 0;
                    }

                    if (obj.stat[num] != 15 && obj.direct[num] == -1) {
                        obj.stat[num] = 15;
                        obj.move_count[num] = 0;
                    }
                    break;
                // Any other tile, including the 0 set by out-of-bounds samples, launches the
                // object off the rail with vy = Jump and stat 5, switches to mode 2, and stops the
                // rail noise.
                default:
                    obj.vy[num] = Jump;
                    obj.stat[num] = 5;
                    obj.modechange[num] = true;
                    obj.mode[num] = 2;
                    obj.flict[num] = true;
                    obj.jumpcnt[num] = 1;

                    Action_se_player("jump.wav");
                    Action_se_stop("noize.wav");
                    break;
            }

            /*押しこみ観覧*/
            if (hitkey[DX.KEY_INPUT_RIGHT] == 1) {
                obj.vx[num] += 0.05;
            } else if (hitkey[DX.KEY_INPUT_LEFT] == 1) {
                obj.vx[num] += -0.05;
            }

            //ジャンプ処理
            if (hitkey[DX.KEY_INPUT_Z] == 1 && obj.jumpcnt[num] == 0 && trigger[DX.KEY_INPUT_Z] == 1 &&
                    obj.land[num] && !obj.landing[num]) {
                // Jumping off the rail needs jumpcnt 0, a Z press seen in both hitkey and trigger,
                // land, and not landing. jumpcnt 1 blocks repeats until land resets it below.
                obj.vy[num] = Jump;
                obj.stat[num] = 5;
                obj.modechange[num] = true;
                obj.mode[num] = 2;
                obj.flict[num] = true;
                obj.jumpcnt[num] = 1;

                Action_se_player("jump.wav");
                Action_se_stop("noize.wav");
            } else if (obj.land[num]) {
                obj.jumpcnt[num] = 0;
            }

            // Once airborne, the object is handed to mode 0 with modechange raised, which can
            // overwrite the mode 2 set by a launch on the same call.
            if (!obj.land[num]) {
                obj.modechange[num] = true;
                obj.mode[num] = 0;
            }

            //制限
            obj.vx[num] = Math.Max(-Max_speed, obj.vx[num]);
            // Together with the line above, this caps vx at Max_speed in either direction after
            // all the nudges and tile accelerations.
            obj.vx[num] = Math.Min(Max_speed, obj.vx[num]);
        }

        /*落下系*/
        public void Action_fall() {
            // Every slot is checked, existing or not. The limit is one tile below the stage
            // bottom, for example stage_height 15 gives y > 512.
            for (int i = 0; i < object_max; i++) {
                if (obj.y[i] > ((stage_height + 1) * 32)) {
                    // Action_deth only disposes Enemy and Gimic slots, so slot 0 survives to be
                    // handled below.
                    Action_deth(i);

                    // Slot 0 starts a restart only once: map_restart set, hp reduced by 1, motion
                    // stopped, and control_stop raised. In arcade play with hp of at least 2 no
                    // death is counted. Otherwise deth_count grows, which makes Action_restart
                    // leave the scene in arcade play.
                    if (i == 0 && !map_restart && !result_draw) {
                        if (arcade_play && obj.hp[i] >= 2) {
                            map_restart = true;
                            obj.hp[i]--;
                            obj.vx[i] = 0;
                            obj.vy[i] = 0;

                            control_stop = true;
                        } else {
                            map_restart = true;
                            obj.hp[i]--;
                            obj.vx[i] = 0;
                            obj.vy[i] = 0;

                            control_stop = true;
                            deth_count++;
                        }
                    }
                }
            }
        }

        //画面に映っていない時の消去処理
        void Action_flameout_elaser(int num) {
            // Objects further than 128 pixels outside either side of the view are removed, unless
            // they are a Gimic whose respone value is nonzero.
            double keep_left = cam_x - 128;
            double keep_right = cam_x + window_x + 128;

            if (obj.x[num] < keep_left || obj.x[num] > keep_right) {
                if (obj.element[num] == (int)Elements_name.Gimic) {
                    if (gm_data.respone[obj.id[num]] != 0) return;
                }

                Action_deth(num);
            }
        }
        //#####=ステージギミック的なのの関数=#####

        void Action_deth(int num) {
            // A carried Gimic releases its carrier first by setting the carrier's take_id to -1,
            // so that slot no longer holds a disposed object.
            if (obj.element[num] == (int)Elements_name.Gimic && obj.carried[num] >= 0) {
                obj.take_id[obj.carried[num]] = -1;
            }

            // Other elements, such as the player, are not disposed here.
            if (obj.element[num] == (int)Elements_name.Enemy || obj.element[num] == (int)Elements_name.Gimic) {
                Action_object_dispose(num);
            }
        }

        //オブジェクト関数系

        void Action_object_initialset() {
            int xx, yy;

            // Check flags are cleared for all object_max ids, which assumes every store id from
            // the stage grids is below object_max.
            for (int i = 0; i < object_max; i++) {
                enemy_check[i] = false;
                gimic_check[i] = false;
            }

            for (xx = 0; xx < stage_width; xx++) {
                for (yy = 0; yy < stage_height; yy++) {
                    //ギミック配置
                    if (st_data.stage_gimic[xx, yy] >= 5) {
                        int store_id = st_data.stage_gimid[xx, yy];

                        // Ids flagged in gimic_splimit are skipped entirely, including their check
                        // flag.
                        if (!gimic_splimit[store_id]) {
                            gimic_check[store_id] = true; //チェックチェック!

                            var id = st_data.stage_gimic[xx, yy];

                            // Only gimics with a nonzero respone value are placed here.
                            // Action_object_flamein places only those with a zero respone value,
                            // so the two split the gimic kinds between them.
                            if (gm_data.respone[id] == 0)
                                continue;

                            double col_x = gm_data.col_x[id];
                            double col_y = gm_data.col_y[id];

                            // The spawn point is the tile's top-left corner raised by a quarter of
                            // the collision height, for example row 10 with col_y 64 gives y = 320
                            // - 16 = 304.
                            var num = Action_gimic_set(id, xx * 32,
                                                       (yy * 32) - (col_y / 4),
                                                       col_x, col_y);

                            obj.spone_id[num] = store_id;
                            gimic_spone[store_id] = true;
                            gimic_respid[store_id] = num;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places every enemy, gimic and material in the grid in one pass, without the respone or
        /// gimic_splimit filters used by the other spawners.
        /// </summary>
        void Action_object_allin() { //初期配置
            int xx, yy;

            //前煽り
            for (int i = 0; i < object_max; i++) {
                enemy_check[i] = false;
                gimic_check[i] = false;
            }

            for (xx = 0; xx < stage_width; xx++) {
                for (yy = 0; yy < stage_height; yy++) {
                    //敵配置
                    if (st_data.stage_enemy[xx, yy] > 0) {
                        int store_id = st_data.stage_eneid[xx, yy];
                        enemy_check[store_id] = true; //チェックチェック!

                        var id = st_data.stage_enemy[xx, yy];

                        var name = pl_data.chara_grafic_name(en_data.grafic_name[id]);
                        double col_x = pl_data.div_x[name];
                        double col_y = pl_data.div_y[name];

                        int num = Action_enemy_set(id, xx * 32,
                                                   (yy * 32) - (col_y / 4),
                                                   col_x, col_y);

                        // Marking the id as spawned and keeping its slot lets
                        // Action_object_flamein skip it and later tell whether it still exists.
                        enemy_respone[store_id] = true;
                        enemy_respid[store_id] = num;
                    }

                    //ギミック配置
                    if (st_data.stage_gimic[xx, yy] >= 5) {
                        int store_id = st_data.stage_gimid[xx, yy];
                        gimic_check[store_id] = true; //チェックチェック!

                        var id = st_data.stage_gimic[xx, yy];
                        double col_x = gm_data.col_x[id];
                        double col_y = gm_data.col_y[id];

                        var num = Action_gimic_set(id, xx * 32,
                                                   (yy * 32) - (col_y / 4),
                                                   col_x, col_y);

                        gimic_spone[store_id] = true;
                        gimic_respid[store_id] = num;
                    }

                    //マテリアル配置
                    if (st_data.stage_material[xx, yy] > 0) {
                        var id = st_data.stage_material[xx, yy];
                        double col_x = mt_data.col_x[id];
                        double col_y = mt_data.col_y[id];

                        Action_material_set(id,
                                            xx * 32,
                                            (yy * 32) - (col_y / 4),
                                            col_x, col_y);
                    }
                }
            }
        }

        void Action_object_flamein() { //フレーム
            int xx, yy;
            // cam_col is the tile column at the left edge of the camera, for example cam_x 100
            // gives column 3, and the scan then covers columns 1 to 27.
            int cam_col = cam_x / 32;

            //前煽り
            for (int i = 0; i < object_max; i++) {
                enemy_check[i] = false;
                gimic_check[i] = false;
            }

            // Columns outside the stage are skipped.
            for (xx = -2; xx < 25; xx++) {
                for (yy = 0; yy < stage_height; yy++) {
                    int x = xx + cam_col;
                    if (x < 0 || x >= stage_width) continue;

                    //敵配置
                    if (st_data.stage_enemy[x, yy] > 0) {
                        int store_id = st_data.stage_eneid[x, yy];
                        enemy_check[store_id] = true; //チェックチェック!

                        // An enemy id already spawned is only marked as seen, so it is not placed
                        // twice while it stays in range.
                        if (enemy_respone[store_id]) continue;

                        var id = st_data.stage_enemy[x, yy];

                        var name = pl_data.chara_grafic_name(en_data.grafic_name[id]);
                        double col_x = pl_data.div_x[name];
                        double col_y = pl_data.div_y[name];

                        int num = Action_enemy_set(id, x * 32,
                                                   (yy * 32) - (col_y / 4),
                                                   col_x, col_y);

                        enemy_respone[store_id] = true;
                        enemy_respid[store_id] = num;
                    }

                    //ギミック配置
                    if (st_data.stage_gimic[x, yy] >= 5) {
                        int store_id = st_data.stage_gimid[x, yy];
                        gimic_check[store_id] = true; //チェックチェック!

                        if (gimic_spone[store_id]) continue;

                        var id = st_data.stage_gimic[x, yy];

                        // Gimics with a nonzero respone value are left to Action_object_initialset
                        // and are never placed again here.
                        if (gm_data.respone[id] != 0)
                            continue;

                        double col_x = gm_data.col_x[id];
                        double col_y = gm_data.col_y[id];

                        var num = Action_gimic_set(id, x * 32,
                                                   (yy * 32) - (col_y / 4),
                                                   col_x, col_y);

                        gimic_spone[store_id] = true;
                        gimic_respid[store_id] = num;
                    }
                }
            }

            // After the scan, an id that was not seen in the window and whose recorded slot no
            // longer exists is cleared, so it can spawn again when it scrolls back in. Ids still
            // alive keep their flag even when off-window.
            for (int i = 0; i < object_max; i++) {
                if (!enemy_check[i] &&
                    !obj.exist[enemy_respid[i]])
                    enemy_respone[i] = false;

                if (!gimic_check[i] &&
                    !obj.exist[gimic_respid[i]])
                    gimic_spone[i] = false;
            }
        }

        /// <summary>
        /// Returns a slot to its empty defaults so spawners can reuse it once exist is false. The
        /// link fields take_id, carried, ride_id and child_ef become -1, while hp and move_count
        /// are not among the reset fields.
        /// </summary>
        void Action_object_dispose(int num) {
            obj.exist[num] = false;
            obj.element[num] = 0;
            obj.x[num] = 0;
            obj.y[num] = 0;
            obj.vx[num] = 0;
            obj.vy[num] = 0;

            obj.stat[num] = 0;
            obj.mode[num] = 0;
            obj.modechange[num] = false;

            obj.land[num] = false;
            obj.landing[num] = false;
            obj.gravity[num] = false;
            obj.flict[num] = false;

            obj.take_id[num] = -1;
            obj.carried[num] = -1;
            obj.jumpcnt[num] = 0;
            obj.slidecnt[num] = 0;
            obj.stepcnt[num] = 0;
            obj.dashcnt[num] = 0;
            obj.flycnt[num] = 0;
            obj.atkcnt[num] = 0;
            obj.dmgcnt[num] = 0;
            obj.in_water[num] = false;
            obj.gimcnt[num] = 0;
            obj.jumpflag[num] = false;
            obj.wallflag[num] = 0;
            obj.dashflame[num] = 0;
            obj.atkflame[num] = 0;
            obj.function[num] = false;
            obj.func_num[num] = 0;

            obj.svx[num] = 0;
            obj.svy[num] = 0;

            obj.fvx[num] = 0;
            obj.fvy[num] = 0;

            obj.ride[num] = false;
            obj.ride_id[num] = -1;
            obj.riding[num] = false;
            obj.invinsible[num] = false;
            obj.gimicrun[num] = false;
            obj.dmg_count[num] = 0;

            obj.rvx[num] = 0;
            obj.rvy[num] = 0;
            obj.el_vx[num] = 0;
            obj.el_vy[num] = 0;

            obj.collide[num] = false;
            obj.col_x[num] = 0;
            obj.col_y[num] = 0;
            obj.hit_check[num] = false;
            obj.hit_x[num] = 0;
            obj.hit_y[num] = 0;

            obj.direct[num] = 0;
            obj.type[num] = 0;
            obj.id[num] = 0;
            obj.g_id[num] = 0;
            obj.fase[num] = false;
            obj.handle[num] = 0;
            obj.anima_id[num] = 0;
            obj.anima_num[num] = 0;
            obj.anima_spd[num] = 0;
            obj.anima_stat[num] = 0;
            obj.anima_type[num] = 0;
            obj.anima_grafixed[num] = false;
            obj.fukidashi[num] = 0;
            obj.fukidashi_pop[num] = false;
            obj.illust[num] = 0;
            obj.illust_cnt[num] = 0;
            obj.illust_show[num] = false;
            obj.child_ef[num] = -1;
            obj.rutain_count[num] = 0;
            obj.rutain_wait[num] = 0;
            obj.crafting[num] = false;
        }
        //オブジェクト関数系。

        int Action_effect_appear(int pr_num, string name, int anima, double x, double y, double vx, double vy, int direct) {
            // Takes the first slot whose exist is false and returns -1 when all object_max slots
            // are in use. Callers write to the returned index straight away.
            int num = -1;
            int id = ef_data.effect_name_convert(name);

            for (int i = 0; i < object_max; i++) {
                if (!ef.exist[i]) {
                    ef.exist[i] = true;
                    ef.id[i] = id;
                    ef.anima_id[i] = anima;

                    ef.x[i] = x;
                    ef.y[i] = y;
                    ef.vx[i] = vx;
                    ef.vy[i] = vy;
                    ef.direct[i] = direct;
                    ef.parent[i] = pr_num;
                    ef.parent_elem[i] = obj.element[pr_num];

                    // blend_pal starts at 256, and the callers in this code that turn on blender
                    // overwrite it with 255 or 128.
                    ef.blend_pal[i] = 256;
                    ef.flame[i] = 0;
                    ef.loop_max[i] = 0;

                    num = i;

                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Only stores animation settings, and Action_effect_animation in this code does not read
        /// them.
        /// </summary>
        void Action_effect_animaset(int num, int max, int type, int spd) {
            ef.anima_spd[num] = spd;
            ef.anima_type[num] = type;
            ef.anima_max[num] = max;
        }

        /// <summary>
        /// After this reset the slot is free for Action_effect_appear. follow and the offsets are
        /// cleared, so a reused slot does not keep following an earlier parent.
        /// </summary>
        public void Action_effect_dispose(int num) {
            ef.exist[num] = false;
            ef.id[num] = 0;
            ef.anima_id[num] = 0;
            ef.anima_num[num] = 0;
            ef.anima_stat[num] = 0;
            ef.anima_type[num] = 0;
            ef.animanual[num] = false;
            ef.aniloop[num] = false;
            ef.loop_num[num] = 0;
            ef.loop_max[num] = 0;

            ef.x[num] = 0;
            ef.y[num] = 0;
            ef.vx[num] = 0;
            ef.vy[num] = 0;
            ef.gravity[num] = false;
            ef.flame[num] = 0;
            ef.end[num] = 0;

            ef.blender[num] = 0;
            ef.blend_pal[num] = 0;
            ef.pal_decrece[num] = false;

            ef.parent[num] = 0;
            ef.parent_elem[num] = 0;
            ef.follow[num] = false;
            ef.follow_x[num] = 0;
            ef.follow_y[num] = 0;
        }

        public void Action_effect_general() {
            // Slots whose id is -1 or lower are never advanced or disposed by this loop.
            for (int i = 0; i < object_max; i++) {
                if (!ef.exist[i]) continue;

                if (ef.id[i] > -1) {
                    // flame is counted before the end check, so an end_flame of 10 disposes the
                    // effect on its 10th call after creation, having moved and animated 9 times.
                    ef.flame[i]++;
                    if (ef.flame[i] >= ef_data.end_flame[ef.id[i]]) {
                        Action_effect_dispose(i);
                    } else {
                        Action_effect_move(i);
                        Action_effect_animation(i);
                    }
                }
            }
        }

        void Action_effect_animation(int num) {
            // Manually animated effects keep the anima_id they were given.
            if (ef.animanual[num]) return;

            // Each time flame reaches the key frame of the current step, that step's graphic is
            // shown and the step advances.
            if (ef.flame[num] >= ef_data.key_flame[ef.id[num], ef.anima_num[num]]) {
                ef.anima_id[num] = ef_data.grafic_id[ef.id[num], ef.anima_num[num]];
                ef.anima_num[num]++;
                // At the last step of a looping effect, flame and step return to 0 and loop_num
                // grows, until loop_num exceeds loop_max. For example, loop_max 0 loops once and
                // then stops on the next end.
                if (ef.anima_num[num] == ef_data.number[ef.id[num]] && ef.aniloop[num]) {
                    if (ef.loop_max[num] < ef.loop_num[num]) {
                        return;
                    }

                    ef.anima_num[num] = 0;
                    ef.flame[num] = 0;
                    ef.loop_num[num]++;
                }
            }
        }

        void Action_effect_move(int num) {
            // A following effect is placed at its parent's position, with follow_x mirrored by the
            // parent's direct, and takes the parent's direction.
            if (ef.follow[num]) {
                int i = ef.parent[num];
                ef.x[num] = obj.x[i] + (ef.follow_x[num] * obj.direct[i]);
                ef.y[num] = obj.y[i] + ef.follow_y[num];
                if (ef.direct[num] != obj.direct[i]) ef.direct[num] = obj.direct[i];
            }

            // Gravity adds 2/3 to vy per call, and the fade takes 16 from blend_pal per call down
            // to 0, so 255 reaches 0 after 16 calls.
            if (ef.gravity[num]) ef.vy[num] += 2.0 / 3.0;
            if (ef.pal_decrece[num]) {
                ef.blend_pal[num] -= 16;
                if (ef.blend_pal[num] < 0) ef.blend_pal[num] = 0;
            }

            // Velocity is added after the follow step, so a following effect sits one step's
            // velocity away from its parent.
            ef.x[num] += ef.vx[num];
            ef.y[num] += ef.vy[num];
        }

        /// <summary>
        /// Takes the first free hit slot and returns -1 when none is free. The start position is
        /// read from ef when elem equals Effect and from obj otherwise. Action_hit_move later
        /// positions the box by parent_elem instead.
        /// </summary>
        int Action_hit_appear(int elem, int id, int follow_elem, double follow_x, double follow_y, double col_x, double col_y, int end) {
            int num = -1;

            for (int i = 0; i < object_max; i++) {
                if (!hit.exist[i]) {
                    hit.exist[i] = true;
                    hit.element[i] = elem;
                    hit.parent_elem[i] = follow_elem;
                    hit.parent[i] = id;

                    if (elem == (int)Elements_name.Effect) {
                        hit.x[i] = ef.x[id];
                        hit.y[i] = ef.y[id];
                    } else {
                        hit.x[i] = obj.x[id];
                        hit.y[i] = obj.y[id];
                    }

                    hit.follow_x[i] = follow_x;
                    hit.follow_y[i] = follow_y;
                    hit.col_x[i] = col_x;
                    hit.col_y[i] = col_y;

                    hit.flame[i] = 0;
                    hit.end[i] = end;

                    // Power starts at 1. el_vx and el_vy are not set here, so callers assign the
                    // knockback after this returns.
                    hit.power[i] = 1;

                    num = i;
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Clearing this slot's column in hit_object lets a reused box hit every object again.
        /// Element, parent, size and power are left as they are until the next Action_hit_appear
        /// overwrites them.
        /// </summary>
        void Action_hit_dispose(int num) {
            hit.exist[num] = false;
            hit.x[num] = 0;
            hit.y[num] = 0;
            hit.follow_x[num] = 0;
            hit.follow_y[num] = 0;
            hit.el_vx[num] = 0;
            hit.el_vy[num] = 0;

            hit.move_count[num] = 0;
            hit.move_angle[num] = 0;
            hit.move_type[num] = null;

            for (int i = 0; i < object_max; i++) {
                hit.hit_object[i, num] = false;
            }

            hit.flame[num] = 0;
            hit.end[num] = 0;
        }

        public void Action_hit_general() {
            for (int i = 0; i < object_max; i++) {
                if (hit.exist[i]) {
                    // A box disposes itself once flame reaches end - 1, for example end 16 gives
                    // 15 calls of movement and collision. An end of 1 or less disposes it on its
                    // first call without ever colliding.
                    if (hit.flame[i] >= hit.end[i] - 1) {
                        Action_hit_dispose(i);
                    } else {
                        hit.flame[i]++;
                        Action_hit_move(i);
                        Action_hit_collide(i);
                    }
                }
            }
        }

        void Action_stagim_general() {
            if (dead_line_exist) Action_deadline_run();
        }

        void Action_deadline_run() {
            // The line stops while results or an event are shown, but keeps advancing under
            // control_stop, when only the damage step is skipped.
            if (result_draw) return;
            if (event_run) return;

            dead_line_x += dead_line_speed;

            if (control_stop) return;

            // Objects at or left of the line are damaged on every call. Dead objects are skipped,
            // so the damage stops once Action_damage_deal marks them dead.
            for (int i = 0; i < object_max; i++) {
                if (!obj.exist[i]) continue;
                if (obj.stat[i] == (int)Object_Stat.dead) continue;
                if (obj.element[i] == (int)Elements_name.Event) continue;

                if (obj.x[i] <= dead_line_x) {
                    // In arcade play, a player with at least 2 hp loses only 1 and starts a map
                    // restart. control_stop then suspends further damage. Every other case takes
                    // 4.
                    if (arcade_play && obj.element[i] == (int)Elements_name.Player && obj.hp[i] >= 2) {
                        Action_damage_deal(i, 1);

                        map_restart = true;
                        obj.vx[i] = 0;
                        obj.vy[i] = 0;

                        control_stop = true;
                    } else {
                        Action_damage_deal(i, 4);
                    }
                }
            }
        }

        void Action_hit_move(int num) {
            int id = hit.parent[num];

            //動きの指示しまむー
            switch (hit.move_type[num]) {
                default:
                    if (hit.parent_elem[num] == (int)Elements_name.Effect) {
                        hit.x[num] = ef.x[id] + (hit.follow_x[num] * ef.direct[id]);
                        hit.y[num] = ef.y[id] + hit.follow_y[num];
                    } else {
                        hit.x[num] = obj.x[id] + (hit.follow_x[num] * obj.direct[id]);
                        hit.y[num] = obj.y[id] + hit.follow_y[num];
                    }
                    break;
                case "rotate":
                    if (hit.parent_elem[num] == (int)Elements_name.Effect) {
                        /* 無し */
                    } else {
                        // The angle sweeps move_angle across the box's lifetime from move_sang.
                        // For example, end 16, count 8, move_angle π and move_sang 0 give π/2, so
                        // x = 0 and y = move_radius. The x part is mirrored by direct, and rotate
                        // does nothing for effect parents.
                        double r = ((double)hit.move_count[num] / (double)hit.end[num] * hit.move_angle[num]) + hit.move_sang[num];
                        C_write("tta[" + hit.end[num] + "," + hit.move_count[num] + "," + hit.move_angle[num] + "] = " + r + "\n");
                        double x = (hit.move_radius[num] * obj.direct[id]) * Math.Cos(r);
                        double y = hit.move_radius[num] * Math.Sin(r);

                        hit.x[num] = obj.x[id] + x;
                        hit.y[num] = obj.y[id] + y;
                    }
                    break;
            }
            // The counter advances after positioning, so the first rotate position uses count 0.
            hit.move_count[num]++;
        }

        void Action_hit_collide(int num) {
            //変数宣言!
            double x, y;
            double col_x, col_y;

            for (int i = 0; i < object_max; i++) {
                // Invincible objects are skipped unless they are Gimics, which go on so they can
                // still trigger switches.
                if (obj.invinsible[i] && obj.element[i] != (int)Elements_name.Gimic) continue;

                // Targets must exist, differ in element from the box, not have been hit by this
                // box before, and not be an Event.
                if (obj.exist[i] && //存在してる
                    this.hit.element[num] != this.obj.element[i] && //敵か味方じゃない
                    !hit.hit_object[i, num] && //ヒットしていない(ため打ち!)
                    obj.element[i] != (int)Elements_name.Event) {   //地形じゃない

                    // A Gimic already switched on by function is no longer hit, and a Gimic whose
                    // index equals the box's parent is skipped.
                    if (obj.element[i] == (int)Elements_name.Gimic) {
                        if (obj.function[i]) continue;

                        if (i == hit.parent[num]) continue;
                    }

                    // The test compares center distances with half the summed sizes on each axis.
                    // For example, an object of width 32 against a box of width 96 is hit when the
                    // centers are within 64 horizontally.
                    x = Math.Abs(obj.x[i] - hit.x[num]);
                    y = Math.Abs(obj.y[i] - hit.y[num]);

                    col_x = (obj.col_x[i] + hit.col_x[num]) / 2;
                    col_y = (obj.col_y[i] + hit.col_y[num]) / 2;

                    if (x <= col_x && y <= col_y) {
                        // Recording the hit first means a lasting box hits each object at most
                        // once.
                        hit.hit_object[i, num] = true;
                        C_write("hit:" + i + "(" + obj.vx[i] + "," + obj.vy[i] + ")\n");

                        // Knockback replaces the target's velocity with the box's el_vx and el_vy.
                        // Players always take 1 damage, and other targets take the box's power.
                        if (!obj.invinsible[i]) {
                            obj.vx[i] = hit.el_vx[num];
                            obj.vy[i] = hit.el_vy[num];

                            if (obj.element[i] == (int)Elements_name.Player) {
                                Action_damage_deal(i, 1);
                            } else {
                                Action_damage_deal(i, hit.power[num]);
                            }
                        }

                        /*ギミック系の処理*/
                        if (obj.element[i] == (int)Elements_name.Gimic) {
                            // Only the blue and red switches react. They set function, which also
                            // excludes them from later hits.
                            switch (obj.id[i]) {
                                case (int)Gimic_name.switch_blue:
                                case (int)Gimic_name.switch_red:
                                    Action_gimic_atkrun(i);
                                    break;
                            }
                        }

                        // The spark appears at the target with direction 1 and does not follow it.
                        int efa = Action_effect_appear(num, "spark_1.png", 0, obj.x[i], obj.y[i], 0, 0, 1);
                        ef.follow[efa] = false;
                    }
                }
            }
        }
        /*ギミックを動かすやつ*/
        void Action_gimic_atkrun(int num) {
            obj.function[num] = true;
        }

        //ダメージ処理のエレガントを極めろ!
        void Action_damage_deal(int num, int damage) {
            // Any damage sets the damage stat and restarts the counter. hp at or below 0 turns it
            // into the dead stat, which Action_deadline_run then skips.
            obj.hp[num] -= damage;
            obj.stat[num] = (int)Object_Stat.damage;
            if (obj.hp[num] <= 0) obj.stat[num] = (int)Object_Stat.dead;
            obj.move_count[num] = 0;

            // Players get dmgcnt 1 on every hit, but invincibility only when they survive it. The
            // sound plays for every element.
            if (obj.element[num] == (int)Elements_name.Player) {
                obj.dmgcnt[num] = 1;

                if (obj.hp[num] >= 1)
                    obj.invinsible[num] = true;
            }
            Action_se_player("damage_2.wav");
        }

        /// <summary>
        /// Only players are capped at Player_hp, so other elements can gain life without limit.
        /// </summary>
        void Action_life_gain(Int16 num, Int16 life) {
            obj.hp[num] += life;

            if (obj.element[num] == (int)Elements_name.Player && obj.hp[num] > Player_hp) obj.hp[num] = Player_hp;
        }

        /// <summary>
        /// The current player's hp is saved into pl_hp before Action_stage_reset, and next_stage is
        /// cleared only after the reset has run.
        /// </summary>
        void Action_mapmove() {
            //第一陣 プレーヤーの命を記録しろ!
            pl_hp = obj.hp[current_player];

            new_map = true;
            //ステージを初期化するんだよ、やる夫!
            Action_stage_reset();
            next_stage = false;
        }

        void Action_restart() {
            // While results are shown a restart request is dropped without fading.
            if (result_draw) {
                map_restart = false;
                return;
            }

            // Restart runs in two phases. Until fade_end is set it only starts a fade by changing
            // fade_type from 0 to 1, and once the fade has ended it either leaves or rebuilds the
            // stage.
            if (fade_end) {
                // In arcade play, any counted death ends the run through scene_change instead of
                // rebuilding.
                if ((arcade_play && deth_count >= 1)) {
                    scene_change = true;
                    map_restart = false;
                    return;
                } else {
                    // Outside arcade play the stage restarts with 1 hp, while arcade play carries
                    // the current hp over.
                    if (!arcade_play) {
                        pl_hp = 1;
                    } else {
                        pl_hp = obj.hp[current_player];
                    }

                    map_restart = false;
                    fade_end = false;
                    message_reading = false;
                    if (boss_room) {
                        stage_room -= 1;
                        //boss_roomは、ステージ再スタート時に使われないので、falseにはしない...
                    }

                    // control_stop is released only after the stage reset has run.
                    Action_stage_reset();
                    control_stop = false;
                }

            } else {
                if (fade_type == 0) {
                    fade_type = 1;
                    return;
                }
            }
        }

        void Action_end() {
            // As in Action_restart, nothing changes until fade_end. The next scene then defaults
            // to Scene_stage, with arcade deaths or a back_to_title request sending play to
            // Scene_title instead.
            if (fade_end) {
                scene = Scene_stage;

                if (arcade_play && deth_count >= 1) scene = Scene_title;
                if (back_to_title) {
                    back_to_title = false;
                    scene = Scene_title;
                }

                // All scene flags are cleared together, so the following scene starts without a
                // pending fade, result or control stop.
                initialize = false;
                fade_end = false;
                control_stop = false;
                result_draw = false;
                scene_change = false;

            } else {
                if (fade_type == 0) {
                    fade_type = 1;
                }
                // This log line is written on every call while waiting for the fade.
                C_write("fade_type" + fade_type + "\n");
            }
        }

        /// <summary>
        /// TPF chooses the value 1 or 0 passed as PlaySoundMem's third argument.
        /// </summary>
        void Action_sound_player(int num, bool TPF) {
            int flag = 1;
            if (!TPF) flag = 0;

            // Asking for the track that is already playing does nothing. A switch stops the old
            // track first unless bgm_id is negative, then loops the new one.
            if (bgm_id != num) {
                if (bgm_id >= 0) DX.StopSoundMem(bgm_data.handle[bgm_id]);

                bgm_id = num;
                DX.PlaySoundMem(bgm_data.handle[bgm_id], DX.DX_PLAYTYPE_LOOP, flag);
            }
        }

        void Action_se_player(string name) {
            // Unknown names come back as -1 and are ignored, so a missing sound never raises an
            // error here.
            var num = se_data.Soundeffect_replace(name);

            if (num == -1) return;

            // DX_PLAYTYPE_BACK returns at once and lets the sound play in the background.
            DX.PlaySoundMem(se_data.handle[num], DX.DX_PLAYTYPE_BACK);
        }

        void Action_se_loop(string name) {
            var num = se_data.Soundeffect_replace(name);

            if (num == -1) return;

            // DX_PLAYTYPE_LOOP repeats the sound until Action_se_stop stops the same name.
            DX.PlaySoundMem(se_data.handle[num], DX.DX_PLAYTYPE_LOOP);
        }

        void Action_se_stop(string name) {
            var num = se_data.Soundeffect_replace(name);

            if (num == -1) return;

            DX.StopSoundMem(se_data.handle[num]);
        }
    }
}
