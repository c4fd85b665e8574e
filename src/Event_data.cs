using System;
using DxLibDLL;

namespace Gardener {
    class Event_data : Database
    {
        //ゲーム内で使用するメッセージ
        //メインで使用していた命令実行関数のメソッド化クラス

        public string[] order = new string[256];
        public string[,] param = new string[256, 64];

        /// <summary>
        /// Hides the inherited handle grid with a one-dimensional cache used by picture_handle.
        /// </summary>
        public int[] handle = new int[256];

        public short x;
        public short y;
        public short trigger_type;
        public short key_type;
        public short chara_id;
        public short chara_gnum;
        public bool fukidashi;
        public int illust;
        public  short line;

        /// <summary>
        /// Searches slots in order: a slot whose name matches returns its cached handle, and the
        /// first empty slot loads the picture there. For example, the first call with "a.png" loads
        /// into slot 0 and a later call returns handle[0] without loading. A failed load returns -1
        /// and leaves the slot's name empty.
        /// </summary>
        public int picture_handle(string _pict_name)
        {
            
            int i;
            for (i = 0; i < database_max; i++)
            {
                if (name[i] == _pict_name) break;
                if (name[i] == null)
                {
                    // Makes pure blue the transparent color for the graphic loaded next.
                    DX.SetTransColor(0, 0, 255);
                    handle[i] = DX.LoadGraph("data/picture/" + _pict_name);
                    if (handle[i] == -1) return -1;
                    name[i] = _pict_name;
                    break;
                }
            }

            return handle[i];
        } //picture_handle();

        public bool event_load(string area_name , string file_name)
        {
            string[,] database = new string[database_max , 64];
            string file_path = "data/stage/" + area_name + "/stage_" + file_name + ".txt";

            // FileRead_size gives -1 when the file cannot be found, so the method returns false
            // before changing any field.
            long filecheck = DX.FileRead_size(file_path);
            if (filecheck == -1) return false;

            database = Database.Load_sclipt(file_path);
            line = 0;
            strings = new string[database_max, 64];
            int i = 0;
            // The script must contain an "end" row; order entries use the same row index as the
            // parsed script.
            while (database[i, 0] != "end")
            {
                order[i] = database[i, 0];
                if (order[i] == "") { i++; continue; }
                if (order[i].IndexOf("//") >= 0) { i++; continue; }
                // Rows starting with "@" hold object settings, which event_objdata_set reads.
                if (order[i].IndexOf("@") >= 0) { i++; continue; }

                int j = 1;
                while (database[i, j] != null)
                {
                    param[i, j-1] = database[i, j];
                    j++;
                }
                i++;
            }
            // The loop stops on the "end" row without storing it, so it is written here as the
            // terminator.
            order[i] = "end";
            return true;
        }//event_load(area, file)

        public bool event_objdata_set(string area_name , string file_name)
        {
            string[,] database = new string[database_max, 64];
            string file_path = "data/stage/" + area_name + "/stage_" + file_name + ".txt";

            long filecheck = DX.FileRead_size(file_path);
            if (filecheck == -1) return false;

            database = Database.Load_sclipt(file_path);
            // This local array hides the order field, so commands stored by event_load are left as
            // they were.
            string[] order = new string[database_max];
            // Defaults used when a setting row is absent: everything zero except fukidashi, which
            // is true.
            chara_id = 0; chara_gnum = 0;
            x = 0; y = 0; fukidashi = true; key_type = 0;
            trigger_type = 0; illust = 0;
            line = 0;
            strings = new string[database_max, 64];
            int i = 0;
            while (database[i, 0] != "end")
            {
                order[i] = database[i, 0];
                if (order[i] == "") { i++; continue; }
                if (order[i].IndexOf("//") >= 0) { i++; continue; }
                if (order[i].IndexOf("@") >= 0)
                {
                    // For example, "@position 10,20" has the command "@position", which becomes
                    // "position" and sets x to 10 and y to 20.
                    order[i] = order[i].TrimStart('@');

                    if (order[i] == "position")
                    {
                        x = Convert.ToInt16(database[i, 1]);
                        y = Convert.ToInt16(database[i, 2]);
                    }

                    if (order[i] == "trigger") trigger_type = Convert.ToInt16(database[i, 1]);
                    if (order[i] == "key") key_type = key_converter(database[i, 1]);
                    if (order[i] == "chara_id")
                    {
                        chara_id = Convert.ToInt16(database[i, 1]);
                        // "@chara_id 3," gives an empty second parameter and chara_gnum -1, while
                        // "@chara_id 3" leaves that cell null, which Convert.ToInt16 turns into 0.
                        if (database[i, 2] == "") chara_gnum = -1;
                        else chara_gnum = Convert.ToInt16(database[i, 2]);
                        
                    }
                    if (order[i] == "fukidashi")
                    {
                        fukidashi = Convert.ToBoolean(database[i, 1]);
                    }
                    if (order[i] == "illust")
                    {
                        // Stores a picture handle from the cache, or -1 if the load failed.
                        illust = picture_handle(database[i, 1]);
                    }
                        

                }//order

 
                i++;
            }
            return true;
        }

        /// <summary>
        /// Direction codes are powers of two, one bit each; "none" and any unknown word give -1.
        /// </summary>
        private short key_converter(string p)
        {
            switch(p)
            {
                case("none"): return -1;
                case("left"): return 1;
                case("up"): return 2;
                case("right"): return 4;
                case("down"): return 8;
            }
            return -1;
        }
    }
}
