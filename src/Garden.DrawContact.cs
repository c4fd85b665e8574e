/*
 * Draws the game's visuals with DxLib and advances per-object animation and contact state. World
 * items such as tiles, masks, enemies, effects, illustrations and hit boxes are placed on screen
 * by subtracting cam_x and cam_y from their world coordinates, while the UI bar, material list,
 * pictures, messages and result screen use fixed screen positions. Objects live in parallel arrays
 * on obj indexed by slot number, and the collision passes set obj.hit_check on the slot being
 * tested so a later slot skips pairs already examined; nothing shown here clears that flag. Riding
 * is spread over several methods: Action_object_colride detects a landing and calls
 * Action_object_riding to attach, and on later passes calls Action_object_ride, which asks
 * Action_ride_circumstance whether to keep the attachment.
 */
using System;
using DxLibDLL;
using System.Xml.Serialization;

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// Shows up to four required materials for the recipe recipe_id in a row of 32 px
        /// slots under the current player. The first pass draws the frames and icons, the second
        /// the counts.
        /// </summary>
        private void Action_material_quest(int recipe_id)//素材要求画像表示・数表示
        {
            int draw_x;
            int draw_y;

            draw_x = (int)obj.x[current_player] - cam_x;
            draw_y = (int)obj.y[current_player] - cam_y;

            int material_id;
            string matnum;
            // Starts empty, so a count the player can already cover is printed with no prefix in
            // the second pass.
            string shortage_color = "";

            // Every one of the four slots gets a frame whether or not it holds a material: slot 0
            // uses mat_window[0], slot 3 uses mat_window[2], and slots 1 and 2 use mat_window[1].
            for (int cnt = 0; cnt < 4; cnt++)//画像表示
            {
                int pallet = 1;

                if (cnt == 0)
                {
                    pallet = 0;
                }

                if (cnt == 3)
                {
                    pallet = 2;
                }

                // Slots are 32 px apart, starting 64 px left of the player and one tile below it:
                // slot 0 is centred at player x - 64 and slot 3 at player x + 32.
                draw_x = (int)obj.x[current_player] - cam_x + (cnt * 32) - 64;
                draw_y = (int)obj.y[current_player] - cam_y + (1 * 32);

                DX.DrawRotaGraph(draw_x, draw_y, 1, 0, system.mat_window[pallet], 1);

                // A material id below 1 marks an empty slot, so its frame stays blank with no icon
                // and no count.
                material_id = mt_data.craft_material[recipe_id, cnt];

                if (material_id < 1)
                {
                    continue;
                }

                DX.DrawRotaGraph(draw_x, draw_y, 1, 0, mt_data.handle[material_id, 0], 1);

                // This first count has no prefix; the second pass draws again at the same offset,
                // 8 px right of and 8 px above the slot centre.
                matnum = System.Convert.ToString(mt_data.craft_matnum[recipe_id, cnt]);
                Draw_string(matnum, draw_x + 8, draw_y - 8, matnum.Length);

            }

            // The second pass stops at the first slot whose required count is below 1, so any
            // filled slot after it keeps only the plain count from the first pass.
            for (int cnt = 0; cnt < 4; cnt++)//数表示
            {
                draw_x = (int)obj.x[current_player] - cam_x + (cnt * 32) - 64;
                draw_y = (int)obj.y[current_player] - cam_y + (1 * 32);

                if (mt_data.craft_matnum[recipe_id, cnt] < 1)
                {
                    break;
                }

                material_id = mt_data.craft_material[recipe_id, cnt];

                shortage_color = "";

                // The prefix is added only when the recipe needs more than the player holds; for
                // example, a need of 3 with 2 held gets the prefix, and a need of 3 with 3 held
                // does not.
                if (mt_data.craft_matnum[recipe_id, cnt] > mat.material_num[material_id])
                {
                    shortage_color = @"\c[4]";
                }

                matnum = shortage_color + System.Convert.ToString(mt_data.craft_matnum[recipe_id, cnt]);
                Draw_string(matnum, draw_x + 8, draw_y - 8, matnum.Length);
            }
        }

        /// <summary>
        /// Draws one enemy slot using the sprite from en_data.handle, chosen by the object's id and
        /// its current frame in obj.handle; slots that do not exist are skipped.
        /// </summary>
        private void Action_enemy_draw(int num)
        {
            if (obj.exist[num] == false) {
                return;
            }

            divide_graf = obj.handle[num];
            draw_x = (int)obj.x[num] - cam_x;
            draw_y = (int)obj.y[num] - cam_y;

            // Direction 1 mirrors the sprite; -1 and any other value draw it unmirrored.
            int reverse = 0;
            if (obj.direct[num] == 1)
            {
                reverse = 1;
            }

            obj.fase_x[num] = obj.fase_x[num] * -obj.direct[num];

            DX.DrawRotaGraph(draw_x, draw_y, 1, 0, en_data.handle[obj.id[num], divide_graf], 1, reverse);

            // In debug mode a translucent cyan box the size of col_x by col_y, centred on the
            // object, shows its collision rectangle.
            if (debug)
            {
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                DX.DrawBox(draw_x - (int)obj.col_x[num] / 2, draw_y - (int)obj.col_y[num] / 2, draw_x + (int)obj.col_x[num] / 2, draw_y + (int)obj.col_y[num] / 2, DX.GetColor(0, 255, 255), 1);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            }

        }

        //--ﾌｲﾙ描画処理--//

        private void Action_stage_draw()
        {
            // If tileset 0 maps to stage chip id 5, the whole tile pass is skipped for this stage.
            int tile_identify = st_data.stage_chip_id[0];
            int type_num = 0;

            if (tile_identify == 5)
            {
                return;
            }

            int draw_x;
            int draw_y;

            int gid;

            // The camera position becomes a tile index one tile further left and up, so tiles only
            // partly on screen are still drawn; for example, cam_x 100 gives 100 / 32 - 1 = 2.
            int cam_x_tile = cam_x / 32 - 1;
            int cam_y_tile = cam_y / 32 - 1;

            int hg;
            int vg;
            int col_type;

            // The tile the player is about to enter, padded by half a tile, with a quarter of the
            // height added below; it is used only for the debug highlight.
            hg = (int)(obj.x[current_player] + 16);
            vg = (int)(obj.y[current_player] + 16 + obj.col_y[current_player] / 4);

            // Integer division turns pixels into a tile index; for example, a player x of 70 gives
            // (70 + 16) / 32 = 2.
            hg = hg / 32;
            vg = vg / 32;

            // Layers are drawn in order from 0 to 7, so a tile on a higher layer paints over the
            // tiles below it.
            for (int layer = 0; layer < 8; layer++)
            {
                // Each row covers window_x / 32 + 3 columns from the padded start; for a 640 px
                // window that is 23 columns, with 20 visible and the rest as margin.
                for (int h = cam_x_tile; h < cam_x_tile + (window_x / 32) + 3; h++)
                {
                    for (int v = cam_y_tile; v < cam_y_tile + (window_y / 32) + 4; v++)
                    {

                        // Layers 0 to 3 are always scanned, while layers 4 to 7 are scanned only
                        // when the stage gave them a name.
                        if (layer >= 4 && st_data.layer_name[layer] == null)
                        {
                            continue;
                        }

                        // The one-tile padding can produce negative indices near the stage's
                        // top-left edge, and skipping those keeps the array access in range.
                        if (h < 0 || v < 0) continue;
                        // A cell value of 0 means no tile is placed there.
                        if (stage_chip[layer, h, v] == 0) continue;

                        draw_x = h * 32 - cam_x;
                        draw_y = v * 32 - cam_y;


                        // The cell holds a global tile id. Stage_tile_identified returns the
                        // tileset it belongs to, stage_chip_id maps that to a graphics set, and
                        // subtracting the tileset's firstgid gives the local index; for example,
                        // firstgid 101 and cell 105 give gid 4.
                        type_num = st_data.Stage_tile_identified(stage_chip[layer, h, v]);
                        tile_identify = st_data.stage_chip_id[type_num];

                        gid = stage_chip[layer, h, v] - st_data.tile_firstgid[type_num];
                        // collide_option is indexed one past the local gid, so gid 4 reads entry
                        // 5.
                        col_type = st_data.collide_option[tile_identify, gid + 1];

                        // Tiles whose collide option is 7 are drawn at half alpha, and full alpha
                        // is restored right after the draw.
                        if (col_type == 7) DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);

                        //map描画
                        DX.DrawRotaGraph(draw_x, draw_y, 1, 0, graf_data.mapchip[tile_identify, gid], 1);

                        if (col_type == 7) DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);

                        if (debug)
                        {
                            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                            // Highlights the tile at column hg, row vg and the tile directly below
                            // it (v equal to vg + 1), on whichever layers have a tile there.
                            if ((hg == h) && (vg == v || vg == v - 1))
                            {
                                DX.DrawBox(draw_x - 16, draw_y - 16, draw_x + 16, draw_y + 16, DX.GetColor(255, 0, 255), 1);
                            }
                            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Draws two more tile grids over the same visible window and with the same tile-id lookup
        /// as Action_stage_draw: mask_layer at alpha mask_pal, then cover_layer at full alpha.
        /// </summary>
        private void Action_mask_draw()//マスク、カバー表示処理
        {
            int draw_x;
            int draw_y;

            int gid;

            int cam_x_tile = cam_x / 32 - 1;
            int cam_y_tile = cam_y / 32 - 1;

            int mask_num;

            int tile_num;

            int tile_identify;

            //--マスク処理--//
            for (mask_num = 0; mask_num < 8; mask_num++)
            {
                if (st_data.layer_name[mask_num] == "Mask")
                {
                    break;
                }
            }

            // The mask alpha is set once and applies to every mask tile in this loop.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, mask_pal);

            for (int h = cam_x_tile; h < cam_x_tile + (window_x / 32) + 3; h++)
            {
                for (int v = cam_y_tile; v < cam_y_tile + (window_y / 32) + 4; v++)
                {
                    if (h < 0 || v < 0)
                    {
                        continue;
                    }

                    // mask_layer is a separate two-dimensional grid indexed [h, v], where 0 means
                    // no tile.
                    if (mask_layer[h, v] == 0)
                    {
                        continue;
                    }

                    draw_x = h * 32 - cam_x;
                    draw_y = v * 32 - cam_y;

                    // Here too the global id resolves to a tileset, then a graphics set and a
                    // local index, exactly as in the stage pass.
                    tile_num = st_data.Stage_tile_identified(mask_layer[h, v]);
                    tile_identify = st_data.stage_chip_id[tile_num];

                    gid = mask_layer[h, v] - st_data.tile_firstgid[tile_num];

                    DX.DrawRotaGraph(draw_x, draw_y, 1, 0, graf_data.mapchip[tile_identify, gid], 1);

                }

            }

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            //--マスク2--//

            for (mask_num = 0; mask_num < 8; mask_num++)
            {
                if (st_data.layer_name[mask_num] == "Cover")
                {
                    break;
                }
            }

            // Cover tiles are drawn fully opaque, after the mask, so they appear above it.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            for (int h = cam_x_tile; h < cam_x_tile + (window_x / 32) + 3; h++)
            {
                for (int v = cam_y_tile; v < cam_y_tile + (window_y / 32) + 4; v++)
                {
                    if (h < 0 || v < 0)
                    {
                        continue;
                    }

                    // Empty cover cells hold 0 and are skipped.
                    if (cover_layer[h, v] == 0)
                    {
                        continue;
                    }

                    draw_x = h * 32 - cam_x;
                    draw_y = v * 32 - cam_y;

                    tile_num = st_data.Stage_tile_identified(cover_layer[h, v]);
                    tile_identify = st_data.stage_chip_id[tile_num];

                    gid = cover_layer[h, v] - st_data.tile_firstgid[tile_num];

                    DX.DrawRotaGraph(draw_x, draw_y, 1, 0, graf_data.mapchip[tile_identify, gid], 1);

                }

            }
        }

        /// <summary>
        /// Draws the object's illustration above it, centred horizontally on the object and raised
        /// by half the image height plus 64 px, so its bottom edge sits 64 px above the object's
        /// point.
        /// </summary>
        private void Action_illust_draw(int num)
        {
            int graf_size_x;
            int graf_size_y;

            DX.GetGraphSize(obj.illust[num], out graf_size_x, out graf_size_y);

            int draw_x;
            int draw_y;

            draw_x = (int)obj.x[num] - cam_x;
            draw_y = (int)obj.y[num] - cam_y - (graf_size_y / 2 + 64);

            // Alpha rises with illust_cnt over 30 steps; for example, a count of 15 gives 127 and
            // a count of 30 gives 255.
            double pal = 255.0 * obj.illust_cnt[num] / 30.0;


            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)pal);

            DX.DrawRotaGraph(draw_x, draw_y, 1, 0, obj.illust[num], 1);

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
        }

        //--effect描画処理--//

        private void Action_effect_draw(int num)
        {

            // Nothing is drawn for a slot that does not exist or whose anima_id is -1.
            if (ef.exist[num] == false)
            {
                return;
            }

            int anima = ef.anima_id[num];
            if (anima == -1)
            {
                return;
            }

            int effect_id = ef.id[num];

            int draw_x = 0;
            int draw_y = 0;

            int reverse = 0;

            //--効果を指定して描画--//

            draw_x = (int)ef.x[num] - cam_x;
            draw_y = (int)ef.y[num] - cam_y;

            // Direction 1 mirrors the effect sprite; -1 and any other value leave it unmirrored.
            if (ef.direct[num] == -1) reverse = 0;
            if (ef.direct[num] == 1) reverse = 1;

            // A blender of 0 selects normal alpha blending; any other value is passed to DxLib as
            // the blend mode, with blend_pal as its strength. The mode is left set after the draw.
            if(ef.blender[num] == 0)
            {
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, ef.blend_pal[num]);
            }
            else
            {
                DX.SetDrawBlendMode(ef.blender[num], ef.blend_pal[num]);
            }

            DX.DrawRotaGraph(draw_x, draw_y, 1, 0, ef_data.effect[effect_id, anima], 1, reverse);
        }

        //--タイムリミットの表示--//
        private void Action_deadline_draw()
        {
            // Nothing is drawn unless a time-limit line is active.
            if (dead_line_exist == false)
            {
                return;
            }

            const int dispace = 10;             //灰色部分の開始座標を右にシフトする量

            // The line's world x is turned into screen x and moved left by dispace, so the copies
            // are spread around the line's position.
            int draw_x = (int)dead_line_x - cam_x - dispace;

            // Multiply blending at 96 darkens what lies under the deadline graphic.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 96);

            // i runs 0, 2, …, 18, so ten copies are drawn 2 px apart from 10 px left to 8 px right
            // of the line, all at fixed y 240.
            for (int i = 0; i < dispace * 2; i += 2)
            {
                DX.DrawRotaGraph(draw_x + i, 240, 1, 0, system.deadline, 1);
            }

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
        }

        //--Hitobject描画--//
        private void Action_hit_draw(int num)
        {
            // Draws the hit object as a translucent magenta box of its collision size; unlike the
            // enemy box, this is drawn outside debug mode too.
            if (hit.exist[num] == false)
            {
                return;
            }

            int draw_x = 0;
            int draw_y = 0;

            draw_x = (int)hit.x[num] - cam_x;
            draw_y = (int)hit.y[num] - cam_y;

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
            DX.DrawBox(draw_x - (int)hit.col_x[num] / 2, draw_y - (int)hit.col_y[num] / 2, draw_x + (int)hit.col_x[num] / 2, draw_y + (int)hit.col_y[num] / 2, DX.GetColor(255, 0, 255), 1);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);


        }

        //--ゲーム中UI描画--//

        private void Action_interfase_draw()
        {
            // Draws a 64 px band across the bottom of the window at alpha 192, then the player's
            // emote icon, and a health bar when boss_room is set.
            int x = 0;
            const int height = 64;

            int top_y = window_y - height;

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 192);
            DX.DrawBox(x, top_y, window_x, window_y, DX.GetColor(255, 224, 255), 1);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            // The second emote graphic is used while the player is in the damage state or a map
            // restart is pending; otherwise the first is used.
            int graf_num = 0;

            if (obj.stat[current_player] == (int)Object_Stat.damage) graf_num = 1;
            if (map_restart == true) graf_num = 1;

            DX.DrawRotaGraph(x + 64, top_y + 8, 1, 0, pl_data.emote_handle[obj.id[current_player], graf_num], 1);
            // system.fase is drawn at the same point as the emote, on top of it.
            DX.DrawRotaGraph(x + 64, top_y + 8, 1, 0, system.fase, 1);

            if (boss_room == true)
            {
                DX.DrawRotaGraph(512, 32, 1, 0, system.bosshp, 1);

                // The bar's left edge is 512 - 40 - 64 = 408, so it spans x 408 to 608.
                int X = 512 - 40 - 64;
                int Y = 16;
                int X2;


                double bar_size_x = 200; double bar_size_y = 20;

                int red;
                int green;
                int blue = 64;


                // The bar is 200 px wide and drawn one column at a time from its right edge
                // leftwards. Across it, red goes from 244 down to 20 and green from 160 up to
                // 224.
                double persent = (double)obj.hp[boss_num] / (double)en_data.hp[obj.id[boss_num]];
                // now_area is the number of opaque columns; for example, 30 of 60 hp gives 0.5 *
                // 200 = 100. At full hp it is 200, which i never reaches, so every column stays
                // opaque; at 0 hp every column is faint.
                int now_area = (int)(persent * bar_size_x);
                for (int i = 0; i < bar_size_x; i++)
                {
                    persent = i / bar_size_x;
                    red = 244 - (int)(persent * 224.0);
                    green = 160 + (int)(persent * 64.0);

                    if (i == now_area)
                    {
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                    }

                    // Column i is drawn at X + 200 - i, so the first now_area columns, counted
                    // from the right edge, are opaque. With 100 opaque columns these land at x 509
                    // to 608, and x 409 to 508 is faint.
                    X2 = (int)bar_size_x - i;
                    DX.DrawBox(X + X2, Y + 1, X + X2 + 1, Y + (int)bar_size_y - 1, DX.GetColor(red, green, blue), 1);

                }

                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                // A black unfilled rectangle (the last argument is 0) outlines the full bar at
                // full alpha.
                DX.DrawBox(X, Y + 0, X + (int)bar_size_x, Y + (int)bar_size_y, DX.GetColor(0, 0, 0), 0);
            }


        }

        /// <summary>
        /// Lists every material the player holds at least one of, in id order from 0 to 255, with
        /// ids that have none left out; for example, holding ids 2 and 7 puts their icons at x 160
        /// and 224.
        /// </summary>
        private void Action_material_draw()
        {
            int draw_x = 160;
            int draw_y = 440;

            int count = 0;

            string count_text = "";
            for (int i = 0; i < 256; i++)
            {
                if (mat.material_num[i] < 1)
                {
                    continue;
                }

                DX.DrawRotaGraph(draw_x + count * 64, draw_y, 1, 0, mt_data.handle[i, 0], 1);
                count_text = "x" + System.Convert.ToString(mat.material_num[i]);
                // The "x" plus count label is drawn at the same point as the icon.
                Draw_string(count_text, draw_x + count * 64, draw_y, count_text.Length);

                count++;

            }


        }

        //--画像（ピクチャ）を描画--//

        private void picture_draw()
        {

            // Direction -1 mirrors a picture, which is the opposite of enemies and effects, where
            // 1 mirrors.
            int reverse = 0;

            // Draws every existing picture slot in slot order, so later slots appear above earlier
            // ones.
            for (int cnt = 0; cnt < object_max; cnt++)
            {
                if (pict.exist[cnt] == false)
                {
                    continue;
                }

                reverse = 0;

                if (pict.direct[cnt] == -1) reverse = 1;

                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, pict.blend_pal[cnt]);

                // All-zero brightness, which picture_reset sets, is treated as full brightness, so
                // a freshly reset slot draws normally.
                if (pict.bright_r[cnt] == 0 && pict.bright_g[cnt] == 0 && pict.bright_b[cnt] == 0)
                {
                    DX.SetDrawBright(255, 255, 255);
                }
                else
                {
                    DX.SetDrawBright(pict.bright_r[cnt], pict.bright_g[cnt], pict.bright_b[cnt]);
                }

                DX.DrawRotaGraph((int)pict.x[cnt], (int)pict.y[cnt], 1, 0, pict.handle[cnt], 1, reverse);
            }


            // Brightness is restored so that later draws are not tinted; the blend mode from the
            // last picture is left as it was.
            DX.SetDrawBright(255, 255, 255);
        }

        /// <summary>
        /// Returns one picture slot to its defaults: hidden, at the origin, not moving, fully
        /// opaque, unmirrored, and with zero brightness, which picture_draw reads as normal
        /// brightness.
        /// </summary>
        private void picture_reset(int num)//picture初期化。
        {
            pict.exist[num] = false;
            pict.x[num] = 0;
            pict.y[num] = 0;
            pict.vx[num] = 0;
            pict.vy[num] = 0;
            pict.blender[num] = DX.DX_BLENDMODE_ALPHA;
            pict.blend_pal[num] = 255;
            pict.bright_r[num] = 0;
            pict.bright_g[num] = 0;
            pict.bright_b[num] = 0;
            pict.direct[num] = 0;
        }

        private void Message_draw()
        {
            // The message window is drawn only while a message is being read.
            if (message_reading == false)
            {
                return;
            }

            int x = 0;
            int y = window_y - 160;
            int pop_y = 0;


            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 1256);

            // A window slot is requested from win only once per message; -1 in mes_window_id means
            // none is held yet.
            if (mes_window_id == -1)
            {
                mes_window_id = win.id_search();
            }

            // While popping or hiding, the window's y comes from win each frame. The start and end
            // flags are passed only on the first frame, because they are cleared right after.
            if (mes_window_pop == true)
            {
                pop_y = win.Pop_up(30, y, mes_window_start, mes_window_id);
            }
            else if (mes_window_Hide == true)
            {
                pop_y = win.Hide(30, y, mes_window_end, mes_window_id);
            }

            if (mes_window_start == true) mes_window_start = false;
            if (mes_window_end == true) mes_window_end = false;
            // A result of -1 is treated as the animation having finished: a popped window rests at
            // window_y - 160, and a hidden one moves below the screen and ends message reading.
            if (pop_y == -1)
            {
                if (mes_window_pop == true) pop_y = window_y - 160;

                if (mes_window_Hide == true)
                {
                    pop_y = window_y;
                    mes_window_Hide = false;
                    message_reading = false;
                }

            }

            DX.DrawGraph(x, pop_y, system.message_window, 1);

            // Elsewhere the fourth argument is the full string length; here message_count is
            // passed instead, drawn 16 px from the left at the window's current y.
            Draw_string(message_str, 16, pop_y, message_count);
        }

        /// <summary>
        /// Draws the result screen while result_draw is set. Each call raises result_pal by 4 and
        /// result_flame_cnt by 16, giving a fade-in and two sliding frames.
        /// </summary>
        private void Action_result_draw()//リザルトスクリーン
        {
            if (result_draw == false)
            {
                return;
            }

            string screenCaption;

            // stage_ini gives the first stage index of the current area, so the cursor within the
            // area is offset to a global stage number.
            int stage_num = stage_cursor + stage_ini[area_cursor];

            int stage_pos_x = window_x / 5;
            int stage_pos_y = window_y * 2 / 5;

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, result_pal);

            // The top frame slides in from the right and the bottom frame from the left, and both
            // stop centred once result_flame_cnt reaches window_x; for a 640 px window, the top
            // one moves from x 960 to 320.
            DX.DrawRotaGraph(window_x * 3 / 2 - result_flame_cnt, 16, 1, 0, system.result_flame[0], 1);
            DX.DrawRotaGraph(result_flame_cnt - (window_x / 2), window_y - 16, 1, 0, system.result_flame[1], 1);

            // The window panel uses three quarters of the current fade alpha and is drawn at 0.8
            // scale.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (result_pal * 3) / 4);

            DX.DrawRotaGraph(window_x / 2, window_y / 2 + 64, 0.8, 0, system.result_window, 1);

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            screenCaption = "りざると";
            Draw_string(screenCaption, 64, 0, screenCaption.Length);

            DX.DrawRotaGraph(stage_pos_x + 128, stage_pos_y - 96, 1, 0, system.stage_clear, 1);

            // Three captions are stacked Fontsize * 2 apart: distance against stage_recdir,
            // remaining resource against stage_recres, and a three-star rating.
            for (short cnt = 0; cnt < 3; cnt++)
            {
                switch (cnt)
                {
                    case 0:
                        screenCaption = "いどうきょり" + @"\n" + "　" + (int)g_direct + " / " + st_data.stage_recdir[stage_num];
                        break;
                    case 1:
                        screenCaption = "のこりしげん" + @"\n" + "　" + resource + " / " + st_data.stage_recres[stage_num];
                        break;
                    case 2:
                        screenCaption = "ひょうか" + @"\n" + "　";

                        // One filled star each for the stage being marked cleared, for a distance
                        // at or under stage_recdir, and for a resource at or above stage_recres; a
                        // hollow star otherwise.
                        if (stage_clear[stage_num] == true)
                        {
                            screenCaption += "★";
                        }
                        else
                        {
                            screenCaption += "☆";
                        }

                        if ((int)g_direct <= st_data.stage_recdir[stage_num])
                        {
                            screenCaption += "★";
                        }
                        else
                        {
                            screenCaption += "☆";
                        }

                        if (resource >= st_data.stage_recres[stage_num])
                        {
                            screenCaption += "★";
                        }
                        else
                        {
                            screenCaption += "☆";
                        }
                        break;
                }

                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, result_pal);
                Draw_string(screenCaption, stage_pos_x + 16, stage_pos_y + (Fontsize * cnt * 2) + 16, screenCaption.Length);
            }

            if (result_pal < 255) result_pal += 4;

            if (result_flame_cnt < window_x) result_flame_cnt += 16;
        }

        /// <summary>
        /// Runs one frame of the screen transition selected by fade_type, timed by fade_count.
        /// fade_end is true only during the call in which a transition finishes, and is cleared at
        /// the start of the next call.
        /// </summary>
        private void Fade_trandition()
        {
            if (fade_end == true)
            {
                fade_end = false;
            }

            switch (fade_type)
            {
                // Type 1 closes a circle on the player. Black with a white disc is drawn into
                // black_handle, and the disc's radius shrinks from 600 at count 0 to 0 at count
                // 30; the result then moves to type 3.
                case 1:
                    DX.SetDrawScreen(black_handle);

                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);

                    int draw_x = (int)(obj.x[current_player] - cam_x);
                    int draw_y = (int)(obj.y[current_player] - cam_y);
                    int size = (30 - fade_count) * 20;

                    // Drawing the circle into black_handle first lets multiply blending keep the
                    // scene inside the white disc while turning everything outside it black.
                    DX.DrawCircle(draw_x, draw_y, size, DX.GetColor(255, 255, 255));

                    if (fade_count >= 30)
                    {
                        fade_type = 3;
                        fade_count = 0;
                        fade_end = true;
                    }

                    DX.SetDrawScreen(DX.DX_SCREEN_BACK);

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 255);
                    DX.DrawRotaGraph(window_x / 2, window_y / 2, 1, 0, black_handle, 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    break;
                // Type 2 is the reverse: the radius grows by 20 per frame from 0 to 600, and at
                // count 30 it moves to type 0 (no transition).
                case 2:
                    DX.SetDrawScreen(black_handle);

                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);

                    draw_x = (int)(obj.x[current_player] - cam_x);
                    draw_y = (int)(obj.y[current_player] - cam_y);
                    size = (fade_count) * 20;

                    DX.DrawCircle(draw_x, draw_y, size, DX.GetColor(255, 255, 255));

                    if (fade_count >= 30)
                    {
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }

                    DX.SetDrawScreen(DX.DX_SCREEN_BACK);

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 255);
                    DX.DrawRotaGraph(window_x / 2, window_y / 2, 1, 0, black_handle, 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    break;
                // Types 3 and 6 hold a solid black or white screen until something else changes
                // fade_type.
                case 3:
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);

                    break;
                case 6:
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(255, 255, 255), 1);

                    break;
                // Type 4 fades to black over 30 frames and then holds black as type 3; for
                // example, count 15 gives alpha 127.
                case 4:
                    double pal = 255 * ((double)fade_count / (double)30);

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)pal);
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    if (fade_count >= 30)
                    {
                        fade_type = 3;
                        fade_count = 0;
                        fade_end = true;
                    }

                    break;
                // Type 5 fades from black over 30 frames and ends at type 0.
                case 5:
                    pal = 255 * ((double)(30 - fade_count) / (double)30);

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)pal);
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    if (fade_count >= 30)
                    {
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }

                    break;
                // Types 8 and 7 fade white in and out over only 6 frames; type 8 holds white as
                // type 6, and type 7 ends at type 0.
                case 8:
                    pal = 255 * ((double)fade_count / (double)(6));

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)pal);
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(255, 255, 255), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    if (fade_count >= 6)
                    {
                        fade_type = 6;
                        fade_count = 0;
                        fade_end = true;
                    }

                    break;
                case 7:
                    pal = 255 * ((double)(6 - fade_count) / (double)6);

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)pal);
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(255, 255, 255), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    if (fade_count >= 6)
                    {
                        fade_type = 0;
                        fade_count = 0;
                        fade_end = true;
                    }

                    break;
                // Type 9 is a slower black fade over 120 frames that ends holding black as type 3.
                case 9:
                    pal = 255 * ((double)(fade_count) / (double)120);

                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)pal);
                    DX.DrawBox(0, 0, window_x, window_y, DX.GetColor(0, 0, 0), 1);
                    DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

                    if (fade_count >= 120)
                    {
                        fade_type = 3;
                        fade_count = 0;
                        fade_end = true;
                    }

                    break;
            }

            // The count also runs during the hold types 3 and 6. When a transition finishes, the
            // count is set to 0 and then raised here, so the next type starts at fade_count 1.
            if (fade_type >= 1)
            {
                fade_count++;
            }
        }

        //--animation処理--//

        private void Action_chara_animation(int num)
        {
            // Objects that do not exist, and Event objects without graphics, are not animated.
            if (obj.exist[num] == false) return;
            if(obj.no_grafic[num] == true && obj.element[num] == (int)Elements_name.Event) return;

            int g_id = obj.g_id[num];
            int stat = obj.stat[num];

            // In water, a standing state 0 is looked up as state 18 in the animation tables;
            // obj.stat itself is left unchanged.
            if (obj.in_water[num] == true)
            {
                if (obj.stat[num] == 0)
                {
                    stat = 18;
                }
            }

            //--描画を指定--//

            obj.move_count[num]++;
            obj.fase_count[num]++;


            if (obj.fukidashi[num] >= 1)
            {
                obj.fuki_count[num]++;
            }

            const int fuki_max = 14;

            int loop_flame;

            loop_flame = pl_data.loop_flame[g_id, stat];

            // When move_count reaches the loop length for this graphic and state, the cycle
            // restarts from frame 0.
            if (obj.move_count[num] >= loop_flame)
            {
                obj.anima_num[num] = 0;
                obj.move_count[num] = 0;
            }

            // At most 8 key frames are checked, and no more than graf_num for this graphic and
            // state. A frame is applied only when move_count exactly equals its key frame.
            for (int i = 0; i < 8; i++)
            {
                if (i >= pl_data.graf_num[g_id, stat])
                {
                    break;
                }
                // While anima_grafixed is set, the current handle is kept and no key frame is
                // applied.
                if (obj.anima_grafixed[num]) break;

                if (obj.move_count[num] == pl_data.key_flame[g_id, stat, i])
                {
                    // Gimic and Material objects never take handles from the pl_data tables.
                    if (obj.element[num] != (int)Elements_name.Gimic && !(obj.element[num] == (int)Elements_name.Material))
                    {
                        obj.handle[num] = pl_data.graf_id[g_id, stat, i];
                        // A fase_id of -1 hides the face layer for this frame, and any other value
                        // shows it.
                        if (pl_data.fase_id[g_id, stat, i] == -1)
                        {
                            obj.fase[num] = false;
                        }
                        else
                        {
                            if (obj.fase[num] == false) obj.fase[num] = true;
                        }


                        obj.anima_num[num]++;
                    }
                }
            }


            // The balloon frame is count / 5 plus four frames per fukidashi value above 1; for
            // example, fukidashi 2 with count 7 gives 1 + 4 = 5. Once the count passes 14 it is
            // held at 14, and the frame becomes 3 or 4 depending on keybord_user.
            if (obj.fukidashi[num] >= 0)
            {
                if (obj.fuki_count[num] > fuki_max)
                {
                    obj.fuki_count[num] = fuki_max;

                    if (keybord_user == true)
                    {
                        obj.fuki_graf[num] = 3;
                    }
                    else
                    {
                        obj.fuki_graf[num] = 4;
                    }
                }
                else
                {
                    obj.fuki_graf[num] = (obj.fuki_count[num] / 5) + ((obj.fukidashi[num] - 1) * 4);
                }
            }

            // The face position and frame are updated only while the face layer is shown.
            if (obj.fase[num] == false) return;

            // The face offset is looked up by the body's current frame handle, so it follows the
            // body sprite.
            obj.fase_x[num] = pl_data.fase_pos_x[g_id, obj.handle[num]];
            obj.fase_y[num] = pl_data.fase_pos_y[g_id, obj.handle[num]];

            // Face type 0 runs a 60-frame cycle: frame 0 from count 0, frame 1 at 50, frame 2 at
            // 53, and frame 1 again at 55 until the cycle wraps.
            if (obj.fase_type[num] == 0)
            {
                if (obj.fase_count[num] >= 60) obj.fase_count[num] = 0;
                if (obj.fase_count[num] == 0) obj.f_handle[num] = 0;
                if (obj.fase_count[num] == 50) obj.f_handle[num] = 1;
                if (obj.fase_count[num] == 53) obj.f_handle[num] = 2;
                if (obj.fase_count[num] == 55) obj.f_handle[num] = 1;
            }


        }

        /// <summary>
        /// Steps a gimmick through gm_data.anima_num frames, 15 calls per frame. With 3 frames the
        /// loop is 45 calls long, and handle is 0 during counts 0–14, 1 during 15–29 and 2 during
        /// 30–44.
        /// </summary>
        private void Action_gimic_animation(int num)
        {
            if (obj.exist[num] == false) return;
            int g_id = obj.g_id[num];

            //--描画を指定--//
            const int max_flame = 15;


            obj.move_count[num]++;

            int loop_flame;

            loop_flame = gm_data.anima_num[g_id] * max_flame;

            // The reset to 0 lets the check below match anima_num 0 in the same call, so frame 0
            // is applied right away.
            if (obj.move_count[num] >= loop_flame)
            {
                obj.anima_num[num] = 0;
                obj.move_count[num] = 0;

            }


            for (int i = 0; i < 8; i++)
            {


                // obj.anima_num holds the next frame to show, and it is applied when move_count
                // reaches that frame's start (anima_num * 15).
                if (obj.move_count[num] == (obj.anima_num[num]) * max_flame)
                {

                    obj.handle[num] = obj.anima_num[num];
                    obj.anima_num[num]++;

                }
            }

        }

        //--objectが衝突した際の処理--//

        private void Action_object_collide(int i)
        {
            // Checks a damaging contact between object i and every other slot that is live,
            // collidable, not an Event and not yet checked this pass.
            double side_x = 32;
            double side_y = 32;

            if (obj.exist[i] == false) return;
            if (obj.collide[i] == false) return;
            if (obj.element[i] == (int)Elements_name.Event) return;
            if (obj.invinsible[i] == true) return;

            obj.hit_check[i] = true;

            for (int q = 0; q < object_max; q++)
            {
                if (obj.exist[q] == false)
                {
                    continue;
                }

                if (obj.hit_check[q] == true) continue;
                if (obj.collide[q] == false) continue;

                if (obj.element[q] == (int)Elements_name.Event) continue;
                // Only pairs whose elements differ and that involve no Gimic or Material object
                // can hurt each other; same-element and gimmick pairs are left to
                // Action_object_colride.
                if (obj.element[i] == (int)Elements_name.Gimic || obj.element[q] == (int)Elements_name.Gimic || obj.element[i] == (int)Elements_name.Material || obj.element[q] == (int)Elements_name.Material || obj.element[i] == obj.element[q]) continue;


                // The overlap test uses each object's next position (position plus velocity), so a
                // contact is found before the objects actually overlap.
                double aox = (obj.x[i] + obj.vx[i]);
                double aoy = (obj.y[i] + obj.vy[i]);

                double tox = (obj.x[q] + obj.vx[q]);
                double toy = (obj.y[q] + obj.vy[q]);

                int direct = 1;

                if (aox > tox) direct = 1;
                if (aox < tox) direct = -1;

                // The hit distance is half the summed sizes less 8 px of leeway; for example, two
                // 32 px wide objects must be within 24 px horizontally.
                side_x = (obj.col_x[i] + obj.col_x[q]) / 2 - 8;
                side_y = (obj.col_y[i] + obj.col_y[q]) / 2 - 8;

                double dx = System.Math.Abs(aox - tox);
                double dy = System.Math.Abs(aoy - toy);

                if (dx <= side_x && dy <= side_y)
                {
                    // A pair where either object is already damaged or dead is skipped, so one
                    // contact does not deal damage again in the next frames.
                    if (obj.stat[i] == (int)Object_Stat.damage || obj.stat[q] == (int)Object_Stat.damage || obj.stat[i] == (int)Object_Stat.dead || obj.stat[q] == (int)Object_Stat.dead) continue;

                    // Each object is turned to face the other, and its knockback is set opposite
                    // to its new facing. If i is to the right of q, i faces -1 and gets vx 10,
                    // which moves it further right, away from q.
                    if (direct == 1)
                    {
                        obj.direct[i] = -1;
                        obj.direct[q] = 1;
                    }
                    else
                    {
                        obj.direct[i] = 1;
                        obj.direct[q] = -1;
                    }

                    if (obj.invinsible[i] == false)
                    {
                        Action_damage_deal(i, 1);
                        obj.vx[i] = 10 * obj.direct[i] * -1;
                    }

                    if (obj.invinsible[q] == false)
                    {
                        Action_damage_deal(q, 1);
                        obj.vx[q] = 10 * obj.direct[q] * -1;
                    }

                    if ((obj.element[i] == (int)Elements_name.Player && obj.element[q] == (int)Elements_name.Material) || (obj.element[i] == (int)Elements_name.Material && obj.element[q] == (int)Elements_name.Player))
                    {
                        mat.material_num[obj.id[q]]++;
                        Action_object_dispose(q);

                        Action_se_player("coin.wav");

                    }
                }

            }

        }

        /// <summary>
        /// Player object i collects every live, collidable Material object it overlaps, using the
        /// same next-position test with 8 px of leeway. Each one adds 1 to the count for its id, is
        /// disposed, and plays coin.wav.
        /// </summary>
        private void Action_material_gain(int i)
        {
            double side_x = 32;
            double side_y = 32;

            if (obj.exist[i] == false) return;
            if (obj.collide[i] == false) return;
            if (!(obj.element[i] == (int)Elements_name.Player)) return;
            if (obj.invinsible[i] == true) return;

            for (int q = 0; q < object_max; q++)
            {
                if (obj.exist[q] == false) continue;

                if (obj.collide[q] == false) continue;

                if (!(obj.element[q] == (int)Elements_name.Material)) continue;


                double aox = (obj.x[i] + obj.vx[i]);
                double aoy = (obj.y[i] + obj.vy[i]);

                double tox = (obj.x[q] + obj.vx[q]);
                double toy = (obj.y[q] + obj.vy[q]);

                side_x = (obj.col_x[i] + obj.col_x[q]) / 2 - 8;
                side_y = (obj.col_y[i] + obj.col_y[q]) / 2 - 8;


                double dx = System.Math.Abs(aox - tox);
                double dy = System.Math.Abs(aoy - toy);

                if (dx <= side_x && dy <= side_y)
                {
                    mat.material_num[obj.id[q]]++;
                    Action_object_dispose(q);

                    Action_se_player("coin.wav");
                }


            }


        }

        /// <summary>
        /// Handles standing on objects for slot i: it keeps any existing ride up to date, then
        /// looks for a new landing against Gimic objects or objects of the same element.
        /// </summary>
        private void Action_object_colride(int i)
        {
            double side_x = 32;
            double side_y = 32;
            int direct_y = 1;                           //プレイヤーとオブジェクトの上下位置関係の判定

            //--床から浮いていたら床搭乗判定除去--//

            if (obj.vy[i] < -1)
            {
                obj.ride_id[i] = -1;
                obj.ride[i] = false;
            }

            // riding is cleared on each call and set again only when Action_object_riding snaps
            // the object onto a platform during this call.
            if (obj.riding[i]) obj.riding[i] = false;


            if (obj.exist[i] == false) return;
            if (obj.element[i] == (int)Elements_name.Event) return;

            //--当たり判定--//

            obj.hit_check[i] = true;

            for (int q = 0; q < object_max; q++)
            {
                // The existing ride target is updated before the exist check, so a ride target
                // that no longer exists is detached through Action_ride_circumstance.
                if (obj.ride_id[i] == q && obj.ride[i])
                {
                    Action_object_ride(i, q);
                }

                if (obj.exist[q] == false) continue;

                if (obj.hit_check[q] == true) continue;
                if (obj.element[q] == (int)Elements_name.Event) continue;
                // Pairs are tested only if one of them is a Gimic or both share an element; damage
                // between different elements is handled in Action_object_collide.
                if (!(obj.element[i] == (int)Elements_name.Gimic || obj.element[q] == (int)Elements_name.Gimic || obj.element[i] == obj.element[q])) continue;



                double aox = (obj.x[i] + obj.vx[i]);
                double aoy = (obj.y[i] + obj.vy[i]);

                double tox = (obj.x[q] + obj.vx[q]);
                double toy = (obj.y[q] + obj.vy[q]);

                int direct_x = 1;

                if (aox > tox) direct_x = 1;
                if (aox < tox) direct_x = -1;

                side_x = (obj.col_x[i] + obj.col_x[q]) / 2 - 8;
                side_y = (obj.col_y[i] + obj.col_y[q]) / 2 - 8;



                double dx = System.Math.Abs(aox - tox);
                double dy = System.Math.Abs(aoy - toy);

                // The vertical tolerance is widened by up to |vy| px, so a fast fall still lands;
                // for example, vy 5 tests side_y through side_y + 5. When moving up or standing
                // still, direct_y is -1, so only cnt 0 can match.
                for (int cnt = 0; cnt < System.Math.Abs(obj.vy[i]) + 1; cnt++)
                {

                    if (obj.vy[i] <= 0)
                    {
                        direct_y = -1;
                    }
                    if (obj.vy[i] > 0)
                    {
                        direct_y = 1;
                    }


                    //--床に乗ったとみなす判定--//
                    if (dx <= side_x && dy <= side_y + cnt * direct_y)
                    {

                        // i becomes the rider when it is above q and falling, its centre is more
                        // than half its own height from q's, and q is not a player. If q's gimmick
                        // id is not marked as rideable, the search for this pair stops.
                        if (aoy < toy && obj.col_y[i] / 2 < dy && obj.vy[i] > 0 && !(obj.element[q] == (int)Elements_name.Player))
                        {
                            if (gm_data.ride[obj.id[q]] == false)
                            {
                                break;
                            }


                            Action_object_riding(i, q, side_x, side_y, aoy, toy, direct_x, dx, dy);

                        }
                        else if (toy < aoy && obj.col_y[q] / 2 < dy && obj.vy[q] > 0 && !(obj.element[i] == (int)Elements_name.Player))
                        {
                            if (gm_data.ride[obj.id[i]] == false)
                            {
                                break;
                            }
                            Action_object_riding(q, i, side_x, side_y, aoy, toy, direct_x, dx, dy);

                        }

                        // Only the first tolerance step that overlaps is used, whether or not a
                        // ride was attached.
                        break;
                    }


                }

            }

        }

        /// <summary>
        /// Attaches rider r to platform p, stops its fall, and copies p's velocity into the rider's
        /// carried velocity. If r is not already on land, it is snapped so its centre sits hit_y
        /// above p's; for example, heights 32 and 48 give (80 / 2) - 8 = 32 px.
        /// </summary>
        private void Action_object_riding(int r, int p, double hit_x, double hit_y, double y1, double y2, int direct, double dx, double dy)
        {
            obj.ride[r] = true;
            obj.ride_id[r] = p;
            obj.vy[r] = 0;

            if (obj.land[r] == false)
            {
                obj.y[r] = obj.y[p] - hit_y;
                obj.riding[r] = true;
            }


            obj.rvx[r] = obj.vx[p];
            obj.rvy[r] = obj.vy[p];
            // Under gravity on p, one is taken off the carried vertical velocity.
            if (obj.gravity[p]) obj.rvy[r]--;
        }

        //--オブジェクトに乗ったオブジェクトも動く--//

        private void Action_object_ride(int r, int p)
        {
            //--ライドさせたオブジェクトの周囲判定--//

            int ride_checkside = Action_ride_circumstance(r, p);

            // If r no longer overlaps p's top, the ride is dropped and the carried velocity is
            // cleared so the rider stops drifting with p.
            if (ride_checkside == -1)
            {
                obj.ride_id[r] = -1;
                obj.ride[r] = false;
                obj.rvx[r] = 0;
                obj.rvy[r] = 0;
            }
            else
            {
                // While p is on land, the rider is held at the contact distance above p's centre
                // with its fall stopped.
                if (obj.land[p])
                {
                    double side_y = (obj.col_y[r] + obj.col_y[p]) / 2 - 8;

                    obj.vy[r] = 0;
                    obj.y[r] = obj.y[p] - side_y;
                }

                // A wallflag of 0 on p lets the rider be carried sideways; any other value stops
                // both the horizontal carry and the rider's vertical speed.
                if (obj.wallflag[p] == 0)
                {
                    obj.rvx[r] = obj.vx[p];
                }
                else
                {
                    obj.vy[r] = 0;
                    obj.rvx[r] = 0;
                }

                obj.rvy[r] = obj.vy[p];
                if (obj.gravity[p]) obj.rvy[r]--;
            }

        }

        //--受けた側の上下左右の接触判定--//--呼ばれた成功した側の--//

        private int Action_ride_circumstance(int r, int p)
        {
            // Returns 0 while r still overlaps p's top, and -1 if p no longer exists or they have
            // separated.
            if (obj.exist[p] == false) return -1;

            double aox = (obj.x[r] + obj.vx[r]);
            double aoy = (obj.y[r] + obj.vy[r]);

            double tox = (obj.x[p] + obj.vx[p]);
            // The target point is moved up by half p's height to its top edge; for example, a 32
            // px tall platform gives a point 16 px above its centre. Both positions are taken one
            // step ahead using their velocities.
            double toy = (obj.y[p] + obj.vy[p] - obj.col_y[p] / 2);


            double side_x = (obj.col_x[r] + obj.col_x[p]) / 2 - 8;
            double side_y = (obj.col_y[r] + obj.col_y[p]) / 2 - 8;

            double dx = System.Math.Abs(aox - tox);
            double dy = System.Math.Abs(aoy - toy);

            if (dx <= side_x)
            {
                if (dy <= side_y)
                {
                    return 0;
                }
            }

            return -1; //--乗っていない--//
        }
    }
}
