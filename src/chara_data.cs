/*
 * Loads player character data. player_graficload reads character.csv with sprite sheet names,
 * split sizes and centers, and player.csv with face sheets and col_x and col_y values. It passes
 * each set of parallel arrays to Grafics.Load_grafics, loads emote sheets from a fixed list, and
 * reads face offsets from fase_x.csv and fase_y.csv. player_animationload must run afterwards,
 * since it finds each character's animation csv from name and fills key-frame tables indexed by
 * character, action state and frame. chara_grafic_name turns a sheet name back into its index.
 */
using System;
using System.Text;
using DxLibDLL;

namespace Gardener {
	//プレイヤーキャラクターデータ用クラス

	class chara_data : Database {


		public int[,] 		fase_handle;

		public string[] 	emote_name;
		public int[,]  		emote_handle;

		public void player_graficload() {
			// 読み込んだCSVデータを strings,string[] に格納する
			strings = Load_database ("data/database/character.csv");
			int charaid = 1;

			// Stops at a blank line, which reads as ""; rows past the file's end are null instead,
			// so without a blank line the loop runs to row 255 storing null names and zero sizes.
			for(charaid = 1; charaid < database_max; charaid++) {
				
				if(strings [charaid, 0] == "") {
					break;
				}

				// Entry index is csv row minus one, matching the header skip.
				name [charaid - 1] = strings [charaid, 0];
				div_x [charaid - 1] = Convert.ToInt32 (strings [charaid, 1]);
				div_y [charaid - 1] = Convert.ToInt32 (strings [charaid, 2]);
				center_x [charaid - 1] = Convert.ToInt32 (strings [charaid, 3]);
				center_y [charaid - 1] = Convert.ToInt32 (strings [charaid, 4]);

			}

			handle = Grafics.Load_grafics (name,"character/",div_x,div_y,center_x,center_y);

			// 読み込んだCSVデータを strings,string[] に格納する
			strings = Load_database ("data/database/player.csv");
			charaid = 1;

			for(charaid = 1; charaid < database_max; charaid++) {

				if(strings [charaid, 0] == "") {
					break;
				}

				fase_name[charaid - 1] = strings [charaid, 0];
				fdiv_x [charaid - 1] = Convert.ToInt32 (strings [charaid, 1]);
				fdiv_y [charaid - 1] = Convert.ToInt32 (strings [charaid, 2]);
				fcenter_x [charaid - 1] = Convert.ToInt32 (strings [charaid, 3]);
				fcenter_y [charaid - 1] = Convert.ToInt32 (strings [charaid, 4]);
				col_x [charaid - 1] = Convert.ToInt32 (strings [charaid, 5]);
				col_y [charaid - 1] = Convert.ToInt32 (strings [charaid, 6]);

			}

			fase_handle = Grafics.Load_grafics (fase_name,"character/",fdiv_x,fdiv_y,fcenter_x,fcenter_y);

			// fase_name is replaced here by a fixed list, so after this it no longer holds the
			// names read from player.csv.
			fase_name = new string[] {"dolce.png","elsapa.png","lion.png","kurousa.png","kurousaEA.png",null};
			emote_handle = Grafics.Load_grafics (fase_name,"fase/",96,96,48,48);

			int file_handle = 0;
			long sizeof_file = 0;
			int line;

			//アニメーションデータの読み込み

			line = 0;

			string[] lines = new string[256];
			const int MAXLENGTH = 65535;
			StringBuilder strLine = new StringBuilder (MAXLENGTH);

			string[] animation_data = new string[] {"fase_x.csv","fase_y.csv" };

			int i;
			// Pass 0 fills fase_pos_x from fase_x.csv and pass 1 fills fase_pos_y from fase_y.csv.
			for(i = 0;i < 2; i++) {
				if(i == 1) System.Diagnostics.Debug.Write("i == 1\n");
				file_handle = DX.FileRead_open("data/database/animation/" + animation_data[i]);
				sizeof_file = DX.FileRead_size("data/database/animation/" + animation_data[i]);

				line = 0;
				while (DX.FileRead_eof(file_handle) == 0)
				{
					DX.FileRead_gets(strLine, 1024, file_handle);
					lines [line] = strLine.ToString();
					line++;
				}
				DX.FileRead_close(file_handle);

				string[] fields = new string[anime_max];
				int l;
				int c;
				
				for(l = 1; l < line; l++){
					fields = lines[l].Split(new Char[] {',', ';'});
					//ライブラリ上位置
					for(c = 1; c < fields.Length ; c++)
					{
						fields[c] = fields [c].Trim(new char[] { '"' });
						if(fields[c] == "") break;
						if(i == 0) fase_pos_x[l - 1,c - 1] = Convert.ToInt32(fields[c]);
						if(i == 1) fase_pos_y[l - 1,c - 1] = Convert.ToInt32(fields[c]);
					}//c<line-1
				}
			}//for(i)

		}

