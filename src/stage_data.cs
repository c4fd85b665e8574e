/*
 * Loads stage maps and game tables. A stage, area and room number become a path to a .tmx map,
 * which is read through DxLib file calls and parsed in two passes. The first pass flattens every
 * XML node into parallel arrays. The second walks those arrays with a stack of open tags and fills
 * public grids for collision, enemies, gimmicks, materials and tile layers. stage_collide_load
 * must run before any map load, because map loading looks tileset names up in mapchip_name and
 * reads collide_option. The other classes load stage, area, sound-effect and music tables from
 * CSV, and Sound turns name lists into DxLib sound handles.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

using DxLibDLL;

namespace Gardener
{
    /// <summary>
    /// Per-stage tables are indexed by a 0-based stage index up to ID_max. Per-cell grids are
    /// indexed [X, Y] and allocated at full size_max per side. The loaded map's real size is kept
    /// in stage_size_x and stage_size_y.
    /// </summary>
    class stage_data : Database
    {
        //***************************読み込み呼び出し関数*****************************
        //***************************メインstage_data*****************************
        const int ID_max = 512;
        /// <summary>
        /// Side length of every grid. It is also the character limit passed to each FileRead_gets
        /// call.
        /// </summary>
        const int size_max = 1024;

        const int tile_chip = 0;
        const int tile_enemy = 1;
        const int tile_gimic = 2;

        /// <summary>
        /// Filled by stage_chara_load, where index a comes from CSV row a+1 because row 0 is the
        /// header.
        /// </summary>
        public string[] stage_name = new string[ID_max];
        public short[] stage_chara_id = new short[ID_max];
        public string[] stage_explain = new string[ID_max];
        public string[] area_explain = new string[ID_max];
        public string[] stage_numname = new string[ID_max];

        /// <summary>
        /// Columns 3, 4 and 5 of stage.csv, read as a bool and two ints.
        /// </summary>
        public bool[] stage_recode = new bool[ID_max];
        public int[] stage_recdir = new int[ID_max];
        public int[] stage_recres = new int[ID_max];

        public bool[] stage_deadline = new bool[ID_max];
        public double[] stage_linespeed = new double[ID_max];

        /// <summary>
        /// After a table load this holds the last filled index, not a count. For example, three
        /// data rows give 2, and an empty table gives -1.
        /// </summary>
        public short stage_num = 0;
        //ステージ情報
        public int[, ,] stage_strcture = new int[8, size_max, size_max];
        //ステージ当たり判定
        public int stage_size_x, stage_size_y;
        /// <summary>
        /// Collision value per cell taken from collide_option, where 0 means no collision.
        /// </summary>
        public int[,] stage_collide = new int[size_max, size_max];
        public string[] layer_name = new string[8];
        /// <summary>
        /// Per-tileset values in the order the map lists its tilesets. A tileset covers global IDs
        /// firstgid through firstgid+tilecount-1.
        /// </summary>
        public int[] tile_firstgid = new int[ID_max];
        public int[] tile_count = new int[ID_max];
        public int[] tile_type = new int[ID_max];

        /// <summary>
        /// The enemy, gimic and material grids hold the 1-based tile number inside their own
        /// tileset. The matching *id grids hold a running count of that kind of tile in reading
        /// order.
        /// </summary>
        public int[,] stage_enemy = new int[size_max, size_max];
        public int[,] stage_gimic = new int[size_max, size_max];
        public int[,] stage_material = new int[size_max, size_max];
        public int[,] stage_eneid = new int[size_max, size_max];
        public int[,] stage_gimid = new int[size_max, size_max];
        public int[,] stage_matid = new int[size_max, size_max];
        /// <summary>
        /// Tileset name from the map, plus its row in collider.csv, or ID_max when the name has no
        /// row there.
        /// </summary>
        public string[] stage_chip_name = new string[ID_max];
        public int[] stage_chip_id = new int[ID_max];
        /// <summary>
        /// Cells of gimic tiles 1 to 4, at indexes 0 to 3.
        /// </summary>
        public int[] start_x = new int[4];
        public int[] start_y = new int[4];
        /// <summary>
        /// Only index 0 is written, from the image layer's offset.
        /// </summary>
        public int[] stage_bg_x = new int[ID_max];
        public int[] stage_bg_y = new int[ID_max];
        public string stage_bg_name = "";
        /// <summary>
        /// Indexed by [collider.csv data row, 1-based tile number]. Column 0 stays unused because
        /// field 0 of each CSV line is the name.
        /// </summary>
        public int[,] collide_option = new int[256, 256];
        /// <summary>
        /// Column 0 of each collider.csv data row, compared against tileset name + ".png".
        /// </summary>
        public string[] mapchip_name = new string[ID_max];

        /// <summary>
        /// Builds the path and parses the map. For example, area "forest", stage 2 and room 3 give
        /// data/stage/forest/stage_2/3.tmx.
        /// </summary>
        public void stage_load(string area,int _stage,int room)
        {
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();

            xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;
            
            string Stage_str = "stage_" + Convert.ToString(_stage);
            string room_str = Convert.ToString(room) + ".tmx";
            string File_name = "data/stage/" + area + "/" + Stage_str + "/" + room_str;
            Stage_XmlReader(File_name);
        }

        /// <summary>
        /// Tries the variant room file first. For example, room 3 with _exword "night" tries
        /// 3_night.tmx. If DxLib cannot open that file (handle 0), it loads 3.tmx instead and
        /// returns false.
        /// </summary>
        public bool stage_load(string area, int _stage, int room,string _exword)
        {
            bool exist = true;
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();

            xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;

            string Stage_str = "stage_" + Convert.ToString(_stage);
            string room_str = Convert.ToString(room) + "_" + _exword + ".tmx";
            string File_name = "data/stage/" + area + "/" + Stage_str + "/" + room_str;
            int fileNo = DX.FileRead_open(File_name);
            if (fileNo == 0)
            {
                exist = false;
                room_str = Convert.ToString(room) + ".tmx";
                File_name = "data/stage/" + area + "/" + Stage_str + "/" + room_str;
            }
            else DX.FileRead_close(fileNo);
            Stage_XmlReader(File_name);
            return exist;
        }

        /// <summary>
        /// Checks for the variant file the same way but loads nothing.
        /// </summary>
        public bool stage_exist(string area, int _stage, int room, string _exword)
        {
            bool exist = true;
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();

            xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;

            string Stage_str = "stage_" + Convert.ToString(_stage);
            string room_str = Convert.ToString(room) + "_" + _exword + ".tmx";
            string File_name = "data/stage/" + area + "/" + Stage_str + "/" + room_str;
            int fileNo = DX.FileRead_open(File_name);
            if (fileNo == 0)
            {
                exist = false;
            }
            else DX.FileRead_close(fileNo);
            return exist;
        }

        //tmxファイル用ステージロード処理
        private void Stage_XmlReader(string File_name)
        {
            // Reads the whole file into one string, one FileRead_gets call at a time, until DxLib
            // reports end of file.
            string tmp_str = "";
            StringBuilder StringBuffer = new StringBuilder(65535);

            int fileNo = DX.FileRead_open(File_name);
            long fileSize = DX.FileRead_size(File_name);
            while (DX.FileRead_eof(fileNo) == 0)
            {
                if (DX.FileRead_gets(StringBuffer, size_max, fileNo) == -1) { }
                tmp_str += StringBuffer.ToString();
            }
            DX.FileRead_close(fileNo);

            // With XmlResolver set to null, external references are not resolved. The document is
            // saved to a memory stream so XmlTextReader can walk it node by node from the start.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            xmlDocument.LoadXml(tmp_str);

            MemoryStream memoryStream = new MemoryStream();

            xmlDocument.Save(memoryStream);

            memoryStream.Seek(0, SeekOrigin.Begin);

            XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
            xmlTextReader.XmlResolver = null;

            // Parallel arrays indexed by node number. Each element keeps up to database_max
            // attributes as name/value pairs.
            String[] _text = new string[database_max];
            String[] node_VE = new string[database_max];
            String[] node_name = new string[database_max];
            string[,] element_name = new string[database_max, database_max];
            string[,] element_value = new string[database_max, database_max];
            bool[] EmptyElement = new bool[database_max];
            int[] elementcount = new int[database_max];
            int count = 0, elecount = 0;

            int chipnum = 0;
            int chip_count = 0;
            int ID;
            int cell = 0;
            int chip_cell = 0;
            int layer = 0;
            String[] tile_id;
            int enemy_set, gimic_set, material_set;
            int X, Y;
            int en_num = 0;
            int gi_num = 0;
            int ma_num = 0;
            //initialize
            int F_loop;
            string[] maptag = new string[64];
            int maptag_count;
            // Clears the entity grids. For example, loop 1025 maps to [1, 1] because 1025 / 1024 =
            // 1 and 1025 % 1024 = 1.
            for (int loop = 0; loop < size_max * size_max; loop++)
            {
                stage_collide[loop / size_max, loop % size_max] = 0;
                stage_enemy[loop / size_max, loop % size_max] = 0;
                stage_eneid[loop / size_max, loop % size_max] = 0;
                stage_gimic[loop / size_max, loop % size_max] = 0;
                stage_gimid[loop / size_max, loop % size_max] = 0;
                stage_material[loop / size_max, loop % size_max] = 0;
                stage_matid[loop / size_max, loop % size_max] = 0;
            }
            // Clears the names so a Mask or Cover name from the previous map cannot affect
            // collision on this one.
            for (int a = 0; a < 8; a++)
            {
                layer_name[a] = null;
            }
            // First pass: records element names, attributes, text and end tags in document order.
            while (xmlTextReader.Read())
            {
                Console.Write("ノードを発見: {0}\n", xmlTextReader.NodeType.ToString());
                switch (xmlTextReader.NodeType)
                {
                    case XmlNodeType.Element:
                        Console.Write("reader.Name={0}\n", xmlTextReader.Name);
                        node_VE[count] = "Element";
                        node_name[count] = xmlTextReader.Name;
                        // Kept so the second pass pushes only non-empty elements on the tag stack,
                        // because self-closing elements produce no EndElement to pop them.
                        EmptyElement[count] = xmlTextReader.IsEmptyElement;
                        elecount = 0;
                        // 属性を内容を表示
                        if (xmlTextReader.MoveToFirstAttribute())
                        {
                            do
                            {
                                Console.Write("属性を発見 {0}={1}\n", xmlTextReader.Name, xmlTextReader.Value);
                                element_name[count, elecount] = xmlTextReader.Name;
                                element_value[count, elecount] = xmlTextReader.Value;
                                elecount++;
                            } while (xmlTextReader.MoveToNextAttribute());
                        }
                        elementcount[count] = elecount;
                        break;

                    // Every text node is later treated as the CSV tile data of the next layer.
                    case XmlNodeType.Text:
                        Console.Write("reader.Value={0}\n", xmlTextReader.Value);
                        node_VE[count] = "text";
                        _text[count] = xmlTextReader.Value;
                        break;

                    case XmlNodeType.EndElement:
                        Console.Write("reader.Name={0}\n", xmlTextReader.Name);
                        node_VE[count] = "EndElement";
                        node_name[count] = xmlTextReader.Name;
                        break;

                }
                // Advances for every node, including node types this switch ignores. Their node_VE
                // stays null, and the second pass skips them.
                count++;
            }

            Console.Write("\n");
            // Resets the indexes for the interpreting pass. enemy_set, gimic_set and material_set
            // hold the tileset indexes of enemy, gimic and material, and stay -1 when a map lacks
            // that tileset.
            id = 0;
            ID = 0;
            chipnum = 0;
            cell = 0;
            layer = 0;
            tile_id = new string[database_max];
            enemy_set = -1;
            gimic_set = -1;
            material_set = -1;
            en_num = 0;
            gi_num = 0;
            ma_num = 0;

            // Resets the background offset so a map without image layer offsets gets 0.
            stage_bg_x[0] = 0;
            stage_bg_y[0] = 0;

            F_loop = 0;
            maptag_count = 0;
            // Clears collision again and all 8 structure layers before the tiles are written.
            for (; F_loop < size_max * size_max; F_loop++)
            {
                stage_collide[F_loop / size_max, F_loop % size_max] = 0;
                for (int loop2 = 0; loop2 < 8; loop2++)
                {
                    stage_strcture[loop2, F_loop / size_max, F_loop % size_max] = 0;
                }
            }

            // Second pass: interprets the recorded nodes. maptag works as a stack of open element
            // names.
            for (F_loop = 0; F_loop < count; F_loop++)
            {
                Console.Write("ノード：" + node_VE[F_loop] + " 名称：" + node_name[F_loop] + "\n");
                switch (node_VE[F_loop])
                {
                    case "Element":
                        if (EmptyElement[F_loop] == false)
                        {
                            maptag[maptag_count] = node_name[F_loop];
                            maptag_count++;

                        }
                        for (int u = 0; u < elementcount[F_loop]; u++)
                        {
                            Console.Write("\t属性：" + element_name[F_loop, u] + "(" + element_value[F_loop, u] + ")\n");
                            // Width and height in tiles bound the tile loop below.
                            if (node_name[F_loop] == "map")
                            {
                                if (element_name[F_loop, u] == "width")
                                    stage_size_x = Convert.ToInt32(element_value[F_loop, u]);
                                if (element_name[F_loop, u] == "height")
                                    stage_size_y = Convert.ToInt32(element_value[F_loop, u]);
                            }
                            // This depends on attribute order. firstgid is stored at chipnum, and
                            // the name is also stored at chipnum, but tilecount advances chipnum.
                            // So firstgid and name must come before tilecount for all three to
                            // share one index.
                            if (node_name[F_loop] == "tileset")
                            {
                                if (element_name[F_loop, u] == "name")
                                {
                                    stage_chip_name[chipnum] = element_value[F_loop, u];
                                    // Links the tileset to its collider.csv row. A missing row
                                    // gives ID_max.
                                    stage_chip_id[chipnum] = stage_chip_set(stage_chip_name[chipnum] + ".png");
                                    // Tiles from these three tilesets go into entity grids instead
                                    // of the structure layers.
                                    if (stage_chip_name[chipnum] == "enemy") enemy_set = chipnum;
                                    if (stage_chip_name[chipnum] == "gimic") gimic_set = chipnum;
                                    if (stage_chip_name[chipnum] == "material") material_set = chipnum;

                                }
                                if (element_name[F_loop, u] == "tilecount")
                                {
                                    tile_count[chipnum] = Convert.ToInt32(element_value[F_loop, u]);
                                    chipnum++;
                                }
                                if (element_name[F_loop, u] == "firstgid")
                                    tile_firstgid[chipnum] = Convert.ToInt32(element_value[F_loop, u]);
                            }
                            // Either attribute form sets the offset, and the last one read wins.
                            if (node_name[F_loop] == "imagelayer")
                            {
                                if (element_name[F_loop, u] == "x" || element_name[F_loop, u] == "offsetx")
                                    stage_bg_x[0] = Convert.ToInt32(element_value[F_loop, u]);
                                if (element_name[F_loop, u] == "y" || element_name[F_loop, u] == "offsety")
                                    stage_bg_y[0] = Convert.ToInt32(element_value[F_loop, u]);
                            }
                            // Top of the stack is the innermost open element. A self-closing image
                            // is never pushed, so here the top is its image layer.
                            if (maptag[maptag_count - 1] == "imagelayer")
                            {
                                if (node_name[F_loop] == "image")
                                {
                                    if (element_name[F_loop, u] == "source")
                                    {
                                        stage_bg_name = element_value[F_loop, u];
                                        //stage_bg_nameが最後に代入された物が最終的な値になる
                                        int substr_count = stage_bg_name.IndexOf("/", 6);
                                        stage_bg_name = stage_bg_name.Substring(substr_count + 1);
                                    }
                                }
                            }
                            // The name is stored at the current layer index. layer only advances
                            // after that layer's text, so name and tile data share one index.
                            if (node_name[F_loop] == "layer")
                            {
                                if (element_name[F_loop, u] == "name")
                                    layer_name[layer] = element_value[F_loop, u];
                            }
                        }
                        break;
                    case "text":
                        Console.Write("\nvalue =" + _text[F_loop]);
                        // Entries run row by row, so cell = Y*width + X. For example, in a 20-wide
                        // map, X=3 and Y=2 read entry 43. Convert.ToInt32 accepts the line breaks
                        // left around entries.
                        tile_id = _text[F_loop].Split(',', ';');
                        cell = 0;

                        Y = 0;
                        while (Y < stage_size_y)
                        {
                            X = 0;
                            while (X < stage_size_x)
                            {
                                // cell advances exactly once per cell, either in the ID 0 branch
                                // or after the non-zero branches.
                                ID = Convert.ToInt32(tile_id[cell]);
                                if (ID == 0)
                                { cell++; }//空白なら描画しない
                                else
                                {
                                    // Example: an enemy tileset with firstgid 101 and tilecount 16
                                    // covers 101 to 116. ID 103 stores 3, and en_num numbers
                                    // enemies across all layers.
                                    if (enemy_set >= 0 && tile_firstgid[enemy_set] <= ID && ID <= tile_firstgid[enemy_set] + tile_count[enemy_set] - 1)
                                    {
                                    stage_enemy[X, Y] = ID - tile_firstgid[enemy_set] + 1;
                                    stage_eneid[X, Y] = en_num;
                                    en_num++;
                                    }
                                    else if (gimic_set >= 0 && tile_firstgid[gimic_set] <= ID && ID <= tile_firstgid[gimic_set] + tile_count[gimic_set] - 1)
                                    {
                                        stage_gimic[X, Y] = ID - tile_firstgid[gimic_set] + 1;
                                        stage_gimid[X, Y] = gi_num;
                                    // Gimic tiles 1 to 4 mark start points. A later tile of the
                                    // same number overwrites the earlier position.
                                    if (1 <= stage_gimic[X, Y] && stage_gimic[X, Y] <= 4)
                                    {
                                        start_x[stage_gimic[X, Y] - 1] = X;
                                        start_y[stage_gimic[X, Y] - 1] = Y;
                                    }
                                    gi_num++;
                                    }
                                else if (material_set >= 0 && tile_firstgid[material_set] <= ID && ID <= tile_firstgid[material_set] + tile_count[material_set] - 1)
                                {
                                    stage_material[X, Y] = ID - tile_firstgid[material_set] + 1;
                                    stage_matid[X, Y] = ma_num;
                                    ma_num++;
                                }
                                else
                                    {
                                        // Any other non-zero ID is stored unchanged in the current
                                        // layer.
                                        stage_strcture[layer, X, Y] = ID;
                                        // Finds the tileset that holds this ID and its 1-based
                                        // local number. For example, firstgid 1 and ID 5 give
                                        // chip_cell 5, which reads collide_option column 5.
                                        chip_count = Stage_tile_identified(ID);
                                        chip_cell = ID - tile_firstgid[chip_count] + 1;
                                        // Mask and Cover layers never change collision. On other
                                        // layers, a nonzero collision value overwrites whatever an
                                        // earlier layer set for that cell, so the last layer wins. A
                                        // tileset with no collider.csv row (ID_max) has no collision.
                                        if (layer_name[layer] == "Mask" || layer_name[layer] == "Cover")
                                        {
                                        }
                                        else if (stage_chip_id[chip_count] != ID_max && collide_option[stage_chip_id[chip_count], chip_cell] != 0)
                                        {
                                            stage_collide[X, Y] = collide_option[stage_chip_id[chip_count], chip_cell];
                                        }
                                    }
                                cell++;
                                }
                                X++;
                            }
                            Y++;
                        }
                        // Layer numbers follow the order of text nodes in the file.
                        layer++;
                        break;
                    case "EndElement":
                        // Pops the tag stack. The guard keeps the count from going below zero.
                        maptag[maptag_count] = null;
                        if (maptag_count > 0)
                            maptag_count--;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first tileset whose range contains chip_id. It returns 0 when
        /// chip_id is 0 or no range matches. An unfilled entry has firstgid 0 and count 0, so its
        /// range is empty.
        /// </summary>
        public int Stage_tile_identified(int chip_id)
        {
            int count = 0;
            for (int a = 0; a < database_max; a++)
            {
                if (chip_id == 0)
                    break;
                if (tile_firstgid[a] <= chip_id && chip_id <= tile_firstgid[a] + tile_count[a] - 1)
                {
                    count = a;
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Linear search by exact name. When no row matches, the loop runs out and ID_max is
        /// returned.
        /// </summary>
        int stage_chip_set(string chip_name)
        {
            int count = 0;
            for (count = 0; count < ID_max; count++)
            {
                if (mapchip_name[count] == chip_name)
                    break;
            }
            return count;
        }

        //当たり判定ロード
        public void stage_collide_load()
        {
            // The header line of collider.csv is skipped, so file line a becomes row a-1. Each
            // line holds a name followed by collision values for tiles 1, 2 and so on. Quotes are
            // trimmed, and reading stops at the first empty field. For example, grass.png,1,1,0
            // sets columns 1 to 3 to 1, 1 and 0.
            grafic_data grafic_st = new grafic_data();
            int file;
            long size;
            int line_count = 0;
            string[] lines = new string[database_max];
            string[] fields = new string[database_max];
            StringBuilder StringBuffer = new StringBuilder(65535);
            string File_name = "data/database/collider.csv";
            file = DX.FileRead_open(File_name);
            size = DX.FileRead_size(File_name);
            line_count = 0;
            // Each line read fills one slot, so the file can have at most database_max lines.
            while (DX.FileRead_eof(file) == 0)
            {
                DX.FileRead_gets(StringBuffer, size_max, file);
                lines[line_count] = StringBuffer.ToString();
                line_count++;
            }
            DX.FileRead_close(file);

            for (int a = 1; a < line_count; a++)
            {
                fields = lines[a].Split(',', ';');
                mapchip_name[a - 1] = fields[0];
                for (int b = 1; b < fields.Length; b++)
                {
                    fields[b] = fields[b].Trim('"');
                    if (fields[b] == "")
                        break;
                    collide_option[a - 1, b] = Convert.ToInt32(fields[b]);
                }
            }
        }

        /// <summary>
        /// Reads stage.csv data rows until the first row whose column 0 is null. Every stage gets
        /// chara id 2.
        /// </summary>
        public void stage_chara_load()
        {
            load_str = Load_database("data/database/stage.csv");
            stage_num = -1;
            for (int a = 0; load_str[a+1,0] != null; a++)
            {
                stage_name[a] = load_str[a + 1, 0];
                stage_explain[a] = load_str[a + 1, 1];
                stage_numname[a] = load_str[a + 1, 2];
                // An empty number name is stored as null.
                if (stage_numname[a] == "")
                    stage_numname[a] = null;
                stage_recode[a] = Convert.ToBoolean(load_str[a + 1, 3]);
                stage_recdir[a] = Convert.ToInt32(load_str[a + 1, 4]);
                stage_recres[a] = Convert.ToInt32(load_str[a + 1, 5]);
                stage_chara_id[a] = 2;
                stage_num++;
            }
        }

        /// <summary>
        /// Reads column 0 of area.csv. stage_num is reused and ends as the last area index,
        /// replacing any value set by stage_chara_load.
        /// </summary>
        public void Area_explain_load()
        {
            load_str = Load_database("data/database/area.csv");
            stage_num = -1;
            for (int a = 0; load_str[a+1, 0] != null; a++)
            {
                area_explain[a] = load_str[a + 1, 0];
                stage_num++;
            }
        }
    }

    /// <summary>
    /// Loads the sound-effect table and keeps one DxLib handle and volume per row. Row order gives
    /// the index.
    /// </summary>
    class Soundeffect_data : Database
    {
        private string[] sound_name = new string[database_max];

        public int[] handle = new int[database_max];
        public int[] vol = new int[database_max];

        public void Soundeffect_soundload()
        {
            load_str = Load_database("data/database/se.csv");
            int a = 0;
            for (a = 0; load_str[a+1, 0] !=null; a++)
            {
                name[a] = load_str[a+1, 0];
                vol[a] = Convert.ToInt16(load_str[a+1, 1]);
                // A volume of 0 is replaced with 10000.
                if (vol[a] == 0)
                    vol[a] = 10000;
            }
            // Each name is loaded from data/se/. The handle array comes back index-aligned with
            // the names.
            handle = Sound.Soundload(name, "se/");
            // Volume is applied to all database_max slots, including those past the last loaded
            // row.
            for (a = 0; a < database_max; a++)
            {
                DX.SetVolumeSoundMem(vol[a], handle[a]);
            }
        }

        /// <summary>
        /// Returns the index of the first exact name match, or -1 if none matches.
        /// </summary>
        public int Soundeffect_replace(string _name)
        {
            int index = -1;
            for (int i = 0; i < database_max; i++)
            {
                if (_name == name[i])
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
    }
    /// <summary>
    /// Like the sound-effect table, but each row also has a loop start position in column 2.
    /// </summary>
    class Backgroundmusic_data : Database
    {

        public int[] handle = new int[database_max];
        public int[] vol = new int[database_max];
        public int[] loop = new int[database_max];

        public void Background_music_soundload()
        {
            load_str = Load_database("data/database/music.csv");
            // Makes the following LoadSoundMem calls stream from the file instead of decoding
            // fully into memory. The setting stays in effect for later loads until changed.
            DX.SetCreateSoundDataType(DX.DX_SOUNDDATATYPE_FILE);
            int a = 0;
            for (a = 0; load_str[a+1, 0] != null; a++)
            {
                name[a] = load_str[a+1, 0];
                vol[a] = Convert.ToInt16(load_str[a+1, 1]);
                loop[a] = Convert.ToInt32(load_str[a+1, 2]);
                if (vol[a] == 0)
                    vol[a] = 10000;
            }
            handle = Sound.Soundload(name, "bgm/");
            for (a = 0; a < database_max; a++)
            {
                DX.SetVolumeSoundMem(vol[a], handle[a]);
                // Sets the sample position where playback resumes when the track loops.
                DX.SetLoopSamplePosSoundMem((loop)[a], handle[a]);
            }
        }
    }

    class Sound
    {
        /// <summary>
        /// Loads names in order until the first null. Handle i belongs to name i, and unused slots
        /// stay 0. The name array must contain a null before its end.
        /// </summary>
        public static int[] Soundload(string[] name,string _folder)
        {
            int[] _handle = new int[Database.database_max];
            string file_name_path;
            int i;
            for (i = 0; name[i] != null; i++)
            {
                file_name_path = "data/" + _folder + name[i];
                _handle[i] = DX.LoadSoundMem(file_name_path);
                bool a = System.IO.File.Exists("data" + _folder + name[i]);
                // Debug trace of each path and the handle it produced.
                System.Diagnostics.Debug.Write("File_name:" + file_name_path + " handle " + _handle[i] + "\n");
            }
            return _handle;
        }
    }
}
