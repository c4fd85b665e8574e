/*
 * Loads enemy definitions from enemy.csv into parallel arrays indexed by csv row minus one, then
 * loads a routine script for each enemy. Enemy_dataload must run first, because Enemy_rutainload
 * builds each script's file name from grafic_name. Scripts are parsed by Load_sclipt. Each command
 * word becomes a short code in order, its parameters go to param, and the number of commands goes
 * to line. A -1 code marks where each routine ends.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    class Enemy_data : Database
    {
        #region データベース
        private const int Line_max = 256;
        private const int Token_max = 16;

        public int[] grafic_id = new int[256];
        public int[] hp = new int[256];
        public int[] rutain_id = new int[256];

        public string[] move_type = new string[256];
        public double[] speed = new double[256];
        public bool[] gravity = new bool[256];

        public int[] close_dir = new int[256];  //自分に対する方向判定
        public string[] close_ex = new string[256];

        public string[] loop_act = new string[256]; //もうループモード
        public int[] ex_time = new int[256];

        public int[] gimic_drop = new int[256]; //オブject
        public bool[] Boss = new bool[256];
     

        // enemy.csv のデータを読み込む関数
        public void Enemy_dataload()
        {
            string[,] database = Load_database("data/database/enemy.csv");
            // All 255 data rows are read whatever the file's length. Rows past its end are null
            // and convert to 0 or false, but a blank line inside the file gives "" and makes the
            // numeric conversions throw.
            for (int i = 1; i < database_max; i++)
            {
                // Column order: graphic name, hp, move type, speed, gravity, close_ex, close_dir,
                // loop action, ex_time, gimic_drop, Boss.
                grafic_name[i - 1] = database[i, 0];
                hp[i - 1] = Convert.ToInt32(database[i, 1]);
                move_type[i - 1] = database[i, 2];
                speed[i - 1] = Convert.ToDouble(database[i, 3]);
                gravity[i - 1] = Convert.ToBoolean(database[i, 4]);
                close_ex[i - 1] = database[i, 5];
                close_dir[i - 1] = Convert.ToInt32(database[i, 6]);
                loop_act[i - 1] = database[i, 7];
                ex_time[i - 1] = Convert.ToInt32(database[i, 8]);
                gimic_drop[i - 1] = Convert.ToInt32(database[i, 9]);
                Boss[i - 1] = Convert.ToBoolean(database[i, 10]);
            }
        }


        private chara_data ch_data = new chara_data();

        /// <summary>
        /// Indexed by enemy slot and script row, holding the codes from Enemy_orderrep.
        /// </summary>
        public short[,] order = new short[256, 256];
        /// <summary>
        /// Indexed by enemy slot, script row and parameter position; at most 16 parameters fit per
        /// command.
        /// </summary>
        public string[,,] param = new string[256, 256, 16];

        /// <summary>
        /// Counts the commands stored for each enemy.
        /// </summary>
        public short[] line = new short[256];

        /// <summary>
        /// Loads one routine script per enemy, named after its graphic file minus the 4-character
        /// extension (e.g. "bat.png" gives "bat.txt"). Only slots 0 to 63 are scanned.
        /// </summary>
        public void Enemy_rutainload()
        {
            for (int i = 0; i < 64; i++)
            {
                if (grafic_name[i] == null) continue;
                int s = grafic_name[i].Length - 4;
                string front_name = grafic_name[i].Substring(0, s);
                string file_name = "data/database/enemy/" + front_name + ".txt";

                // The handle only tests that the script exists and is closed after parsing;
                // Load_sclipt opens the file again on its own.
                int handle = DX.FileRead_open(file_name);
                if (handle == 0) continue;
                load_str = Load_sclipt(file_name);
                int index;
                int row;
                // The script must contain an "end" command; the loop reads rows until it finds
                // one.
                for (row = 0; load_str[row, 0] != "end"; row++)
                {
                    if (load_str[row, 0] == "") continue;
                    if (load_str[row, 0].IndexOf("//") >= 0) continue;
                    else
                    {
                        order[i, row] = Enemy_orderrep(load_str[row, 0]);
                        System.Diagnostics.Debug.Write("order "+load_str[row,0] +" num "+ order[i,row]+"\n");

                        // Parameters are copied until the first null cell, which Load_sclipt
                        // leaves after the last one.
                        for (index = 1; load_str[row, index] != null; index++)
                        {
                            param[i, row, index - 1] = load_str[row, index];
                        }
                        line[i]++;
                        // Capping the row at 255 keeps the -1 terminator inside the 256 columns of
                        // order.
                        if (row >= 255) break;
                    }
                }
                //終了処理
                order[i, row] = -1;
                DX.FileRead_close(handle);
            }
        }

        /// <summary>
        /// Unknown command words give 0 and "end" gives -1; the codes 1 to 7 follow the case order.
        /// </summary>
        private short Enemy_orderrep(string _order)
        {
            switch (_order)
            {
                case "end":
                    return -1;
                case "move":
                    return 1;
                case "action":
                    return 2;
                case "wait":
                    return 3;
                case "walk":
                    return 4;
                case "jump":
                    return 5;
                case "back":
                    return 6;
                case "direct":
                    return 7;

            }
            return 0;
        }


        #endregion


    }//Class Enemy_data
}//name Gardener
