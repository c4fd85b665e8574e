/*
 * Moves objects in the walking mode and has them react to a grid of 32-pixel map tiles stored in
 * map_collision, indexed as [column, row]. Action_collide takes a position, velocity and hitbox
 * size. It pushes the body out of tiles in three passes, vertical first, then along slopes, then
 * sideways, and returns the corrected values in a nine-slot array rather than writing to obj.
 * Action_movewalk is the per-frame input step. It runs the character's own action, then crafting,
 * then grabbing and throwing, and ends the frame as soon as one of them returns -1; otherwise it
 * applies run speed and the character's key handler. All the methods share the obj arrays indexed
 * by object number, the key arrays hitkey and trigger, and the material counts in mat.
 */
using System;
using DxLibDLL;
namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// 当たり判定による移動
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="vx">加速x</param>
        /// <param name="vy">加速y</param>
        /// <param name="stat">状態</param>
        /// <param name="colx">当たりx</param>
        /// <param name="coly">当たりy</param>
        /// <param name="element">元素特性</param>
        /// <param name="pratform">地形演算による通行可能判定</param>
        /// <returns>修正値 [0]x [1]y [2]vx [3]vy [4]状態 [5]ジャンプリセット [6]浮遊リセット [7]壁接触 [8]すり抜け</returns>
        private double[] Action_collide
        (
            double x, double y,
            double vx, double vy, int stat, double colx, double coly,
            int element, bool pratform
        )
        {
            // Each call builds a new result array. Slot 4 passes stat back unchanged, and slots 5
            // to 8 stay 0 unless a pass sets them. Every probe adds 16 before dividing by 32, so
            // the body is a colx by coly box centred on (x + 16, y + 16). The vertical pass must
            // run first: the slope pass needs the ground flag in slot 6, and the wall pass uses
            // the y already corrected by both earlier passes.
            int tip_x;
            int tip_y;
            double dirf_x;
            double dirf_y;
            int chip;
            double sizf_x;
            double sizf_y;

            double[] cor_val = new double[9];

            // type is the sign of travel along y: 1 for down or still, -1 for up. A body with vy
            // of 0 therefore probes below itself every call and can still report ground.
            short type;
            type = 1;
            if (vy < 0) type = -1;      //移動タイプ上

            //チップ上下判定
            int ex_tip_x = (int)(colx / 32);
            // ex_tip_x is the body width in whole tiles and sets the column loop. colx 32 gives
            // one column (i = 0) and colx 64 gives three (i = -1, 0, 1). colx under 32 gives 0,
            // and then no column is probed at all. speed_cnt truncates vy: vy 2.7 gives 2, so the
            // inner loop makes four probes at coly/2, +1, +2 and +3 pixels past the body edge.
            int speed_cnt = Math.Abs((int)vy);

            // Set once a push-out is done, so that the column loop ends as well; a plain break
            // only leaves the probe loop.
            bool y_exit = false;        //脱出条件
            for (int i = -ex_tip_x + 1; i < ex_tip_x; i++)
            {
                for (int j = 0; j <= speed_cnt + 1; j++)
                {
                    //上下判定用チップ番号
                    tip_x = (int)(x + 16 + (32 * -i)) / 32;
                    // The cast applies before the division, so the pixel sum is truncated first
                    // and then divided by 32 toward zero. Example: moving down with y 100, coly 32
                    // and j 0 gives (100 + 16 + 16) / 32 = 4. tip_x shifts one tile left for each
                    // positive i and one tile right for each negative i.
                    tip_y = (int)(y + 16 + (coly / 2.0 + j) * type) / 32;
                    //マップチップ取得
                    chip = 0;
                    // This pass checks a fixed 1024 by 1024 grid; the slope and wall passes use
                    // stage_width and stage_height instead.
                    if (
                        tip_x >= 0 && tip_x < 1024 &&
                        tip_y >= 0 && tip_y < 1024
                        )
                    {
                        chip = map_collision[tip_x, tip_y];
                        // The converter folds ids 11 to 20 into 0 or 1 before the id tests below,
                        // so those tests only ever see the base ids.
                        chip = Action_collide_converter(chip);            //コリジョン値修正
                    }
                    else
                    {
                        // Outside the grid, only element 1 treats the edge as solid; every other
                        // element sees empty space there. tip_y is forced to -2, so for element 1
                        // dirf_y is measured against pixel row -64.
                        if (element == 1)
                        {
                            chip = 1;   //場外（実体）
                        }

                        tip_y = -2;
                    }

                    if (chip <= 0)
                    {
                        continue;   //チップがない
                    }
                    // While rising, ids 2 to 4 and 8 to 10 are skipped. The body passes up through
                    // them and only collides with them when falling or still. Water (7) is skipped
                    // in both directions.
                    if (2 <= chip && chip <= 4 && (type == -1))
                    {
                        continue;   //すり抜け床か斜め
                    }

                    if (chip == 7)
                    {
                        continue;   //水
                    }

                    if (8 <= chip && chip <= 10 && (type == -1))
                    {
                        continue;   //斜め
                    }

                    //チップとの誤差判定
                    dirf_x = Math.Abs(x - (tip_x * 32));
                    // The tile origin and the body origin both carry the same 16-pixel offset, so
                    // dirf is the centre-to-centre distance. sizf is half the body plus half a
                    // tile.
                    dirf_y = Math.Abs(y - (tip_y * 32));
                    sizf_x = (colx / 2) + 16;
                    // The push-out below removes the overlap sizf_y - dirf_y, against the
                    // direction of travel. Example: falling (type 1) with coly 32 and y 80 onto a
                    // tile whose origin is at 96 gives dirf_y 16 and sizf_y 32. y moves up by 16
                    // to 64, where the two boxes just touch.
                    sizf_y = (coly / 2) + 16;

                    // Overlap test on tile corner against body half-extents padded by half a tile
                    // on both axes.
                    if (dirf_x <= sizf_x && dirf_y <= sizf_y)
                    {
                        // A chip-2 floor lets the body drop through when DOWN is pressed or
                        // the caller passes pratform; slot 8 reports it and the vertical pass
                        // stops without pushing out.
                        if (chip == 2)
                        {
                            if (trigger[DX.KEY_INPUT_DOWN] == 1)
                            {
                                //スルーおろし
                                cor_val[8] = 1;
                                // This break ends only the probe loop for the current column, and
                                // y_exit stays false. The next column is still probed and can
                                // still push the body out on the same call.
                                break;
                            }

                            if (pratform)
                            {
                                //地形キー
                                cor_val[8] = 1;
                                break;
                            }
                        }

                        //移動によるめり込みよけ
                        y -= (sizf_y - dirf_y) * type;
                        //加速カットオフ
                        vy = 0.0;

                        // On slope chips the push-out also shifts y by the horizontal offset
                        // inside the tile, so the resting height follows the slope: at x -
                        // tip_x*32 = 0 the shift is 16.
                        if (chip == 3 || chip == 9)
                        {
                            //斜めめり込みよけ(右に重力がかかる)
                            y = y + (16 - (x - (tip_x * 32)));
                        }

                        // Here the offset inside the tile is added instead of subtracted. An
                        // offset of 8 pixels shifts y by 24, where ids 3 and 9 would shift it by
                        // 8.
                        if (chip == 4 || chip == 10)
                        {
                            //斜めめり込みよけ(左に重力がかかる)
                            y = y + (16 + (x - (tip_x * 32)));
                        }

                        //接地判定
                        if (type == 1)
                        {
                            // Landing while stat is 4 sets neither reset flag and does not leave
                            // the loops. continue moves on to the next, deeper probe, which can
                            // push the body again.
                            if (stat == 4)
                            {
                                continue;
                            }

                            // Slots 5 and 6 are set only on a downward hit. Slot 6 also decides
                            // whether the slope pass below runs at all.
                            cor_val[5] = 1; //ジャンプリセットON
                            cor_val[6] = 1;　//浮遊リセットON
                        }

                        // A ceiling hit (type -1) also ends the vertical pass: vy is zeroed but no
                        // reset flag is set.
                        y_exit = true;

                        //脱出
                        break;
                    }
                }
                if (y_exit)
                {
                    break;
                }
            }

            // type is reused for the x axis: 1 for right or still, -1 for left. The slope and wall
            // passes both use it.
            type = 1;
            bool x_exit = false;        //脱出条件
            if (vx < 0) type = -1;      //移動タイプ左

            //斜面判定
            speed_cnt = Math.Abs((int)vx);
            // The slope pass looks i pixels ahead in the direction of travel, for i from 0 to
            // speed_cnt + 1. For each i it checks three rows downward, starting a quarter of the
            // body height below its centre. With vx 3.4 that is i = 0 to 4, fifteen tile reads.
            for (int i = 0; i <= speed_cnt + 1; i++)
            {
                // Only the vertical pass sets slot 6, and this loop never changes it. The guard
                // therefore skips the whole slope pass on any call where the body did not land.
                if (cor_val[6] != 1)
                {
                    break;
                }

                for (int j = 0; j <= 2; j++)
                {
                    //斜面判定用座標
                    int patch_tip_x = (int)(x + 16 + (i) * type);
                    int patch_tip_y = (int)(y + 16 + (coly / 4));
                    tip_x = patch_tip_x / 32;
                    tip_y = patch_tip_y / 32 + j;

                    // Column 0 and columns past stage_width - 1 are excluded, and rows up to
                    // stage_height inclusive are accepted. Unlike the other passes, out-of-range
                    // tiles are simply skipped, with no solid edge.
                    if (!(tip_x >= 1 && tip_x <= stage_width - 1 && tip_y >= 0) || !(tip_y <= stage_height))
                    {
                        continue;   //要素外
                    }

                    //マップチップ取得
                    chip = map_collision[tip_x, tip_y];
                    chip = Action_collide_converter(chip);            //コリジョン値修正

                    // After conversion, ids 0, 1 and 2 are skipped, so plain solid tiles and
                    // drop-through floors never move the body in this pass. Of the ids that
                    // remain, only 3, 4, 9 and 10 change anything below.
                    if (chip <= 2)
                    {
                        continue;   //チップがない
                    }

                    if (chip == 7)
                    {
                        continue;   //水
                    }

                    //チップとの誤差判定
                    dirf_x = Math.Abs(x - (tip_x * 32));
                    dirf_y = Math.Abs(y - (tip_y * 32));
                    sizf_x = (colx / 2) + 16;
                    sizf_y = (coly / 2) + 16;

                    if (dirf_x <= sizf_x && dirf_y <= sizf_y)
                    {
                        //斜面めり込みよけ
                        double degree;
                        double mx;
                        double my;
                        double len_x, len_y;
                        double cross;

                        if (chip == 3 || chip == 9)
                        {
                            //斜めめり込みよけ(右に重力がかかる)
                            degree = Math.PI / 4;
                            // mx and my form a reference point one tile left of the slope tile,
                            // shifted up by coly/2 - 32. The new y is my minus the distance to
                            // that point times sin 45°, about 0.7071. Example with tip_x 5, tip_y
                            // 10 and coly 32: mx 128, my 336. From x 150, y 300 the distance is
                            // about 42.19, so y becomes about 306.17.
                            mx = (tip_x - 1) * 32;
                            my = (tip_y) * 32 - (coly / 2 - 32);
                            len_x = mx - x;
                            len_y = my - y;

                            cross = Math.Sqrt(len_x * len_x + len_y * len_y) * Math.Sin(degree);
                            y = my - cross;
                            // Moving left on ids 3 and 9, vy becomes -vx: a downward speed equal
                            // to the horizontal one, so the body follows the 45° slope. Moving
                            // right, the current vy is kept.
                            if (type == -1)
                            {
                                vy = vx * type;
                            }
                        }

                        if (chip == 4 || chip == 10)
                        {
                            //斜めめり込みよけ(左に重力がかかる)
                            degree = -Math.PI / 4;
                            mx = (tip_x - 1) * 32;
                            // For ids 4 and 10 the reference point is 64 pixels higher than for
                            // ids 3 and 9, because coly/2 + 32 is subtracted from the row's pixel
                            // y instead of coly/2 - 32. The negative angle makes cross negative,
                            // so y ends up 0.7071 times the distance below my.
                            my = (tip_y) * 32 - (coly / 2) - 32;
                            len_x = x - mx;
                            len_y = y - my;
                            cross = Math.Sqrt(len_x * len_x + len_y * len_y) * Math.Sin(degree);
                            C_write("cross:" + cross + "\n");
                            y = my - cross;
                            // Moving right on ids 4 and 10 sets vy to vx, again matching the 45°
                            // slope; moving left keeps the current vy.
                            if (type == 1)
                            {
                                vy = vx * type;
                            }
                        }
                    }
                }
            }

            //チップ左右判定
            for (int i = 0; i < coly / 32; i++)
            {
                // The wall pass probes one row per 32 pixels of body height: coly 64 gives rows 0
                // and 1, at the centre minus 16 and the centre plus 16. Each row looks j pixels
                // past the leading edge, x + 16 ± colx/2, with j running from 0 to speed_cnt + 1
                // as in the slope pass.
                for (int j = 0; j <= speed_cnt + 1; j++)
                {
                    //左右判定用チップ番号
                    int patch_tip_x = (int)(x + 16 + ((colx / 2) + j) * type);
                    int patch_tip_y = (int)(y + 16 + (32 * i) - (coly / 4));
                    // Integer division truncates toward zero, so a probe at pixel -10 would land
                    // in column 0. The correction below moves any probe at or left of pixel 0 into
                    // column -1, which the bounds check then treats as the solid edge.
                    tip_x = patch_tip_x / 32;
                    tip_y = patch_tip_y / 32;

                    //下判定
                    if (i == coly / 32 - 1)
                    {
                        // On the lowest row the probe is raised by 8 pixels. Example with coly 64
                        // and y 100: row 1 reads pixel 124, which is tile row 3, instead of 132,
                        // tile row 4. The test compares an int with coly / 32 as a double, so it
                        // only matches when coly is a multiple of 32.
                        tip_y = (int)(y + 16 + (32 * i) - (coly / 4) - 8) / 32;
                    }

                    //負の座標補正
                    if (patch_tip_x <= 0) tip_x--;

                    //マップチップ取得
                    if (
                        tip_x >= 0 && tip_x <= stage_width - 1 &&
                        tip_y >= 0 && tip_y <= stage_height
                        )
                    {
                        chip = map_collision[tip_x, tip_y];
                        chip = Action_collide_converter(chip);            //コリジョン値修正
                    }
                    else
                    {
                        // In this pass, past the left or right edge counts as solid wall for every
                        // element, while above or below the stage counts as air.
                        if (tip_x < 0 || tip_x > stage_width - 1)
                        {
                            chip = 1;   //場外（実体）
                        }
                        else
                        {
                            chip = 0;   //空気
                        }
                    }

                    // Only id 1 stops sideways motion in this pass; slopes, drop-through floors
                    // and water never block horizontally.
                    if (chip == 1)
                    {
                        //壁めり込みよけ
                        dirf_x = Math.Abs(x - (tip_x * 32));
                        dirf_y = Math.Abs(y - (tip_y * 32));
                        sizf_x = (colx / 2) + 16;
                        sizf_y = (coly / 2) + 16;
                        C_write("obj_x:" + x + " check_x:" + tip_x + "\n");
                        C_write(" direct_x:" + dirf_x + " size_x:" + sizf_x + "\n");
                        if (dirf_x <= sizf_x && dirf_y <= sizf_y && chip == 1)
                        {
                            // x moves back by the overlap depth, against the direction of travel.
                            // Slot 7 then records the side of the wall: 1 when the tile's origin
                            // is right of the corrected x, 2 otherwise. Example moving right with
                            // colx 32 and x 70 against column 3 (pixel 96): dirf_x 26, sizf_x 32,
                            // so x becomes 64 and slot 7 is 1.
                            x -= (sizf_x - dirf_x) * type;
                            if (tip_x * 32 > x)
                            {
                                cor_val[7] = 1;
                            }
                            else
                            {
                                cor_val[7] = 2;
                            }
                            vx = 0.0;
                            x_exit = true;      //左右判定脱出
                            break;
                        }
                        // x_exit is set only just before the break above, so this leaves only the
                        // inner loop; the outer row loop keeps probing after a wall hit.
                        if (x_exit)
                        {
                            break;
                        }
                    }
                }
            }

            // Slots 0 to 3 hold the corrected position and speed. Slots 5, 6 and 8 end as 0 or 1,
            // and slot 7 as 0, 1 or 2; each stays 0 when its case never occurred on this call.
            cor_val[0] = x;
            cor_val[1] = y;
            cor_val[2] = vx;
            cor_val[3] = vy;
            cor_val[4] = stat;
            return cor_val;
        }

        /// <summary>
        /// Action_collide用のコリジョン値修正
        /// </summary>
        /// <param name="chip">マップチップ</param>
        /// <returns>修正値</returns>
        private int Action_collide_converter(int chip)
        {
            // Ids 11, 13 and 15 to 20 become solid 1, and ids 12 and 14 become empty 0. Every
            // other id, including the floor, slope and water ids tested in Action_collide, passes
            // through unchanged. Action_landeffect reads raw map values without this step, which
            // is why it can still see ids 17 and 19.
            int result = chip;
            switch (chip)
            {
                //型判定によるコリジョン修正
                case 11:
                    result = 1;
                    break;
                case 12:
                    result = 0;
                    break;
                case 13:
                    result = 1;
                    break;
                case 14:
                    result = 0;
                    break;
                case 15:
                    result = 1;
                    break;
                case 16:
                    result = 1;
                    break;
                case 17:
                    result = 1;
                    break;
                case 18:
                    result = 1;
                    break;
                case 19:
                    result = 1;
                    break;
                case 20:
                    result = 1;
                    break;
            }

            return result;
        }

        /// <summary>
        /// 地上モードの特殊アクション
        /// </summary>
        /// <param name="num">特殊アクションを行うオブジェクト番号</param>
        private void Action_landeffect(int num)
        {
            // Makes three separate probes around object num, each on the raw map value. The first
            // reads the tile at the body centre, for slopes and water. The second reads one column
            // ahead in the facing direction, for ids 17 and 19. The third reads one row below the
            // centre, for ramp ids 8 to 10. Results are written straight into obj fields rather
            // than returned.
            int tip_x, tip_y;
            int chip;

            // Tile at the body centre, offset by half a tile as in the collision passes.
            tip_x = (int)((obj.x[num] + 16) / 32);
            tip_y = (int)((obj.y[num] + 16) / 32);

            //マップチップ取得
            if (tip_x >= 0 && tip_y >= 0 && tip_x < stage_width)
            {
                // A row past the bottom is clamped to the last row instead of read as empty, so a
                // body below the stage still sees that row. A negative position, or a column past
                // the width, reads 0.
                if (tip_y >= stage_height)
                {
                    tip_y = stage_height - 1;
                    chip = map_collision[tip_x, tip_y];
                }
                else
                {
                    chip = map_collision[tip_x, tip_y];
                }
            }
            else
            {
                chip = 0;
            }
            // Each call that finds id 4 in stat 7 or 2 over raw id 3 subtracts another 0.25 from
            // vx, so the push builds up over consecutive calls.
            if (chip == 3)
            {
                //不朽の木
                if (obj.id[num] == 4)
                {
                    if (obj.stat[num] == 7 || obj.stat[num] == 2)
                    {
                        obj.vx[num] -= 0.25;
                    }
                }
            }

            if (chip == 7)
            {
                // in_water keeps the previous call's result, so the splash effect and sound play
                // only on the call where the body enters water and once more when it leaves. The
                // entry splash is placed 48 pixels above the water row's top edge, and the exit
                // splash 16 above.
                if (obj.in_water[num] == false)
                {
                    int ind = Action_effect_appear(num, "water.png", 0, obj.x[num], tip_y * 32 - 48, 0, 0, 1);
                    ef.follow[ind] = false;         //背景演算
                    Action_se_player("in_water.wav");
                }

                obj.in_water[num] = true;
            }
            else
            {
                if (obj.in_water[num] == true)
                {
                    int ind = Action_effect_appear(num, "water.png", 0, obj.x[num], tip_y * 32 - 16, 0, 0, 1);
                    ef.follow[ind] = false;         //背景演算
                    Action_se_player("in_water.wav");
                }

                obj.in_water[num] = false;
            }

            // The second probe takes its row from y without the half-tile offset and steps one
            // column in the facing direction; Action_movewalk sets direct to 1 or -1.
            tip_x = (int)((obj.x[num] + 16) / 32);
            tip_y = (int)((obj.y[num]) / 32);
            tip_x += obj.direct[num];

            //マップチップ取得
            if (tip_x >= 0 && tip_y >= 0&&
                tip_x < stage_width)
            {
                if (tip_y >= stage_height)
                {
                    tip_y = stage_height - 1;
                    chip = map_collision[tip_x, tip_y];
                }
                else
                {
                    chip = map_collision[tip_x, tip_y];
                }
            }
            else
            {
                chip = 0;
            }
            // Only an object whose element is Player triggers the unlock. It passes the raw id and
            // the tile position, which may be the clamped row.
            if ((chip == 17 || chip == 19) && (obj.element[num] == (int)Elements_name.Player))
            {
                Action_unlock_replace(chip, tip_x, tip_y);
            }

            tip_x = (int)((obj.x[num] + 16) / 32);
            // The third probe reads one full tile below the centre tile. Unlike the two probes
            // above, it treats a row past the bottom as empty instead of clamping it.
            tip_y = (int)((obj.y[num] + 32 + 16) / 32);

            //マップチップ取得
            if (tip_x >= 0 && tip_y >= 0 &&
                tip_x < stage_width && tip_y < stage_height)
            {
                chip = map_collision[tip_x, tip_y];
            }
            else
            {
                chip = 0;
            }
            if (8 <= chip && chip <= 10)
            {
                //足元導通による坂道誘導
                if (obj.stat[num] < 26)
                {
                    if (!(obj.mode[num] == 4))
                    {
                        obj.mode[num] = 4;
                        obj.jump_num[num] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 歩行モードに切り替えたときのオブジェクトの挙動変更
        /// </summary>
        /// <param name="num">歩行モードを切り替えるオブジェクト</param>
        private void Action_walkset(int num)
        {
            // Zeroes fvx and fvy, the values Action_mw_uniquekey_1 sets for its sideways air move,
            // so they do not carry over into walking. modechange is the request flag the key
            // handlers raise, and all three set methods here clear it.
            obj.fvx[num] = 0.0;
            obj.fvy[num] = 0.0;
            obj.modechange[num] = false;        //モード切替えをOFF
        }

        /// <summary>
        /// 飛行モードに切り替えたときのオブジェクトの挙動変更
        /// </summary>
        /// <param name="num">飛行モードを切り替えるオブジェクト</param>
        private void Action_flyset(int num)
        {
            // Unlike Action_walkset, leaves fvx and fvy untouched and clears only the switch
            // request.
            obj.modechange[num] = false;        //モード切替えをOFF
        }

        /// <summary>
        /// 水泳モードに切り替えたときのオブジェクトの挙動変更
        /// </summary>
        /// <param name="num">水泳モードを切り替えるオブジェクト</param>
        private void Action_swimset(int num)
        {
            // Clears only the switch request; vx, vy, fvx and fvy keep their values.
            obj.modechange[num] = false;        //モード切替えをOFF
        }

        /// <summary>
        /// 陸上モードのキー入力と移動挙動
        /// </summary>
        /// <param name="num">移動を行うオブジェクト</param>
        private void Action_movewalk(int num)
        {
            // The character's unique action, crafting and grab/throw each get a chance, in that
            // order, to take over the frame by returning -1. Movement input is applied only when
            // none of them does. spd_sc scales the per-frame acceleration, chooses the speed cap
            // together with mode and id, and is passed on to the key handler.
            double spd_sc = 1;
            double vx_spd = 0.0;
            int hit_id = 0;
            int ret;

            //固有行動
            switch (obj.id[num])
            {
                // Ids 0 and 2 share the same unique action, and further down the same key handler.
                // Ids outside 0 to 4 have neither and always continue.
                case 0://トビコブシ
                    ret = Action_mw_uniqueact_1(num);
                    break;
                case 1://アリヅカ
                    ret = Action_mw_uniqueact_2(num);
                    break;
                case 2://カナヘビ
                    ret = Action_mw_uniqueact_1(num);
                    break;
                case 3://キノボール
                    ret = Action_mw_uniqueact_4(num);
                    break;
                case 4://フロラ
                    ret = Action_mw_uniqueact_5(num);
                    break;
                default://ほかのキャラ
                    ret = 0;
                    break;
            }
            if (ret == -1) return;

            //クラフト
            ret = Action_Craft(num);
            if (ret == -1)
                return;

            //取る
            ret = Action_take(num, ref hit_id);
            if (ret == -1) return;

            //落下開始
            if (obj.vy[num] > 0 && obj.stat[num] != 6 && obj.stat[num] != 10)
            {
                // Any downward vy outside stats 6 and 10 starts a fall and restarts move_count.
                // For ids 2, 3 and 4, leaving the ground with jump_num still 0 marks one jump as
                // used.
                obj.stat[num] = 6;
                obj.move_count[num] = 0;

                //仲良し達
                if ((obj.id[num] == 2 || obj.id[num] == 3 || obj.id[num] == 4) && obj.jump_num[num] == 0)
                {
                    //空中ジャンプ残機を-1
                    obj.jump_num[num] = 1;
                }
            }
            // With input locked, either globally or for this object, only friction runs; the key
            // handler at the end is skipped as well.
            if (control_stop || obj.control_stop[num])
            {
                Action_Frict(num);
            }
            else
            {
                //キー入力
                if (hitkey[DX.KEY_INPUT_RIGHT] == 1 || hitkey[DX.KEY_INPUT_LEFT] == 1)
                {
                    // Pressing a direction from standing (stat 0) gives stat 1 in mode 0 or stat 2
                    // in mode 2; in any other mode stat stays 0.
                    if (obj.stat[num] == 0)
                    {
                        if (obj.mode[num] == 0)
                            obj.stat[num] = 1;
                        if (obj.mode[num] == 2)
                            obj.stat[num] = 2;
                    }
                    // Double-tap dash for ids 0 and 2. dashcnt goes from 0 to 1 on a press while
                    // walking, then to 2 once both direction keys are up. A press while walking
                    // with dashcnt 2 then starts running (stat 2, mode 2, friction on). dashflame
                    // counts calls since dashcnt left 0 and clears both counters at 30, so the
                    // second tap has to come within that window.
                    if (obj.id[num] == 0 || obj.id[num] == 2)
                    {
                        //二度押し[移動]
                        if (obj.dashcnt[num] == 0 && (trigger[DX.KEY_INPUT_RIGHT] == 1 || trigger[DX.KEY_INPUT_LEFT] == 1)
                            && obj.stat[num] == 1)
                            obj.dashcnt[num] = 1;

                        if (obj.dashcnt[num] == 2 && obj.stat[num] == 1)
                        {
                            obj.stat[num] = 2;

                            obj.mode[num] = 2;
                            obj.flict[num] = true;
                            obj.dashcnt[num] = 0;
                            obj.dashflame[num] = 0;
                        }
                    }
                    // For id 2 with C held and no tap in progress, a press against the current
                    // facing starts stat 12; otherwise a grounded body starts running. Setting
                    // dashcnt to 1 keeps this block from firing again until dashcnt changes.
                    if (obj.id[num] == 2)
                    {
                        if (hitkey[DX.KEY_INPUT_C] == 1 && obj.dashcnt[num] != 1)
                        {

                            if ((trigger[DX.KEY_INPUT_RIGHT] == 1 && obj.direct[num] == -1) ||
                                (trigger[DX.KEY_INPUT_LEFT] == 1 && obj.direct[num] == 1))
                            {
                                obj.stat[num] = 12;
                                obj.move_count[num] = 0;
                                obj.flict[num] = true;
                            }
                            else if (obj.land[num])
                            {
                                obj.stat[num] = 2;

                                obj.mode[num] = 2;
                                obj.flict[num] = true;
                                obj.dashcnt[num] = 1;
                            }
                        }
                    }
                    // Id 1 runs only while C is held: holding it enters mode 2, and sets stat 2
                    // only on the ground. Letting go while in stat 2 turns the run into stat 25
                    // with the slide sound, returns to mode 0 and restarts slidecnt.
                    if (obj.id[num] == 1)
                    {
                        if (hitkey[DX.KEY_INPUT_C] == 1)
                        {
                            if (obj.land[num])
                                obj.stat[num] = 2;

                            obj.mode[num] = 2;
                            obj.flict[num] = true;
                            obj.dashcnt[num] = 0;
                            obj.dashflame[num] = 0;
                        }
                        else
                        {
                            if (obj.stat[num] == 2)
                            {
                                if (obj.stat[num] != 25)
                                {
                                    obj.stat[num] = 25;
                                    Action_se_player("sand_slide.wav");
                                }

                                obj.mode[num] = 0;
                                obj.slidecnt[num] = 0;
                            }
                        }
                    }
                }
                else
                {
                    if (obj.dashcnt[num] == 1)
                        obj.dashcnt[num] = 2;
                }

                //[移動]が終了してるとき
                if (obj.dashcnt[num] >= 1)
                {
                    obj.dashflame[num]++;
                    if (obj.dashflame[num] >= 30)
                    {
                        obj.dashflame[num] = 0;
                        obj.dashcnt[num] = 0;
                    }
                }

                // Speed scale: 1 outside mode 2. In mode 2 it is 2.0, except 1.0 for id 1 and 2.5
                // for ids 3 and 4; later lines override earlier ones.
                if (obj.mode[num] == 2)
                    spd_sc = 2.0;

                if (obj.mode[num] == 2 && obj.id[num] == 1)
                    spd_sc = 1.0;

                if (obj.mode[num] == 2 && (obj.id[num] == 3 || obj.id[num] == 4))
                    spd_sc = 2.5;

                if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
                {
                    if (obj.stat[num] == 1 || obj.stat[num] == 2)
                    {
                        // Facing turns only while walking or running, and for id 1 only while
                        // slidecnt is 0.
                        if (obj.id[num] != 1 || obj.slidecnt[num] == 0)
                            obj.direct[num] = 1;
                    }

                    // Acceleration is 0.5 times spd_sc per call, for example 1.25 for ids 3 and 4
                    // in mode 2.
                    obj.vx[num] += (0.5 * spd_sc);
                    //最大
                    if (obj.mode[num] == 0)
                    {
                        // Modes other than 0 and 2, and mode 2 for ids outside 0 to 4, leave the
                        // cap at 0.
                        vx_spd = 3.0;
                    }
                    if (obj.mode[num] == 2 && (obj.id[num] == 0 || obj.id[num] == 2))
                    {
                        vx_spd = 6.0;
                    }
                    if (obj.mode[num] == 2 && (obj.id[num] == 1 || obj.id[num] == 3 || obj.id[num] == 4))
                    {
                        vx_spd = 12.0;
                    }

                    // Over the cap, a grounded body loses twice the step it just gained, a net
                    // slowdown of one step per call. An airborne body loses exactly what it
                    // gained, so speed above the cap that was gained elsewhere is kept in the air.
                    // Example in mode 0 on the ground: 4.0 becomes 3.5, then 3.0, then 2.5.
                    if (obj.vx[num] > vx_spd && obj.land[num]) obj.vx[num] -= (0.5 * spd_sc) * 2;
                    if (obj.vx[num] > vx_spd && !obj.land[num]) obj.vx[num] -= (0.5 * spd_sc);
                    if (obj.vx[num] < vx_spd - (0.5 * spd_sc) &&
                        vx_spd + (0.5 * spd_sc) < obj.vx[num])
                    {
                        obj.vx[num] = vx_spd;
                    }
                }
                else if (hitkey[DX.KEY_INPUT_LEFT] == 1)
                {
                    if (obj.stat[num] == 1 || obj.stat[num] == 2)
                    {
                        if (obj.id[num] != 1 || obj.slidecnt[num] == 0)
                            obj.direct[num] = -1;
                    }

                    // Mirror of the right-hand case, with a negative step and a negative cap.
                    obj.vx[num] += (-0.5 * spd_sc);
                    //最大
                    if (obj.mode[num] == 0)
                    {
                        vx_spd = -3.0;
                    }
                    if (obj.mode[num] == 2 && (obj.id[num] == 0 || obj.id[num] == 2))
                    {
                        vx_spd = -6.0;
                    }
                    if (obj.mode[num] == 2 && (obj.id[num] == 1 || obj.id[num] == 3 || obj.id[num] == 4))
                    {
                        vx_spd = -12.0;
                    }

                    if (obj.vx[num] < vx_spd && obj.land[num]) obj.vx[num] += (0.5 * spd_sc) * 2;
                    if (obj.vx[num] < vx_spd && !obj.land[num]) obj.vx[num] += (0.5 * spd_sc);
                    if (obj.vx[num] < vx_spd - (0.5 * spd_sc) &&
                        vx_spd + (0.5 * spd_sc) < obj.vx[num])
                    {
                        obj.vx[num] = vx_spd;
                    }
                }
                else
                {
                    //摩擦
                    Action_Frict(num);
                }
                //固有キー操作
                switch (obj.id[num])
                {
                    // The handler runs after acceleration, so the jumps, dashes and attacks it
                    // sets can overwrite the stat chosen above. Ids 0 and 2 share one handler.
                    case 0://トビコブシ
                        Action_mw_uniquekey_1(num, spd_sc);
                        break;
                    case 1://アリヅカ
                        Action_mw_uniquekey_2(num, spd_sc);
                        break;
                    case 2://カナヘビ
                        Action_mw_uniquekey_1(num, spd_sc);
                        break;
                    case 3://キノボール
                        Action_mw_uniquekey_4(num, spd_sc);
                        break;
                    case 4://フロラ
                        Action_mw_uniquekey_5(num, spd_sc);
                        break;
                    default://ほかのキャラ
                        break;
                }
            }
        }

        /// <summary>
        /// 取る
        /// </summary>
        /// <param name="num">アクションを行うキャラ</param>
        /// <param name="hit_id">使用したヒット定義ID</param>
        /// <returns>（-1：中止 0：続行）</returns>
        private int Action_take(int num, ref int hit_id)
        {
            //取られたやつの挙動
            if ((obj.stat[num]) == 19)
            {
                // Returns -1 whenever it takes over the frame: during the grab pose (stat 19),
                // during the throw pose (stat 20), after a successful grab and after a throw. Stat
                // 19 returns to stat 0 when move_count reaches 20, and stat 20 when it reaches 10.
                // In both poses horizontal speed is zeroed on the ground.
                if (obj.land[num])
                {
                    obj.vx[num] = 0;
                }

                if (obj.move_count[num] == 20)
                {
                    obj.stat[num] = 0;
                }

                return -1;
            }

            //つつく(ギミック)
            if ((trigger[DX.KEY_INPUT_X] == 1 && hitkey[DX.KEY_INPUT_UP] == 0) && obj.take_id[num] == -1 && obj.id[num] != 4)
            {
                // A grab needs X pressed without UP, empty hands (take_id -1) and any id except 4.
                // A miss falls through to the rest of the method on the same call.
                if (Action_gimic_take(num))
                {
                    return -1;
                }
            }

            //投げる挙動
            if ((obj.stat[num]) == 20)
            {
                if (obj.land[num])
                {
                    obj.vx[num] = 0;
                }

                if (obj.move_count[num] == 10)
                {
                    //持つ残り（取られる時とずれる）
                    obj.stat[num] = 0;
                }

                return -1;
            }

            // A held object that no longer exists is released on both sides, so the throw below is
            // never applied to it.
            if (obj.take_id[num] >= 0 && obj.exist[obj.take_id[num]] == false){
                obj.carried[obj.take_id[num]] = -1;
                obj.take_id[num] = -1;
            }

            //つつく(物質)
            if (trigger[DX.KEY_INPUT_X] == 1 && obj.take_id[num] >= 0)
            {

                // The base throw moves at 5 in the facing direction plus the thrower's own vx,
                // with vy -1. UP turns it into a straight toss at vy -20. A held direction adds
                // 12.5 more sideways and 1 more upward. DOWN replaces all of it with a drop at the
                // thrower's height and vy 8. Example facing right at vx 0 with RIGHT held: vx
                // 17.5, vy -2; with UP and RIGHT held: vx 12.5, vy -21.
                obj.vx[obj.take_id[num]] = 5.0 * obj.direct[num] + obj.vx[num];
                obj.vy[obj.take_id[num]] = (-1);

                //投げ
                if (hitkey[DX.KEY_INPUT_UP] == 1)
                {
                    obj.vx[obj.take_id[num]] = 0.0 + obj.vx[num];
                    obj.vy[obj.take_id[num]] = -20;
                }
                if (hitkey[DX.KEY_INPUT_LEFT] == 1 || hitkey[DX.KEY_INPUT_RIGHT] == 1)
                {
                    obj.vx[obj.take_id[num]] += 12.5 * obj.direct[num];
                    obj.vy[obj.take_id[num]] -= 1.0;
                }
                if (hitkey[DX.KEY_INPUT_DOWN] == 1)
                {

                    obj.vx[obj.take_id[num]] = obj.vx[num];
                    obj.vy[obj.take_id[num]] = 8.0;
                    obj.y[obj.take_id[num]] = obj.y[num];
                    // An airborne thrower gets an extra upward push of 1 when throwing down.
                    if (obj.land[num] == false) obj.vy[num] -= 1.0;
                }

                //アクション設定
                obj.stat[num] = 20;
                obj.move_count[num] = 0;

                // The thrown object gets an invincibility limit of 30 and falls under gravity,
                // even if gravity was off while it was carried.
                obj.inv_limit[obj.take_id[num]] = 30;
                obj.inv_count[obj.take_id[num]] = 1;
                obj.invinsible[obj.take_id[num]] = true;

                //投げるやつ重力
                if (obj.gravity[obj.take_id[num]] == false)
                    obj.gravity[obj.take_id[num]] = true;

                C_write("take_id = [" + obj.take_id[num] + "]\n");
                // The hit takes the thrower's element and is attached to the thrown object.
                hit_id = Action_hit_appear(obj.element[num],
                    obj.take_id[num], 4, 0, 0,
                    obj.col_x[obj.take_id[num]], obj.col_x[obj.take_id[num]],
                    25);
                hit.el_vx[obj.s_hit_id[num]] = 10.0 * obj.direct[num];
                hit.el_vy[obj.s_hit_id[num]] = 0.0;
                hit.power[obj.s_hit_id[num]] = 2;

                //掴み開放
                obj.carried[obj.take_id[num]] = -1;
                // take_id is cleared last because every line above reaches the thrown object
                // through it.
                obj.take_id[num] = -1;

                Action_se_player("throw.wav");

                return -1;
            }

            return 0;
        }

        /// <summary>
        /// クラフトのアクションを行う
        /// </summary>
        /// <param name="num">クラフトを行うオブジェクト番号</param>
        /// <returns>（-1：中止 0：続行）</returns>
        private int Action_Craft(int num)
        {
            // think_fade counts up by one per call from 1 and stops at 30; opening the menu resets
            // it to 1. While crafting is on, this method always applies friction and returns -1,
            // which holds the character in place. Otherwise it returns 0 and only watches for A.
            if (obj.think_fade[num] >= 1 && obj.think_fade[num] <= 29)
            {
                obj.think_fade[num]++;
            }

            if (obj.crafting[num] == true)
            {
                if (trigger[DX.KEY_INPUT_Z] == 1)
                {
                    //クラフトアクション
                    bool ret;
                    // The order is check, spawn, then consume. A failed check plays the cancel
                    // sound and returns with the menu still open, and materials are deducted only
                    // after the result has been created.
                    int recipe = recipe_table[craft_cursor];
                    ret = Action_craft_chcecker(recipe);
                    if (ret == false)
                    {
                        Action_se_player("cansel_1.wav");
                        return -1;
                    }

                    if (mt_data.craft_type[recipe] == (int)Elements_name.Gimic)
                    {
                        //ギミック呼び出し
                        int gm_id = mt_data.craft_id[recipe];
                        // A crafted gimmick appears 80 pixels above the crafter, faces the same
                        // way and starts with collide off.
                        int ind = Action_gimic_set
                            (
                            gm_id,
                            obj.x[num], obj.y[num] - 80,
                            gm_data.col_x[gm_id], gm_data.col_y[gm_id]
                            );
                        obj.direct[ind] = obj.direct[num];
                        obj.collide[ind] = false;
                    }
                    if (mt_data.craft_type[recipe] == (int)Elements_name.Material)
                    {
                        //素材マテリアル呼び出し
                        int mt_id = mt_data.craft_id[recipe];
                        Action_material_set
                            (
                            mt_id,
                            obj.x[num], obj.y[num] - 80,
                            mt_data.col_x[mt_id], mt_data.col_y[mt_id]
                            );
                    }

                    obj.crafting[num] = false;

                    Action_craft_consapt(recipe);
                    Action_se_player("decide.wav");
                }
                // The cursor wraps around: with recipe_num 3, LEFT from 0 goes to 2 and RIGHT from
                // 2 goes to 0. These are the walking keys, but walking is not reached while the
                // menu is open.
                if (trigger[DX.KEY_INPUT_LEFT] == 1)
                {
                    craft_cursor--;
                    if (craft_cursor < 0)
                        craft_cursor = recipe_num - 1;

                    Action_se_player("select_3.wav");
                }
                if (trigger[DX.KEY_INPUT_RIGHT] == 1)
                {
                    craft_cursor++;
                    if (craft_cursor >= recipe_num)
                        craft_cursor = 0;

                    Action_se_player("select_3.wav");
                }
                if (trigger[DX.KEY_INPUT_X] == 1)
                {
                    //クラフトおわり
                    obj.crafting[num] = false;

                    Action_se_player("swing.wav");
                }
                Action_Frict(num);

                return -1;
            }
            else
            {
                // A recipe_num of 0 keeps the menu closed, so recipe_table and craft_cursor are
                // only read when at least one recipe exists.
                if (trigger[DX.KEY_INPUT_A] == 1 && recipe_num > 0)
                {
                    //クラフト開始
                    obj.crafting[num] = true;

                    obj.think_fade[num] = 1;

                    Action_se_player("swing.wav");
                }
                return 0;
            }
        }

        /// <summary>
        /// クラフトに必要なアイテムがあるか
        /// </summary>
        /// <param name="id">素材マテリアルID</param>
        /// <returns>クラフト可否</returns>
        private bool Action_craft_chcecker(int id)
        {
            // id is a recipe index, and each recipe lists up to 8 material slots. A material id of
            // 0 ends the list, so a recipe whose first slot is 0 needs nothing and passes. The
            // check fails at the first slot whose required count exceeds the stock in
            // mat.material_num.
            bool result = true;
            int material_id;
            for (int i = 0; i < 8; i++)
            {
                if (!(i < mt_data.craft_material.Length))
                {
                    break;
                }

                material_id = mt_data.craft_material[id, i];
                if (material_id == 0)
                {
                    break;
                }

                if (mt_data.craft_matnum[id, i] > mat.material_num[material_id])
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// クラフトで消費するアイテムを取る
        /// </summary>
        /// <param name="id">素材マテリアルID</param>
        private void Action_craft_consapt(int id)
        {
            // Subtracts without checking stock, so it relies on Action_craft_chcecker having
            // passed for the same recipe; Action_Craft calls the two in that order.
            int material_id;
            for (int i = 0; i < 8; i++)
            {
                material_id = mt_data.craft_material[id, i];
                if (material_id == 0)
                {
                    break;
                }

                mat.material_num[material_id] -= mt_data.craft_matnum[id, i];
            }
        }

        /// <summary>
        /// 共通摩擦
        /// </summary>
        /// <param name="num">摩擦を行うオブジェクト番号</param>
        private void Action_Frict(int num)
        {
            // Without flict, a walking body stops dead (vx 0, stat 0) and any other stat is left
            // as it is. With flict set, friction acts only on the ground, so momentum is kept in
            // the air.
            if (obj.flict[num] == false)
            {
                if (obj.stat[num] == 1)
                {
                    obj.vx[num] = 0;
                    obj.stat[num] = 0;
                }
            }
            else
            {
                if (obj.land[num])
                {
                    //アリヅカ特殊
                    if (obj.id[num] == 1)
                    {
                        // Id 1 slows by twice Friction per call. Example with Friction F and vx
                        // 5F: the first call leaves 3F, and the second leaves F, which is within
                        // 2F, so the run ends on that call.
                        if (obj.vx[num] > Friction * 2) obj.vx[num] -= (Friction * 2);
                        if (obj.vx[num] < -Friction * 2) obj.vx[num] += (Friction * 2);
                        if (Math.Abs(obj.vx[num]) <= Friction * 2)
                        {
                            //けつまつ
                            obj.stat[num] = 0;
                            obj.mode[num] = 0;
                            obj.flict[num] = false;
                            obj.vx[num] = 0;
                        }
                    }
                    else
                    {
                        // Other ids slow by Friction. On stopping they return to mode 0 unless in
                        // water, except id 0, which returns to mode 0 even in water.
                        if (obj.vx[num] > Friction) obj.vx[num] -= Friction;
                        if (obj.vx[num] < -Friction) obj.vx[num] += Friction;
                        if (Math.Abs(obj.vx[num]) <= Friction)
                        {
                            //けつまつ
                            obj.stat[num] = 0;
                            if (obj.in_water[num] != true)
                                obj.mode[num] = 0;
                            if (obj.id[num] == 0)
                                obj.mode[num] = 0;
                            obj.flict[num] = false;
                            obj.vx[num] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 水泳動作の摩擦挙動
        /// </summary>
        /// <param name="num">摩擦を行うオブジェクト番号</param>
        private void Action_wFrict(int num)
        {
            // Water friction is half the ground value and acts whether or not land is set. On
            // stopping it zeroes vx and sets stat 0 for every id except 1, and unlike Action_Frict
            // it leaves mode and flict as they are.
            if (obj.flict[num] == false)
            {
                if (obj.stat[num] == 1)
                {
                    obj.vx[num] = 0;
                    obj.stat[num] = 0;
                }
            }
            else
            {
                if (obj.vx[num] > Friction * 0.5) obj.vx[num] -= (Friction * 0.5);
                if (obj.vx[num] < -Friction * 0.5) obj.vx[num] += (Friction * 0.5);
                if (Math.Abs(obj.vx[num]) <= Friction * 0.5)
                {
                    //けつまつ
                    if (obj.id[num] != 1)
                        obj.stat[num] = 0;

                    obj.vx[num] = 0;
                }
            }
        }

        /// <summary>
        /// 取るアクションギミック対象の検索
        /// </summary>
        /// <param name="i">オブジェクト番号</param>
        /// <returns>成功ならtrue</returns>
        private bool Action_gimic_take(int i)
        {
            // Returns false at once for a taker that does not exist; otherwise it takes the first
            // matching object in index order. The reach point is 16 pixels ahead of the taker in
            // its facing direction and 16 below its y. The half-sizes are the averages of both
            // objects' col values. Example: a taker at x 100 facing right reaches x 116, so with
            // two 32-wide objects a target x from 84 to 148 matches.
            double brx = 32;
            double bry = 32;
            bool detect = false;

            if (obj.exist[i] == false)
                return false;

            for (int j = 0; j < object_max; j++)
            {
                if (obj.exist[j] == false)
                    continue;

                if (obj.element[j] != (int)Elements_name.Gimic)
                    continue;

                if (obj.function[j] == true)
                    continue;

                if (gm_data.untakable[obj.id[j]] == true)
                    continue;

                // プレイヤーの位置
                double px = obj.x[i] + obj.direct[i] * 16;
                double py = obj.y[i] + 16;
                // 対象の位置
                double tx = obj.x[j];
                double ty = obj.y[j];

                brx = (obj.col_x[i] + obj.col_x[j]) / 2;
                bry = (obj.col_y[i] + obj.col_y[j]) / 2;

                // 距離
                double dx = Math.Abs(px - tx);
                double dy = Math.Abs(py - ty);

                if (dx <= brx && dy <= bry)
                {
                    //命令開始 取る
                    obj.take_id[i] = j;
                    obj.carried[j] = i;
                    obj.stat[i] = 19;           //ギミック開始攻撃
                    obj.move_count[i] = 0;

                    Action_se_player("swing.wav");
                    detect = true;
                    break;
                }
            }

            return detect;
        }

        /// <summary>
        /// トビコブシ 固有移動アクション
        /// </summary>
        /// <param name="num">アクションを行うオブジェクト番号</param>
        /// <param name="spd">速度</param>
        private void Action_mw_uniquekey_1(int num, double spd)
        {
            // Z is checked for three uses, in order: a jump from the ground on a fresh press,
            // holding that jump, and in the air a sideways move that needs at least one of
            // material 7. Releasing Z on the ground re-arms the jump with jumpcnt 0. Releasing it
            // in the air sets jumpcnt 15, past the hold window, so the hold cannot resume.
            if (hitkey[DX.KEY_INPUT_Z] == 1)
            {
                if (obj.jumpcnt[num] == 0 && trigger[DX.KEY_INPUT_Z] == 1 && obj.land[num] && !obj.landing[num])
                {
                    obj.vy[num] = Jump;
                    obj.stat[num] = 5;
                    obj.jumpcnt[num] = 1;

                    Action_se_player("jump.wav");
                }
                else if (obj.jumpcnt[num] <= 13 && obj.stat[num] == 5)
                {
                    // Upward speed is negative here, as in Action_collide. Holding Z keeps vy at
                    // Jump for jumpcnt 1 to 6. Until jumpcnt 13 any fall is then stopped by
                    // clamping vy at 0.
                    if (obj.jumpcnt[num] <= 6)
                        obj.vy[num] = Jump;
                    if (obj.vy[num] >= 0.0)
                        obj.vy[num] = 0.0;
                    obj.stat[num] = 5;
                    obj.jumpcnt[num]++;
                }
                else if (mat.material_num[7] >= 1 && trigger[DX.KEY_INPUT_Z] == 1 && !obj.land[num] && obj.take_id[num] == -1)
                {
                    //空中テレポート
                    //ベクトルリセット
                    obj.fvx[num] = 0;
                    obj.fvy[num] = 0;

                    // With both directions held, RIGHT wins because it is applied second. With
                    // neither held fvx stays 0, and the press only switches to stat 3 and mode 1
                    // with vy 0.
                    if (hitkey[DX.KEY_INPUT_LEFT] == 1)
                    {
                        obj.fvx[num] = -12;
                        //向きリセット
                        obj.direct[num] = -1;
                    }
                    if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
                    {
                        obj.fvx[num] = 12;
                        //向きリセット
                        obj.direct[num] = 1;
                    }

                    //X速度
                    if (obj.fvx[num] != 0)
                    {
                        // The sideways move sets stat 4 and asks for mode 1 through modechange.
                        // Stat 4 is also the one value for which Action_collide does not report
                        // landing.
                        obj.flycnt[num] = 1;
                        obj.stat[num] = 4;
                        obj.move_count[num] = 0;
                        obj.mode[num] = 1;
                        obj.modechange[num] = true;

                        Action_se_player("swing.wav");
                    }
                    else
                    {
                        obj.stat[num] = 3;
                        obj.mode[num] = 1;
                        obj.vy[num] = 0;
                        obj.modechange[num] = true;
                    }
                }
            }
            else if (obj.land[num])
            {
                obj.jumpcnt[num] = 0;
            }
            else
            {
                obj.jumpcnt[num] = 15;
            }

            //ドロップブロック
            if (hitkey[DX.KEY_INPUT_X] == 1 && !(mat.material_num[5] + mat.material_num[6] < 1))
            {
                // Dropping a block needs X held and at least one of materials 5 and 6 combined. It
                // sets stat 26 whether or not the body is on the ground.
                obj.move_count[num] = 0;
                obj.stat[num] = 26;
            }
        }

        /// <summary>
        /// アリヅカ 固有移動アクション
        /// </summary>
        /// <param name="num">アクションを行うオブジェクト番号</param>
        /// <param name="spd">速度</param>
        private void Action_mw_uniquekey_2(int num, double spd)
        {
            // In water, id 1 switches straight to swimming (stat 17, mode 3) and skips every other
            // key.
            if (obj.in_water[num] == true)
            {
                //水泳へ移行
                obj.stat[num] = 17;
                obj.move_count[num] = 0;
                obj.mode[num] = 3;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                return;
            }

            if (hitkey[DX.KEY_INPUT_Z] == 1)
            {
                if (obj.jumpcnt[num] == 0 && trigger[DX.KEY_INPUT_Z] == 1 && obj.land[num] && !obj.landing[num])
                {
                    obj.vy[num] = Jump;
                    obj.stat[num] = 5;
                    obj.jumpcnt[num] = 1;

                    Action_se_player("jump.wav");
                }
                else if (trigger[DX.KEY_INPUT_Z] == 1 && obj.stat[num] == 10)
                {
                    // From stat 10, a fresh Z jumps at half of Jump with 7.5 in the facing
                    // direction. With C held it becomes a lower jump at a third of Jump with 15
                    // sideways, in running mode with friction on.
                    obj.vy[num] = Jump * 0.5;
                    obj.vx[num] = 7.5 * obj.direct[num];
                    if (hitkey[DX.KEY_INPUT_C] == 1)
                    {
                        //大ジャンプ
                        obj.vy[num] = Jump / 3;
                        obj.vx[num] = (15) * obj.direct[num];
                        obj.flict[num] = true;
                        obj.mode[num] = 2;
                    }
                    obj.stat[num] = 5;
                    obj.jumpcnt[num] = 1;

                    Action_se_player("jump.wav");
                }
                else if (obj.jumpcnt[num] <= 22 && obj.stat[num] == 5)
                {
                    // Id 1 keeps vy at Jump only for jumpcnt 1 to 4, but the hold lasts until 22.
                    // Past 4, a falling vy is replaced by -2, so the body keeps rising slowly
                    // while Z is held. Releasing in the air sets jumpcnt 31, which closes the
                    // window.
                    if (obj.jumpcnt[num] <= 4)
                        obj.vy[num] = Jump;
                    if (obj.vy[num] >= 0.0)
                        obj.vy[num] = (-2.0);
                    obj.stat[num] = 5;
                    obj.jumpcnt[num]++;
                }
            }
            else if (obj.land[num])
            {
                obj.jumpcnt[num] = 0;
            }
            else
            {
                obj.jumpcnt[num] = 31;
            }

            //引き抜き攻撃
            if (hitkey[DX.KEY_INPUT_X] == 1 && trigger[DX.KEY_INPUT_X] == 1 && (hitkey[DX.KEY_INPUT_LEFT] == 1 || hitkey[DX.KEY_INPUT_RIGHT] == 1))
            {
                // A fresh X with a direction held starts stat 28 and faces that direction; with
                // both held, RIGHT wins.
                obj.stat[num] = 28;
                obj.move_count[num] = 0;


                if (hitkey[DX.KEY_INPUT_LEFT] == 1)
                    obj.direct[num] = -1;
                if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
                    obj.direct[num] = 1;
            }

            //クナイ攻撃
            if (trigger[DX.KEY_INPUT_DOWN] == 1 && keyboard[DX.KEY_INPUT_DOWN] == 1)
            {
                //アクション設定
                obj.stat[num] = 12;
                // The DOWN attack needs both trigger and keyboard to read 1 for DOWN. It is
                // checked last, so it overrides the X attack on the same call.
                obj.move_count[num] = 0;
                obj.flict[num] = true;
            }
        }

        /// <summary>
        /// キノボール 固有移動アクション
        /// </summary>
        /// <param name="num">アクションを行うオブジェクト番号</param>
        /// <param name="spd">速度</param>
        private void Action_mw_uniquekey_3(int num, double spd)
        {
            // In water this handler switches to mode 3 with stat 3 and returns before any jump
            // logic runs.
            if (obj.in_water[num] == true)
            {
                //水泳へ移行
                obj.stat[num] = 3;
                obj.move_count[num] = 0;
                obj.mode[num] = 3;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                return;
            }

            if (hitkey[DX.KEY_INPUT_Z] == 1)
            {
                //接地ジャンプ
                if ((obj.jumpcnt[num] == 0 || obj.jumpcnt[num] == 15) && trigger[DX.KEY_INPUT_Z] == 1 && obj.jump_num[num] <= 1)
                {
                    // jump_num counts jumps since the last landing. The first press from the
                    // ground makes it 1 and plays the jump sound. A second press in the air,
                    // allowed because releasing Z there set jumpcnt 15, makes it 2 and shows the
                    // air_jump effect 24 pixels below y instead.
                    obj.jump_num[num]++;
                    obj.vy[num] = Jump;
                    obj.stat[num] = 5;
                    obj.jumpcnt[num] = 1;

                    if (obj.jump_num[num] == 1)
                    {
                        Action_se_player("jump.wav");
                    }
                    else
                    {
                        int tmpef = Action_effect_appear(num, "air_jump.png", 0, obj.x[num], obj.y[num] + 24, 0, 0, obj.direct[num]);
                        ef.follow[tmpef] = false;
                        ef.blend_pal[tmpef] = 192;
                        Action_se_player("air_jump.wav");
                    }
                }

                //地上ジャンプ
                else if (obj.jumpcnt[num] <= 5d + 8d * spd / 2d && obj.stat[num] == 5)
                {
                    // The hold window scales with spd: the hold lasts while jumpcnt is at most 5 +
                    // 4·spd, and vy stays at Jump while jumpcnt is at most 3·spd. At spd 1 that is
                    // 9 and 3; at spd 2.5 it is 15 and 7.5.
                    if (obj.jumpcnt[num] <= 6d * spd / 2d)
                        obj.vy[num] = Jump;
                    if (obj.vy[num] >= 0.0)
                        obj.vy[num] = 0.0;
                    obj.stat[num] = 5;
                    obj.jumpcnt[num]++;
                }

                //玉投げジャンプ
                else if (trigger[DX.KEY_INPUT_Z] == 1 && obj.jump_num[num] == 2 && obj.take_id[num] == -1)
                {
                    //アクション設定初期化
                    obj.stat[num] = 3;
                    // With both jumps used, a fresh Z switches to mode 1 with stat 3 and vy -2 and
                    // attaches a looping Energy_ball_2 effect. Any earlier child effect is
                    // disposed of first, so child_ef tracks one effect at most.
                    obj.move_count[num] = 0;
                    obj.mode[num] = 1;
                    obj.vy[num] = (-2.0);
                    obj.jumpcnt[num] = 0;

                    //エフェクト出現
                    if (obj.child_ef[num] >= 0)
                    {
                        //エフェクト消去「子持ちエフェクト対応」
                        Action_effect_dispose(obj.child_ef[num]);
                        obj.child_ef[num] = -1;
                    }

                    int tmpef = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                    ef.blender[tmpef] = 1;          //加算合成
                    ef.blend_pal[tmpef] = 128;      //ブレンド明度50％
                    ef.follow[tmpef] = true;        //オブジェクト追従
                    ef.aniloop[tmpef] = true;
                    ef.follow_x[tmpef] = 0;
                    ef.follow_y[tmpef] = 0;
                    ef.loop_max[tmpef] = 60;

                    obj.child_ef[num] = tmpef;

                    //接地判定初期化+効果音
                    obj.jumpcnt[num] = 5;
                    Action_se_player("jump.wav");
                    obj.modechange[num] = true;
                }
            }
            else if (obj.land[num])
            {
                // Landing with Z released restores both jumps. Releasing in the air sets jumpcnt
                // 15, which the first branch accepts for the air jump.
                obj.jumpcnt[num] = 0;
                obj.jump_num[num] = 0;
            }
            else
            {
                obj.jumpcnt[num] = 15;
            }
            if (hitkey[DX.KEY_INPUT_X] == 1 && trigger[DX.KEY_INPUT_X] == 1)
            {
                // A fresh X picks an attack by priority: airborne with DOWN dives (stat 26);
                // otherwise UP charges a shot (stat 30); otherwise a rush (stat 28).
                if (obj.land[num] == false && hitkey[DX.KEY_INPUT_DOWN] == 1)
                {
                    //急降下攻撃
                    obj.stat[num] = 26;
                    obj.move_count[num] = 0;
                }
                else if (hitkey[DX.KEY_INPUT_UP] == 1)
                {
                    //玉ためうつ
                    obj.stat[num] = 30;
                    obj.move_count[num] = 0;
                    Action_se_player("charge_bullet.wav");
                }
                else
                {
                    //突進攻撃
                    obj.stat[num] = 28;
                    obj.move_count[num] = 0;
                }
            }
        }
    }
}
