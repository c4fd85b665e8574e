/*
 * Holds graphic handles for system screens. Systemgraf_graficload loads them from data/system/ and
 * passes tiled sheets to Grafics.Load_grafics. Character_explain reads menu.csv, charaexp.csv and
 * command.csv into menu text, character descriptions, and per-character command and skill tables
 * with page counts. Make_window builds a framed window from the nine window tiles on an off-screen
 * surface and stores it in variable_window, so Systemgraf_graficload must run before it.
 */
using DxLibDLL;

namespace Gardener{
	class Systemgrafic_data : Database {

			public int   title;
			public int   title_back;
			public int   title_rogo;
			public int   endcard;
			public int   endcard_true;

			const int chara_max = 5;

			public int		fase;
			/// <summary>
			/// Frame tiles as Make_window uses them: 0, 1 and 2 are top-left, top and top-right; 3,
			/// 4 and 5 are left, center and right; 6, 7 and 8 are bottom-left, bottom and
			/// bottom-right.
			/// </summary>
			public int[]		window;
			public int 		bosshp;			
			public int 		deadline;
			/// <summary>
			/// Screen handle made by the last Make_window call; each call makes a new one and
			/// overwrites it.
			/// </summary>
			public int 		variable_window;
			public int 		message_window;
			public int 		result_window;
			public int	 	recode_window;
			public int 		stage_clear;
			public int[] 	stage_circle;
			public int[]	fukidashi;
			public int 		think;
			public int[]	craft_table;
			public int 		craft_back;
			public int 		craft_cursor;

			const string Directly = "data/system/";
			public int[] mat_window;

			public int 	charasel_flame;
			

			public int 	stage_map;
			public int 	stage_map_ura;

			public void Systemgraf_graficload() {

				title             	= DX.LoadGraph ("data/system/title.png");
				title_back          = DX.LoadGraph ("data/system/title_back.png");
            	title_rogo        	= DX.LoadGraph ("data/system/title_rogo.png");

				endcard            	= DX.LoadGraph("data/system/endcard.png");
				endcard_true		= DX.LoadGraph("data/system/endcard_true.png"); 

				//-----------------
				fase				= DX.LoadGraph("data/system/fase.png");

				// menu, charasel_bg, result_flame and stage_icon are created by field
				// initializers, so they exist before this method fills them.
				menu[0]             = DX.LoadGraph ("data/system/menu_0.png");

            	charasel_bg[0]      = DX.LoadGraph ("data/system/charasel_0.png");

				window				= Grafics.Load_grafics("window.png","system/",16,16);

				bosshp            	= DX.LoadGraph("data/system/bossbar.png");		
				deadline			= DX.LoadGraph("data/system/dead_line.png");

				message_window		= DX.LoadGraph("data/system/message.png");
				stage_clear			= DX.LoadGraph("data/system/StageClear.png");

				result_flame[0]		= DX.LoadGraph("data/system/result_top.png");
				result_flame[1]		= DX.LoadGraph("data/system/result_under.png");

				result_window		= DX.LoadGraph("data/system/result_win.png");
			
				stage_circle		= Grafics.Load_grafics("stage.png","system/",32,32);
				fukidashi			= Grafics.Load_grafics("fukidashi.png","system/",32,32);
				think				= DX.LoadGraph("data/system/think.png");

				craft_table			= Grafics.Load_grafics("Craft.png","system/",32,32);
				craft_back			= DX.LoadGraph("data/system/craft_back.png");
				craft_cursor		= DX.LoadGraph("data/system/craftcursor.png");

				mat_window			= Grafics.Load_grafics("mat_window.png","system/",32,32);

				recode_window		= DX.LoadGraph ("data/system/recode_win.png");

				charasel_flame		= DX.LoadGraph("data/system/charasel_flame.png");

				stage_map			= DX.LoadGraph("data/system/stage_map.png");
				stage_map_ura		= DX.LoadGraph("data/system/stage_map_r.png");

				stage_icon[0]		= DX.LoadGraph("data/system/Entrance.png");
				stage_icon[1]		= DX.LoadGraph("data/system/SpringPlain.png");
				stage_icon[2]		= DX.LoadGraph("data/system/MagnetField.png");
				stage_icon[3]		= DX.LoadGraph("data/system/VehicleCircuit.png");
				stage_icon[4]		= DX.LoadGraph("data/system/GimicCastle.png");
				

			}//Systemgraf_graficload();