		//キャラクターごとのアニメーションデータの読み込み
		public void player_animationload() {

			// For example, the name "dolce.png" loses its last four characters and gives
			// data/database/animation/dolce.csv.
			int s;
			string front_name;
			string anime_file;

			for(int charaid = 0; charaid < pldata_max; charaid++) {

				// The first empty name ends the whole method, so no character after it gets
				// animations.
				if(name[charaid] == null) return;

				s = name[charaid].Length - 4;
				front_name = name[charaid].Substring(0, s);
				anime_file = "data/database/animation/" + front_name + ".csv";

				long filecheck = DX.FileRead_size(anime_file);
				if(filecheck == -1) continue;

				strings = Load_database (anime_file);
				int num = 0;

				// Rows add key frames to the state named in column 0 until a row with graphic -1
				// closes it. For example, the rows wait,0,1 then wait,10,2 then wait,20,-1 give
				// frames 0 and 10 with graphics 1 and 2, a loop frame of 20 and a count of 2. num
				// then restarts at 0 for the next state.
				for(int i = 1; i < database_max; i++) {

					if(strings [i, 0] == null) {
						break;
					}

					// State names must be ones plstat_convert knows; any other gives -1, which is
					// not a valid index.
					int stat = plstat_convert(strings [i, 0]);

					if(strings [i, 2] == "-1") {
						loop_flame[charaid, stat] = Convert.ToInt32 (strings [i, 1]);
						graf_num[charaid, stat] = num;
						num = 0;
					} else {
						key_flame[charaid, stat, num] = Convert.ToInt32 (strings [i, 1]);
						graf_id[charaid, stat, num] = Convert.ToInt32 (strings [i, 2]);
						// An empty face column gives face id 0.
						if(strings [i, 3] == "") fase_id[charaid, stat, num] = 0;
						else fase_id[charaid, stat, num] = Convert.ToInt32 (strings [i, 3]);
						num++;
					}
				}
			}
		}

		/// <summary>
		/// Indexed by character and state; the three-index tables add a frame index, allowing at
		/// most 16 key frames per state.
		/// </summary>
		public int[,] loop_flame = new int[256,128];
		public int[,,] key_flame = new int[256,128,16];
		public int[,] graf_num = new int[256,128];
		public int[,,] graf_id = new int[256,128,16];
		public int[,,] fase_id = new int[256,128,16];
		public int[,] fase_pos_x = new int[256,128];
		public int[,] fase_pos_y = new int[256,128];

		public string[] fase_name = new string[256];
		//fase_graf

		public int[] div_x = new int[256];
		public int[] div_y = new int[256];
		public int[] center_x = new int[256];
		public int[] center_y = new int[256];

		//データベースのフェース画像の定義
		public int[] fdiv_x = new int [256];
		public int[] fdiv_y = new int[256];
		public int[] fcenter_x = new int[256];
		public int[] fcenter_y = new int[256];
		public int[] col_x = new int[256];
		public int[] col_y = new int[256];

		const int pldata_max = 256;
		const int anime_max = 128;

		/// <summary>
		/// Maps an action name from the animation csv to its Garden.Act_status value, or -1 for
		/// unknown names.
		/// </summary>
		private int plstat_convert(string _stat){

			int stat;

			switch(_stat){
			//制御
			case "wait":stat = (int)Garden.Act_status.Act_wait;break;
			case "walk":stat = (int)Garden.Act_status.Act_walk;break;
			case "run":stat = (int)Garden.Act_status.Act_run;break;
			case "sfly":stat = (int)Garden.Act_status.Act_sfly;break;
			case "ffly":stat = (int)Garden.Act_status.Act_ffly;break;
			case "jump":stat = (int)Garden.Act_status.Act_jump;break;
			case "fall":stat = (int)Garden.Act_status.Act_fall;break;
			case "slide":stat = (int)Garden.Act_status.Act_slide;break;
			case "dmg":stat = (int)Garden.Act_status.Act_dmg;break;
			case "k.o.":stat = (int)Garden.Act_status.Act_ko;break;
			case "wall":stat = (int)Garden.Act_status.Act_wall;break;
			case "tang":stat = (int)Garden.Act_status.Act_tang;break;
			case "back":stat = (int)Garden.Act_status.Act_back;break;
			case "rail":stat = (int)Garden.Act_status.Act_rail;break;
			case "rup":stat = (int)Garden.Act_status.Act_rup;break;
			case "rdown":stat = (int)Garden.Act_status.Act_rdown;break;
			case "swim":stat = (int)Garden.Act_status.Act_swim;break;
			case "swait":stat = (int)Garden.Act_status.Act_swait;break;
			case "take":stat = (int)Garden.Act_status.Act_take;break;
			case "throw":stat = (int)Garden.Act_status.Act_throw;break;
			case "slip":stat = (int)Garden.Act_status.Act_slip;break;
			//攻撃
			case "atk1":stat = (int)Garden.Act_status.Act_atk1;break;
			case "atk2":stat = (int)Garden.Act_status.Act_atk2;break;
			case "atk3":stat = (int)Garden.Act_status.Act_atk3;break;
			case "atk4":stat = (int)Garden.Act_status.Act_atk4;break;
			case "atk5":stat = (int)Garden.Act_status.Act_atk5;break;
			case "atk6":stat = (int)Garden.Act_status.Act_atk6;break;
			
			default:stat = -1; break;
			}
			return stat;
		}

		/// <summary>
		/// Returns the first index whose name matches exactly, extension included, or -1 if none
		/// does.
		/// </summary>
		public int chara_grafic_name(string _name){

			int char_id = -1;
			for(int i = 0; i < pldata_max; i++){
				if(name[i] == _name){
					char_id = i;
					break;
				}
			}
			return char_id;
		}

	}//Class pldata
}
