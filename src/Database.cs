/*
 * Reads text files through DxLib's file functions into 256 by 256 grids of strings. Load_database
 * splits every line on commas and semicolons and keeps each field at its line's position. The
 * static Load_sclipt treats each line as a command word plus parameters and keeps only rows that
 * carry a command. The instance fields are shared by the derived data classes, which fill name and
 * handle and reuse strings and load_str as scratch space for the grid they last read.
 */
using System;
using System.Text;
using DxLibDLL;

namespace Gardener{
    class Database
    {
        //-------------------
        //	Load Database
        //___________________

        public const int database_max = 256;

        public int id = 00;
        /// <summary>
        /// Grid that derived loaders assign from Load_database; cells past the data read stay null.
        /// </summary>
        public string[,] strings = new string[256,256];
        public string[] name = new string[256];
        public string[] grafic_name = new string[256];

        /// <summary>
        /// Graphic handles per entry; derived loaders replace the whole array with the result of
        /// Grafics.Load_grafics.
        /// </summary>
        public int[,] handle = new int[256, 32];

        public string file_name;

        public string[,] load_str = new string[256, 64];

        /// <summary>
        /// Row r of the result is line r of the file, so a header line lands in row 0 and callers
        /// begin at row 1. The file may hold at most 256 lines and 256 fields per line, the sizes
        /// of st and the grid. For example, the line "a",1;2 gives cells "a", "1" and "2"; only
        /// quotes at either end of a field are removed.
        /// </summary>
        public string[,] Load_database(string File_csv) {
            int line = 0;
            int token = 0;
            int i = 0;
            //csv
            int handle;
            long sizeof_file;

            string[] st = new string[database_max];
            string[] sp = new string[database_max];

            const int MAXLENGTH = 65535;
            StringBuilder strLine = new StringBuilder(MAXLENGTH);

            string[,] database = new string[database_max, database_max];

            handle = DX.FileRead_open(File_csv);
            sizeof_file = DX.FileRead_size(File_csv);

            while (DX.FileRead_eof(handle) == 0)
            {
                if (DX.FileRead_gets(strLine, 1024, handle) == -1)
                {
                }

                // strLine is reused for every line, so its text is copied into st before the next
                // read.
                st[i] = strLine.ToString();
                i++;
            }

            DX.FileRead_close(handle);

            for (line = 0; line < i; line++)
            {
                // An empty line splits into one empty field, so its row reads "" in column 0,
                // which several callers treat as the end of the data; rows past the file's end
                // stay null.
                sp = st[line].Split(new Char[] { ',', ';' });
                for (token = 0; token < sp.Length; token++)
                {
                    sp[token] = sp[token].Trim(new char[] { '"' });
                    database[line, token] = sp[token];
                }
            }
            return database;
            //-------------------
        }

        static string[,] ArrayData = new string[256,256];

        /// <summary>
        /// For example, the line "move 3, 4" gives the command "move" and the text " 3, 4", which
        /// loses its spaces and splits into "3" and "4", so the row becomes move, 3, 4.
        /// </summary>
        public static string[,] Load_sclipt(string File_txt)
        {
            int line = 0;
            int token = 0;
            int i = 0;
            //csv
            int handle;
            long sizeof_file;

            string[] st = new string[database_max];
            string[] sp = new string[database_max];

            string before;
            string after;
           
            const int MAXLENGTH = 65535;
            StringBuilder strLine = new StringBuilder(MAXLENGTH);

            string[,] database = new string[database_max, database_max];

            handle = DX.FileRead_open(File_txt);
            sizeof_file = DX.FileRead_size(File_txt);

            // 指定のファイルをオープンし、内容を strLine に入る
            while (DX.FileRead_eof(handle) == 0)
            {
                if (DX.FileRead_gets(strLine, 1024, handle) == -1)
                {
                }
                st[i] = strLine.ToString();
                i++;
            }
            DX.FileRead_close(handle);
            
            int j = 0;

            //切り分け文字を入れる
            for (line = 0; line < i; line++)
            {
                // Only the first space divides the command from the parameters; a line with no
                // space, or one starting with a space, goes to the else branch and becomes a
                // command with no parameters.
                int a_index = st[line].IndexOf(" ");
                int a_length = st[line].Length - a_index;

                if (a_index > 0)
                {
                    //切り分けを行い、呼び出し文字とパラメーターに分化
                    before = st[line].Substring(0, a_index);
                    // The parameter text keeps the leading space, which the space removal below
                    // deletes.
                    after = st[line].Substring(a_index, a_length);

                    //パラメーター中の空白は削除する
                    char[] delimiter = new char[] { ' ' };
                    foreach (char c in delimiter)
                    {
                        // Every space is removed, including spaces inside quoted values.
                        after = after.Replace(c.ToString(), "");
                    }

                    //コンマで区切りを入れる
                    sp = after.Split(new Char[] { ',', ';' });
                }
                else
                {
                    //スペースでの区切りがない場合はパラメーターに空白を入れる
                    before = st[line].Trim();
                    after = null;
                    sp = new string[0];
                }

                if (before == "")
                {
                    //読み込み行が""の場合はスキップ
                }
                else
                {
                    // A line is dropped if its command part contains "//" anywhere.
                    if (before.IndexOf("//") >= 0)
                    {
                        //コメントアウトはスキップ
                    }
                    else
                    {
                        // j counts only kept rows, so blank and comment lines leave no gap and
                        // output row numbers differ from file line numbers.
                        database[j, 0] = before;

                        for (token = 0; token < sp.Length; token++)
                        {
                            if (sp[token] == null) break;
                            sp[token] = sp[token].Trim(new char[] { '"' });
                            // Parameters move one column right of their split index, after the
                            // command in column 0; the cell after the last parameter stays null,
                            // which callers use to stop reading.
                            database[j, (token + 1)] = sp[token];
                        }
                        j++;
                    }
                }
            }

            return database;
            //-------------------

        }// Load_sclipt()

    }//Class Database
}