			public int[]	handle = new int[64];

			public int[] 	hp_bar = new int[chara_max];
			public int[] 	memori_handle = new int[2];

			public int[,]	hp_memori = new int[chara_max,2];

			//Result
			public int[]		result_flame = new int[2];
			//-

			public void Character_explain()
			{

				// Rows start at 1 to skip the header and stop at the first null row past the
				// file's end.
				load_str = Load_database ("data/database/menu.csv");
				int i = 0;

				for(i = 0; load_str[i + 1, 0] != null ;i++)
				{
					menu_graafic[i] = DX.LoadGraph (Directly + load_str[i + 1, 0]);
					menu_explain[i] = load_str [i + 1, 1];
				}

				load_str = Load_database ("data/database/charaexp.csv");
				for(i = 0; load_str[i + 1, 0] != null ;i++)
				{
					chara_explain[i] = load_str [i + 1, 0];	
				}

				load_str = Load_database ("data/database/command.csv");
				int search = -1;
				int subsearch = 0;

				// In command.csv a row with a non-empty first column starts a new character group,
				// and the rows below it with an empty first column add commands to that group.
				// search starts at -1 so the first group gets index 0, and the first data row must
				// start a group. The loop needs an "end" row in the first column.
				for(i = 0 ; load_str[i + 1, 0] != "end"; i++)
				{
					if(load_str[i + 1, 0] != "") 
					{
						search++;
						subsearch = 0;
					}
					command[search,subsearch] = load_str[i + 1,1];
					skillname[search, subsearch] = load_str[i + 1,2];
					// A page is counted at entries 0, 6, 12 and so on, so eight commands give
					// subsearch 0 to 7 and two pages.
					if(subsearch % 6 == 0)
						pagenum[search]++;
					subsearch++;
				}
				
			}//Character_explain()

			public int[]		menu = new int[5];
			public string[]		menu_explain = new string[16];
			public int[]		menu_graafic = new int[166];
			public string[,]	command = new string[16,16]; 
			public string[,]	skillname = new string[16,16];
			public int[]		pagenum = new int[16];
			public int[]		charasel_bg = new int[5];
			public string[]		chara_explain = new string[16];

			//StageSelect

			public int[]		stage_icon = new int[6];

			//WindowMaker

			// window_x y は16の倍数でウィンドウの幅大きさを決める
			
			public void Make_window(int win_x,int win_y){

				int graf = 0;

				variable_window = DX.MakeScreen (win_x, win_y); //描画用スクリーンを作る

				// All drawing goes to the new screen until the draw target is set back to the back
				// buffer at the end.
				DX.SetDrawScreen (variable_window);

				// 画面部
				for(int i = 1; i < win_x / 16 - 1; i++){
					for( int j = 1; j < win_y / 16 - 1; j++){
						DX.DrawGraph(i * 16,j * 16,window[4],1);
					}//j
				}//i

				//横フレーム

				for( int i = 0; i < win_x / 16; i++){
					for( int j = 0 ; j < 2; j++){ 
						int y = 0;					//初期位置
						if(j == 0) { 				//上部描画
							graf = 1;
							y = 0; 					//上部位置
						}
						if(j == 1) {				//下部描字
							graf = 7;
							y = win_y - 16; 		//下部位置
						}
						DX.DrawGraph(i * 16, y, window[graf], 1);
					}//j	
				}//横描画

				//縦フレーム    
				for( int i = 0; i < win_y / 16; i++){
					for( int j = 0 ; j < 2; j++){
						int x = 0;

						if(j == 0) {
							graf = 3;
							x = 0;
						}
						if(j == 1) {
							graf = 5;
							x = win_x - 16;
						}
						DX.DrawGraph(x, i * 16, window[graf], 1);
					}//j
				}//縦描字
				

				//四隅描字
				DX.DrawGraph(0, 0, window[0], 1);	//左上
				DX.DrawGraph(win_x - 16, 0, window[2] ,1);//右上
				DX.DrawGraph(0, win_y - 16, window[6] ,1);//左下
				DX.DrawGraph(win_x - 16, win_y - 16, window[8],1);//右下

				// Puts drawing back on the back buffer, which callers expect after the window is
				// built.
				DX.SetDrawScreen(DX.DX_SCREEN_BACK);
					
			}//Make_window;
	}//Class Systemg
}
